#!/usr/bin/env bash
# Prepares the PostgreSQL database that the Oracle client stand-in connects to. Installs nothing:
# starts Debian's PostgreSQL 15 cluster when it is not running, makes the owner role and the
# database when they are missing, and runs prepare-database.sql on the database. With --fresh it
# drops the database first (its sessions are ended), so that it is made anew.
# Settings (environment variables; the defaults are those of the tests and Web.configs):
#   MELDANIX_DB_HOST (127.0.0.1)  MELDANIX_DB_PORT (5432)  MELDANIX_DB_NAME (meldanix)
#   MELDANIX_DB_USER (meldanix)   MELDANIX_DB_PASSWORD (meldanix)
set -euo pipefail
host=${MELDANIX_DB_HOST:-127.0.0.1}
port=${MELDANIX_DB_PORT:-5432}
name=${MELDANIX_DB_NAME:-meldanix}
user=${MELDANIX_DB_USER:-meldanix}
password=${MELDANIX_DB_PASSWORD:-meldanix}
here=$(cd "$(dirname "$0")" && pwd)

# Runs a command as the cluster's superuser, postgres.
as_postgres() {
  if [ "$(id -un)" = postgres ]; then "$@"
  elif [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"
  else sudo -u postgres "$@"
  fi
}

if ! pg_isready -q -h "$host" -p "$port"; then
  if ! pg_lsclusters -h | grep -q '^15 \+main '; then
    as_postgres pg_createcluster 15 main -p "$port"
  fi
  # pg_ctlcluster itself switches to the cluster's owner when run as root.
  if [ "$(id -u)" = 0 ]; then pg_ctlcluster 15 main start; else as_postgres pg_ctlcluster 15 main start; fi
  for _ in $(seq 30); do pg_isready -q -h "$host" -p "$port" && break; sleep 1; done
  pg_isready -h "$host" -p "$port"
fi

# psql over the local socket as postgres; PGPORT names the cluster's socket.
sql() { as_postgres env PGPORT="$port" psql -X -q -v ON_ERROR_STOP=1 "$@"; }

if [ "${1:-}" = --fresh ]; then
  sql -d postgres -v d="$name" <<<'DROP DATABASE IF EXISTS :"d" WITH (FORCE)'
fi
exists=$(sql -d postgres -tA -v u="$user" <<<"SELECT 1 FROM pg_roles WHERE rolname = :'u'")
if [ -z "$exists" ]; then
  sql -d postgres -v u="$user" -v p="$password" <<<"CREATE ROLE :\"u\" LOGIN CREATEROLE PASSWORD :'p'"
fi
exists=$(sql -d postgres -tA -v d="$name" <<<"SELECT 1 FROM pg_database WHERE datname = :'d'")
if [ -z "$exists" ]; then
  sql -d postgres -v d="$name" -v u="$user" <<<"CREATE DATABASE :\"d\" OWNER :\"u\""
fi
sql -d "$name" -v owner="$user" < "$here/prepare-database.sql"
echo "PostgreSQL database $name on $host:$port ready for user $user"
