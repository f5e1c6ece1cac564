#!/usr/bin/env bash
# Builds the stand-ins, the plug-in, the start program and the tests, then runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build start/RenreTor.Start.csproj -nologo -clp:ErrorsOnly
dotnet build tests/RenreTor.Tests/RenreTor.Tests.csproj -nologo -clp:ErrorsOnly
packages="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')"
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/RenreTor.Tests/bin/Debug/net48/RenreTor.Tests.dll -parallel none
