/*
 * The mail form: shows the mail's type and number, subject and attachments as they are set; the
 * user fills in the address and text, and Send mails it from the user's own address through
 * SendMail.
 */
using System.Collections;
using System.Windows.Forms;
using MelvinixCore.Classes;

namespace MelvinixCore
{
    /// <summary>
    /// Built only by AppNavigation.CreateSendMail and used through ISendMailForm: the caller sets
    /// the properties, shows the form, and after it closes reads MailSuccess.
    /// </summary>
    public class frmSendMailC : Form, ISendMailForm
    {
        readonly Label lblType = new Label { AutoSize = true, Top = 10, Left = 10 };
        readonly TextBox txtTo = new TextBox { Top = 40, Left = 10, Width = 460 };
        readonly TextBox txtSubject = new TextBox { Top = 70, Left = 10, Width = 460 };
        readonly TextBox txtAttachment = new TextBox { Top = 100, Left = 10, Width = 460, ReadOnly = true };
        readonly TextBox txtBody = new TextBox { Top = 130, Left = 10, Width = 460, Height = 120, Multiline = true };
        readonly Button btnSend = new Button { Top = 260, Left = 10, Text = "Send" };
        readonly Label lblStatus = new Label { AutoSize = true, Top = 265, Left = 100 };
        /// <summary>
        /// Stays Customer, the enum's first value, until MType is set, so an unset type labels the
        /// mail as a customer's.
        /// </summary>
        eNums.MailType _MType;
        string _MTypeNumber;

        public frmSendMailC()
        {
            Text = "Send Mail";
            Width = 500;
            Height = 330;
            btnSend.Click += (sender, e) => Send();
            Controls.AddRange(new Control[] { lblType, txtTo, txtSubject, txtAttachment, txtBody, btnSend, lblStatus });
        }

        public string MTypeNumber
        {
            get { return _MTypeNumber; }
            // This setter and MType's both rebuild the label from both fields, so they may be set
            // in either order. For example, MType Supplier then MTypeNumber S01 gives "Supplier
            // S01"; before the number is set the label reads "Supplier " because null joins as
            // empty.
            set { _MTypeNumber = value; lblType.Text = _MType + " " + _MTypeNumber; }
        }

        public bool IsNew { get; set; }

        public string MailAttachment
        {
            get { return txtAttachment.Text; }
            set { txtAttachment.Text = value; }
        }

        public eNums.MailType MType
        {
            get { return _MType; }
            set { _MType = value; lblType.Text = _MType + " " + _MTypeNumber; }
        }

        public string iSubject
        {
            get { return txtSubject.Text; }
            set { txtSubject.Text = value; }
        }

        public string SendTo
        {
            get { return txtTo.Text; }
            set { txtTo.Text = value; }
        }

        public string PDFFile { get; set; }

        /// <summary>
        /// Files attached besides MailAttachment.
        /// </summary>
        public ArrayList x_arAttachments { get; } = new ArrayList();

        /// <summary>
        /// False until a send goes through, so a caller whose user closes the form without sending
        /// reads false.
        /// </summary>
        public bool MailSuccess { get; private set; }

        void Send()
        {
            // MailAttachment goes first, then x_arAttachments in their own order; an empty
            // attachment box adds nothing.
            ArrayList Attachments = new ArrayList();
            if (MailAttachment != "")
            {
                Attachments.Add(MailAttachment);
            }
            Attachments.AddRange(x_arAttachments);
            string Message = "";
            // Runs on the UI thread, so the form waits until the server answers. The From address
            // is the logged-in user's, the empty CC sets none, and the log record ties the mail to
            // the type and number shown.
            MailSuccess = SendMail.SendSimpleEMail(new EASendMail.SmtpClient(), MelvinixDataLib.UserInfo.GetUserEmail(melvinix.PubClass.PUserName), iSubject, SendTo, "", Attachments, txtBody.Text, ref Message,
                new MailLogInfo { Source = "Mail", LinkType = _MType.ToString(), AccountNumber = _MTypeNumber });
            if (MailSuccess)
            {
                Close();
            }
            else
            {
                // The form stays open with the error shown, so the user can correct the address
                // and press Send again.
                lblStatus.Text = Message;
            }
        }
    }
}
