#!/usr/bin/env bash
# The start: builds the game, starts the server stand-ins (web service on GAME_WEB_PORT, default 8080; game server on
# 10343) and runs the game from the Splash scene, the player's input read from standard input (see README).
# NO_SERVERS=1 runs the game alone (servers down, or already started by another start).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build -v q -nologo play/Play.csproj >&2
port=${GAME_WEB_PORT:-8080}
export GAME_WEB_URL=${GAME_WEB_URL:-http://127.0.0.1:$port/}
if [ "${NO_SERVERS:-0}" != 1 ]; then
  dotnet build -v q -nologo stubs/Servers/Servers.csproj >&2
  GAME_WEB_PORT=$port dotnet stubs/Servers/bin/Debug/net10.0/Servers.dll < /dev/null >&2 &
  servers=$!
  trap 'kill $servers 2>/dev/null' EXIT
  # The game server's port opens only after the web service's Start has returned: a connection that reached the
  # web port during that Start could trip .NET's HttpListener.
  for _ in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/"${GAME_SERVER_PORT:-10343}") 2>/dev/null && break; sleep 0.1; done
fi
dotnet play/bin/Debug/net10.0/Play.dll
