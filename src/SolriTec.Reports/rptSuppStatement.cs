/*
 * Prints a supplier statement: a title label, then four detail bands, each bound in the
 * constructor to one of the public binding sources.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A supplier's statement: company details, the supplier, the ageing, then the statement lines.
    /// </summary>
    public class rptSuppStatement : XtraReport
    {
        /// <summary>
        /// The bands hold these BindingSource objects, so callers fill them by setting DataSource;
        /// replacing a field after construction leaves its band bound to the old object.
        /// </summary>
        public BindingSource bsAgeing = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsStatement = new BindingSource();
        public BindingSource bsSupplier = new BindingSource();

        public rptSuppStatement()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "SUPPLIER STATEMENT" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsSupplier });
            Bands.Add(new DetailReportBand { DataSource = bsAgeing });
            Bands.Add(new DetailReportBand { DataSource = bsStatement });
        }
    }
}
