/*
 * Prints a supplier invoice: a title label, then three detail bands, each bound in the constructor
 * to one of the public binding sources.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A supplier invoice: company details, the header, then the lines.
    /// </summary>
    public class rptSuppInvoice : XtraReport
    {
        /// <summary>
        /// Set each one's DataSource to fill it; assigning a new BindingSource after construction
        /// leaves its band on the old one.
        /// </summary>
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();

        public rptSuppInvoice()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "SUPPLIER INVOICE" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
        }
    }
}
