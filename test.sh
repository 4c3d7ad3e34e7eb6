#!/usr/bin/env bash
# Builds everything and runs all tests against a throwaway PostgreSQL 15 on 127.0.0.1, which it
# stops on any exit. Installs Mono from Debian's packages where it is missing.
set -euo pipefail
cd "$(dirname "$0")"

if ! command -v mono >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete >/dev/null
fi

pg_bin=/usr/lib/postgresql/15/bin
pg_dir=$(mktemp -d /tmp/pgbelvevik-XXXXXX)
export PGBELVEVIK_TEST_PORT=${PGBELVEVIK_TEST_PORT:-55432}
export PGBELVEVIK_TEST_SENHA=$(head -c 18 /dev/urandom | base64 | tr -dc 'A-Za-z0-9')
echo "$PGBELVEVIK_TEST_SENHA" > "$pg_dir/senha"

# initdb and pg_ctl refuse root: run them as the postgres user then.
como_postgres() {
    if [ "$(id -u)" = 0 ]; then su postgres -s /bin/sh -c "$1"; else sh -c "$1"; fi
}
[ "$(id -u)" = 0 ] && chown -R postgres "$pg_dir"

como_postgres "$pg_bin/initdb -D $pg_dir/data -U postgres -A scram-sha-256 --pwfile=$pg_dir/senha" >/dev/null
trap 'como_postgres "$pg_bin/pg_ctl -D $pg_dir/data -m fast stop" >/dev/null || true; rm -rf "$pg_dir"' EXIT
como_postgres "$pg_bin/pg_ctl -D $pg_dir/data -l $pg_dir/log -w -o \"-c listen_addresses=127.0.0.1 -p $PGBELVEVIK_TEST_PORT -k $pg_dir\" start" >/dev/null

export MONO_IOMAP=all
dotnet test PgBelvevik.slnx
