/*
 * Builds and previews a consignment stock report for one customer. PrintCustConsignment fetches
 * the customer header through GetReportCustomer and the stock rows through GetConsStock, binds
 * both to rptCustConsignmentStock and shows a modal preview. GetConsStock reads every consignment
 * transaction for the customer and sums quantity and value per part, alias code and document type.
 * It then folds those groups into one ConsLines row per part and alias. On each row, received
 * minus usage-invoiced minus credited gives the quantity on hand, and that quantity times a unit
 * cost gives its value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using MelvinixDataLib;
using SolriTec.Reports;

namespace SolriTec
{
    public static class clsCustConsignments
    {
        public static void PrintCustConsignment(string CustNumber)
        {
            try
            {
                SolriTec.Classes.GenPrinting.ReportParameters ReportParametersData = new SolriTec.Classes.GenPrinting.ReportParameters();
                ReportParametersData = SolriTec.Classes.GenPrinting.GetReportParameters(false);

                SolriTec.Classes.GenPrinting.ReportCustomer ReportCustomerData = new SolriTec.Classes.GenPrinting.ReportCustomer();
                ReportCustomerData = SolriTec.Classes.GenPrinting.GetReportCustomer(CustNumber);

                List<ConsLines> CustConsStock = new List<ConsLines>();
                CustConsStock = clsCustConsignments.GetConsStock(CustNumber);

                // The customer record goes to the report through bsCustomer and the stock rows
                // through bsData. ShowPreviewDialog blocks until the preview window closes, so
                // Dispose only runs once the user is finished with it.
                var printTool = new ReportPrintTool(new SolriTec.Reports.rptCustConsignmentStock
                {
                    bsCustomer = { DataSource = ReportCustomerData },
                    bsData = { DataSource = CustConsStock }
                }, false);
                printTool.ShowPreviewDialog();

                printTool.Dispose();
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static List<ConsLines> GetConsStock(string CustomerNumber)
        {
            List<ConsLines> ConsStock = new List<ConsLines>();

            using (var ctx = new MelvinixDataContext())
            {

                // Only the customer filter runs in SQL; ToList brings the rows into memory before
                // grouping, so the sums are done client-side. Each group is one part and alias
                // pair for one document type, so an item with receipts, usage invoices and credits
                // gives three groups, which the loop below merges.
                var groupedTransactions = ctx.CustConsignments.Where(X => X.CustomerNumber == CustomerNumber).ToList().GroupBy(g => new { g.PartNumber, g.AliasItemcode, g.DocType }).Select(group => new
                {
                    group.Key.PartNumber,
                    group.Key.AliasItemcode,
                    group.Key.DocType,
                    TransQty = group.Sum(x => x.TransQty),
                    TotalCost = group.Sum(x => x.TransTotal),
                }).ToList();

                foreach (var item in groupedTransactions)
                {
                    // Rows are matched on AliasItemcode and PartNumber together, which is the
                    // group key without DocType, so each pair ends up as exactly one ConsLines
                    // row.
                    if (ConsStock.Any(x => x.AliasItemcode == item.AliasItemcode && x.PartNumber == item.PartNumber))
                    {
                        ConsLines con = ConsStock.Where(x => x.AliasItemcode == item.AliasItemcode && x.PartNumber == item.PartNumber).FirstOrDefault();

                        con.QtyCredit += (((item.DocType == "CREDIT") || (item.DocType == "CONSIBTCANCEL")) ? (int)item.TransQty : 0);
                        con.QtyInvoiced += (item.DocType == "USAGEINVOICE") ? (int)item.TransQty : 0;
                        // The first receipt group met sets the unit cost when none was received
                        // before.
                        con.Cost = ((con.QtyReceived == 0) && ((item.DocType == "CONSINVOICE") || (item.DocType == "CONSIBT")) && (item.TransQty != 0)) ? item.TotalCost / item.TransQty : con.Cost;
                        con.QtyReceived += ((item.DocType == "CONSINVOICE") || (item.DocType == "CONSIBT")) ? (int)item.TransQty : 0;
                        // On-hand quantity and value are recomputed after every merge, so they
                        // hold the final figures once the last group for the item is added.
                        // Example: CONSINVOICE 10, USAGEINVOICE 3 and CREDIT 2 give QtyOH 10 - 3 -
                        // 2 = 5, and with Cost 25 a TotalCost of 125.
                        con.QtyOH = con.QtyReceived - con.QtyInvoiced - con.QtyCredit;
                        con.TotalCost = con.QtyOH * con.Cost;
                    }
                    else
                    {
                        ConsLines con = new ConsLines();
                        con.AliasItemcode = item.AliasItemcode;
                        // The unit cost comes from the first receipt group met for the item, as
                        // group total over group quantity, e.g. 250 / 10 = 25; until one is met
                        // (or its quantity sums to zero) it is 0, and the merge branch sets it.
                        con.Cost = (((item.DocType == "CONSINVOICE") || (item.DocType == "CONSIBT")) && (item.TransQty != 0)) ? item.TotalCost / item.TransQty : 0;
                        // The description lookup runs once per distinct item, only when its row is
                        // first created.
                        con.Description = MelvinixDataLib.InventoryDLLINQ.GetItemDescription(item.PartNumber);
                        con.PartNumber = item.PartNumber;
                        // Each group feeds exactly one of the three counters. A DocType outside
                        // the five listed codes adds to none of them, yet it still creates the row.
                        con.QtyCredit = (((item.DocType == "CREDIT") || (item.DocType == "CONSIBTCANCEL")) ? (int)item.TransQty : 0);
                        con.QtyInvoiced = (item.DocType == "USAGEINVOICE") ? (int)item.TransQty : 0;
                        con.QtyReceived = ((item.DocType == "CONSINVOICE") || (item.DocType == "CONSIBT")) ? (int)item.TransQty : 0;
                        con.QtyOH = con.QtyReceived - con.QtyInvoiced - con.QtyCredit;
                        con.TotalCost = con.QtyOH * con.Cost;

                        ConsStock.Add(con);
                    }
                }

            }

            return ConsStock;
        }

        /// <summary>
        /// One report row per part and alias code. QtyOH is not clamped, so it goes below zero when
        /// more is invoiced or credited than was received.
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
