#!/bin/bash
# Starts the launcher (the start in example/) with its stand-ins: the download server of
# stubs/server in the background, reached through STUB_SERVER_URL and stopped when the launcher
# quits, and the host programs of stubs/bin first on PATH.
#   Options: --linux or --mac start that OS build; with neither it is the Windows build.
#   STUB_SERVER_DATA: another server folder in place of stubs/server/data.
#   The server keeps each support e-mail in outbox/ at the root of the checkout.
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root" -v q --nologo -clp:ErrorsOnly >&2
dotnet "$root/stubs/server/bin/Debug/net10.0/Server.dll" 8085 "${STUB_SERVER_DATA:-$root/stubs/server/data}" "$root/outbox" >&2 &
server=$!
trap 'kill $server' EXIT
for _ in $(seq 100); do (echo >/dev/tcp/127.0.0.1/8085) 2>/dev/null && break; sleep 0.1; done
export STUB_SERVER_URL=http://127.0.0.1:8085 PATH="$root/stubs/bin:$PATH"
dotnet "$root/example/bin/Debug/net10.0/Example.dll" "$@"
