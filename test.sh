#!/bin/sh
# Builds every project and runs all tests (under Xvfb, since some tests open windows), with a
# fresh home folder so that the settings the tests write stay out of the user's.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build tests/GlacierUI.Tests/GlacierUI.Tests.csproj -nologo -v q -clp:NoSummary
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
HOME="$(mktemp -d)"
XDG_CONFIG_HOME="$HOME/.config"
export HOME XDG_CONFIG_HOME
xvfb-run -a mono "$runner" tests/GlacierUI.Tests/bin/Debug/net48/GlacierUI.Tests.dll -parallel none "$@"
