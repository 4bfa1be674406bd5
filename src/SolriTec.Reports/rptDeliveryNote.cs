using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// The delivery note of an invoice: company details, the header (its Reference is the
    /// delivery-note number), then the lines.
    /// </summary>
    public class rptDeliveryNote : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();

        public rptDeliveryNote()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "DELIVERY NOTE" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
        }
    }
}
