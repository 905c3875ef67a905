#!/usr/bin/env bash
# Builds the program and its tests, runs the tests under Mono and prints "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
BUILD_LOG=$(mktemp)
if ! dotnet build tests/CleanMyPC.Tests/CleanMyPC.Tests.csproj -nologo -v q > "$BUILD_LOG" 2>&1; then
  grep -E " error " "$BUILD_LOG" | sort -u
  echo "build failed"; echo "0 passed, 1 failed"; exit 1
fi
DLL=tests/CleanMyPC.Tests/bin/Debug/net48/CleanMyPC.Tests.dll
RUNNER=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
OUT=$(mktemp)
mono "$RUNNER" "$DLL" -noappdomain -parallel none "$@" 2>&1 | tee "$OUT"
LINE=$(grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" "$OUT" | tail -1)
TOTAL=$(echo "$LINE" | sed -E 's/.*Total: ([0-9]+).*/\1/')
FAILED=$(echo "$LINE" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
ERRORS=$(echo "$LINE" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
SKIPPED=$(echo "$LINE" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
if [ -z "$LINE" ]; then echo "0 passed, 1 failed"; exit 1; fi
FAILED=$((FAILED + ERRORS))
echo "$((TOTAL - FAILED - SKIPPED)) passed, $FAILED failed"
[ "$FAILED" -eq 0 ] && [ "$TOTAL" -gt 0 ]
