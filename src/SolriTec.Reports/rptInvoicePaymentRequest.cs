using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A slip asking for payment of an invoice: the invoice's header.
    /// </summary>
    public class rptInvoicePaymentRequest : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();

        public rptInvoicePaymentRequest()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "PAYMENT REQUEST" } } });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
        }
    }
}
