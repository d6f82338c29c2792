#!/bin/bash
# Builds the race and plays it with the player's input on standard input: ./start.sh [BIKE] < example/session.txt
# The Scoreoid stand-in runs in the background on SCOREOID_PORT (default 8070) while the race runs.
cd "$(dirname "$0")"
dotnet build example -v q --nologo >&2 && dotnet build stubs/scoreoid -v q --nologo >&2 || exit 1
port=${SCOREOID_PORT:-8070}
dotnet stubs/scoreoid/bin/Debug/net10.0/Scoreoid.dll "$port" >&2 &
server=$!
trap 'kill $server' EXIT
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.1; done
WWW_SERVER=http://127.0.0.1:$port dotnet example/bin/Debug/net10.0/Example.dll "$@"
