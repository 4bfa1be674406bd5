/*
 * Lays out a credit claim voucher as a title band and four detail bands bound in the constructor
 * to the public binding sources. The bands hold those objects, so a caller sets each source's
 * DataSource, since a new BindingSource put in a field afterwards reaches no band.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A credit claim voucher: company details, the supplier, the header, then the lines.
    /// </summary>
    public class rptCCVFull : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsSupplier = new BindingSource();

        public rptCCVFull()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "CREDIT CLAIM VOUCHER" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsSupplier });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
        }
    }
}
