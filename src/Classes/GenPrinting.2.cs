/*
 * Gathers company, customer and supplier details from the database into flat report objects that
 * receipt and document layouts bind to. GetReportParameters reads the company parameter row,
 * GetReportCustomer reads a customer and GetReportSupplier reads a supplier. Each opens its own
 * data context, copies columns into a fresh holder object, and turns most null text columns into
 * empty strings so layouts need no null checks. BinToImg turns a stored logo into an Image for the
 * parameters object. GetTandC looks up a terms-and-conditions row by document name. None of these
 * methods depend on each other's state, so they can be called in any order.
 */
using MelvinixDataLib;
using System;
using System.Drawing;
using System.Linq;

namespace SolriTec.Classes
{
    /// <summary>
    /// Stateless helpers. Every lookup opens and disposes its own data context, so callers hold no
    /// connection between calls.
    /// </summary>
    public static class GenPrinting
    {
       
        
        /// <summary>
        /// The isAddress2 flag chooses between two sets of company details in the same parameter
        /// row. True reads the columns ending in "2" (Address12, TradingName2 and so on); false
        /// reads the base columns. A few fields ignore the flag and always come from the base set.
        /// </summary>
        public static ReportParameters GetReportParameters(bool isAddress2)
        {
            // If the parameter table has no rows, this object is returned with every property left
            // null, Logo included.
            ReportParameters reportParameter = new ReportParameters();
            using (DataDataContext db = new DataDataContext())
            {
               
                // Only the first row of the parameter table is read; any further rows are ignored.
                var ParameterDetails = db.ParameterReports.Select(P => P).FirstOrDefault();
                if(ParameterDetails != null)
                {
                    // Nested ternaries: the outer one picks the column set by isAddress2, the
                    // inner one maps a null column to "". For example, isAddress2 true with
                    // Address12 null gives "", even when Address1 holds text.
                    reportParameter.Address1 = isAddress2 ? ParameterDetails.Address12 == null ? "" : ParameterDetails.Address12 : ParameterDetails.Address1 == null ? "" : ParameterDetails.Address1;
                    reportParameter.Address2 = isAddress2 ? ParameterDetails.Address22 == null ? "" : ParameterDetails.Address22 : ParameterDetails.Address2 == null ? "" : ParameterDetails.Address2;
                    reportParameter.Address3 = isAddress2 ? ParameterDetails.Address32 == null ? "" : ParameterDetails.Address32 : ParameterDetails.Address3 == null ? "" : ParameterDetails.Address3;
                    reportParameter.Address4 = isAddress2 ? ParameterDetails.Address42 == null ? "" : ParameterDetails.Address42 : ParameterDetails.Address4 == null ? "" : ParameterDetails.Address4;
                    reportParameter.AddressCode = isAddress2 ? ParameterDetails.AddressCode2 == null ? "" : ParameterDetails.AddressCode2 : ParameterDetails.AddressCode == null ? "" : ParameterDetails.AddressCode;
                    // Email, the phone and fax fields below and TradingName have no null fallback,
                    // so a null column stays null on the report object.
                    reportParameter.EmailAddress = isAddress2 ? ParameterDetails.EmailAddress2 : ParameterDetails.EmailAddress;
                    // The second logo falls back to the first logo when it is null. If both are
                    // null, BinToImg is handed null and gives no logo.
                    reportParameter.Logo = isAddress2 ? ParameterDetails.Logo2 == null ? GenPrinting.BinToImg(ParameterDetails.Logo) : GenPrinting.BinToImg(ParameterDetails.Logo2) : GenPrinting.BinToImg(ParameterDetails.Logo);
                    // Postal lines use the same two-level pick as the street address lines, with
                    // null mapped to "".
                    reportParameter.PostalAddress1 = isAddress2 ? ParameterDetails.PostalAddress12 == null ? "" : ParameterDetails.PostalAddress12 : ParameterDetails.PostalAddress1 == null ? "" : ParameterDetails.PostalAddress1;
                    reportParameter.PostalAddress2 = isAddress2 ? ParameterDetails.PostalAddress22 == null ? "" : ParameterDetails.PostalAddress22 : ParameterDetails.PostalAddress2 == null ? "" : ParameterDetails.PostalAddress2;
                    reportParameter.PostalAddress3 = isAddress2 ? ParameterDetails.PostalAddress32 == null ? "" : ParameterDetails.PostalAddress32 : ParameterDetails.PostalAddress3 == null ? "" : ParameterDetails.PostalAddress3;
                    reportParameter.PostalAddress4 = isAddress2 ? ParameterDetails.PostalAddress42 == null ? "" : ParameterDetails.PostalAddress42 : ParameterDetails.PostalAddress4 == null ? "" : ParameterDetails.PostalAddress4;
                    reportParameter.PostalAddressCode = isAddress2 ? ParameterDetails.PostalAddressCode2 == null ? "" : ParameterDetails.PostalAddressCode2 : ParameterDetails.PostalAddressCode == null ? "" : ParameterDetails.PostalAddressCode;
                    // The second set maps a null name to "", while the base set copies
                    // RegisteredName as it is, null included.
                    reportParameter.RegisteredName = isAddress2 ? ParameterDetails.RegisteredName2 == null ? "" : ParameterDetails.RegisteredName2 : ParameterDetails.RegisteredName;
                    // RegistrationNumber does not depend on isAddress2, so both sets show the same
                    // number.
                    reportParameter.RegistrationNumber = ParameterDetails.RegistrationNumber;
                    reportParameter.TelCellNumber = isAddress2 ? ParameterDetails.TelCellNumber2: ParameterDetails.TelCellNumber;
                    reportParameter.TelFaxCode = isAddress2 ? ParameterDetails.TelFaxCode2 : ParameterDetails.TelFaxCode;
                    reportParameter.TelFaxNumber = isAddress2 ? ParameterDetails.TelFaxNumber2 : ParameterDetails.TelFaxNumber;
                    reportParameter.TelWorkCode = isAddress2 ? ParameterDetails.TelWorkCode2 : ParameterDetails.TelWorkCode;
                    reportParameter.TelWorkNumber = isAddress2 ? ParameterDetails.TelWorkNumber2 : ParameterDetails.TelWorkNumber;
                    reportParameter.TradingName = isAddress2 ? ParameterDetails.TradingName2 : ParameterDetails.TradingName;
                    // VATNumber also ignores isAddress2 and always comes from the base column,
                    // with null mapped to "".
                    reportParameter.VATNumber = ParameterDetails.VATNumber == null ? "" : ParameterDetails.VATNumber;

                    // Bank details come from the base columns only; there is no second set of
                    // them. Each null becomes "".
                    reportParameter.AccountHolder = ParameterDetails.AccountHolder == null ? "" : ParameterDetails.AccountHolder;
                    reportParameter.AccountName = ParameterDetails.AccountName == null ? "" : ParameterDetails.AccountName;
                    reportParameter.AccountNumber = ParameterDetails.AccountNumber == null ? "" : ParameterDetails.AccountNumber;
                    reportParameter.AccountType = ParameterDetails.AccountType == null ? "" : ParameterDetails.AccountType;
                    reportParameter.BankName = ParameterDetails.BankName == null ? "" : ParameterDetails.BankName;
                    reportParameter.BranchCode = ParameterDetails.BranchCode == null ? "" : ParameterDetails.BranchCode;
                }   
            }
            return reportParameter;
        }

        /// <summary>
        /// Looks up one customer by exact CustomerNumber and copies the fields that receipts print.
        /// If no customer matches, the returned object keeps its defaults: null strings and zero
        /// numbers.
        /// </summary>
        public static ReportCustomer GetReportCustomer(string CustNumber)
        {
            ReportCustomer reportCust = new ReportCustomer();
            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                // FirstOrDefault takes the first match if more than one customer shares the
                // number.
                var CustDetails = db.Customers.Where(P => P.CustomerNumber == CustNumber).FirstOrDefault();
                if (CustDetails != null)
                {
                    // CustomerNumber, CustomerName and CustomertFirstName are copied without a
                    // null fallback.
                    reportCust.CustomerNumber = CustDetails.CustomerNumber;
                    reportCust.CustomerName = CustDetails.CustomerName;
                    // Both null and empty end up as "", so the empty-string test gives the same
                    // result as the null test alone.
                    reportCust.Initial = CustDetails.Initial == string.Empty || CustDetails.Initial == null ? "" : CustDetails.Initial;
                    reportCust.CustomertFirstName = CustDetails.CustomertFirstName;
                    reportCust.Title = CustDetails.Title == string.Empty || CustDetails.Title == null ? "" : CustDetails.Title;

                    reportCust.Address1 = CustDetails.Address1 == string.Empty || CustDetails.Address1 == null ? "" : CustDetails.Address1;
                    reportCust.Address2 = CustDetails.Address2 == string.Empty || CustDetails.Address2 == null ? "" : CustDetails.Address2;
                    reportCust.Address4 = CustDetails.Address4 == string.Empty || CustDetails.Address4 == null ? "" : CustDetails.Address4;
                    reportCust.Address3 = CustDetails.Address3 == string.Empty || CustDetails.Address3 == null ? "" : CustDetails.Address3;
                    reportCust.AddressCode = CustDetails.AddressCode == string.Empty || CustDetails.AddressCode == null ? "" : CustDetails.AddressCode;

                    reportCust.PostalAddress1 = CustDetails.PostalAddress1 == string.Empty || CustDetails.PostalAddress1 == null ? "" : CustDetails.PostalAddress1;
                    reportCust.PostalAddress2 = CustDetails.PostalAddress2 == string.Empty || CustDetails.PostalAddress2 == null ? "" : CustDetails.PostalAddress2;
                    reportCust.PostalAddress3 = CustDetails.PostalAddress3 == string.Empty || CustDetails.PostalAddress3 == null ? "" : CustDetails.PostalAddress3;
                    reportCust.PostalAddress4 = CustDetails.PostalAddress4 == string.Empty || CustDetails.PostalAddress4 == null ? "" : CustDetails.PostalAddress4;
                    reportCust.PostalAddressCode = CustDetails.PostalAddressCode == string.Empty || CustDetails.PostalAddressCode == null ? "" : CustDetails.PostalAddressCode;
                    reportCust.VatNumber = CustDetails.VatNumber == string.Empty || CustDetails.VatNumber == null ? "" : CustDetails.VatNumber;

                    // Nullable numeric columns default to 0 when null, so the layout always gets a
                    // number.
                    reportCust.CreditLimit = CustDetails.CreditLimit == null ? 0 : CustDetails.CreditLimit.Value;
                    // The stored value is cast to short. PaymentTerms, SettlementTerms and
                    // Discount all follow this pattern.
                    reportCust.PaymentTerms = CustDetails.PaymentTerms == null ? (short) 0 : (short) CustDetails.PaymentTerms.Value;
                    reportCust.SettlementTerms = CustDetails.SettlementTerms == null ? (short)0 : (short)CustDetails.SettlementTerms.Value;
                    reportCust.Discount = CustDetails.Discount == null ? (short)0 : (short)CustDetails.Discount.Value;
                    // CreditBalance is cast directly, with no null check like the fields above.
                    reportCust.CreditBalance = (double)CustDetails.CreditBalance;

                    // A null currency becomes "R". Any other value, including empty, is copied
                    // unchanged.
                    reportCust.Currency = CustDetails.Currency == null ?  "R" : CustDetails.Currency;
                    // Some report fields take their value from differently named columns: IdCoNo,
                    // EmailAddress, TelCellNumber and CompanyRegNumber.
                    reportCust.IDNumber = CustDetails.IdCoNo == null ? "" : CustDetails.IdCoNo;
                    reportCust.EMail = CustDetails.EmailAddress == null ? "" : CustDetails.EmailAddress;
                    reportCust.CellNumber = CustDetails.TelCellNumber == null ? "" : CustDetails.TelCellNumber;
                    reportCust.RegistrationNumber = CustDetails.CompanyRegNumber == null ? "" : CustDetails.CompanyRegNumber;
                }
            }
            return reportCust;
        }

        /// <summary>
        /// Looks up one supplier by exact SupplierNumber. If none matches, the returned object
        /// keeps all its properties null.
        /// </summary>
        public static ReportSupplier GetReportSupplier(string SuppNumber)
        {
            ReportSupplier reportSupp = new ReportSupplier();

            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                var SupDetails = db.Suppliers.Where(P => P.SupplierNumber == SuppNumber).FirstOrDefault();
                if(SupDetails != null)
                {
                    // Number and name are copied as they are; the address and VAT fields below map
                    // null or empty to "".
                    reportSupp.SupplierNumber = SupDetails.SupplierNumber;
                    reportSupp.SupplierName = SupDetails.SupplierName;

                    reportSupp.Address1 = SupDetails.Address1 == string.Empty || SupDetails.Address1 == null ? "" : SupDetails.Address1;
                    reportSupp.Address2 = SupDetails.Address2 == string.Empty || SupDetails.Address2 == null ? "" : SupDetails.Address2;
                    reportSupp.Address4 = SupDetails.Address4 == string.Empty || SupDetails.Address4 == null ? "" : SupDetails.Address4;
                    reportSupp.Address3 = SupDetails.Address3 == string.Empty || SupDetails.Address3 == null ? "" : SupDetails.Address3;
                    reportSupp.AddressCode = SupDetails.AddressCode == string.Empty || SupDetails.AddressCode == null ? "" : SupDetails.AddressCode;

                    reportSupp.PostalAddress1 = SupDetails.PostalAddress1 == string.Empty || SupDetails.PostalAddress1 == null ? "" : SupDetails.PostalAddress1;
                    reportSupp.PostalAddress2 = SupDetails.PostalAddress2 == string.Empty || SupDetails.PostalAddress2 == null ? "" : SupDetails.PostalAddress2;
                    reportSupp.PostalAddress3 = SupDetails.PostalAddress3 == string.Empty || SupDetails.PostalAddress3 == null ? "" : SupDetails.PostalAddress3;
                    reportSupp.PostalAddress4 = SupDetails.PostalAddress4 == string.Empty || SupDetails.PostalAddress4 == null ? "" : SupDetails.PostalAddress4;
                    reportSupp.PostalAddressCode = SupDetails.PostalAddressCode == string.Empty || SupDetails.PostalAddressCode == null ? "" : SupDetails.PostalAddressCode;
                    // The source column is VATNumber, while the report property is VatNumber.
                    reportSupp.VatNumber = SupDetails.VATNumber == string.Empty || SupDetails.VATNumber == null ? "" : SupDetails.VATNumber;
                }
            }
            return reportSupp;
        }

        #region Report Parameters
        /// <summary>
        /// Company details in the shape the report layouts bind to. It is filled only by
        /// GetReportParameters.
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
            /// <summary>
            /// Built by BinToImg from the stored logo bytes. It is null when the chosen logo column
            /// is null or no parameter row exists.
            /// </summary>
            public Image Logo { get; set; }
            public string AccountName{ get; set; }
            public string BankName { get; set; }
            public string BranchCode { get; set; }
            public string AccountType { get; set; }
            public string AccountHolder { get; set; }
            public string AccountNumber { get; set; }
        }
        #endregion

        #region Report Customer
        /// <summary>
        /// Customer fields that receipt layouts bind through their customer binding source. It is
        /// filled by GetReportCustomer.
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
            public short PaymentTerms { get; set; }
            public short SettlementTerms { get; set; }
            public short Discount { get; set; }
            public double CreditBalance { get; set; }
            public string Currency { get; set; }
            public string CellNumber { get; set; }
            public string IDNumber { get; set; }
            public string EMail { get; set; }
            public string RegistrationNumber { get; set; }


            /// <summary>
            /// Writes number, name, initial, first name, title, cell number and email, one per
            /// line. There is no line break after the last field, and null fields appear as blanks.
            /// </summary>
            public override string ToString()
            {
                return string.Format("Customer Number: {0}{1}", CustomerNumber, Environment.NewLine)
                    + string.Format("Customer Name: {0}{1}", CustomerName, Environment.NewLine)
                    + string.Format("Initial: {0}{1}", Initial, Environment.NewLine)
                    + string.Format("First Name: {0}{1}", CustomertFirstName, Environment.NewLine)
                    + string.Format("Title: {0}{1}", Title, Environment.NewLine)
                    + string.Format("Cell Number: {0}{1}", CellNumber, Environment.NewLine)
                    + string.Format("Email: {0}", EMail);
            }
        }
        #endregion

        #region Report Supplier

        /// <summary>
        /// Supplier fields for document layouts. Currency is not assigned by GetReportSupplier, so
        /// it stays null when built there.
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

        #endregion

        /// <summary>
        /// Turns a database image column into a Bitmap; a null Bin gives null. The stream is closed
        /// straight after the Bitmap is built, so the Bitmap returned is a copy that does not
        /// need it.
        /// </summary>
        public static Image BinToImg(System.Data.Linq.Binary Bin)
        {
            // A null column gives a null image, so callers can pass nullable logo columns straight
            // in.
            if (Bin == null) return null;
            // ToArray copies the stored bytes into a plain array that the stream can be filled
            // from.
            byte[] b = Bin.ToArray();
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            int offset = 0;
            // With offset 0 this writes the whole array, b.Length bytes.
            ms.Write(b, offset, b.Length - offset);
            Bitmap img = new Bitmap(new Bitmap(ms));
            ms.Close();
            ms.Dispose();

            return img;
        }

        /// <summary>
        /// Returns the first TermsCond row whose DocName matches, or null when none does. The
        /// object created on the next line is replaced by the query result either way.
        /// </summary>
        public static TermsCond GetTandC(string DocName)
        {
            TermsCond trm = new TermsCond();
            using (DataDataContext db = new DataDataContext())
            {
                // The row is read before the context is disposed, and only its plain column values
                // are used afterwards.
                trm = db.TermsConds.Where(x => x.DocName == DocName).FirstOrDefault();
            }

            return trm;
        }
    }
}
