using MelvinixDataLib;
using System;
using System.Drawing;
using System.Linq;

namespace SolriTec.Classes
{
    public static class GenPrinting
    {
       
        
        /// <summary>
        /// Builds the business header block printed on every slip from the first ParameterReports
        /// row. When no row exists, every property stays null and the logo stays unset, so the
        /// report prints a blank header rather than failing.
        /// </summary>
        public static ReportParameters GetReportParameters(bool isAddress2)
        {
            ReportParameters reportParameter = new ReportParameters();
            using (DataDataContext db = new DataDataContext())
            {
               
                var mm = db.ParameterReports.Select(P => P).FirstOrDefault();
                if(mm != null)
                {
                    // When isAddress2 is true the second address set is used throughout. Null
                    // address strings become "" so report expressions that join lines never see
                    // null.
                    reportParameter.Address1 = isAddress2 ? mm.Address12 == null ? "" : mm.Address12 : mm.Address1 == null ? "" : mm.Address1;
                    reportParameter.Address2 = isAddress2 ? mm.Address22 == null ? "" : mm.Address22 : mm.Address2 == null ? "" : mm.Address2;
                    reportParameter.Address3 = isAddress2 ? mm.Address32 == null ? "" : mm.Address32 : mm.Address3 == null ? "" : mm.Address3;
                    reportParameter.Address4 = isAddress2 ? mm.Address42 == null ? "" : mm.Address42 : mm.Address4 == null ? "" : mm.Address4;
                    reportParameter.AddressCode = isAddress2 ? mm.AddressCode2 == null ? "" : mm.AddressCode2 : mm.AddressCode == null ? "" : mm.AddressCode;
                    // The e-mail and phone fields are not null-coalesced, so a missing value
                    // reaches the report as null rather than "".
                    reportParameter.EmailAddress = isAddress2 ? mm.EmailAddress2 : mm.EmailAddress;
                    // The second logo falls back to the first logo when it is null. If both are
                    // null, BinToImg is handed null and gives no logo.
                    reportParameter.Logo = isAddress2 ? mm.Logo2 == null ? GenPrinting.BinToImg(mm.Logo) : GenPrinting.BinToImg(mm.Logo2) : GenPrinting.BinToImg(mm.Logo);
                    reportParameter.PostalAddress1 = isAddress2 ? mm.PostalAddress12 == null ? "" : mm.PostalAddress12 : mm.PostalAddress1 == null ? "" : mm.PostalAddress1;
                    reportParameter.PostalAddress2 = isAddress2 ? mm.PostalAddress22 == null ? "" : mm.PostalAddress22 : mm.PostalAddress2 == null ? "" : mm.PostalAddress2;
                    reportParameter.PostalAddress3 = isAddress2 ? mm.PostalAddress32 == null ? "" : mm.PostalAddress32 : mm.PostalAddress3 == null ? "" : mm.PostalAddress3;
                    reportParameter.PostalAddress4 = isAddress2 ? mm.PostalAddress42 == null ? "" : mm.PostalAddress42 : mm.PostalAddress4 == null ? "" : mm.PostalAddress4;
                    reportParameter.PostalAddressCode = isAddress2 ? mm.PostalAddressCode2 == null ? "" : mm.PostalAddressCode2 : mm.PostalAddressCode == null ? "" : mm.PostalAddressCode;
                    // With the second set, a null RegisteredName2 becomes "". With the first set,
                    // a null RegisteredName passes through as null.
                    reportParameter.RegisteredName = isAddress2 ? mm.RegisteredName2 == null ? "" : mm.RegisteredName2 : mm.RegisteredName;
                    // The registration and VAT numbers come from a single column whichever address
                    // set is chosen.
                    reportParameter.RegistrationNumber = mm.RegistrationNumber;
                    reportParameter.TelCellNumber = isAddress2 ? mm.TelCellNumber2: mm.TelCellNumber;
                    reportParameter.TelFaxCode = isAddress2 ? mm.TelFaxCode2 : mm.TelFaxCode;
                    reportParameter.TelFaxNumber = isAddress2 ? mm.TelFaxNumber2 : mm.TelFaxNumber;
                    reportParameter.TelWorkCode = isAddress2 ? mm.TelWorkCode2 : mm.TelWorkCode;
                    reportParameter.TelWorkNumber = isAddress2 ? mm.TelWorkNumber2 : mm.TelWorkNumber;
                    reportParameter.TradingName = isAddress2 ? mm.TradingName2 : mm.TradingName;
                    reportParameter.VATNumber = mm.VATNumber == null ? "" : mm.VATNumber;

                    // The banking details are shared by both address sets and are always coalesced
                    // to "".
                    reportParameter.AccountHolder = mm.AccountHolder == null ? "" : mm.AccountHolder;
                    reportParameter.AccountName = mm.AccountName == null ? "" : mm.AccountName;
                    reportParameter.AccountNumber = mm.AccountNumber == null ? "" : mm.AccountNumber;
                    reportParameter.AccountType = mm.AccountType == null ? "" : mm.AccountType;
                    reportParameter.BankName = mm.BankName == null ? "" : mm.BankName;
                    reportParameter.BranchCode = mm.BranchCode == null ? "" : mm.BranchCode;
                }   
            }
            return reportParameter;
        }

        /// <summary>
        /// Looks up one customer by exact customer number. An unknown number returns an object
        /// whose strings are null and whose numbers are zero, not null.
        /// </summary>
        public static ReportCustomer GetReportCustomer(string CustNumber)
        {
            ReportCustomer reportCust = new ReportCustomer();
            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                var mm = db.Customers.Where(P => P.CustomerNumber == CustNumber).FirstOrDefault();
                if (mm != null)
                {
                    reportCust.CustomerNumber = mm.CustomerNumber;
                    reportCust.CustomerName = mm.CustomerName;
                    // Comparing to string.Empty maps "" to "", so only the null test changes the
                    // value.
                    reportCust.Initial = mm.Initial == string.Empty || mm.Initial == null ? "" : mm.Initial;
                    reportCust.CustomertFirstName = mm.CustomertFirstName;
                    reportCust.Title = mm.Title == string.Empty || mm.Title == null ? "" : mm.Title;

                    reportCust.Address1 = mm.Address1 == string.Empty || mm.Address1 == null ? "" : mm.Address1;
                    reportCust.Address2 = mm.Address2 == string.Empty || mm.Address2 == null ? "" : mm.Address2;
                    reportCust.Address4 = mm.Address4 == string.Empty || mm.Address4 == null ? "" : mm.Address4;
                    reportCust.Address3 = mm.Address3 == string.Empty || mm.Address3 == null ? "" : mm.Address3;
                    reportCust.AddressCode = mm.AddressCode == string.Empty || mm.AddressCode == null ? "" : mm.AddressCode;

                    reportCust.PostalAddress1 = mm.PostalAddress1 == string.Empty || mm.PostalAddress1 == null ? "" : mm.PostalAddress1;
                    reportCust.PostalAddress2 = mm.PostalAddress2 == string.Empty || mm.PostalAddress2 == null ? "" : mm.PostalAddress2;
                    reportCust.PostalAddress3 = mm.PostalAddress3 == string.Empty || mm.PostalAddress3 == null ? "" : mm.PostalAddress3;
                    reportCust.PostalAddress4 = mm.PostalAddress4 == string.Empty || mm.PostalAddress4 == null ? "" : mm.PostalAddress4;
                    reportCust.PostalAddressCode = mm.PostalAddressCode == string.Empty || mm.PostalAddressCode == null ? "" : mm.PostalAddressCode;
                    reportCust.VatNumber = mm.VatNumber == string.Empty || mm.VatNumber == null ? "" : mm.VatNumber;

                    // Nullable credit and term columns default to 0. The PaymentTerms,
                    // SettlementTerms and Discount values are narrowed to short, so any value
                    // outside the short range wraps.
                    reportCust.CreditLimit = mm.CreditLimit == null ? 0 : (double) mm.CreditLimit.Value;
                    reportCust.PaymentTerms = mm.PaymentTerms == null ? (short) 0 : (short) mm.PaymentTerms.Value;
                    reportCust.SettlementTerms = mm.SettlementTerms == null ? (short)0 : (short)mm.SettlementTerms.Value;
                    reportCust.Discount = mm.Discount == null ? (short)0 : (short)mm.Discount.Value;
                    // CreditBalance has no null check, unlike the fields around it.
                    reportCust.CreditBalance = (double)mm.CreditBalance;

                    // A customer with no currency prints with "R" as the symbol.
                    reportCust.Currency = mm.Currency == null ?  "R" : mm.Currency;
                    reportCust.IDNumber = mm.IdCoNo == null ? "" : mm.IdCoNo;
                    reportCust.EMail = mm.EmailAddress == null ? "" : mm.EmailAddress;
                    reportCust.CellNumber = mm.TelCellNumber == null ? "" : mm.TelCellNumber;
                    reportCust.RegistrationNumber = mm.CompanyRegNumber == null ? "" : mm.CompanyRegNumber;
                }
            }
            return reportCust;
        }

        /// <summary>
        /// Mirrors GetReportCustomer for suppliers. An unknown number yields an object whose fields
        /// are all null, and Currency is never filled here.
        /// </summary>
        public static ReportSupplier GetReportSupplier(string SuppNumber)
        {
            ReportSupplier reportSupp = new ReportSupplier();

            using (MelvinixDataContext db = new MelvinixDataContext())
            {
                var mm = db.Suppliers.Where(P => P.SupplierNumber == SuppNumber).FirstOrDefault();
                if(mm != null)
                {
                    reportSupp.SupplierNumber = mm.SupplierNumber;
                    reportSupp.SupplierName = mm.SupplierName;

                    reportSupp.Address1 = mm.Address1 == string.Empty || mm.Address1 == null ? "" : mm.Address1;
                    reportSupp.Address2 = mm.Address2 == string.Empty || mm.Address2 == null ? "" : mm.Address2;
                    reportSupp.Address4 = mm.Address4 == string.Empty || mm.Address4 == null ? "" : mm.Address4;
                    reportSupp.Address3 = mm.Address3 == string.Empty || mm.Address3 == null ? "" : mm.Address3;
                    reportSupp.AddressCode = mm.AddressCode == string.Empty || mm.AddressCode == null ? "" : mm.AddressCode;

                    reportSupp.PostalAddress1 = mm.PostalAddress1 == string.Empty || mm.PostalAddress1 == null ? "" : mm.PostalAddress1;
                    reportSupp.PostalAddress2 = mm.PostalAddress2 == string.Empty || mm.PostalAddress2 == null ? "" : mm.PostalAddress2;
                    reportSupp.PostalAddress3 = mm.PostalAddress3 == string.Empty || mm.PostalAddress3 == null ? "" : mm.PostalAddress3;
                    reportSupp.PostalAddress4 = mm.PostalAddress4 == string.Empty || mm.PostalAddress4 == null ? "" : mm.PostalAddress4;
                    reportSupp.PostalAddressCode = mm.PostalAddressCode == string.Empty || mm.PostalAddressCode == null ? "" : mm.PostalAddressCode;
                    reportSupp.VatNumber = mm.VATNumber == string.Empty || mm.VATNumber == null ? "" : mm.VATNumber;
                }
            }
            return reportSupp;
        }

        #region Report Parameters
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
            public string AccountName{ get; set; }
            public string BankName { get; set; }
            public string BranchCode { get; set; }
            public string AccountType { get; set; }
            public string AccountHolder { get; set; }
            public string AccountNumber { get; set; }
        }
        #endregion

        #region Report Customer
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
            /// A plain-text summary of the identity and contact fields only. Address and credit
            /// fields are left out.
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
            if (Bin == null) return null;
            byte[] b = Bin.ToArray();
            System.IO.MemoryStream _AspectsMemoryStream = new System.IO.MemoryStream();
            int offset = 0;
            _AspectsMemoryStream.Write(b, offset, b.Length - offset);
            Bitmap _AspectsImage = new Bitmap(new Bitmap(_AspectsMemoryStream));
            _AspectsMemoryStream.Close();
            _AspectsMemoryStream.Dispose();

            return _AspectsImage;
        }

        /// <summary>
        /// Returns the terms row whose DocName matches exactly, or null when none does. The object
        /// made on the first line is always replaced.
        /// </summary>
        public static TermsCond GetTandC(string DocName)
        {
            TermsCond trm = new TermsCond();
            using (DataDataContext db = new DataDataContext())
            {
                trm = db.TermsConds.Where(x => x.DocName == DocName).FirstOrDefault();
            }

            return trm;
        }
    }
}
