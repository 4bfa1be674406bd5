-- The database the printing code reads (SQLite). Create an empty one with:
--   sqlite3 NewDataSQL.sdf < db/schema.sql

CREATE TABLE Parameters (
    TradingName NVARCHAR,
    RegisteredName NVARCHAR,
    Address1 NVARCHAR,
    Address2 NVARCHAR,
    Address3 NVARCHAR,
    Address4 NVARCHAR,
    AddressCode NVARCHAR,
    PostalAddress1 NVARCHAR,
    PostalAddress2 NVARCHAR,
    PostalAddress3 NVARCHAR,
    PostalAddress4 NVARCHAR,
    PostalAddressCode NVARCHAR,
    TelWorkCode NVARCHAR,
    TelWorkNumber NVARCHAR,
    TelFaxCode NVARCHAR,
    TelFaxNumber NVARCHAR,
    TelCellNumber NVARCHAR,
    EmailAddress NVARCHAR,
    VATNumber NVARCHAR,
    RegistrationNumber NVARCHAR,
    AccountName NVARCHAR,
    BankName NVARCHAR,
    BranchCode NVARCHAR,
    AccountType NVARCHAR,
    AccountHolder NVARCHAR,
    AccountNumber NVARCHAR,
    Logo BLOB,
    TradingName2 NVARCHAR,
    RegisteredName2 NVARCHAR,
    Address12 NVARCHAR,
    Address22 NVARCHAR,
    Address32 NVARCHAR,
    Address42 NVARCHAR,
    AddressCode2 NVARCHAR,
    PostalAddress12 NVARCHAR,
    PostalAddress22 NVARCHAR,
    PostalAddress32 NVARCHAR,
    PostalAddress42 NVARCHAR,
    PostalAddressCode2 NVARCHAR,
    TelWorkCode2 NVARCHAR,
    TelWorkNumber2 NVARCHAR,
    TelFaxCode2 NVARCHAR,
    TelFaxNumber2 NVARCHAR,
    TelCellNumber2 NVARCHAR,
    EmailAddress2 NVARCHAR,
    Logo2 BLOB,
    -- The company's settings (MelvinixDataLib.Parameters, FinancialDLLinq, Customers).
    QuotationString NVARCHAR,
    EnableInvoiceExtra BIT,
    InvoiceExtraType NVARCHAR,
    DisableAgeingOnInvoicePrint BIT,
    StatementDay INTEGER,
    CustAgeingByStatementDate BIT,
    PrintBankDetailOnCashInvoice BIT,
    CashAccountCust NVARCHAR
);

CREATE TABLE Journal (
    JournalKey INTEGER PRIMARY KEY AUTOINCREMENT,
    Client NVARCHAR,
    JournalDate DATETIME,
    JournalDesc NVARCHAR,
    Reference NVARCHAR,
    Amount FLOAT,
    RefInv NVARCHAR,
    Reason NVARCHAR,
    IntAmount FLOAT,
    Balance FLOAT,
    Posted BIT NOT NULL DEFAULT 0
);

CREATE TABLE JournalLegal (
    JournalKey INTEGER PRIMARY KEY AUTOINCREMENT,
    Client NVARCHAR,
    JournalDate DATETIME,
    JournalDesc NVARCHAR,
    Reference NVARCHAR,
    Amount FLOAT,
    Balance FLOAT
);

CREATE TABLE TermsCond (
    DocName NVARCHAR PRIMARY KEY,
    TermsConditions NVARCHAR
);

CREATE TABLE InvoiceSerial (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    InvoiceNumber NVARCHAR,
    SerialNumber NVARCHAR
);

-- The users of the ERP and the printers their documents go to (queue names of this machine).
CREATE TABLE Users (
    UserName NVARCHAR PRIMARY KEY,
    A4Printer NVARCHAR,
    ReceiptPrinter NVARCHAR,
    EmailAddress NVARCHAR,
    BranchCode NVARCHAR
);

CREATE TABLE Customer (
    CustomerNumber NVARCHAR PRIMARY KEY,
    CustomerName NVARCHAR,
    Initial NVARCHAR,
    CustomertFirstName NVARCHAR,
    Title NVARCHAR,
    Address1 NVARCHAR,
    Address2 NVARCHAR,
    Address3 NVARCHAR,
    Address4 NVARCHAR,
    AddressCode NVARCHAR,
    PostalAddress1 NVARCHAR,
    PostalAddress2 NVARCHAR,
    PostalAddress3 NVARCHAR,
    PostalAddress4 NVARCHAR,
    PostalAddressCode NVARCHAR,
    VatNumber NVARCHAR,
    CreditLimit FLOAT,
    PaymentTerms INTEGER,
    SettlementTerms INTEGER,
    Discount INTEGER,
    CreditBalance FLOAT,
    Currency NVARCHAR,
    IdCoNo NVARCHAR,
    EmailAddress NVARCHAR,
    TelCellNumber NVARCHAR,
    CompanyRegNumber NVARCHAR,
    Ageing01 FLOAT NOT NULL DEFAULT 0,
    Ageing02 FLOAT NOT NULL DEFAULT 0,
    Ageing03 FLOAT NOT NULL DEFAULT 0,
    Ageing04 FLOAT NOT NULL DEFAULT 0,
    Ageing05 FLOAT NOT NULL DEFAULT 0
);

CREATE TABLE Supplier (
    SupplierNumber NVARCHAR PRIMARY KEY,
    SupplierName NVARCHAR,
    Address1 NVARCHAR,
    Address2 NVARCHAR,
    Address3 NVARCHAR,
    Address4 NVARCHAR,
    AddressCode NVARCHAR,
    PostalAddress1 NVARCHAR,
    PostalAddress2 NVARCHAR,
    PostalAddress3 NVARCHAR,
    PostalAddress4 NVARCHAR,
    PostalAddressCode NVARCHAR,
    VATNumber NVARCHAR,
    Ageing01 FLOAT,
    Ageing02 FLOAT,
    Ageing03 FLOAT,
    Ageing04 FLOAT,
    Ageing05 FLOAT
);

CREATE TABLE InventoryBackOrder (
    BONumber NVARCHAR PRIMARY KEY,
    CustomerNumber NVARCHAR,
    BODate DATETIME,
    Reference NVARCHAR
);

CREATE TABLE InventoryBackOrderLine (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    BONumber NVARCHAR,
    PartNumber NVARCHAR,
    Description NVARCHAR,
    IsAlias BIT NOT NULL DEFAULT 0,
    Colour NVARCHAR,
    Size NVARCHAR,
    Quantity FLOAT NOT NULL DEFAULT 0
);

CREATE TABLE SupplierJournal (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Supplier NVARCHAR,
    InvDate DATETIME,
    JournalDesc NVARCHAR,
    Reference NVARCHAR,
    Amount FLOAT,
    AccBalance FLOAT,
    Reason NVARCHAR
);

CREATE TABLE CCVHeader (
    CCVNumber NVARCHAR PRIMARY KEY,
    SupplierNumber NVARCHAR,
    CCVDate DATETIME,
    Reference NVARCHAR
);

CREATE TABLE CCVLine (
    CCVLineID INTEGER PRIMARY KEY AUTOINCREMENT,
    CCVNumber NVARCHAR,
    PartNumber NVARCHAR,
    Description NVARCHAR,
    IsAlias BIT NOT NULL DEFAULT 0,
    Size NVARCHAR,
    SerialNumber NVARCHAR,
    Quantity FLOAT,
    Price FLOAT
);

CREATE TABLE OrderHeader (
    OrderNumber NVARCHAR PRIMARY KEY,
    SupplierNumber NVARCHAR,
    OrderDate DATETIME,
    Reference NVARCHAR
);

CREATE TABLE OrderLine (
    OLineID INTEGER PRIMARY KEY AUTOINCREMENT,
    OrderNumber NVARCHAR,
    PartNumber NVARCHAR,
    AliasItemcode NVARCHAR,
    Description NVARCHAR,
    IsAlias BIT NOT NULL DEFAULT 0,
    Colour NVARCHAR,
    Size NVARCHAR,
    Quantity FLOAT,
    Price FLOAT,
    Total FLOAT
);

CREATE TABLE SupplierInvoiceHeader (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    SupplierNumber NVARCHAR,
    InvoiceNumber NVARCHAR,
    InvoiceDate DATETIME
);

CREATE TABLE SupplierInvoiceLine (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    InvoiceID INTEGER NOT NULL DEFAULT 0,
    PartNumber NVARCHAR,
    Description NVARCHAR,
    Quantity FLOAT,
    Price FLOAT
);

CREATE TABLE GRVHeader (
    GRVNumber NVARCHAR PRIMARY KEY,
    SupplierNumber NVARCHAR,
    GRVDate DATETIME,
    Reference NVARCHAR
);

CREATE TABLE GRVLine (
    GLineID INTEGER PRIMARY KEY AUTOINCREMENT,
    GRVNumber NVARCHAR,
    PartNumber NVARCHAR,
    Description NVARCHAR,
    IsAlias BIT NOT NULL DEFAULT 0,
    Size NVARCHAR,
    Quantity FLOAT,
    Price FLOAT
);

CREATE TABLE InvoiceHeader (
    InvoiceNumber NVARCHAR PRIMARY KEY,
    CustomerNumber NVARCHAR,
    InvoiceDate DATETIME,
    PaymentType NVARCHAR,
    UseAddr2 BIT,
    IsInternational BIT,
    IsConsignment BIT NOT NULL DEFAULT 0,
    TransactionClosed BIT NOT NULL DEFAULT 0,
    ClosedDate DATETIME,
    Printed BIT NOT NULL DEFAULT 0,
    DNPrinted BIT NOT NULL DEFAULT 0,
    Reference NVARCHAR,
    DeliveryDate DATETIME
);

CREATE TABLE InvoiceLine (
    ILineID INTEGER PRIMARY KEY AUTOINCREMENT,
    InvoiceNumber NVARCHAR,
    PartNumber NVARCHAR,
    Description NVARCHAR,
    IsAlias BIT NOT NULL DEFAULT 0,
    Colour NVARCHAR,
    Size NVARCHAR,
    SerialNumber NVARCHAR,
    Quantity FLOAT NOT NULL DEFAULT 0,
    Price FLOAT NOT NULL DEFAULT 0,
    Total FLOAT NOT NULL DEFAULT 0
);

CREATE TABLE InvoiceExtra (
    InvoiceNumber NVARCHAR PRIMARY KEY,
    ExtraInfo NVARCHAR
);

CREATE TABLE TransfersIBTHeader (
    IBTNumber NVARCHAR PRIMARY KEY,
    CustomerNumber NVARCHAR,
    IBTDate DATETIME
);

CREATE TABLE TransfersIBTLine (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    IBTNumber NVARCHAR,
    PartNumber NVARCHAR,
    Description NVARCHAR,
    IsAlias BIT NOT NULL DEFAULT 0,
    AliasItemcode NVARCHAR,
    Colour NVARCHAR,
    Size NVARCHAR,
    ConsTransQty FLOAT NOT NULL DEFAULT 0,
    OHTransQty FLOAT NOT NULL DEFAULT 0,
    MarkUpTotal FLOAT NOT NULL DEFAULT 0,
    SerialItem BIT NOT NULL DEFAULT 0,
    SerailNumber NVARCHAR,
    Warehouse NVARCHAR
);

CREATE TABLE TransferRequestHeader (
    TRNumber NVARCHAR PRIMARY KEY,
    FromBranchCode NVARCHAR,
    SupplierNumber NVARCHAR
);

CREATE TABLE TransferRequestLine (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    TRNumber NVARCHAR,
    BranchCode NVARCHAR,
    PartNumber NVARCHAR,
    Description NVARCHAR,
    Quantity FLOAT NOT NULL DEFAULT 0
);

CREATE TABLE Inventory (
    PartNumber NVARCHAR PRIMARY KEY,
    Description NVARCHAR,
    Barcode NVARCHAR,
    InventoryGroup NVARCHAR,
    InventoryType NVARCHAR,
    InventoryCategory NVARCHAR
);

CREATE TABLE InventoryAlias (
    Alias NVARCHAR PRIMARY KEY,
    PartNumber NVARCHAR,
    AliasBarcode NVARCHAR,
    AltCost FLOAT NOT NULL DEFAULT 0
);

CREATE TABLE UserSignature (
    UserName NVARCHAR PRIMARY KEY,
    Signature BLOB
);

-- Document number sequences, one row per kind of document and branch: the next number, and the
-- code put in front of it.
CREATE TABLE NumberSequence (
    DocType INTEGER NOT NULL,
    Prefix NVARCHAR NOT NULL,
    BranchCode NVARCHAR NOT NULL,
    Code NVARCHAR,
    NextNumber INTEGER NOT NULL DEFAULT 1,
    PRIMARY KEY (DocType, BranchCode)
);

-- Mails sent, as MelvinixCore.Classes.MailLog records them.
CREATE TABLE MailLog (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    MessageID NVARCHAR,
    SentDate DATETIME,
    MailFrom NVARCHAR,
    MailTo NVARCHAR,
    Subject NVARCHAR,
    Attachments NVARCHAR,
    Source NVARCHAR,
    LinkType NVARCHAR,
    AccountNumber NVARCHAR
);

CREATE TABLE QuoteHeader (
    QuoteNumber NVARCHAR PRIMARY KEY,
    CustomerNumber NVARCHAR,
    QuoteDate DATETIME,
    Reference NVARCHAR
);

CREATE TABLE QuoteLine (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    QuoteNumber NVARCHAR,
    PartNumber NVARCHAR,
    Description NVARCHAR,
    IsAlias BIT NOT NULL DEFAULT 0,
    Colour NVARCHAR,
    Size NVARCHAR,
    Quantity FLOAT,
    Price FLOAT
);

CREATE TABLE CreditNoteHeader (
    CreditNoteNumber NVARCHAR PRIMARY KEY,
    CustomerNumber NVARCHAR,
    CreditNoteDate DATETIME,
    UseAddr2 BIT
);

CREATE TABLE CreditNoteLine (
    CNLineID INTEGER PRIMARY KEY AUTOINCREMENT,
    CreditNoteNumber NVARCHAR,
    PartNumber NVARCHAR,
    Description NVARCHAR,
    IsAlias BIT NOT NULL DEFAULT 0,
    Size NVARCHAR,
    Quantity FLOAT,
    Price FLOAT
);

CREATE TABLE CreditExchangeHeader (
    CreditExchangeNumber NVARCHAR PRIMARY KEY,
    CustomerNumber NVARCHAR,
    ExchangeDate DATETIME
);

CREATE TABLE CreditExchangeCreditLine (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    CreditExchangeNumber NVARCHAR,
    PartNumber NVARCHAR,
    Description NVARCHAR,
    IsAlias BIT NOT NULL DEFAULT 0,
    Colour NVARCHAR,
    Size NVARCHAR,
    Quantity FLOAT,
    Price FLOAT
);

CREATE TABLE CreditExchangeInvoiceLine (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    CreditExchangeNumber NVARCHAR,
    PartNumber NVARCHAR,
    Description NVARCHAR,
    IsAlias BIT NOT NULL DEFAULT 0,
    Colour NVARCHAR,
    Size NVARCHAR,
    Quantity FLOAT,
    Price FLOAT
);

-- Stock on consignment at customers: every movement, with its value at cost.
CREATE TABLE CustConsignment (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    CustomerNumber NVARCHAR,
    DocType NVARCHAR,
    PartNumber NVARCHAR,
    AliasItemcode NVARCHAR,
    TransQty FLOAT NOT NULL DEFAULT 0,
    TransTotal FLOAT NOT NULL DEFAULT 0
);

-- Gift card sales (read through MelvinixGC's own context).
CREATE TABLE GCHeader (
    GCNumber NVARCHAR PRIMARY KEY,
    CustomerNumber NVARCHAR,
    GCDate DATETIME,
    Total FLOAT
);

CREATE TABLE GCLine (
    GCLineID INTEGER PRIMARY KEY AUTOINCREMENT,
    GCNumber NVARCHAR,
    CardNumber NVARCHAR,
    Amount FLOAT
);

-- Stock held on consignment from suppliers: every movement, and the usage invoices that bill it.
CREATE TABLE ConsignmentTable (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    DocumentNo NVARCHAR,
    ConsInvNo NVARCHAR,
    DocType NVARCHAR,
    Paid BIT NOT NULL DEFAULT 0,
    PartNumber NVARCHAR,
    AliasItemcode NVARCHAR,
    TransDate DATETIME,
    TransQty FLOAT NOT NULL DEFAULT 0,
    UnitCostPrice FLOAT NOT NULL DEFAULT 0,
    TransTotal FLOAT NOT NULL DEFAULT 0,
    InvCost FLOAT NOT NULL DEFAULT 0
);

-- Consignment invoices to customers.
CREATE TABLE InvoiceHeaderCon (
    ConsInvoiceNumber NVARCHAR PRIMARY KEY,
    CustomerNumber NVARCHAR,
    InvoiceDate DATETIME
);

CREATE TABLE InvoiceLineCon (
    LineID INTEGER PRIMARY KEY AUTOINCREMENT,
    ConsInvoiceNumber NVARCHAR,
    PartNumber NVARCHAR,
    Description NVARCHAR,
    Quantity FLOAT NOT NULL DEFAULT 0,
    Total FLOAT NOT NULL DEFAULT 0
);
