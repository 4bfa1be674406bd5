using System.Windows.Forms;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A loyalty card's balance slip: company details and the balance. Parameters[0] is the card
    /// number.
    /// </summary>
    public class rptReceiptMyBonus : XtraReport
    {
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsBalanceData = new BindingSource();

        public rptReceiptMyBonus()
        {
            Parameters.Add(new Parameter { Name = "CardNumber" });
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "LOYALTY POINTS" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsBalanceData });
        }
    }
}
