/*
 * Maps SQL tables to objects for LINQ to SQL so that report code can query them. DataDataContext
 * exposes each mapped table as a queryable property and reads the column mappings from the
 * attributes on the entity classes. Journal reports every edit through change events raised by its
 * property setters, which lets a context record what to write back on SubmitChanges; its key is
 * assigned by the database on insert. ParameterReport carries two sets of company names,
 * addresses, contact details and logos from dbo.Parameters, plus one set of registration and bank
 * fields, with plain setters and no key column.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Common;
using System.ComponentModel;

namespace SolriTec
{
    [global::System.Data.Linq.Mapping.DatabaseAttribute(Name="NewDataSQL")]
    public partial class DataDataContext : System.Data.Linq.DataContext
    {
		
		/// <summary>
		/// One static AttributeMappingSource is shared by every context built with the shorter
		/// constructors, so the attribute metadata is read once for all instances rather than once
		/// per context.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
    #region Extensibility Method Definitions
    /// <summary>
    /// Partial hook called by every constructor. Under C# partial method rules, the calls have no
    /// effect unless another part of the class supplies a body.
    /// </summary>
    partial void OnCreated();
    #endregion
		
		/// <summary>
		/// Takes NewDataSQLConnectionString from MelvinixDataLib's ConnectionSettings, so every
		/// caller that passes no connection reaches the same database.
		/// </summary>
		public DataDataContext() : 
				base(global::MelvinixDataLib.ConnectionSettings.Default.NewDataSQLConnectionString, mappingSource)
		{
			OnCreated();
		}
		
		/// <summary>
		/// Takes a connection string directly but keeps the shared attribute mapping.
		/// </summary>
		public DataDataContext(string connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		/// <summary>
		/// Works through a connection object the caller supplies instead of creating one from a
		/// string.
		/// </summary>
		public DataDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		/// <summary>
		/// This parameter hides the static mappingSource field, so the caller's mapping replaces
		/// the attribute mapping for this context only.
		/// </summary>
		public DataDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public DataDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		/// <summary>
		/// GetTable returns this context's table for the entity type. Queries built on it are
		/// turned into SQL only when enumerated, and entities read through it are tracked by this
		/// context.
		/// </summary>
		public System.Data.Linq.Table<Journal> Journals
		{
			get
			{
				return this.GetTable<Journal>();
			}
		}
		
		/// <summary>
		/// ParameterReport is bound to dbo.Parameters through its TableAttribute, although the
		/// class name differs from the table name.
		/// </summary>
		public System.Data.Linq.Table<ParameterReport> ParameterReports
		{
			get
			{
				return this.GetTable<ParameterReport>();
			}
		}
		
		/// <summary>
		/// Like the other table properties, this calls GetTable on every access, and the context
		/// hands back its same table object for a given entity type each time.
		/// </summary>
		public System.Data.Linq.Table<CustomerReport> CustomerReports
		{
			get
			{
				return this.GetTable<CustomerReport>();
			}
		}
		
		public System.Data.Linq.Table<InvoiceSerial> InvoiceSerials
		{
			get
			{
				return this.GetTable<InvoiceSerial>();
			}
		}
		
		public System.Data.Linq.Table<TermsCond> TermsConds
		{
			get
			{
				return this.GetTable<TermsCond>();
			}
		}
		
		public System.Data.Linq.Table<JournalLegal> JournalLegals
		{
			get
			{
				return this.GetTable<JournalLegal>();
			}
		}
    }
    
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Journal")]
	public partial class Journal : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with an empty property name is raised for every pending change.
		/// The change tracker only needs to know that the entity is about to change, not which
		/// member is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Nullable types mirror columns that allow NULL, while _JournalKey and _Posted back NOT
		/// NULL columns.
		/// </summary>
		private int _JournalKey;
		
		private string _Client;
		
		private System.Nullable<System.DateTime> _JournalDate;
		
		private string _JournalDesc;
		
		private string _Reference;
		
		private System.Nullable<double> _Amount;
		
		private string _RefInv;
		
		private string _Reason;
		
		private System.Nullable<double> _IntAmount;
		
		private System.Nullable<double> _Balance;
		
		private bool _Posted;
		
    #region Extensibility Method Definitions
    /// <summary>
    /// LINQ to SQL calls OnLoaded after it fills an entity from a row and OnValidate before it
    /// submits a change. The per-property Changing and Changed pairs let another part of the class
    /// check or react to a single value.
    /// </summary>
    partial void OnLoaded();
    partial void OnValidate(System.Data.Linq.ChangeAction action);
    partial void OnCreated();
    partial void OnJournalKeyChanging(int value);
    partial void OnJournalKeyChanged();
    partial void OnClientChanging(string value);
    partial void OnClientChanged();
    partial void OnJournalDateChanging(System.Nullable<System.DateTime> value);
    partial void OnJournalDateChanged();
    partial void OnJournalDescChanging(string value);
    partial void OnJournalDescChanged();
    partial void OnReferenceChanging(string value);
    partial void OnReferenceChanged();
    partial void OnAmountChanging(System.Nullable<double> value);
    partial void OnAmountChanged();
    partial void OnRefInvChanging(string value);
    partial void OnRefInvChanged();
    partial void OnReasonChanging(string value);
    partial void OnReasonChanged();
    partial void OnIntAmountChanging(System.Nullable<double> value);
    partial void OnIntAmountChanged();
    partial void OnBalanceChanging(System.Nullable<double> value);
    partial void OnBalanceChanged();
    partial void OnPostedChanging(bool value);
    partial void OnPostedChanged();
    #endregion
		
		/// <summary>
		/// OnCreated runs here for objects made in code. Rows read from the database fill the
		/// Storage fields directly, so loading a row raises no change events and calls no property
		/// hooks.
		/// </summary>
		public Journal()
		{
			OnCreated();
		}
		
		/// <summary>
		/// With IDENTITY and IsDbGenerated, the database assigns the key. AutoSync.OnInsert copies
		/// the new value back into this property after SubmitChanges inserts the row, so a new
		/// Journal keeps its default of 0 until then.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JournalKey", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int JournalKey
		{
			get
			{
				return this._JournalKey;
			}
			set
			{
				// Every setter follows the same order: skip if the value is unchanged, run the
				// Changing hook, raise PropertyChanging, assign, raise PropertyChanged with the
				// member name, then run the Changed hook. Assigning an equal value raises nothing
				// and marks nothing as modified.
				if ((this._JournalKey != value))
				{
					this.OnJournalKeyChanging(value);
					// PropertyChanging must come before the assignment, because the tracker copies
					// the original values when this event fires. Raising it afterwards would
					// record the new value as the original.
					this.SendPropertyChanging();
					this._JournalKey = value;
					this.SendPropertyChanged("JournalKey");
					this.OnJournalKeyChanged();
				}
			}
		}
		
		/// <summary>
		/// The 50-character limit from NVarChar(50) is not checked by this setter; it only applies
		/// once the value reaches the database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Client", DbType="NVarChar(50)")]
		public string Client
		{
			get
			{
				return this._Client;
			}
			set
			{
				if ((this._Client != value))
				{
					this.OnClientChanging(value);
					this.SendPropertyChanging();
					this._Client = value;
					this.SendPropertyChanged("Client");
					this.OnClientChanged();
				}
			}
		}
		
		/// <summary>
		/// For DateTime? the != comparison is lifted, so null to null counts as no change, while
		/// null to a date, or a date to null, counts as a change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JournalDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> JournalDate
		{
			get
			{
				return this._JournalDate;
			}
			set
			{
				if ((this._JournalDate != value))
				{
					this.OnJournalDateChanging(value);
					this.SendPropertyChanging();
					this._JournalDate = value;
					this.SendPropertyChanged("JournalDate");
					this.OnJournalDateChanged();
				}
			}
		}
		
		/// <summary>
		/// JournalDesc and Reason are NVarChar(MAX), so they are not held to the 50-character limit
		/// of the shorter text columns around them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JournalDesc", DbType="NVarChar(MAX)")]
		public string JournalDesc
		{
			get
			{
				return this._JournalDesc;
			}
			set
			{
				if ((this._JournalDesc != value))
				{
					this.OnJournalDescChanging(value);
					this.SendPropertyChanging();
					this._JournalDesc = value;
					this.SendPropertyChanged("JournalDesc");
					this.OnJournalDescChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reference", DbType="NVarChar(50)")]
		public string Reference
		{
			get
			{
				return this._Reference;
			}
			set
			{
				if ((this._Reference != value))
				{
					this.OnReferenceChanging(value);
					this.SendPropertyChanging();
					this._Reference = value;
					this.SendPropertyChanged("Reference");
					this.OnReferenceChanged();
				}
			}
		}
		
		/// <summary>
		/// Amount, IntAmount and Balance map Float columns to double?. The setter uses exact
		/// equality, so any difference in value, however small, raises the change events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Amount", DbType="Float")]
		public System.Nullable<double> Amount
		{
			get
			{
				return this._Amount;
			}
			set
			{
				if ((this._Amount != value))
				{
					this.OnAmountChanging(value);
					this.SendPropertyChanging();
					this._Amount = value;
					this.SendPropertyChanged("Amount");
					this.OnAmountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RefInv", DbType="NVarChar(50)")]
		public string RefInv
		{
			get
			{
				return this._RefInv;
			}
			set
			{
				if ((this._RefInv != value))
				{
					this.OnRefInvChanging(value);
					this.SendPropertyChanging();
					this._RefInv = value;
					this.SendPropertyChanged("RefInv");
					this.OnRefInvChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reason", DbType="NVarChar(MAX)")]
		public string Reason
		{
			get
			{
				return this._Reason;
			}
			set
			{
				if ((this._Reason != value))
				{
					this.OnReasonChanging(value);
					this.SendPropertyChanging();
					this._Reason = value;
					this.SendPropertyChanged("Reason");
					this.OnReasonChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IntAmount", DbType="Float")]
		public System.Nullable<double> IntAmount
		{
			get
			{
				return this._IntAmount;
			}
			set
			{
				if ((this._IntAmount != value))
				{
					this.OnIntAmountChanging(value);
					this.SendPropertyChanging();
					this._IntAmount = value;
					this.SendPropertyChanged("IntAmount");
					this.OnIntAmountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Balance", DbType="Float")]
		public System.Nullable<double> Balance
		{
			get
			{
				return this._Balance;
			}
			set
			{
				if ((this._Balance != value))
				{
					this.OnBalanceChanging(value);
					this.SendPropertyChanging();
					this._Balance = value;
					this.SendPropertyChanged("Balance");
					this.OnBalanceChanged();
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to a plain bool, so a new Journal holds false, and false is what gets
		/// inserted unless it is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Posted", DbType="Bit NOT NULL")]
		public bool Posted
		{
			get
			{
				return this._Posted;
			}
			set
			{
				if ((this._Posted != value))
				{
					this.OnPostedChanging(value);
					this.SendPropertyChanging();
					this._Posted = value;
					this.SendPropertyChanged("Posted");
					this.OnPostedChanged();
				}
			}
		}
		
		/// <summary>
		/// Both events stay null until something subscribes, which is why the Send methods check
		/// before raising them.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised only when there is a subscriber; a context tracking this entity subscribes, while
		/// an untracked object skips the call.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds new args that carry the property name, so bound controls can refresh just the
		/// member that changed.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	/// <summary>
	/// ParameterReport has no change notification and no column marked IsPrimaryKey. LINQ to
	/// SQL can read dbo.Parameters rows through it but treats them as read-only, so edits to
	/// these objects are not written back by SubmitChanges.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Parameters")]
	public partial class ParameterReport
	{

		private string _TradingName;

		private string _RegisteredName;

		private string _Address1;

		private string _Address2;

		private string _Address3;

		private string _Address4;

		private string _AddressCode;

		private string _PostalAddress1;

		private string _PostalAddress2;

		private string _PostalAddress3;

		private string _PostalAddress4;

		private string _PostalAddressCode;

		/// <summary>
		/// Work and fax numbers are each split into a code string and a number string; the cell
		/// number has no separate code field.
		/// </summary>
		private string _TelWorkCode;

		private string _TelWorkNumber;

		private string _TelFaxCode;

		private string _TelFaxNumber;

		private string _TelCellNumber;

		private string _EmailAddress;

		private string _VATNumber;

		private string _RegistrationNumber;

		private string _AccountName;

		private string _BankName;

		private string _BranchCode;

		private string _AccountType;

		private string _AccountHolder;

		private string _AccountNumber;

		private System.Data.Linq.Binary _Logo;

		/// <summary>
		/// Fields ending in 2 repeat the first set of trading and registered names, addresses,
		/// phone, fax, cell, email and logo. There is no second VAT, registration or bank field.
		/// </summary>
		private string _TradingName2;

		private string _RegisteredName2;

		private string _Address12;

		private string _Address22;

		private string _Address32;

		private string _Address42;

		private string _AddressCode2;

		private string _PostalAddress12;

		private string _PostalAddress22;

		private string _PostalAddress32;

		private string _PostalAddress42;

		private string _PostalAddressCode2;

		private string _TelWorkCode2;

		private string _TelWorkNumber2;

		private string _TelFaxCode2;

		private string _TelFaxNumber2;

		private string _TelCellNumber2;

		private string _EmailAddress2;

		private System.Data.Linq.Binary _Logo2;

		/// <summary>
		/// Empty constructor. Column values are written straight into the Storage fields named in
		/// each ColumnAttribute.
		/// </summary>
		public ParameterReport()
		{
		}

		/// <summary>
		/// Unlike Journal's setters, these raise no events and run no hooks; they only store a
		/// value that differs from the current one.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradingName", DbType="NVarChar(50)")]
		public string TradingName
		{
			get
			{
				return this._TradingName;
			}
			set
			{
				if ((this._TradingName != value))
				{
					this._TradingName = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RegisteredName", DbType="NVarChar(50)")]
		public string RegisteredName
		{
			get
			{
				return this._RegisteredName;
			}
			set
			{
				if ((this._RegisteredName != value))
				{
					this._RegisteredName = value;
				}
			}
		}

		/// <summary>
		/// The street address is four free-text lines plus AddressCode, and the postal address
		/// below uses the same layout.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address1", DbType="NVarChar(50)")]
		public string Address1
		{
			get
			{
				return this._Address1;
			}
			set
			{
				if ((this._Address1 != value))
				{
					this._Address1 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address2", DbType="NVarChar(50)")]
		public string Address2
		{
			get
			{
				return this._Address2;
			}
			set
			{
				if ((this._Address2 != value))
				{
					this._Address2 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address3", DbType="NVarChar(50)")]
		public string Address3
		{
			get
			{
				return this._Address3;
			}
			set
			{
				if ((this._Address3 != value))
				{
					this._Address3 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address4", DbType="NVarChar(50)")]
		public string Address4
		{
			get
			{
				return this._Address4;
			}
			set
			{
				if ((this._Address4 != value))
				{
					this._Address4 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressCode", DbType="NVarChar(50)")]
		public string AddressCode
		{
			get
			{
				return this._AddressCode;
			}
			set
			{
				if ((this._AddressCode != value))
				{
					this._AddressCode = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostalAddress1", DbType="NVarChar(50)")]
		public string PostalAddress1
		{
			get
			{
				return this._PostalAddress1;
			}
			set
			{
				if ((this._PostalAddress1 != value))
				{
					this._PostalAddress1 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostalAddress2", DbType="NVarChar(50)")]
		public string PostalAddress2
		{
			get
			{
				return this._PostalAddress2;
			}
			set
			{
				if ((this._PostalAddress2 != value))
				{
					this._PostalAddress2 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostalAddress3", DbType="NVarChar(50)")]
		public string PostalAddress3
		{
			get
			{
				return this._PostalAddress3;
			}
			set
			{
				if ((this._PostalAddress3 != value))
				{
					this._PostalAddress3 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostalAddress4", DbType="NVarChar(50)")]
		public string PostalAddress4
		{
			get
			{
				return this._PostalAddress4;
			}
			set
			{
				if ((this._PostalAddress4 != value))
				{
					this._PostalAddress4 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostalAddressCode", DbType="NVarChar(50)")]
		public string PostalAddressCode
		{
			get
			{
				return this._PostalAddressCode;
			}
			set
			{
				if ((this._PostalAddressCode != value))
				{
					this._PostalAddressCode = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TelWorkCode", DbType="NVarChar(50)")]
		public string TelWorkCode
		{
			get
			{
				return this._TelWorkCode;
			}
			set
			{
				if ((this._TelWorkCode != value))
				{
					this._TelWorkCode = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TelWorkNumber", DbType="NVarChar(50)")]
		public string TelWorkNumber
		{
			get
			{
				return this._TelWorkNumber;
			}
			set
			{
				if ((this._TelWorkNumber != value))
				{
					this._TelWorkNumber = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TelFaxCode", DbType="NVarChar(50)")]
		public string TelFaxCode
		{
			get
			{
				return this._TelFaxCode;
			}
			set
			{
				if ((this._TelFaxCode != value))
				{
					this._TelFaxCode = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TelFaxNumber", DbType="NVarChar(50)")]
		public string TelFaxNumber
		{
			get
			{
				return this._TelFaxNumber;
			}
			set
			{
				if ((this._TelFaxNumber != value))
				{
					this._TelFaxNumber = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TelCellNumber", DbType="NVarChar(50)")]
		public string TelCellNumber
		{
			get
			{
				return this._TelCellNumber;
			}
			set
			{
				if ((this._TelCellNumber != value))
				{
					this._TelCellNumber = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailAddress", DbType="NVarChar(50)")]
		public string EmailAddress
		{
			get
			{
				return this._EmailAddress;
			}
			set
			{
				if ((this._EmailAddress != value))
				{
					this._EmailAddress = value;
				}
			}
		}

		/// <summary>
		/// Every text column in this class is NVarChar(50) except EmailAddress2. None of the
		/// setters checks the length before a value reaches the database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VATNumber", DbType="NVarChar(50)")]
		public string VATNumber
		{
			get
			{
				return this._VATNumber;
			}
			set
			{
				if ((this._VATNumber != value))
				{
					this._VATNumber = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RegistrationNumber", DbType="NVarChar(50)")]
		public string RegistrationNumber
		{
			get
			{
				return this._RegistrationNumber;
			}
			set
			{
				if ((this._RegistrationNumber != value))
				{
					this._RegistrationNumber = value;
				}
			}
		}

		/// <summary>
		/// All six bank fields are stored as text, so account and branch numbers keep any leading
		/// zeros or separators exactly as entered.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountName", DbType="NVarChar(50)")]
		public string AccountName
		{
			get
			{
				return this._AccountName;
			}
			set
			{
				if ((this._AccountName != value))
				{
					this._AccountName = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BankName", DbType="NVarChar(50)")]
		public string BankName
		{
			get
			{
				return this._BankName;
			}
			set
			{
				if ((this._BankName != value))
				{
					this._BankName = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BranchCode", DbType="NVarChar(50)")]
		public string BranchCode
		{
			get
			{
				return this._BranchCode;
			}
			set
			{
				if ((this._BranchCode != value))
				{
					this._BranchCode = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountType", DbType="NVarChar(50)")]
		public string AccountType
		{
			get
			{
				return this._AccountType;
			}
			set
			{
				if ((this._AccountType != value))
				{
					this._AccountType = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountHolder", DbType="NVarChar(50)")]
		public string AccountHolder
		{
			get
			{
				return this._AccountHolder;
			}
			set
			{
				if ((this._AccountHolder != value))
				{
					this._AccountHolder = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountNumber", DbType="NVarChar(50)")]
		public string AccountNumber
		{
			get
			{
				return this._AccountNumber;
			}
			set
			{
				if ((this._AccountNumber != value))
				{
					this._AccountNumber = value;
				}
			}
		}

		/// <summary>
		/// The Image column is marked CanBeNull, so Logo may be null. UpdateCheck.Never keeps it
		/// out of the original-value comparison that LINQ to SQL uses for optimistic concurrency on
		/// update.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Logo", DbType="Image", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public System.Data.Linq.Binary Logo
		{
			get
			{
				return this._Logo;
			}
			set
			{
				if ((this._Logo != value))
				{
					this._Logo = value;
				}
			}
		}

		/// <summary>
		/// No column Name is given in these attributes, so each property maps to the column that
		/// bears its own name, e.g. TradingName2.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradingName2", DbType="NVarChar(50)")]
		public string TradingName2
		{
			get
			{
				return this._TradingName2;
			}
			set
			{
				if ((this._TradingName2 != value))
				{
					this._TradingName2 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RegisteredName2", DbType="NVarChar(50)")]
		public string RegisteredName2
		{
			get
			{
				return this._RegisteredName2;
			}
			set
			{
				if ((this._RegisteredName2 != value))
				{
					this._RegisteredName2 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address12", DbType="NVarChar(50)")]
		public string Address12
		{
			get
			{
				return this._Address12;
			}
			set
			{
				if ((this._Address12 != value))
				{
					this._Address12 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address22", DbType="NVarChar(50)")]
		public string Address22
		{
			get
			{
				return this._Address22;
			}
			set
			{
				if ((this._Address22 != value))
				{
					this._Address22 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address32", DbType="NVarChar(50)")]
		public string Address32
		{
			get
			{
				return this._Address32;
			}
			set
			{
				if ((this._Address32 != value))
				{
					this._Address32 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address42", DbType="NVarChar(50)")]
		public string Address42
		{
			get
			{
				return this._Address42;
			}
			set
			{
				if ((this._Address42 != value))
				{
					this._Address42 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressCode2", DbType="NVarChar(50)")]
		public string AddressCode2
		{
			get
			{
				return this._AddressCode2;
			}
			set
			{
				if ((this._AddressCode2 != value))
				{
					this._AddressCode2 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostalAddress12", DbType="NVarChar(50)")]
		public string PostalAddress12
		{
			get
			{
				return this._PostalAddress12;
			}
			set
			{
				if ((this._PostalAddress12 != value))
				{
					this._PostalAddress12 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostalAddress22", DbType="NVarChar(50)")]
		public string PostalAddress22
		{
			get
			{
				return this._PostalAddress22;
			}
			set
			{
				if ((this._PostalAddress22 != value))
				{
					this._PostalAddress22 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostalAddress32", DbType="NVarChar(50)")]
		public string PostalAddress32
		{
			get
			{
				return this._PostalAddress32;
			}
			set
			{
				if ((this._PostalAddress32 != value))
				{
					this._PostalAddress32 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostalAddress42", DbType="NVarChar(50)")]
		public string PostalAddress42
		{
			get
			{
				return this._PostalAddress42;
			}
			set
			{
				if ((this._PostalAddress42 != value))
				{
					this._PostalAddress42 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostalAddressCode2", DbType="NVarChar(50)")]
		public string PostalAddressCode2
		{
			get
			{
				return this._PostalAddressCode2;
			}
			set
			{
				if ((this._PostalAddressCode2 != value))
				{
					this._PostalAddressCode2 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TelWorkCode2", DbType="NVarChar(50)")]
		public string TelWorkCode2
		{
			get
			{
				return this._TelWorkCode2;
			}
			set
			{
				if ((this._TelWorkCode2 != value))
				{
					this._TelWorkCode2 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TelWorkNumber2", DbType="NVarChar(50)")]
		public string TelWorkNumber2
		{
			get
			{
				return this._TelWorkNumber2;
			}
			set
			{
				if ((this._TelWorkNumber2 != value))
				{
					this._TelWorkNumber2 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TelFaxCode2", DbType="NVarChar(50)")]
		public string TelFaxCode2
		{
			get
			{
				return this._TelFaxCode2;
			}
			set
			{
				if ((this._TelFaxCode2 != value))
				{
					this._TelFaxCode2 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TelFaxNumber2", DbType="NVarChar(50)")]
		public string TelFaxNumber2
		{
			get
			{
				return this._TelFaxNumber2;
			}
			set
			{
				if ((this._TelFaxNumber2 != value))
				{
					this._TelFaxNumber2 = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TelCellNumber2", DbType="NVarChar(50)")]
		public string TelCellNumber2
		{
			get
			{
				return this._TelCellNumber2;
			}
			set
			{
				if ((this._TelCellNumber2 != value))
				{
					this._TelCellNumber2 = value;
				}
			}
		}

		/// <summary>
		/// EmailAddress2 is NVarChar(MAX), while EmailAddress is NVarChar(50), so the two email
		/// fields differ in how long a value the database will hold.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailAddress2", DbType="NVarChar(MAX)")]
		public string EmailAddress2
		{
			get
			{
				return this._EmailAddress2;
			}
			set
			{
				if ((this._EmailAddress2 != value))
				{
					this._EmailAddress2 = value;
				}
			}
		}

		/// <summary>
		/// Mapped the same way as Logo: it may be null and is left out of update checks.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Logo2", DbType="Image", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public System.Data.Linq.Binary Logo2
		{
			get
			{
				return this._Logo2;
			}
			set
			{
				if ((this._Logo2 != value))
				{
					this._Logo2 = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
