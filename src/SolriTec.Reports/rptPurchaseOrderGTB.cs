/*
 * Lays out a purchase order whose lines carry brand, group and type: a title header, then detail
 * bands over the report parameters, the supplier, the order header and the lines. The
 * ShowInternational parameter is both a public field and an entry in Parameters.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A purchase order with each line's brand, group and type: company details, the supplier,
    /// the header, then the lines.
    /// </summary>
    public class rptPurchaseOrderGTB : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsSupplier = new BindingSource();
        /// <summary>
        /// This object is the one added to Parameters below, so setting its Value through the field
        /// or by name gives the same result.
        /// </summary>
        public Parameter ShowInternational = new Parameter { Name = "ShowInternational" };

        public rptPurchaseOrderGTB()
        {
            Parameters.Add(ShowInternational);
            // Bands print in the order added: title, company details, supplier, header, then
            // lines.
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "PURCHASE ORDER" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsSupplier });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
        }
    }
}
