/*
 * Builds a consignment usage report: a title header, then detail bands over the report parameters,
 * the supplier, the usage header and its lines. Bands print in the order they are added, and each
 * reads from one of the public binding sources.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A supplier's consignment usage: company details, the supplier, the usage invoice's totals
    /// and the lines.
    /// </summary>
    public class rptConsignmentUsage : XtraReport
    {
        /// <summary>
        /// The bands keep references to these instances, not to the fields. Callers fill them by
        /// setting DataSource rather than replacing the objects.
        /// </summary>
        public BindingSource bsConsHeader = new BindingSource();
        public BindingSource bsSupplier = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsConsLines = new BindingSource();

        public rptConsignmentUsage()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "CONSIGNMENT USAGE" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsSupplier });
            Bands.Add(new DetailReportBand { DataSource = bsConsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsConsLines });
        }
    }
}
