using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A gift card sale slip for the receipt printer: company details, the sale and the cards.
    /// </summary>
    public class rptGiftCardSale : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();

        public rptGiftCardSale()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "GIFT CARD" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
        }
    }
}
