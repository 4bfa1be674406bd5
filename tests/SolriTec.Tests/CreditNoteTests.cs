/*
 * Checks CustomerCreditNotes previews, prints and e-mails for credit notes and credit exchanges,
 * against rows seeded in the constructor. Alias lines are expanded differently here. A credit note
 * appends only the size, while credit exchange lines append colour and size. Unknown numbers, and
 * a note with no address-set choice, end in an error window whose text starts with "Error" and a
 * new line.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelvinixCore;
using SolriTec.Classes;
using Xunit;

namespace SolriTec.Tests
{
    public class CreditNoteTests
    {
        readonly TestDatabase Db = new TestDatabase();

        public CreditNoteTests()
        {
            // Terms stored under DocName CREDIT are printed on credit notes.
            Db.Execute("INSERT INTO TermsCond (DocName, TermsConditions) VALUES ('CREDIT', 'No cash refunds')");
            // UseAddr2 set to 1 makes CN1 print with the second address set, "Second Trading".
            Db.Execute("INSERT INTO CreditNoteHeader (CreditNoteNumber, CustomerNumber, UseAddr2) VALUES ('CN1', 'C001', 1)");
            // UseAddr2 is NULL for CN2, which the preview reports as an error rather than falling
            // back to the main set.
            Db.Execute("INSERT INTO CreditNoteHeader (CreditNoteNumber, CustomerNumber, UseAddr2) VALUES ('CN2', 'C001', NULL)");
            Db.Execute("INSERT INTO CreditNoteLine (CNLineID, CreditNoteNumber, Description, IsAlias, Size) VALUES (5, 'CN1', 'Shirt', 1, 'M')");
            // CNLineID 2 is inserted after 5, so Belt preceding "Shirt - M" proves the lines are
            // ordered by CNLineID. Belt is not an alias and gets no suffix.
            Db.Execute("INSERT INTO CreditNoteLine (CNLineID, CreditNoteNumber, Description, IsAlias, Size) VALUES (2, 'CN1', 'Belt', 0, 'L')");
            Db.Execute("INSERT INTO CreditExchangeHeader (CreditExchangeNumber, CustomerNumber) VALUES ('CE1', 'C001')");
            // The alias credit line becomes "Shirt - Blue - M". The Hat line on the next row
            // belongs to CE2 and must stay out of CE1.
            Db.Execute("INSERT INTO CreditExchangeCreditLine (CreditExchangeNumber, Description, IsAlias, Colour, Size) VALUES ('CE1', 'Shirt', 1, 'Blue', 'M')");
            Db.Execute("INSERT INTO CreditExchangeCreditLine (CreditExchangeNumber, Description, IsAlias) VALUES ('CE2', 'Hat', 0)");
            Db.Execute("INSERT INTO CreditExchangeInvoiceLine (CreditExchangeNumber, Description, IsAlias, Colour, Size) VALUES ('CE1', 'Shirt', 1, 'Green', 'L')");
            // The exchange's invoice lines expand the same way: "Shirt - Green - L", while
            // non-alias Socks stays as it is.
            Db.Execute("INSERT INTO CreditExchangeInvoiceLine (CreditExchangeNumber, Description, IsAlias, Colour, Size) VALUES ('CE1', 'Socks', 0, 'Black', 'S')");
        }

        [Fact]
        public void PreviewTakesTheAddressSetFromTheNoteAndAppendsTheSizeToAliases()
        {
            string Shown = Windows.CloseModals(() => CustomerCreditNotes.PrintCreditNote("CN1", "C001", true)).Single();

            Assert.Contains("CREDIT NOTE", Shown);
            Assert.Contains("Second Trading", Shown);
            Assert.True(Shown.IndexOf("Belt") < Shown.IndexOf("Shirt - M"));
            Assert.DoesNotContain("Belt - ", Shown);
            Assert.Contains("No cash refunds", Shown);
        }

        [Fact]
        public void ANoteWithoutAnAddressSetOrAnUnknownNumberShowsTheError()
        {
            Assert.StartsWith("Error\n", Windows.CloseModals(() => CustomerCreditNotes.PrintCreditNote("CN2", "C001", true)).Single());
            Assert.StartsWith("Error\n", Windows.CloseModals(() => CustomerCreditNotes.PrintCreditExchange("CE9", true)).Single());
            // E-mailing unknown note CN9 also ends in an error window.
            Assert.StartsWith("Error\n", Windows.CloseModals(() => CustomerCreditNotes.EMailCreditNote("C001", "CN9")).Single());
        }

        [Fact]
        public void EMailWritesThePdfAndOpensTheMailFormWithIt()
        {
            // The PDF name is "CreditNote", the trimmed customer number, " - " and the note
            // number.
            string Pdf = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Temp", "CreditNoteC001 - CN1.pdf");
            File.Delete(Pdf);

            CustomerCreditNotes.EMailCreditNote(" C001 ", "CN1");

            frmSendMailC Mail = Windows.TakeOpen<frmSendMailC>();
            Assert.Equal(MelvinixCore.Classes.eNums.MailType.Customer, Mail.MType);
            Assert.Equal("C001", Mail.MTypeNumber);
            // The subject is "C", the trimmed customer number, "/CREDITNOTE/" and the note number.
            Assert.Equal("CC001/CREDITNOTE/CN1", Mail.iSubject);
            Assert.Equal(Pdf, Mail.MailAttachment.Replace('\\', '/'));
            Assert.Equal(Pdf, Mail.PDFFile.Replace('\\', '/'));
            Assert.Contains("Shirt - M", Windows.PdfText(Pdf));
        }

        [Fact]
        public void CreditExchangeCarriesItsOwnCreditAndInvoiceLinesWithAliasesExpanded()
        {
            MelvinixDataLib.CreditExchangeHeader Exchange = CustomerCreditNotes.GetCreditExchangeHeader("CE1");

            Assert.Equal(new[] { "Shirt - Blue - M" }, Exchange.CreditExchangeCreditLines.Select(l => l.Description));
            Assert.Equal(new[] { "Shirt - Green - L", "Socks" }, Exchange.CreditExchangeInvoiceLines.Select(l => l.Description));
            // Unlike the back-order and invoice header readers, an unknown exchange number throws
            // NullReferenceException here instead of giving null. PrintCreditExchange turns that
            // into the error window checked above.
            Assert.Throws<NullReferenceException>(() => CustomerCreditNotes.GetCreditExchangeHeader("CE9"));
        }

        [Fact]
        public void CreditExchangePreviewShowsBothSetsOfLines()
        {
            string Shown = Windows.CloseModals(() => CustomerCreditNotes.PrintCreditExchange("CE1", true)).Single();

            Assert.Contains("CREDIT EXCHANGE", Shown);
            // Credit lines are shown before the exchange's invoice lines.
            Assert.True(Shown.IndexOf("Shirt - Blue - M") < Shown.IndexOf("Shirt - Green - L"));
            Assert.DoesNotContain("Hat", Shown);
        }

        [Fact]
        public void PrintOnAPrinterThatIsNotInstalledShowsOfflineAndPrintsNothing()
        {
            Db.Execute("UPDATE Users SET A4Printer = 'NoSuchPrinter'");
            string[] Before = Windows.Printed();

            Assert.Contains("Printer Offline", Windows.CloseModals(() => CustomerCreditNotes.PrintCreditNote("CN1", "C001", false)).Single());
            Assert.Contains("Printer Offline", Windows.CloseModals(() => CustomerCreditNotes.PrintCreditExchange("CE1", false)).Single());

            // Neither offline call adds anything to the printed output.
            Assert.Equal(Before, Windows.Printed());
        }
    }
}
