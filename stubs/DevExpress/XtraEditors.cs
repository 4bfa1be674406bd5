/*
 * Stand-in for DevExpress's editor library: the one member the code calls. XtraMessageBox shows
 * WinForms' own MessageBox.
 */
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
