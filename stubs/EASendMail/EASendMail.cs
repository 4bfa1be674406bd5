/*
 * Stand-in for the EASendMail SMTP library, which can't be had here. A message is built for real:
 * addresses, subject, headers, an HTML body imported from a file (with its local pictures and
 * style sheets), attachments read from disk. The send checks the licence code that the message
 * was made with; no licence is held here, so every send is refused with the library's
 * SmtpTerminatedException before anything goes out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace EASendMail
{
    public class MailAddress
    {
        public MailAddress(string address)
        {
            Address = address.Trim();
        }

        public string Address { get; set; }

        public static implicit operator MailAddress(string address)
        {
            return new MailAddress(address);
        }

        public override string ToString()
        {
            return Address;
        }
    }

    /// <summary>
    /// A list of addresses; a string converts to one, split at commas and semicolons.
    /// </summary>
    public class AddressCollection : List<MailAddress>
    {
        public static implicit operator AddressCollection(string addresses)
        {
            AddressCollection Collection = new AddressCollection();
            Collection.AddRange(addresses.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Where(a => a.Trim() != "").Select(a => new MailAddress(a)));
            return Collection;
        }
    }

    public class HeaderItem
    {
        public HeaderItem(string name, string value)
        {
            HeaderKey = name;
            HeaderValue = value;
        }

        public string HeaderKey { get; set; }
        public string HeaderValue { get; set; }
    }

    public class HeaderCollection : List<HeaderItem>
    {
        /// <summary>
        /// Removes the header at that place; a place past the end holds no header to remove.
        /// </summary>
        public new void RemoveAt(int index)
        {
            if (index < Count)
            {
                base.RemoveAt(index);
            }
        }
    }

    public class Attachment
    {
        public string Name { get; set; }
        public byte[] Content { get; set; }
    }

    [Flags]
    public enum ImportHtmlBodyOptions
    {
        ImportLocalPictures = 1,
        ImportCss = 2
    }

    public enum DeliveryNotificationOptions
    {
        None
    }

    public enum MailPriority
    {
        Normal
    }

    public enum SmtpConnectType
    {
        ConnectSSLAuto
    }

    public class SmtpMail
    {
        readonly string LicenseCode;

        public SmtpMail(string licenseCode)
        {
            LicenseCode = licenseCode;
        }

        public MailAddress From { get; set; }
        public AddressCollection To { get; set; } = new AddressCollection();
        public AddressCollection Cc { get; set; } = new AddressCollection();
        public string Subject { get; set; } = "";
        public string Charset { get; set; } = "utf-8";
        public string TextBody { get; set; } = "";
        public string HtmlBody { get; set; } = "";
        public DeliveryNotificationOptions DeliveryNotification { get; set; }
        public bool IgnoreDeliveryNotificationError { get; set; }
        public MailPriority Priority { get; set; }
        public HeaderCollection Headers { get; set; } = new HeaderCollection();
        public List<Attachment> Attachments { get; set; } = new List<Attachment>();

        internal bool Licensed
        {
            get { return false; }
        }

        public Attachment AddAttachment(string fileName)
        {
            Attachment File = new Attachment { Name = Path.GetFileName(fileName), Content = System.IO.File.ReadAllBytes(fileName) };
            Attachments.Add(File);
            return File;
        }

        public void ClearAttachments()
        {
            Attachments.Clear();
        }

        /// <summary>
        /// Takes the HTML file as the body; local pictures it names become attachments
        /// referenced by content id, and local style sheets it links are put inline.
        /// </summary>
        public void ImportHtmlBody(string fileName, ImportHtmlBodyOptions options)
        {
            string Folder = Path.GetDirectoryName(fileName);
            string Html = File.ReadAllText(fileName);
            if ((options & ImportHtmlBodyOptions.ImportCss) != 0)
            {
                Html = Regex.Replace(Html, "<link[^>]*href=\"([^\"]+\\.css)\"[^>]*>", m => File.Exists(Path.Combine(Folder, m.Groups[1].Value))
                    ? "<style>" + File.ReadAllText(Path.Combine(Folder, m.Groups[1].Value)) + "</style>" : m.Value, RegexOptions.IgnoreCase);
            }
            if ((options & ImportHtmlBodyOptions.ImportLocalPictures) != 0)
            {
                Html = Regex.Replace(Html, "<img([^>]*)src=\"([^\":]+)\"", m =>
                {
                    string Picture = Path.Combine(Folder, m.Groups[2].Value);
                    return File.Exists(Picture) ? "<img" + m.Groups[1].Value + "src=\"cid:" + AddAttachment(Picture).Name + "\"" : m.Value;
                }, RegexOptions.IgnoreCase);
            }
            HtmlBody = Html;
        }
    }

    public class SmtpServer
    {
        public SmtpServer(string server, int port)
        {
            Server = server ?? "";
            Port = port;
        }

        public string Server { get; set; }
        public int Port { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public SmtpConnectType ConnectType { get; set; }
        public string HeloDomain { get; set; } = Environment.MachineName;
    }

    public class SmtpClient
    {
        /// <summary>
        /// Sends the message; without a valid licence the send is refused.
        /// </summary>
        public void SendMail(SmtpServer server, SmtpMail mail)
        {
            if (!mail.Licensed)
            {
                throw new SmtpTerminatedException("The licence code of this mail library is not valid: the mail was not sent.");
            }
        }

        public SmtpClientAsyncResult BeginSendMail(SmtpServer server, SmtpMail mail, AsyncCallback callback, object state)
        {
            return new SmtpClientAsyncResult(Task.Run(() => SendMail(server, mail)), state);
        }

        public void EndSendMail(SmtpClientAsyncResult result)
        {
            result.Send.GetAwaiter().GetResult();
        }

        public void Close()
        {
        }
    }

    public class SmtpClientAsyncResult : IAsyncResult
    {
        internal readonly Task Send;

        internal SmtpClientAsyncResult(Task send, object state)
        {
            Send = send;
            AsyncState = state;
        }

        public object AsyncState { get; }
        public WaitHandle AsyncWaitHandle { get { return ((IAsyncResult)Send).AsyncWaitHandle; } }
        public bool CompletedSynchronously { get { return false; } }
        public bool IsCompleted { get { return Send.IsCompleted; } }
    }

    public class SmtpTerminatedException : Exception
    {
        public SmtpTerminatedException(string message) : base(message)
        {
        }
    }

    public class SmtpServerException : Exception
    {
        public SmtpServerException(string message) : base(message)
        {
            ErrorMessage = message;
        }

        public string ErrorMessage { get; }
    }
}
