#!/usr/bin/env bash
# Installs what is missing, builds, starts the SQL Server stand-in and serves the site at http://127.0.0.1:8080/
# (fastcgi-mono-server4 behind nginx) until stopped. "--background" returns once the site answers;
# "--stop" stops what it started.
set -e
cd "$(dirname "$0")"
run=$PWD/.data
site=$PWD/002_IBatisWeb/src/IBatisWeb
if [ "$1" = --stop ]; then
    [ -f "$run/nginx.pid" ] && nginx -c "$run/nginx.conf" -s stop
    [ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")" && rm "$run/fastcgi.pid"
    exec stubs/SqlServer/sqlserver.sh stop
fi
if ! (command -v mcs && command -v mariadbd && command -v fastcgi-mono-server4 && command -v nginx) >/dev/null; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mariadb-server mono-fastcgi-server4 nginx-light
fi
dotnet build BackEnd.slnx
stubs/SqlServer/sqlserver.sh start
mkdir -p "$run"
cat >"$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/nginx.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:8080;
        root $site;
        index Default.aspx;
        location / {
            include /etc/nginx/fastcgi.conf;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
fastcgi-mono-server4 --applications=/:"$site" --socket=tcp:127.0.0.1:9000 >"$run/fastcgi.log" 2>&1 &
echo $! >"$run/fastcgi.pid"
nginx -c "$run/nginx.conf"
for i in $(seq 120); do curl -sf -o /dev/null http://127.0.0.1:8080/PersonTest.aspx && break; sleep 1; done
echo "Serving http://127.0.0.1:8080/ (Default.aspx, PersonTest.aspx, ExportExcelTest.aspx)"
[ "$1" = --background ] && exit 0
trap '"$0" --stop' EXIT
wait
