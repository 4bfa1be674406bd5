/*
 * Maps one row of dbo.Journal onto a LINQ to SQL entity that announces its own changes. Each
 * property setter compares the new value with its backing field. Only when they differ does it
 * raise PropertyChanging before the write and PropertyChanged after it, which lets a DataContext
 * follow edits as they happen. JournalKey is filled in by the database on insert and copied back
 * into the object. The money columns are nullable doubles, while Posted cannot be null.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
namespace SolriTec
{
	/// <summary>
	///  Journal Entries
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Journal")]
	public class Journal : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private int _JournalKey;
		private string _Client;
		private global::System.Nullable<System.DateTime> _JournalDate;
		private string _JournalDesc;
		private string _Reference;
		private global::System.Nullable<double> _Amount;
		private string _RefInv;
		private string _Reason;
		private global::System.Nullable<double> _IntAmount;
		private global::System.Nullable<double> _Balance;
		private bool _Posted;
		public Journal()
		{
		}
		/// <summary>
		/// IsDbGenerated means any value set here is left out of the INSERT, and AutoSync.OnInsert
		/// copies the identity the server assigned back into this field after SubmitChanges.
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
				// Assigning the value the field already holds raises no events, so the context
				// does not see the row as changed.
				if ((this._JournalKey != value))
				{
					// PropertyChanging must fire before the field is overwritten so that a
					// tracking context can record the original value first.
					this.SendPropertyChanging();
					this._JournalKey = value;
					this.SendPropertyChanged("JournalKey");
				}
			}
		}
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
					this.SendPropertyChanging();
					this._Client = value;
					this.SendPropertyChanged("Client");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JournalDate", DbType="DateTime")]
		public global::System.Nullable<System.DateTime> JournalDate
		{
			get
			{
				return this._JournalDate;
			}
			set
			{
				// Nullable comparison: null against null counts as equal, and null against a date
				// counts as a change.
				if ((this._JournalDate != value))
				{
					this.SendPropertyChanging();
					this._JournalDate = value;
					this.SendPropertyChanged("JournalDate");
				}
			}
		}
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
					this.SendPropertyChanging();
					this._JournalDesc = value;
					this.SendPropertyChanged("JournalDesc");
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
					this.SendPropertyChanging();
					this._Reference = value;
					this.SendPropertyChanged("Reference");
				}
			}
		}
		/// <summary>
		/// Float maps to double, and a null Amount stays null in the column rather than becoming
		/// zero.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Amount", DbType="Float")]
		public global::System.Nullable<double> Amount
		{
			get
			{
				return this._Amount;
			}
			set
			{
				if ((this._Amount != value))
				{
					this.SendPropertyChanging();
					this._Amount = value;
					this.SendPropertyChanged("Amount");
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
					this.SendPropertyChanging();
					this._RefInv = value;
					this.SendPropertyChanged("RefInv");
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
					this.SendPropertyChanging();
					this._Reason = value;
					this.SendPropertyChanged("Reason");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IntAmount", DbType="Float")]
		public global::System.Nullable<double> IntAmount
		{
			get
			{
				return this._IntAmount;
			}
			set
			{
				if ((this._IntAmount != value))
				{
					this.SendPropertyChanging();
					this._IntAmount = value;
					this.SendPropertyChanged("IntAmount");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Balance", DbType="Float")]
		public global::System.Nullable<double> Balance
		{
			get
			{
				return this._Balance;
			}
			set
			{
				if ((this._Balance != value))
				{
					this.SendPropertyChanging();
					this._Balance = value;
					this.SendPropertyChanged("Balance");
				}
			}
		}
		/// <summary>
		/// Bit NOT NULL maps to a plain bool, so a new entity holds false unless it is set.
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
					this.SendPropertyChanging();
					this._Posted = value;
					this.SendPropertyChanged("Posted");
				}
			}
		}
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Passes one shared argument object with an empty property name rather than the name of
		/// the column being changed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
            if ((this.PropertyChanging != null))
			{
                this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates a new PropertyChangedEventArgs that carries the exact property name, so
		/// listeners can tell which column changed.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
            if ((this.PropertyChanged != null))
			{
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
        /// <summary>
        /// Created once for the type and reused on every PropertyChanging raise, which avoids an
        /// allocation on each setter call.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    }
}
