/*
 * Tests frmMain_BIZ's static calls against the shared database. Each class clears its tables in
 * its constructor, which xUnit runs before every test. It then inserts rows through Db, calls one
 * method and checks the rows, columns or count that come back. Logging tests read the log file
 * only from a length taken before the call, because every test appends to the same file.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace OCSSML.Tests {
    public class LoggingTests {
        [Fact]
        public void InitConfiguresTheFileLogFromLog4netXml() {
            frmMain_BIZ.init();
            // Taken before logging, so Db.Log(nBefore) returns only what this test wrote.
            int nBefore = Db.Log().Length;
            frmMain_BIZ.logger.Error("로그 확인");
            // The expected text fixes the layout that init sets up: level, logger name, a dash,
            // then the message.
            Assert.Contains("ERROR OCSSML.frmMain_BIZ - 로그 확인", Db.Log(nBefore));
        }
    }

    public class IsCompleteATypeTests {
        const string GC01MP = "SLDBLIB.GC01MP(C01JSDT, C01JSNO, C01GSCD, C01ATCD, C01TYNO, C01ODYN, C01REDT)";

        public IsCompleteATypeTests() {
            Db.Clear("SLDBLIB.GC01MP");
        }

        [Fact]
        public void PendingRequestLineIsNotComplete() {
            Db.Insert(GC01MP, "20261213", "00001", "00675", "01", "D1", "", "");
            // A type D1 line with empty C01ODYN and C01REDT is still pending.
            Assert.False(frmMain_BIZ.fnIsCompleteAType("20261213", "00001"));
        }

        [Fact]
        public void DoneLinesAndOtherTypesAreComplete() {
            Db.Insert(GC01MP, "20261213", "00001", "00675", "01", "A", "Y", "");
            Db.Insert(GC01MP, "20261213", "00001", "00675", "02", "D", "", "20261213");
            Db.Insert(GC01MP, "20261213", "00001", "00675", "03", "B", "", "");
            Db.Insert(GC01MP, "20261213", "00002", "00675", "01", "A", "", "");
            // No line counts as pending: the A line has C01ODYN Y, the D line has a C01REDT, the B
            // line is another type, and the empty A line belongs to receipt 00002.
            Assert.True(frmMain_BIZ.fnIsCompleteAType("20261213", "00001"));
        }

        [Fact]
        public void QueryErrorIsNotComplete() {
            // Renaming the table makes the query fail, and the method must then answer false
            // instead of throwing. The finally block renames it back so later tests find the
            // table.
            Db.Exec("ALTER TABLE SLDBLIB.GC01MP RENAME TO GC01MX");
            try {
                Assert.False(frmMain_BIZ.fnIsCompleteAType("20261213", "00001"));
            } finally {
                Db.Exec("ALTER TABLE SLDBLIB.GC01MX RENAME TO GC01MP");
            }
        }
    }

    public class OCSInfoTests {
        public OCSInfoTests() {
            Db.Clear("SLDBLIB.GA44MP", "SLDBLIB.GA45MP");
        }

        [Fact]
        public void ColumnsComeInTheNumericOrderOfA44EXCL() {
            // A44EXCL is stored as text, and the expected 9 before 10 shows a numeric sort, since
            // a text sort would put 10 first. The C000002 row must not appear.
            Db.Insert("SLDBLIB.GA44MP", "C000001", "10", "상병명", "DIAG", 20);
            Db.Insert("SLDBLIB.GA44MP", "C000001", "9", "이름", "NAME", 10);
            Db.Insert("SLDBLIB.GA44MP", "C000002", "1", "기타", "ETC", 5);
            DataTable dt = frmMain_BIZ.fnGetOCSColumnInfo("C000001");
            Assert.Equal(new[] { "9|이름|NAME", "10|상병명|DIAG" },
                         dt.Rows.Cast<DataRow>().Select(r => r["A44EXCL"] + "|" + r["A44CUNM"] + "|" + r["A44FILD"]));
        }

        [Fact]
        public void HostSettingsAreTheCustomersRow() {
            Db.Insert("SLDBLIB.GA45MP", "C000001", "병원", "1", "A", "", "", "localhost", "ocs", "pw", "21", "result.txt", "down", "");
            Db.Insert("SLDBLIB.GA45MP", "C000002", "의원", "2", "B", "", "", "localhost", "ocs", "pw", "22", "other.txt", "down", "");
            // Only C000001's row comes back, with its name, port and file.
            DataTable dt = frmMain_BIZ.fnGetOCSInfo("C000001");
            Assert.Equal("병원|21|result.txt", string.Join("|", dt.Rows.Cast<DataRow>().Select(r => r["A45COMP"] + "|" + r["A45PORT"] + "|" + r["A45FILE"])));
        }
    }

    public class SelectTests {
        public SelectTests() {
            Db.Clear("QTEMP.GOCSMT1", "QTEMP.GOCSMT2", "QTEMP.GOCSMT3", "QTEMP.GOCSMT4", "SLDBLIB.GA49MP", "SLDBLIB.GC02MP", "SLDBLIB.GC93MP");
        }

        /// <summary>
        /// Every receipt gets item code 01 and empty values in its last two columns.
        /// </summary>
        static void Receipt(string sCUCD, string sJSDT, string sJSNO, string sTYNO, string sGSCD, string sYYCD) {
            Db.Insert("QTEMP.GOCSMT1", sCUCD, sJSDT, sJSNO, sTYNO, sGSCD, "01", sYYCD, "", "");
        }

        [Fact]
        public void ReceiptCarriesItsResultAndMergeColumns() {
            Receipt("C000001", "20261213", "00001", "A", "00675", "11111");
            Db.Insert("QTEMP.GOCSMT2", "C000001", "20261213", "00001", "00675", "01", 1, "41", "양성");
            Db.Insert("QTEMP.GOCSMT2", "C000001", "20261213", "00001", "00675", "01", 2, "10", "");
            Db.Insert("QTEMP.GOCSMT3", "C000001", "20261213", "00001", "00675", "01", 1);
            Db.Insert("QTEMP.GOCSMT4", "C000001", "20261213", "00001", "A", "G01", "홍길동");
            DataRow row = frmMain_BIZ.fnSelect("C000001").Rows.Cast<DataRow>().Single();
            // MT2YN and MT3YN are Y because GOCSMT2 and GOCSMT3 hold rows for the same receipt,
            // test code and item, while A49GUBN is N with no GA49MP row. T13CHR32 and T13TBGB2
            // come from the GOCSMT2 row with sequence 1, and Single shows the second row adds no
            // duplicate. T13GTRD4 and T13HSNM4 come from GOCSMT4.
            Assert.Equal("양성|Y|Y|N|G01|홍길동|41",
                         string.Join("|", new[] { "T13CHR32", "MT2YN", "MT3YN", "A49GUBN", "T13GTRD4", "T13HSNM4", "T13TBGB2" }.Select(c => row[c])));
        }

        [Fact]
        public void A49GUBNComesFromTheTestCodeThenTheYYCDRow() {
            Receipt("C000001", "20261213", "00001", "A", "00675", "11111");
            Receipt("C000001", "20261213", "00002", "A", "00676", "11111");
            Receipt("C000001", "20261213", "00003", "A", "00677", "22222");
            Db.Insert("SLDBLIB.GA49MP", "C000001", "00675", "F");
            Db.Insert("SLDBLIB.GA49MP", "C000001", "11111", "G");
            Db.Insert("SLDBLIB.GA49MP", "C000002", "22222", "X");
            // Receipt 00001 finds its test code 00675 in GA49MP and gets F. Receipt 00002 has no
            // row for 00676, so its YYCD 11111 gives G. Receipt 00003's YYCD 22222 has a row only
            // for C000002, so it gets N.
            Assert.Equal(new[] { "F|N|N", "G|N|N", "N|N|N" },
                         frmMain_BIZ.fnSelect("C000001").Rows.Cast<DataRow>().Select(r => r["A49GUBN"] + "|" + r["MT2YN"] + "|" + r["MT3YN"]));
        }

        [Fact]
        public void OnlyTheCustomersRowsByDateNumberAndType() {
            Receipt("C000001", "20261213", "00001", "B", "00675", "");
            Receipt("C000001", "20261213", "00001", "A", "00675", "");
            Receipt("C000001", "20261212", "00009", "A", "00675", "");
            Receipt("C000002", "20261211", "00001", "A", "00675", "");
            // The C000002 row is left out. Rows come ordered by date, then number, then type, so
            // 20261212 precedes both 20261213 rows and A precedes B.
            Assert.Equal(new[] { "20261212|00009|A", "20261213|00001|A", "20261213|00001|B" },
                         frmMain_BIZ.fnSelect("C000001").Rows.Cast<DataRow>().Select(r => r["T13JSDT1"] + "|" + r["T13JSNO1"] + "|" + r["T13TYNO1"]));
        }

        [Fact]
        public void GOCSMT4MergeJoinsGC02MPAndGC93MP() {
            Receipt("C000001", "20261213", "00001", "A", "00675", "");
            Receipt("C000001", "20261213", "00002", "A", "00675", "");
            Db.Insert("SLDBLIB.GC02MP", "20261213", "00001", 1);
            Db.Insert("SLDBLIB.GC93MP", "20261213", "00001", "00675");
            // Receipt 00002 has no GC02MP or GC93MP row yet still appears with empty values, so
            // both joins keep unmatched receipts. Sorting makes the check independent of row
            // order.
            Assert.Equal(new[] { "00001|1|00675", "00002||" },
                         frmMain_BIZ.fnSelectGOCSMT4().Rows.Cast<DataRow>().Select(r => r["T13JSNO1"] + "|" + r["C02SEQQ"] + "|" + r["C93GSCD"]).OrderBy(s => s));
        }
    }

    public class ResultTests {
        const string GC01MP = "SLDBLIB.GC01MP(C01JSDT, C01JSNO, C01GSCD, C01ATCD, C01DFYN, C01CHRT)";

        public ResultTests() {
            // GA05MP ties set P0001 to two test codes. GA03MP and GA04MP hold the names and a
            // reference value, and the GA02DP row is keyed by 0067501, test code 00675 followed by
            // item 01.
            Db.Clear("SLDBLIB.GC01MP", "SLDBLIB.GA02DP", "SLDBLIB.GA03MP", "SLDBLIB.GA04MP", "SLDBLIB.GA05MP", "QTEMP.GOCSMT1", "QTEMP.GOCSMT2", "QTEMP.GOCSMT3");
            Db.Insert("SLDBLIB.GA05MP", "P0001", "00675");
            Db.Insert("SLDBLIB.GA05MP", "P0001", "00676");
            Db.Insert("SLDBLIB.GA03MP", "00675", "일반혈액", "12-16");
            Db.Insert("SLDBLIB.GA04MP", "00675", "01", "혈색소");
            Db.Insert("SLDBLIB.GA04MP", "00675", "02", "적혈구");
            Db.Insert("SLDBLIB.GA02DP", "ZERO", "0067501", "음성");
        }

        [Fact]
        public void UnfinishedSetGivesItsDoneItems() {
            Db.Insert(GC01MP, "20261213", "00001", "00675", "01", "Y", "14.2");
            Db.Insert(GC01MP, "20261213", "00001", "00676", "01", "N", "");
            // The set is unfinished because 00676 has C01DFYN N, so only the done 00675 item comes
            // back, joined with its names, reference value and GA02DP text.
            DataRow row = frmMain_BIZ.fnSelectResultSet("20261213", "00001", "P0001").Rows.Cast<DataRow>().Single();
            Assert.Equal("00675|01|14.2|일반혈액|혈색소|12-16|음성",
                         string.Join("|", new[] { "C01GSCD", "C01ATCD", "C01CHRT", "A03GSFN", "A04GSFN", "A03KSVL", "A02RST1" }.Select(c => row[c])));
        }

        [Fact]
        public void FinishedSetIsEmpty() {
            Db.Insert(GC01MP, "20261213", "00001", "00675", "01", "Y", "14.2");
            Db.Insert(GC01MP, "20261213", "00001", "00676", "01", "Y", "1.0");
            // Once both test codes of the set have a Y line, no rows are returned.
            Assert.Equal(0, frmMain_BIZ.fnSelectResultSet("20261213", "00001", "P0001").Rows.Count);
        }

        [Fact]
        public void ItemResultsOfOneTestCodeWithTheirNames() {
            Db.Insert("QTEMP.GOCSMT1", "C000001", "20261213", "00001", "A", "00675", "02", "", "4.5", "");
            Db.Insert("QTEMP.GOCSMT1", "C000001", "20261213", "00001", "A", "00675", "01", "", "14.2", "");
            Db.Insert("QTEMP.GOCSMT1", "C000001", "20261213", "00001", "A", "00676", "01", "", "1.0", "");
            // Only 00675's rows come back, ordered by item code although 02 was inserted first,
            // each with its GA04MP name.
            Assert.Equal(new[] { "01|14.2|혈색소", "02|4.5|적혈구" },
                         frmMain_BIZ.fnSelectResultAT("20261213", "00001", "00675").Rows.Cast<DataRow>().Select(r => r["T13ATCD1"] + "|" + r["T13CHR11"] + "|" + r["A04GSFN"]));
        }

        [Fact]
        public void GOCSMT2RowsOfEveryKindOrOfOne() {
            Db.Insert("QTEMP.GOCSMT2", "C000001", "20261213", "00001", "00675", "01", 1, "41", "소견");
            Db.Insert("QTEMP.GOCSMT2", "C000001", "20261213", "00001", "00675", "01", 2, "42", "변경");
            Db.Insert("QTEMP.GOCSMT2", "C000001", "20261213", "00001", "00675", "02", 1, "41", "다른 항목");
            // An empty kind gives both rows of item 01, sorted here because order is not checked,
            // and kind 42 gives just that row. Item 02's row never appears.
            Assert.Equal(new[] { "소견", "변경" },
                         frmMain_BIZ.fnSelectGOCSMT2("20261213", "00001", "00675", "01", "").Rows.Cast<DataRow>().Select(r => r["T13CHR32"]).OrderByDescending(s => s));
            Assert.Equal(new[] { "변경" },
                         frmMain_BIZ.fnSelectGOCSMT2("20261213", "00001", "00675", "01", "42").Rows.Cast<DataRow>().Select(r => r["T13CHR32"]));
        }

        [Fact]
        public void GOCSMT3RowsOfTheItem() {
            Db.Insert("QTEMP.GOCSMT3", "C000001", "20261213", "00001", "00675", "01", 1);
            Db.Insert("QTEMP.GOCSMT3", "C000001", "20261213", "00001", "00675", "02", 2);
            DataTable dt = frmMain_BIZ.fnSelectGOCSMT3("20261213", "00001", "00675", "01");
            // Only item 01's row is returned, though item 02 shares the receipt and test code.
            Assert.Equal("1", dt.Rows.Cast<DataRow>().Single()["T13SEQQ3"].ToString());
        }
    }

    public class GC15MPTests {
        const string GC15MP = "SLDBLIB.GC15MP(C15JSDT, C15JSNO, C15GSCD, C15ATCD, C15SBNO, C15FIL6)";

        public GC15MPTests() {
            // init runs first because the update tests expect its outcome in the log.
            frmMain_BIZ.init();
            Db.Clear("SLDBLIB.GC15MP");
            Db.Insert(GC15MP, "20261213", "00001", "SENSI", "01", "001", "감수성");
            Db.Insert(GC15MP, "20261213", "00001", "00675", "01", "", "");
            Db.Insert(GC15MP, "20261213", "00001", "00675", "02", "", "");
        }

        [Fact]
        public void SensitivityRowsOfTheReceipt() {
            Assert.Equal(new[] { "001|감수성" },
                         frmMain_BIZ.fnSelectSensi("20261213", "00001").Rows.Cast<DataRow>().Select(r => r["C15SBNO"] + "|" + r["C15FIL6"]));
        }

        [Fact]
        public void MarkSentUpdatesTheKeyedRowAndLogsSuccess() {
            int nBefore = Db.Log().Length;
            // One matching row gives a count of 1. The expected columns show C15FIL11 set to Y and
            // the last four arguments in C15CHDT, C15UDAT, C15UTIM and C15USAB, while item 02
            // stays empty.
            Assert.Equal(1, frmMain_BIZ.fnUpdateGC15MP("20261213", "00001", "00675", "01", "20261212", "20261213", "093000", "H000001"));
            // The log line joins the four key values with commas, followed by the outcome.
            Assert.Contains("20261213,00001,00675,01 성공", Db.Log(nBefore));
            Assert.Equal(new[] { "01|Y|20261213|20261212|20261213|093000|H000001", "02||||||" },
                         Db.Query("SELECT * FROM SLDBLIB.GC15MP WHERE C15GSCD = ? ORDER BY C15ATCD", "00675").Rows.Cast<DataRow>()
                           .Select(r => string.Join("|", new[] { "C15ATCD", "C15FIL11", "C15FIL9", "C15CHDT", "C15UDAT", "C15UTIM", "C15USAB" }.Select(c => r[c]))));
        }

        [Fact]
        public void MarkSentWithNoMatchingRowLogsFailure() {
            int nBefore = Db.Log().Length;
            // Receipt 00009 has no row, so the count is 0 and a failure line is logged instead of
            // an exception being thrown.
            Assert.Equal(0, frmMain_BIZ.fnUpdateGC15MP("20261213", "00009", "00675", "01", "20261212", "20261213", "093000", "H000001"));
            Assert.Contains("20261213,00009,00675,01 실패", Db.Log(nBefore));
        }
    }
}
