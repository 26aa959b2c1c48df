#!/usr/bin/env bash
# Installs PostgreSQL from Debian's packages where it is missing, starts it on 127.0.0.1:5432 and
# creates the database that the host stand-in's CAP storage uses (user postgres, password postgres).
# Usage: stubs/postgres.sh [database]   (default: lorvitix)
set -euo pipefail
db="${1:-lorvitix}"
if ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
if ! pg_lsclusters -h | grep -q .; then
  pg_createcluster "$(ls /usr/lib/postgresql | sort -V | tail -n 1)" main >/dev/null
fi
read -r version cluster _ < <(pg_lsclusters -h | head -n 1)
pg_ctlcluster "$version" "$cluster" start 2>/dev/null || true
for _ in $(seq 1 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
as_postgres() { su postgres -c "$*"; }
as_postgres "psql -qc \"ALTER USER postgres PASSWORD 'postgres'\"" >/dev/null
as_postgres "psql -tAc \"SELECT 1 FROM pg_database WHERE datname = '$db'\"" | grep -q 1 || as_postgres "createdb $db"
