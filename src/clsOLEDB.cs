using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.Odbc;

namespace CommonDA {
    public class clsOLEDB {
        // ***************************************************************
        //  서브루틴명 : DbExcute 
        /// <summary>
        /// SQL 조회 (파라미터 없음)
        /// </summary>
        /// <param name="sQry">※ SQL</param>
        /// <return value=sReturnValue> DataTable</return>
        // ***************************************************************
        public static DataTable DbExcute(string sQry) {
            return DbExcute(sQry, new ArrayList());
        }

        // ***************************************************************
        //  서브루틴명 : DbExcute 
        /// <summary>
        /// SQL 조회
        /// </summary>
        /// <param name="sQry">※ SQL</param>
        /// <param name="arl">※ OdbcParameter 목록 (? 순서)</param>
        /// <return value=sReturnValue> DataTable</return>
        // ***************************************************************
        public static DataTable DbExcute(string sQry, ArrayList arl) {
            DataTable dt = new DataTable();
            using (OdbcConnection conn = fnOpen())
            using (OdbcCommand cmd = fnCommand(conn, sQry, arl))
            using (OdbcDataAdapter da = new OdbcDataAdapter(cmd)) {
                da.Fill(dt);
            }
            return dt;
        }

        // ***************************************************************
        //  서브루틴명 : ExecuteNonQuery 
        /// <summary>
        /// SQL 실행 (UPDATE, INSERT, DELETE)
        /// </summary>
        /// <param name="sQry">※ SQL</param>
        /// <param name="arl">※ OdbcParameter 목록 (? 순서)</param>
        /// <return value=nReturnValue> 처리 건수</return>
        // ***************************************************************
        public static int ExecuteNonQuery(string sQry, ArrayList arl) {
            using (OdbcConnection conn = fnOpen())
            using (OdbcCommand cmd = fnCommand(conn, sQry, arl)) {
                return cmd.ExecuteNonQuery();
            }
        }

        // ***************************************************************
        //  서브루틴명 : fnOpen 
        /// <summary>
        /// config의 연결 문자열로 DB 연결
        /// </summary>
        /// <return value=sReturnValue> OdbcConnection</return>
        // ***************************************************************
        private static OdbcConnection fnOpen() {
            // The connection string "OCSSML" of the program's config names the ODBC DSN.
            OdbcConnection conn = new OdbcConnection(ConfigurationManager.ConnectionStrings["OCSSML"].ConnectionString);
            conn.Open();
            return conn;
        }

        // ***************************************************************
        //  서브루틴명 : fnCommand 
        /// <summary>
        /// SQL과 파라미터로 OdbcCommand 생성
        /// </summary>
        /// <param name="conn">※ 연결</param>
        /// <param name="sQry">※ SQL</param>
        /// <param name="arl">※ OdbcParameter 목록 (? 순서)</param>
        /// <return value=sReturnValue> OdbcCommand</return>
        // ***************************************************************
        private static OdbcCommand fnCommand(OdbcConnection conn, string sQry, ArrayList arl) {
            OdbcCommand cmd = new OdbcCommand(sQry, conn);
            foreach (OdbcParameter param in arl) {
                cmd.Parameters.Add(param);
            }
            return cmd;
        }
    }
}
