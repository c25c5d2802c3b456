#!/usr/bin/env bash
# Builds the site and serves it on http://127.0.0.1:$PORT/ (default 8080) until stopped.
# `./run.sh test` serves it in the background, runs the tests against it and stops it.
set -eu
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
SITE=$PWD/src/ProjectProposal
dotnet build src/ProjectProposal
mkdir -p .run
sed -e "s|@PORT@|$PORT|; s|@FASTCGI_PORT@|$FASTCGI_PORT|; s|@SITE@|$SITE|" nginx.conf > .run/nginx.conf
fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" &
MONO_PID=$!
nginx -p .run -e stderr -c nginx.conf -g 'daemon off;' &
NGINX_PID=$!
trap 'kill $MONO_PID $NGINX_PID' EXIT
echo "Serving http://127.0.0.1:$PORT/Default.aspx"
if [ "${1:-}" = test ]; then
    timeout 120 bash -c "until curl -sf -o /dev/null http://127.0.0.1:$PORT/Default.aspx; do sleep 1; done"
    SITE_URL=http://127.0.0.1:$PORT/ dotnet test tests/ProjectProposal.Tests
else
    wait
fi
