// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe), storing the data in SQLite.
// The typed getters convert what SQLite stored (integer, real, text, blob) to the type asked for.
using System.Collections;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeDataReader : DbDataReader
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF"
        };

        private readonly SqliteCommand command;
        private readonly SqliteDataReader inner;

        internal SqlCeDataReader(SqliteCommand command, CommandBehavior behavior)
        {
            this.command = command;
            inner = command.ExecuteReader(behavior);
        }

        public override int Depth => 0;
        public override int FieldCount => inner.FieldCount;
        public override bool HasRows => inner.HasRows;
        public override bool IsClosed => inner.IsClosed;
        public override int RecordsAffected => inner.RecordsAffected;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));

        public override bool Read() => inner.Read();
        public override bool NextResult() => inner.NextResult();
        public override string GetName(int ordinal) => inner.GetName(ordinal);
        public override int GetOrdinal(string name) => inner.GetOrdinal(name);
        public override string GetDataTypeName(int ordinal) => inner.GetDataTypeName(ordinal);
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
        public override bool IsDBNull(int ordinal) => inner.IsDBNull(ordinal);
        /// <summary>
        /// The typed getters convert with Convert.To* from whatever SQLite returned, so reading a
        /// text or real column with GetInt32 succeeds or fails with a format or overflow error,
        /// where the real reader throws InvalidCastException unless the column has that type.
        /// </summary>
        public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal), Invariant);
        public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal), Invariant);
        public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal), Invariant);
        public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal), Invariant);
        public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal), Invariant);
        public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal), Invariant);
        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal), Invariant);
        public override char GetChar(int ordinal) => GetString(ordinal)[0];

        // SQLite's INTEGER is SQL Server's int (Int32); other declared types keep SQLite's mapping.
        public override Type GetFieldType(int ordinal)
        {
            string type = inner.GetDataTypeName(ordinal) ?? "";
            return type.Equals("INTEGER", StringComparison.OrdinalIgnoreCase) ? typeof(int) : inner.GetFieldType(ordinal);
        }

        public override DataTable GetSchemaTable()
        {
            DataTable table = inner.GetSchemaTable();
            // DataType is overwritten with GetFieldType, so INTEGER columns report Int32 here just
            // as GetValue returns them.
            foreach (DataRow row in table.Rows) row["DataType"] = GetFieldType(Convert.ToInt32(row["ColumnOrdinal"]));
            return table;
        }

        public override object GetValue(int ordinal)
        {
            object value = inner.GetValue(ordinal);
            if (value is long && GetFieldType(ordinal) == typeof(int) && (long)value >= int.MinValue && (long)value <= int.MaxValue)
                return (int)(long)value;
            return value;
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++) values[i] = GetValue(i);
            return count;
        }

        /// <summary>
        /// Unlike the real reader, which needs a bit column, this one also accepts the text "1" or
        /// "true" in any case and any nonzero number; other text gives false.
        /// </summary>
        public override bool GetBoolean(int ordinal)
        {
            object value = GetValue(ordinal);
            string text = value as string;
            if (text != null) return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            return value is bool ? (bool)value : Convert.ToInt64(value, Invariant) != 0;
        }

        public override DateTime GetDateTime(int ordinal)
        {
            object value = GetValue(ordinal);
            if (value is DateTime) return (DateTime)value;
            return DateTime.ParseExact(Convert.ToString(value, Invariant).Trim(), DateFormats, Invariant, DateTimeStyles.None);
        }

        public override string GetString(int ordinal)
        {
            object value = GetValue(ordinal);
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", Invariant);
            return value is byte[] ? Encoding.UTF8.GetString((byte[])value) : Convert.ToString(value, Invariant);
        }

        public override Guid GetGuid(int ordinal)
        {
            object value = GetValue(ordinal);
            if (value is Guid) return (Guid)value;
            return value is byte[] ? new Guid((byte[])value) : new Guid(Convert.ToString(value, Invariant));
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            object value = GetValue(ordinal);
            byte[] data = value as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(value, Invariant));
            return CopyPart(data, dataOffset, buffer, bufferOffset, length);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return CopyPart(GetString(ordinal).ToCharArray(), dataOffset, buffer, bufferOffset, length);
        }

        public override void Close()
        {
            inner.Close();
            command.Dispose();
        }

        private static long CopyPart(Array data, long dataOffset, Array buffer, int bufferOffset, int length)
        {
            if (buffer == null) return data.Length;
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }
    }
}
