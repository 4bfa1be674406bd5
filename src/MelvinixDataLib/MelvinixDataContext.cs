/*
 * LINQ to SQL context of the ERP's database: one table property for each entity that the printing
 * code reads. The entities map their tables through attributes.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace MelvinixDataLib
{
    [Database(Name = "NewDataSQL")]
    public partial class MelvinixDataContext : DataContext
    {
        /// <summary>
        /// Shared by all instances, so the mapping read from the entity classes' attributes is
        /// built once rather than for each new context.
        /// </summary>
        static readonly MappingSource mappingSource = new AttributeMappingSource();

        /// <summary>
        /// Each context connects with ConsettingsDefault's string from ConnectionSettings.Default.
        /// Callers make one per piece of work in a using block and dispose it, so anything loaded
        /// lazily must be read before then.
        /// </summary>
        public MelvinixDataContext() : base(ConnectionSettings.Default.NewDataSQLConnectionString, mappingSource)
        {
        }

        /// <summary>
        /// Each property hands back the context's table for its entity. A query built on it runs
        /// when enumerated, and the rows it returns are change-tracked until SubmitChanges.
        /// </summary>
        public Table<Customer> Customers
        {
            get { return GetTable<Customer>(); }
        }

        public Table<Supplier> Suppliers
        {
            get { return GetTable<Supplier>(); }
        }

        public Table<InventoryBackOrder> InventoryBackOrders
        {
            get { return GetTable<InventoryBackOrder>(); }
        }

        /// <summary>
        /// No association links these lines to InventoryBackOrders, so queries join the two on
        /// BONumber themselves.
        /// </summary>
        public Table<InventoryBackOrderLine> InventoryBackOrderLines
        {
            get { return GetTable<InventoryBackOrderLine>(); }
        }

        public Table<InvoiceHeader> InvoiceHeaders
        {
            get { return GetTable<InvoiceHeader>(); }
        }

        /// <summary>
        /// Joined to InvoiceHeaders on InvoiceNumber; an invoice's extra details in InvoiceExtras
        /// share that same key.
        /// </summary>
        public Table<InvoiceLine> InvoiceLines
        {
            get { return GetTable<InvoiceLine>(); }
        }

        public Table<InvoiceExtra> InvoiceExtras
        {
            get { return GetTable<InvoiceExtra>(); }
        }

        public Table<TransfersIBTHeader> TransfersIBTHeaders
        {
            get { return GetTable<TransfersIBTHeader>(); }
        }

        public Table<TransfersIBTLine> TransfersIBTLines
        {
            get { return GetTable<TransfersIBTLine>(); }
        }

        public Table<TransferRequestHeader> TransferRequestHeaders
        {
            get { return GetTable<TransferRequestHeader>(); }
        }

        public Table<TransferRequestLine> TransferRequestLines
        {
            get { return GetTable<TransferRequestLine>(); }
        }

        public Table<UserSignature> UserSignatures
        {
            get { return GetTable<UserSignature>(); }
        }

        /// <summary>
        /// An item's InventoryAlias set is an association loaded through this context on first use,
        /// so read it before the context is disposed.
        /// </summary>
        public Table<Inventory> Inventories
        {
            get { return GetTable<Inventory>(); }
        }

        public Table<SupplierJournal> SupplierJournals
        {
            get { return GetTable<SupplierJournal>(); }
        }

        public Table<CCVHeader> CCVHeaders
        {
            get { return GetTable<CCVHeader>(); }
        }

        public Table<CCVLine> CCVLines
        {
            get { return GetTable<CCVLine>(); }
        }

        public Table<OrderHeader> OrderHeaders
        {
            get { return GetTable<OrderHeader>(); }
        }

        public Table<OrderLine> OrderLines
        {
            get { return GetTable<OrderLine>(); }
        }

        public Table<SupplierInvoiceHeader> SupplierInvoiceHeaders
        {
            get { return GetTable<SupplierInvoiceHeader>(); }
        }

        public Table<SupplierInvoiceLine> SupplierInvoiceLines
        {
            get { return GetTable<SupplierInvoiceLine>(); }
        }

        public Table<GRVHeader> GRVHeaders
        {
            get { return GetTable<GRVHeader>(); }
        }

        public Table<GRVLine> GRVLines
        {
            get { return GetTable<GRVLine>(); }
        }

        public Table<QuoteHeader> QuoteHeaders
        {
            get { return GetTable<QuoteHeader>(); }
        }

        public Table<QuoteLine> QuoteLines
        {
            get { return GetTable<QuoteLine>(); }
        }

        public Table<CreditNoteHeader> CreditNoteHeaders
        {
            get { return GetTable<CreditNoteHeader>(); }
        }

        public Table<CreditNoteLine> CreditNoteLines
        {
            get { return GetTable<CreditNoteLine>(); }
        }

        public Table<CreditExchangeHeader> CreditExchangeHeaders
        {
            get { return GetTable<CreditExchangeHeader>(); }
        }

        /// <summary>
        /// Holds stock kept at customers, one row per movement, found by CustomerNumber;
        /// ConsignmentTables below holds supplier consignment movements.
        /// </summary>
        public Table<CustConsignment> CustConsignments
        {
            get { return GetTable<CustConsignment>(); }
        }

        /// <summary>
        /// Consignment.GetConsignmentUsageInfoHeader looks here for the USAGEINVOICE row of a
        /// ConsInvNo.
        /// </summary>
        public Table<ConsignmentTable> ConsignmentTables
        {
            get { return GetTable<ConsignmentTable>(); }
        }

        public Table<InvoiceHeaderCon> InvoiceHeaderCons
        {
            get { return GetTable<InvoiceHeaderCon>(); }
        }

        /// <summary>
        /// Joined to InvoiceHeaderCons on ConsInvoiceNumber, which is the header's key.
        /// </summary>
        public Table<InvoiceLineCon> InvoiceLineCons
        {
            get { return GetTable<InvoiceLineCon>(); }
        }
    }
}
