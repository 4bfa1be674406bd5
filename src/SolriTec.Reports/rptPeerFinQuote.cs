/*
 * Lays out a loan quotation: a title header, then detail bands over the report parameters, the
 * customer, the quote response and the terms, printed in that order.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A loan quotation: company details, the applicant, the loan service's quote and the terms.
    /// </summary>
    public class rptPeerFinQuote : XtraReport
    {
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsCustomer = new BindingSource();
        /// <summary>
        /// Holds the data for the third detail band. Callers set its DataSource, since the band
        /// keeps this instance.
        /// </summary>
        public BindingSource bsQResp = new BindingSource();
        public BindingSource bsTerms = new BindingSource();

        public rptPeerFinQuote()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "LOAN QUOTATION" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsCustomer });
            Bands.Add(new DetailReportBand { DataSource = bsQResp });
            Bands.Add(new DetailReportBand { DataSource = bsTerms });
        }
    }
}
