/*
 * Builds inter-branch transfer documents from the database and sends them to preview, the user's
 * A4 printer, or an e-mail form. Header and line lookups feed every print and e-mail method: each
 * loads the records, attaches them with report parameters (and, for transfer notes, customer
 * ageing and "INVOICE" terms) to a report's binding sources, then previews, prints or exports it.
 * E-mailing a transfer first writes its lines as XML through XIBTLine, then exports a PDF, and
 * both files go into the Temp folder beside the executable. Every print and transfer-note e-mail
 * action catches all exceptions and shows their message, leaving no partial result to the caller.
 */
using MelvinixDataLib;
using System;

using System.Collections.Generic;

using System.Linq;


using System.Net.Mail;

using System.Data;

using System.IO;

using System.Windows.Forms;


using System.Xml.Serialization;





namespace SolriTec.Classes
{
    /// <summary>
    /// Stateless helpers: each call opens its own data context, so nothing is shared between calls
    /// and they can run in any order.
    /// </summary>
    public static class IBT
    {
        /// <summary>
        /// Returns the first header whose IBTNumber matches exactly, or null when none does; the
        /// null still flows into the report's header binding source in the print and e-mail
        /// methods.
        /// </summary>
        public static TransfersIBTHeader GetIBTHeader(string IBTNumber)
        {
            TransfersIBTHeader iBTHeader = new TransfersIBTHeader();

            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                iBTHeader = (from x in db.TransfersIBTHeaders
                             where x.IBTNumber == IBTNumber
                             select x).FirstOrDefault();
            }

            return iBTHeader;
        }

        /// <summary>
        /// Returns all lines for the transfer ordered by ID, so printed lines keep their entry
        /// order; an unknown number gives an empty list, not null.
        /// </summary>
        public static List<TransfersIBTLine> GetIBTLines(string IBTNumber)
        {
            List<TransfersIBTLine> _lines = new List<TransfersIBTLine>();

            MelvinixDataContext db = new MelvinixDataContext();
            // ToList runs the query here, so the returned list no longer depends on the query
            // being enumerated later.
            _lines = (from line in db.TransfersIBTLines
                      where line.IBTNumber == IBTNumber
                      orderby line.ID
                      select line).ToList();


            return _lines; 
                
                
        }

        /// <summary>
        /// Prints or previews a transfer note for one customer; CustNumber only selects the ageing
        /// figures, while header and lines come from IBTNumber alone.
        /// </summary>
        public static void PrintIBT(string IBTNumber, string CustNumber, bool Preview)
        {
            try
            {
                TransfersIBTHeader _header = new TransfersIBTHeader();
                List<TransfersIBTLine> _lines = new List<TransfersIBTLine>();
                CustomerStatement.CustAgeing _custAgeing = new CustomerStatement.CustAgeing();
                


                _header = GetIBTHeader(IBTNumber);
                _lines = GetIBTLines(IBTNumber);
                // The ageing is taken as of the current moment, so reprinting the same transfer
                // later can show different ageing buckets.
                _custAgeing = CustomerStatement.GetCustAgeing(CustNumber, false, false, DateTime.Now, DateTime.Now);


                GenPrinting.ReportParameters _repPars = new GenPrinting.ReportParameters();
                _repPars = GenPrinting.GetReportParameters(false);

                TermsCond _terms = new TermsCond();
                // Transfer notes reuse the terms stored under the "INVOICE" key rather than terms
                // of their own.
                _terms = GenPrinting.GetTandC("INVOICE");

                Reports.rptIBT printIBT = new Reports.rptIBT();
                printIBT.bsAgeing.DataSource = _custAgeing;
                printIBT.bsHeader.DataSource = _header;
                printIBT.bsLines.DataSource = _lines;
                printIBT.bsTerms.DataSource = _terms;
                printIBT.bsReportParameters.DataSource = _repPars;



                // Preview opens a modal dialog and returns only after the user closes it; printing
                // from the preview window bypasses the online check below.
                if (Preview)
                {

                    DevExpress.XtraReports.UI.ReportPrintTool reportPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(printIBT);

                    reportPrintTool.ShowPreviewDialog();


                    reportPrintTool.Dispose();
                }

                else
                {
                    // The status result is compared as text, so only a status whose string form is
                    // exactly "Online" lets printing go ahead; any other state shows the offline
                    // message and nothing is printed.
                    if ((melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online"))
                    {
                        printIBT.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));

                        printIBT.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

            }
            catch (Exception ex)
            {

                // Any exception from loading data, building the report or printing ends the method
                // here with its message shown to the user.
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Same flow as PrintIBT but for the picking list, which binds only header, lines and
        /// report parameters; CustNumber is accepted but not read.
        /// </summary>
        public static void PrintIBTPickingList(string IBTNumber, string CustNumber, bool Preview)
        {
            try
            {
                TransfersIBTHeader _header = new TransfersIBTHeader();
                List<TransfersIBTLine> _lines = new List<TransfersIBTLine>();


                _header = GetIBTHeader(IBTNumber);
                _lines = GetIBTLines(IBTNumber);


                GenPrinting.ReportParameters _repPars = new GenPrinting.ReportParameters();
                _repPars = GenPrinting.GetReportParameters(false);

                
                Reports.rptIBTPickList printIBT = new Reports.rptIBTPickList();
                printIBT.bsHeader.DataSource = _header;
                printIBT.bsLines.DataSource = _lines;
                printIBT.bsReportParameters.DataSource = _repPars;
                

                if (Preview)
                {

                    DevExpress.XtraReports.UI.ReportPrintTool reportPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(printIBT);

                    reportPrintTool.ShowPreviewDialog();


                    reportPrintTool.Dispose();
                }

                else
                {
                    // Same printer gate as the transfer note: the user's A4 printer must report
                    // "Online", otherwise the error box is shown instead of printing.
                    if ((melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online"))
                    {
                        printIBT.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));

                        printIBT.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

            }
            catch (Exception ex)
            {

                // Failures are shown here too, so a picking list that cannot be built or
                // printed does not appear and the user sees why.
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Prepares an e-mail of a transfer note for the customer, attaching both a PDF of the note
        /// and an XML file of its lines for the receiving branch to import.
        /// </summary>
        public static void EMailIBT(string CustNumber, string IBTNumber)
        {
            string Destination = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

            // All output files go to a Temp folder under the executable's directory; if that
            // folder does not exist the StreamWriter below throws and the catch shows the error
            // before any mail form opens.
            Destination += "\\Temp\\";

            try
            {
                TransfersIBTHeader _header = new TransfersIBTHeader();
                List<TransfersIBTLine> _lines = new List<TransfersIBTLine>();
                CustomerStatement.CustAgeing _custAgeing = new CustomerStatement.CustAgeing();

                _header = GetIBTHeader(IBTNumber);
                _lines = GetIBTLines(IBTNumber);
                _custAgeing = CustomerStatement.GetCustAgeing(CustNumber, false, false, DateTime.Now, DateTime.Now);




                GenPrinting.ReportParameters _repPars = new GenPrinting.ReportParameters();
                _repPars = GenPrinting.GetReportParameters(false);

                TermsCond _terms = new TermsCond();
                _terms = GenPrinting.GetTandC("INVOICE");
                
                List<XIBTLine> _xLines = new List<XIBTLine>();
                // The XML lines are built by a separate query, so the exported quantities and
                // costs are derived values, not copies of the printed line fields.
                _xLines = GetSerialisesIBTLines(IBTNumber);

                //serialize the IBT Lines
                XmlSerializer _serializerDS = new XmlSerializer(typeof(List<XIBTLine>));

                // The XML name has no customer part, for example transfer "5" gives "IBT - 5.xml",
                // so a later e-mail of the same transfer overwrites the earlier file.
                using (TextWriter _writerDS = new StreamWriter(Destination + "IBT - " + IBTNumber + ".xml"))
                {
                    _serializerDS.Serialize(_writerDS, _xLines);
                }
                
                
                
                Reports.rptIBT printIBT = new Reports.rptIBT();
                printIBT.bsAgeing.DataSource = _custAgeing;
                printIBT.bsHeader.DataSource = _header;
                printIBT.bsLines.DataSource = _lines;
                printIBT.bsTerms.DataSource = _terms;
                printIBT.bsReportParameters.DataSource = _repPars;

                // The PDF name joins the trimmed customer number and the transfer number: customer
                // "C100 " and transfer "5" give "IBTC100 - 5.pdf", the same path later set as
                // attachment and PDFFile.
                printIBT.ExportToPdf(Destination + "IBT" + CustNumber.Trim() + " - " + IBTNumber + ".pdf");

                // The report is disposed only after the PDF is written to disk; the mail form
                // works with the file path, not the report.
                printIBT.Dispose();

                MelvinixCore.ISendMailForm _sendMailForm = MelvinixCore.AppNavigation.CreateSendMail();

                _sendMailForm.MTypeNumber = CustNumber.Trim();
                _sendMailForm.IsNew = true;
                // The PDF is set as the main attachment and the XML is added to the extra
                // attachment list, so both reach the recipient.
                _sendMailForm.MailAttachment = Destination + "IBT" + CustNumber.Trim() + " - " + IBTNumber + ".pdf";
                _sendMailForm.x_arAttachments.Add(Destination + "IBT - " + IBTNumber + ".xml");
                _sendMailForm.MType = MelvinixCore.Classes.eNums.MailType.Customer;
                // The subject prefixes "C" to the customer number: customer "C100" and transfer
                // "5" give "CC100/IBT/5".
                _sendMailForm.iSubject = "C" + CustNumber.Trim() + "/IBT/" + IBTNumber.Trim();
                _sendMailForm.PDFFile = Destination + "IBT" + CustNumber.Trim() + " - " + IBTNumber + ".pdf";
                // Show opens the form modelessly and this method returns at once, so unlike
                // EMailTR it cannot learn whether the mail was sent.
                _sendMailForm.Show();
            }
            catch (Exception ex)
            {

                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds the same transfer note report as PrintIBT and hands it to the caller, who owns it
        /// and must dispose it.
        /// </summary>
        public static Reports.rptIBT CreateIBTReport(string CustNumber, string IBTNumber)
        {
            Reports.rptIBT printIBT = new Reports.rptIBT();

            // If loading any data fails, the catch leaves the report with whatever binding sources
            // were already set and still returns it, so the caller never receives null.
            try
            {
                TransfersIBTHeader _header = new TransfersIBTHeader();
                List<TransfersIBTLine> _lines = new List<TransfersIBTLine>();
                CustomerStatement.CustAgeing _custAgeing = new CustomerStatement.CustAgeing();

                _header = GetIBTHeader(IBTNumber);
                _lines = GetIBTLines(IBTNumber);
                _custAgeing = CustomerStatement.GetCustAgeing(CustNumber, false, false, DateTime.Now, DateTime.Now);




                GenPrinting.ReportParameters _repPars = new GenPrinting.ReportParameters();
                _repPars = GenPrinting.GetReportParameters(false);

                TermsCond _terms = new TermsCond();
                _terms = GenPrinting.GetTandC("INVOICE");
                
                
                
                printIBT.bsAgeing.DataSource = _custAgeing;
                printIBT.bsHeader.DataSource = _header;
                printIBT.bsLines.DataSource = _lines;
                printIBT.bsTerms.DataSource = _terms;
                printIBT.bsReportParameters.DataSource = _repPars;

            }
            catch (Exception)
            {


            }

            return printIBT;
        }

        /// <summary>
        /// Converts a transfer's lines into import records, looking up each part's inventory row
        /// for barcode, group, type, category and alias details.
        /// </summary>
        public static List<XIBTLine> GetSerialisesIBTLines(string IBTNumber)
        {
            List<XIBTLine> _ibtlines = new List<XIBTLine>();

            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                List<TransfersIBTLine> _lines = new List<TransfersIBTLine>();

                // Unlike GetIBTLines there is no ordering here, so the XML lines come in whatever
                // order the database returns.
                _lines = (from line in db.TransfersIBTLines
                          where line.IBTNumber == IBTNumber
                          select line).ToList();

                foreach (TransfersIBTLine line in _lines)
                {
                    // One inventory query per line, all on the same open context, so a transfer
                    // with many lines makes as many database round trips.
                    Inventory inv = (from x in db.Inventories
                                     where x.PartNumber == line.PartNumber
                                     select x).FirstOrDefault();

                    XIBTLine _xLine = new XIBTLine();


                    // For alias lines the barcode comes from the inventory alias whose Alias
                    // equals the line's AliasItemcode; non-alias lines get the literal "NA", and
                    // an alias with no match gives null.
                    _xLine.AliasBarcode = (line.IsAlias ? inv.InventoryAlias.Where(x => x.Alias == line.AliasItemcode).Select(a => a.AliasBarcode).FirstOrDefault()
                                                       : "NA");

                    // Alias cost follows the same rule: the matching alias's AltCost for alias
                    // lines, 0 for others, and 0 when no alias matches.
                    _xLine.AliasCost = (line.IsAlias ? inv.InventoryAlias.Where(x => x.Alias == line.AliasItemcode).Select(a => a.AltCost).FirstOrDefault()
                                                      : 0);

                    _xLine.AliasItemcode = line.AliasItemcode;
                    _xLine.Barcode = inv.Barcode;
                    _xLine.Colour = line.Colour;
                    // Cost is a unit cost spread over the total moved quantity: MarkUpTotal 120
                    // with ConsTransQty 2 and OHTransQty 4 gives 120 / 6 = 20; a total of 0 gives 0.
                    _xLine.Cost = (line.ConsTransQty + line.OHTransQty) == 0 ? 0 : line.MarkUpTotal / (line.ConsTransQty + line.OHTransQty);
                    _xLine.Description = line.Description;
                    _xLine.IBTNumber = IBTNumber;
                    _xLine.IsAlias = line.IsAlias;
                    _xLine.ItemCode = line.PartNumber;
                    // Qty is the same sum used as the divisor above, so Qty times Cost gives back
                    // MarkUpTotal.
                    _xLine.Qty = (line.ConsTransQty + line.OHTransQty);
                    _xLine.SerialItem = line.SerialItem;
                    // Copied from the line's SerailNumber field as it is named in the data model.
                    _xLine.SerialNumber = line.SerailNumber;
                    _xLine.Size = line.Size;
                    _xLine.InvGroup = inv.InventoryGroup;
                    _xLine.InvType = inv.InventoryType;
                    // The category is exported under the name InvBrand, so the importing side
                    // reads the category from that element.
                    _xLine.InvBrand = inv.InventoryCategory;
                    _xLine.InvWH = line.Warehouse;

                    _ibtlines.Add(_xLine);

                }
            }

            return _ibtlines;
        }

        /// <summary>
        /// Finds a transfer request by number and requesting branch; both branch codes are trimmed
        /// before comparing, so padded values such as "B01  " still match "B01".
        /// </summary>
        public static TransferRequestHeader GetTransferRequestHeader(string TRNumber, string RequestingBranchCode)
        {
            TransferRequestHeader transferRequestHeader = new TransferRequestHeader();

            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                // The header is matched on FromBranchCode while the lines below are matched on
                // BranchCode, so both columns must hold the requesting branch for a request to
                // load completely.
                transferRequestHeader = (from x in db.TransferRequestHeaders
                                         where x.TRNumber == TRNumber &&
                                         x.FromBranchCode.Trim() == RequestingBranchCode.Trim()
                                         select x).FirstOrDefault();
            }

            return transferRequestHeader;
        }

        /// <summary>
        /// Returns the request's lines for that branch in ID order, or an empty list when nothing
        /// matches.
        /// </summary>
        public static List<TransferRequestLine> GetTransferRequestLines(string TRNumber, string RequestingBranchCode)
        {
            List<TransferRequestLine> transferRequestLines = new List<TransferRequestLine>();

            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                transferRequestLines = (from line in db.TransferRequestLines
                          where line.TRNumber == TRNumber &&
                          line.BranchCode.Trim() == RequestingBranchCode.Trim()
                          orderby line.ID
                          select line).ToList();
            }


            return transferRequestLines;
        }

        /// <summary>
        /// Prints or previews a transfer request using the same preview and printer-online rules as
        /// PrintIBT; SupplierNumber is accepted but not read.
        /// </summary>
        public static void PrintTR(string TRNumber, string SupplierNumber, string RequestingBranchCode, bool Preview)
        {
            try
            {
                TransferRequestHeader _header = new TransferRequestHeader();
                List<TransferRequestLine> _lines = new List<TransferRequestLine>();



                _header = GetTransferRequestHeader(TRNumber, RequestingBranchCode);
                _lines = GetTransferRequestLines(TRNumber, RequestingBranchCode);

                GenPrinting.ReportParameters _repPars = new GenPrinting.ReportParameters();
                _repPars = GenPrinting.GetReportParameters(false);


                // The request report binds only header, lines and report parameters, with no
                // ageing or terms.
                Reports.rptIBTransferRequest printRequest = new Reports.rptIBTransferRequest();
                printRequest.bsHeader.DataSource = _header;
                printRequest.bsLines.DataSource = _lines;
                printRequest.bsReportParameters.DataSource = _repPars;


                if (Preview)
                {

                    DevExpress.XtraReports.UI.ReportPrintTool reportPrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(printRequest);

                    reportPrintTool.ShowPreviewDialog();


                    reportPrintTool.Dispose();
                }

                else
                {
                    if ((melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online"))
                    {
                        printRequest.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));

                        printRequest.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

            }
            catch (Exception ex)
            {

                // As in the other print methods, any failure ends the method with its message
                // shown to the user.
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Exports a transfer request to PDF and opens a supplier mail form modally, returning true
        /// only when the form reports the mail as sent.
        /// </summary>
        public static bool EMailTR(string TRNumber, string SupplierNumber, string RequestingBranchCode)
        {
            // Starts false so that any failure before the form closes, including a missing header,
            // returns false.
            bool MailSent = false;
            string Destination = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

            Destination += "\\Temp\\";

            try
            {
                TransferRequestHeader _header = new TransferRequestHeader();
                List<TransferRequestLine> _lines = new List<TransferRequestLine>();

                _header = GetTransferRequestHeader(TRNumber, RequestingBranchCode);
                _lines = GetTransferRequestLines(TRNumber, RequestingBranchCode);

                GenPrinting.ReportParameters _repPars = new GenPrinting.ReportParameters();
                _repPars = GenPrinting.GetReportParameters(false);

                Reports.rptIBTransferRequest printRequest = new Reports.rptIBTransferRequest();
                printRequest.bsHeader.DataSource = _header;
                printRequest.bsLines.DataSource = _lines;
                printRequest.bsReportParameters.DataSource = _repPars;

                // The supplier number in the file name comes from the loaded header, not from the
                // parameter; a null header throws here and the method returns false.
                printRequest.ExportToPdf(Destination + "TR" + _header.SupplierNumber.Trim() + " - " + TRNumber + ".pdf");

                printRequest.Dispose();

                MelvinixCore.ISendMailForm sendMailForm = MelvinixCore.AppNavigation.CreateSendMail();

                sendMailForm.MTypeNumber = _header.SupplierNumber.Trim();
                sendMailForm.IsNew = true;
                // The PDF named here is the only attachment; unlike transfer notes, no XML file is
                // produced for requests.
                sendMailForm.MailAttachment = Destination + "TR" + _header.SupplierNumber.Trim() + " - " + TRNumber + ".pdf";
                sendMailForm.MType = MelvinixCore.Classes.eNums.MailType.Supplier;
                // The subject prefixes "S" to the supplier number: supplier "S20" and request "7"
                // give "SS20/TR/7".
                sendMailForm.iSubject = "S" + _header.SupplierNumber.Trim() + "/TR/" + TRNumber.Trim();
                sendMailForm.PDFFile = Destination + "TR" + _header.SupplierNumber.Trim() + " - " + TRNumber + ".pdf";
                // ShowDialog blocks until the user closes the form, which is what makes
                // MailSuccess meaningful on the next line.
                sendMailForm.ShowDialog();

                MailSent = sendMailForm.MailSuccess;

            }
            catch (Exception)
            {

                
            }

            return MailSent;
        }
        
        /// <summary>
        /// The import record written to XML for the receiving branch; each public property becomes
        /// an element of the same name, so renaming one changes the file format that branch reads.
        /// </summary>
        [Serializable()]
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
            public double Qty { get; set; }
            public double Cost { get; set; }
            public bool IsAlias { get; set; }
            public string Colour { get; set; }
            public string Size { get; set; }
            public string AliasItemcode { get; set; }
            public string AliasBarcode { get; set; }
            public double AliasCost { get; set; }
            public bool SerialItem { get; set; }
            public string SerialNumber { get; set; }


            /// <summary>
            /// XmlSerializer needs this public parameterless constructor to build instances when
            /// the file is read back.
            /// </summary>
            public XIBTLine()
            {
            }
        }
    }
}
