/*
 * Exercises CustomerInvoice's invoice, delivery-note, payment-request and blank-invoice output
 * against a seeded TestDatabase. The tests check which titles and panels a preview shows, which
 * printer a job goes to, which header flags get set and what the mail paths write. Previews and
 * message boxes are read from the texts Windows.CloseModals returns, and printed output is read by
 * comparing against Windows.Printed snapshots. Tests that change Parameters or Users rows do so
 * before the call they check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelvinixCore;
using MelvinixDataLib;
using SolriTec.Classes;
using Xunit;

namespace SolriTec.Tests
{
    public class InvoiceTests
    {
        readonly TestDatabase Db = new TestDatabase();
        readonly string TempFolder = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Temp");

        public InvoiceTests()
        {
            // CashAccountCust names the account that TheCashAccountGetsNoAgeing relies on.
            Db.Execute("UPDATE Parameters SET CashAccountCust = 'CASH', StatementDay = 25");
            // BranchCode B1 is what ties this user to the NumberSequence row below, which starts
            // DN numbering at 100.
            Db.Execute("UPDATE Users SET BranchCode = 'B1'");
            Db.Execute("INSERT INTO Customer (CustomerNumber, CustomerName, Title, EmailAddress, CompanyRegNumber) VALUES ('C001', 'Bob', 'Mr', 'bob@example.com', 'REG77')");
            // Dated 40 days back so the 120 appears as AgeingBal30 on the invoice preview.
            Db.Execute("INSERT INTO Journal (Client, JournalDate, Amount) VALUES ('C001', @p0, 120)", DateTime.Now.AddDays(-40));
            Db.Execute("INSERT INTO InvoiceHeader (InvoiceNumber, CustomerNumber, UseAddr2, PaymentType) VALUES ('INV1', 'C001', 0, 'Account')");
            Db.Execute("INSERT INTO InvoiceLine (InvoiceNumber, Description, IsAlias, Colour, Size, Quantity) VALUES ('INV1', 'Shirt', 1, 'Blue', 'M', 2)");
            Db.Execute("INSERT INTO InvoiceExtra (InvoiceNumber, ExtraInfo) VALUES ('INV1', 'Reg CA 123')");
            Db.Execute("INSERT INTO NumberSequence (DocType, Prefix, BranchCode, Code, NextNumber) VALUES (7, 'DeliveryNote', 'B1', 'DN', 100)");
        }

        /// <summary>
        /// With the third argument true the call previews, which is the only mode these tests read
        /// text from. ByQty picks between the quantity and units layouts, and Single requires
        /// exactly one shown text.
        /// </summary>
        string Preview(string Customer, bool ByQty)
        {
            return Windows.CloseModals(() => CustomerInvoice.PrintInvoice("INV1", Customer, true, false, ByQty)).Single();
        }

        /// <summary>
        /// Reads the header flag named by Column through reflection, so one helper serves both
        /// Printed and DNPrinted. It returns true only when the value equals a boxed true; an
        /// unknown column name or a null value throws instead of returning false.
        /// </summary>
        bool Printed(string Column)
        {
            return CustomerInvoice.GetInvoiceHeader("INV1").GetType().GetProperty(Column).GetValue(CustomerInvoice.GetInvoiceHeader("INV1")).Equals(true);
        }

        [Fact]
        public void LayoutIsInternationalFirstThenByQuantityOrUnits()
        {
            Assert.Contains("Invoice Number:", Preview("C001", true));
            // The units layout omits the "Invoice Number:" label that the quantity layout shows.
            Assert.DoesNotContain("Invoice Number:", Preview("C001", false));
            Db.Execute("UPDATE InvoiceHeader SET IsConsignment = 1");
            Assert.Contains("CONSIGNMENT DOCUMENT", Preview("C001", true));
            // IsConsignment stays 1 here, so the international title takes precedence over the
            // consignment title.
            Db.Execute("UPDATE InvoiceHeader SET IsInternational = 1");
            Assert.Contains("INTERNATIONAL INVOICE", Preview("C001", true));
            // Previewing alone is enough to set the Printed flag.
            Assert.True(Printed("Printed"));
        }

        [Fact]
        public void AgeingVehicleAndBankPanelsFollowTheSettings()
        {
            string Shown = Preview("C001", true);
            Assert.Contains("AgeingBal30: 120", Shown);
            // An IsAlias line is described as Description - Colour - Size.
            Assert.Contains("Shirt - Blue - M", Shown);
            Assert.Contains("CompanyRegistrationNumber: REG77", Shown);
            // ExtraInfo stays hidden while EnableInvoiceExtra is off.
            Assert.DoesNotContain("Reg CA 123", Shown);
            Assert.Contains("Banking Details", Shown);

            Db.Execute("UPDATE Parameters SET EnableInvoiceExtra = 1, InvoiceExtraType = 'Vehicle Info', DisableAgeingOnInvoicePrint = 1");
            // Cash payment removes the Banking Details panel that the Account payment type showed.
            Db.Execute("UPDATE InvoiceHeader SET PaymentType = 'Cash'");
            Shown = Preview("C001", false);
            Assert.Contains("Reg CA 123", Shown);
            Assert.DoesNotContain("AgeingBal", Shown);
            Assert.DoesNotContain("Banking Details", Shown);
        }

        [Fact]
        public void TheCashAccountGetsNoAgeing()
        {
            Db.Execute("UPDATE InvoiceHeader SET CustomerNumber = 'CASH'");
            Db.Execute("UPDATE Journal SET Client = 'CASH'");

            // " cash ", padded and lowercase, still matches CASH, and its ageing is zero even
            // though the journal holds 120 for it.
            Assert.Contains("AgeingBal30: 0", Preview(" cash ", true));
        }

        [Fact]
        public void PrintGoesToTheA4PrinterAndMarksTheInvoicePrinted()
        {
            string[] Before = Windows.Printed();

            Assert.Empty(Windows.CloseModals(() => CustomerInvoice.PrintInvoice("INV1", "C001", false, true, true)));

            // The fourth argument true surfaces on the printout as TransactionClosed: True.
            Assert.Contains("TransactionClosed: True", Windows.WaitForPrinted(Before));
            Assert.True(Printed("Printed"));
        }

        [Fact]
        public void OfflinePrinterLeavesTheInvoiceUnprinted()
        {
            Db.Execute("UPDATE Users SET A4Printer = 'NoSuchPrinter'");

            Assert.Contains("Printer Offline", Windows.CloseModals(() => CustomerInvoice.PrintInvoice("INV1", "C001", false, false, true)).Single());

            // The failed print leaves the flag unchanged.
            Assert.False(Printed("Printed"));
        }

        [Fact]
        public void AMissingInvoiceIsShownWhenPrintedOrMailed()
        {
            Assert.StartsWith("Error", Windows.CloseModals(() => CustomerInvoice.PrintInvoice("INV9", "C001", true, false, true)).Single());
            Assert.StartsWith("Error", Windows.CloseModals(() => CustomerInvoice.EmailClosedInvoice("C001", "INV9", true)).Single());
        }

        [Fact]
        public void UnsavedInvoicePrintsTheCallersLines()
        {
            List<InvoiceLine> Lines = new List<InvoiceLine> { new InvoiceLine { Description = "Hat", IsAlias = true, Colour = "Red", Size = "S" } };

            // The caller's list replaces INV1's stored Shirt line.
            Assert.Contains("Hat - Red - S", Windows.CloseModals(() => CustomerInvoice.PrintA4UnsavedInvoice("INV1", "C001", true, false, Lines)).Single());
        }

        [Fact]
        public void EMailWritesThePdfAndOpensTheMailForm()
        {
            string Pdf = Path.Combine(TempFolder, "InvoiceC001 - INV1.pdf");
            File.Delete(Pdf);

            // The leading space is trimmed in both the subject and MTypeNumber.
            CustomerInvoice.EMailInvoice(" C001", "INV1", true);

            frmSendMailC Mail = Windows.TakeOpen<frmSendMailC>();
            Assert.Equal("CC001/INVOICE/INV1", Mail.iSubject);
            Assert.Equal("C001", Mail.MTypeNumber);
            Assert.Contains("Shirt - Blue - M", Windows.PdfText(Pdf));
            // Mailing also marks the invoice printed.
            Assert.True(Printed("Printed"));
            Assert.Equal(Pdf, CustomerInvoice.CreatePDFInvoice("C001", "INV1", false).Replace('\\', '/'));
            // Here an unknown invoice throws instead of showing an Error box.
            Assert.ThrowsAny<Exception>(() => CustomerInvoice.CreatePDFInvoice("C001", "INV9", false));
        }

        [Fact]
        public void ClosedInvoiceMailsAreBuiltAndRefusedAtTheLicence()
        {
            string Page = Path.Combine(TempFolder, "BGInvoice-INV1.html");
            File.Delete(Page);
            try
            {
                // MyBonusM is static, so the finally block restores it even when an assertion
                // fails and other tests never see it set.
                melvinix.PubClass.MyBonusM = true;
                // With the flag set, no box appears, and the mail path writes an HTML page that
                // greets the customer by Title and name.
                Assert.Empty(Windows.CloseModals(() => CustomerInvoice.EmailClosedInvoice("C001", "INV1", true)));
            }
            finally
            {
                melvinix.PubClass.MyBonusM = false;
            }
            Assert.Contains("Mr Bob", File.ReadAllText(Page));

            // Without the flag, the same call writes the invoice PDF instead.
            CustomerInvoice.EmailClosedInvoice("C001", "INV1", true);

            Assert.True(File.Exists(Path.Combine(TempFolder, "InvoiceC001 - INV1.pdf")));
            string Message = "";
            // A direct send returns false with a licence message, which is the refusal the test's
            // name refers to.
            Assert.False(MelvinixCore.Classes.SendMail.SendSimpleEMail(new EASendMail.SmtpClient(), "a@example.com", "S", "b@example.com", "", new System.Collections.ArrayList(), "Body", ref Message));
            Assert.Contains("licence", Message);
        }

        [Fact]
        public void DeliveryNoteIsNumberedOnceFromTheBranchSequence()
        {
            // The first print takes DN plus NextNumber 100, and sets DNPrinted and DeliveryDate.
            Windows.CloseModals(() => CustomerInvoice.PrintDeliveryNote("INV1", true));
            Assert.Equal("DN100", CustomerInvoice.GetInvoiceHeader("INV1").Reference);
            Assert.True(Printed("DNPrinted"));
            Assert.NotNull(CustomerInvoice.GetInvoiceHeader("INV1").DeliveryDate);

            // A reprint shows the existing reference and does not consume another number.
            string Reprint = Windows.CloseModals(() => CustomerInvoice.PrintDeliveryNote("INV1", true)).Single();

            Assert.Contains("Reference: DN100", Reprint);
            Assert.Equal("DN100", CustomerInvoice.GetInvoiceHeader("INV1").Reference);
            Db.Execute("INSERT INTO InvoiceHeader (InvoiceNumber, UseAddr2) VALUES ('INV2', 0)");
            Windows.CloseModals(() => CustomerInvoice.PrintDeliveryNote("INV2", true));
            // INV2 gets DN101, so the first print advanced the branch sequence by exactly one.
            Assert.Equal("DN101", CustomerInvoice.GetInvoiceHeader("INV2").Reference);
        }

        [Fact]
        public void PaymentRequestPrintsOnTheReceiptPrinter()
        {
            // With the A4 printer missing the request still prints, so it goes to the receipt
            // printer; the reverse setup below shows the offline box.
            Db.Execute("UPDATE Users SET A4Printer = 'NoSuchPrinter'");
            string[] Before = Windows.Printed();

            Assert.Empty(Windows.CloseModals(() => CustomerInvoice.PrintInvoicePaymentRequest("INV1")));

            Assert.Contains("PAYMENT REQUEST", Windows.WaitForPrinted(Before));
            Db.Execute("UPDATE Users SET A4Printer = 'A4PDF', ReceiptPrinter = 'NoSuchPrinter'");
            Assert.Contains("Printer Offline", Windows.CloseModals(() => CustomerInvoice.PrintInvoicePaymentRequest("INV1")).Single());
        }

        [Fact]
        public void BlankInvoiceBindsTheCompanyTermsAndRegistrationNumberWithoutAgeing()
        {
            Db.Execute("INSERT INTO TermsCond (DocName, TermsConditions) VALUES ('INVOICE', 'Pay in 30 days')");

            // DevExpress's ReportPrintTool previews the returned blank report directly.
            string Shown = Windows.CloseModals(() => new DevExpress.XtraReports.UI.ReportPrintTool(CustomerInvoice.CreateBlankInvoiceReport("C001")).ShowPreviewDialog()).Single();

            Assert.Contains("Main Trading", Shown);
            Assert.Contains("Pay in 30 days", Shown);
            Assert.Contains("REG77", Shown);
            Assert.DoesNotContain("AgeingBal", Shown);
        }

        [Fact]
        public void RotateImageTurnsTheRenderedInvoice()
        {
            Reports.rptCustInvoice Report = CustomerInvoice.CreateInvoiceReport("C001", "INV1", new CustomerStatement.CustAgeing(), GenPrinting.GetReportParameters(false), null);
            // CreateDocument renders the pages before rotation, so there is a page to turn.
            Report.CreateDocument();
            string Png = Path.Combine(TempFolder, "Rotated.png");

            CustomerInvoice.RotateImage(Report);

            Report.ExportToImage(Png, new DevExpress.XtraPrinting.ImageExportOptions(System.Drawing.Imaging.ImageFormat.Png) { PageRange = "1" });
            // Loading from bytes in a MemoryStream avoids holding the PNG file open, as
            // Image.FromFile would.
            using (Image Page = Image.FromStream(new MemoryStream(File.ReadAllBytes(Png))))
            {
                Assert.True(Page.Width > Page.Height);
            }
        }
    }
}
