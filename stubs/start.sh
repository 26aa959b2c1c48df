#!/usr/bin/env bash
# Starts the host stand-in on http://127.0.0.1:5000, with PostgreSQL for CAP's storage.
set -euo pipefail
cd "$(dirname "$0")/.."
bash stubs/postgres.sh
dotnet build LorviTix.slnx -v q -nologo
exec dotnet run --no-build --project stubs/Host
