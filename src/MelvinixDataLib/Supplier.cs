/*
 * Maps the supplier master table for LINQ to SQL, one row per SupplierNumber, which the caller
 * sets since no column here is generated by the database. Street and postal addresses each take
 * four lines and a code, and the ageing columns are nullable, so a NULL in the table reads as
 * null, not zero.
 */
using System.Data.Linq.Mapping;

namespace MelvinixDataLib
{
    /// <summary>
    /// The supplier master row.
    /// </summary>
    [Table(Name = "dbo.Supplier")]
    public class Supplier
    {
        [Column(IsPrimaryKey = true)] public string SupplierNumber { get; set; }
        [Column] public string SupplierName { get; set; }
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
        [Column] public string VATNumber { get; set; }
        // The ageing buckets: current, 30, 60, 90 and 120 days.
        [Column] public double? Ageing01 { get; set; }
        /// <summary>
        /// Adding buckets with + gives null if any one of them is null, e.g. 100 + null is null,
        /// not 100.
        /// </summary>
        [Column] public double? Ageing02 { get; set; }
        [Column] public double? Ageing03 { get; set; }
        [Column] public double? Ageing04 { get; set; }
        [Column] public double? Ageing05 { get; set; }
    }
}
