using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A supplier's GRVs with what has been paid on each: the supplier, then the GRVs.
    /// </summary>
    public class rptSuppPaymentGRVAnalysis : XtraReport
    {
        public BindingSource bsData = new BindingSource();
        public BindingSource bsSupplier = new BindingSource();

        public rptSuppPaymentGRVAnalysis()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "GRV PAYMENT ANALYSIS" } } });
            Bands.Add(new DetailReportBand { DataSource = bsSupplier });
            Bands.Add(new DetailReportBand { DataSource = bsData });
        }
    }
}
