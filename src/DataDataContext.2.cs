/*
 * Maps a LINQ to SQL context onto the database named NewDataSQL and exposes typed tables for
 * journal, parameter, customer, invoice serial, terms and legal journal rows. Every constructor
 * passes straight to the DataContext base. The first three use one shared attribute mapping
 * source, and the last two take the caller's own. The parameterless constructor reads its
 * connection string from application settings.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
namespace SolriTec
{
    [global::System.Data.Linq.Mapping.DatabaseAttribute(Name="NewDataSQL")]
    public class DataDataContext : System.Data.Linq.DataContext
    {				

    /// <summary>
    /// Shared by every instance built through the first three constructors, so the mapping model is
    /// built once rather than for each context.
    /// </summary>
    private static System.Data.Linq.Mapping.MappingSource mappingSource = new System.Data.Linq.Mapping.AttributeMappingSource();

    public DataDataContext() : 
            base(global::melvinix.Properties.Settings.Default.NewDataSQLConnectionString, mappingSource)
    {
    }

    public DataDataContext(string connection) : 
            base(connection, mappingSource)
    {
    }

    public DataDataContext(System.Data.IDbConnection connection) : 
            base(connection, mappingSource)
    {
    }

    public DataDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
            base(connection, mappingSource)
    {
    }

    public DataDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
            base(connection, mappingSource)
    {
    }

    /// <summary>
    /// Each table property calls GetTable on every read, so queries built from it run against this
    /// context's connection and change tracker.
    /// </summary>
    public System.Data.Linq.Table<Journal> Journals
    {
        get
        {
            return this.GetTable<Journal>();
        }
    }

    public System.Data.Linq.Table<ParameterReport> ParameterReports
    {
        get
        {
            return this.GetTable<ParameterReport>();
        }
    }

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
}
