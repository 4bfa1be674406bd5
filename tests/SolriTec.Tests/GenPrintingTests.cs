/*
 * Checks the GenPrinting lookups that other reports use for their headers: company address sets
 * and logos, customer and supplier details, and terms by document name. These run against
 * TestDatabase's own seed values, which include a main and a second address set and a main logo
 * two pixels wide. The last test runs the program's entry point with a class name, a method name
 * and an argument, and reads the result it writes to the console.
 */
using System;
using System.IO;
using SolriTec.Classes;
using Xunit;

namespace SolriTec.Tests
{
    public class GenPrintingTests
    {
        readonly TestDatabase Db = new TestDatabase();

        [Fact]
        public void ReportParametersTakeTheChosenAddressSetWithNullsAsEmpty()
        {
            // false picks the main address set and true the second.
            GenPrinting.ReportParameters Main = GenPrinting.GetReportParameters(false);
            GenPrinting.ReportParameters Second = GenPrinting.GetReportParameters(true);

            Assert.Equal("Main Trading", Main.TradingName);
            Assert.Equal("Main Street", Main.Address1);
            Assert.Equal("Second Trading", Second.TradingName);
            Assert.Equal("", Second.Address1);
            Assert.Equal("", Main.VATNumber);
            // Columns stored as NULL come back as empty strings, never null.
            Assert.Equal("", Main.Address2);
        }

        [Fact]
        public void SecondLogoFallsBackToTheMainOne()
        {
            // With no second logo stored, the second set uses the main logo, which is 2 pixels
            // wide.
            Assert.Equal(2, GenPrinting.GetReportParameters(true).Logo.Width);

            Db.Execute("UPDATE Parameters SET Logo2 = @p0", TestDatabase.Png(5));

            // Once a 5-pixel logo is stored in Logo2, the second set uses it while the main set
            // keeps its own.
            Assert.Equal(5, GenPrinting.GetReportParameters(true).Logo.Width);
            Assert.Equal(2, GenPrinting.GetReportParameters(false).Logo.Width);
        }

        [Fact]
        public void NoLogoStoredGivesTheHeaderWithoutALogo()
        {
            Db.Execute("UPDATE Parameters SET Logo = NULL");

            Assert.Equal("Main Trading", GenPrinting.GetReportParameters(false).TradingName);
            // Without a main logo, the header is still read and both sets give a null Logo.
            Assert.Null(GenPrinting.GetReportParameters(false).Logo);
            Assert.Null(GenPrinting.GetReportParameters(true).Logo);
        }

        [Fact]
        public void CustomerAndSupplierNullsBecomeEmptyAndCurrencyR()
        {
            Db.Execute("INSERT INTO Customer (CustomerNumber, CustomerName, PaymentTerms) VALUES ('C001', 'Acme', 30)");
            Db.Execute("INSERT INTO Customer (CustomerNumber, Currency) VALUES ('C002', 'USD')");
            Db.Execute("INSERT INTO Supplier (SupplierNumber, SupplierName) VALUES ('S001', 'Parts Co')");

            GenPrinting.ReportCustomer Customer = GenPrinting.GetReportCustomer("C001");
            Assert.Equal("Acme", Customer.CustomerName);
            // A NULL currency defaults to "R", while a stored one such as USD is kept.
            Assert.Equal("R", Customer.Currency);
            Assert.Equal("", Customer.Address1);
            Assert.Equal("", Customer.EMail);
            Assert.Equal(30, Customer.PaymentTerms);
            Assert.Equal("USD", GenPrinting.GetReportCustomer("C002").Currency);
            // An unknown customer still gives an object, but one whose Currency is null, so the
            // "R" default is not applied there.
            Assert.Null(GenPrinting.GetReportCustomer("C999").Currency);

            GenPrinting.ReportSupplier Supplier = GenPrinting.GetReportSupplier("S001");
            Assert.Equal("Parts Co", Supplier.SupplierName);
            Assert.Equal("", Supplier.VatNumber);
        }

        [Fact]
        public void TermsAreFoundByDocumentName()
        {
            Db.Execute("INSERT INTO TermsCond (DocName, TermsConditions) VALUES ('QUOTE', 'Valid for 30 days')");

            Assert.Equal("Valid for 30 days", GenPrinting.GetTandC("QUOTE").TermsConditions);
            // A document name with no terms row gives null.
            Assert.Null(GenPrinting.GetTandC("INVOICE"));
        }

        [Fact]
        public void TheStartRunsAJobAndWritesWhatItReturns()
        {
            Db.Execute("INSERT INTO Customer (CustomerNumber, CustomerName) VALUES ('C001', 'Acme')");
            // Console.Out is swapped for a StringWriter so that whatever the entry point writes
            // can be inspected.
            TextWriter SavedOut = System.Console.Out;
            StringWriter Output = new StringWriter();
            System.Console.SetOut(Output);
            try
            {
                // The arguments name a class, a static method on it and that method's argument.
                // The entry point is invoked by reflection with them.
                typeof(GenPrinting).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "GenPrinting", "GetReportCustomer", "C001" } });
            }
            finally
            {
                // Restored in finally so that a throwing job cannot leave the console redirected
                // for later tests.
                System.Console.SetOut(SavedOut);
            }

            Assert.Contains("CustomerName: Acme" + Environment.NewLine, Output.ToString());
            // The result is written as one "Name: value" line per field, with the same defaulted
            // currency as a direct call.
            Assert.Contains("Currency: R" + Environment.NewLine, Output.ToString());
        }
    }
}
