#!/bin/bash
# Builds the site, starts PostgreSQL (making the role and database when missing), fastcgi-mono-server4
# and nginx, and serves http://127.0.0.1:8080/ until stopped.
set -e
cd "$(dirname "$0")"
dotnet build src -nologo -v q
pg_ctlcluster 15 main start 2>/dev/null || true
sql() { su postgres -c "psql -tAc \"$1\""; }
[ "$(sql "SELECT 1 FROM pg_roles WHERE rolname='shoesshop'")" = 1 ] || sql "CREATE ROLE shoesshop LOGIN CREATEDB PASSWORD 'shoesshop'"
[ "$(sql "SELECT 1 FROM pg_database WHERE datname='shoesshop'")" = 1 ] || sql "CREATE DATABASE shoesshop OWNER shoesshop"
mkdir -p /tmp/shoesshop
trap 'kill $(jobs -p) 2>/dev/null' EXIT
(cd src && TMPDIR=/tmp/shoesshop fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:9001) &
nginx -p "$PWD" -c nginx.conf -e /tmp/shoesshop/nginx.log
