/*
 * Produces supplier figures and documents: a brought-forward balance, dated ledger rows and ageing
 * buckets, plus printed, previewed or e-mailed CCVs, purchase orders, supplier invoices, GRVs,
 * label lists and payment analyses. Each getter opens its own short-lived data context and returns
 * rows detached from it, or null for an unknown header, and nothing is kept between calls. The
 * document methods call those getters, add report parameters and supplier details from
 * GenPrinting, and bind each piece to a report data source. They then print to the logged-in
 * user's A4 printer after an online check, open a preview, or write a PDF into a Temp folder
 * beside the executable and open the mail form on it. The statement, CCV, PO, invoice and GRV
 * methods catch any exception and show it in a message box, while the getters and the last three
 * preview methods let errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelvinixDataLib;
using MelvinixCore.Classes;
using MelvinixCore;
using MelvinixCore.Inventories;
using System.IO;
using DevExpress.XtraReports.UI;

namespace SolriTec.Classes
{
    public static class SupplierStatement
    {

        /// <summary>
        /// Returns the supplier's running total up to and including ToDate, summing every journal
        /// amount dated on or before it. Any failure during the query is thrown on to the caller.
        /// </summary>
        public static double GetBalanceBFByDate(string SuppNumber, DateTime ToDate)
        {
            double Results = 0;
            try
            {
                DateTime CalcDate = ToDate;
                using (MelvinixDataContext db = new MelvinixDataContext())
                {
                    // The date test is inclusive, so journals dated exactly on ToDate count
                    // towards the brought-forward figure. If no journal matches, the null sum
                    // comes back as 0.
                    Results = db.SupplierJournals.Where(J => J.InvDate <= CalcDate && J.Supplier == SuppNumber).Select(J => J.Amount).Sum() ?? 0;
                }
            }
            catch (Exception Ex)
            {
                // A bare throw passes the original exception on with its stack trace intact, so
                // Results is only returned after a successful query.
                throw;
            }
            return Results;
        }


        /// <summary>
        /// One statement row per supplier journal. Debit and Credit are never negative and at most
        /// one of them is non-zero on a row. Balance is copied from the journal's stored AccBalance
        /// rather than worked out from the rows.
        /// </summary>
        public class SStatementLedger
        {
            public DateTime JournalDate { get; set; }
            public string Reference { get; set; }
            public string Description { get; set; }
            public double Debit { get; set; }
            public double Credit { get; set; }
            public double Balance { get; set; }
            public string Reason { get; set; }
        }


        /// <summary>
        /// Returns the supplier's journals dated from FromDate through DateTo, both ends inclusive,
        /// as ledger rows sorted by date. No opening-balance row is added, and an empty list comes
        /// back when nothing matches.
        /// </summary>
        public static List<SStatementLedger> GetStatementByDateLedger(string SuppNumber, DateTime FromDate, DateTime DateTo)
        {
            List<SStatementLedger> Results = new List<SStatementLedger>();
            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                Results = (from JNL in db.SupplierJournals.Where(x => x.Supplier == SuppNumber && x.InvDate >= FromDate && x.InvDate <= DateTo)
                           select new SStatementLedger()
                           {
                               // The sign of Amount picks the column: -250 becomes Credit 250 and
                               // Debit 0, 400 becomes Debit 400 and Credit 0, and 0 leaves both at
                               // 0. The OrderBy is part of the query and runs in the database
                               // before ToList, so rows sharing a date come back in no set order.
                               Balance = (double)JNL.AccBalance,
                               Credit = JNL.Amount < 0 ? (double)JNL.Amount * -1 : 0,
                               Debit = JNL.Amount > 0 ? (double)JNL.Amount : 0,
                               JournalDate = (DateTime)JNL.InvDate,
                               Description = JNL.JournalDesc,
                               Reference = JNL.Reference,
                               Reason = JNL.Reason
                           }).OrderBy(x => x.JournalDate).ToList();
            }
            return Results;
        }


        /// <summary>
        /// Five ageing buckets for one supplier plus their sum. The supplier columns Ageing01 to
        /// Ageing05 fill C, 30, 60, 90 and 120 in that order.
        /// </summary>
        public class SuppAgeing
        {
            public double AgeingTotal { get; set; }
            public double AgeingBalC { get; set; }
            public double AgeingBal30 { get; set; }
            public double AgeingBal60 { get; set; }
            public double AgeingBal90 { get; set; }
            public double AgeingBal120 { get; set; }
        }


        public static SuppAgeing GetSuppAgeing(string SupplierNumber)
        {
            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                Supplier oSupplier;
                // FirstOrDefault gives null for an unknown supplier number, which takes the
                // all-zero branch below. Callers therefore cannot tell an unknown supplier from
                // one with nothing owing.
                oSupplier = db.Suppliers.Where(P => P.SupplierNumber == SupplierNumber).FirstOrDefault();
                SuppAgeing Results = new SuppAgeing();
                if (oSupplier != null)
                {
                    Results.AgeingBalC = (double)oSupplier.Ageing01;
                    Results.AgeingBal30 = (double)oSupplier.Ageing02;
                    Results.AgeingBal60 = (double)oSupplier.Ageing03;
                    Results.AgeingBal90 = (double)oSupplier.Ageing04;
                    Results.AgeingBal120 = (double)oSupplier.Ageing05;
                    // Worked example: buckets of 100, 50, 0, 0 and 25 give an AgeingTotal of 175.
                    Results.AgeingTotal = ((double)oSupplier.Ageing05 + (double)oSupplier.Ageing04 + (double)oSupplier.Ageing03 + (double)oSupplier.Ageing02 + (double)oSupplier.Ageing01);
                }
                else
                {
                    Results.AgeingBalC = 0;
                    Results.AgeingBal30 = 0;
                    Results.AgeingBal60 = 0;
                    Results.AgeingBal90 = 0;
                    Results.AgeingBal120 = 0;
                    Results.AgeingTotal = 0;
                }
                return Results;
            }
        }


        /// <summary>
        /// Prints or previews a statement for the rows the caller passes in SList. Those rows are
        /// used as given; only the ageing, the supplier details and the report parameters are
        /// fetched here.
        /// </summary>
        public static void PrintStatement(string SupplierNumber, List<MelvinixCore.Classes.History.SuppStatement> SList, bool Preview)
        {
            try
            {
                SuppAgeing sa = new SuppAgeing();
                // The object made on the line above is replaced by the returned one. An unknown
                // supplier still yields a zeroed ageing block here, never null.
                sa = GetSuppAgeing(SupplierNumber);
                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                rp = GenPrinting.GetReportParameters(false);
                GenPrinting.ReportSupplier rs = new GenPrinting.ReportSupplier();
                rs = GenPrinting.GetReportSupplier(SupplierNumber);
                Reports.rptSuppStatement report = new Reports.rptSuppStatement();
                // Each bs data source feeds one part of the report, and SList becomes its detail
                // rows.
                report.bsAgeing.DataSource = sa;
                report.bsSupplier.DataSource = rs;
                report.bsReportParameters.DataSource = rp;
                report.bsStatement.DataSource = SList;
                if (Preview == false)
                {
                    // The printer is looked up by the logged-in user name and its status is
                    // compared as text against Online. Any other status shows the offline message,
                    // and then nothing is printed.
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        report.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        report.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // This is a second if rather than an else, but the two tests exclude each other,
                // so exactly one branch runs for any Preview value.
                if (Preview == true)
                {
                    DevExpress.XtraReports.UI.ReportPrintTool printTool = new DevExpress.XtraReports.UI.ReportPrintTool(report);
                    printTool.ShowPreviewDialog();
                    printTool.Dispose();
                }
            }
            catch (Exception Ex)
            {
                // Failures from data loading, report binding or printing are shown here and not
                // rethrown, so the caller always gets a normal return.
                DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Returns the CCV header with the given number. When none matches, FirstOrDefault replaces
        /// the placeholder created first and the result is null.
        /// </summary>
        public static CCVHeader GetCCVHeader(string CCVNumber)
        {
            CCVHeader Results = new CCVHeader();
            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                Results = db.CCVHeaders.Where(x => x.CCVNumber == CCVNumber).FirstOrDefault();
            }
            return Results;
        }


        public static List<CCVLine> GetCCVLines(string CCVNumber)
        {
            List<CCVLine> Results = new List<CCVLine>();
            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                // The update has no CCVNumber filter. It blanks null serial numbers on every row
                // of the CCVLine table through ExecuteCommand before the read below. The lines
                // returned therefore hold an empty string, not null, in SerialNumber.
                db.ExecuteCommand("UPDATE CCVLine SET SerialNumber = ''  WHERE SerialNumber IS NULL", new object[0]);
                // Lines come back in CCVLineID order, and the report receives them in that order.
                Results = db.CCVLines.Where(x => x.CCVNumber == CCVNumber).OrderBy(x => x.CCVLineID).ToList();
            }
            return Results;
        }


        /// <summary>
        /// Builds the full CCV report from the header, its lines, the supplier's details and the
        /// report parameters, then prints or previews it.
        /// </summary>
        public static void PrintCCV(string CCVNumber, bool Preview)
        {
            try
            {
                CCVHeader cc = new CCVHeader();
                List<CCVLine> LL = new List<CCVLine>();
                cc = GetCCVHeader(CCVNumber);
                LL = GetCCVLines(CCVNumber);
                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                rp = GenPrinting.GetReportParameters(false);
                GenPrinting.ReportSupplier rs = new GenPrinting.ReportSupplier();
                // An unknown CCVNumber leaves cc null, so this line throws. The catch at the end
                // then reports the error in a message box.
                rs = GenPrinting.GetReportSupplier(cc.SupplierNumber);
                // Alias lines get their size appended: Description Bolt with Size M10 becomes Bolt
                // - M10. These objects came from a context that is already disposed, and this
                // method never writes them back, so the change only affects what the report shows.
                foreach (CCVLine cL in LL)
                {
                    if (cL.IsAlias == true)
                    {
                        cL.Description = cL.Description + " - " + cL.Size;
                    }
                }
                Reports.rptCCVFull full = new Reports.rptCCVFull();
                full.bsHeader.DataSource = cc;
                full.bsSupplier.DataSource = rs;
                full.bsReportParameters.DataSource = rp;
                full.bsLines.DataSource = LL;
                if (Preview == false)
                {
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        full.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        full.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                if (Preview == true)
                {
                    DevExpress.XtraReports.UI.ReportPrintTool printTool = new DevExpress.XtraReports.UI.ReportPrintTool(full);
                    printTool.ShowPreviewDialog();
                    printTool.Dispose();
                }
            }
            catch (Exception Ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Renders the same CCV report as PrintCCV into a PDF and opens the supplier mail form with
        /// that file attached.
        /// </summary>
        public static void EMailCCV(string CCVNumber)
        {
            // The Temp folder sits beside the executable. This method does not remove the PDF
            // after the mail form opens.
            string mailStore = Path.GetDirectoryName(Application.ExecutablePath);
            mailStore += "\\Temp\\";
            try
            {
                CCVHeader cc = new CCVHeader();
                List<CCVLine> LL = new List<CCVLine>();
                cc = GetCCVHeader(CCVNumber);
                LL = GetCCVLines(CCVNumber);
                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                rp = GenPrinting.GetReportParameters(false);
                GenPrinting.ReportSupplier rs = new GenPrinting.ReportSupplier();
                rs = GenPrinting.GetReportSupplier(cc.SupplierNumber);
                foreach (CCVLine cL in LL)
                {
                    if (cL.IsAlias == true)
                    {
                        cL.Description = cL.Description + " - " + cL.Size;
                    }
                }
                Reports.rptCCVFull full = new Reports.rptCCVFull();
                full.bsHeader.DataSource = cc;
                full.bsSupplier.DataSource = rs;
                full.bsReportParameters.DataSource = rp;
                full.bsLines.DataSource = LL;
                // The file name is CCV, then the trimmed supplier number, a dash and the untrimmed
                // CCVNumber, so supplier S001 with CCV 55 gives CCVS001 - 55.pdf. The same string
                // is built again for MailAttachment and PDFFile below and must match this one, or
                // those properties point at a file that was never written.
                full.ExportToPdf(mailStore + "CCV" + cc.SupplierNumber.Trim() + " - " + CCVNumber + ".pdf");
                MelvinixCore.frmSendMailC mm = new MelvinixCore.frmSendMailC();
                mm.MTypeNumber = cc.SupplierNumber.Trim();
                mm.IsNew = true;
                mm.MailAttachment = mailStore + "CCV" + cc.SupplierNumber.Trim() + " - " + CCVNumber + ".pdf";
                mm.MType = MelvinixCore.Classes.eNums.MailType.Supplier;
                // The subject trims both numbers, giving SS001/CCV/55 for the example above.
                mm.iSubject = "S" + cc.SupplierNumber.Trim() + "/CCV/" + CCVNumber.Trim();
                mm.PDFFile = mailStore + "CCV" + cc.SupplierNumber.Trim() + " - " + CCVNumber + ".pdf";
                // Show opens the form without waiting, so this method returns while the mail form
                // is still open.
                mm.Show();
            }
            catch (Exception Ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Returns the purchase order header, or null when no order has that number.
        /// </summary>
        public static OrderHeader GetPOHeader(string PONumber)
        {
            OrderHeader Results = new OrderHeader();
            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                Results = db.OrderHeaders.Where(x => x.OrderNumber == PONumber).FirstOrDefault();
            }
            return Results;
        }


        /// <summary>
        /// Lines come back in OLineID order; PrintPO re-sorts them before binding.
        /// </summary>
        public static List<OrderLine> GetPOLines(string PONumber)
        {
            List<OrderLine> Results = new List<OrderLine>();
            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                Results = db.OrderLines.Where(x => x.OrderNumber == PONumber).OrderBy(x => x.OLineID).ToList();
            }
            return Results;
        }


        /// <summary>
        /// A flat line shape for the grouped purchase order report. It carries the inventory group,
        /// type and brand alongside the order values.
        /// </summary>
        public class OrderLineGTB
        {
            public string ItemCode { get; set; }
            public string AliasItemcode { get; set; }
            public string Description { get; set; }
            public string InvGroup { get; set; }
            public string InvType { get; set; }
            public string InvBrand { get; set; }
            public double Quantity { get; set; }
            public double Price { get; set; }
            public double Total { get; set; }
        }


        /// <summary>
        /// Prints or previews a purchase order. ByGTB picks the grouped report built from
        /// OrderLineGTB rows; otherwise the order lines are bound directly. ShowInternational is
        /// handed to either report as a parameter value.
        /// </summary>
        public static void PrintPO(string PONumber, bool Preview, bool ShowInternational, bool ByGTB)
        {
            try
            {
                OrderHeader oh = new OrderHeader();
                List<OrderLine> LL = new List<OrderLine>();
                oh = GetPOHeader(PONumber);
                LL = GetPOLines(PONumber);
                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                rp = GenPrinting.GetReportParameters(false);
                GenPrinting.ReportSupplier rs = new GenPrinting.ReportSupplier();
                rs = GenPrinting.GetReportSupplier(oh.SupplierNumber);
                foreach (OrderLine oL in LL)
                {
                    // Alias lines gain colour and size: Shirt, Blue and L become Shirt - Blue - L.
                    // This runs before the grouped copy below, so those rows carry the longer text
                    // as well.
                    if (oL.IsAlias == true)
                    {
                        oL.Description = oL.Description + " - " + oL.Colour + " - " + oL.Size;
                    }
                }
                List<OrderLineGTB> OLL = new List<OrderLineGTB>();
                if (ByGTB == true)
                {
                    foreach (OrderLine oL in LL)
                    {
                        OrderLineGTB oG = new OrderLineGTB();
                        oG.Description = oL.Description;
                        // Each line needs three inventory lookups by part number. Every result is
                        // upper-cased and trimmed, so values that differ only in case or
                        // surrounding spaces come out the same.
                        oG.InvBrand = InventoryDLLINQ.GetItemCodeBrand(oL.PartNumber).ToUpper().Trim();
                        oG.InvGroup = InventoryDLLINQ.GetItemCodeGroup(oL.PartNumber).ToUpper().Trim();
                        oG.InvType = InventoryDLLINQ.GetItemCodeType(oL.PartNumber).ToUpper().Trim();
                        oG.ItemCode = oL.PartNumber;
                        oG.AliasItemcode = oL.AliasItemcode;
                        oG.Price = (double)oL.Price;
                        oG.Quantity = (double)oL.Quantity;
                        oG.Total = (double)oL.Total;
                        OLL.Add(oG);
                    }
                    Reports.rptPurchaseOrderGTB full = new Reports.rptPurchaseOrderGTB();
                    full.ShowInternational.Value = ShowInternational;
                    full.bsHeader.DataSource = oh;
                    full.bsSupplier.DataSource = rs;
                    full.bsReportParameters.DataSource = rp;
                    // Rows are sorted by AliasItemcode before binding, in this branch and in the
                    // other one, which replaces the OLineID order from GetPOLines.
                    full.bsLines.DataSource = OLL.OrderBy(x => x.AliasItemcode).ToList();
                    if (Preview == false)
                    {
                        if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                        {
                            full.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                            full.Dispose();
                        }
                        else
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    if (Preview == true)
                    {
                        DevExpress.XtraReports.UI.ReportPrintTool printTool = new DevExpress.XtraReports.UI.ReportPrintTool(full);
                        printTool.ShowPreviewDialog();
                        printTool.Dispose();
                    }
                }
                else
                {
                    Reports.rptPurchaseOrderFull full = new Reports.rptPurchaseOrderFull();
                    full.ShowInternational.Value = ShowInternational;
                    full.bsHeader.DataSource = oh;
                    full.bsSupplier.DataSource = rs;
                    full.bsReportParameters.DataSource = rp;
                    full.bsLines.DataSource = LL.OrderBy(x => x.AliasItemcode).ToList();
                    if (Preview == false)
                    {
                        if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                        {
                            full.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                            full.Dispose();
                        }
                        else
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    if (Preview == true)
                    {
                        DevExpress.XtraReports.UI.ReportPrintTool printTool = new DevExpress.XtraReports.UI.ReportPrintTool(full);
                        printTool.ShowPreviewDialog();
                        printTool.Dispose();
                    }
                }
            }
            catch (Exception Ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Exports the ungrouped purchase order report to PDF and opens the supplier mail form.
        /// Unlike PrintPO it has no grouped option, and it binds lines in OLineID order without
        /// sorting by AliasItemcode.
        /// </summary>
        public static void EMailPO(string PONumber, bool ShowInternational)
        {
            string mailStore = Path.GetDirectoryName(Application.ExecutablePath);
            mailStore += "\\Temp\\";
            try
            {
                OrderHeader oh = new OrderHeader();
                List<OrderLine> LL = new List<OrderLine>();
                oh = GetPOHeader(PONumber);
                LL = GetPOLines(PONumber);
                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                rp = GenPrinting.GetReportParameters(false);
                GenPrinting.ReportSupplier rs = new GenPrinting.ReportSupplier();
                rs = GenPrinting.GetReportSupplier(oh.SupplierNumber);
                foreach (OrderLine oL in LL)
                {
                    if (oL.IsAlias == true)
                    {
                        oL.Description = oL.Description + " - " + oL.Colour + " - " + oL.Size;
                    }
                }
                Reports.rptPurchaseOrderFull full = new Reports.rptPurchaseOrderFull();
                full.ShowInternational.Value = ShowInternational;
                full.bsHeader.DataSource = oh;
                full.bsSupplier.DataSource = rs;
                full.bsReportParameters.DataSource = rp;
                full.bsLines.DataSource = LL;
                // The name is PO, then the trimmed supplier number, a dash and the order number:
                // supplier S001 with order 900 gives POS001 - 900.pdf. The subject below becomes
                // SS001/PO/900, and MailAttachment and PDFFile must rebuild the same path.
                full.ExportToPdf(mailStore + "PO" + oh.SupplierNumber.Trim() + " - " + PONumber + ".pdf");
                // The report is disposed once the PDF is written, since only the file is passed to
                // the mail form.
                full.Dispose();
                MelvinixCore.frmSendMailC mm = new MelvinixCore.frmSendMailC();
                mm.MTypeNumber = oh.SupplierNumber.Trim();
                mm.IsNew = true;
                mm.MailAttachment = mailStore + "PO" + oh.SupplierNumber.Trim() + " - " + PONumber + ".pdf";
                mm.MType = MelvinixCore.Classes.eNums.MailType.Supplier;
                mm.iSubject = "S" + oh.SupplierNumber.Trim() + "/PO/" + PONumber.Trim();
                mm.PDFFile = mailStore + "PO" + oh.SupplierNumber.Trim() + " - " + PONumber + ".pdf";
                mm.Show();
            }
            catch (Exception Ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Looks the invoice up by its numeric ID and returns null when no row matches.
        /// </summary>
        public static SupplierInvoiceHeader GetSuppInvHeader(int InvoiceID)
        {
            SupplierInvoiceHeader Results = new SupplierInvoiceHeader();
            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                Results = db.SupplierInvoiceHeaders.Where(x => x.ID == InvoiceID).FirstOrDefault();
            }
            return Results;
        }


        /// <summary>
        /// Lines come back in ID order, which is the order the invoice report receives them.
        /// </summary>
        public static List<SupplierInvoiceLine> GetSuppInvLines(int InvoiceID)
        {
            List<SupplierInvoiceLine> Results = new List<SupplierInvoiceLine>();
            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                Results = db.SupplierInvoiceLines.Where(x => x.InvoiceID == InvoiceID).OrderBy(x => x.ID).ToList();
            }
            return Results;
        }


        /// <summary>
        /// Prints or previews a supplier invoice. Unlike the other document printers here, it binds
        /// no supplier data source, only the header, the lines and the report parameters.
        /// </summary>
        public static void PrintSuppInvoice(int InvoiceID, bool Preview)
        {
            try
            {
                SupplierInvoiceHeader inv = new SupplierInvoiceHeader();
                List<SupplierInvoiceLine> LL = new List<SupplierInvoiceLine>();
                inv = GetSuppInvHeader(InvoiceID);
                LL = GetSuppInvLines(InvoiceID);
                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                rp = GenPrinting.GetReportParameters(false);
                Reports.rptSuppInvoice report = new Reports.rptSuppInvoice();
                report.bsHeader.DataSource = inv;
                report.bsReportParameters.DataSource = rp;
                report.bsLines.DataSource = LL;
                if (Preview == false)
                {
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        report.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        report.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                if (Preview == true)
                {
                    DevExpress.XtraReports.UI.ReportPrintTool printTool = new DevExpress.XtraReports.UI.ReportPrintTool(report);
                    printTool.ShowPreviewDialog();
                    printTool.Dispose();
                }
            }
            catch (Exception Ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Returns the GRV header with the given number, or null when none matches.
        /// </summary>
        public static GRVHeader GetGRVHeader(string GRVNumber)
        {
            GRVHeader Results = new GRVHeader();
            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                Results = db.GRVHeaders.Where(x => x.GRVNumber == GRVNumber).FirstOrDefault();
            }
            return Results;
        }


        public static List<GRVLine> GetGRVLines(string GRVNumber)
        {
            List<GRVLine> Results = new List<GRVLine>();
            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                Results = db.GRVLines.Where(x => x.GRVNumber == GRVNumber).OrderBy(x => x.GLineID).ToList();
            }
            return Results;
        }


        /// <summary>
        /// Prints or previews a goods received voucher. UseAddr2 is passed to GetReportParameters,
        /// where the other printers in this class pass false.
        /// </summary>
        public static void PrintGRV(string GRVNumber, bool Preview, bool UseAddr2)
        {
            try
            {
                GRVHeader oh = new GRVHeader();
                List<GRVLine> LL = new List<GRVLine>();
                // As with the CCV, an unknown GRVNumber leaves oh null, and the supplier lookup
                // below then throws into the catch at the end.
                oh = GetGRVHeader(GRVNumber);
                LL = GetGRVLines(GRVNumber);
                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                rp = GenPrinting.GetReportParameters(UseAddr2);
                GenPrinting.ReportSupplier rs = new GenPrinting.ReportSupplier();
                rs = GenPrinting.GetReportSupplier(oh.SupplierNumber);
                foreach (GRVLine oL in LL)
                {
                    // Alias GRV lines get only their size appended, as in PrintCCV; colour is
                    // added for purchase orders only.
                    if (oL.IsAlias == true)
                    {
                        oL.Description = oL.Description + " - " + oL.Size;
                    }
                }
                Reports.rptGRVFull full = new Reports.rptGRVFull();
                full.bsHeader.DataSource = oh;
                full.bsSupplier.DataSource = rs;
                full.bsReportParameters.DataSource = rp;
                full.bsLines.DataSource = LL;
                if (Preview == false)
                {
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        full.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        full.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                if (Preview == true)
                {
                    DevExpress.XtraReports.UI.ReportPrintTool printTool = new DevExpress.XtraReports.UI.ReportPrintTool(full);
                    printTool.ShowPreviewDialog();
                    printTool.Dispose();
                }
            }
            catch (Exception Ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the label list in a preview, and only when the user's A4 printer reports Online;
        /// otherwise it returns without any message. With no try/catch here, errors reach the
        /// caller.
        /// </summary>
        public static void PrintGRVLablesList(List<MelvinixCore.Inventories.GRVLabelPrint> Labels)
        {
            rptGRVLabelList report = new rptGRVLabelList();

            report.bsData.DataSource = Labels;
            if (melvinix.PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
            {
                DevExpress.XtraReports.UI.ReportPrintTool printTool = new DevExpress.XtraReports.UI.ReportPrintTool(report);
                printTool.ShowPreviewDialog();
                printTool.Dispose();
            }
        }

        /// <summary>
        /// Previews the supplier's GRV payment analysis under the same online check as the label
        /// list. When the printer is not Online, nothing is shown and no message appears.
        /// </summary>
        public static void PrintGRVSuppPaymentAnalysis(string SupplierNumber, List<clsSupplierPayments.GRVListItem> List)
        {
            rptSuppPaymentGRVAnalysis report = new rptSuppPaymentGRVAnalysis();
            GenPrinting.ReportSupplier rs = new GenPrinting.ReportSupplier();
            rs = GenPrinting.GetReportSupplier(SupplierNumber);
            report.bsData.DataSource = List;
            report.bsSupplier.DataSource = rs;
            if (melvinix.PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
            {
                DevExpress.XtraReports.UI.ReportPrintTool printTool = new DevExpress.XtraReports.UI.ReportPrintTool(report);

                printTool.ShowPreviewDialog();
                printTool.Dispose();
            }
        }

        /// <summary>
        /// Previews the incremental payments report for one header with no printer check, so the
        /// preview opens whatever state the printer is in. SupplierNumber is used only to fill the
        /// supplier block.
        /// </summary>
        public static void PrintSuppPaymentreport(string SupplierNumber, SuppIncrementalPaymentsHeader suppHeader)
        {
            MelvinixDataContext db = new MelvinixDataContext();
            Reports.rptSuppIPaynments report = new Reports.rptSuppIPaynments();
            GenPrinting.ReportSupplier rs = new GenPrinting.ReportSupplier();
            GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
            rp = GenPrinting.GetReportParameters(false);
            rs = GenPrinting.GetReportSupplier(SupplierNumber);
            // suppHeader is bound as a single object rather than a list, so the report's data
            // source holds one record.
            report.bsData.DataSource = suppHeader;
            report.bsSupplier.DataSource = rs;
            report.bsReportParameters.DataSource = rp;
            DevExpress.XtraReports.UI.ReportPrintTool printTool = new DevExpress.XtraReports.UI.ReportPrintTool(report);
            printTool.ShowPreviewDialog();
            printTool.Dispose();
        }
    }
}
