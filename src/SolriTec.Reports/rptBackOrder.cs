/*
 * Lays out a back order report as a title band and three detail bands, each bound in the
 * constructor to one of the public binding sources, so callers set a source's DataSource rather
 * than replace the field.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A customer's back order: company details, the header, then the lines.
    /// </summary>
    public class rptBackOrder : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();

        public rptBackOrder()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "BACK ORDER" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
        }
    }
}
