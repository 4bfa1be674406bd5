using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// The stock a customer holds on consignment: the customer, then a row per item with the
    /// quantities received, invoiced, credited and on hand, its cost and value.
    /// </summary>
    public class rptCustConsignmentStock : XtraReport
    {
        public BindingSource bsCustomer = new BindingSource();
        public BindingSource bsData = new BindingSource();

        public rptCustConsignmentStock()
        {
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "CONSIGNMENT STOCK" } } });
            Bands.Add(new DetailReportBand { DataSource = bsCustomer });
            Bands.Add(new DetailReportBand { DataSource = bsData });
        }
    }
}
