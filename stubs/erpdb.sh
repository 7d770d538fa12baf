#!/bin/sh
# Stand-in for the ERP's Oracle database: starts Debian's PostgreSQL 15 and loads stubs/erp.sql into a new database erp.
set -e
pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start
su postgres -c "psql -q -c \"ALTER USER postgres PASSWORD 'postgres'\""
su postgres -c "dropdb --if-exists erp && createdb erp"
su postgres -c "psql -q -v ON_ERROR_STOP=1 -d erp" < "$(dirname "$0")/erp.sql"
