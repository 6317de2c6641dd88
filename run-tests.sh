#!/usr/bin/env bash
# Builds every part, the stand-ins in stubs/ and the tests, then runs the tests under Mono.
# Windows Forms needs an X display: run it on a DISPLAY (xvfb-run -a bash run-tests.sh).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build LanraLor.slnx -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
cd tests/bin/Debug/net48
status=0
rm -f results.xml
mono "$runner" Tests.dll -noshadow -xml results.xml || status=$?
passed=$(sed -n 's/.*<assembly [^>]* passed="\([0-9]*\)".*/\1/p' results.xml 2>/dev/null || true)
failed=$(sed -n 's/.*<assembly [^>]* failed="\([0-9]*\)".*/\1/p' results.xml 2>/dev/null || true)
echo "${passed:-0} passed, ${failed:-0} failed"
exit $status
