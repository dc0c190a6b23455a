#!/usr/bin/env bash
# Starts the app with the backend's replacement: builds everything, starts the server on a loopback
# port, points http_proxy at it and runs the example on a phone folder (./phone by default).
# DELAY=<seconds> has the server hold each file it serves that long, as a slow network does.
# DEVICE_MODEL=<model> is the phone's model (an Android phone by default; iPhone or iPod Touch slide
# the side panel).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build ARLibrary.sln -v q -nologo >/dev/null
port=${PORT:-8088}
dotnet stubs/server/bin/Debug/net10.0/Server.dll --urls "http://127.0.0.1:$port" --delay "${DELAY:-0}" &
server=$!
trap 'kill $server' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
http_proxy="http://127.0.0.1:$port" dotnet example/bin/Debug/net10.0/Example.dll "${1:-phone}"
