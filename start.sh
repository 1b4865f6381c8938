#!/bin/bash
# Starts (or stops) everything the suite needs, each on 127.0.0.1:
# the SQL Server stand-in, the directory, mail and WeChat stand-ins, mono's FastCGI server and nginx.
# Logs, pids and data go to .run/ (outside src/).   Usage: ./start.sh [start|stop|install]
set -e
ROOT="$(cd "$(dirname "$0")" && pwd)"
RUN="$ROOT/.run"
WEB_PORT=${WEB_PORT:-8080}; FCGI_PORT=${FCGI_PORT:-9000}; SQL_PORT=${SQL_PORT:-14330}
export ROOT RUN
mkdir -p "$RUN"

wait_port() { for i in $(seq 1 "${2:-120}"); do (echo >/dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.5; done; echo "port $1 did not open" >&2; return 1; }
stop_pid() { [ -f "$RUN/$1.pid" ] && kill "$(cat "$RUN/$1.pid")" 2>/dev/null || true; rm -f "$RUN/$1.pid"; }
[ -f "$ROOT/stubs/services.sh" ] && source "$ROOT/stubs/services.sh"

start_sql() {
  [ -f "$RUN/sqlbin/sqlserver.dll" ] || dotnet build "$ROOT/stubs/sqlserver" -c Release -o "$RUN/sqlbin" >"$RUN/sqlbuild.log" 2>&1
  mkdir -p "$RUN/sql"
  nohup dotnet "$RUN/sqlbin/sqlserver.dll" --port $SQL_PORT --data "$RUN/sql" >"$RUN/sqlserver.log" 2>&1 &
  echo $! >"$RUN/sqlserver.pid"; wait_port $SQL_PORT
}

libs() {   # the browser libraries of package.json, from the npm registry into src/lib/ (its postinstall copies them)
  [ -f "$ROOT/src/lib/layer/layer.js" ] && [ "$ROOT/node_modules/.package-lock.json" -nt "$ROOT/package-lock.json" ] || (cd "$ROOT" && npm ci --no-audit --no-fund)
}

start_web() {
  [ -f "$ROOT/src/bin/purchase.dll" ] || dotnet build "$ROOT/web.csproj" >"$RUN/webbuild.log" 2>&1
  sed -e "s#@ROOT@#$ROOT#g" -e "s#@RUN@#$RUN#g" -e "s#@WEB_PORT@#$WEB_PORT#g" -e "s#@FCGI_PORT@#$FCGI_PORT#g" \
    "$ROOT/nginx.conf" >"$RUN/nginx.conf"
  MONO_ENV_OPTIONS=--debug nohup fastcgi-mono-server4 --applications=/:"$ROOT/src/" --socket=tcp:127.0.0.1:$FCGI_PORT \
    --logfile="$RUN/fastcgi.log" --loglevels=Standard >"$RUN/fastcgi.out" 2>&1 &
  echo $! >"$RUN/fastcgi.pid"; wait_port $FCGI_PORT
  nginx -c "$RUN/nginx.conf"; wait_port $WEB_PORT
}

install_db() {   # the program's own installer page creates the database on a new machine
  [ -f "$RUN/sql/purchase.db" ] && return 0
  rm -f "$ROOT/src/helpdesk/Install/lock.txt"
  local url="http://127.0.0.1:$WEB_PORT/helpdesk/Install/Default.aspx" page vs ev
  for i in $(seq 1 30); do page=$(curl -s "$url") && [[ "$page" == *__VIEWSTATE* ]] && break; sleep 1; done   # the first request compiles the folder
  vs=$(echo "$page" | grep -o 'id="__VIEWSTATE" value="[^"]*"' | sed 's/.*value="//;s/"$//')
  ev=$(echo "$page" | grep -o 'id="__EVENTVALIDATION" value="[^"]*"' | sed 's/.*value="//;s/"$//')
  curl -s -o "$RUN/install.html" "$url" --data-urlencode "__VIEWSTATE=$vs" --data-urlencode "__EVENTVALIDATION=$ev" \
    --data-urlencode "svr=tcp:127.0.0.1,$SQL_PORT" --data-urlencode "db=purchase" --data-urlencode "uid=sa" \
    --data-urlencode "pwd=sa" --data-urlencode "Button1=安装" || true   # the page rewrites web.config, and the restart may cut its answer off
  for i in $(seq 1 30); do [ -f "$RUN/sql/purchase.db" ] && break; sleep 1; done
  [ -f "$RUN/sql/purchase.db" ] || { echo "database not created, see $RUN/install.html" >&2; return 1; }
  sleep 3; for i in $(seq 1 150); do [ "$(curl -s -m 10 -o /dev/null -w '%{http_code}' "http://127.0.0.1:$WEB_PORT/Purchase/deny.aspx")" = 200 ] && return 0; sleep 1; done
  echo "the application did not answer after the install" >&2; return 1
}

stop_all() {
  [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -s stop 2>/dev/null || true; rm -f "$RUN/nginx.pid"
  stop_pid fastcgi; stop_pid sqlserver
  type stop_services >/dev/null 2>&1 && stop_services || true
  # whatever of ours is still running (a start that did not finish leaves no pid file)
  pkill -f "nginx -c $RUN/nginx.conf|applications=/:$ROOT/src/|$RUN/sqlbin/sqlserver.dll|slapd -f $RUN/|$ROOT/stubs/" 2>/dev/null || true
  for port in $WEB_PORT $FCGI_PORT $SQL_PORT 3890 2525 8091; do
    for i in $(seq 1 40); do (echo >/dev/tcp/127.0.0.1/$port) 2>/dev/null || break; sleep 0.25; done
  done
}

case "${1:-start}" in
  start|install) stop_all; [ "$1" != install ] || rm -f "$RUN/sql/purchase.db" "$RUN/sql/purchase.db-wal" "$RUN/sql/purchase.db-shm"
         libs; start_sql; type start_services >/dev/null 2>&1 && start_services; start_web; install_db
         echo "suite started: http://127.0.0.1:$WEB_PORT/Purchase/Default.aspx" ;;
  stop) stop_all ;;
esac
