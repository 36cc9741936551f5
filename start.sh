#!/usr/bin/env bash
# Starts the reader on this machine: builds it and the Roadify and Flow stand-in, starts the
# stand-in on port 8089, points the built program's RoadifyURL at it, and runs the program, under
# Xvfb when there is no display. The stand-in stops when the program does.
set -eu
cd "$(dirname "$0")"
dotnet build stubs/Server -v q -nologo
dotnet build src -v q -nologo
sed -i 's#https://roadify.io/#http://127.0.0.1:8089/#' src/bin/Debug/net48/dummyReader.exe.config
mono stubs/Server/bin/Debug/net48/StandInServer.exe 8089 &
trap 'kill $!' EXIT
if [ -n "${DISPLAY:-}" ]; then
    mono src/bin/Debug/net48/dummyReader.exe
else
    xvfb-run -a mono src/bin/Debug/net48/dummyReader.exe
fi
