/*
 * Customer quotes, credit notes and credit exchanges, each a header row and its lines. An alias
 * line names a variant of the item by colour and size, on a credit note by size. A credit
 * exchange takes goods back (its credit lines) against goods sold in their place (its invoice
 * lines).
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace MelvinixDataLib
{
    /// <summary>
    /// Mapped to dbo.QuoteHeader with no association, so a quote's lines are fetched by matching
    /// QuoteLine.QuoteNumber to this key in a query.
    /// </summary>
    [Table(Name = "dbo.QuoteHeader")]
    public class QuoteHeader
    {
        /// <summary>
        /// Not generated by the database, so the caller sets the number before the row is inserted;
        /// QuoteLine rows refer to it by value.
        /// </summary>
        [Column(IsPrimaryKey = true)] public string QuoteNumber { get; set; }
        [Column] public string CustomerNumber { get; set; }
        [Column] public DateTime? QuoteDate { get; set; }
        [Column] public string Reference { get; set; }
    }

    [Table(Name = "dbo.QuoteLine")]
    public class QuoteLine
    {
        /// <summary>
        /// Assigned by the database on insert and read back into the object on SubmitChanges; a
        /// value set beforehand is not sent as the key.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string QuoteNumber { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string Description { get; set; }
        /// <summary>
        /// A plain bool, unlike the nullable columns, so each row read must hold a value here.
        /// </summary>
        [Column] public bool IsAlias { get; set; }
        [Column] public string Colour { get; set; }
        [Column] public string Size { get; set; }
        /// <summary>
        /// Quantity and Price may be null, and multiplying them in C# then gives null rather than
        /// zero.
        /// </summary>
        [Column] public double? Quantity { get; set; }
        [Column] public double? Price { get; set; }
    }

    /// <summary>
    /// A customer credit note; UseAddr2 says it is issued under the company's second address set.
    /// </summary>
    [Table(Name = "dbo.CreditNoteHeader")]
    public class CreditNoteHeader
    {
        [Column(IsPrimaryKey = true)] public string CreditNoteNumber { get; set; }
        [Column] public string CustomerNumber { get; set; }
        [Column] public DateTime? CreditNoteDate { get; set; }
        /// <summary>
        /// Nullable, so null is a third state, and a test like UseAddr2 == true handles null the
        /// same as false.
        /// </summary>
        [Column] public bool? UseAddr2 { get; set; }
    }

    [Table(Name = "dbo.CreditNoteLine")]
    public class CreditNoteLine
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int CNLineID { get; set; }
        [Column] public string CreditNoteNumber { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string Description { get; set; }
        [Column] public bool IsAlias { get; set; }
        [Column] public string Size { get; set; }
        [Column] public double? Quantity { get; set; }
        [Column] public double? Price { get; set; }
    }

    [Table(Name = "dbo.CreditExchangeHeader")]
    public class CreditExchangeHeader
    {
        /// <summary>
        /// Created with the header, so the line sets are never null; the Association attributes
        /// below name these fields in Storage, so renaming one breaks the mapping.
        /// </summary>
        readonly EntitySet<CreditExchangeCreditLine> _CreditExchangeCreditLines = new EntitySet<CreditExchangeCreditLine>();
        readonly EntitySet<CreditExchangeInvoiceLine> _CreditExchangeInvoiceLines = new EntitySet<CreditExchangeInvoiceLine>();

        [Column(IsPrimaryKey = true)] public string CreditExchangeNumber { get; set; }
        [Column] public string CustomerNumber { get; set; }
        [Column] public DateTime? ExchangeDate { get; set; }

        /// <summary>
        /// Links each credit line whose CreditExchangeNumber equals this header's; LINQ to SQL
        /// fills the set through the field when the header comes from a context, loading it on
        /// first access by default.
        /// </summary>
        [Association(Storage = "_CreditExchangeCreditLines", ThisKey = "CreditExchangeNumber", OtherKey = "CreditExchangeNumber")]
        public EntitySet<CreditExchangeCreditLine> CreditExchangeCreditLines
        {
            get { return _CreditExchangeCreditLines; }
        }

        /// <summary>
        /// The same link for the invoice lines: both sets hang off the one header key, so one
        /// exchange number carries both sides.
        /// </summary>
        [Association(Storage = "_CreditExchangeInvoiceLines", ThisKey = "CreditExchangeNumber", OtherKey = "CreditExchangeNumber")]
        public EntitySet<CreditExchangeInvoiceLine> CreditExchangeInvoiceLines
        {
            get { return _CreditExchangeInvoiceLines; }
        }
    }

    /// <summary>
    /// Same columns as CreditExchangeInvoiceLine; only the table a row sits in decides which side
    /// of the exchange it is on.
    /// </summary>
    [Table(Name = "dbo.CreditExchangeCreditLine")]
    public class CreditExchangeCreditLine
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string CreditExchangeNumber { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string Description { get; set; }
        [Column] public bool IsAlias { get; set; }
        [Column] public string Colour { get; set; }
        [Column] public string Size { get; set; }
        [Column] public double? Quantity { get; set; }
        [Column] public double? Price { get; set; }
    }

    [Table(Name = "dbo.CreditExchangeInvoiceLine")]
    public class CreditExchangeInvoiceLine
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string CreditExchangeNumber { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string Description { get; set; }
        [Column] public bool IsAlias { get; set; }
        [Column] public string Colour { get; set; }
        [Column] public string Size { get; set; }
        [Column] public double? Quantity { get; set; }
        [Column] public double? Price { get; set; }
    }
}
