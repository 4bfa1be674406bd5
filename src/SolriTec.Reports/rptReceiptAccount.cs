using System.Windows.Forms;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A receipt for an account invoice: company details, the header, the lines and the terms.
    /// Parameters[0] is the amount tendered, [1] the change, [2] the customer's balance.
    /// </summary>
    public class rptReceiptAccount : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsTerms = new BindingSource();

        public rptReceiptAccount()
        {
            Parameters.Add(new Parameter { Name = "AmountTendered" });
            Parameters.Add(new Parameter { Name = "Change" });
            Parameters.Add(new Parameter { Name = "Balance" });
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "ACCOUNT RECEIPT" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
            Bands.Add(new DetailReportBand { DataSource = bsTerms });
        }
    }
}
