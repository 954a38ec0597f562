/*
 * Defines sending one message to a single address or a list, with optional CC and BCC, returning
 * any failure as an Exception.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Daldelio.Core.Web.Mailing
{
    public interface IMailer : IDisposable
    {
        Exception Send(string body, string subject, string to, IEnumerable<string> cc = null, IEnumerable<string> bcc = null);
        Exception Send(string body, string subject, IEnumerable<string> to, IEnumerable<string> cc = null, IEnumerable<string> bcc = null);
    }
}
