/*
 * Static data-access helpers for order and result exchange. Each method builds a SQL string with
 * positional ? markers and adds one OdbcParameter per marker to a local ArrayList, in marker
 * order. It then passes both to clsOLEDB.DbExcute, which returns a DataTable, or to
 * clsOLEDB.ExecuteNonQuery, which returns a row count. Reads come from SLDBLIB tables and from the
 * GOCSMT1 to GOCSMT4 work tables in QTEMP; on IBM i that is a per-job library, so those reads see
 * only rows written in the same database job. GC15MP is the only table written. Failures are
 * caught inside each method and returned as an empty DataTable, false or -1, mostly with a dialog
 * box, so the return value alone does not separate an error from an empty result. The static param
 * field is overwritten by every parameterised call, and init configures the log4net output that
 * fnUpdateGC15MP writes.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using CommonDA;
using CommonDP;

namespace OCSSML {
    /// <summary>
    /// Every member shown here is static, so the class is used without creating instances, and its
    /// only shared state is logger and param.
    /// </summary>
    class frmMain_BIZ {
        // log4net의 기본 instance를 생성한다. ( 현재의 Class를 logging )
        public static ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // 라인 
        public static string msLineBoldDep = "━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━";
        public static string msLineDep = "─────────────────────────────────────────────"; 

        /// <summary>
        /// A single parameter slot shared by all methods. Each call overwrites it while building
        /// its own list, so afterwards it holds whichever parameter was built last. The query
        /// itself receives its values from the method's local ArrayList, not from this field.
        /// </summary>
        public static OdbcParameter param = null;

        public static void init() {
            // The path is relative, so log4net.xml is read from the process's current working
            // directory, which may differ from the executable's folder.
            log4net.Config.XmlConfigurator.Configure(new System.IO.FileInfo("log4net.xml"));
        }

        // ***************************************************************
        //  서브루틴명 : fnIsCompleteAType 
        /// <summary>
        /// 접수번호를 이용하여 병원연동(전자의무기록) 요청여부를 확인
        /// </summary>
        /// <param name="rsJSDT">※ 접수일자</param>
        /// <param name="rsJSNO">※ 일련번호</param>
        /// <return value=sReturnValue>성공/실패</return>
        // ***************************************************************
        public static bool fnIsCompleteAType(string rsJSDT, string rsJSNO) {
            string sQry = ""; 
            try {
                // SQL 조립
                DataTable dt;
                ArrayList arl = new ArrayList();

                sQry  = "";
                // Counts GC01MP rows for one receipt date and serial number whose C01TYNO is A, D,
                // D1 or D2 and whose C01ODYN and C01REDT are both empty strings. A COUNT(*) with
                // no GROUP BY returns exactly one row whenever the query succeeds.
                sQry += "SELECT COUNT(*) " + Environment.NewLine;
                sQry += "  FROM SLDBLIB.GC01MP"                               + Environment.NewLine;
                // The constant-true 1=1 lets every real condition begin with 'and', so a condition
                // can be added or removed without touching the WHERE keyword; the other queries
                // here use the same pattern.
                sQry += " where 1=1" + Environment.NewLine;
                sQry += "   and C01JSDT = ? "                                 + Environment.NewLine;
                sQry += "   and C01JSNO = ? "                                 + Environment.NewLine;
                sQry += "   and C01TYNO IN ('A','D','D1','D2')  "             + Environment.NewLine;
                sQry += "   and C01ODYN = '' "                                + Environment.NewLine;   /* OCS 실시 요청 여부 */
                sQry += "   and C01REDT = '' "                                + Environment.NewLine;

                // The ? markers take their values in the order they were added to arl. The date
                // must therefore be added before the serial number, matching C01JSDT and then
                // C01JSNO.
                param = new OdbcParameter("param1", OdbcType.VarChar, 8);
                param.Value = rsJSDT;
                arl.Add(param);

                param = new OdbcParameter("param2", OdbcType.VarChar, 5);
                param.Value = rsJSNO;
                arl.Add(param);

                // DataTable로 SQL COUNT
                dt = clsOLEDB.DbExcute(sQry, arl);

                // The answer is inverted: a count above zero means matching rows still exist and
                // gives false, while zero gives true. For example, a count of 2 returns false and
                // a count of 0 returns true.
                if (dt.Rows.Count > 0) {
                    if (Convert.ToInt32(dt.Rows[0][0].ToString()) > 0) {
                        return false;
                    } else {
                        return true;
                    }
                }

                // Reached only when no row came back, and that case also counts as true.
                return true;
            } catch (Exception) {
                // Any failure, such as a database error or a count that is not numeric, gives
                // false, which the caller cannot tell apart from a positive count; nothing is
                // shown or logged on this path.
                return false;
            }
        }

        // ***************************************************************
        //  서브루틴명 : fnGetOCSColumnInfo 
        /// <summary>
        /// OCS 컬럼 정보 조회
        /// </summary>
        /// <param name="rsCUCD">※ 고객번호</param>
        /// <return value=sReturnValue> DataTable</return>
        // ***************************************************************
        public static DataTable fnGetOCSColumnInfo(string rsCUCD) {
            // param is cleared before use, but the local ArrayList is what actually carries the
            // customer code into the query.
            string sQry = ""; ArrayList arl = new ArrayList(); param = null;
            try {
                // SQL 조립                
                sQry = " SELECT A44EXCL, A44CUNM, A44FILD, A44WDTH" + Environment.NewLine;    //  EXCEPT, 상병명, 컬럼명, 폭SIZE
                sQry += "  FROM SLDBLIB.GA44MP" + Environment.NewLine;
                sQry += " WHERE A44CUCD = ? " + Environment.NewLine;
                // INT() casts the text column so rows sort by number. Values '2' and '10' come
                // back as 2 then 10, where a text sort would put '10' first.
                sQry += " ORDER BY INT(A44EXCL) " + Environment.NewLine;

                param = new OdbcParameter("param1", OdbcType.VarChar, 7);
                param.Value = rsCUCD;
                arl.Add(param);

                return clsOLEDB.DbExcute(sQry, arl);

            } catch (Exception ex) {
                // The message goes to a dialog and an empty DataTable with no columns and no rows
                // is returned. A caller that only checks Rows.Count sees this as no data; the
                // other query methods use the same pattern.
                MessageBox.Show("fnGetOCSColumnInfo :" + ex.Message);
                return new DataTable();
            } finally {
            }
        }


        // ***************************************************************
        //  서브루틴명 : fnGetOCSInfo 
        /// <summary>
        /// OCS 호스트버전 확인
        /// </summary>
        /// <param name="rsCUCD">※ 고객번호</param>
        /// <return value=sReturnValue> DataTable</return>
        // ***************************************************************
        public static DataTable fnGetOCSInfo(string rsCUCD) {
            string sQry = ""; ArrayList arl = new ArrayList(); param = null;
            try {
                // SQL 조립                
                sQry  = " SELECT A45COMP, A45DWNO, A45IMTY, A45FIL4, A45EXCT," + Environment.NewLine;
                sQry += "       A45IIPP, A45IIDD, A45PPWW, A45PORT, A45FILE," + Environment.NewLine;
                sQry += "       A45DWFL, A45DWFS " + Environment.NewLine;
                sQry += "  FROM SLDBLIB.GA45MP" + Environment.NewLine;
                sQry += " WHERE A45CUCD = ? " + Environment.NewLine;

                param = new OdbcParameter("param1", OdbcType.VarChar, 7);
                param.Value = rsCUCD;
                arl.Add(param);

                return clsOLEDB.DbExcute(sQry, arl);

            } catch (Exception ex) {
                MessageBox.Show("fnGetOCSInfo :" + ex.Message);
                return new DataTable();
            } finally {
            }
        }


        // ***************************************************************
        //  서브루틴명 : fnSelect 
        /// <summary>
        /// 고객번호로 OCS 접수정보 조회
        /// </summary>
        /// <param name="rsCUCD">※ 고객번호</param>
        /// <return value=sReturnValue> 접수정보</return>
        // ***************************************************************
        public static DataTable fnSelect(string rsCUCD) {
            string sQry = ""; ArrayList arl = new ArrayList(); param = null;
            try {
                // SQL 조립                
                sQry = "SELECT a.* , b.T13CHR32 " + Environment.NewLine;    // 더미
                // MT2YN is 'Y' exactly when a GOCSMT2 row with T13SEQQ2 = 2 matched on date,
                // number, test code and item code. The b join does the same for sequence 1 and
                // supplies T13CHR32.
                sQry += "      , case when b2.T13CUCD2 is null then 'N' else 'Y' end MT2YN" + Environment.NewLine; // 전자의무기록 사용여부
                // T13CUCD3 is unqualified and comes from the GOCSMT3 join below, which is limited
                // to sequence 1. MT3YN therefore reports whether that GOCSMT3 row exists; the b3
                // join does not select that column.
                sQry += "      , case when T13CUCD3 is null then 'N' else 'Y' end MT3YN" + Environment.NewLine;  // 전자의무기록 변경 사용여부
                // A49GUBN falls back in three steps: the GA49MP value matched on the test code (F)
                // wins, otherwise the one matched on T13YYCD1 (G), otherwise 'N'. For example, F
                // null and G 'Y' gives 'Y', and both null gives 'N'.
                sQry += "      , case when F.A49GUBN is null then case when G.A49GUBN is null then 'N' else G.A49GUBN end else F.A49GUBN end A49GUBN" + Environment.NewLine;  // 소견서 사용여부
                // The T13...4 columns come from the GOCSMT4 join on customer, date, number and
                // type. T13TBGB2 from b3 is '41', '42' or null.
                sQry += "      , T13JSDT4 , T13JSNO4 , T13TYNO4 , T13GTRD4 , T13HSNM4 , b3.T13TBGB2" + Environment.NewLine;    // 다른주문코드
                sQry += " FROM QTEMP.GOCSMT1 a" + Environment.NewLine;
                sQry += " LEFT OUTER JOIN QTEMP.GOCSMT2 b ON (" + Environment.NewLine;  // 더미
                sQry += "      T13JSDT1 = b.T13JSDT2 AND" + Environment.NewLine;
                sQry += "      T13JSNO1 = b.T13JSNO2 AND" + Environment.NewLine;
                sQry += "      T13GSCD1 = b.T13GSCD2 AND" + Environment.NewLine;
                sQry += "      T13ATCD1 = b.T13ATCD2 AND" + Environment.NewLine;
                sQry += "      b.T13SEQQ2 = 1" + Environment.NewLine;
                sQry += "      )" + Environment.NewLine;
                sQry += " LEFT OUTER JOIN QTEMP.GOCSMT2 b2 ON (" + Environment.NewLine;    // 전자의무기록 사용여부
                sQry += "      T13JSDT1 = b2.T13JSDT2 AND" + Environment.NewLine;
                sQry += "      T13JSNO1 = b2.T13JSNO2 AND" + Environment.NewLine;
                sQry += "      T13GSCD1 = b2.T13GSCD2 AND" + Environment.NewLine;
                sQry += "      T13ATCD1 = b2.T13ATCD2 AND" + Environment.NewLine;
                sQry += "      b2.T13SEQQ2 = 2" + Environment.NewLine;
                sQry += "      )" + Environment.NewLine;
                sQry += " LEFT OUTER JOIN  " + Environment.NewLine;    // 전자의무기록 변경
	            // ROW_NUMBER numbers rows within each group of date, number, test code and
	            // T13TBGB2, in T13SEQQ2 order. The ROWNO = 1 condition in the join then keeps only
	            // the lowest-sequence row of each group; item code is not part of the grouping but
	            // is part of the join.
	            sQry += "     ( select ROW_NUMBER() OVER (PARTITION BY t13jsdt2, t13jsno2 , t13gscd2, t13tbgb2  ORDER BY t13seqq2) ROWNO " + Environment.NewLine;
                sQry += "              ,  T13JSDT2, T13JSNO2, T13GSCD2, T13ATCD2, T13TBGB2" + Environment.NewLine;
                sQry += "         from QTEMP.GOCSMT2 " + Environment.NewLine;
                sQry += "        where 1=1 " + Environment.NewLine;
                sQry += "          and T13TBGB2 in ('41','42') " + Environment.NewLine;
	            sQry += "      )b3  ON" + Environment.NewLine;
	            sQry += "      T13JSDT1 = b3.T13JSDT2 AND" + Environment.NewLine;
	            sQry += "      T13JSNO1 = b3.T13JSNO2 AND" + Environment.NewLine;
	            sQry += "      T13GSCD1 = b3.T13GSCD2 AND" + Environment.NewLine;
	            sQry += "      T13ATCD1 = b3.T13ATCD2 AND " + Environment.NewLine;
	            sQry += "      b3.ROWNO = 1 " + Environment.NewLine;
                sQry += "       LEFT OUTER JOIN SLDBLIB.GA49MP F" + Environment.NewLine;
                sQry += "                    ON T13CUCD1 = F.A49CUCD " + Environment.NewLine;
                sQry += "                   AND T13GSCD1 = F.A49GSCD" + Environment.NewLine;
                sQry += "       LEFT OUTER JOIN SLDBLIB.GA49MP G" + Environment.NewLine;
                sQry += "                    ON T13CUCD1 = G.A49CUCD " + Environment.NewLine;
                sQry += "                   AND T13YYCD1 = G.A49GSCD" + Environment.NewLine;
                // GOCSMT3 has no alias; its column names end in 3, so the unqualified names below
                // do not collide with the GOCSMT1 names ending in 1.
                sQry += " LEFT OUTER JOIN QTEMP.GOCSMT3 ON (" + Environment.NewLine;  // 결과치
                sQry += "      T13JSDT1 = T13JSDT3 AND" + Environment.NewLine;
                sQry += "      T13JSNO1 = T13JSNO3 AND" + Environment.NewLine;
                sQry += "      T13GSCD1 = T13GSCD3 AND" + Environment.NewLine;
                sQry += "      T13ATCD1 = T13ATCD3 AND" + Environment.NewLine;
                sQry += "      T13SEQQ3 = 1" + Environment.NewLine;
                sQry += "      )" + Environment.NewLine;
                // The GC02MP and GC93MP joins after this one are keyed on GOCSMT4's date and
                // number. When no GOCSMT4 row matched, those keys are null and those joins match
                // nothing.
                sQry += "       LEFT OUTER JOIN QTEMP.GOCSMT4 " + Environment.NewLine;                       // GOCSMT1 T13GTRD1 값을 가져옴
                sQry += "                    ON T13CUCD1 = T13CUCD4" + Environment.NewLine;
                sQry += "                   AND T13JSDT1 = T13JSDT4" + Environment.NewLine;
                sQry += "                   AND T13JSNO1 = T13JSNO4" + Environment.NewLine;
                sQry += "                   AND T13TYNO1 = T13TYNO4" + Environment.NewLine;
                sQry += "       LEFT OUTER JOIN SLDBLIB.GC02MP C " + Environment.NewLine;  
                sQry += "                    ON T13JSDT4 = C.C02JSDT" + Environment.NewLine;
                sQry += "                   AND T13JSNO4 = C.C02JSNO" + Environment.NewLine;
                sQry += "                   AND C.C02SEQQ = 1" + Environment.NewLine;
                sQry += "       LEFT OUTER JOIN SLDBLIB.GC93MP D" + Environment.NewLine;   
                sQry += "                    ON T13JSDT4 = C93JSDT " + Environment.NewLine;
                sQry += "                   AND T13JSNO4 = C93JSNO" + Environment.NewLine;
                sQry += "                   AND C93GSCD = '00675'" + Environment.NewLine;
                sQry += "       LEFT OUTER JOIN SLDBLIB.GC02MP E" + Environment.NewLine;
                sQry += "                    ON T13JSDT4 = E.C02JSDT " + Environment.NewLine;
                sQry += "                   AND T13JSNO4 = E.C02JSNO" + Environment.NewLine;
                sQry += "                   AND C93GSCD = '64020'" + Environment.NewLine;
                sQry += " WHERE 1=1" + Environment.NewLine;
                // The customer code is the only bound value, compared with T13CUCD1 as a
                // 7-character VarChar; rows come back ordered by receipt date, serial number and
                // type.
                sQry += "   AND T13CUCD1 = ? " + Environment.NewLine;
                sQry += " order by T13JSDT1,T13JSNO1,T13TYNO1" + Environment.NewLine;

                param = new OdbcParameter("param1", OdbcType.VarChar, 7);
                param.Value = rsCUCD;
                arl.Add(param);

                return clsOLEDB.DbExcute(sQry, arl);

            } catch (Exception ex) {
                MessageBox.Show("fnSelect :" + ex.Message);
                return new DataTable();
            } finally {
            }
        }

        // ***************************************************************
        //  서브루틴명 : fnSelectResultSet 
        /// <summary>
        /// 세트 검사 결과 조회 (전체 완료된 세트는 제외)
        /// </summary>
        /// <param name="rsJSDT">※ 접수일자</param>
        /// <param name="rsJSNO">※ 일련번호</param>
        /// <param name="rsGSCD">※ 검사코드</param>
        /// <return value=sReturnValue> 접수정보</return>
        // ***************************************************************
        public static DataTable fnSelectResultSet(string rsJSDT, string rsJSNO, string rsGSCD) {
            string sQry = ""; ArrayList arl = new ArrayList(); DataTable dt = new DataTable(); param = null;
            try {

                // SQL 조립
                sQry  = "select  case when count(*) = sum (case when c01dfyn = 'Y' then 1 else 0 end) then 'Y' else 'N' end SETCHECK" + Environment.NewLine;
                sQry += " FROM SLDBLIB.GC01MP"                                                       + Environment.NewLine;
                sQry += " WHERE 1=1"                                                                 + Environment.NewLine;
                sQry += "   AND C01JSDT = ? "                                                        + Environment.NewLine;
                sQry += "   AND C01JSNO = ? "                                                        + Environment.NewLine;
                // rsGSCD is compared with A05PLCD, so it names a set, and the A05GSCD values of
                // that set become the test codes that are checked.
                sQry += "   AND C01GSCD IN ( SELECT A05GSCD FROM SLDBLIB.GA05MP WHERE A05PLCD = ? ) " + Environment.NewLine;

                param = new  OdbcParameter("param1", OdbcType.VarChar, 8);
                param.Value = rsJSDT;
                arl.Add(param);

                param = new  OdbcParameter("param2", OdbcType.VarChar, 5);
                param.Value = rsJSNO;
                arl.Add(param);

                param = new  OdbcParameter("param3", OdbcType.VarChar, 5);
                param.Value = rsGSCD;
                arl.Add(param);

                // DataTable로 조회
                dt= clsOLEDB.DbExcute(sQry, arl);

                // An aggregate without GROUP BY returns one row on success, so this branch is the
                // normal path.
                if (dt.Rows.Count > 0) {
                
                    // A fully completed set returns an empty DataTable, which looks the same as
                    // the error and no-row paths to the caller.
                    if (dt.Rows[0]["SETCHECK"].ToString() == "Y") {
                        return new DataTable();
                    } else {
                        // SQL 조립
                        param = null;

                        // The second query has the same three markers in the same order, so a new
                        // list is built and the same values are bound again as new parameters.
                        arl = new ArrayList();
                        sQry  = "SELECT C01GSCD, C01ATCD, C01CHRT, A03GSFN, A04GSFN, " + Environment.NewLine;
                        sQry += "      A03KSVL,  A02RST1 " + Environment.NewLine;
                        sQry += " FROM SLDBLIB.GC01MP"                                                          + Environment.NewLine;
                        sQry += "         LEFT OUTER JOIN SLDBLIB.GA03MP "                                      + Environment.NewLine;
                        sQry += "                      ON C01GSCD = A03GSCD"                                    + Environment.NewLine;
                        sQry += "         LEFT OUTER JOIN SLDBLIB.GA04MP "                                      + Environment.NewLine;
                        sQry += "                      ON C01GSCD = A04GSCD"                                    + Environment.NewLine;
                        sQry += "                     AND C01ATCD = A04ATCD"                                    + Environment.NewLine;
                        sQry += "         LEFT OUTER JOIN SLDBLIB.GA02DP"                                       + Environment.NewLine;
                        // GA02DP is matched on group code 'ZERO' and on the test code joined
                        // directly to the item code. For test '12345' and item '01', A02MCOD must
                        // equal '1234501'.
                        sQry += "                      ON A02GCOD = 'ZERO' "                                    + Environment.NewLine;
                        sQry += "                     AND A02MCOD = C01GSCD||C01ATCD"                           + Environment.NewLine;
                        sQry += " WHERE 1=1"                                                                    + Environment.NewLine;
                        sQry += "   AND C01JSDT = ? "                                                           + Environment.NewLine;
                        sQry += "   AND C01JSNO = ? "                                                           + Environment.NewLine;
                        // Only rows already marked C01DFYN = 'Y' are returned, so a partly
                        // completed set yields just its completed items.
                        sQry += "   AND C01DFYN = 'Y' "                                                         + Environment.NewLine;
                        sQry += "   AND C01GSCD IN ( SELECT A05GSCD FROM SLDBLIB.GA05MP WHERE A05PLCD = ? ) "  + Environment.NewLine; 

                        param = new  OdbcParameter("param1", OdbcType.VarChar, 8);
                        param.Value = rsJSDT;
                        arl.Add(param);

                        param = new  OdbcParameter("param2", OdbcType.VarChar, 5);
                        param.Value = rsJSNO;
                        arl.Add(param);

                        param = new  OdbcParameter("param3", OdbcType.VarChar, 5);
                        param.Value = rsGSCD;
                        arl.Add(param);

                        // DataTable로 조회
                        return clsOLEDB.DbExcute(sQry, arl);
                    }
                }

                // Reached only when the count query returned no row.
                return new DataTable();
            } catch (Exception ex) {
                MessageBox.Show("fnSelectResultSet :" + ex.Message);
                return new DataTable();
            } finally {
            }
        }

        // ***************************************************************
        //  서브루틴명 : fnSelectResultAT 
        /// <summary>
        /// 검사코드별 항목 결과 조회
        /// </summary>
        /// <param name="rsJSDT">※ 접수일자</param>
        /// <param name="rsJSNO">※ 일련번호</param>
        /// <param name="rsGSCD">※ 검사코드</param>
        /// <return value=sReturnValue> 접수정보</return>
        // ***************************************************************
        public static DataTable fnSelectResultAT(string rsJSDT, string rsJSNO, string rsGSCD) {
            string sQry = ""; ArrayList arl = new ArrayList(); param = null;
            try {

                // SQL 조립
                sQry  = "SELECT T13GSCD1, T13ATCD1, T13CHR11, A04GSFN" + Environment.NewLine;
                // The filters sit in the INNER JOIN's ON clause rather than in a WHERE clause. For
                // an inner join this selects the same rows, and GOCSMT1 rows with no matching
                // GA04MP item are dropped.
                sQry += " FROM QTEMP.GOCSMT1 INNER JOIN SLDBLIB.GA04MP" + Environment.NewLine;
                sQry += "                             ON T13GSCD1 = A04GSCD" + Environment.NewLine;
                sQry += "                            AND T13ATCD1 = A04ATCD" + Environment.NewLine;
                sQry += "   AND T13JSDT1 = ? "                              + Environment.NewLine;
                sQry += "   AND T13JSNO1 = ? "                              + Environment.NewLine;
                sQry += "   AND T13GSCD1 = ? "                              + Environment.NewLine;
                sQry += " ORDER BY T13JSDT1, T13JSNO1, T13GSCD1, T13ATCD1"  + Environment.NewLine;

                param = new  OdbcParameter("param1", OdbcType.VarChar, 8);
                param.Value = rsJSDT;
                arl.Add(param);

                param = new  OdbcParameter("param2", OdbcType.VarChar, 5);
                param.Value = rsJSNO;
                arl.Add(param);

                param = new  OdbcParameter("param3", OdbcType.VarChar, 5);
                param.Value = rsGSCD;
                arl.Add(param);

                // DataTable로 조회
                return clsOLEDB.DbExcute(sQry, arl);

            } catch (Exception ex) {
                MessageBox.Show("fnSelectResultAT :" + ex.Message);
                return new DataTable();
            } finally {
            }
        }

        // ***************************************************************
        //  서브루틴명 : fnSelectGOCSMT2 
        /// <summary>
        /// QTEMP.GOCSMT2 조회
        /// </summary>
        /// <param name="rsJSDT">※ 접수일자</param>
        /// <param name="rsJSNO">※ 일련번호</param>
        /// <param name="rsGSCD">※ 검사코드</param>
        /// <param name="rsATCD">※ 항목코드</param>
        /// <param name="rsTBGB">※ 구분 (빈 값이면 전체)</param>
        /// <return value=sReturnValue> 접수정보</return>
        // ***************************************************************
        public static DataTable fnSelectGOCSMT2(string rsJSDT, string rsJSNO, string rsGSCD, string rsATCD, string rsTBGB) {
            string sQry = ""; ArrayList arl = new ArrayList(); param = null;
            try {
                // SQL 조립
                sQry  = "SELECT * " + Environment.NewLine;
                sQry += " FROM QTEMP.GOCSMT2 " + Environment.NewLine;
                sQry += " WHERE 1=1"                              + Environment.NewLine;
                sQry += "   AND T13JSDT2 = ? "                    + Environment.NewLine;
                sQry += "   AND T13JSNO2 = ? "                    + Environment.NewLine;
                sQry += "   AND T13GSCD2 = ? "                    + Environment.NewLine;
                sQry += "   AND T13ATCD2 = ? "                    + Environment.NewLine;
                // An empty rsTBGB turns this into T13TBGB2 = T13TBGB2, which accepts every row
                // whose T13TBGB2 is not null. Any other value keeps only equal rows; for example,
                // '41' keeps only '41' rows.
                sQry += "   AND T13TBGB2 = case when ? = '' then T13TBGB2 else ? end " + Environment.NewLine;  
                
                param = new  OdbcParameter("param1", OdbcType.VarChar, 8);
                param.Value = rsJSDT;
                arl.Add(param);

                param = new  OdbcParameter("param2", OdbcType.VarChar, 5);
                param.Value = rsJSNO;
                arl.Add(param);

                param = new  OdbcParameter("param3", OdbcType.VarChar, 5);
                param.Value = rsGSCD;
                arl.Add(param);

                param = new  OdbcParameter("param4", OdbcType.VarChar, 2);
                param.Value = rsATCD;
                arl.Add(param);

                // rsTBGB is bound twice because each ? takes its own value in order: this one
                // feeds the ? = '' test and the next one feeds the else branch.
                param = new  OdbcParameter("param5", OdbcType.VarChar, 2);
                param.Value = rsTBGB;
                arl.Add(param);

                param = new  OdbcParameter("param6", OdbcType.VarChar, 2);
                param.Value = rsTBGB;
                arl.Add(param);
                
                // DataTable로 조회
                return clsOLEDB.DbExcute(sQry, arl);

            } catch (Exception ex) {
                MessageBox.Show("fnSelectGOCSMT2 :" + ex.Message);
                return new DataTable();
            } finally {
            }
        }

        // ***************************************************************
        //  서브루틴명 : fnSelectGOCSMT3 
        /// <summary>
        /// QTEMP.GOCSMT3 조회
        /// </summary>
        /// <param name="rsJSDT">※ 접수일자</param>
        /// <param name="rsJSNO">※ 일련번호</param>
        /// <param name="rsGSCD">※ 검사코드</param>
        /// <param name="rsATCD">※ 항목코드</param>
        /// <return value=sReturnValue> 접수정보</return>
        // ***************************************************************
        public static DataTable fnSelectGOCSMT3(string rsJSDT, string rsJSNO, string rsGSCD, string rsATCD) {
            string sQry = ""; ArrayList arl = new ArrayList(); param = null;
            try {
                // SQL 조립
                sQry  = "SELECT * " + Environment.NewLine;
                sQry += " FROM QTEMP.GOCSMT3 " + Environment.NewLine;
                sQry += " WHERE 1=1"                              + Environment.NewLine;
                sQry += "   AND T13JSDT3 = ? "                    + Environment.NewLine;
                sQry += "   AND T13JSNO3 = ? "                    + Environment.NewLine;
                sQry += "   AND T13GSCD3 = ? "                    + Environment.NewLine;
                sQry += "   AND T13ATCD3 = ? "                    + Environment.NewLine;

                param = new  OdbcParameter("param1", OdbcType.VarChar, 8);
                param.Value = rsJSDT;
                arl.Add(param);

                param = new  OdbcParameter("param2", OdbcType.VarChar, 5);
                param.Value = rsJSNO;
                arl.Add(param);

                param = new  OdbcParameter("param3", OdbcType.VarChar, 5);
                param.Value = rsGSCD;
                arl.Add(param);

                param = new  OdbcParameter("param4", OdbcType.VarChar, 2);
                param.Value = rsATCD;
                arl.Add(param);

                // DataTable로 조회
                return clsOLEDB.DbExcute(sQry, arl);

            } catch (Exception ex) {
                MessageBox.Show("fnSelectGOCSMT3 :" + ex.Message);
                return new DataTable();
            } finally {
            }
        }

        // ***************************************************************
        //  서브루틴명 : fnSelectGOCSMT4
        /// <summary>
        /// GOCSMT4는 GOCSMT1에 동일접수번호에 중확진단 병합부분
        /// </summary>
        /// <return value=sReturnValue> 접수정보</return>
        // ***************************************************************
        public static DataTable fnSelectGOCSMT4() {
            string sQry = "";
            try {
                // SQL 조립
                sQry  = "SELECT * " + Environment.NewLine;
                sQry += " FROM QTEMP.GOCSMT1 " + Environment.NewLine;
                sQry += "       LEFT OUTER JOIN SLDBLIB.GC02MP C " + Environment.NewLine;  
                sQry += "                    ON T13JSDT1 = C.C02JSDT" + Environment.NewLine;
                sQry += "                   AND T13JSNO1 = C.C02JSNO" + Environment.NewLine;
                sQry += "                   AND C.C02SEQQ = 1" + Environment.NewLine;
                sQry += "       LEFT OUTER JOIN SLDBLIB.GC93MP D" + Environment.NewLine;   
                sQry += "                    ON T13JSDT1 = C93JSDT " + Environment.NewLine;
                sQry += "                   AND T13JSNO1 = C93JSNO" + Environment.NewLine;
                sQry += "                   AND C93GSCD = '00675'" + Environment.NewLine;
                sQry += "       LEFT OUTER JOIN SLDBLIB.GC02MP E" + Environment.NewLine;
                sQry += "                    ON T13JSDT1 = E.C02JSDT " + Environment.NewLine;
                sQry += "                   AND T13JSNO1 = E.C02JSNO" + Environment.NewLine;
                sQry += "                   AND C93GSCD = '64020'" + Environment.NewLine;
                // No real filter follows 1=1, so every GOCSMT1 row in QTEMP is returned together
                // with the joined GC02MP sequence-1 and GC93MP columns.
                sQry += " WHERE 1=1"                              + Environment.NewLine;
                
                // DataTable로 조회
                return clsOLEDB.DbExcute(sQry);

            } catch (Exception ex) {
                MessageBox.Show("fnSelectGOCSMT4 :" + ex.Message);
                return new DataTable();
            } finally {
            }
        }

        // ***************************************************************
        //  서브루틴명 : fnSelectSensi 
        /// <summary>
        /// 감수성(SENSI) 결과 조회
        /// </summary>
        /// <param name="rsJSDT">※ 접수일자</param>
        /// <param name="rsJSNO">※ 일련번호</param>
        /// <return value=sReturnValue> 접수정보</return>
        // ***************************************************************
        public static DataTable fnSelectSensi(string rsJSDT, string rsJSNO) {
            string sQry = ""; ArrayList arl = new ArrayList(); param = null;
            try {
                // SQL 조립
                sQry  = "SELECT C15SBNO , C15FIL6  " + Environment.NewLine;
                sQry += " FROM SLDBLIB.GC15MP " + Environment.NewLine;
                sQry += " WHERE 1=1"                              + Environment.NewLine;
                sQry += "   AND C15JSDT = ? "                    + Environment.NewLine;
                sQry += "   AND C15JSNO = ? "                    + Environment.NewLine;
                sQry += "   AND C15GSCD = 'SENSI' "              + Environment.NewLine;

                param = new  OdbcParameter("param1", OdbcType.VarChar, 8);
                param.Value = rsJSDT;
                arl.Add(param);

                param = new  OdbcParameter("param2", OdbcType.VarChar, 5);
                param.Value = rsJSNO;
                arl.Add(param);
                
                // DataTable로 조회
                return clsOLEDB.DbExcute(sQry, arl);

            } catch (Exception ex) {
                MessageBox.Show("fnSelectSensi :" + ex.Message);
                return new DataTable();
            } finally {
            }
        }

        // ***************************************************************
        //  서브루틴명 : fnUpdateGC15MP 
        /// <summary>
        /// SLDBLIB.GC15MP 를 업데이트한다.
        /// </summary>
        /// <param name="rsJSDT">※ 접수일자</param>
        /// <param name="rsJSNO">※ 일련번호</param>
        /// <return value=sReturnValue> 성공/실패</return>
        // ***************************************************************
        public static int fnUpdateGC15MP(string rsJSDT, string rsJSNO, string rsGSCD, string rsATCD, string rsREDT, string rsDate , string rsTime, string rsHostCode) {
            // nReturnValue starts at -1, the same value the catch block returns.
            string sQry = ""; int nReturnValue = -1;
            string sResult = ""; // 성공, 실패
            try {
                ArrayList arl = new ArrayList();

                // SQL 조립
                sQry  = sQry +" UPDATE SLDBLIB.GC15MP "         + Environment.NewLine;
                sQry  = sQry +"    SET C15FIL11 = 'Y' , "       + Environment.NewLine;
                sQry  = sQry +"        C15FIL9  = ? , "         + Environment.NewLine;
                sQry  = sQry +"        C15CHDT  = ? , "         + Environment.NewLine;
                sQry  = sQry +"        C15UDAT  = ? , "         + Environment.NewLine;
                sQry  = sQry +"        C15UTIM  = ? , "         + Environment.NewLine;
                sQry  = sQry +"        C15USAB  = ? "           + Environment.NewLine;
                sQry  = sQry +"  WHERE C15JSDT  = ? "            + Environment.NewLine;
                sQry  = sQry +"    AND C15JSNO  = ? "            + Environment.NewLine;
                sQry  = sQry +"    AND C15GSCD  = ? "            + Environment.NewLine;
                sQry  = sQry +"    AND C15ATCD  = ? "            + Environment.NewLine;

                // rsDate is bound twice, for C15FIL9 and for C15UDAT, because each ? needs its own
                // parameter. Moving a SET line means moving its arl.Add to the matching position.
                param = new  OdbcParameter("param1", OdbcType.VarChar, 8);
                param.Value = rsDate;
                arl.Add(param);

                param = new  OdbcParameter("param2", OdbcType.VarChar, 8);
                param.Value = rsREDT;
                arl.Add(param);

                param = new  OdbcParameter("param3", OdbcType.VarChar, 8);
                param.Value = rsDate;
                arl.Add(param);

                param = new  OdbcParameter("param4", OdbcType.VarChar, 6);
                param.Value = rsTime;
                arl.Add(param);

                param = new  OdbcParameter("param5", OdbcType.VarChar, 7);
                param.Value = rsHostCode;
                arl.Add(param);

                param = new  OdbcParameter("param6", OdbcType.VarChar, 8);
                param.Value = rsJSDT;
                arl.Add(param);

                param = new  OdbcParameter("param7", OdbcType.VarChar, 5);
                param.Value = rsJSNO;
                arl.Add(param);

                param = new  OdbcParameter("param8", OdbcType.VarChar, 5);
                param.Value = rsGSCD;
                arl.Add(param);

                param = new  OdbcParameter("param9", OdbcType.VarChar, 2);
                param.Value = rsATCD;
                arl.Add(param);
                
                // The affected-row count is passed back unchanged: 0 means no row had this date,
                // number, test and item, and a value above 1 means several rows shared that key.
                nReturnValue = clsOLEDB.ExecuteNonQuery(sQry, arl);

                // sResult only supplies the outcome word for the log line in finally; it does not
                // change the return value.
                if( nReturnValue > 0 ) {
                    sResult = "성공";
                } else {
                    sResult = "실패";
                }

                return nReturnValue;
            } catch (Exception ex) {
                // The finally block still runs and logs before the -1 reaches the caller.
                MessageBox.Show("fnUpdateGC15MP :" + ex.Message); return -1;
            } finally {
                // This runs on every path, including exceptions, so each attempt is logged at
                // Error level with its key. On an exception sResult is still empty, so the
                // logged line carries no outcome word.
                logger.Error("SLDBLIB.GC15MP 업데이트 ");
                logger.Error(rsJSDT + "," + rsJSNO + "," + rsGSCD + "," + rsATCD +" " +  sResult);
            }
        }
    }
}
