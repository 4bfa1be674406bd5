/*
 * The mail form as the printing code sees it: the document's owner, subject and attachments are
 * set, then the form is shown for the user to send; MailSuccess tells whether it was sent.
 */
namespace MelvinixCore
{
    public interface ISendMailForm
    {
        string MTypeNumber { set; }
        bool IsNew { set; }
        string MailAttachment { set; }
        Classes.eNums.MailType MType { set; }
        string iSubject { set; }
        string PDFFile { set; }
        System.Collections.ArrayList x_arAttachments { get; }
        bool MailSuccess { get; }
        void Show();
        System.Windows.Forms.DialogResult ShowDialog();
    }

    public static class AppNavigation
    {
        public static ISendMailForm CreateSendMail()
        {
            return new frmSendMailC();
        }
    }
}
