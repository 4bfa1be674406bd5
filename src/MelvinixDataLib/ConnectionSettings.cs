/*
 * The connection settings of the data library: the connection string that DataDataContext and
 * MelvinixDataContext use, read from App.config's connectionStrings.
 */
using System.Configuration;

namespace MelvinixDataLib
{
    public sealed class ConnectionSettings
    {
        public static ConnectionSettings Default { get; } = new ConnectionSettings();

        public string NewDataSQLConnectionString { get; set; } = ConfigurationManager.ConnectionStrings["MelvinixDataLib.ConnectionSettings.NewDataSQLConnectionString"]?.ConnectionString;
    }
}
