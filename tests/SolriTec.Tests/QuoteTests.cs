/*
 * Exercises clsCustomerQuotes on quote Q1. The tests check the title taken from the
 * QuotationString parameter, line order and alias descriptions, which company address set a
 * preview shows, and the mail form's fields and PDF. Errors and offline printers are read from the
 * texts Windows.CloseModals returns.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelvinixCore;
using SolriTec.Classes;
using Xunit;

namespace SolriTec.Tests
{
    public class QuoteTests
    {
        readonly TestDatabase Db = new TestDatabase();

        public QuoteTests()
        {
            Db.Execute("UPDATE Parameters SET QuotationString = 'Quotation'");
            Db.Execute("INSERT INTO TermsCond (DocName, TermsConditions) VALUES ('QUOTE', 'Valid for 30 days')");
            // The customer number is padded; the mail test expects it trimmed to C001.
            Db.Execute("INSERT INTO QuoteHeader (QuoteNumber, CustomerNumber) VALUES ('Q1', ' C001 ')");
            // ID 7 is inserted before ID 3 and is not an alias.
            Db.Execute("INSERT INTO QuoteLine (ID, QuoteNumber, Description, IsAlias, Colour, Size) VALUES (7, 'Q1', 'Trousers', 0, 'Grey', 'L')");
            Db.Execute("INSERT INTO QuoteLine (ID, QuoteNumber, Description, IsAlias, Colour, Size) VALUES (3, 'Q1', 'Cap', 1, 'Red', 'S')");
        }

        [Fact]
        public void PreviewIsTitledByTheQuotationStringWithAliasesAndTheChosenAddressSet()
        {
            // With these arguments the preview shows the Second Trading details instead of Main
            // Trading.
            string Shown = Windows.CloseModals(() => clsCustomerQuotes.PrintQuote("Q1", true, true)).Single();

            // The stored 'Quotation' is upper-cased in the title.
            Assert.Contains("Title: QUOTATION", Shown);
            Assert.Contains("Second Trading", Shown);
            Assert.DoesNotContain("Main Trading", Shown);
            // Cap (ID 3) precedes Trousers (ID 7). Only the alias gets colour and size appended,
            // so no "Trousers - " text appears.
            Assert.True(Shown.IndexOf("Cap - Red - S") < Shown.IndexOf("Trousers"));
            Assert.DoesNotContain("Trousers - ", Shown);
            Assert.Contains("Valid for 30 days", Shown);
        }

        [Fact]
        public void PrintOnAPrinterThatIsNotInstalledShowsOfflineAndPrintsNothing()
        {
            Db.Execute("UPDATE Users SET A4Printer = 'NoSuchPrinter'");
            string[] Before = Windows.Printed();

            Assert.Contains("Printer Offline", Windows.CloseModals(() => clsCustomerQuotes.PrintQuote("Q1", false, false)).Single());

            Assert.Equal(Before, Windows.Printed());
        }

        [Fact]
        public void AnUnknownQuoteOrAnUnsetQuotationStringShowsTheError()
        {
            Assert.StartsWith("Error\n", Windows.CloseModals(() => clsCustomerQuotes.EMailQuote(false, "Q9")).Single());
            // With QuotationString NULL, even the valid quote Q1 ends in an Error box.
            Db.Execute("UPDATE Parameters SET QuotationString = NULL");
            Assert.StartsWith("Error\n", Windows.CloseModals(() => clsCustomerQuotes.PrintQuote("Q1", false, true)).Single());
        }

        [Fact]
        public void EMailWritesThePdfAndOpensTheMailFormWithIt()
        {
            string Pdf = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Temp", "QuotationC001 - Q1.pdf");
            File.Delete(Pdf);

            clsCustomerQuotes.EMailQuote(false, "Q1");

            frmSendMailC Mail = Windows.TakeOpen<frmSendMailC>();
            Assert.Equal(MelvinixCore.Classes.eNums.MailType.Customer, Mail.MType);
            Assert.Equal("C001", Mail.MTypeNumber);
            // The subject uses the upper-cased string, while the PDF name uses it as stored.
            Assert.Equal("CC001/QUOTATION/Q1", Mail.iSubject);
            Assert.Equal(Pdf, Mail.MailAttachment.Replace('\\', '/'));
            Assert.Equal(Pdf, Mail.PDFFile.Replace('\\', '/'));
            Assert.Contains("Main Trading", Windows.PdfText(Pdf));
        }
    }
}
