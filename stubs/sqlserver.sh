#!/usr/bin/env bash
# Starts or stops the SQL Server stand-in for this machine: a PostgreSQL cluster of its own on a
# loopback port (outside the work tree), and in front of it the TDS stand-in (stubs/SqlServerStandIn).
# On first start it makes the role and the database, the T-SQL helpers PostgreSQL lacks, and runs the
# schema (src/Esquema.sql) and the finance tables (stubs/Financiero.sql) through the stand-in.
# Running it again does no harm. Settings: PG_DATOS, PG_PUERTO, TDS_PUERTO, LICENCIAS_BD,
# LICENCIAS_USUARIO, LICENCIAS_CLAVE.
#   bash stubs/sqlserver.sh start|stop
set -euo pipefail
aqui=$(cd "$(dirname "$0")" && pwd)
export PG_PUERTO=${PG_PUERTO:-55432} TDS_PUERTO=${TDS_PUERTO:-1433}
bd=${LICENCIAS_BD:-licencias} usuario=${LICENCIAS_USUARIO:-licencias} clave=${LICENCIAS_CLAVE:-Licencias.2026}
datos=${PG_DATOS:-/var/tmp/licencias-pg}
dll=$aqui/SqlServerStandIn/bin/Debug/net10.0/SqlServerStandIn.dll
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)

# PostgreSQL refuses to run as root: there it runs as the postgres user.
como_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
sql() { como_pg "$bin/psql" -h "$datos" -p "$PG_PUERTO" -U postgres -v ON_ERROR_STOP=1 -qAt "$@"; }
escucha() { (exec 3<>"/dev/tcp/127.0.0.1/$TDS_PUERTO") 2>/dev/null; }

if [ "${1:-start}" = stop ]; then
  pkill -f "$dll" || true
  [ ! -f "$datos/PG_VERSION" ] || como_pg "$bin/pg_ctl" -D "$datos" stop -m fast >/dev/null || true
  exit 0
fi

if [ ! -f "$datos/PG_VERSION" ]; then
  mkdir -p "$datos"
  [ "$(id -u)" != 0 ] || chown postgres "$datos"
  como_pg "$bin/initdb" -D "$datos" -U postgres -E UTF8 --locale=C.UTF-8 \
    --auth-local=trust --auth-host=scram-sha-256 >/dev/null
fi
como_pg "$bin/pg_ctl" -D "$datos" status >/dev/null ||
  como_pg "$bin/pg_ctl" -D "$datos" -l "$datos/registro.log" -w start \
    -o "-p $PG_PUERTO -k $datos -c listen_addresses=127.0.0.1" >/dev/null

sql -d postgres -v u="$usuario" -v c="$clave" -v b="$bd" <<'SQL'
SELECT format('CREATE ROLE %I LOGIN PASSWORD %L', :'u', :'c') WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = :'u') \gexec
SELECT format('CREATE DATABASE %I OWNER %I', :'b', :'u') WHERE NOT EXISTS (SELECT FROM pg_database WHERE datname = :'b') \gexec
SELECT format('ALTER DATABASE %I SET DateStyle = %L', :'b', 'ISO, MDY') \gexec
SQL
nuevo=$(sql -d "$bd" -c "SELECT to_regclass('empresa') IS NULL")
if [ "$nuevo" = t ]; then
  sql -d "$bd" <<'SQL'
CREATE OR REPLACE FUNCTION scope_identity() RETURNS numeric LANGUAGE sql AS 'SELECT lastval()::numeric';
CREATE OR REPLACE FUNCTION isnull(anyelement, anyelement) RETURNS anyelement LANGUAGE sql AS 'SELECT coalesce($1, $2)';
SET client_min_messages = warning;
DROP OPERATOR IF EXISTS + (text, text);
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
SQL
fi

dotnet build "$aqui/SqlServerStandIn" -nologo -v q >/dev/null
if ! escucha; then
  nohup dotnet "$dll" >"$aqui/SqlServerStandIn/bin/registro.log" 2>&1 &
  for _ in $(seq 60); do escucha && break; sleep 0.5; done
  escucha || { cat "$aqui/SqlServerStandIn/bin/registro.log"; exit 1; }
fi
[ "$nuevo" != t ] || dotnet "$dll" --sql "$bd" "$usuario" "$clave" "$aqui/../src/Esquema.sql" "$aqui/Financiero.sql"
echo "SQL Server stand-in on 127.0.0.1,$TDS_PUERTO (database $bd, user $usuario)"
