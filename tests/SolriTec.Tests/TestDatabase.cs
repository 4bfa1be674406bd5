/*
 * Builds one SQLite file per instance from db/schema.sql, points the application's connection
 * setting and current user name at it, and seeds the user and company rows that the print and mail
 * code reads. Execute opens a new connection for every call and binds values as @p0, @p1 and so
 * on, which is how the test classes insert their rows. The connection setting, the user name and
 * the Temp folder are shared across the process, so the assembly attribute runs the tests one at a
 * time.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolriTec.Tests
{
    /// <summary>
    /// A fresh database made from db/schema.sql for each test, with the company details, the
    /// logged-in user and the user's printers (the cups-pdf queues that .ci/setup adds).
    /// </summary>
    public class TestDatabase
    {
        /// <summary>
        /// A new GUID in the name gives each instance its own file in the system temp folder.
        /// </summary>
        public readonly string FilePath = Path.Combine(Path.GetTempPath(), "solritec-" + Guid.NewGuid().ToString("N") + ".sdf");

        public TestDatabase()
        {
            // The schema script runs as one command before anything else, creating the file and
            // its tables.
            Execute(File.ReadAllText(Path.Combine(ProjectRoot(), "db", "schema.sql")));
            // From here on, the application's data context opens this file, so its queries see the
            // rows the tests insert.
            MelvinixDataLib.ConnectionSettings.Default.NewDataSQLConnectionString = "Data Source=" + FilePath;
            melvinix.PubClass.PUserName = Environment.UserName;
            Execute("INSERT INTO Users (UserName, A4Printer, ReceiptPrinter, EmailAddress) VALUES (@p0, 'A4PDF', 'ReceiptPDF', 'clerk@example.com')", Environment.UserName);
            // Logo is a small PNG from Png(), and TradingName2 is the second-address name some
            // prints show.
            Execute("INSERT INTO Parameters (TradingName, Address1, Address12, TradingName2, Logo, VATNumber) VALUES ('Main Trading', 'Main Street', NULL, 'Second Trading', @p0, NULL)", Png());
            Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "Temp"));
        }

        public void Execute(string Sql, params object[] Values)
        {
            using (SqliteConnection Connection = new SqliteConnection("Data Source=" + FilePath))
            using (SqliteCommand Command = new SqliteCommand(Sql, Connection))
            {
                Connection.Open();
                for (int i = 0; i < Values.Length; i++)
                {
                    // Values bind by position to @p0, @p1 and so on, so the SQL must use those
                    // names.
                    Command.Parameters.AddWithValue("@p" + i, Values[i]);
                }
                Command.ExecuteNonQuery();
            }
        }

        public static string ProjectRoot()
        {
            string Folder = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries until it finds a folder holding db/schema.sql. At
            // the filesystem root, GetDirectoryName returns null and Path.Combine then throws.
            while (!File.Exists(Path.Combine(Folder, "db", "schema.sql")))
            {
                Folder = Path.GetDirectoryName(Folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            return Folder;
        }

        public static byte[] Png(int Width = 2)
        {
            // Returns the PNG bytes of a fresh Width-by-1 bitmap, 2x1 by default. ToArray copies
            // them out before the stream is disposed.
            using (Bitmap Image = new Bitmap(Width, 1))
            using (MemoryStream Stream = new MemoryStream())
            {
                Image.Save(Stream, ImageFormat.Png);
                return Stream.ToArray();
            }
        }
    }
}
