#!/usr/bin/env bash
# Starts the game with the time server replacement: the replacement listens on this machine and
# http_proxy points the game's time hosts at it.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/TimeServer -nologo -v q
dotnet build example -nologo -v q
dotnet stubs/TimeServer/bin/Debug/net10.0/TimeServer.dll --urls http://127.0.0.1:5080 >/dev/null &
server=$!
trap 'kill $server' EXIT
for i in $(seq 50); do curl -s http://127.0.0.1:5080/link/get_date.php >/dev/null && break; sleep 0.2; done
http_proxy=http://127.0.0.1:5080 dotnet example/bin/Debug/net10.0/Example.dll "$@"
