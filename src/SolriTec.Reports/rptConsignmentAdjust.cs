/*
 * Lays out a consignment stock adjustment report: a title header, then one detail band over the
 * supplier source and one over the adjustment rows, printed in that order.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// Adjustments of a supplier's consignment stock: the supplier, then the adjustments.
    /// </summary>
    public class rptConsignmentAdjust : XtraReport
    {
        /// <summary>
        /// The constructor hands both sources to bands, so callers load data by setting DataSource
        /// on these objects. Assigning a new object to the field would leave the band on the old
        /// one.
        /// </summary>
        public BindingSource bsData = new BindingSource();
        public BindingSource bsSupplier = new BindingSource();

        public rptConsignmentAdjust()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "CONSIGNMENT STOCK ADJUSTMENT" } } });
            Bands.Add(new DetailReportBand { DataSource = bsSupplier });
            Bands.Add(new DetailReportBand { DataSource = bsData });
        }
    }
}
