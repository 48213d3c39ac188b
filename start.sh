#!/bin/sh
# The start command: builds the game, starts the game server stand-in on 127.0.0.1, runs the start program under
# Mono from the start scene to the game hall, then stops the server. Ends with the start program's exit code.
# The port is the "port" setting of stubs/GameServer/server.settings (5055, which the server table's row 1
# names); PORT=n ./start.sh runs both on another port.
cd "$(dirname "$0")" || exit 1
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo || exit 1
dotnet build start/Start.csproj -v q -nologo || exit 1

log=$(mktemp)
mono stubs/GameServer/bin/Debug/net48/GameServer.exe $PORT >"$log" 2>&1 &
server=$!
for i in $(seq 1 100); do
	grep -q "Game server stand-in listening" "$log" && break
	kill -0 $server 2>/dev/null || break
	sleep 0.1
done
cat "$log"

MONO_IOMAP=all mono start/bin/Debug/net48/Start.exe ${PORT:+127.0.0.1:$PORT}
code=$?

kill $server 2>/dev/null
wait $server 2>/dev/null
rm -f "$log"
exit $code
