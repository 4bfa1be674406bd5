using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A payment to a supplier made in parts: company details, the supplier, then the payment.
    /// </summary>
    public class rptSuppIPaynments : XtraReport
    {
        public BindingSource bsData = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();
        public BindingSource bsSupplier = new BindingSource();

        public rptSuppIPaynments()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "SUPPLIER PAYMENT" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsSupplier });
            Bands.Add(new DetailReportBand { DataSource = bsData });
        }
    }
}
