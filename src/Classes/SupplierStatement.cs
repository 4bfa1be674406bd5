/*
 * Builds DevExpress reports for supplier documents and sends them to a preview window, the current
 * user's A4 printer, or a PDF attached to a new supplier e-mail. Each document follows the same
 * path: Get…Header and Get…Lines load rows by number or ID in short-lived data contexts, and
 * GenPrinting supplies the shared report parameters and supplier details. The rows are then bound
 * to the report's binding sources, and the report is previewed or printed. Direct printing only
 * happens when the user's A4 printer reports the status "Online"; otherwise a message box is
 * shown. Most entry points catch every exception and show its message to the user.
 */
namespace SolriTec.Classes
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using static MelvinixCore.Classes.eNums;

    using System.Data.Linq.SqlClient;
    using melvinix;
    using MelvinixCore;
    using MelvinixDataLib;
    using SolriTec.Reports;
    using SolriTec.Classes;


    using MelvinixCore.Documents;
    using MelvinixCore.Inventories;

using System.Windows;
    using MelvinixCore.Classes;

	#endregion Using Directives

    /// <summary>
    /// Static holder for the supplier statement, ageing, CCV, purchase order, supplier invoice, GRV
    /// and payment report helpers; it keeps no state between calls.
    /// </summary>
    public static class SupplierStatement
    {
		/// <summary>
		/// One statement row for the ledger report: the signed journal amount is split so that
		/// exactly one of Debit or Credit is non-zero, or both are zero for a zero amount.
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
    /// Returns the brought-forward balance by summing every journal Amount for the supplier dated
    /// on or before ToDate, inclusive. For example, amounts 100 and -40 up to that date give 60.
    /// When no journal rows match, the SQL SUM yields null and the method returns 0. Any failure
    /// is thrown on to the caller.
    /// </summary>
    public static double GetBalanceBFByDate(string SuppNumber, DateTime ToDate)
    {
        //Inputs:   SuppNumber
        //Outputs:  Balance B/F
        //Desc:     Get the balance Brought forward for the Supplier Statement

        DateTime CalcDate;

        // Starts at 0; the query replaces it.
        double ClientBFBalance = 0;
        try
        {
            CalcDate = ToDate;

            using (MelvinixDataContext DB = new MelvinixDataContext())
            {
                ClientBFBalance = DB.SupplierJournals.Where(J => J.InvDate <= CalcDate && J.Supplier == SuppNumber).Sum(J => J.Amount) ?? 0;
            }
        }
        catch (Exception Ex)
        {
            throw;
        }

        return ClientBFBalance;
    }



		/// <summary>
		/// Loads the supplier's journal rows dated from FromDate to DateTo, both ends inclusive,
		/// and projects them into ledger rows ordered by date. Rows that share a date have no
		/// defined order among themselves. Balance is the running balance stored on the journal row
		/// and is not recomputed here, so it reflects the whole account, not just this date range.
		/// There is no catch, so query errors reach the caller.
		/// </summary>
		public static List<SStatementLedger> GetStatementByDateLedger(string SuppNumber, DateTime FromDate, DateTime DateTo)
		{
			List<SStatementLedger> oStatement = new List<SStatementLedger>();

			using (MelvinixDataContext DB = new MelvinixDataContext())
			{
				// Sign split: Amount -25 gives Credit 25 and Debit 0, and Amount 80 gives Debit 80
				// and Credit 0. The nullable cast with ?? 0 in the Debit expression still produces
				// either the positive amount or 0.
				oStatement = DB.SupplierJournals.Where(x => x.Supplier == SuppNumber && x.InvDate >= FromDate && x.InvDate <= DateTo).Select(JNL => new SStatementLedger
				{
					Balance = (double)JNL.AccBalance,
					Credit = JNL.Amount < 0 ? (double)JNL.Amount * -1 : 0.00,
					Debit = (JNL.Amount > 0 ? JNL.Amount : (double?)0.00) ?? 0,
					JournalDate = (DateTime)JNL.InvDate,
					Description = JNL.JournalDesc,
					Reference = JNL.Reference,
					Reason = JNL.Reason
				}).OrderBy(x => x.JournalDate).ToList();
			}
			return oStatement;
		}

    //########################### Print Supplier Aging ###################################################

    public class SuppAgeing
    {
        public double AgeingTotal { get; set; }
        public double AgeingBalC { get; set; }
        public double AgeingBal30 { get; set; }
        public double AgeingBal60 { get; set; }
        public double AgeingBal90 { get; set; }
        public double AgeingBal120 { get; set; }
    }

    /// <summary>
    /// Reads the five stored ageing buckets from the supplier record, in order Ageing01 to
    /// Ageing05: current, 30, 60, 90 and 120. Their sum becomes AgeingTotal. For example, 100, 50,
    /// 0, 0 and 25 give a total of 175. An unknown supplier number gives an object with every field
    /// 0 instead of null, so the statement report always has an ageing source to bind.
    /// </summary>
    public static SuppAgeing GetSuppAgeing(string SupplierNumber)
    {
        using (MelvinixDataContext DB = new MelvinixDataContext())
        {
            Supplier oSupplier = DB.Suppliers.Where(P => P.SupplierNumber == SupplierNumber).FirstOrDefault();
            SuppAgeing Ageing = new SuppAgeing();

            if (oSupplier != null)
            {
                Ageing.AgeingBalC = (double)oSupplier.Ageing01;
                Ageing.AgeingBal30 = (double)oSupplier.Ageing02;
                Ageing.AgeingBal60 = (double)oSupplier.Ageing03;
                Ageing.AgeingBal90 = (double)oSupplier.Ageing04;
                Ageing.AgeingBal120 = (double)oSupplier.Ageing05;
                Ageing.AgeingTotal = (double)oSupplier.Ageing05 + (double)oSupplier.Ageing04 + (double)oSupplier.Ageing03 + (double)oSupplier.Ageing02 + (double)oSupplier.Ageing01;
            }
            else
            {
                Ageing.AgeingBalC = 0;
                Ageing.AgeingBal30 = 0;
                Ageing.AgeingBal60 = 0;
                Ageing.AgeingBal90 = 0;
                Ageing.AgeingBal120 = 0;
                Ageing.AgeingTotal = 0;
            }
            return Ageing;
        }

    }

    /// <summary>
    /// Prints or previews the supplier statement. The statement rows arrive already built in SList,
    /// while ageing and supplier details are loaded here by SupplierNumber. Report parameters are
    /// requested with false, whereas PrintGRV passes its UseAddr2 flag in that position.
    /// </summary>
    public static void PrintStatement(string SupplierNumber, List<MelvinixCore.Classes.History.SuppStatement> SList, Boolean Preview)
    {
        try
        {
            SuppAgeing Aging = new SuppAgeing();
            Aging = GetSuppAgeing(SupplierNumber);

            GenPrinting.ReportParameters RPParamters = new GenPrinting.ReportParameters();
            RPParamters = GenPrinting.GetReportParameters(false);
            GenPrinting.ReportSupplier RSupplier = new GenPrinting.ReportSupplier();
            RSupplier = GenPrinting.GetReportSupplier(SupplierNumber);

            var rpt = new Reports.rptSuppStatement();

            // Each binding source feeds a different band of the report: ageing, supplier address
            // block, company parameters and statement lines.
            rpt.bsAgeing.DataSource = Aging;
            rpt.bsSupplier.DataSource = RSupplier;
            rpt.bsReportParameters.DataSource = RPParamters;
            rpt.bsStatement.DataSource = SList;

            // Preview opens a dialog and returns when it is closed. The printer check applies only
            // to the direct-print branch.
            if (Preview)
            {
                using (var ReportPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(rpt))
                {
                    ReportPrintTool.ShowPreviewDialog();
                }
            }
            else
            {
                // The status is compared by its enum name text. The user's printer is looked up
                // once for the check and again for the Print call. When the status is anything
                // other than "Online", nothing is printed and the message box is the only
                // feedback.
                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() == "Online")
                {
                    rpt.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                    rpt.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        catch (Exception Ex)
        {
            DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }


    //########################### Print CCV ###################################################

    public static CCVHeader GetCCVHeader(string CCVNumber)
    {
        // FirstOrDefault replaces this placeholder, so the method returns null when no CCV has
        // that number.
        CCVHeader oHeader = new CCVHeader();

        using (MelvinixDataContext DB = new MelvinixDataContext())
        {
            oHeader = DB.CCVHeaders.Where(x => x.CCVNumber == CCVNumber).FirstOrDefault();
        }
        return oHeader;
    }

    public static List<CCVLine> GetCCVLines(string CCVNumber)
    {
        List<CCVLine> oLines = new List<CCVLine>();

        using (MelvinixDataContext DB = new MelvinixDataContext())
        {
            // Every call first rewrites null SerialNumber values to empty strings in all CCVLine
            // rows, not just this CCV's, before the lines are read. As a result, the loaded lines
            // carry no null serial numbers.
            DB.ExecuteCommand(@"UPDATE CCVLine SET SerialNumber = ''  WHERE SerialNumber IS NULL");

            // Ordering by CCVLineID makes the printed order follow line creation ID.
            oLines = DB.CCVLines.Where(x => x.CCVNumber == CCVNumber).OrderBy(x => x.CCVLineID).ToList();
        }
        return oLines;
    }


    /// <summary>
    /// Prints or previews a credit claim voucher from its header and lines. The header's
    /// SupplierNumber is dereferenced, so an unknown CCVNumber throws into the catch, which shows
    /// the error.
    /// </summary>
    public static void PrintCCV(string CCVNumber, Boolean Preview)
    {

        try {

            CCVHeader oHeader = new CCVHeader();
            List<CCVLine> oLines = new List<CCVLine>();
            oHeader = GetCCVHeader(CCVNumber);
            oLines = GetCCVLines(CCVNumber);


            GenPrinting.ReportParameters RPParamters = new GenPrinting.ReportParameters();
            RPParamters = GenPrinting.GetReportParameters(false);
            GenPrinting.ReportSupplier RSupplier = new GenPrinting.ReportSupplier();
            RSupplier = GenPrinting.GetReportSupplier(oHeader.SupplierNumber);
            // For alias lines, the size is appended to the description: "Shirt" with size "L"
            // prints as "Shirt - L". The data context that loaded these entities is already
            // disposed and nothing here submits changes, so the edit only affects the report.
            foreach (var Line in oLines)
            {
                if (Line.IsAlias)
                {
                    Line.Description = Line.Description + " - " + Line.Size;
                }
            }

            var rpt = new Reports.rptCCVFull();

            rpt.bsHeader.DataSource = oHeader;
            rpt.bsSupplier.DataSource = RSupplier;
            rpt.bsReportParameters.DataSource = RPParamters;
            rpt.bsLines.DataSource = oLines;

            if (Preview)
            {
                using (var ReportPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(rpt))
                {
                    ReportPrintTool.ShowPreviewDialog();
                }
            }
            else
            {
                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() == "Online")
                {
                    rpt.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                    rpt.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        catch (Exception Ex)
        {
            DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

    }


    /// <summary>
    /// Renders the same CCV report as PrintCCV to a PDF in a Temp folder beside the executable,
    /// then opens the application's mail form addressed to the supplier with that PDF attached. The
    /// same path string is rebuilt for the export, the attachment and PDFFile, so all three must
    /// stay identical.
    /// </summary>
    public static void EMailCCV(string CCVNumber)
    {
        String sTempDir = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
        sTempDir = sTempDir + @"\Temp\";

        try {
            CCVHeader oHeader = new CCVHeader();
            List<CCVLine> oLines = new List<CCVLine>();
            oHeader = GetCCVHeader(CCVNumber);
            oLines = GetCCVLines(CCVNumber);

            GenPrinting.ReportParameters RPParamters = new GenPrinting.ReportParameters();
            RPParamters = GenPrinting.GetReportParameters(false);
            GenPrinting.ReportSupplier RSupplier = new GenPrinting.ReportSupplier();
            RSupplier = GenPrinting.GetReportSupplier(oHeader.SupplierNumber);


            foreach (var Line in oLines)
            {
                if (Line.IsAlias)
                {
                    Line.Description = Line.Description + " - " + Line.Size;
                }
            }

            var rpt = new Reports.rptCCVFull();

            rpt.bsHeader.DataSource = oHeader;
            rpt.bsSupplier.DataSource = RSupplier;
            rpt.bsReportParameters.DataSource = RPParamters;
            rpt.bsLines.DataSource = oLines;
            // File name pattern: supplier "ABC " and CCV "123" give "CCVABC - 123.pdf". The
            // supplier number is trimmed but CCVNumber is used as passed. Exporting again for the
            // same pair overwrites the earlier file.
            rpt.ExportToPdf(sTempDir + "CCV" + oHeader.SupplierNumber.Trim() + " - " + CCVNumber + ".pdf");
            var SendMail = MelvinixCore.AppNavigation.CreateSendMail();


            // MTypeNumber together with MailType.Supplier tells the mail form which supplier the
            // message belongs to.
            SendMail.MTypeNumber = oHeader.SupplierNumber.Trim();
            SendMail.IsNew = true;
            SendMail.MailAttachment = sTempDir + "CCV" + oHeader.SupplierNumber.Trim() + " - " + CCVNumber + ".pdf";
            SendMail.MType = MelvinixCore.Classes.eNums.MailType.Supplier;
            // The subject uses trimmed values: supplier "ABC" and CCV "123" give "SABC/CCV/123".
            SendMail.iSubject = "S" + oHeader.SupplierNumber.Trim() + "/CCV/" + CCVNumber.Trim();
            SendMail.PDFFile = sTempDir + "CCV" + oHeader.SupplierNumber.Trim() + " - " + CCVNumber + ".pdf";
            SendMail.Show();
        }
        catch (Exception Ex)
        {
            DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }





    //########################### Print PO ###################################################

    public static OrderHeader GetPOHeader(string PONumber)
    {
        OrderHeader oHeader = new OrderHeader();

        using (MelvinixDataContext DB = new MelvinixDataContext())
        {
            // Returns null when no order has that number, because FirstOrDefault replaces the new
            // instance.
            oHeader = DB.OrderHeaders.Where(x => x.OrderNumber == PONumber).FirstOrDefault();
        }
        return oHeader;
    }

    public static List<OrderLine> GetPOLines(string PONumber)
    {
        List<OrderLine> oLines = new List<OrderLine>();

        using (MelvinixDataContext DB = new MelvinixDataContext())
        {
            // Lines come back in OLineID order, which EMailPO keeps. PrintPO re-sorts them by
            // AliasItemcode.
            oLines = DB.OrderLines.Where(x => x.OrderNumber == PONumber).OrderBy(x => x.OLineID).ToList();
        }
        return oLines;
    }

    /// <summary>
    /// Flat purchase order row for the grouped layout. It copies the order line values and adds the
    /// item's group, type and brand as upper-cased, trimmed text.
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
    /// Prints or previews a purchase order. ByGTB chooses the grouped layout, fed with OrderLineGTB
    /// rows, over the full layout fed with the raw order lines. In both layouts ShowInternational
    /// is passed to the report's parameter of that name, and lines are sorted by AliasItemcode. An
    /// unknown PONumber leaves oHeader null, so reading SupplierNumber throws into the catch, which
    /// shows the error.
    /// </summary>
    public static void PrintPO(string PONumber, Boolean Preview, Boolean ShowInternational, Boolean ByGTB)
    {

        try {
            OrderHeader oHeader = new OrderHeader();
            List<OrderLine> oLines = new List<OrderLine>();

            oHeader = GetPOHeader(PONumber);
            oLines = GetPOLines(PONumber);

            GenPrinting.ReportParameters RPParamters = new GenPrinting.ReportParameters();
            RPParamters = GenPrinting.GetReportParameters(false);
            GenPrinting.ReportSupplier RSupplier = new GenPrinting.ReportSupplier();
            RSupplier = GenPrinting.GetReportSupplier(oHeader.SupplierNumber);

            foreach (var Line in oLines)
            {
                // Alias lines get colour and size appended: "Shirt", "Red", "L" becomes "Shirt -
                // Red - L". The rewritten description is what both layouts show.
                if (Line.IsAlias == true)
                {
                    Line.Description = Line.Description + " - " + Line.Colour + " - " + Line.Size;
                }
            }


            var oGTBLines = new List<OrderLineGTB>();

            if (ByGTB)
            {
                // Builds one grouped row per order line. This runs after the alias rewrite, so the
                // descriptions already include colour and size.
                foreach (var Line in oLines)
                {
                    var oGTBLine = new OrderLineGTB();
                    oGTBLine.Description = Line.Description;
                    // Three separate inventory lookups are made for each line. Upper-casing and
                    // trimming make values such as "nike " and "NIKE" identical text. ToUpper
                    // would throw on a null result, which the outer catch shows.
                    oGTBLine.InvBrand = MelvinixDataLib.InventoryDLLINQ.GetItemCodeBrand(Line.PartNumber).ToUpper().Trim();
                    oGTBLine.InvGroup = MelvinixDataLib.InventoryDLLINQ.GetItemCodeGroup(Line.PartNumber).ToUpper().Trim();
                    oGTBLine.InvType = MelvinixDataLib.InventoryDLLINQ.GetItemCodeType(Line.PartNumber).ToUpper().Trim();
                    oGTBLine.ItemCode = Line.PartNumber;
                    oGTBLine.AliasItemcode = Line.AliasItemcode;
                    // The nullable or decimal database values are cast to double for the report. A
                    // null Price, Quantity or Total throws here and aborts the whole print.
                    oGTBLine.Price = (double)Line.Price;
                    oGTBLine.Quantity = (double)Line.Quantity;
                    oGTBLine.Total = (double)Line.Total;
                    oGTBLines.Add(oGTBLine);
                }
                var rpt = new Reports.rptPurchaseOrderGTB();
                rpt.ShowInternational.Value = ShowInternational;
                rpt.bsHeader.DataSource = oHeader;
                rpt.bsSupplier.DataSource = RSupplier;
                rpt.bsReportParameters.DataSource = RPParamters;
                rpt.bsLines.DataSource = oGTBLines.OrderBy(x => x.AliasItemcode).ToList();


                if (Preview)
                {
                    using (var ReportPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(rpt))
                    {
                        ReportPrintTool.ShowPreviewDialog();
                    }
                }
                else
                {
                    // This branch stores the status in a local variable, but the test is the same
                    // "Online" text comparison used elsewhere.
                    PrinterState Status = PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName));
                    if (Status.ToString() == "Online")
                    {
                        rpt.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                        rpt.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                var rpt = new Reports.rptPurchaseOrderFull();
                rpt.ShowInternational.Value = ShowInternational;
                rpt.bsHeader.DataSource = oHeader;
                rpt.bsSupplier.DataSource = RSupplier;
                rpt.bsReportParameters.DataSource = RPParamters;
                // The full layout binds the OrderLine entities directly. The ToList copy only
                // fixes the sorted order.
                rpt.bsLines.DataSource = oLines.OrderBy(x => x.AliasItemcode).ToList();

                if (Preview)
                {
                    using (var ReportPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(rpt))
                    {
                        ReportPrintTool.ShowPreviewDialog();
                    }
                }
                else
                {
                    if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() == "Online")
                    {
                        rpt.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                        rpt.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
        catch (Exception Ex)
        {
            DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

    }


    /// <summary>
    /// E-mails a purchase order as a PDF, always in the full layout. Unlike PrintPO, lines keep
    /// their OLineID order. The report is disposed right after export, before the mail form opens,
    /// because only the file on disk is needed from then on.
    /// </summary>
    public static void EMailPO(string PONumber, Boolean ShowInternational)
    {
        String sTempDir = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
        sTempDir = sTempDir + @"\Temp\";

        try {
            OrderHeader oHeader = new OrderHeader();
            List<OrderLine> oLines = new List<OrderLine>();

            oHeader = GetPOHeader(PONumber);
            oLines = GetPOLines(PONumber);

            GenPrinting.ReportParameters RPParamters = new GenPrinting.ReportParameters();
            RPParamters = GenPrinting.GetReportParameters(false);
            GenPrinting.ReportSupplier RSupplier = new GenPrinting.ReportSupplier();
            RSupplier = GenPrinting.GetReportSupplier(oHeader.SupplierNumber);

            foreach (var Line in oLines)
            {
                if (Line.IsAlias == true)
                {
                    Line.Description = Line.Description + " - " + Line.Colour + " - " + Line.Size;
                }
            }

            // The object initializer sets the ShowInternational parameter value in the same way
            // PrintPO does after construction.
            var rpt = new Reports.rptPurchaseOrderFull()
            {
                ShowInternational =
                {
                    Value = ShowInternational
                }
            };
            rpt.bsHeader.DataSource = oHeader;
            rpt.bsSupplier.DataSource = RSupplier;
            rpt.bsReportParameters.DataSource = RPParamters;
            rpt.bsLines.DataSource = oLines;
            // File name pattern: supplier "ABC" and order "PO9" give "POABC - PO9.pdf" in the Temp
            // folder beside the executable.
            rpt.ExportToPdf(sTempDir + "PO" + oHeader.SupplierNumber.Trim() + " - " + PONumber + ".pdf");
            rpt.Dispose();

            var email = AppNavigation.CreateSendMail();

            email.MTypeNumber = oHeader.SupplierNumber.Trim();
            email.IsNew = true;
            email.MailAttachment = sTempDir + "PO" + oHeader.SupplierNumber.Trim() + " - " + PONumber + ".pdf";
            email.MType = MailType.Supplier;
            // The subject follows the CCV pattern with "PO" in the middle, for example
            // "SABC/PO/PO9".
            email.iSubject = "S" + oHeader.SupplierNumber.Trim() + "/PO/" + PONumber.Trim();
            email.PDFFile = sTempDir + "PO" + oHeader.SupplierNumber.Trim() + " - " + PONumber + ".pdf";
            email.Show();
        }
        catch (Exception Ex)
        {
            DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }




    //########################### Print Supplier Invoice ###################################################

    public static SupplierInvoiceHeader GetSuppInvHeader(int InvoiceID)
    {
        SupplierInvoiceHeader oHeader = new SupplierInvoiceHeader();

        using (MelvinixDataContext DB = new MelvinixDataContext())
        {
            // Supplier invoices are keyed by the integer ID, not by a document number. The method
            // returns null when no invoice has that ID.
            oHeader = DB.SupplierInvoiceHeaders.Where(x => x.ID == InvoiceID).FirstOrDefault();
        }
        return oHeader;
    }

    public static List<SupplierInvoiceLine> GetSuppInvLines(int InvoiceID)
    {
        List<SupplierInvoiceLine> oLines = new List<SupplierInvoiceLine>();

        using (MelvinixDataContext DB = new MelvinixDataContext())
        {
            // Lines are matched on InvoiceID and ordered by their own ID.
            oLines = DB.SupplierInvoiceLines.Where(x => x.InvoiceID == InvoiceID).OrderBy(x => x.ID).ToList();
        }
        return oLines;
    }


    /// <summary>
    /// Prints or previews a supplier invoice. Unlike the other documents, it binds no supplier
    /// details and does not rewrite alias descriptions; the report shows only header, company
    /// parameters and lines.
    /// </summary>
    public static void PrintSuppInvoice(int InvoiceID, Boolean Preview)
    {

        try
        {
            SupplierInvoiceHeader oHeader = new SupplierInvoiceHeader();
            List<SupplierInvoiceLine> oLines = new List<SupplierInvoiceLine>();

            oHeader = GetSuppInvHeader(InvoiceID);
            oLines = GetSuppInvLines(InvoiceID);

            GenPrinting.ReportParameters RPParamters = new GenPrinting.ReportParameters();
            RPParamters = GenPrinting.GetReportParameters(false);

            var rpt = new Reports.rptSuppInvoice();

            rpt.bsHeader.DataSource = oHeader;
            rpt.bsReportParameters.DataSource = RPParamters;
            rpt.bsLines.DataSource = oLines;

            if (Preview)
            {
                using (var ReportPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(rpt))
                {
                    ReportPrintTool.ShowPreviewDialog();
                }
            }
            else
            {
                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() == "Online")
                {
                    rpt.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                    rpt.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }
        catch (Exception Ex)
        {
            DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

    }



    //########################### Print GRV ###################################################

    public static GRVHeader GetGRVHeader(string GRVNumber)
    {
        GRVHeader grvHeader = new GRVHeader();

        using (MelvinixDataContext DB = new MelvinixDataContext())
        {
            // Returns null when no GRV has that number.
            grvHeader = DB.GRVHeaders.Where(x => x.GRVNumber == GRVNumber).FirstOrDefault();
        }
        return grvHeader;
    }

    public static List<GRVLine> GetGRVLines(string GRVNumber)
    {
        List<GRVLine> grvlinelist = new List<GRVLine>();

        using (MelvinixDataContext DB = new MelvinixDataContext())
        {
            // GLineID order fixes the printed line order.
            grvlinelist = DB.GRVLines.Where(x => x.GRVNumber == GRVNumber).OrderBy(x => x.GLineID).ToList();
        }
        return grvlinelist;
    }


    /// <summary>
    /// Prints or previews a goods received voucher. This is the only caller here that passes a
    /// caller-chosen flag, UseAddr2, to GetReportParameters. That flag decides which company
    /// parameters the report shows.
    /// </summary>
    public static void PrintGRV(string GRVNumber, Boolean Preview, Boolean UseAddr2)
    {

        try {

            GRVHeader grvHeader = new GRVHeader();
            List<GRVLine> grvlinelist = new List<GRVLine>();
            grvHeader = GetGRVHeader(GRVNumber);
            grvlinelist = GetGRVLines(GRVNumber);


            GenPrinting.ReportParameters RPParamters = new GenPrinting.ReportParameters();
            RPParamters = GenPrinting.GetReportParameters(UseAddr2);
            GenPrinting.ReportSupplier RSupplier = new GenPrinting.ReportSupplier();
            RSupplier = GenPrinting.GetReportSupplier(grvHeader.SupplierNumber);
            // Alias lines get their size appended, as for CCVs, for example "Bolt - M8". The
            // change is made only in memory.
            foreach (var Line in grvlinelist)
            {
                if (Line.IsAlias)
                {
                    Line.Description = Line.Description + " - " + Line.Size;
                }
            }

            var rpt = new Reports.rptGRVFull();

            rpt.bsHeader.DataSource = grvHeader;
            rpt.bsSupplier.DataSource = RSupplier;
            rpt.bsReportParameters.DataSource = RPParamters;
            rpt.bsLines.DataSource = grvlinelist;

            if (Preview)
            {
                using (var ReportPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(rpt))
                {
                    ReportPrintTool.ShowPreviewDialog();
                }
            }
            else
            {
                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() == "Online")
                {
                    rpt.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                    rpt.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        catch (Exception Ex)
        {
            DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    //########################### Print GRV LABEL List ###################################################

    public static void PrintGRVLablesList(List<GRVLabelPrint> Labels)
    {
        var rpt = new rptGRVLabelList();
        rpt.bsData.DataSource = Labels;
        // The printer check gates the preview itself, so an offline printer means the user sees
        // nothing at all.
        PrinterState Status = PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName));
        if (Status.ToString() == "Online")
        {
            using (var ReportPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(rpt))
            {
                ReportPrintTool.ShowPreviewDialog();
            }
        }
    }

    /// <summary>
    /// Previews the GRV payment analysis for a supplier from a list the caller has already built,
    /// adding only the supplier details. Like the label list, it opens only when the A4 printer
    /// reports "Online" and otherwise does nothing.
    /// </summary>
    public static void PrintGRVSuppPaymentAnalysis(string SupplierNumber, List<GRVListItem> List)
    {
        var rpt = new rptSuppPaymentGRVAnalysis();
        GenPrinting.ReportSupplier RSupplier = new GenPrinting.ReportSupplier();
        RSupplier = GenPrinting.GetReportSupplier(SupplierNumber);
        rpt.bsData.DataSource = List;
        rpt.bsSupplier.DataSource = RSupplier;
        PrinterState Status = PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName));
        if (Status.ToString() == "Online")
        {
            using (var ReportPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(rpt))
            {
                ReportPrintTool.ShowPreviewDialog();
            }
        }
    }

    /// <summary>
    /// Always opens a preview of a supplier incremental payment, bound to one header object, with
    /// no printer check. The caller supplies the header, and supplier details and company
    /// parameters are loaded here.
    /// </summary>
    public static void PrintSuppPaymentreport(string SupplierNumber, SuppIncrementalPaymentsHeader suppHeader)
    {
        MelvinixDataContext DB = new MelvinixDataContext();
        var rpt = new Reports.rptSuppIPaynments();

        GenPrinting.ReportSupplier RSupplier = new GenPrinting.ReportSupplier();
        GenPrinting.ReportParameters RPParamters = new GenPrinting.ReportParameters();
        RPParamters = GenPrinting.GetReportParameters(false);
        RSupplier = GenPrinting.GetReportSupplier(SupplierNumber);
        // A single header object is bound as the data source, so the report's data band is driven
        // by that one record.
        rpt.bsData.DataSource = suppHeader;
        rpt.bsSupplier.DataSource = RSupplier;
        rpt.bsReportParameters.DataSource = RPParamters;
        
        using (var ReportPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(rpt))
        {
            ReportPrintTool.ShowPreviewDialog();
        }
    }
}
}
