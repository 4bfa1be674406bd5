/*
 * Lays out a customer credit note: a title header, then detail bands over the report parameters,
 * the credit note header, its lines and the terms, in that order. Each band is bound to its own
 * public binding source.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A customer credit note: company details, the header, the lines and the terms.
    /// </summary>
    public class rptCustCreditNote : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsTerms = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();

        public rptCustCreditNote()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "CREDIT NOTE" } } });
            // Band order sets print order, so company details print first. Moving this line moves
            // that block.
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
            Bands.Add(new DetailReportBand { DataSource = bsTerms });
        }
    }
}
