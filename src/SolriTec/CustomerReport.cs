using System.Data.Linq.Mapping;

namespace SolriTec
{
    /// <summary>
    /// A customer row as DataDataContext maps it.
    /// </summary>
    [Table(Name = "dbo.Customer")]
    public class CustomerReport
    {
        [Column(IsPrimaryKey = true)] public string CustomerNumber { get; set; }
    }
}
