using System;
using System.Configuration;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using Xunit;

// Every test class shares the one stand-in database.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OCSSML.Tests {
    // Puts rows into the database by the program's DSN, with parameterized SQL.
    static class Db {
        public static void Clear(params string[] tables) {
            foreach (string table in tables) {
                Exec("DELETE FROM " + table);
            }
        }

        // into: a table, or a table with its column list; one value a column.
        public static void Insert(string into, params object[] values) {
            Exec("INSERT INTO " + into + " VALUES (" + string.Join(",", values.Select(v => "?")) + ")", values);
        }

        public static DataTable Query(string sQry, params object[] values) {
            DataTable dt = new DataTable();
            using (OdbcConnection conn = Open())
            using (OdbcDataAdapter da = new OdbcDataAdapter(Command(conn, sQry, values))) {
                da.Fill(dt);
            }
            return dt;
        }

        public static void Exec(string sQry, params object[] values) {
            using (OdbcConnection conn = Open()) {
                Command(conn, sQry, values).ExecuteNonQuery();
            }
        }

        // The new text of the log file since `before` characters.
        public static string Log(int before = 0) {
            using (var reader = new StreamReader(new FileStream("OCSSML.log", FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite))) {
                return reader.ReadToEnd().Substring(before);
            }
        }

        static OdbcConnection Open() {
            OdbcConnection conn = new OdbcConnection(ConfigurationManager.ConnectionStrings["OCSSML"].ConnectionString);
            conn.Open();
            return conn;
        }

        static OdbcCommand Command(OdbcConnection conn, string sQry, object[] values) {
            OdbcCommand cmd = new OdbcCommand(sQry, conn);
            foreach (object value in values) {
                cmd.Parameters.Add(new OdbcParameter { Value = value ?? DBNull.Value });
            }
            return cmd;
        }
    }
}
