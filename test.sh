#!/usr/bin/env bash
# Installs what is missing, builds, starts the SQL Server stand-in and the site, runs the tests, stops what it
# started, and exits with the tests' code.
cd "$(dirname "$0")"
./start.sh --background || { ./start.sh --stop; exit 1; }
dotnet test tests
code=$?
./start.sh --stop
exit $code
