/*
 * Lays out a goods received voucher: a title header, then detail bands over the report parameters,
 * the supplier, the voucher header and its lines, in that order. Each band is bound to one public
 * binding source.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A goods received voucher: company details, the supplier, the header, then the lines.
    /// </summary>
    public class rptGRVFull : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsSupplier = new BindingSource();

        public rptGRVFull()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "GOODS RECEIVED VOUCHER" } } });
            // Bands print in the order they are added, so company details come before the
            // supplier.
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsSupplier });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
        }
    }
}
