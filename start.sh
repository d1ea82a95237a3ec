#!/usr/bin/env bash
# Starts the app: builds it, starts the game server's stand-in on the port of the config's
# serviceUrl, runs the app in this terminal (type help), and stops the server when the app ends.
# The server's clock is set to a day of the prize game (2014-04-04) unless --date gives another.
set -e
cd "$(dirname "$0")"
date=2014-04-04
[ "$1" = --date ] && date=$2

for project in stubs/Service/Service.csproj example/Example.csproj; do
  out=$(dotnet build "$project" -v q -nologo 2>&1) || { echo "$out"; exit 1; }
done

port=$(grep -o 'name="serviceUrl">http://127\.0\.0\.1:[0-9]*' src/Resources/config.xml | grep -o '[0-9]*$')
dotnet stubs/Service/bin/Debug/net10.0/Service.dll --port "$port" --date "$date" >/dev/null 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
# Wait until the server answers.
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done

dotnet run --project example --no-build
