/*
 * LINQ to SQL context of the gift card sales, with its own connection string (App.config's
 * MelvinixGC.GCSettings.ConnectionString, which may name the ERP's database).
 */
using System;
using System.Configuration;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace MelvinixGC
{
    public static class GCSettings
    {
        public static string ConnectionString { get; set; } = ConfigurationManager.ConnectionStrings["MelvinixGC.GCSettings.ConnectionString"]?.ConnectionString;
    }

    public class GCLINQDataContext : DataContext
    {
        static readonly MappingSource mappingSource = new AttributeMappingSource();

        public GCLINQDataContext() : base(GCSettings.ConnectionString, mappingSource)
        {
        }

        public Table<GCHeader> GCHeaders
        {
            get { return GetTable<GCHeader>(); }
        }

        public Table<GCLine> GCLines
        {
            get { return GetTable<GCLine>(); }
        }
    }

    /// <summary>
    /// A sale of gift cards.
    /// </summary>
    [Table(Name = "dbo.GCHeader")]
    public class GCHeader
    {
        [Column(IsPrimaryKey = true)] public string GCNumber { get; set; }
        [Column] public string CustomerNumber { get; set; }
        [Column] public DateTime? GCDate { get; set; }
        [Column] public double? Total { get; set; }
    }

    /// <summary>
    /// One card sold, by its number, with the amount loaded on it.
    /// </summary>
    [Table(Name = "dbo.GCLine")]
    public class GCLine
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int GCLineID { get; set; }
        [Column] public string GCNumber { get; set; }
        [Column] public string CardNumber { get; set; }
        [Column] public double? Amount { get; set; }
    }
}
