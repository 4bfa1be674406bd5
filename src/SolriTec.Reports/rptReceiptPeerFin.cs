using System.Windows.Forms;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A receipt for a loan repayment: its title, company details and the customer. Parameters:
    /// amount tendered, change, receipt number, loan application, payment method, payment date.
    /// </summary>
    public class rptReceiptPeerFin : XtraReport
    {
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsCustomer = new BindingSource();
        public XRLabel lblInvoiceType = new XRLabel();

        public rptReceiptPeerFin()
        {
            foreach (string ParameterName in new[] { "AmountTendered", "Change", "ReceiptNumber", "LoanApplicationID", "PaymentMethod", "PaymentDate" })
            {
                Parameters.Add(new Parameter { Name = ParameterName });
            }
            Bands.Add(new ReportHeaderBand { Controls = { lblInvoiceType } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsCustomer });
        }
    }
}
