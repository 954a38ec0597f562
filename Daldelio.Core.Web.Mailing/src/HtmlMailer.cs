using System.Net.Mail;
using System.Web;

namespace Daldelio.Core.Web.Mailing
{
    /// <summary>
    /// Class HtmlMailer.
    /// </summary>
    public class HtmlMailer : Mailer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlMailer"/> class.
        /// </summary>
        /// <param name="smtpClient">The SMTP client.</param>
        /// <param name="sender">The sender.</param>
        public HtmlMailer(SmtpClient smtpClient, MailAddress sender)
            : base(smtpClient, sender)
        {
        }

        /// <summary>
        /// Gets the base message.
        /// </summary>
        /// <returns>MailMessage.</returns>
        protected override MailMessage GetBaseMessage()
        {
            // Keeps the base sender settings and only switches the body format, so subclasses
            // inherit the same From and Sender.
            var baseMessage = base.GetBaseMessage();
            // Bodies passed to Send are treated as HTML.
            baseMessage.IsBodyHtml = true;
            return baseMessage;
        }
    }
}
