/*
 * Checks clsCustConsignments.GetConsStock and PrintCustConsignment against per-customer
 * CustConsignment rows seeded in the constructor. Each part's quantities come from summing
 * TransQty by DocType. The expected values are traced from those sums and from the unit price of
 * the first receipt met.
 */
using System.Linq;
using Xunit;

namespace SolriTec.Tests
{
    public class ConsignmentStockTests
    {
        readonly TestDatabase Db = new TestDatabase();

        public ConsignmentStockTests()
        {
            Db.Execute("INSERT INTO Customer (CustomerNumber, CustomerName) VALUES ('C001', 'Acme')");
            Db.Execute("INSERT INTO Inventory (PartNumber, Description) VALUES ('P1', 'Shirt')");
            Db.Execute("INSERT INTO Inventory (PartNumber, Description) VALUES ('P2', 'Cap')");
            // The six values are bound positionally to @p0 to @p5.
            string Insert = "INSERT INTO CustConsignment (CustomerNumber, DocType, PartNumber, AliasItemcode, TransQty, TransTotal) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)";
            Db.Execute(Insert, "C001", "CONSINVOICE", "P1", "", 6, 150);
            Db.Execute(Insert, "C001", "USAGEINVOICE", "P1", "", 3, 90);
            Db.Execute(Insert, "C001", "CONSIBT", "P1", "", 4, 100);
            Db.Execute(Insert, "C001", "CREDIT", "P1", "", 1, 30);
            Db.Execute(Insert, "C001", "CONSIBTCANCEL", "P1", "", 1, 30);
            Db.Execute(Insert, "C001", "CONSIBT", "P2", "P2-RED", 5, 50);
            // A row for C002 that must never be counted in C001's stock.
            Db.Execute(Insert, "C002", "CONSINVOICE", "P1", "", 99, 99);
        }

        [Fact]
        public void OnHandIsReceivedLessInvoicedLessCreditedAtTheCostFirstMet()
        {
            var Stock = clsCustConsignments.GetConsStock("C001");

            Assert.Equal(new[] { "P1", "P2" }, Stock.Select(s => s.PartNumber));
            clsCustConsignments.ConsLines Shirt = Stock[0];
            Assert.Equal("Shirt", Shirt.Description);
            // Received is 10, from CONSINVOICE 6 plus CONSIBT 4.
            Assert.Equal(10, Shirt.QtyReceived);
            // Invoiced is 3, the USAGEINVOICE row.
            Assert.Equal(3, Shirt.QtyInvoiced);
            // Credited is 2, from CREDIT 1 plus CONSIBTCANCEL 1.
            Assert.Equal(2, Shirt.QtyCredit);
            // On hand is 10 - 3 - 2 = 5.
            Assert.Equal(5, Shirt.QtyOH);
            // Cost is 150 / 6 = 25, from the CONSINVOICE row, which is the first receipt for P1.
            Assert.Equal(25, Shirt.Cost);
            // TotalCost is on hand times cost, 5 × 25 = 125.
            Assert.Equal(125, Shirt.TotalCost);
            Assert.Equal("P2-RED", Stock[1].AliasItemcode);
            // P2 has a single CONSIBT row of 5 for 50. That gives a cost of 10 and a TotalCost of
            // 5 × 10 = 50, and the row's alias is carried through.
            Assert.Equal(50, Stock[1].TotalCost);
        }

        [Fact]
        public void CostIsTheFirstReceiptsPriceWhenAUsageOrAnEmptyGroupComesFirst()
        {
            string Insert = "INSERT INTO CustConsignment (CustomerNumber, DocType, PartNumber, AliasItemcode, TransQty, TransTotal) VALUES ('C003', @p0, @p1, '', @p2, @p3)";
            // For P1 the usage row comes first at 60 / 2 = 30. The expected cost of 20 is instead
            // the next receipt's 100 / 5, so usage rows are not used as the price.
            Db.Execute(Insert, "USAGEINVOICE", "P1", 2, 60);
            Db.Execute(Insert, "CONSINVOICE", "P1", 5, 100);
            Db.Execute(Insert, "CONSINVOICE", "P2", 2, 40);
            Db.Execute(Insert, "CONSINVOICE", "P2", -2, -40);
            // For P2, receipts of 2 and -2 cancel out before the receipt of 4. Received is
            // therefore 4, and TotalCost is 4 × 20 = 80.
            Db.Execute(Insert, "CONSIBT", "P2", 4, 80);

            var Stock = clsCustConsignments.GetConsStock("C003");

            Assert.Equal(new[] { 20.0, 20 }, Stock.Select(s => s.Cost));
            // For P1, on hand is 5 - 2 = 3, so its TotalCost is 3 × 20 = 60.
            Assert.Equal(new[] { 60.0, 80 }, Stock.Select(s => s.TotalCost));
        }

        [Fact]
        public void PreviewWhenTheDatabaseCannotBeReachedShowsTheError()
        {
            System.IO.File.Delete(Db.FilePath);

            string Shown = Windows.CloseModals(() => clsCustConsignments.PrintCustConsignment("C001")).Single();

            Assert.StartsWith("Error", Shown);
        }

        [Fact]
        public void PreviewShowsTheCustomerAndItsStock()
        {
            string Shown = Windows.CloseModals(() => clsCustConsignments.PrintCustConsignment("C001")).Single();

            Assert.Contains("CONSIGNMENT STOCK", Shown);
            Assert.Contains("Acme", Shown);
            // The stock line reads part, alias (empty here, hence the double space), description,
            // received, invoiced, credited, on hand, cost and total, joined by " | ".
            Assert.Contains("P1 |  | Shirt | 10 | 3 | 2 | 5 | 25 | 125", Shown);
        }
    }
}
