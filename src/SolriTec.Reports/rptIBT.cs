using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// An inter-branch transfer note to a customer: company details, the header and lines, the
    /// customer's ageing and the terms.
    /// </summary>
    public class rptIBT : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsAgeing = new BindingSource();
        public BindingSource bsTerms = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();

        public rptIBT()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "TRANSFER NOTE" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
            Bands.Add(new DetailReportBand { DataSource = bsAgeing });
            Bands.Add(new DetailReportBand { DataSource = bsTerms });
        }
    }
}
