#!/usr/bin/env bash
# Builds the program, the SQL Server stand-in and the tests, then runs the tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/SqlServer/SqlServer.csproj
dotnet build tests/Tests.csproj
MONO_IOMAP=all xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/nunit.consolerunner/3.16.3/tools/nunit3-console.exe" \
  tests/bin/Debug/net48/Tests.dll --noresult --inprocess
