#!/usr/bin/env bash
# Builds every project and runs the tests under Mono; closes with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"

dotnet build AllParts.sln -nologo -v q || exit 1

packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: *//')
runner="$packages/nunit.consolerunner/3.16.3/tools/nunit3-console.exe"

# The tests get a HOME of their own: FileUtilitiesTest writes to $HOME/Desktop.
export HOME="$PWD/.home"
mkdir -p "$HOME/Desktop"

# ConvertersTest needs WPF, which Mono lacks: it is built but not run. DesktopScreenTest needs a
# display: xvfb-run gives it one.
# --inprocess: the runner's separate agent process sometimes loses its remoting connection under
# Mono ("Tcp transport error") and then runs no test.
xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll --noresult --inprocess \
	--where "class != CSharpUtilities.Converters.ConvertersTest" | tee .home/nunit.log
status=${PIPESTATUS[0]}

summary=$(grep -m1 '^ *Test Count:' .home/nunit.log)
passed=$(sed -n 's/.*Passed: \([0-9]*\).*/\1/p' <<< "$summary")
failed=$(sed -n 's/.*Failed: \([0-9]*\).*/\1/p' <<< "$summary")
echo "${passed:-0} passed, ${failed:-0} failed"
[ "$status" -eq 0 ] && [ -n "$summary" ] && [ "${failed:-1}" -eq 0 ]
