/*
 * Maps one row of dbo.Customer through LINQ to SQL attributes, keyed by CustomerNumber.
 * MelvinixDataContext.Customers exposes it. Rows that context fetches are tracked, so changed
 * columns are written back by SubmitChanges, as Customers.Store does for the ageing columns.
 */
using System.Data.Linq.Mapping;

namespace MelvinixDataLib
{
    /// <summary>
    /// The customer master row.
    /// </summary>
    [Table(Name = "dbo.Customer")]
    public class Customer
    {
        /// <summary>
        /// Customers.Store compares this trimmed on both sides and updates every matching row,
        /// while GetCustCompregNumber compares it exactly.
        /// </summary>
        [Column(IsPrimaryKey = true)] public string CustomerNumber { get; set; }
        [Column] public string CustomerName { get; set; }
        [Column] public string Initial { get; set; }
        [Column] public string CustomertFirstName { get; set; }
        [Column] public string Title { get; set; }
        [Column] public string Address1 { get; set; }
        [Column] public string Address2 { get; set; }
        [Column] public string Address3 { get; set; }
        [Column] public string Address4 { get; set; }
        [Column] public string AddressCode { get; set; }
        [Column] public string PostalAddress1 { get; set; }
        [Column] public string PostalAddress2 { get; set; }
        [Column] public string PostalAddress3 { get; set; }
        [Column] public string PostalAddress4 { get; set; }
        [Column] public string PostalAddressCode { get; set; }
        [Column] public string VatNumber { get; set; }
        /// <summary>
        /// Nullable columns come back null where the row holds no value, so readers need a default
        /// such as ?? 0.
        /// </summary>
        [Column] public double? CreditLimit { get; set; }
        [Column] public int? PaymentTerms { get; set; }
        [Column] public int? SettlementTerms { get; set; }
        [Column] public int? Discount { get; set; }
        [Column] public double? CreditBalance { get; set; }
        [Column] public string Currency { get; set; }
        [Column] public string IdCoNo { get; set; }
        [Column] public string EmailAddress { get; set; }
        [Column] public string TelCellNumber { get; set; }
        [Column] public string CompanyRegNumber { get; set; }
        /// <summary>
        /// Customers.Store fills these five in order: current, 30, 60, 90 and 120 days. Until a
        /// refresh they keep whatever the table holds.
        /// </summary>
        [Column] public double Ageing01 { get; set; }
        [Column] public double Ageing02 { get; set; }
        [Column] public double Ageing03 { get; set; }
        [Column] public double Ageing04 { get; set; }
        [Column] public double Ageing05 { get; set; }
    }
}
