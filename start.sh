#!/usr/bin/env bash
# Starts the game: builds if needed, starts the server stand-in on a free port of 127.0.0.1, runs the
# host (commands on stdin) with http_proxy pointing at the server, and stops the server when the host ends.
# GAME_DATA_DIR (the device's data folder) defaults to ./.data, GAME_SERVER_DATA to ./.server-data.
set -euo pipefail
root="$(cd "$(dirname "$0")" && pwd)"
host_dll="$root/host/bin/Debug/net10.0/Host.dll"
server_dll="$root/stubs/GameServer/bin/Debug/net10.0/GameServer.dll"

# True when the output $1 is missing or older than a file of the folders after it.
stale() { [ ! -f "$1" ] || [ -n "$(find "${@:2}" -newer "$1" -type f -not -path '*/bin/*' -not -path '*/obj/*' -print -quit)" ]; }
# Builds quietly: the output is shown only when the build fails.
build() { local out; out="$(dotnet build "$root/$1" -nologo -v q 2>&1)" || { echo "$out" >&2; exit 1; }; }
if stale "$host_dll" "$root/src" "$root/stubs/UnityEngine" "$root/stubs/Plugins" "$root/host"; then build host/Host.csproj; fi
if stale "$server_dll" "$root/stubs/GameServer"; then build stubs/GameServer/GameServer.csproj; fi

log="$(mktemp)"
GAME_SERVER_PORT=0 GAME_SERVER_DATA="${GAME_SERVER_DATA:-$root/.server-data}" dotnet "$server_dll" </dev/null >"$log" 2>&1 &
server=$!
trap 'kill "$server" 2>/dev/null || true; wait "$server" 2>/dev/null || true; rm -f "$log"' EXIT

port=""
while [ -z "$port" ]; do
  if ! kill -0 "$server" 2>/dev/null; then cat "$log" >&2; exit 1; fi
  sleep 0.1
  port="$(sed -n 's|^GameServer listening on http://127\.0\.0\.1:\([0-9]*\).*|\1|p' "$log")"
done

# The game's own URLs stay as written: every request goes through the server stand-in as a proxy.
unset HTTP_PROXY HTTPS_PROXY https_proxy ALL_PROXY all_proxy NO_PROXY
export http_proxy="http://127.0.0.1:$port" no_proxy="localhost,127.0.0.1"
export GAME_DATA_DIR="${GAME_DATA_DIR:-$root/.data}"
dotnet "$host_dll"
