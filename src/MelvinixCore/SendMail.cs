/*
 * Sends mail through the EASendMail library (SMTP server and port from App.config's appSettings
 * SMTPServer and SMTPServerPort), and keeps a log of what was sent in the MailLog table.
 */
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using EASendMail;

namespace MelvinixCore.Classes
{
    public static class SendMail
    {
        /// <summary>
        /// Sends a plain-text mail with the files attached. Returns whether it went; when not,
        /// Message holds why.
        /// </summary>
        public static bool SendSimpleEMail(SmtpClient oSmtp, string MailFrom, string Subject, string MailTo, string CC, ArrayList Attachments, string Body, ref string Message, MailLogInfo LogInfo = null)
        {
            return Send(oSmtp, MailFrom, Subject, MailTo, CC, Attachments, Mail => Mail.TextBody = Body, ref Message, LogInfo);
        }

        /// <summary>
        /// Sends a plain-text mail on a thread of its own and waits for it; ErrorMessage is left
        /// empty when it went.
        /// </summary>
        public static void CreateSendEMailThread(ref SmtpClient oSmtp, string MailFrom, string Subject, string MailTo, string CC, ArrayList Attachments, string Body, ref string ErrorMessage, MailLogInfo LogInfo)
        {
            SendOnThread(oSmtp, MailFrom, Subject, MailTo, CC, Attachments, Mail => Mail.TextBody = Body, ref ErrorMessage, LogInfo);
        }

        /// <summary>
        /// As above, with the HTML page that the caller left as Temp\temp.html beside the
        /// executable as the body.
        /// </summary>
        public static void CreateSendEMailThread(ref SmtpClient oSmtp, string MailFrom, string Subject, string MailTo, string CC, ArrayList Attachments, ref string ErrorMessage, MailLogInfo LogInfo)
        {
            string Page = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Temp", "temp.html");
            SendOnThread(oSmtp, MailFrom, Subject, MailTo, CC, Attachments, Mail => Mail.ImportHtmlBody(Page, ImportHtmlBodyOptions.ImportLocalPictures | ImportHtmlBodyOptions.ImportCss), ref ErrorMessage, LogInfo);
        }

        static void SendOnThread(SmtpClient oSmtp, string MailFrom, string Subject, string MailTo, string CC, ArrayList Attachments, Action<SmtpMail> SetBody, ref string ErrorMessage, MailLogInfo LogInfo)
        {
            string Message = "";
            Thread Sender = new Thread(() => Send(oSmtp, MailFrom, Subject, MailTo, CC, Attachments, SetBody, ref Message, LogInfo));
            Sender.Start();
            Sender.Join();
            ErrorMessage = Message;
        }

        static bool Send(SmtpClient oSmtp, string MailFrom, string Subject, string MailTo, string CC, ArrayList Attachments, Action<SmtpMail> SetBody, ref string Message, MailLogInfo LogInfo)
        {
            try
            {
                SmtpServer Server = new SmtpServer(ConfigurationManager.AppSettings["SMTPServer"], Convert.ToInt32(ConfigurationManager.AppSettings["SMTPServerPort"] ?? "25"));
                SmtpMail Mail = new SmtpMail("EASENDMAIL-LICENSE-CODE") { From = MailFrom, To = MailTo, Subject = Subject };
                if (!String.IsNullOrEmpty(CC))
                {
                    Mail.Cc = CC;
                }
                SetBody(Mail);
                foreach (string Attachment in Attachments)
                {
                    Mail.AddAttachment(Attachment);
                }
                MailLog.Prepare(Mail);
                oSmtp.SendMail(Server, Mail);
                MailLog.RecordSent(Mail, Attachments, LogInfo);
                return true;
            }
            catch (Exception e)
            {
                Message = e.Message;
                return false;
            }
        }
    }

    /// <summary>
    /// What a logged mail is about: the job that sent it and the account it belongs to.
    /// </summary>
    public class MailLogInfo
    {
        public string Source { get; set; }
        public string LinkType { get; set; }
        public string AccountNumber { get; set; }
    }

    public static class MailLog
    {
        /// <summary>
        /// Gives the message the Message-ID that its log record is kept under.
        /// </summary>
        public static void Prepare(SmtpMail Mail)
        {
            Mail.Headers.Add(new HeaderItem("Message-ID", "<" + Guid.NewGuid().ToString("N") + "@" + Environment.MachineName + ">"));
        }

        public static void RecordSent(SmtpMail Mail, ArrayList Attachments, MailLogInfo Info)
        {
            using (MelvinixDataLib.MelvinixDataContext ctx = new MelvinixDataLib.MelvinixDataContext())
            {
                ctx.ExecuteCommand("INSERT INTO MailLog (MessageID, SentDate, MailFrom, MailTo, Subject, Attachments, Source, LinkType, AccountNumber) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})",
                    Mail.Headers.Find(h => h.HeaderKey == "Message-ID")?.HeaderValue, DateTime.Now, Mail.From?.Address, String.Join(", ", Mail.To), Mail.Subject,
                    String.Join(", ", Attachments.ToArray()), Info?.Source, Info?.LinkType, Info?.AccountNumber);
            }
        }
    }
}
