/*
 * Checks clsGiftCard.PrintGCSlip for gift-card sales. The gift-card data is read through
 * MelvinixGC.GCSettings.ConnectionString, a setting separate from the main database connection. It
 * covers preview, printing, an unreachable gift-card database and an uninstalled printer.
 */
using System.IO;
using System.Linq;
using SolriTec.Classes;
using Xunit;

namespace SolriTec.Tests
{
    public class GiftCardTests
    {
        readonly TestDatabase Db = new TestDatabase();

        public GiftCardTests()
        {
            // Points the gift-card connection at this test's database file. Each test gets a new
            // instance and so sets it again.
            MelvinixGC.GCSettings.ConnectionString = "Data Source=" + Db.FilePath;
            Db.Execute("INSERT INTO GCHeader (GCNumber, CustomerNumber, Total) VALUES ('GC1', 'C001', 150)");
            Db.Execute("INSERT INTO GCLine (GCLineID, GCNumber, CardNumber, Amount) VALUES (4, 'GC1', 'CARD-B', 100)");
            // GCLineID 2 is inserted after 4, so CARD-A preceding CARD-B shows the cards are
            // ordered by line ID.
            Db.Execute("INSERT INTO GCLine (GCLineID, GCNumber, CardNumber, Amount) VALUES (2, 'GC1', 'CARD-A', 50)");
        }

        [Fact]
        public void PreviewShowsTheSaleAndItsCardsWithTheChosenAddressSet()
        {
            // With both flags true, the slip is previewed and carries the second address set.
            string Shown = Windows.CloseModals(() => clsGiftCard.PrintGCSlip("GC1", true, true)).Single();

            Assert.Contains("GIFT CARD", Shown);
            Assert.Contains("Second Trading", Shown);
            Assert.True(Shown.IndexOf("CARD-A") < Shown.IndexOf("CARD-B"));
        }

        [Fact]
        public void PrintGoesToTheUsersReceiptPrinter()
        {
            // The A4 printer is made unusable, yet the slip still prints, because it goes to the
            // receipt printer.
            Db.Execute("UPDATE Users SET A4Printer = 'NoSuchPrinter'");
            string[] Before = Windows.Printed();

            Assert.Empty(Windows.CloseModals(() => clsGiftCard.PrintGCSlip("GC1", false, false)));

            Assert.Contains("CARD-A", Windows.WaitForPrinted(Before));
        }

        [Fact]
        public void AGiftCardDatabaseThatCannotBeReachedShowsTheError()
        {
            // Points the gift-card connection at a folder that does not exist, which must show an
            // error window rather than throw.
            MelvinixGC.GCSettings.ConnectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), "NoSuchFolder", "GiftCards.sdf");

            Assert.StartsWith("Error\n", Windows.CloseModals(() => clsGiftCard.PrintGCSlip("GC1", true, true)).Single());
        }

        [Fact]
        public void PrintOnAPrinterThatIsNotInstalledShowsOfflineAndPrintsNothing()
        {
            // An unknown receipt printer gives "Printer Offline" and adds nothing to the printed
            // output.
            Db.Execute("UPDATE Users SET ReceiptPrinter = 'NoSuchPrinter'");
            string[] Before = Windows.Printed();

            Assert.Contains("Printer Offline", Windows.CloseModals(() => clsGiftCard.PrintGCSlip("GC1", false, false)).Single());

            Assert.Equal(Before, Windows.Printed());
        }
    }
}
