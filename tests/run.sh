#!/bin/sh
# Builds every part and runs all tests with Mono under Xvfb.
set -e
cd "$(dirname "$0")/.."
dotnet build MMtools.slnx -nologo -v q -clp:ErrorsOnly
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
# The tests keep their settings, registry and temp project in a fresh home folder.
export HOME="$(mktemp -d)" TMPDIR="$(mktemp -d)" MONO_IOMAP=all PATH="$PWD/stubs:$PATH"
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/bin/Debug/net48/Tests.dll -parallel none -noshadow "$@"
