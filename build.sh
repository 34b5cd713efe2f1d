#!/usr/bin/env bash
# Builds every project of GameOfLife.slnx and runs every test project under tests/.
# net10.0 tests run with `dotnet test`; net48 tests (the Windows Forms program) run under Mono with
# xunit's console runner. Tests that open windows get an X server from xvfb-run when there is no display.
set -euo pipefail
cd "$(dirname "$0")"
export ALSOFT_DRIVERS=null MONO_IOMAP=all
dotnet build GameOfLife.slnx
x() { if [ -z "${DISPLAY:-}" ]; then xvfb-run -a -s "-screen 0 1280x1024x24" "$@"; else "$@"; fi; }
status=0
for p in tests/*/*.csproj; do
  [ -f "$p" ] || continue
  name=$(basename "$p" .csproj)
  if grep -q '<TargetFramework>net48<' "$p"; then
    runner=$(ls ~/.nuget/packages/xunit.runner.console/*/tools/net472/xunit.console.exe | tail -n 1)
    x mono "$runner" "$(dirname "$p")/bin/Debug/net48/$name.dll" || status=1
  else
    x dotnet test "$p" --no-build || status=1
  fi
done
exit $status
