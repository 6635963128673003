#!/usr/bin/env bash
# The start: builds, then runs the login server stand-in in the background on a loopback port
# (ACCOUNT_PORT, 8765 when unset) and the game with the proxy setting pointing at it.
cd "$(dirname "$0")" && dotnet build -v q --nologo >&2 || exit 1
port=${ACCOUNT_PORT:-8765}
dotnet stubs/AccountServer/bin/Debug/net10.0/AccountServer.dll "$port" & server=$!
trap 'kill $server' EXIT
sleep 1
http_proxy=http://127.0.0.1:$port dotnet example/bin/Debug/net10.0/Example.dll
