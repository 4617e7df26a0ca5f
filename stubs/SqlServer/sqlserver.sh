#!/usr/bin/env bash
# Stand-in for SQL Server: "start" runs MariaDB on 127.0.0.1:3307 with a fresh database IBatisDemo, its user
# and the project's schema (001_IBatisNetDemo/schema.sql); "stop" stops it.
set -e
root=$(cd "$(dirname "$0")/../.." && pwd)
data=$root/.data/mariadb
if [ "$1" = stop ]; then
    [ -f "$data.pid" ] && kill "$(cat "$data.pid")" && while [ -e "$data.sock" ]; do sleep 0.2; done
    exit 0
fi
rm -rf "$data" && mkdir -p "$data"
mariadb-install-db --user=root --datadir="$data" >/dev/null 2>&1
mariadbd --user=root --datadir="$data" --socket="$data.sock" --pid-file="$data.pid" --bind-address=127.0.0.1 \
    --port=3307 --skip-log-bin --sql-mode=MSSQL,NO_BACKSLASH_ESCAPES --lower-case-table-names=1 \
    >"$data.log" 2>&1 &
for i in $(seq 100); do mariadb -S "$data.sock" -e "select 1" >/dev/null 2>&1 && break; sleep 0.2; done
mariadb -S "$data.sock" -e "create database IBatisDemo; create user 'ibatis'@'localhost' identified by 'ibatis';
    grant all on IBatisDemo.* to 'ibatis'@'localhost';"
mariadb -S "$data.sock" IBatisDemo <"$root/001_IBatisNetDemo/schema.sql"
