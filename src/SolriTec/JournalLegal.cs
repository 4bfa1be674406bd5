using System;
using System.Data.Linq.Mapping;

namespace SolriTec
{
    /// <summary>
    /// A customer journal entry of the legal ledger, mapped like Journal.
    /// </summary>
    [Table(Name = "dbo.JournalLegal")]
    public class JournalLegal
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int JournalKey { get; set; }
        [Column] public string Client { get; set; }
        [Column] public DateTime? JournalDate { get; set; }
        [Column] public string JournalDesc { get; set; }
        [Column] public string Reference { get; set; }
        [Column] public double? Amount { get; set; }
        [Column] public double? Balance { get; set; }
    }
}
