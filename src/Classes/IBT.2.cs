/*
 * Builds printable and emailable documents for IBTs and transfer requests. Headers and lines are
 * loaded from TransfersDataContext and bound to DevExpress report binding sources, together with
 * report parameters and, for IBTs, customer ageing and the "INVOICE" terms. The print methods
 * either send the report to the current user's A4 printer, but only when its status reads
 * "Online", or show a preview dialog. The email methods export a PDF, and for IBTs also an XML
 * file of flattened lines from GetSerialisesIBTLines, into a Temp folder beside the executable,
 * then open frmSendMailC with those paths. Most errors are shown in a message box, while
 * CreateIBTReport and EMailTR swallow them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.ComponentModel;

using MelvinixGC.Classes;
using MelvinixTransfers;
using MelvinixDataLib;
using SolriTec.Reports;
using DevExpress.XtraReports.UI;
using melvinix;
using MelvinixCore;


namespace SolriTec.Classes
{
    /// <summary>
    /// Static helper with no fields; each query method creates its own TransfersDataContext, so
    /// nothing is shared between calls.
    /// </summary>
    public static class IBT
    {

        /// <summary>
        /// Returns the first header whose IBTNumber matches exactly, or null when none does,
        /// because FirstOrDefault replaces the empty instance created first.
        /// </summary>
        public static TransfersIBTHeader GetIBTHeader(string IBTNumber)
        {
            var ret = new TransfersIBTHeader();
            // FirstOrDefault runs the query inside the using block, so the header is already
            // loaded when the context is disposed.
            using (var Conn = new TransfersDataContext())
            {
                ret = Conn.TransfersIBTHeaders.Where(x => x.IBTNumber == IBTNumber)
                    .FirstOrDefault();
            }
            return ret;
        }

        /// <summary>
        /// Lines come back ordered by ID, and ToList runs the query before returning; an unknown
        /// IBTNumber gives an empty list, not null.
        /// </summary>
        public static List<TransfersIBTLine> GetIBTLines(string IBTNumber)
        {
            var ret = new List<TransfersIBTLine>();
            var Conn = new TransfersDataContext();
            ret = Conn.TransfersIBTLines.Where(x => x.IBTNumber == IBTNumber)
                .OrderBy(x => x.ID).ToList();

            return ret;
        }


        /// <summary>
        /// Flat line record written to XML by EMailIBT; XmlSerializer needs its public settable
        /// properties and the implicit parameterless constructor.
        /// </summary>
        [Serializable]
        public class XIBTLine
        {
            public string IBTNumber { get; set; }
            public string ItemCode { get; set; }
            public string Barcode { get; set; }
            public string Description { get; set; }
            public string InvGroup { get; set; }
            public string InvType { get; set; }
            public string InvBrand { get; set; }
            public string InvWH { get; set; }
            /// <summary>
            /// Set to ConsTransQty plus OHTransQty, the same sum used as the divisor for Cost.
            /// </summary>
            public double Qty { get; set; }
            public double Cost { get; set; }
            public bool IsAlias { get; set; }
            public string Colour { get; set; }
            public string Size { get; set; }
            public string AliasItemcode { get; set; }
            /// <summary>
            /// Holds "NA" for non-alias lines; AliasCost is 0 for them.
            /// </summary>
            public string AliasBarcode { get; set; }
            public double AliasCost { get; set; }
            public bool SerialItem { get; set; }
            public string SerialNumber { get; set; }
        }


        /// <summary>
        /// Preview false prints directly and Preview true opens a modal preview; any exception
        /// thrown while loading or binding is shown in an error box instead of propagating.
        /// </summary>
        public static void PrintIBT(string IBTNumber, string CustNumber, bool Preview)
        {

            bool OnOff = true;
            try
            {
                var iHeader = new TransfersIBTHeader();
                var iLines = new List<TransfersIBTLine>();
                var age = new CustomerStatement.CustAgeing();

                iHeader = GetIBTHeader(IBTNumber);
                iLines = GetIBTLines(IBTNumber);

                // Ageing is calculated as at the current moment, with the same DateTime.Now-based
                // value passed for both date arguments.
                age = CustomerStatement.GetCustAgeing(CustNumber, false, false, DateTime.Now,
                    DateTime.Now);

                GenPrinting.ReportParameters rReportParams = new GenPrinting.ReportParameters();
                rReportParams = GenPrinting.GetReportParameters(false);

                TermsCond rTCs = new TermsCond();
                // The terms are fetched under the "INVOICE" key; EMailIBT and CreateIBTReport use
                // the same key, so the IBT report always carries invoice terms.
                rTCs = GenPrinting.GetTandC("INVOICE");

                // Each loaded object goes to its matching binding source on rptIBT; the report
                // reads its data from these sources when it is printed or previewed.
                var rIBT = new SolriTec.Reports.rptIBT();
                rIBT.bsAgeing.DataSource = age;
                rIBT.bsHeader.DataSource = iHeader;
                rIBT.bsLines.DataSource = iLines;
                rIBT.bsTerms.DataSource = rTCs;
                rIBT.bsReportParameters.DataSource = rReportParams;


                if (Preview == false)
                {

                    // The printer name is looked up again for Print. Any status text other than
                    // "Online" shows the offline message, and nothing is printed.
                    if (PrinterStatusHelper
                        .CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() ==
                        "Online")
                    {
                        rIBT.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                        // The report is disposed only after a direct print; on the offline path it
                        // is left for the garbage collector.
                        rIBT.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else
                {
                    // The else branch is reached only when Preview is true, so comparing it with
                    // OnOff, which is true, always passes.
                    if (Preview == OnOff)
                    {
                        // ShowPreviewDialog blocks until the user closes the preview; the using
                        // block then disposes the print tool.
                        using (var rPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(rIBT))
                        {
                            rPrintTool.ShowPreviewDialog();
                            rPrintTool.Dispose();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same print-or-preview flow as PrintIBT, but rptIBTPickList is bound only to the header,
        /// the lines and the report parameters.
        /// </summary>
        public static void PrintIBTPickingList(string IBTNumber, string CustNumber, bool Preview)
        {

            bool OnOff = true;
            try
            {
                var iHeader = new TransfersIBTHeader();
                var iLines = new List<TransfersIBTLine>();

                iHeader = GetIBTHeader(IBTNumber);
                iLines = GetIBTLines(IBTNumber);

                GenPrinting.ReportParameters rReportParams = new GenPrinting.ReportParameters();
                rReportParams = GenPrinting.GetReportParameters(false);

                var rPickList = new rptIBTPickList();

                rPickList.bsHeader.DataSource = iHeader;
                rPickList.bsLines.DataSource = iLines;
                rPickList.bsReportParameters.DataSource = rReportParams;

                if (Preview == false)
                {

                    if (PrinterStatusHelper
                        .CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() ==
                        "Online")
                    {
                        rPickList.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                        rPickList.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else
                {
                    if (Preview == OnOff)
                    {
                        using (var rPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(rPickList))
                        {
                            rPrintTool.ShowPreviewDialog();
                            rPrintTool.Dispose();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Writes the XML and PDF files, then opens the mail form. If the Temp folder is missing,
        /// the StreamWriter throws, and the message appears in the error box before any report is
        /// built.
        /// </summary>
        public static void EMailIBT(string CustNumber, string IBTNumber)
        {
            string TempPath = Path.GetDirectoryName(Application.ExecutablePath);
            TempPath += @"\Temp\";

            try
            {
                var iHeader = new TransfersIBTHeader();
                var iLines = new List<TransfersIBTLine>();
                var age = new CustomerStatement.CustAgeing();

                iHeader = GetIBTHeader(IBTNumber);
                iLines = GetIBTLines(IBTNumber);
                age = CustomerStatement.GetCustAgeing(CustNumber, false, false, DateTime.Now, DateTime.Now);

                GenPrinting.ReportParameters rReportParams = new GenPrinting.ReportParameters();
                rReportParams = GenPrinting.GetReportParameters(false);

                TermsCond rTCs = new TermsCond();
                rTCs = GenPrinting.GetTandC("INVOICE");

                var xLines = new List<XIBTLine>();
                // The XML content comes from a separate query in GetSerialisesIBTLines, one
                // XIBTLine per stored line, and not from the iLines list bound to the report.
                xLines = GetSerialisesIBTLines(IBTNumber);

                XmlSerializer serializer = new XmlSerializer(typeof(List<XIBTLine>));
                // With IBTNumber "1001", the file is "<exe folder>\Temp\IBT - 1001.xml".
                // StreamWriter overwrites an existing file of that name.
                using (TextWriter xwriter = new StreamWriter(TempPath + @"IBT - " + IBTNumber + @".xml"))
                {
                    serializer.Serialize(xwriter, xLines);
                }

                var rIBT = new SolriTec.Reports.rptIBT();
                rIBT.bsAgeing.DataSource = age;
                rIBT.bsHeader.DataSource = iHeader;
                rIBT.bsLines.DataSource = iLines;
                rIBT.bsTerms.DataSource = rTCs;
                rIBT.bsReportParameters.DataSource = rReportParams;

                // With CustNumber " C01 " and IBTNumber "1001", the PDF is "IBTC01 - 1001.pdf".
                // The same path is built again for MailAttachment and PDFFile, so all three must
                // change together.
                rIBT.ExportToPdf(TempPath + @"IBT" + CustNumber.Trim() + @" - " + IBTNumber + @".pdf");
                rIBT.Dispose();

                var rSendMail = new frmSendMailC();
                rSendMail.MTypeNumber = CustNumber.Trim();
                rSendMail.IsNew = true;
                rSendMail.MailAttachment = TempPath + @"IBT" + CustNumber.Trim() + @" - " + IBTNumber + @".pdf";
                // The XML file goes in as an extra attachment next to the PDF set in
                // MailAttachment.
                rSendMail.x_arAttachments.Add(TempPath + @"IBT - " + IBTNumber + @".xml");
                rSendMail.MType = MelvinixCore.Classes.eNums.MailType.Customer;
                // For the example above, the subject is "CC01/IBT/1001"; only the numbers are
                // trimmed.
                rSendMail.iSubject = @"C" + CustNumber.Trim() + @"/IBT/" + IBTNumber.Trim();
                rSendMail.PDFFile = TempPath + @"IBT" + CustNumber.Trim() + @" - " + IBTNumber + @".pdf";

                // Show is modeless, so this method returns while the form stays open and reads
                // nothing back from it, unlike EMailTR, which uses ShowDialog.
                rSendMail.Show();

            }
            catch (Exception Ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns a bound rptIBT without printing it, and the caller owns and disposes it.
        /// Exceptions are swallowed, so a failure part-way leaves the later binding sources without
        /// data.
        /// </summary>
        public static rptIBT CreateIBTReport(string CustNumber, string IBTNumber)
        {
            var rIBT = new SolriTec.Reports.rptIBT();
            try
            {
                var iHeader = new TransfersIBTHeader();
                var iLines = new List<TransfersIBTLine>();
                var age = new CustomerStatement.CustAgeing();

                iHeader = GetIBTHeader(IBTNumber);
                iLines = GetIBTLines(IBTNumber);
                age = CustomerStatement.GetCustAgeing(CustNumber, false, false, DateTime.Now, DateTime.Now);

                GenPrinting.ReportParameters rReportParams = new GenPrinting.ReportParameters();
                rReportParams = GenPrinting.GetReportParameters(false);

                TermsCond rTCs = new TermsCond();
                rTCs = GenPrinting.GetTandC("INVOICE");


                rIBT.bsAgeing.DataSource = age;
                rIBT.bsHeader.DataSource = iHeader;
                rIBT.bsLines.DataSource = iLines;
                rIBT.bsTerms.DataSource = rTCs;
                rIBT.bsReportParameters.DataSource = rReportParams;

            }
            catch (Exception Ex)
            {
            }

            return rIBT;
        }

        /// <summary>
        /// Flattens IBT lines into XIBTLine records, adding barcode, group, type and category from
        /// the Inventory row whose PartNumber matches. Every line's PartNumber needs such a row,
        /// because xInv's fields are read without a null check.
        /// </summary>
        public static List<XIBTLine> GetSerialisesIBTLines(string IBTNumber)
        {
            var ret = new List<XIBTLine>();
            using (var con = new TransfersDataContext())
            {
                var ibtLines = new List<TransfersIBTLine>();

                // Unlike GetIBTLines, these lines are not ordered by ID, so the XML order is
                // whatever the database returns.
                ibtLines = con.TransfersIBTLines.Where(y => y.IBTNumber == IBTNumber).ToList();

                foreach (var item in ibtLines)
                {
                    // One Inventory query per line, run inside the still-open context, so a
                    // transfer with n lines issues n + 1 queries.
                    var xInv = con.Inventories.Where(y => y.PartNumber == item.PartNumber).FirstOrDefault();

                    var line = new XIBTLine();
                    // Alias lines take the AliasBarcode of the InventoryAlias entry whose Alias
                    // equals the line's AliasItemcode, or null if none matches.
                    line.AliasBarcode = item.IsAlias == false ? "NA" : xInv.InventoryAlias.Where(z => z.Alias == item.AliasItemcode).Select(a=>a.AliasBarcode).FirstOrDefault();
                    // Non-alias lines get 0. For alias lines, FirstOrDefault returns AltCost's
                    // default value when no alias entry matches.
                    line.AliasCost = item.IsAlias == false ? 0 : xInv.InventoryAlias.Where(z => z.Alias == item.AliasItemcode).Select(a => a.AltCost).FirstOrDefault();
                    line.AliasItemcode = item.AliasItemcode;
                    line.Barcode = xInv.Barcode;
                    line.Colour = item.Colour;
                    // Cost is the per-unit marked-up cost, the line total spread over both
                    // transferred quantities. For example, MarkUpTotal 150 with ConsTransQty 2 and
                    // OHTransQty 1 gives 50. A line with both quantities zero gets a cost of 0.
                    line.Cost = (item.ConsTransQty + item.OHTransQty) == 0 ? 0 : item.MarkUpTotal / (item.ConsTransQty + item.OHTransQty);
                    line.Description = item.Description;
                    line.IBTNumber = IBTNumber;
                    line.IsAlias = item.IsAlias;
                    line.ItemCode = item.PartNumber;
                    // Both transferred quantities are summed, so ConsTransQty 2 and OHTransQty 1
                    // give Qty 3.
                    line.Qty = item.ConsTransQty + item.OHTransQty;
                    line.SerialItem = item.SerialItem;
                    line.SerialNumber = item.SerailNumber;
                    line.Size = item.Size;
                    line.InvGroup = xInv.InventoryGroup;
                    line.InvType = xInv.InventoryType;
                    // InvBrand is filled from InventoryCategory.
                    line.InvBrand = xInv.InventoryCategory;
                    // The warehouse comes from the transfer line, not from the inventory row.
                    line.InvWH = item.Warehouse;

                    ret.Add(line);
                }
            }
            return ret;
        }

        #region Transfer Requests
        /// <summary>
        /// Matches TRNumber exactly and compares FromBranchCode after trimming both sides; returns
        /// null when nothing matches.
        /// </summary>
        public static TransferRequestHeader GetTransferRequestHeader(string TRNumber, string RequestingBranchCode)
        {
            var ret = new TransferRequestHeader();
            using (var Conn = new TransfersDataContext())
            {
                ret = Conn.TransferRequestHeaders.Where(x => x.TRNumber == TRNumber && x.FromBranchCode.Trim() == RequestingBranchCode.Trim())
                    .FirstOrDefault();
            }
            return ret;
        }

        /// <summary>
        /// Lines are filtered on BranchCode, where the header uses FromBranchCode, and both are
        /// trimmed; the result is ordered by ID.
        /// </summary>
        public static List<TransferRequestLine> GetTransferRequestLines(string TRNumber, string RequestingBranchCode)
        {
            var ret = new List<TransferRequestLine>();
            using (var Conn = new TransfersDataContext())
            {
                ret = Conn.TransferRequestLines.Where(x => x.TRNumber == TRNumber && x.BranchCode.Trim() == RequestingBranchCode.Trim())
                    .OrderBy(x => x.ID).ToList();
            }
            return ret;
        }

        /// <summary>
        /// Same print-or-preview flow as PrintIBT, bound to the transfer request header, lines and
        /// report parameters.
        /// </summary>
        public static void PrintTR(string TRNumber, string SupplierNumber, string RequestingBranchCode, bool Preview)
        {

            bool OnOff = true;
            try
            {
                var trHeader = new TransferRequestHeader();
                var trLines = new List<TransferRequestLine>();

                trHeader = GetTransferRequestHeader(TRNumber, RequestingBranchCode);
                trLines = GetTransferRequestLines(TRNumber, RequestingBranchCode);

                GenPrinting.ReportParameters rReportParams = new GenPrinting.ReportParameters();
                rReportParams = GenPrinting.GetReportParameters(false);

                var rRequest = new rptIBTransferRequest();

                rRequest.bsHeader.DataSource = trHeader;
                rRequest.bsLines.DataSource = trLines;
                rRequest.bsReportParameters.DataSource = rReportParams;

                if (Preview == false)
                {

                    if (PrinterStatusHelper
                        .CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() ==
                        "Online")
                    {
                        rRequest.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                        rRequest.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else
                {
                    if (Preview == OnOff)
                    {
                        using (var rPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(rRequest))
                        {
                            rPrintTool.ShowPreviewDialog();
                            rPrintTool.Dispose();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns true only when the mail form reports MailSuccess. Any exception leaves the
        /// result false, including the one thrown when no header matches and
        /// trHeader.SupplierNumber is read on null.
        /// </summary>
        public static bool EMailTR(string TRNumber, string SupplierNumber, string RequestingBranchCode)
        {
            var SendOk = false;
            string TempPath = Path.GetDirectoryName(Application.ExecutablePath);
            TempPath += @"\Temp\";

            try
            {
                var trHeader = new TransferRequestHeader();
                var trLines = new List<TransferRequestLine>();

                trHeader = GetTransferRequestHeader(TRNumber, RequestingBranchCode);
                trLines = GetTransferRequestLines(TRNumber, RequestingBranchCode);

                GenPrinting.ReportParameters rReportParams = new GenPrinting.ReportParameters();
                rReportParams = GenPrinting.GetReportParameters(false);

                var rRequest = new rptIBTransferRequest();

                rRequest.bsHeader.DataSource = trHeader;
                rRequest.bsLines.DataSource = trLines;
                rRequest.bsReportParameters.DataSource = rReportParams;

                // The file name uses the supplier number from the loaded header. With
                // SupplierNumber "S01" and TRNumber "55", the file is "TRS01 - 55.pdf" and the
                // subject becomes "SS01/TR/55".
                rRequest.ExportToPdf(TempPath + "TR" + trHeader.SupplierNumber.Trim() + " - " + TRNumber + ".pdf");
                rRequest.Dispose();

                var rSendMail = new frmSendMailC();
                rSendMail.MTypeNumber = trHeader.SupplierNumber.Trim();
                rSendMail.IsNew = true;
                rSendMail.MailAttachment = TempPath + "TR" + trHeader.SupplierNumber.Trim() + " - " + TRNumber + ".pdf";
                rSendMail.MType = MelvinixCore.Classes.eNums.MailType.Supplier;
                rSendMail.iSubject = "S" + trHeader.SupplierNumber.Trim() + "/TR/" + TRNumber.Trim();
                rSendMail.PDFFile = TempPath + "TR" + trHeader.SupplierNumber.Trim() + " - " + TRNumber + ".pdf";

                // ShowDialog blocks until the form closes, which is why MailSuccess can be read on
                // the next line.
                rSendMail.ShowDialog();

                SendOk = rSendMail.MailSuccess;
            }
            catch (Exception ex)
            {
            }

            return SendOk;
        }
        #endregion Transfer Requests

    }
}
