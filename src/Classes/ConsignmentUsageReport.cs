/*
 * Builds DevExpress reports for consignment stock and sends each one to a preview window, to the
 * user's A4 printer, or to a PDF attached to a new mail form. The usage report joins a header read
 * by consignment invoice number, supplier details, report parameters and lines supplied by the
 * caller. Its e-mail variant also writes those lines to an XML file next to the PDF.
 * GetConsignmentUsageLines totals paid invoice and credit rows per part, while GetInvoiceHeader
 * and GetInvoiceLines feed the customer invoice print and e-mail paths. Every print path checks
 * the printer status first and shows an error box instead of printing when the printer is not
 * online.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Data.Linq.SqlClient;

namespace SolriTec.Classes
{
    /// <summary>
    /// All members are static and keep no state between calls; each method opens its own data
    /// context or fetches its own data.
    /// </summary>
    public static class ConsignmentUsageReport
    {
        #region PrintConsInvoice

        /// <summary>
        /// Preview true opens a modal preview dialog; false sends the report straight to the user's
        /// A4 printer. CS is bound exactly as passed, so the caller decides which lines appear;
        /// GetConsignmentUsageLines is not called here.
        /// </summary>
        public static void PrintConsInvoice(string ConsInvNumber, string  SupplierNumber, bool Preview, List<MelvinixDataLib.Consignment.ConsignmentReport> CS)
        {
            //Setup the Header
            MelvinixDataLib.ConsignmentTable ConsRow = new MelvinixDataLib.ConsignmentTable();
            ConsRow = MelvinixDataLib.Consignment.GetConsignmentUsageInfoHeader(ConsInvNumber);
            ConsHeader CH = new ConsHeader();
            CH.DocumentNumber = ConsRow.DocumentNo;
            // TransDate is nullable on the table row, so .Value throws InvalidOperationException
            // when the header has no date.
            CH.TransDate = ConsRow.TransDate.Value;
            CH.Exclusive = ConsRow.TransQty;
            CH.VAT = ConsRow.UnitCostPrice;
            CH.Inclusive = ConsRow.TransTotal ;
            //Setup the supplier
            GenPrinting.ReportSupplier ReportSupplier = new GenPrinting.ReportSupplier();
            ReportSupplier = GenPrinting.GetReportSupplier(SupplierNumber);
            GenPrinting.ReportParameters ReportParameters = new GenPrinting.ReportParameters();
            ReportParameters = GenPrinting.GetReportParameters(false);

            //Now we drop all the Data into The Report
            Reports.rptConsignmentUsage Cu = new Reports.rptConsignmentUsage();
            // Four binding sources on the report receive the header, supplier, parameters and
            // lines; a single object such as CH is wrapped by its binding source as a one-item
            // list.
            Cu.bsConsHeader.DataSource = CH;
            Cu.bsSupplier.DataSource = ReportSupplier;
            Cu.bsReportParameters.DataSource = ReportParameters;
            Cu.bsConsLines.DataSource = CS;

            if (Preview == true)
            {
                DevExpress.XtraReports.UI.ReportPrintTool PrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(Cu);
                PrintTool.ShowPreviewDialog();
                // ShowPreviewDialog blocks until the user closes the preview, so the tool is
                // disposed only after the dialog has gone.
                PrintTool.Dispose();
            }
            else
            {
                // The printer name comes from the current user's settings and its status is turned
                // into text. Only the exact text "Online" lets printing go ahead; any other status
                // shows the offline message and nothing is printed.
                string Status = melvinix.PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString();

                if (Status == "Online")
                {
                    // The same user lookup runs again to choose the printer, so the report goes to
                    // the printer whose status was just checked.
                    Cu.Print(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                    Cu.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }

        #endregion

        #region Setup Classes

        /// <summary>
        /// One row of the usage report as built by GetConsignmentUsageLines. PartNumber holds the
        /// part number and barcode together, and Cost is an average unit cost worked out from the
        /// totals.
        /// </summary>
        public class ConsLines
        {
            public string PartNumber { get; set; }
            public string AliasItemcode { get; set; }
            public int Qty { get; set; }
            public double Cost { get; set; }
            public double TotalCost { get; set; }
            public string Description { get; set; }
            public string InventoryGroup { get; set; }
            public string InventoryType { get; set; }
            public string InventoryCategory { get; set; }
        }

        /// <summary>
        /// Header values for the usage report, copied field by field from a consignment table row
        /// by the print and e-mail methods.
        /// </summary>
        public class ConsHeader
        {
            public string DocumentNumber { get; set; }
            public DateTime TransDate { get; set; }
            public int Qty { get; set; }
            public double Exclusive { get; set; }
            public double VAT { get; set; }
            public double Inclusive { get; set; }
        }
        
        #endregion

        #region GetConsignmentUsageLines

        /// <summary>
        /// Returns one line per part for the given consignment invoice number, totalled over paid
        /// INVOICE and CREDIT rows and sorted by the combined part text; when nothing matches it
        /// returns an empty list.
        /// </summary>
        public static List<ConsLines> GetConsignmentUsageLines(string ConsInvNumber)
        {
            List<ConsLines> Lines = new List<ConsLines>();

            try
            {
                using (MelvinixDataLib.MelvinixDataContext Melvinix = new MelvinixDataLib.MelvinixDataContext())
                {
                    // The inner join to Inventories drops consignment rows whose part number has
                    // no inventory record. Grouping on the part, alias and inventory columns while
                    // keeping only the consignment row as the element means the sums below add
                    // consignment values only.
                    var Items = Melvinix.ConsignmentTables
                        .Where(x => x.ConsInvNo == ConsInvNumber && (x.DocType == "INVOICE" || x.DocType == "CREDIT") && x.Paid == true)
                        .Join(Melvinix.Inventories,
                        C => C.PartNumber, I => I.PartNumber,
                        (C, I) => new { C, I })
                        .GroupBy(CI => new
                        {
                            CI.C.PartNumber,
                            CI.C.AliasItemcode,
                            CI.I.Description,
                            CI.I.Barcode,
                            CI.I.InventoryGroup,
                            CI.I.InventoryType,
                            CI.I.InventoryCategory
                        }, CI => CI.C);



                    // Example: two paid rows for one part with InvCost 30 and 20 and TransQty 3
                    // and 2 give TotalCost 50, Qty 5 and Cost 50 / 5 = 10. When the summed
                    // quantity is 0, Cost is set to 0 instead of dividing by zero.
                    var UsageLines = from CS in Items
                               select new ConsLines
                               {
                                   // Example: part ABC with barcode 123 gives "ABC - (123)", which
                                   // is also the text the lines are sorted by.
                                   PartNumber = CS.Key.PartNumber + " - (" + CS.Key.Barcode + ")",
                                   AliasItemcode = CS.Key.AliasItemcode,
                                   Description = CS.Key.Description,
                                   InventoryGroup = CS.Key.InventoryGroup, 
                                   InventoryCategory = CS.Key.InventoryCategory,
                                   InventoryType = CS.Key.InventoryType,
                                   TotalCost = Convert.ToDouble(CS.Sum(x => x.InvCost)),
                                   Cost = (CS.Sum(x => x.TransQty) == 0) ? 0 : Convert.ToDouble(CS.Sum(x => x.InvCost)) / Convert.ToDouble(CS.Sum(x => x.TransQty)),
                                   Qty = Convert.ToInt32(CS.Sum(x => x.TransQty))
                               };

                    // Sorting and ToList both run inside the using block, so the query executes
                    // while the data context is still open, and the list stays usable after the
                    // context is disposed.
                    Lines = UsageLines.OrderBy(x => x.PartNumber).ToList();
                }
            }
            catch (Exception exc)
            {
                // The bare throw passes the original exception and its stack trace on to the
                // caller.
                throw;
            }

            return Lines;
        }

        #endregion

        #region Email Usage
        /// <summary>
        /// Builds the usage report as a PDF, plus an XML copy of the lines, in the Temp folder next
        /// to the executable, then opens a new supplier mail form with both files attached. The
        /// form is shown rather than sent, so the user finishes the e-mail.
        /// </summary>
        public static void EMailConsInvoice(string ConsInvNumber, string SupplierNumber, List<MelvinixDataLib.Consignment.ConsignmentReport> CS)
        {
            var dir = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            // The Temp folder is only added to the path here and is not created, so writing the
            // files needs that folder to exist already.
            dir += "\\Temp\\";
            // Any exception from here on, such as a missing folder or a failed export, is caught
            // and shown, so the method returns with no mail form and an error message.
            try
            {
                //Setup the Header
                MelvinixDataLib.ConsignmentTable ConsRow = new MelvinixDataLib.ConsignmentTable();
                ConsRow = MelvinixDataLib.Consignment.GetConsignmentUsageInfoHeader(ConsInvNumber);
                ConsHeader CH = new ConsHeader();
                CH.DocumentNumber = ConsRow.DocumentNo;
                CH.TransDate = ConsRow.TransDate.Value;
                CH.Exclusive = ConsRow.TransQty;
                CH.VAT = ConsRow.UnitCostPrice;
                CH.Inclusive = ConsRow.TransTotal;

                //Serialize a list of the lines
                XmlSerializer Ser = new XmlSerializer(typeof(List<MelvinixDataLib.Consignment.ConsignmentReport>));
                // The XML file is named after the header document number; for example, document
                // D100 gives "ConsUsage - D100.xml", and an existing file with that name is
                // overwritten. The using block closes the writer before the file is attached.
                using (TextWriter WriteFileStream = new StreamWriter(dir + "ConsUsage - " + ConsRow.DocumentNo + ".xml"))
                {
                    Ser.Serialize(WriteFileStream, CS);
                }

                //Setup the supplier
                GenPrinting.ReportSupplier ReportSupplier = new GenPrinting.ReportSupplier();
                ReportSupplier = GenPrinting.GetReportSupplier(SupplierNumber);
                GenPrinting.ReportParameters ReportParameters = new GenPrinting.ReportParameters();
                ReportParameters = GenPrinting.GetReportParameters(false);

                //Now we drop all the Data into The Report
                Reports.rptConsignmentUsage Cu = new Reports.rptConsignmentUsage();
                Cu.bsConsHeader.DataSource = CH;
                Cu.bsSupplier.DataSource = ReportSupplier;
                Cu.bsReportParameters.DataSource = ReportParameters;
                Cu.bsConsLines.DataSource = CS;

                // The PDF is named only by the trimmed supplier number; for example, supplier "
                // 123 " gives "ConsignmentUsagereport123.pdf", so a later usage e-mail for the
                // same supplier replaces it.
                Cu.ExportToPdf(dir + "ConsignmentUsagereport" + SupplierNumber.Trim() + ".pdf");
                Cu.Dispose();

                //Setup the email
                MelvinixCore.ISendMailForm i_MailForm = MelvinixCore.AppNavigation.CreateSendMail();
                i_MailForm.MTypeNumber = SupplierNumber.Trim();
                i_MailForm.IsNew = true;
                // The PDF path is given both as MailAttachment and as PDFFile, while the XML path
                // goes into x_arAttachments; all of them repeat the path strings built above.
                i_MailForm.MailAttachment = dir + "ConsignmentUsagereport" + SupplierNumber.Trim() + ".pdf";
                i_MailForm.x_arAttachments.Add(dir + @"ConsUsage - " + ConsRow.DocumentNo + ".xml");
                i_MailForm.MType = MelvinixCore.Classes.eNums.MailType.Supplier;
                // Example: supplier "123" and invoice "CI1" give the subject "S123/CONSIGNMENT/CI1".
                i_MailForm.iSubject = "S" + SupplierNumber.Trim() + "/CONSIGNMENT/" + ConsInvNumber.Trim();
                i_MailForm.PDFFile = dir + "ConsignmentUsagereport" + SupplierNumber.Trim() +  ".pdf";

                i_MailForm.Show();
            }
            catch (Exception ex)
            {

                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Print Cons Stock Adjustment
        /// <summary>
        /// Prints or previews a list of consignment stock adjustments together with the supplier
        /// details; unlike the usage report, no report parameters are bound. The printer check and
        /// the offline message work as in PrintConsInvoice.
        /// </summary>
        public static void PrintConsStockAdjustment(List<MelvinixCore.Inventories.ConsignmentStockAdj> ConsStockAdj, string SupplierNumber,  bool Preview)
        {
            //Setup the supplier
            GenPrinting.ReportSupplier ReportSupplier = new GenPrinting.ReportSupplier();
            ReportSupplier = GenPrinting.GetReportSupplier(SupplierNumber);

            Reports.rptConsignmentAdjust CA = new Reports.rptConsignmentAdjust();
            CA.bsData.DataSource = ConsStockAdj;
            CA.bsSupplier.DataSource = ReportSupplier;

            if (Preview == true)
            {
                DevExpress.XtraReports.UI.ReportPrintTool PrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(CA);
                PrintTool.ShowPreviewDialog();
                PrintTool.Dispose();
            }
            else
            {
                string Status = melvinix.PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString();

                if (Status == "Online")
                {
                    CA.Print(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                    CA.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        #region Print the Cons Invoice

        #region Get the Invoice Header
        /// <summary>
        /// Returns the first consignment invoice header with this number, or null when there is
        /// none; the new instance created first is replaced in both cases.
        /// </summary>
        public static MelvinixDataLib.InvoiceHeaderCon GetInvoiceHeader(string InvoiceNumber)
        {
            MelvinixDataLib.InvoiceHeaderCon H = new MelvinixDataLib.InvoiceHeaderCon();

            using (MelvinixDataLib.MelvinixDataContext Melvinix = new MelvinixDataLib.MelvinixDataContext())
            {
                H = Melvinix.InvoiceHeaderCons.Where(x => x.ConsInvoiceNumber == InvoiceNumber).FirstOrDefault();
            }

            return H;
        }
        #endregion

        #region Get the Invoice Lines
        /// <summary>
        /// Returns the invoice lines in LineID order, or an empty list when none match; ToList runs
        /// before the data context is disposed.
        /// </summary>
        public static List<MelvinixDataLib.InvoiceLineCon> GetInvoiceLines(string InvoiceNumber)
        {
            List<MelvinixDataLib.InvoiceLineCon> L = new List<MelvinixDataLib.InvoiceLineCon>();

            using (MelvinixDataLib.MelvinixDataContext Melvinix = new MelvinixDataLib.MelvinixDataContext())
            {
                L = Melvinix.InvoiceLineCons.Where(x => x.ConsInvoiceNumber == InvoiceNumber).OrderBy(x => x.LineID).ToList();
            }

            return L;
        }
        #endregion

        #region Print the Invoice
        /// <summary>
        /// Prints or previews a consignment invoice for a customer with its lines, ageing, invoice
        /// terms and report parameters. Any exception inside is caught and its message shown.
        /// </summary>
        public static void PrintInvoiceCons(string InvoiceNumber, string CustNumber, bool Preview)
        {
            try
            {
                string CCust = MelvinixDataLib.Customers.GetCashAccountCust();

                MelvinixDataLib.InvoiceHeaderCon Header = new MelvinixDataLib.InvoiceHeaderCon();
                List<MelvinixDataLib.InvoiceLineCon> Lines = new List<MelvinixDataLib.InvoiceLineCon>();
                CustomerStatement.CustAgeing Ageing = new CustomerStatement.CustAgeing();

                Header = GetInvoiceHeader(InvoiceNumber);
                Lines = GetInvoiceLines(InvoiceNumber);
                // Ageing is fetched only when the customer is not the cash account customer. The
                // comparison ignores case and surrounding spaces, so " cash1 " matches "CASH1",
                // and the report is then bound to an empty CustAgeing.
                if (CCust.Trim().ToUpper() != CustNumber.Trim().ToUpper())
                {
                    Ageing = CustomerStatement.GetCustAgeing(CustNumber.Trim(), false, false, DateTime.Now, DateTime.Now);
                }

                GenPrinting.ReportParameters ReportParameters = new GenPrinting.ReportParameters();
                ReportParameters = GenPrinting.GetReportParameters(false);

                TermsCond TCond = new TermsCond();
                TCond = GenPrinting.GetTandC("INVOICE");

                Reports.rptCustInvoiceCons CI = new Reports.rptCustInvoiceCons();
                // The ageing panel is hidden when DisableAgeingOnInvoicePrint returns true; the
                // ageing data is bound either way.
                CI.pnlAgeing.Visible = !MelvinixDataLib.Parameters.DisableAgeingOnInvoicePrint();
                CI.bsAgeing.DataSource = Ageing;
                CI.bsHeader.DataSource = Header;
                CI.bsLines.DataSource = Lines;
                CI.bsTerms.DataSource = TCond;
                CI.bsReportParameters.DataSource = ReportParameters;

                if (Preview == true)
                {
                    DevExpress.XtraReports.UI.ReportPrintTool PrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(CI);
                    PrintTool.ShowPreviewDialog();
                    PrintTool.Dispose();
                }
                else
                {
                    string Status = melvinix.PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString();

                    if (Status == "Online")
                    {
                        CI.Print(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        CI.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception exc)
            { DevExpress.XtraEditors.XtraMessageBox.Show(exc.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error); }
        }
        #endregion

        #region E-Mail Invoice
        /// <summary>
        /// Exports the consignment invoice to a PDF in the Temp folder next to the executable, then
        /// opens a new customer mail form with that PDF attached. It binds the same data as
        /// PrintInvoiceCons but leaves the ageing panel at the report's own visibility setting.
        /// </summary>
        public static void EMailInvoice(string CustNumber, string InvoiceNumber, bool ByQty)
        {
            var dir = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            dir += "\\Temp\\";
            // Any exception from here on is caught and shown, so a failed export or lookup ends
            // the method with no mail form and an error message.
            try
            {
                string CCust = MelvinixDataLib.Customers.GetCashAccountCust();

                MelvinixDataLib.InvoiceHeaderCon Header = new MelvinixDataLib.InvoiceHeaderCon();
                List<MelvinixDataLib.InvoiceLineCon> Lines = new List<MelvinixDataLib.InvoiceLineCon>();
                CustomerStatement.CustAgeing Ageing = new CustomerStatement.CustAgeing();

                Header = GetInvoiceHeader(InvoiceNumber);
                Lines = GetInvoiceLines(InvoiceNumber);
                if (CCust.Trim().ToUpper() != CustNumber.Trim().ToUpper())
                {
                    Ageing = CustomerStatement.GetCustAgeing(CustNumber.Trim(), false, false, DateTime.Now, DateTime.Now);
                }

                GenPrinting.ReportParameters ReportParameters = new GenPrinting.ReportParameters();
                ReportParameters = GenPrinting.GetReportParameters(false);

                TermsCond TCond = new TermsCond();
                TCond = GenPrinting.GetTandC("INVOICE");

                Reports.rptCustInvoiceCons CI = new Reports.rptCustInvoiceCons();
                CI.bsAgeing.DataSource = Ageing;
                CI.bsHeader.DataSource = Header;
                CI.bsLines.DataSource = Lines;
                CI.bsTerms.DataSource = TCond;
                CI.bsReportParameters.DataSource = ReportParameters;

                // Example: customer " C1 " and invoice 500 give "InvoiceC1 - 500.pdf", so
                // e-mailing the same invoice again overwrites the earlier file.
                CI.ExportToPdf(dir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf");
                CI.Dispose();

                MelvinixCore.ISendMailForm i_MailForm = MelvinixCore.AppNavigation.CreateSendMail();
                i_MailForm.MTypeNumber = CustNumber.Trim();
                i_MailForm.IsNew = true;
                i_MailForm.MailAttachment = dir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf";
                i_MailForm.MType = MelvinixCore.Classes.eNums.MailType.Customer;
                // Example: customer "C1" and invoice "500" give the subject "CC1/INVOICE/500".
                i_MailForm.iSubject = "C" + CustNumber.Trim() + "/INVOICE/" + InvoiceNumber.Trim();
                i_MailForm.PDFFile = dir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf";

                i_MailForm.Show();
            }
            catch (Exception exc)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(exc.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion

        #endregion
    }
}
