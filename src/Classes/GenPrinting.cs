/*
 * Assembles the data objects that the receipt reports bind to: company and banking details, a
 * customer, a supplier, a decoded logo image and a terms record. Each getter opens its own data
 * context, reads the first matching row, copies the columns it needs into a plain object and
 * disposes the context before returning. Company details and terms come from DataDataContext;
 * customers and suppliers come from MelvinixDataContext. Most text columns are turned from null
 * into empty strings so the reports can print them without null checks. When no row is found,
 * every getter except GetTandC still returns an object, with default property values, rather than
 * null.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MelvinixDataLib;
using DevExpress.XtraReports.UI;
using SolriTec.Reports;
using System.Drawing;

namespace SolriTec.Classes
{
    public static class GenPrinting
    {
        /// <summary>
        /// Flat holder for the company header and banking fields printed on receipts.
        /// GetReportParameters fills it from either the main set of company columns or the second
        /// set.
        /// </summary>
        public class ReportParameters
        {
            public string TradingName { get; set; }
            public string RegisteredName { get; set; }
            public string Address1 { get; set; }
            public string Address2 { get; set; }
            public string Address3 { get; set; }
            public string Address4 { get; set; }
            public string AddressCode { get; set; }
            public string PostalAddress1 { get; set; }
            public string PostalAddress2 { get; set; }
            public string PostalAddress3 { get; set; }
            public string PostalAddress4 { get; set; }
            public string PostalAddressCode { get; set; }
            public string TelWorkCode { get; set; }
            public string TelWorkNumber { get; set; }
            public string TelFaxCode { get; set; }
            public string TelFaxNumber { get; set; }
            public string TelCellNumber { get; set; }
            public string EmailAddress { get; set; }
            public string VATNumber { get; set; }
            public string RegistrationNumber { get; set; }
            public Image Logo { get; set; }
            public string AccountName { get; set; }
            public string BankName { get; set; }
            public string BranchCode { get; set; }
            public string AccountType { get; set; }
            public string AccountHolder { get; set; }
            public string AccountNumber { get; set; }
        }

        /// <summary>
        /// Reads the first ParameterReports row and copies it into a ReportParameters. isAddress2
        /// picks the columns with the 2 suffix instead of the main ones for the address, contact,
        /// name and logo fields. If there is no row, every property stays null. Registration
        /// number, VAT number and all banking fields come from the same columns whichever set is
        /// chosen.
        /// </summary>
        public static ReportParameters GetReportParameters(bool isAddress2)
        {
            ReportParameters RP = new ReportParameters();

            using (DataDataContext QryReportParameters = new DataDataContext())
            {
                //Get the Parameter details and include on the Header as Report Parameters
                var ParameterDetails = QryReportParameters.ParameterReports.Select(P => P).FirstOrDefault();

                // Only the first row is read, so the table acts as a single settings record for
                // the whole company header.
                if (ParameterDetails != null)
                {
                    // Each address line becomes an empty string when its chosen column is null.
                    // There is no fallback to the other set: with isAddress2 true and Address12
                    // null, Address1 becomes "" even if the main Address1 has text.
                    RP.Address1 = isAddress2 ? (ParameterDetails.Address12 == null ? "" : ParameterDetails.Address12) : (ParameterDetails.Address1 == null ? "" : ParameterDetails.Address1);
                    RP.Address2 = isAddress2 ? (ParameterDetails.Address22 == null ? "" : ParameterDetails.Address22) : (ParameterDetails.Address2 == null ? "" : ParameterDetails.Address2);
                    RP.Address3 = isAddress2 ? (ParameterDetails.Address32 == null ? "" : ParameterDetails.Address32) : (ParameterDetails.Address3 == null ? "" : ParameterDetails.Address3);
                    RP.Address4 = isAddress2 ? (ParameterDetails.Address42 == null ? "" : ParameterDetails.Address42) : (ParameterDetails.Address4 == null ? "" : ParameterDetails.Address4);
                    RP.AddressCode = isAddress2 ? (ParameterDetails.AddressCode2 == null ? "" : ParameterDetails.AddressCode2) : (ParameterDetails.AddressCode == null ? "" : ParameterDetails.AddressCode);
                    // Email, work and fax numbers, cell number and trading name are copied without
                    // null handling and can reach the report as null.
                    RP.EmailAddress = isAddress2 ? ParameterDetails.EmailAddress2 : ParameterDetails.EmailAddress;
                    // The logo is the only field that falls back across sets: with isAddress2 true
                    // and Logo2 null, the main Logo is decoded instead. A null logo column gives no
                    // logo.
                    RP.Logo = isAddress2 ? (ParameterDetails.Logo2 == null ? BinToImg(ParameterDetails.Logo) : BinToImg(ParameterDetails.Logo2)) : BinToImg(ParameterDetails.Logo);
                    RP.PostalAddress1 = isAddress2 ? (ParameterDetails.PostalAddress12 == null ? "" : ParameterDetails.PostalAddress12) : (ParameterDetails.PostalAddress1 == null ? "" : ParameterDetails.PostalAddress1);
                    RP.PostalAddress2 = isAddress2 ? (ParameterDetails.PostalAddress22 == null ? "" : ParameterDetails.PostalAddress22) : (ParameterDetails.PostalAddress2 == null ? "" : ParameterDetails.PostalAddress2);
                    RP.PostalAddress3 = isAddress2 ? (ParameterDetails.PostalAddress32 == null ? "" : ParameterDetails.PostalAddress32) : (ParameterDetails.PostalAddress3 == null ? "" : ParameterDetails.PostalAddress3);
                    RP.PostalAddress4 = isAddress2 ? (ParameterDetails.PostalAddress42 == null ? "" : ParameterDetails.PostalAddress42) : (ParameterDetails.PostalAddress4 == null ? "" : ParameterDetails.PostalAddress4);
                    RP.PostalAddressCode = isAddress2 ? (ParameterDetails.PostalAddressCode2 == null ? "" : ParameterDetails.PostalAddressCode2) : (ParameterDetails.PostalAddressCode == null ? "" : ParameterDetails.PostalAddressCode);
                    // With isAddress2 false the registered name is copied as is and may be null;
                    // only the second-set value is mapped from null to an empty string.
                    RP.RegisteredName = isAddress2 ? (ParameterDetails.RegisteredName2 == null ? "" : ParameterDetails.RegisteredName2) : ParameterDetails.RegisteredName;
                    // Registration and VAT numbers are shared by both sets, and only the VAT
                    // number is mapped from null to an empty string.
                    RP.RegistrationNumber = ParameterDetails.RegistrationNumber;
                    RP.TelCellNumber = isAddress2 ? ParameterDetails.TelCellNumber2 : ParameterDetails.TelCellNumber;
                    RP.TelFaxCode = isAddress2 ? ParameterDetails.TelFaxCode2 : ParameterDetails.TelFaxCode;
                    RP.TelFaxNumber = isAddress2 ? ParameterDetails.TelFaxNumber2 : ParameterDetails.TelFaxNumber;
                    RP.TelWorkCode = isAddress2 ? ParameterDetails.TelWorkCode2 : ParameterDetails.TelWorkCode;
                    RP.TelWorkNumber = isAddress2 ? ParameterDetails.TelWorkNumber2 : ParameterDetails.TelWorkNumber;
                    RP.TradingName = isAddress2 ? ParameterDetails.TradingName2 : ParameterDetails.TradingName;
                    RP.VATNumber = ParameterDetails.VATNumber == null ? "" : ParameterDetails.VATNumber;
                    //For Banking details.
                    // Banking fields are shared by both address sets, and each becomes an empty
                    // string when null, so the banking block never receives null once a row
                    // exists.
                    RP.AccountHolder = ParameterDetails.AccountHolder == null ? "" : ParameterDetails.AccountHolder;
                    RP.AccountName = ParameterDetails.AccountName == null ? "" : ParameterDetails.AccountName;
                    RP.AccountNumber = ParameterDetails.AccountNumber == null ? "" : ParameterDetails.AccountNumber;
                    RP.AccountType = ParameterDetails.AccountType == null ? "" : ParameterDetails.AccountType;
                    RP.BankName = ParameterDetails.BankName == null ? "" : ParameterDetails.BankName;
                    RP.BranchCode = ParameterDetails.BranchCode == null ? "" : ParameterDetails.BranchCode;
                }
            }

            // Returned even when no row was found, so callers always get an object they can bind.
            return RP;
        }

        /// <summary>
        /// Customer fields copied for receipts. The credit and terms properties are non-nullable
        /// here, so missing database values show up as zero.
        /// </summary>
        public class ReportCustomer
        {
            public string CustomerNumber { get; set; }
            public string CustomerName { get; set; }
            public string Initial { get; set; }
            public string CustomertFirstName { get; set; }
            public string Title { get; set; }
            public string Address1 { get; set; }
            public string Address2 { get; set; }
            public string Address4 { get; set; }
            public string Address3 { get; set; }
            public string AddressCode { get; set; }
            public string PostalAddress1 { get; set; }
            public string PostalAddress2 { get; set; }
            public string PostalAddress3 { get; set; }
            public string PostalAddress4 { get; set; }
            public string PostalAddressCode { get; set; }
            public string VatNumber { get; set; }
            public double CreditLimit { get; set; }
            public Int16 PaymentTerms { get; set; }
            public Int16 SettlementTerms { get; set; }
            public Int16 Discount { get; set; }
            public double CreditBalance { get; set; }
            public string Currency { get; set; }
            public string CellNumber { get; set; }
            public string IDNumber { get; set; }
            public string EMail { get; set; }
            public string RegistrationNumber { get; set; }

            /// <summary>
            /// Builds one "Label: value" line per identity and contact field, joined with
            /// Environment.NewLine. Address, VAT and credit fields are left out. A null property
            /// prints as nothing after its label, because string concatenation treats null as
            /// empty.
            /// </summary>
            public override string ToString()
            {
                return

                    "Customer Number: " + CustomerNumber + Environment.NewLine +
                    "Customer Name: " + CustomerName + Environment.NewLine +
                    "Initial: " + Initial + Environment.NewLine +
                    "First Name: " + CustomertFirstName + Environment.NewLine +
                    "Title: " + Title + Environment.NewLine +
                    "Cell Number: " + CellNumber + Environment.NewLine +
                    "Email: " + EMail;
            }
        }

        /// <summary>
        /// Looks up the customer whose CustomerNumber equals CustNumber exactly and copies that row
        /// into a ReportCustomer. With no match, the string properties stay null (Currency
        /// included) and the numeric ones stay zero.
        /// </summary>
        public static ReportCustomer GetReportCustomer(string CustNumber)
        {
            ReportCustomer RC = new ReportCustomer();
            using (MelvinixDataContext QryReportCustomer = new MelvinixDataContext())
            {

                Customer CustDetails = QryReportCustomer.Customers.Where(P => P.CustomerNumber == CustNumber).FirstOrDefault();

                if (CustDetails != null)
                {
                    RC.CustomerNumber = CustDetails.CustomerNumber;
                    RC.CustomerName = CustDetails.CustomerName;
                    // The String.Empty test passes empty strings through unchanged, so in effect
                    // these lines only map null to an empty string. CustomerNumber, CustomerName
                    // and CustomertFirstName are copied without this mapping.
                    RC.Initial = (CustDetails.Initial == String.Empty || CustDetails.Initial == null) ? "" : CustDetails.Initial;
                    RC.CustomertFirstName = CustDetails.CustomertFirstName;
                    RC.Title = (CustDetails.Title == String.Empty || CustDetails.Title == null) ? "" : CustDetails.Title;
                    RC.Address1 = CustDetails.Address1 == String.Empty || CustDetails.Address1 == null ? "" : CustDetails.Address1;
                    RC.Address2 = CustDetails.Address2 == String.Empty || CustDetails.Address2 == null ? "" : CustDetails.Address2;
                    RC.Address4 = CustDetails.Address4 == String.Empty || CustDetails.Address4 == null ? "" : CustDetails.Address4;
                    RC.Address3 = CustDetails.Address3 == String.Empty || CustDetails.Address3 == null ? "" : CustDetails.Address3;
                    RC.AddressCode = CustDetails.AddressCode == String.Empty || CustDetails.AddressCode == null ? "" : CustDetails.AddressCode;

                    RC.PostalAddress1 = CustDetails.PostalAddress1 == String.Empty || CustDetails.PostalAddress1 == null ? "" : CustDetails.PostalAddress1;
                    RC.PostalAddress2 = CustDetails.PostalAddress2 == String.Empty || CustDetails.PostalAddress2 == null ? "" : CustDetails.PostalAddress2;
                    RC.PostalAddress3 = CustDetails.PostalAddress3 == String.Empty || CustDetails.PostalAddress3 == null ? "" : CustDetails.PostalAddress3;
                    RC.PostalAddress4 = CustDetails.PostalAddress4 == String.Empty || CustDetails.PostalAddress4 == null ? "" : CustDetails.PostalAddress4;
                    RC.PostalAddressCode = CustDetails.PostalAddressCode == String.Empty || CustDetails.PostalAddressCode == null ? "" : CustDetails.PostalAddressCode;

                    RC.VatNumber = CustDetails.VatNumber == String.Empty || CustDetails.VatNumber == null ? "" : CustDetails.VatNumber;

                    // Nullable numeric columns become 0 when null. Convert.ToInt16 throws
                    // OverflowException for values outside -32768 to 32767, so a PaymentTerms of
                    // 40000, for example, makes the whole lookup throw.
                    RC.CreditLimit = (CustDetails.CreditLimit == null ? 0 : Convert.ToDouble(CustDetails.CreditLimit));
                    RC.PaymentTerms = (CustDetails.PaymentTerms == null ? (Int16)0 : Convert.ToInt16(CustDetails.PaymentTerms)); 
                    RC.SettlementTerms = (CustDetails.SettlementTerms == null ? (Int16)0 : Convert.ToInt16(CustDetails.SettlementTerms)); 
                    RC.Discount = (CustDetails.Discount == null ? (Int16)0 : Convert.ToInt16(CustDetails.Discount)); 
                    RC.CreditBalance = Convert.ToDouble(CustDetails.CreditBalance);
                    // Currency defaults to "R" when its column is null, while the ID, email, cell
                    // and registration fields below default to an empty string.
                    RC.Currency = (CustDetails.Currency != null ? CustDetails.Currency : "R");
                    RC.IDNumber = CustDetails.IdCoNo != null ? CustDetails.IdCoNo : "";
                    RC.EMail = CustDetails.EmailAddress != null ? CustDetails.EmailAddress : "";
                    RC.CellNumber = CustDetails.TelCellNumber != null ? CustDetails.TelCellNumber : "";
                    RC.RegistrationNumber = CustDetails.CompanyRegNumber != null ? CustDetails.CompanyRegNumber : "";
                }
            }
            return RC;
        }

        /// <summary>
        /// Supplier counterpart of ReportCustomer, holding the supplier's number, name, street and
        /// postal address and VAT number.
        /// </summary>
        public class ReportSupplier
        {
            public string SupplierNumber { get; set; }
            public string SupplierName { get; set; }
            public string Address1 { get; set; }
            public string Address2 { get; set; }
            public string Address4 { get; set; }
            public string Address3 { get; set; }
            public string AddressCode { get; set; }
            public string PostalAddress1 { get; set; }
            public string PostalAddress2 { get; set; }
            public string PostalAddress3 { get; set; }
            public string PostalAddress4 { get; set; }
            public string PostalAddressCode { get; set; }
            public string VatNumber { get; set; }
            public string Currency { get; set; }
        }

        /// <summary>
        /// Follows the same pattern as GetReportCustomer: an exact match on SupplierNumber, null
        /// text columns mapped to empty strings, and an object with null properties when no
        /// supplier matches. The VAT value is read from the VATNumber column.
        /// </summary>
        public static ReportSupplier GetReportSupplier(string SuppNumber)
        {
            ReportSupplier RS = new ReportSupplier();
            using (MelvinixDataContext QryReportSupplier = new MelvinixDataContext())
            {

                Supplier SupDetails = QryReportSupplier.Suppliers.Where(P => P.SupplierNumber == SuppNumber).FirstOrDefault();

                if (SupDetails != null)
                {
                    RS.SupplierNumber = SupDetails.SupplierNumber;
                    RS.SupplierName = SupDetails.SupplierName;
                    RS.Address1 = SupDetails.Address1 == String.Empty || SupDetails.Address1 == null ? "" : SupDetails.Address1;
                    RS.Address2 = SupDetails.Address2 == String.Empty || SupDetails.Address2 == null ? "" : SupDetails.Address2;
                    RS.Address4 = SupDetails.Address4 == String.Empty || SupDetails.Address4 == null ? "" : SupDetails.Address4;
                    RS.Address3 = SupDetails.Address3 == String.Empty || SupDetails.Address3 == null ? "" : SupDetails.Address3;
                    RS.AddressCode = SupDetails.AddressCode == String.Empty || SupDetails.AddressCode == null ? "" : SupDetails.AddressCode;

                    RS.PostalAddress1 = SupDetails.PostalAddress1 == String.Empty || SupDetails.PostalAddress1 == null ? "" : SupDetails.PostalAddress1;
                    RS.PostalAddress2 = SupDetails.PostalAddress2 == String.Empty || SupDetails.PostalAddress2 == null ? "" : SupDetails.PostalAddress2;
                    RS.PostalAddress3 = SupDetails.PostalAddress3 == String.Empty || SupDetails.PostalAddress3 == null ? "" : SupDetails.PostalAddress3;
                    RS.PostalAddress4 = SupDetails.PostalAddress4 == String.Empty || SupDetails.PostalAddress4 == null ? "" : SupDetails.PostalAddress4;
                    RS.PostalAddressCode = SupDetails.PostalAddressCode == String.Empty || SupDetails.PostalAddressCode == null ? "" : SupDetails.PostalAddressCode;

                    RS.VatNumber = SupDetails.VATNumber == String.Empty || SupDetails.VATNumber == null ? "" : SupDetails.VATNumber;
                }
            }
            return RS;
        }

        /// <summary>
        /// Copies the whole byte array of a LINQ to SQL Binary into a MemoryStream and decodes it
        /// as a Bitmap, copied so that it outlives the stream. A null Bin gives null. The bytes
        /// must be in an image format GDI+ can read, or the Bitmap constructor throws
        /// ArgumentException.
        /// </summary>
        public static Image BinToImg(System.Data.Linq.Binary Bin)
        {
            if (Bin == null) return null;
            byte[] bytes = Bin.ToArray();
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            int start = 0;
            ms.Write(bytes, start, bytes.Length - start);
            Bitmap img = new Bitmap(new Bitmap(ms));
            ms.Close();
            ms.Dispose();
            return img;
        }
        /// <summary>
        /// Returns the first TermsCond row whose DocName equals DocName. FirstOrDefault replaces
        /// the empty object created at the start, so the result is null when nothing matches.
        /// Callers bind the result directly, for example GetTandC("RECEIPT") for every receipt in
        /// this program.
        /// </summary>
        public static TermsCond GetTandC(string DocName)
        {
            TermsCond _TandC = new TermsCond();
            using (DataDataContext QryTandC = new DataDataContext())
            {
                _TandC = QryTandC.TermsConds.Where(x => x.DocName == DocName).FirstOrDefault();
            }
            return _TandC;
        }
    }
}
