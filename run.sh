#!/usr/bin/env bash
# ./run.sh start   builds the page, starts MariaDB (schema loaded) and fastcgi-mono-server4 behind nginx on 127.0.0.1:8080
# ./run.sh stop    stops them
# ./run.sh test    builds, starts, runs the tests and stops it all again
set -euo pipefail
cd "$(dirname "$0")"
top=$PWD
data=$top/.data
db=$data/mariadb
sql=(mariadb --no-defaults --socket="$db/mysql.sock" -uroot)

start() {
    dotnet build src/LIMS.csproj -nologo -v q
    mkdir -p "$data/nginx"
    if [ ! -d "$db/mysql" ]; then
        mariadb-install-db --no-defaults --datadir="$db" --user=root --auth-root-authentication-method=normal \
            --lower-case-table-names=1 >"$data/install-db.log"
    fi
    mariadbd --no-defaults --datadir="$db" --user=root --socket="$db/mysql.sock" --port=3306 --bind-address=127.0.0.1 \
        --lower-case-table-names=1 --pid-file="$data/mariadb.pid" --log-error="$data/mariadb.log" &
    for _ in $(seq 60); do "${sql[@]}" -e "select 1" >/dev/null 2>&1 && break; sleep 0.5; done
    "${sql[@]}" <db/LIMS.sql

    setsid fastcgi-mono-server4 /applications=/:"$top/src" /socket=tcp:127.0.0.1:9000 >"$data/fastcgi.log" 2>&1 &
    echo $! >"$data/fastcgi.pid"
    cat >"$data/nginx.conf" <<CONF
pid $data/nginx.pid;
error_log $data/nginx-error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_body_temp_path $data/nginx/body;
    fastcgi_temp_path $data/nginx/fastcgi;
    proxy_temp_path $data/nginx/proxy;
    uwsgi_temp_path $data/nginx/uwsgi;
    scgi_temp_path $data/nginx/scgi;
    server {
        listen 127.0.0.1:8080;
        root $top/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
    nginx -c "$data/nginx.conf" -p "$data"
    for _ in $(seq 120); do curl -sf -o /dev/null http://127.0.0.1:8080/ChemicalTestReport.aspx && break; sleep 1; done
    echo "The page: http://127.0.0.1:8080/ChemicalTestReport.aspx?ItemID=1"
}

stop() {
    [ -f "$data/nginx.pid" ] && nginx -c "$data/nginx.conf" -p "$data" -s stop || true
    [ -f "$data/fastcgi.pid" ] && kill -- -"$(cat "$data/fastcgi.pid")" 2>/dev/null || true
    [ -f "$data/mariadb.pid" ] && kill "$(cat "$data/mariadb.pid")" 2>/dev/null || true
    rm -f "$data/fastcgi.pid"
    while pgrep -f "mariadbd --no-defaults --datadir=$db" >/dev/null; do sleep 0.5; done
}

case "${1:-}" in
    start) start ;;
    stop) stop ;;
    test)
        trap stop EXIT
        start
        dotnet test tests/LIMS.Tests -nologo
        ;;
    *) echo "usage: $0 start|stop|test"; exit 2 ;;
esac
