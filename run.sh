#!/usr/bin/env bash
# Starts the game: builds, writes the table file into the player's StreamingAssets, starts the servers' stand-in
# (stubs/GameServer) on free ports of 127.0.0.1, then runs the player with this terminal's stdin; the server stops
# when the player ends. Arguments go to the player (e.g. --fast). The server's output, with the verification codes
# it sends ("verification code for <account>: NNNNNN"), goes to $MWK_SERVER_LOG (default <data folder>/server.log).
set -euo pipefail
cd "$(dirname "$0")"

DATA="$(mkdir -p "${UNITY_PLAYER_DATA:-playerdata}" && cd "${UNITY_PLAYER_DATA:-playerdata}" && pwd)"
LOG="${MWK_SERVER_LOG:-$DATA/server.log}"
SERVER=stubs/GameServer/bin/Debug/net10.0/GameServer.dll
GAME=Game/bin/Debug/net10.0/Game.dll

dotnet build MWKClient.slnx -nologo -v q
dotnet build stubs/GameServer/GameServer.csproj -nologo -v q
if ! dotnet build Game/Game.csproj -nologo -v q; then
    echo "run.sh: the game (Game/Game.csproj) does not compile yet; nothing to run." >&2
    exit 1
fi

dotnet "$SERVER" --write-spk "$DATA/StreamingAssets/MWK_GAMEDATA.spk" > /dev/null

dotnet "$SERVER" --login-port 0 --game-port 0 --patch-port 0 --action-port 0 > "$LOG" 2>&1 &
SERVER_PID=$!
trap 'kill "$SERVER_PID" 2> /dev/null || true' EXIT
for _ in $(seq 100); do
    grep -q '^ready' "$LOG" && break
    kill -0 "$SERVER_PID" 2> /dev/null || { cat "$LOG" >&2; exit 1; }
    sleep 0.2
done
grep -q '^ready' "$LOG" || { echo "run.sh: the server did not start; see $LOG" >&2; exit 1; }
export MWK_LOGIN_URL="$(sed -n 's/^login server: //p' "$LOG")"
export UNITY_PLAYER_DATA="$DATA"
echo "run.sh: servers at $MWK_LOGIN_URL (log and verification codes: $LOG)" >&2

dotnet stubs/Player/bin/Debug/net10.0/Player.dll --game "$GAME" "$@"
