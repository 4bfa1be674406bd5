using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A credit exchange: the header with its credit lines and its invoice lines.
    /// </summary>
    public class rptCreditExchange : XtraReport
    {
        public BindingSource bsCreditExchange = new BindingSource();

        public rptCreditExchange()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "CREDIT EXCHANGE" } } });
            Bands.Add(new DetailReportBand { DataSource = bsCreditExchange });
        }
    }
}
