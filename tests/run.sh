#!/usr/bin/env bash
# Builds both programs, the stand-ins and the tests, then runs the tests under Xvfb with a home
# folder of their own, so that the settings, registry keys and files that they make stay out of
# yours.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
HOME="$(mktemp -d)" xvfb-run -a -s "-screen 0 1280x800x24" mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -noappdomain
