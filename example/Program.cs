/*
 * Prints the weekdays of one week, seven values from a cycler over 1..3 and the library's assembly
 * version. It then sends one HTML mail through the SMTP host, port and recipient given on the
 * command line, and prints what Send returned.
 */
namespace Daldelio.Example
{
    using System;
    using System.Linq;
    using System.Net.Mail;
    using Daldelio.Core;
    using Daldelio.Core.Numbers;
    using Daldelio.Core.Time;
    using Daldelio.Core.Versioning;
    using Daldelio.Core.Web.Mailing;

    public static class Program
    {
        /// <summary>
        ///     Usage: dotnet run --project example -- SMTP_HOST SMTP_PORT RECIPIENT
        /// </summary>
        public static void Main(String[] args)
        {
            // The range runs from Monday 7 to Sunday 13 December 2026, so the weekday list holds
            // the five dates 7 to 11.
            var week = new DateTimeRange(new DateTime(2026, 12, 7), new DateTime(2026, 12, 13));
            Console.WriteLine("{0} weekdays: {1}".FormatWith(week, week.GetWeekdays().Select(d => d.ToShortDateString()).Flatten(", ", "", "")));

            // Take(7) bounds the endless cycle. The cycler starts at its minimum, so the list is
            // 1, 2, 3, 1, 2, 3, 1.
            var cycled = new Int32RangeCycler(new Int32Range(1, 3)).AsEnumerable().Take(7).ToList();
            Console.WriteLine("Cycling 1..3: {0}".FormatWith(cycled.Select(i => i.ToString()).Flatten(" ", "", "", "[", "]")));
            Console.WriteLine("Daldelio {0}".FormatWith(new AssemblyVersion(typeof(ThrowIf).Assembly)));

            // All three arguments must be present and args[1] must be numeric, or indexing or
            // Int32.Parse throws before any mail is built.
            using (var mailer = new HtmlMailer(new SmtpClient(args[0], Int32.Parse(args[1])), new MailAddress("daldelio@example.com", "Daldelio example")))
            {
                var result = mailer.Send("<h1>Hello</h1><p>Sent by the Daldelio example.</p>", "Daldelio example", args[2]);
                // Send returns null on success, shown here as (*null). On a failure it returns the
                // exception instead of throwing it.
                Console.WriteLine("Send returned: {0}".FormatWith(result.ToStringSafe()));
            }
        }
    }
}
