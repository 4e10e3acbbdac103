#!/usr/bin/env bash
# Builds, starts the transit API replacement on a free loopback port, and runs the app in the
# launcher with http_proxy pointing at it; the replacement stops when the launcher ends.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build OnTheGo.sln -v quiet -nologo >&2
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
dotnet stubs/TransitApi/bin/Debug/net10.0/TransitApi.dll --urls "http://127.0.0.1:$port" > transitapi.log 2>&1 &
api=$!
trap 'kill $api' EXIT
until curl -s -o /dev/null "http://127.0.0.1:$port/api/trips"; do sleep 0.2; done
export ANDROID_DATA_DIR="${ANDROID_DATA_DIR:-$PWD/device-data}"
http_proxy="http://127.0.0.1:$port" dotnet stubs/Launcher/bin/Debug/net10.0/Launcher.dll
