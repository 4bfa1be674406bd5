using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A transfer request to a supplier: company details, the header, then the branch's lines.
    /// </summary>
    public class rptIBTransferRequest : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();

        public rptIBTransferRequest()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "TRANSFER REQUEST" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
        }
    }
}
