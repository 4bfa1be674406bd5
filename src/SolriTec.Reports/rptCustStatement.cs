/*
 * Lays out a customer statement: a title header, then detail bands over the report parameters, the
 * customer, the statement lines and the ageing, printed in that order. Each band reads from one of
 * the public binding sources, which callers fill by setting DataSource.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace SolriTec.Reports
{
    /// <summary>
    /// A customer statement: company details, the customer, the statement lines, then the ageing.
    /// Parameters[0] is the statement's date.
    /// </summary>
    public class rptCustStatement : XtraReport
    {
        public BindingSource bsStatement = new BindingSource();
        public BindingSource bsAgeing = new BindingSource();
        public BindingSource bsCustomer = new BindingSource();
        public BindingSource bsReportParameters = new BindingSource();

        public rptCustStatement()
        {
            // This is the only parameter, so it is Parameters[0] and can also be found by the name
            // StatementDate.
            Parameters.Add(new Parameter { Name = "StatementDate" });
            Bands.Add(new ReportHeaderBand { Controls = { new XRLabel { Text = "STATEMENT" } } });
            Bands.Add(new DetailReportBand { DataSource = bsReportParameters });
            Bands.Add(new DetailReportBand { DataSource = bsCustomer });
            Bands.Add(new DetailReportBand { DataSource = bsStatement });
            Bands.Add(new DetailReportBand { DataSource = bsAgeing });
        }
    }
}
