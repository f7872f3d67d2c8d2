#!/usr/bin/env bash
# Builds the site and serves it on 127.0.0.1:$PORT (default 8080): fastcgi-mono-server4 runs it behind nginx,
# both in the foreground until Ctrl-C.
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-8080}"
FASTCGI_PORT=$((PORT + 1))

dotnet build src/AlarmViewer.csproj -nologo -v quiet
mkdir -p run
sed -e "s/@PORT@/$PORT/; s/@FASTCGI_PORT@/$FASTCGI_PORT/" nginx.conf > run/nginx.conf

fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" &
nginx -p "$PWD/" -c "$PWD/run/nginx.conf" &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
echo "Serving on http://127.0.0.1:$PORT/"
wait -n
