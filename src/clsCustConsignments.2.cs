/*
 * Builds a per-item consignment stock summary for one customer and shows it in a report preview.
 * PrintCustConsignment fetches the customer record and the lines from GetConsStock, binds them to
 * the report and opens a modal preview. Any exception is shown in an error box rather than
 * rethrown. GetConsStock sums the customer's consignment transactions per item and document type,
 * then folds those sums into one ConsLines row per alias code and part number.
 */
using MelvinixDataLib;
using SolriTec.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using static SolriTec.Classes.GenPrinting;

namespace SolriTec
{
    public static class clsCustConsignments
    {
        public static void PrintCustConsignment(string CustNumber)
        {
            try
            {
                ReportParameters Para = new ReportParameters();
                Para = GetReportParameters(false);

                ReportCustomer Cust = new ReportCustomer();
                Cust = GetReportCustomer(CustNumber);

                List<ConsLines> list = new List<ConsLines>();
                list = GetConsStock(CustNumber);

                rptCustConsignmentStock Rep = new rptCustConsignmentStock();
                // The customer goes to bsCustomer and the stock lines go to bsData; the report
                // reads both when the preview renders.
                Rep.bsCustomer.DataSource = Cust;

                Rep.bsData.DataSource = list;
                DevExpress.XtraReports.UI.ReportPrintTool reportPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(Rep);
                
                // Blocks until the user closes the preview, and only then is the print tool
                // disposed.
                reportPrintTool.ShowPreviewDialog();
                reportPrintTool.Dispose();
            }
            catch (Exception ex)
            {
                
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public static List<ConsLines> GetConsStock(string CustomerNumber)
        {
            var list = new List<ConsLines>();

            using(MelvinixDataContext db=new MelvinixDataContext())
            {
                var transactions = new List<CustConsignment>();

                // ToList runs the query here, so the grouping below happens in memory over every
                // transaction row for the customer.
                transactions = db.CustConsignments.Where(X => X.CustomerNumber == CustomerNumber).ToList();
                // DocType is part of the key, so each item can yield several groups, one per
                // document type, which the loop then merges into a single line.
                var GroupTransactions = transactions.GroupBy(
                    g => new { g.PartNumber, g.AliasItemcode, g.DocType })
                .Select(group => new
                {
                    PartNumber = group.Key.PartNumber,
                    AliasItemcode = group.Key.AliasItemcode,
                    DocType=group.Key.DocType,
                    TransQty = group.Sum(x => x.TransQty),
                    TotalCost = group.Sum(x => x.TransTotal)
                }).ToList();

                foreach (var item in GroupTransactions)
                {
                    // Later groups for an item only add to its quantities, and set its Cost if
                    // no receipt came before. Description stays as the first group set it.
                    if(list.Any(x=>x.AliasItemcode==item.AliasItemcode && x.PartNumber==item.PartNumber))
                    {
                        ConsLines AlterLI= list.Where(x => x.AliasItemcode == item.AliasItemcode && x.PartNumber == item.PartNumber).FirstOrDefault();

                        // CREDIT and CONSIBTCANCEL count as credits, USAGEINVOICE counts as
                        // invoiced, and CONSINVOICE and CONSIBT count as received; any other
                        // DocType adds nothing. The (int) cast drops any fraction of the summed
                        // quantity.
                        AlterLI.QtyCredit += item.DocType == "CREDIT" || item.DocType == "CONSIBTCANCEL" ? (int)item.TransQty : 0;
                        AlterLI.QtyInvoiced +=  item.DocType == "USAGEINVOICE" ? (int)item.TransQty : 0;
                        // Cost is settled before QtyReceived grows, so QtyReceived == 0 still
                        // means that no receipt has been merged yet. For example, a USAGEINVOICE
                        // group of 3 followed by a CONSINVOICE group of 10 costing 50 gives Cost
                        // 5, QtyReceived 10, QtyOH 7 and TotalCost 35.
                        AlterLI.Cost = AlterLI.QtyReceived == 0 && (item.DocType == "CONSINVOICE" || item.DocType == "CONSIBT") && item.TransQty != 0 ? item.TotalCost / item.TransQty : AlterLI.Cost;
                        AlterLI.QtyReceived += item.DocType == "CONSINVOICE" || item.DocType == "CONSIBT" ? (int)item.TransQty : 0;
                        // On-hand quantity goes negative when invoices and credits exceed
                        // receipts, and TotalCost then goes negative as well.
                        AlterLI.QtyOH = AlterLI.QtyReceived - AlterLI.QtyInvoiced - AlterLI.QtyCredit;
                        AlterLI.TotalCost = AlterLI.QtyOH * AlterLI.Cost;
                    }
                    else
                    {
                        ConsLines LI = new ConsLines();

                        LI.AliasItemcode = item.AliasItemcode;
                        // Unit cost comes only from the first receipt group seen for the item. For
                        // example, a TotalCost of 50 over a TransQty of 4 gives 12.5.
                        LI.Cost = (item.DocType == "CONSINVOICE" || item.DocType == "CONSIBT") && item.TransQty != 0 ? item.TotalCost / item.TransQty : 0;
                        // Looked up once for each distinct item, because later groups for the same
                        // item reuse the existing line.
                        LI.Description = InventoryDLLINQ.GetItemDescription(item.PartNumber);
                        LI.PartNumber = item.PartNumber;
                        LI.QtyCredit = item.DocType == "CREDIT" || item.DocType == "CONSIBTCANCEL" ? (int)item.TransQty : 0;
                        LI.QtyInvoiced = item.DocType == "USAGEINVOICE" ? (int)item.TransQty : 0;
                        LI.QtyReceived = item.DocType == "CONSINVOICE" || item.DocType=="CONSIBT" ? (int)item.TransQty : 0;
                        LI.QtyOH = LI.QtyReceived - LI.QtyInvoiced - LI.QtyCredit;
                        LI.TotalCost = LI.QtyOH * LI.Cost;
                        list.Add(LI);
                    }
                }

                // Returned from inside the using block, so the context is disposed only after the
                // list is fully built.
                return list;
            }

        }

        /// <summary>
        /// A plain row type bound to the report's bsData source, with whole-number quantities and
        /// double costs.
        /// </summary>
        public class ConsLines
        {
            public string PartNumber { get; set; }
            public string AliasItemcode { get; set; }
            public string Description { get; set; }
            public int QtyReceived { get; set; }
            public int QtyInvoiced { get; set; }
            public int QtyCredit { get; set; }
            public int QtyOH { get; set; }
            public double Cost { get; set; }
            public double TotalCost { get; set; }
        }
    }
}
