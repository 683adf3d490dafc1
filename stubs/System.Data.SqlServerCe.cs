// Stand-in for System.Data.SqlServerCe (SQL Server Compact), whose engine is native Windows code.
// It hands on to SQLite through Mono.Data.Sqlite: the .sdf file named by "Data Source" is an SQLite file.
// Dates are kept as text 'yyyy-MM-dd HH:mm:ss', so SQL compares them as strings.
// Type names are answered as SQL Server Compact names them. Only the members that the project calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : IDisposable
    {
        internal SqliteConnection sqlite;

        public SqlCeConnection(string connectionString)
        {
            // as SQL CE: opening a missing database file fails
            sqlite = new SqliteConnection("Data Source=" + Plik(connectionString) + ";FailIfMissing=True");
        }

        // the file of a SQL CE connection string: "Data Source=<file>[;Password=...]", path maybe quoted
        internal static string Plik(string connectionString)
        {
            // Only Data Source is taken from the string and every other key is dropped. A Password
            // therefore neither encrypts a new file nor unlocks an existing one, as it would in
            // SQL Server Compact.
            foreach (string czesc in connectionString.Split(';'))
            {
                int r = czesc.IndexOf('=');
                if (r < 0) continue;
                string klucz = czesc.Substring(0, r).Replace(" ", "").ToLowerInvariant();
                if (klucz != "datasource") continue;
                string plik = czesc.Substring(r + 1).Trim().Trim('"', '\'');
                return Path.DirectorySeparatorChar == '/' ? plik.Replace('\\', '/') : plik;
            }
            throw new ArgumentException("No Data Source in the connection string: " + connectionString);
        }

        public ConnectionState State { get { return sqlite.State; } }
        public void Open() { sqlite.Open(); }
        public void Close() { sqlite.Close(); }
        public SqlCeCommand CreateCommand() { return new SqlCeCommand(this); }
        public void Dispose() { sqlite.Dispose(); }
    }

    public class SqlCeEngine : IDisposable
    {
        private string plik;

        public SqlCeEngine(string connectionString) { plik = SqlCeConnection.Plik(connectionString); }

        public void CreateDatabase()
        {
            // SQL Server Compact reports an existing file as a SqlCeException; this stub throws an
            // IOException, so a catch written for SqlCeException will not see it.
            if (File.Exists(plik)) throw new IOException("The database file already exists: " + plik);
            SqliteConnection.CreateFile(plik);
        }

        public void Dispose() { }
    }

    public class SqlCeParameterCollection
    {
        internal List<KeyValuePair<string, object>> lista = new List<KeyValuePair<string, object>>();

        public void AddWithValue(string parameterName, object value)
        {
            if (value is DateTime) value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            lista.Add(new KeyValuePair<string, object>(parameterName, value ?? DBNull.Value));
        }

        public void Clear() { lista.Clear(); }
    }

    public class SqlCeCommand : IDisposable
    {
        private SqlCeConnection polaczenie;
        private SqlCeParameterCollection parametry = new SqlCeParameterCollection();

        internal SqlCeCommand(SqlCeConnection connection) { polaczenie = connection; CommandType = CommandType.Text; }

        public string CommandText { get; set; }
        /// <summary>
        /// CommandType is stored but never read, so CommandText always runs as SQL. SQL Server
        /// Compact instead treats the text as a table name under CommandType.TableDirect.
        /// </summary>
        public CommandType CommandType { get; set; }
        public SqlCeParameterCollection Parameters { get { return parametry; } }

        // a fresh SQLite command for each run, so the command can be reused while an earlier reader is open
        private SqliteCommand Polecenie()
        {
            SqliteCommand c = polaczenie.sqlite.CreateCommand();
            c.CommandText = CommandText;
            foreach (KeyValuePair<string, object> p in parametry.lista)
                c.Parameters.Add(new SqliteParameter(p.Key, p.Value));
            return c;
        }

        public SqlCeDataReader ExecuteReader()
        {
            SqliteCommand c = Polecenie();
            return new SqlCeDataReader(c, c.ExecuteReader());
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand c = Polecenie()) return c.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            using (SqliteCommand c = Polecenie()) return c.ExecuteScalar();
        }

        public void Dispose() { }
    }

    public class SqlCeDataReader : IDisposable
    {
        private SqliteCommand polecenie;
        private SqliteDataReader r;

        internal SqlCeDataReader(SqliteCommand command, SqliteDataReader reader) { polecenie = command; r = reader; }

        public int FieldCount { get { return r.FieldCount; } }
        public bool Read() { return r.Read(); }
        public bool IsDBNull(int i) { return r.IsDBNull(i); }
        public string GetName(int i) { return r.GetName(i); }

        // the value as SQLite holds it; a date that SQLite cannot read comes back as its text
        private object Wartosc(int i)
        {
            if (r.IsDBNull(i)) throw new SqlNullValueException("Data is Null. This method or property cannot be called on Null values.");
            try { return r.GetValue(i); }
            catch (FormatException) { return r.GetString(i); }
        }

        public string GetString(int i)
        {
            object w = Wartosc(i);
            if (w is DateTime) return r.GetString(i);
            // SQL Server Compact throws InvalidCastException when a typed getter does not match
            // the column's type. This stub instead converts whatever SQLite holds, so GetString on
            // an integer column gives its digits, and GetInt32 on the text "12" gives 12.
            return Convert.ToString(w, CultureInfo.InvariantCulture);
        }

        public int GetInt32(int i) { return Convert.ToInt32(Wartosc(i), CultureInfo.InvariantCulture); }
        public double GetDouble(int i) { return Convert.ToDouble(Wartosc(i), CultureInfo.InvariantCulture); }
        public float GetFloat(int i) { return Convert.ToSingle(Wartosc(i), CultureInfo.InvariantCulture); }

        public DateTime GetDateTime(int i)
        {
            object w = Wartosc(i);
            if (!(w is string)) return Convert.ToDateTime(w, CultureInfo.InvariantCulture);
            string s = ((string)w).Trim();
            if (s == "") return new DateTime(1900, 1, 1); // SQL Server reads '' as 1900-01-01
            return DateTime.ParseExact(s, new string[] { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss.FFFFFFF" },
                CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        public object GetValue(int i)
        {
            if (r.IsDBNull(i)) return DBNull.Value;
            if (GetDataTypeName(i) == "DateTime") return GetDateTime(i);
            return Wartosc(i);
        }

        // SQL Server Compact's name of the column's type, from the declared type, else from the value
        public string GetDataTypeName(int i)
        {
            string typ = r.GetDataTypeName(i).ToLowerInvariant();
            int nawias = typ.IndexOf('(');
            if (nawias >= 0) typ = typ.Substring(0, nawias);
            switch (typ.Trim())
            {
                case "nvarchar": case "varchar": case "nchar": case "char": case "ntext": case "text": return "NVarChar";
                case "datetime": case "date": return "DateTime";
                case "float": case "double": return "Float";
                case "real": return "Real";
                case "int": case "integer": return "Int";
                case "bigint": return "BigInt";
                case "smallint": return "SmallInt";
                case "tinyint": return "TinyInt";
                case "bit": return "Bit";
                case "numeric": case "decimal": return "Numeric";
            }
            Type t = r.GetFieldType(i);
            if (t == typeof(long) || t == typeof(int)) return "Int";
            if (t == typeof(double) || t == typeof(float)) return "Float";
            return "NVarChar";
        }

        public void Close()
        {
            r.Close();
            polecenie.Dispose();
        }

        public void Dispose() { Close(); }
    }
}
