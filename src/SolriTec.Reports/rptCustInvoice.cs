/*
 * Assembles a customer tax invoice from shared binding sources. The header band holds the caption
 * labels and the company block. Detail bands follow for the invoice header, the customer and the
 * lines, then a footer with banking details and ageing, then the terms band. The report parameters
 * source feeds the company block, the VAT number label and the banking panel from
 * InvoiceLayout.BankDetails, so all three show its current row. The labels and panels are public
 * fields, so their captions and visibility can be changed after construction.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A customer invoice by quantity: company details, the invoice's captions, the header,
    /// customer and lines, the vehicle extras panel, then the banking details and ageing.
    /// Parameters[0] is the customer's company registration number.
    /// </summary>
    public class rptCustInvoice : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsAgeing = new BindingSource();
        public BindingSource bsTerms = new BindingSource();
        public BindingSource bsExtra = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsReportCustomer = new BindingSource();
        public ReportHeaderBand ReportHeader = new ReportHeaderBand();
        /// <summary>
        /// Starts as TAX INVOICE and is public, so the caption can be changed per document after
        /// construction.
        /// </summary>
        public XRLabel lblInvoiceType = new XRLabel { Text = "TAX INVOICE" };
        public XRLabel lblInvoiceNumber = new XRLabel { Text = "Invoice Number:" };
        public XRLabel lblInvoiceDate = new XRLabel { Text = "Invoice Date:" };
        public XRLabel lblVatNumber = new XRLabel { Text = "VAT Number:" };
        public XRLabel txtVATNumber = new XRLabel();
        /// <summary>
        /// Starts hidden inside the lines band and stays out of the printed invoice until Visible
        /// is set to true.
        /// </summary>
        public XRPanel pnlExtraVehicle = new XRPanel { Visible = false };
        public XRPanel pnlAgeing = new XRPanel();
        public ReportFooterBand BankAndAgeing = new ReportFooterBand();

        public rptCustInvoice()
        {
            // This is the only parameter, so it sits at Parameters[0]. Adding another before it
            // would shift that index.
            Parameters.Add(new Parameter { Name = "CompanyRegistrationNumber" });
            txtVATNumber.DataBindings.Add(new XRBinding("Text", bsReportParameters, "VATNumber"));
            ReportHeader.Controls.AddRange(new XRControl[] { lblInvoiceType, new DetailReportBand { DataSource = bsReportParameters }, lblVatNumber, txtVATNumber, lblInvoiceNumber, lblInvoiceDate });
            pnlExtraVehicle.Controls.Add(new DetailReportBand { DataSource = bsExtra });
            pnlAgeing.Controls.Add(new DetailReportBand { DataSource = bsAgeing });
            // The bank panel is built from the same report parameters instance, so it shares that
            // source's current row with the header.
            BankAndAgeing.Controls.AddRange(new XRControl[] { InvoiceLayout.BankDetails(bsReportParameters), pnlAgeing });
            Bands.AddRange(new Band[] { ReportHeader, new DetailReportBand { DataSource = bsHeader }, new DetailReportBand { DataSource = bsReportCustomer },
                new DetailReportBand { DataSource = bsLines, Controls = { pnlExtraVehicle } }, BankAndAgeing, new DetailReportBand { DataSource = bsTerms } });
        }
    }

    /// <summary>
    /// Parts that the invoice layouts share.
    /// </summary>
    static class InvoiceLayout
    {
        /// <summary>
        /// The company's bank account, from the report parameters.
        /// </summary>
        public static XRPanel BankDetails(BindingSource ReportParameters)
        {
            XRPanel Bank = new XRPanel { Controls = { new XRLabel { Text = "Banking Details" } } };
            // Adds one label per member in this order after the caption, bound to that member's
            // Text, so the panel holds six controls.
            foreach (string Member in new[] { "BankName", "AccountName", "AccountNumber", "BranchCode", "AccountType" })
            {
                XRLabel Value = new XRLabel();
                Value.DataBindings.Add(new XRBinding("Text", ReportParameters, Member));
                Bank.Controls.Add(Value);
            }
            return Bank;
        }
    }
}
