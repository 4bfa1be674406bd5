using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// The picking list of an inter-branch transfer: company details, the header, then the lines.
    /// </summary>
    public class rptIBTPickList : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();

        public rptIBTPickList()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "PICKING LIST" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
        }
    }
}
