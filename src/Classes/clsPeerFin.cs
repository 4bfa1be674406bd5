/*
 * Renders the PeerFin loan quote report from a quote response, the shared report parameters and
 * the "PFQUOTE" terms, then prints, previews or emails it. Each action has two overloads. One
 * takes a customer number and loads the customer block through GenPrinting.GetReportCustomer. The
 * other fills that block by hand from the person and physical address in a repayment request. All
 * four methods repeat the same binding steps, so a change to the report's data sources must be
 * made in each. Emailing exports to the Temp folder beside the executable and opens the mail form
 * modelessly; any exception shows a message box.
 */
using System;
using System.Data.Linq;
using System.Windows.Forms;
using melvinix;
using SolriTec.Reports;
using DevExpress.XtraReports.UI;
using MelvinixCore;
using MelvinixCore.Classes;
using MelvinixPeerFinLoans;

namespace SolriTec.Classes
{
    public static class clsPeerFin
    {
        /// <summary>
        /// Customer details come from the stored record for CustNumber, and QR is bound unchanged
        /// as the quote data.
        /// </summary>
        public static void PrintPeerFinQuote(string CustNumber, Boolean Preview, clsCalculateLoanRepayment.QuoteResponse QR)
        {
            try
            {
                GenPrinting.ReportParameters rptParam = new GenPrinting.ReportParameters();
                // No alternate-address flag is taken here; every PeerFin method passes false.
                rptParam = GenPrinting.GetReportParameters(false);


                GenPrinting.ReportCustomer RC = new GenPrinting.ReportCustomer();
                RC = GenPrinting.GetReportCustomer(CustNumber);

                TermsCond rptTerms = new TermsCond();
                // Terms are looked up by the key "PFQUOTE", the same key used by all four methods
                // here.
                rptTerms = GenPrinting.GetTandC("PFQUOTE");

                rptPeerFinQuote rpt = new rptPeerFinQuote();
                rpt.bsTerms.DataSource = rptTerms;
                rpt.bsCustomer.DataSource = RC;
                rpt.bsReportParameters.DataSource = rptParam;
                rpt.bsQResp.DataSource = QR ;

                // The first else belongs to the "Online" check on the A4 printer and the second to
                // !Preview, so Preview true only ever previews and never prints.
                if (!Preview)
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        rpt.Print(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        rpt.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                    }
                else
                {
                    if (Preview == true)
                    {
                        ReportPrintTool printtool = new ReportPrintTool(rpt);
                        printtool.ShowPreviewDialog();
                        printtool.Dispose();
                    }
                }

            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This overload serves callers that hold only a repayment request. It fills the customer
        /// block from the request instead of the database and otherwise matches the other overload.
        /// </summary>
        public static void PrintPeerFinQuote(MelvinixPeerFinLoans.PeerFin.CalucateLoanRepaymentRequest CLR, Boolean Preview, clsCalculateLoanRepayment.QuoteResponse QR)
        {
            try
            {
                GenPrinting.ReportParameters rptParam = new GenPrinting.ReportParameters();
                rptParam = GenPrinting.GetReportParameters(false);


                GenPrinting.ReportCustomer RC = new GenPrinting.ReportCustomer();
                // Address lines map as Addressline1, Addressline2, then Town, with PostalCode as
                // the address code. A null PhysicalAddress or Person throws here and is reported
                // by the catch.
                RC.Address1 = CLR.PhysicalAddress.Addressline1;
                RC.Address2 = CLR.PhysicalAddress.Addressline2;
                RC.Address3 = CLR.PhysicalAddress.Town;
                RC.AddressCode = CLR.PhysicalAddress.PostalCode;
                // The name is FullName, a space, then LastName, so "A" and "B" give "A B". Initial
                // is set to an empty string.
                RC.CustomerName = CLR.Person.FullName + " " + CLR.Person.LastName;
                RC.Title = CLR.Person.Title;
                RC.Initial = "";
                RC.EMail = CLR.Person.Email;

                TermsCond rptTerms = new TermsCond();
                rptTerms = GenPrinting.GetTandC("PFQUOTE");

                // From here on, report setup matches the customer-number overload.
                rptPeerFinQuote rpt = new rptPeerFinQuote();
                rpt.bsTerms.DataSource = rptTerms;
                rpt.bsCustomer.DataSource = RC;
                rpt.bsReportParameters.DataSource = rptParam;
                rpt.bsQResp.DataSource = QR;

                if (!Preview)
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        rpt.Print(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        rpt.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                    }
                else
                {
                    if (Preview == true)
                    {
                        ReportPrintTool printtool = new ReportPrintTool(rpt);
                        printtool.ShowPreviewDialog();
                        printtool.Dispose();
                    }
                }

            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Works from a stored customer, so the mail is filed as a Customer mail against the
        /// trimmed customer number.
        /// </summary>
        public static void EMailPeerFinQuote(string CustNumber, clsCalculateLoanRepayment.QuoteResponse QR)
        {
            // This path is built outside the try, so a failure resolving the executable path is
            // not caught below.
            string retPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            retPath += @"\Temp\";
            try
            {
                GenPrinting.ReportParameters rptParam = new GenPrinting.ReportParameters();
                rptParam = GenPrinting.GetReportParameters(false);


                GenPrinting.ReportCustomer RC = new GenPrinting.ReportCustomer();
                RC = GenPrinting.GetReportCustomer(CustNumber);

                TermsCond rptTerms = new TermsCond();
                rptTerms = GenPrinting.GetTandC("PFQUOTE");

                rptPeerFinQuote rpt = new rptPeerFinQuote();
                rpt.bsTerms.DataSource = rptTerms;
                rpt.bsCustomer.DataSource = RC;
                rpt.bsReportParameters.DataSource = rptParam;
                rpt.bsQResp.DataSource = QR;

                // There is no space before the customer number: "1001 " gives "PeerFin
                // Quotation1001.pdf". The same path is repeated for the attachment and PDFFile.
                rpt.ExportToPdf(retPath + "PeerFin Quotation" + CustNumber.Trim() + ".pdf");
                rpt.Dispose();

                MelvinixCore.frmSendMailC frmE = new frmSendMailC();
                frmE.MTypeNumber = CustNumber.Trim();
                frmE.IsNew = true;
                frmE.MailAttachment = retPath + "PeerFin Quotation" + CustNumber.Trim() + ".pdf";
                frmE.MType = eNums.MailType.Customer;
                // For customer 1001 the subject is "C1001/PFQUOTE/", with no quote number after
                // the last slash.
                frmE.iSubject = "C" + CustNumber.Trim() + "/PFQUOTE/";
                frmE.PDFFile = retPath + "PeerFin Quotation" + CustNumber.Trim() + ".pdf";
                frmE.Show();
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This overload has no customer number, so the mail uses the Normal type with MTypeNumber
        /// "0". The recipient comes from the request's email.
        /// </summary>
        public static void EMailPeerFinQuote(MelvinixPeerFinLoans.PeerFin.CalucateLoanRepaymentRequest CLR, clsCalculateLoanRepayment.QuoteResponse QR)
        {
            string retPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            retPath += @"\Temp\";
            try
            {
                GenPrinting.ReportParameters rptParam = new GenPrinting.ReportParameters();
                rptParam = GenPrinting.GetReportParameters(false);


                GenPrinting.ReportCustomer RC = new GenPrinting.ReportCustomer();
                RC.Address1 = CLR.PhysicalAddress.Addressline1;
                RC.Address2 = CLR.PhysicalAddress.Addressline2;
                RC.Address3 = CLR.PhysicalAddress.Town;
                RC.AddressCode = CLR.PhysicalAddress.PostalCode;
                RC.CustomerName = CLR.Person.FullName + " " + CLR.Person.LastName;
                RC.Title = CLR.Person.Title;
                RC.Initial = "";
                RC.EMail = CLR.Person.Email;

                TermsCond rptTerms = new TermsCond();
                rptTerms = GenPrinting.GetTandC("PFQUOTE");

                rptPeerFinQuote rpt = new rptPeerFinQuote();
                rpt.bsTerms.DataSource = rptTerms;
                rpt.bsCustomer.DataSource = RC;
                rpt.bsReportParameters.DataSource = rptParam;
                rpt.bsQResp.DataSource = QR;

                // Every call writes the same fixed file name, so quotes emailed through this
                // overload share one path in Temp.
                rpt.ExportToPdf(retPath + "PeerFin Quotation Quote.pdf");
                rpt.Dispose();

                MelvinixCore.frmSendMailC frmE = new frmSendMailC();
                frmE.MTypeNumber = "0";
                frmE.IsNew = true;
                // SendTo is the email copied into the customer block above from CLR.Person.Email.
                frmE.SendTo = RC.EMail;
                frmE.MailAttachment = retPath + "PeerFin Quotation Quote.pdf";
                frmE.MType = eNums.MailType.Normal;
                frmE.iSubject = "PeerFin Quotation" ;
                frmE.PDFFile = retPath + "PeerFin Quotation Quote.pdf";
                // The form opens modelessly and the method returns immediately.
                frmE.Show();
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

    }
}
