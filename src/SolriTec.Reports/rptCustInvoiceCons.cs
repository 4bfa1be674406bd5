/*
 * Lays out a consignment invoice: a title header, then detail bands over the report parameters,
 * the invoice header and its lines. A footer holds the ageing panel, and the terms band follows.
 * The ageing band sits inside the public pnlAgeing panel, which the footer contains.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A consignment invoice to a customer: company details, the header, the lines, the ageing
    /// panel and the terms.
    /// </summary>
    public class rptCustInvoiceCons : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsAgeing = new BindingSource();
        public BindingSource bsTerms = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();
        public XRPanel pnlAgeing = new XRPanel();

        public rptCustInvoiceCons()
        {
            pnlAgeing.Controls.Add(new DetailReportBand { DataSource = bsAgeing });
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "CONSIGNMENT INVOICE" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
            // The footer is added after the lines band and before the terms band, so ageing prints
            // between them.
            Bands.Add(new ReportFooterBand { Controls = { pnlAgeing } });
            Bands.Add(new DetailReportBand { DataSource = bsTerms });
        }
    }
}
