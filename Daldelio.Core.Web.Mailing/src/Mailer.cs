/*
 * Sends mail through one SmtpClient from one fixed sender. Each Send builds a fresh message from
 * GetBaseMessage, which subclasses may override, fills in the body, subject and recipients, then
 * sends it synchronously. Any exception is returned instead of thrown, and null means success.
 * Disposing the mailer disposes the SmtpClient it was given.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Mail;
using System.Web;

namespace Daldelio.Core.Web.Mailing
{
    public class Mailer : IMailer
    {
        private readonly SmtpClient _smtpClient;
        private readonly MailAddress _sender;
        
        /// <summary>
        /// Rejects a sender without a host, address or display name before any field is stored.
        /// </summary>
        public Mailer([NotNull] SmtpClient smtpClient, [NotNull] MailAddress sender)
        {
            ThrowIf.Null(() => smtpClient);
            ThrowIf.Null(() => sender);
            ThrowIf.NullOrEmpty(() => sender.Host);
            ThrowIf.NullOrEmpty(() => sender.Address);
            ThrowIf.NullOrEmpty(() => sender.DisplayName);

            _smtpClient = smtpClient;
            _sender = sender;
        }

        public Exception Send(string body, string subject, string to, IEnumerable<string> cc = null, IEnumerable<string> bcc = null)
        {
            return Send(body, subject, new []{to}, cc, bcc);
        }

        public Exception Send(string body, string subject, IEnumerable<string> to, IEnumerable<string> cc = null, IEnumerable<string> bcc = null)
        {
            try
            {
                // The message is disposed when the try block ends, whether sending succeeded or
                // failed.
                using var baseMessage = GetBaseMessage();

                baseMessage.Body = body;
                baseMessage.Subject = subject;
                baseMessage.To.Add(FlattenEmailAddresses(to));

                // A null or empty list is skipped. Count() enumerates the sequence here, and it is
                // enumerated again when flattened.
                if (cc != null && cc.Count() != 0)
                {
                    baseMessage.CC.Add(FlattenEmailAddresses(cc));
                }

                if (bcc != null && bcc.Count() != 0)
                {
                    baseMessage.Bcc.Add(FlattenEmailAddresses(bcc));
                }

                _smtpClient.Send(baseMessage);

                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        private string FlattenEmailAddresses(IEnumerable<string> emailAdresses)
        {
            // Joins the addresses into one string, which MailAddressCollection.Add parses as a
            // comma-separated list.
            return emailAdresses
                .Flatten(", ", "", "")
                .RemoveMultipleWhitespaces();
        }

        protected virtual MailMessage GetBaseMessage()
        {
            return new MailMessage {IsBodyHtml = false, Sender = _sender, From = _sender};
        }

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "All disposable fields are disposed of.")]
        public void Dispose()
        {
            // Disposes the injected client, so the caller must not use it afterwards.
            if (_smtpClient != null) _smtpClient.Dispose();
        }
    }
}
