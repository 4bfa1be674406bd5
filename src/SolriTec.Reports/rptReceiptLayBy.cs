using System.Windows.Forms;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A receipt for a lay-by payment: its title, company details and the customer. Parameters:
    /// amount tendered, change, receipt number, agreement number, payment method, payment date.
    /// </summary>
    public class rptReceiptLayBy : XtraReport
    {
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsCustomer = new BindingSource();
        public XRLabel lblInvoiceType = new XRLabel();

        public rptReceiptLayBy()
        {
            foreach (string ParameterName in new[] { "AmountTendered", "Change", "ReceiptNumber", "AgreementNumber", "PaymentMethod", "PaymentDate" })
            {
                Parameters.Add(new Parameter { Name = ParameterName });
            }
            Bands.Add(new ReportHeaderBand { Controls = { lblInvoiceType } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsCustomer });
        }
    }
}
