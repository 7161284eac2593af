#!/bin/sh
# Stand-in for the IBM i database: builds the SQLite extension (ibmi.c), creates the database
# file from src/schema.sql, and registers the ODBC DSN "OCSSML" that App.config names, on
# Debian's SQLite ODBC driver (SQLite3). Run it again to start from an empty database.
set -e
cd "$(dirname "$0")"
here=$(pwd)
mkdir -p build
gcc -shared -fPIC -O2 -o build/ibmi.so ibmi.c
rm -f build/ocssml.db
sqlite3 build/ocssml.db < ../src/schema.sql
printf '[OCSSML]\nDriver=SQLite3\nDatabase=%s\nLoadExt=%s\n' "$here/build/ocssml.db" "$here/build/ibmi.so" > build/dsn.ini
odbcinst -u -s -h -n OCSSML > /dev/null 2>&1 || true
odbcinst -i -s -h -f build/dsn.ini
