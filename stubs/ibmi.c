/*
 * Stand-in for the IBM i database (DB2 for i), which can't be had here: a SQLite extension,
 * loaded by Debian's SQLite ODBC driver through the DSN's LoadExt, that adds what the program's
 * SQL takes from DB2 for i and SQLite lacks:
 *  - the scalar function INT(), which turns a value into an integer (NULL stays NULL);
 *  - the libraries SLDBLIB and QTEMP, as the database's own file attached under each name.
 */
#include <sqlite3ext.h>
SQLITE_EXTENSION_INIT1

static void fnInt(sqlite3_context *ctx, int argc, sqlite3_value **argv) {
    if (sqlite3_value_type(argv[0]) == SQLITE_NULL) {
        sqlite3_result_null(ctx);
    } else {
        sqlite3_result_int64(ctx, sqlite3_value_int64(argv[0]));
    }
}

int sqlite3_ibmi_init(sqlite3 *db, char **pzErrMsg, const sqlite3_api_routines *pApi) {
    int rc;
    char *sQry;
    SQLITE_EXTENSION_INIT2(pApi);
    rc = sqlite3_create_function(db, "INT", 1, SQLITE_UTF8 | SQLITE_DETERMINISTIC, 0, fnInt, 0, 0);
    if (rc != SQLITE_OK) {
        return rc;
    }
    sQry = sqlite3_mprintf("ATTACH DATABASE %Q AS SLDBLIB; ATTACH DATABASE %Q AS QTEMP;",
                           sqlite3_db_filename(db, "main"), sqlite3_db_filename(db, "main"));
    rc = sqlite3_exec(db, sQry, 0, 0, pzErrMsg);
    sqlite3_free(sQry);
    return rc;
}
