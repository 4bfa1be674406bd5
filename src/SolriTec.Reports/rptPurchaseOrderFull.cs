/*
 * Lays out a purchase order: a title header, then detail bands over the report parameters, the
 * supplier, the order header and its lines. The ShowInternational parameter is kept in a public
 * field and also added to Parameters.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A purchase order: company details, the supplier, the header, then the order lines.
    /// </summary>
    public class rptPurchaseOrderFull : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsSupplier = new BindingSource();
        /// <summary>
        /// The field and the Parameters collection hold the same object, so a Value set through
        /// either one is seen by the report.
        /// </summary>
        public Parameter ShowInternational = new Parameter { Name = "ShowInternational" };

        public rptPurchaseOrderFull()
        {
            // This is the only parameter, so it is also Parameters[0].
            Parameters.Add(ShowInternational);
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "PURCHASE ORDER" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsSupplier });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
        }
    }
}
