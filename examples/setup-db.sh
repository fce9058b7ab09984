#!/bin/sh
# Starts PostgreSQL and creates the example's role and database, with the schema and sample data, where missing.
set -e
cd "$(dirname "$0")"
pg_ctlcluster 15 main start 2>/dev/null || true
psql_pg() { su postgres -c "psql -tAq $*"; }
[ "$(psql_pg "-c \"select 1 from pg_roles where rolname='commonforms'\"")" = 1 ] ||
	psql_pg "-c \"create role commonforms login password 'commonforms'\""
[ "$(psql_pg "-c \"select 1 from pg_database where datname='commonforms'\"")" = 1 ] ||
	psql_pg "-c \"create database commonforms owner commonforms\""
export PGPASSWORD=commonforms
db() { psql -h localhost -U commonforms -d commonforms -v ON_ERROR_STOP=1 -q "$@"; }
[ "$(db -tA -c "select to_regclass('systemlogs') is not null")" = t ] || db -f ../src/DbCommon/schema.sql
[ "$(db -tA -c "select to_regclass('sample_orders') is not null")" = t ] || db -f sample.sql
echo "database commonforms ready"
