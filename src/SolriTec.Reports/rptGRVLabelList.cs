using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// The labels to print for the items of a GRV.
    /// </summary>
    public class rptGRVLabelList : XtraReport
    {
        public BindingSource bsData = new BindingSource();

        public rptGRVLabelList()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "GRV LABELS" } } });
            Bands.Add(new DetailReportBand { DataSource = bsData });
        }
    }
}
