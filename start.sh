#!/bin/bash
# Starts the site on 127.0.0.1: the SQL Server stand-in (stubs/SqlServer), fastcgi-mono-server4
# serving src/ and nginx in front of it. Usage: ./start.sh [port], 8080 unless given.
# Ctrl-C (or ending this script) stops all three.
set -e
cd "$(dirname "$0")"
ROOT=$(pwd)
PORT=${1:-8080}
SQLPORT=$(sed -n 's/.*Data Source=127\.0\.0\.1,\([0-9]*\).*/\1/p' src/Web.config | head -n 1)
if [ ! -f src/bin/database1.dll ] || [ ! -f stubs/SqlServer/bin/SqlServer.exe ]; then
    dotnet build database1.sln
fi
TMP=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$TMP"' EXIT
trap 'exit 0' INT TERM

mono stubs/SqlServer/bin/SqlServer.exe "$SQLPORT" src/App_Data/database1.sql src/App_Data/database1.sqlserver.db &
fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=unix:"$TMP/fcgi.sock" &
sed "s|PORT|$PORT|; s|SRC|$ROOT/src|; s|TMP|$TMP|g" nginx.conf > "$TMP/nginx.conf"
nginx -p "$TMP" -c "$TMP/nginx.conf" -g "user $(id -un);" &
echo "database1 is at http://127.0.0.1:$PORT/Default.aspx"
wait
