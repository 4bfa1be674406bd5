/*
 * Checks how clsBackorders reads, previews, prints and e-mails back orders, using a TestDatabase
 * seeded in the constructor. xUnit builds a new class instance for each test, so every test gets
 * its own TestDatabase and its own seed rows, and may change or delete them freely. Results are
 * read back through the Windows helper. CloseModals runs a call and returns the strings the
 * asserts treat as shown windows. Printed and WaitForPrinted compare printer output before and
 * after a call. TakeOpen returns the mail form that a call opened.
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
    public class BackOrderTests
    {
        readonly TestDatabase Db = new TestDatabase();

        public BackOrderTests()
        {
            Db.Execute("INSERT INTO Customer (CustomerNumber, CustomerName) VALUES ('C001', 'Acme')");
            // The customer number is stored with spaces on both sides. The header and the preview
            // keep it as stored, while the e-mail file name and subject below use the trimmed
            // "C001".
            Db.Execute("INSERT INTO InventoryBackOrder (BONumber, CustomerNumber) VALUES ('BO1', ' C001 ')");
            // ID 7 is inserted before ID 3, so the ordering check can only pass if lines are
            // sorted by ID rather than by insertion order. This line is not an alias, so its long
            // description must come out unchanged.
            Db.Execute("INSERT INTO InventoryBackOrderLine (ID, BONumber, PartNumber, Description, IsAlias, Colour, Size, Quantity) VALUES (7, 'BO1', 'P2', 'Trousers with zip legs, four pockets and a webbing belt', 0, 'Grey', 'L', 17)");
            // An alias line with Colour and Size. On back orders its description is expanded to
            // "Shirt - Blue - M", that is Description, Colour and Size joined by " - ".
            Db.Execute("INSERT INTO InventoryBackOrderLine (ID, BONumber, PartNumber, Description, IsAlias, Colour, Size, Quantity) VALUES (3, 'BO1', 'P1', 'Shirt', 1, 'Blue', 'M', 2)");
            // A line for BO2, which has no header. It must never show up among BO1's lines, which
            // proves that lines are filtered by BONumber.
            Db.Execute("INSERT INTO InventoryBackOrderLine (ID, BONumber, PartNumber, Description, IsAlias) VALUES (9, 'BO2', 'P3', 'Hat', 0)");
        }

        [Fact]
        public void HeaderAndLinesAreReadByNumberInIdOrder()
        {
            Assert.Equal(" C001 ", clsBackorders.GetBackorderHeader("BO1").CustomerNumber);
            // An unknown number gives a null header rather than an exception.
            Assert.Null(clsBackorders.GetBackorderHeader("BO9"));
            Assert.Equal(new[] { 3, 7 }, clsBackorders.GetBOLines("BO1").Select(l => l.ID));
            // An unknown number gives an empty list, not null.
            Assert.Empty(clsBackorders.GetBOLines("BO9"));
        }

        [Fact]
        public void PreviewShowsCompanyHeaderAndLinesWithAliasesExpanded()
        {
            // Passing true asks for a preview, so exactly one window is expected and its text is
            // inspected.
            string Shown = Windows.CloseModals(() => clsBackorders.PrintBO("BO1", true)).Single();

            Assert.Contains("BACK ORDER", Shown);
            // "Main Trading" is the trading name of the main address set, which
            // GetReportParameters(false) returns in GenPrintingTests.
            Assert.Contains("Main Trading", Shown);
            Assert.Contains(" C001 ", Shown);
            Assert.True(Shown.IndexOf("Shirt - Blue - M") < Shown.IndexOf("Trousers"));
            // The non-alias line is left unexpanded. The seeded Hat line belongs to BO2 and so is
            // absent.
            Assert.DoesNotContain("Trousers - ", Shown);
            Assert.DoesNotContain("Hat", Shown);
        }

        [Fact]
        public void PrintGoesToTheUsersA4Printer()
        {
            string[] Before = Windows.Printed();

            // A successful print shows no window at all.
            Assert.Empty(Windows.CloseModals(() => clsBackorders.PrintBO("BO1", false)));

            string Printed = Windows.WaitForPrinted(Before);
            Assert.Contains("BACK ORDER", Printed);
            Assert.Contains("Shirt - Blue - M", Printed);
            // Every field of a printed line is joined by " | " in column order, with IsAlias
            // written as False. The long description must survive unshortened.
            Assert.Contains("7 | BO1 | P2 | Trousers with zip legs, four pockets and a webbing belt | False | Grey | L | 17", Printed);
        }

        [Fact]
        public void PrintOnAPrinterThatIsNotInstalledShowsOfflineAndPrintsNothing()
        {
            // Points every user's A4 printer at a name that is not installed.
            Db.Execute("UPDATE Users SET A4Printer = 'NoSuchPrinter'");
            string[] Before = Windows.Printed();

            string Shown = Windows.CloseModals(() => clsBackorders.PrintBO("BO1", false)).Single();

            Assert.Contains("Printer Offline", Shown);
            // An unchanged printed list proves the offline path prints nothing.
            Assert.Equal(Before, Windows.Printed());
        }

        [Fact]
        public void PrintWhenTheDatabaseCannotBeReachedShowsTheError()
        {
            // With the database file gone, the print call reports an error window instead of
            // throwing into the test.
            File.Delete(Db.FilePath);

            string Shown = Windows.CloseModals(() => clsBackorders.PrintBO("BO1", false)).Single();

            Assert.StartsWith("Error", Shown);
        }

        [Fact]
        public void EMailOfAnUnknownBackOrderShowsTheErrorAndOpensNoMailForm()
        {
            // BO9 has no header, so e-mailing it ends in an error window and no mail form is
            // opened.
            string Shown = Windows.CloseModals(() => clsBackorders.EMailBO("BO9")).Single();

            Assert.StartsWith("Error", Shown);
            Assert.Empty(Application.OpenForms.OfType<frmSendMailC>());
        }

        [Fact]
        public void EMailWritesThePdfAndOpensTheMailFormWithIt()
        {
            // The PDF goes to the Temp folder beside the executable and is named from the trimmed
            // customer number, then " - ", then the back-order number. The file is deleted first
            // so that the check reads a freshly written PDF.
            string Pdf = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Temp", "C001 - BO1.pdf");
            File.Delete(Pdf);

            clsBackorders.EMailBO("BO1");

            frmSendMailC Mail = Windows.TakeOpen<frmSendMailC>();
            Assert.Equal(MelvinixCore.Classes.eNums.MailType.Customer, Mail.MType);
            Assert.Equal("C001", Mail.MTypeNumber);
            // The subject is "C", the trimmed customer number, "/" and the back-order number.
            Assert.Equal("CC001/BO1", Mail.iSubject);
            Assert.True(Mail.IsNew);
            // Backslashes are turned into slashes so the comparison holds whichever separator the
            // path was built with.
            Assert.Equal(Pdf, Mail.MailAttachment.Replace('\\', '/'));
            Assert.Equal(Pdf, Mail.PDFFile.Replace('\\', '/'));
            Assert.Contains("Shirt - Blue - M", Windows.PdfText(Pdf));
        }
    }
}
