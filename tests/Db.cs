using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using CommonDA;
using Xunit;

// Every test class shares the one stand-in database.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OCSSML.Tests {
    // Puts rows into the database through the program's clsOLEDB, with parameterized SQL.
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
            return clsOLEDB.DbExcute(sQry, Params(values));
        }

        public static void Exec(string sQry, params object[] values) {
            clsOLEDB.ExecuteNonQuery(sQry, Params(values));
        }

        // The new text of the log file since `before` characters.
        public static string Log(int before = 0) {
            using (var reader = new StreamReader(new FileStream("OCSSML.log", FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite))) {
                return reader.ReadToEnd().Substring(before);
            }
        }

        static ArrayList Params(object[] values) {
            return new ArrayList(values.Select(v => new OdbcParameter { Value = v ?? DBNull.Value }).ToList());
        }
    }
}
