/*
 * Builds an international customer invoice: a header band with its title and the company block,
 * then detail bands over the invoice header and lines. A footer with banking details and ageing
 * follows, then the terms. The report parameters source feeds both the company block and the
 * banking panel from InvoiceLayout.BankDetails, so they show the same row.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// An international customer invoice: company details, the header and lines, then the
    /// banking details and ageing. Parameters[0] is the customer's company registration number.
    /// </summary>
    public class rptCustInvoiceInt : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsAgeing = new BindingSource();
        public BindingSource bsTerms = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();
        public ReportFooterBand BankAndAgeing = new ReportFooterBand();

        public rptCustInvoiceInt()
        {
            // This is the only parameter, so it is Parameters[0].
            Parameters.Add(new Parameter { Name = "CompanyRegistrationNumber" });
            // Unlike rptCustInvoice and rptCustInvoiceUnits, this puts the ageing band straight
            // into the footer with no panel around it.
            BankAndAgeing.Controls.AddRange(new XRControl[] { InvoiceLayout.BankDetails(bsReportParameters), new DetailReportBand { DataSource = bsAgeing } });
            Bands.AddRange(new Band[] { new ReportHeaderBand { Controls = { new XRLabel { Text = "INTERNATIONAL INVOICE" }, new DetailReportBand { DataSource = bsReportParameters } } },
                new DetailReportBand { DataSource = bsHeader }, new DetailReportBand { DataSource = bsLines }, BankAndAgeing, new DetailReportBand { DataSource = bsTerms } });
        }
    }
}
