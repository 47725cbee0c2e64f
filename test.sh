#!/bin/sh
# Builds every project and runs all tests (under Xvfb, since some tests open windows).
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build tests/GlacierUI.Tests/GlacierUI.Tests.csproj -nologo -v q -clp:NoSummary
xvfb-run -a mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/GlacierUI.Tests/bin/Debug/net48/GlacierUI.Tests.dll -parallel none "$@"
