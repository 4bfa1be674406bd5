using System.Windows.Forms;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A customer quotation: Parameters[0] is its title (the company's name for a quote), then
    /// company details, the header, the lines and the terms.
    /// </summary>
    public class rptQuotation : XtraReport
    {
        public BindingSource bsHeader = new BindingSource();
        public BindingSource bsLines = new BindingSource();
        public BindingSource bsTerms = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();

        public rptQuotation()
        {
            Parameters.Add(new Parameter { Name = "Title" });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsHeader });
            Bands.Add(new DetailReportBand { DataSource = bsLines });
            Bands.Add(new DetailReportBand { DataSource = bsTerms });
        }
    }
}
