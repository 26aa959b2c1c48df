#!/usr/bin/env bash
# Starts the host stand-in on http://127.0.0.1:5000, with PostgreSQL for CAP's storage and the
# monitoring cloud replacement on 127.0.0.1:8880, which the host reaches as its HTTP proxy: the
# plug-in's fixed cloud address stays as it is.
set -euo pipefail
cd "$(dirname "$0")/.."
bash stubs/postgres.sh
dotnet build LorviTix.slnx -v q -nologo
dotnet run --no-build --project stubs/MonitorCloud &
cloud=$!
trap 'kill $cloud' EXIT
HTTP_PROXY=http://127.0.0.1:8880 NO_PROXY=127.0.0.1,localhost dotnet run --no-build --project stubs/Host
