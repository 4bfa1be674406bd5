/*
 * Builds a customer tax invoice by units: a header with its title and the company block, then
 * detail bands over the invoice header and lines. A footer with banking details and ageing
 * follows, then the terms. The lines band holds the vehicle extras panel, which starts hidden and
 * whose nested band reads bsExtra. bsReportParameters feeds both the company block and the banking
 * panel built by InvoiceLayout.BankDetails.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A customer invoice by units: company details, the header and lines, the vehicle extras
    /// panel, then the banking details and ageing. Parameters[0] is the customer's company
    /// registration number.
    /// </summary>
    public class rptCustInvoiceUnits : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsAgeing = new BindingSource();
        public BindingSource bsTerms = new BindingSource();
        public BindingSource bsExtra = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();
        /// <summary>
        /// Hidden from the start, so it prints with the lines only once Visible is set to true.
        /// </summary>
        public XRPanel pnlExtraVehicle = new XRPanel { Visible = false };
        public XRPanel pnlAgeing = new XRPanel();
        public ReportFooterBand BankAndAgeing = new ReportFooterBand();

        public rptCustInvoiceUnits()
        {
            // This is the only parameter, so Parameters[0] refers to it.
            Parameters.Add(new Parameter { Name = "CompanyRegistrationNumber" });
            pnlExtraVehicle.Controls.Add(new DetailReportBand { DataSource = bsExtra });
            pnlAgeing.Controls.Add(new DetailReportBand { DataSource = bsAgeing });
            // Banking details come first in the footer, then the ageing panel.
            BankAndAgeing.Controls.AddRange(new XRControl[] { InvoiceLayout.BankDetails(bsReportParameters), pnlAgeing });
            Bands.AddRange(new Band[] { new ReportHeaderBand { Controls = { new XRLabel { Text = "TAX INVOICE" }, new DetailReportBand { DataSource = bsReportParameters } } },
                new DetailReportBand { DataSource = bsHeader }, new DetailReportBand { DataSource = bsLines, Controls = { pnlExtraVehicle } }, BankAndAgeing, new DetailReportBand { DataSource = bsTerms } });
        }
    }
}
