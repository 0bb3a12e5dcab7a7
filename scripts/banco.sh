#!/usr/bin/env bash
# Inicia o PostgreSQL de Debian em 127.0.0.1:5432 (login trust do usuário postgres) e cria o banco
# "repositorio" com o esquema, quando ainda não existe. Roda como root.
set -e
cd "$(dirname "$0")/.."
PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
PGDADOS=${PGDADOS:-/var/tmp/repositorio-pg}
if ! "$PGBIN/pg_isready" -q -h 127.0.0.1 -p 5432; then
    if [ ! -s "$PGDADOS/PG_VERSION" ]; then
        mkdir -p "$PGDADOS" && chown postgres:postgres "$PGDADOS"
        runuser -u postgres -- "$PGBIN/initdb" -D "$PGDADOS" -U postgres --auth=trust >/dev/null
    fi
    runuser -u postgres -- "$PGBIN/pg_ctl" -D "$PGDADOS" -l "$PGDADOS/postgres.log" -w \
        -o "-h 127.0.0.1 -p 5432 -k /tmp" start >/dev/null
fi
if [ -z "$(psql -h 127.0.0.1 -U postgres -tAc "select 1 from pg_database where datname = 'repositorio'")" ]; then
    psql -h 127.0.0.1 -U postgres -q -c "create database repositorio"
    psql -h 127.0.0.1 -U postgres -q -v ON_ERROR_STOP=1 -d repositorio -f Repositorio.DAL/sql/schema.sql
fi
