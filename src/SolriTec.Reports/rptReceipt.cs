using System.Windows.Forms;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A till receipt for an invoice: company details, the header, the lines and the terms.
    /// Parameters[0] is the amount tendered, [1] the change.
    /// </summary>
    public class rptReceipt : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsTerms = new BindingSource();

        public rptReceipt()
        {
            Parameters.Add(new Parameter { Name = "AmountTendered" });
            Parameters.Add(new Parameter { Name = "Change" });
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "RECEIPT" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
            Bands.Add(new DetailReportBand { DataSource = bsTerms });
        }
    }
}
