using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// The body of the mail that goes with an invoice; Parameters[0] is the customer's title and
    /// name it greets.
    /// </summary>
    public class rptInvoiceMail : XtraReport
    {
        public rptInvoiceMail()
        {
            Parameters.Add(new Parameter { Name = "Dear" });
            Bands.Add(new DetailBand { Controls = { new XRLabel { Text = "Please find attached your invoice for your recent purchase." }, new XRLabel { Text = "Thank you for your support." } } });
        }
    }
}
