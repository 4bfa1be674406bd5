/*
 * Maps rows of dbo.Parameters onto a plain LINQ to SQL class. It holds trading and registered
 * names, street and postal addresses, and phone, fax, cell, email and logo fields in two sets,
 * plus VAT, registration and bank account fields. Unlike the journal entity, its setters raise no
 * change events and only assign the backing field. No column is marked as a primary key, so LINQ
 * to SQL treats the type as read-only: rows can be queried, but inserts, updates and deletes
 * through SubmitChanges are refused.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
namespace SolriTec
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Parameters")]
	public class ParameterReport
	{
		/// <summary>
		/// Backing fields named in each column's Storage setting. LINQ to SQL writes query results
		/// into these fields directly and does not go through the property setters.
		/// </summary>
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
		/// <summary>
		/// Binary wraps the raw image bytes, and it is null when the column holds no image.
		/// </summary>
		private global::System.Data.Linq.Binary _Logo;
		/// <summary>
		/// From here the fields repeat the contact and address set above with a 2 suffix, each
		/// mapped to its own column.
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
		private global::System.Data.Linq.Binary _Logo2;
		/// <summary>
		/// The parameterless constructor lets LINQ to SQL materialise rows, and every field starts
		/// as null.
		/// </summary>
		public ParameterReport()
		{
		}
		
		/// <summary>
		/// No Name is given, so the column name comes from the property name. NVarChar(50) means
		/// the server holds at most 50 characters.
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
				// String inequality compares contents, so assigning an equal string leaves the
				// field untouched. With no events to raise, the guard only skips a redundant
				// write.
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
					// Nothing in this class limits the length of a value; the NVarChar(50) limit
					// applies only at the server.
					this._RegisteredName = value;
				}
			}
		}
		
		/// <summary>
		/// Address1 through Address4 and AddressCode are separate columns with the same
		/// 50-character limit, and nothing here checks or trims their contents.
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
		
		/// <summary>
		/// PostalAddress1 through PostalAddressCode repeat that pattern for a second block of
		/// address columns.
		/// </summary>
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
		
		/// <summary>
		/// Codes are stored as text rather than numbers, so any formatting in the stored value is
		/// kept as it is.
		/// </summary>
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
		
		/// <summary>
		/// Phone details are split into a code column and a number column, both stored as text so
		/// that leading zeros and separators are kept.
		/// </summary>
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
		
		/// <summary>
		/// TelFaxCode and TelFaxNumber are separate columns, so a caller that shows a full fax
		/// entry must join the two itself.
		/// </summary>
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
		
		/// <summary>
		/// The cell number has no separate code column, unlike the work and fax numbers.
		/// </summary>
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
		
		/// <summary>
		/// EmailAddress is limited to 50 characters, while EmailAddress2 further down is
		/// NVarChar(MAX).
		/// </summary>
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
		/// VAT, registration and bank account fields appear only once; the suffixed set below has
		/// no counterparts for them.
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
		
		/// <summary>
		/// Kept as text with the same 50-character limit as the VAT number.
		/// </summary>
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
		/// AccountName through AccountNumber are held as text, so account numbers are never parsed
		/// or checked for digits in this class.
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
		
		/// <summary>
		/// BranchCode is text too, so a code with leading zeros is kept unchanged.
		/// </summary>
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
		/// An image column that may be null. UpdateCheck.Never keeps a possibly large blob out of
		/// the optimistic concurrency comparison in the WHERE clause of an UPDATE.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Logo", DbType="Image", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public global::System.Data.Linq.Binary Logo
		{
			get
			{
				return this._Logo;
			}
			set
			{
				// Binary overloads != to compare byte contents, so assigning an equal image does
				// nothing.
				if ((this._Logo != value))
				{
					this._Logo = value;
				}
			}
		}
		
		/// <summary>
		/// Start of the suffixed columns. Each mirrors the type and length of its unsuffixed
		/// counterpart, except EmailAddress2.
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
		
		/// <summary>
		/// Mirrors RegisteredName, and both are limited to 50 characters by their column types.
		/// </summary>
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
		
		/// <summary>
		/// Address12 through Address42 are Address1 through Address4 with the suffix 2 appended,
		/// matching the column names on the server.
		/// </summary>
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
		
		/// <summary>
		/// PostalAddress12 through PostalAddressCode2 mirror the first postal block in the same
		/// way.
		/// </summary>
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
		
		/// <summary>
		/// The suffixed phone and fax fields keep the same split into code and number as the first
		/// set.
		/// </summary>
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
		
		/// <summary>
		/// Like TelCellNumber, the suffixed cell number has no code column.
		/// </summary>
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
		/// The only text column in the suffixed set without the 50-character limit.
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
		/// Same mapping as Logo: nullable image bytes kept out of concurrency checks.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Logo2", DbType="Image", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public global::System.Data.Linq.Binary Logo2
		{
			get
			{
				return this._Logo2;
			}
			set
			{
				// Setting Logo2 to null when it already holds null does nothing, because the
				// Binary operators treat two nulls as equal.
				if ((this._Logo2 != value))
				{
					this._Logo2 = value;
				}
			}
		}
	}
}
