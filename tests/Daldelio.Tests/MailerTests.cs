/*
 * Runs Mailer and HtmlMailer against a local netDumbster SMTP server and inspects what the server
 * received. Each test builds a client on the server's port and sends one mail. It then checks
 * recipients, content type and subject, or checks that a failure is returned and nothing arrives.
 */
namespace Daldelio.Tests
{
    using System;
    using System.Linq;
    using System.Net.Mail;
    using Daldelio.Core.Web.Mailing;
    using netDumbster.smtp;
    using Xunit;

    public class MailerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test. So every test gets its own server and an
        /// empty ReceivedEmail list, and Dispose stops that server afterwards.
        /// </summary>
        private readonly SimpleSmtpServer _server = SimpleSmtpServer.Start();

        private SmtpClient NewClient()
        {
            return new SmtpClient("127.0.0.1", _server.Configuration.Port);
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        [Fact]
        public void MailerSendsPlainTextToEveryRecipient()
        {
            using (var mailer = new Mailer(NewClient(), new MailAddress("sender@example.com", "Sender")))
            {
                // After the subject come the To, Cc and Bcc lists in that order, as the assertions
                // below confirm.
                var result = mailer.Send("Hello", "Plain", new[] { "a@example.com", "b@example.com" }, new[] { "c@example.com" }, new[] { "d@example.com" });

                // A null result means the send succeeded.
                Assert.Null(result);
            }
            // Single requires that all four recipients went out in one message, not one message
            // per address.
            var mail = _server.ReceivedEmail.Single();
            Assert.Equal(new[] { "a@example.com", "b@example.com" }, mail.ToAddresses.Select(a => a.Address));
            Assert.Equal(new[] { "c@example.com" }, mail.CcAddresses.Select(a => a.Address));
            Assert.Equal(new[] { "d@example.com" }, mail.BccAddresses.Select(a => a.Address));
            // Mailer sends text/plain, whereas HtmlMailer sends text/html.
            Assert.Contains("Content-Type: text/plain", mail.Data);
            Assert.Contains("Hello", mail.Data);
        }

        [Fact]
        public void HtmlMailerSendsHtml()
        {
            using (var mailer = new HtmlMailer(NewClient(), new MailAddress("sender@example.com", "Sender")))
            {
                Assert.Null(mailer.Send("<p>Hello</p>", "Html", "a@example.com"));
            }
            var mail = _server.ReceivedEmail.Single();
            Assert.Equal("Html", mail.Subject);
            Assert.Contains("Content-Type: text/html", mail.Data);
        }

        [Fact]
        public void MailerReturnsTheFailureAndRefusesAnUnnamedSender()
        {
            using (var mailer = new Mailer(NewClient(), new MailAddress("sender@example.com", "Sender")))
            {
                // An invalid recipient does not throw. Send returns the FormatException and
                // nothing reaches the server.
                Assert.IsType<FormatException>(mailer.Send("Hello", "Bad", "not an address"));
            }
            Assert.Empty(_server.ReceivedEmail);
            // A sender address without a display name is refused by the constructor with
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new Mailer(NewClient(), new MailAddress("sender@example.com")));
        }
    }
}
