using System.Windows.Forms;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A receipt for a customer's payment: company details, the customer and the terms.
    /// Parameters[0] is the amount paid, [1] the receipt number, [2] the customer's balance.
    /// </summary>
    public class rptReceiptCustPayment : XtraReport
    {
        public BindingSource bsCustomer = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsTerms = new BindingSource();

        public rptReceiptCustPayment()
        {
            Parameters.Add(new Parameter { Name = "AmountPaid" });
            Parameters.Add(new Parameter { Name = "ReceiptNumber" });
            Parameters.Add(new Parameter { Name = "Balance" });
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "PAYMENT RECEIPT" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsCustomer });
            Bands.Add(new DetailReportBand { DataSource = bsTerms });
        }
    }
}
