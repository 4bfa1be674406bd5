/*
 * The supplier's journal and the supplier documents: credit claim vouchers (CCV), purchase
 * orders, supplier invoices and goods received vouchers (GRV), each a header row and its lines.
 * An alias line names a variant of the item: by colour and size on an order, by size on a CCV or GRV.
 */
using System;
using System.Data.Linq.Mapping;

namespace MelvinixDataLib
{
    /// <summary>
    /// One posting on a supplier's account; AccBalance is the account's running balance after it.
    /// </summary>
    [Table(Name = "dbo.SupplierJournal")]
    public class SupplierJournal
    {
        /// <summary>
        /// Generated by the database on insert; postings of one supplier are found through the
        /// Supplier text column, as no association is mapped.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string Supplier { get; set; }
        [Column] public DateTime? InvDate { get; set; }
        [Column] public string JournalDesc { get; set; }
        [Column] public string Reference { get; set; }
        [Column] public double? Amount { get; set; }
        /// <summary>
        /// Stored with the row, not derived here, so it keeps the value written even if an earlier
        /// posting is later changed.
        /// </summary>
        [Column] public double? AccBalance { get; set; }
        [Column] public string Reason { get; set; }
    }

    [Table(Name = "dbo.CCVHeader")]
    public class CCVHeader
    {
        /// <summary>
        /// Set by the caller, not the database; CCVLine rows point at it by value through
        /// CCVLine.CCVNumber.
        /// </summary>
        [Column(IsPrimaryKey = true)] public string CCVNumber { get; set; }
        [Column] public string SupplierNumber { get; set; }
        [Column] public DateTime? CCVDate { get; set; }
        [Column] public string Reference { get; set; }
    }

    [Table(Name = "dbo.CCVLine")]
    public class CCVLine
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int CCVLineID { get; set; }
        [Column] public string CCVNumber { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string Description { get; set; }
        [Column] public bool IsAlias { get; set; }
        [Column] public string Size { get; set; }
        /// <summary>
        /// Of the line tables here, only CCVLine carries a serial number.
        /// </summary>
        [Column] public string SerialNumber { get; set; }
        [Column] public double? Quantity { get; set; }
        [Column] public double? Price { get; set; }
    }

    /// <summary>
    /// A purchase order.
    /// </summary>
    [Table(Name = "dbo.OrderHeader")]
    public class OrderHeader
    {
        /// <summary>
        /// Set by the caller; OrderLine rows point at it through OrderLine.OrderNumber, with no
        /// association mapped.
        /// </summary>
        [Column(IsPrimaryKey = true)] public string OrderNumber { get; set; }
        [Column] public string SupplierNumber { get; set; }
        [Column] public DateTime? OrderDate { get; set; }
        [Column] public string Reference { get; set; }
    }

    [Table(Name = "dbo.OrderLine")]
    public class OrderLine
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int OLineID { get; set; }
        [Column] public string OrderNumber { get; set; }
        [Column] public string PartNumber { get; set; }
        /// <summary>
        /// Of the line tables here, only OrderLine has AliasItemcode.
        /// </summary>
        [Column] public string AliasItemcode { get; set; }
        [Column] public string Description { get; set; }
        [Column] public bool IsAlias { get; set; }
        [Column] public string Colour { get; set; }
        [Column] public string Size { get; set; }
        [Column] public double? Quantity { get; set; }
        [Column] public double? Price { get; set; }
        /// <summary>
        /// Stored, so nothing in this mapping keeps it equal to Quantity times Price; a line edited
        /// to 4 at 2.50 keeps its old Total until the caller writes 10.
        /// </summary>
        [Column] public double? Total { get; set; }
    }

    [Table(Name = "dbo.SupplierInvoiceHeader")]
    public class SupplierInvoiceHeader
    {
        /// <summary>
        /// Unlike the other headers, the key is a database-generated int and InvoiceNumber is an
        /// ordinary column, so this mapping does not stop one supplier's invoice number appearing
        /// twice.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string SupplierNumber { get; set; }
        [Column] public string InvoiceNumber { get; set; }
        [Column] public DateTime? InvoiceDate { get; set; }
    }

    [Table(Name = "dbo.SupplierInvoiceLine")]
    public class SupplierInvoiceLine
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        /// <summary>
        /// Points at SupplierInvoiceHeader.ID, not InvoiceNumber, so the header has to be inserted
        /// and its generated ID read back before its lines can be filled in.
        /// </summary>
        [Column] public int InvoiceID { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string Description { get; set; }
        /// <summary>
        /// No IsAlias, Colour or Size here: a supplier invoice line names only the part.
        /// </summary>
        [Column] public double? Quantity { get; set; }
        [Column] public double? Price { get; set; }
    }

    [Table(Name = "dbo.GRVHeader")]
    public class GRVHeader
    {
        /// <summary>
        /// Set by the caller; GRVLine rows point at it through GRVLine.GRVNumber.
        /// </summary>
        [Column(IsPrimaryKey = true)] public string GRVNumber { get; set; }
        [Column] public string SupplierNumber { get; set; }
        [Column] public DateTime? GRVDate { get; set; }
        [Column] public string Reference { get; set; }
    }

    [Table(Name = "dbo.GRVLine")]
    public class GRVLine
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int GLineID { get; set; }
        [Column] public string GRVNumber { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string Description { get; set; }
        [Column] public bool IsAlias { get; set; }
        [Column] public string Size { get; set; }
        [Column] public double? Quantity { get; set; }
        [Column] public double? Price { get; set; }
    }
}
