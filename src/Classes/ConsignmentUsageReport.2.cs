/*
 * Builds consignment usage reports, consignment stock adjustment reports and consignment customer
 * invoices, and prints, previews or emails them. The print methods fill a DevExpress report's
 * binding sources with header, supplier, parameter and line objects. They then either send the
 * report to the current user's A4 printer, if that printer reports online, or open a modal
 * preview. The email methods fill the same reports, export them to PDF in a Temp folder beside the
 * executable, and open a mail form with the files attached. GetInvoiceHeader and GetInvoiceLines
 * supply the customer invoice paths. GetConsignmentUsageLines totals paid invoice and credit rows
 * per part into ConsLines.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using MelvinixCore.Inventories;
using MelvinixDataLib;
using static MelvinixDataLib.Consignment;
using melvinix;
using SolriTec.Reports;
// ReSharper disable EmptyGeneralCatchClause

#endregion

namespace SolriTec.Classes
{
    /// <summary>
    ///     Consignment Report Printing Class
    /// </summary>
    public static class ConsignmentUsageReport
    {
        /// <summary>
        ///     Consignment Invoice Report
        /// </summary>
        /// <param name="ConsInvNumber"></param>
        /// <param name="SupplierNumber"></param>
        /// <param name="Preview"></param>
        /// <param name="CS"></param>
        public static void PrintConsInvoice(string ConsInvNumber, string SupplierNumber, bool Preview,
            List<ConsignmentReport> CS)
        {
            const bool previewB = true;

            //Get Invoice Details
            var Inv = new ConsignmentTable();
            // The header supplies document number, date and totals. If it has no transaction date,
            // .Value throws InvalidOperationException, and because this method has no catch, the
            // exception reaches the caller.
            Inv = Consignment.GetConsignmentUsageInfoHeader(ConsInvNumber);

            var consHeader = new ConsHeader();
            // Header values are copied into ConsHeader, a plain object the report can bind to:
            // Exclusive takes TransQty, VAT takes UnitCostPrice and Inclusive takes TransTotal.
            consHeader.DocumentNumber = Inv.DocumentNo;
            consHeader.TransDate = Inv.TransDate.Value;
            consHeader.Exclusive = Inv.TransQty;
            consHeader.VAT = Inv.UnitCostPrice;
            consHeader.Inclusive = Inv.TransTotal;

            //Get Supplier Details
            var supplier = new GenPrinting.ReportSupplier();
            supplier = GenPrinting.GetReportSupplier(SupplierNumber);

            GenPrinting.ReportParameters p;
            // Report parameters are fetched with false, the same argument every method here
            // passes.
            p = GenPrinting.GetReportParameters(false);

            //send template to the printer
            var x = new rptConsignmentUsage();
            // Each binding source feeds one part of the report layout, and the numbered tags mark
            // which object goes where. CS is bound as passed and becomes the detail lines with no
            // regrouping here.
            x.bsConsHeader.DataSource = consHeader; //3*** CONSIGNMENT HEADER
            x.bsSupplier.DataSource = supplier; //1*** SUPPLIER
            x.bsReportParameters.DataSource = p; //4*** SCR PARAMETERS
            x.bsConsLines.DataSource = CS; //5*** INVOICE LINES
            if (Preview == false)
            {
                // The A4 printer name is looked up from the logged-in user name, and its status is
                // compared as text with "Online". Any other status shows the message below, and
                // nothing is printed.
                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() ==
                    "Online")
                {
                    XtraReportExtensions.Print(x, UserInfo.GetUserA4Printer(PubClass.PUserName));
                    x.Dispose();
                }
                else
                {
                    XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.",
                        "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                if (Preview == previewB)
                {
                    // ShowPreviewDialog is modal, so the print tool is disposed only after the
                    // user closes the preview.
                    var report = new ReportPrintTool(x);
                    report.ShowPreviewDialog();
                    report.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns one aggregated line per part and inventory attributes for a consignment invoice,
        /// ordered by the composed part number text.
        /// </summary>
        public static List<ConsLines> GetConsignmentUsageLines(string ConsInvNumber)
        {
            var finalResult = new List<ConsLines>();
            try
            {
                // ToList runs inside the using block, so the whole query executes before the data
                // context is disposed. The Join is an inner join, so consignment rows whose part
                // number has no Inventory row are left out.
                using (var db = new MelvinixDataContext())
                {
                    // Only paid INVOICE or CREDIT rows of this consignment invoice count. Rows are
                    // grouped per part and inventory details, and InvCost and TransQty are summed.
                    // For example, rows costing 30 and 20 with quantities 2 and 3 give TotalCost
                    // 50, Qty 5 and Cost 10. If the quantities sum to zero, Cost is 0 and no
                    // division happens. PartNumber becomes, for example, "P100 - (600123)".
                    finalResult =
                        db.ConsignmentTables.Where(
                                x => x.ConsInvNo == ConsInvNumber && (x.DocType == "INVOICE" || x.DocType == "CREDIT") &&
                                     x.Paid == true)
                            .Join(db.Inventories, C => C.PartNumber, I => I.PartNumber, (C, I) => new
                            {
                                C,
                                I
                            })
                            .GroupBy(CI => new
                            {
                                CI.C.PartNumber,
                                CI.C.AliasItemcode,
                                CI.I.Description,
                                CI.I.Barcode,
                                CI.I.InventoryGroup,
                                CI.I.InventoryType,
                                CI.I.InventoryCategory
                            }, CI => CI.C)
                            .Select(CI => new ConsLines
                            {
                                PartNumber = CI.Key.PartNumber + " - (" + CI.Key.Barcode + ")",
                                AliasItemcode = CI.Key.AliasItemcode,
                                Description = CI.Key.Description,
                                InventoryGroup = CI.Key.InventoryGroup,
                                InventoryCategory = CI.Key.InventoryCategory,
                                InventoryType = CI.Key.InventoryType,
                                TotalCost = Convert.ToDouble(CI.Sum(x => x.InvCost)),
                                Cost =
                                    CI.Sum(x => x.TransQty) == 0
                                        ? 0
                                        : Convert.ToDouble(CI.Sum(x => x.InvCost))/
                                          Convert.ToDouble(CI.Sum(x => x.TransQty)),
                                Qty = Convert.ToInt32(CI.Sum(x => x.TransQty))
                            })
                            .OrderBy(i => i.PartNumber).ToList();
                }
            }
            catch (Exception)
            {
                // Any exception is rethrown with its stack trace intact, so query failures reach
                // the caller.
                throw;
            }
            // An empty list means no rows matched the filter and join.
            return finalResult;
        }

        /// <summary>
        ///     Consignment EMail Invoice Report
        /// </summary>
        /// <param name="ConsInvNumber"></param>
        /// <param name="SupplierNumber"></param>
        /// <param name="CS"></param>
        public static void EMailConsInvoice(string ConsInvNumber, string SupplierNumber, List<ConsignmentReport> CS)
        {
            // All export files go to a Temp subfolder of the executable's folder. If that folder
            // does not exist, writing fails and the catch below reports it.
            var d = Path.GetDirectoryName(Application.ExecutablePath);
            d += @"\Temp\";

            try
            {
                //Get Invoice Details
                var Inv = new ConsignmentTable();
                // Here the header lookup sits inside the try, so a missing header or date shows an
                // error box instead of propagating.
                Inv = Consignment.GetConsignmentUsageInfoHeader(ConsInvNumber);

                var consHeader = new ConsHeader();
                consHeader.DocumentNumber = Inv.DocumentNo;
                consHeader.TransDate = Inv.TransDate.Value;
                consHeader.Exclusive = Inv.TransQty;
                consHeader.VAT = Inv.UnitCostPrice;
                consHeader.Inclusive = Inv.TransTotal;

                //Create document to save
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof (List<ConsignmentReport>));
                // The passed lines are serialized to XML, with the file named after the document
                // number: DocumentNo CI1 gives "ConsUsage - CI1.xml". StreamWriter overwrites an
                // existing file of that name.
                using (TextWriter textWriter = new StreamWriter(d + @"ConsUsage - " + Inv.DocumentNo + ".xml"))
                {
                    serializer.Serialize(textWriter, CS);
                }

                //Get Supplier Details
                var supplier = new GenPrinting.ReportSupplier();
                supplier = GenPrinting.GetReportSupplier(SupplierNumber);

                GenPrinting.ReportParameters p;
                p = GenPrinting.GetReportParameters(false);

                //build the report for the PDF export
                var x = new rptConsignmentUsage();
                x.bsConsHeader.DataSource = consHeader; //3*** CONSIGNMENT HEADER
                x.bsSupplier.DataSource = supplier; //1*** SUPPLIER
                x.bsReportParameters.DataSource = p; //4*** SCR PARAMETERS
                x.bsConsLines.DataSource = CS; //5*** INVOICE LINES
                // The PDF name uses only the trimmed supplier number, so two consignment invoices
                // for the same supplier export to the same path.
                x.ExportToPdf(d + @"ConsignmentUsagereport" + SupplierNumber.Trim() + ".pdf");
                x.Dispose();

                var EmailF = new MelvinixCore.frmSendMailC();
                EmailF.MTypeNumber = SupplierNumber.Trim();
                EmailF.IsNew = true;
                EmailF.MailAttachment = d + @"ConsignmentUsagereport" + SupplierNumber.Trim() + ".pdf";

                // The XML file is added as a second attachment next to the PDF set in
                // MailAttachment.
                EmailF.x_arAttachments.Add(d + @"ConsUsage - " + Inv.DocumentNo + ".xml");
                EmailF.MType = MelvinixCore.Classes.eNums.MailType.SupplierCon;
                // The subject is "S" + supplier + "/CONSIGNMENT/" + invoice, e.g.
                // "S123/CONSIGNMENT/CI1".
                EmailF.iSubject = "S" + SupplierNumber.Trim() + "/" + "CONSIGNMENT" + "/" + ConsInvNumber.Trim();
                EmailF.PDFFile = d + @"ConsignmentUsagereport" + SupplierNumber.Trim() + ".pdf";
                // Show is not modal, so this method returns while the user is still composing the
                // mail, and the exported files must stay on disk until the mail is sent.
                EmailF.Show();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //Object wrappers
        public class ConsHeader
        {
            /// <summary>
            /// Holds the consignment header values that PrintConsInvoice and EMailConsInvoice bind
            /// to bsConsHeader.
            /// </summary>
            public string DocumentNumber { get; set; }

            public DateTime TransDate { get; set; }
            /// <summary>
            /// No method here sets Qty, so it keeps its default of 0.
            /// </summary>
            public int Qty { get; set; }
            public double Exclusive { get; set; }
            public double VAT { get; set; }
            public double Inclusive { get; set; }
        }

        public class ConsLines
        {
            /// <summary>
            /// When built by GetConsignmentUsageLines, this holds the part number followed by the
            /// barcode in brackets.
            /// </summary>
            public string PartNumber { get; set; }
            public string AliasItemcode { get; set; }
            public int Qty { get; set; }
            /// <summary>
            /// Average unit cost, TotalCost divided by Qty, or 0 when the summed quantity is zero.
            /// </summary>
            public double Cost { get; set; }
            public double TotalCost { get; set; }
            public string Description { get; set; }
            public string InventoryGroup { get; set; }
            public string InventoryType { get; set; }
            public string InventoryCategory { get; set; }
        }

        /// <summary>
        ///     Supplier Consignment Stock Adjustment
        /// </summary>
        /// <param name="ConsStockAdj"></param>
        /// <param name="SupplierNumber"></param>
        /// <param name="Preview"></param>
        public static void PrintConsStockAdjustment(List<ConsignmentStockAdj> ConsStockAdj, string SupplierNumber,
            bool Preview)
        {
            const bool previewB = true;

            //Get Supplier Details
            var supplier = new GenPrinting.ReportSupplier();
            supplier = GenPrinting.GetReportSupplier(SupplierNumber);

            //send template to the printer
            var x = new rptConsignmentAdjust();
            // Adjustment rows are bound exactly as passed. This report gets only data and supplier
            // sources, with no header or parameters.
            x.bsData.DataSource = ConsStockAdj;
            x.bsSupplier.DataSource = supplier; //1*** SUPPLIER
            if (Preview == false)
            {
                // Uses the same online check as the invoice printing. An offline printer shows a
                // message and prints nothing.
                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() ==
                    "Online")
                {
                    XtraReportExtensions.Print(x, UserInfo.GetUserA4Printer(PubClass.PUserName));
                    x.Dispose();
                }
                else
                {
                    XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.",
                        "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                if (Preview == previewB)
                {
                    var report = new ReportPrintTool(x);
                    report.ShowPreviewDialog();
                    report.Dispose();
                }
            }
        }

        /// <summary>
        /// FirstOrDefault runs inside the using block and returns null when no header has this
        /// number, so callers can receive null. The new instance created first is always replaced.
        /// </summary>
        public static InvoiceHeaderCon GetInvoiceHeader(string InvoiceNumber)
        {
            var Result = new InvoiceHeaderCon();
            using (var db = new MelvinixDataContext())
            {
                Result =
                    db.InvoiceHeaderCons.Where(x => x.ConsInvoiceNumber == InvoiceNumber)
                        .FirstOrDefault();
            }
            return Result;
        }

        /// <summary>
        ///     Get Invoice Lines
        /// </summary>
        /// <param name="InvoiceNumber"></param>
        /// <returns></returns>
        public static List<InvoiceLineCon> GetInvoiceLines(string InvoiceNumber)
        {
            var List = new List<InvoiceLineCon>();
            using (var db = new MelvinixDataContext())
            {
                // Lines come back in LineID order. An unknown invoice number gives an empty list
                // rather than null.
                List =
                    db.InvoiceLineCons.Where(x => x.ConsInvoiceNumber == InvoiceNumber).OrderBy(x => x.LineID).ToList();
            }
            return List;
        }

        public static void PrintInvoiceCons(string InvoiceNumber, string CustNumber, bool Preview)
        {
            const bool xPreview = true;

            try
            {
                // The cash account customer number decides whether ageing is loaded below.
                var CashAccount = Customers.GetCashAccountCust();

                var HD = new InvoiceHeaderCon();
                var LS = new List<InvoiceLineCon>();
                var AG = new CustomerStatement.CustAgeing();

                // Header and lines are loaded through separate data contexts, one per call.
                HD = GetInvoiceHeader(InvoiceNumber); //1
                LS = GetInvoiceLines(InvoiceNumber); //2

                //3 Availabe below
                if (CashAccount.Trim().ToUpper() != CustNumber.Trim().ToUpper())
                {
                    // Ageing is loaded only for customers other than the cash account. The
                    // comparison trims and upper-cases both sides, so "cash " matches "CASH". For
                    // the cash account, AG stays an empty CustAgeing.
                    AG = CustomerStatement.GetCustAgeing(CustNumber.Trim(), false, false, DateTime.Now, DateTime.Now);
                }

                //4
                GenPrinting.ReportParameters p;
                p = GenPrinting.GetReportParameters(false);

                //5
                var T = new TermsCond();
                // Terms and conditions are fetched for the INVOICE document type.
                T = GenPrinting.GetTandC("INVOICE");

                //send template to the printer
                var x = new rptCustInvoiceCons();

                // The ageing panel is hidden whenever the DisableAgeingOnInvoicePrint parameter
                // returns true.
                x.pnlAgeing.Visible = !Parameters.DisableAgeingOnInvoicePrint();

                x.bsAgeing.DataSource = AG; //3*** AGEING
                x.bsHeader.DataSource = HD; //4*** HEADER
                x.bsLines.DataSource = LS; //5*** LINES
                x.bsTerms.DataSource = T; //6*** TERMS
                x.bsReportParameters.DataSource = p; //7*** SCR PARAMETERS

                // With Preview false, the invoice goes straight to the user's A4 printer after the
                // same online check used elsewhere here.
                if (Preview == false)
                {
                    if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName))
                        .ToString() == "Online")
                    {
                        XtraReportExtensions.Print(x, UserInfo.GetUserA4Printer(PubClass.PUserName));
                        x.Dispose();
                    }
                    else
                    {
                        XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.",
                            "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    if (Preview == xPreview)
                    {
                        var report = new ReportPrintTool(x);
                        report.ShowPreviewDialog();
                        report.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading data or printing is shown in an error box and not
                // rethrown.
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        ///     Prints Print Email Invoice
        /// </summary>
        /// <param name="CustNumber"></param>
        /// <param name="InvoiceNumber"></param>
        /// <param name="ByQty"></param>
        public static void EMailInvoice(string CustNumber, string InvoiceNumber, bool ByQty)
        {
            // The PDF goes to the Temp subfolder beside the executable, and the catch below
            // reports a missing folder.
            var d = Path.GetDirectoryName(Application.ExecutablePath);
            d += @"\Temp\";

            try
            {
                //LOAD DATA
                var CashAccount = Customers.GetCashAccountCust();
                var HD = new InvoiceHeaderCon();
                var LS = new List<InvoiceLineCon>();
                var AG = new CustomerStatement.CustAgeing();

                HD = GetInvoiceHeader(InvoiceNumber); //1
                LS = GetInvoiceLines(InvoiceNumber); //2

                //3 Availabe below
                if (CashAccount.Trim().ToUpper() != CustNumber.Trim().ToUpper())
                {
                    // Same rule as in PrintInvoiceCons: cash account customers get an empty ageing
                    // object.
                    AG = CustomerStatement.GetCustAgeing(CustNumber.Trim(), false, false, DateTime.Now, DateTime.Now);
                }

                //$4
                GenPrinting.ReportParameters p;
                p = GenPrinting.GetReportParameters(false);

                //$5
                var T = new TermsCond();
                T = GenPrinting.GetTandC("INVOICE");

                //build the report for the PDF export
                var x = new rptCustInvoiceCons();

                x.bsAgeing.DataSource = AG;
                x.bsHeader.DataSource = HD; //4*** HEADER
                x.bsLines.DataSource = LS; //5*** LINES
                x.bsTerms.DataSource = T; //6*** TERMS
                x.bsReportParameters.DataSource = p; //7*** SCR PARAMETERS
                // The file name joins customer and invoice numbers. Customer "C42" and invoice
                // "INV7" give "InvoiceC42 - INV7.pdf". The invoice number is not trimmed here,
                // although the subject below trims it.
                x.ExportToPdf(d + @"Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf");
                x.Dispose();

                var EmailF = new MelvinixCore.frmSendMailC();
                EmailF.MTypeNumber = CustNumber.Trim();
                EmailF.IsNew = true;
                EmailF.MailAttachment = d + @"Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf";
                EmailF.MType = MelvinixCore.Classes.eNums.MailType.Customer;
                // Customer "42" and invoice "INV7" give the subject "C42/INVOICE/INV7".
                EmailF.iSubject = "C" + CustNumber.Trim() + "/" + "INVOICE" + "/" + InvoiceNumber.Trim();
                EmailF.PDFFile = d + @"Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf";
                // The mail form opens without blocking, so the method returns while the PDF waits
                // in Temp to be sent.
                EmailF.Show();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
