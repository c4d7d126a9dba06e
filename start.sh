#!/usr/bin/env bash
# Starts the server replacement (stubs/Server) on 127.0.0.1, then the device (stubs/Device) with the
# app, its HttpClient pointed at the server through http_proxy. Arguments go to the device:
#   ./start.sh [--tablet] [--data DIR]
set -e
cd "$(dirname "$0")"
port=${PORT:-5080}
for project in stubs/Server/Server.csproj stubs/Device/Device.csproj; do
	out=$(dotnet build "$project" -nologo -v q) || { echo "$out"; exit 1; }
done
dotnet stubs/Server/bin/Debug/net10.0/Server.dll --urls "http://127.0.0.1:$port" > server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.1; done
http_proxy="http://127.0.0.1:$port" no_proxy= dotnet stubs/Device/bin/Debug/net10.0/Device.dll "$@"
