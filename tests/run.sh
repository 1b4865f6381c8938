#!/bin/bash
# Builds the suite, starts it with its stand-ins on a fresh database, runs the tests,
# stops what it started and prints "N passed, N failed".
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
cd "$ROOT"
dotnet build web.csproj -nologo -v q 2>&1 | grep -E " error |Warn|Error" | sort -u
[ "${PIPESTATUS[0]}" = 0 ] || { echo "0 passed, 1 failed"; exit 1; }
rm -rf .run/sql .run/sqlbin .run/mail .run/qywx
./start.sh start || { ./start.sh stop; echo "0 passed, 1 failed"; exit 1; }
dotnet test tests/Tests.csproj -nologo 2>&1 | tee .run/test.log
rc=${PIPESTATUS[0]}
./start.sh stop
line=$(grep -E "(Passed|Failed)! +- Failed: " .run/test.log | tail -1)
failed=$(echo "$line" | sed -E 's/.*Failed: +([0-9]+).*/\1/'); passed=$(echo "$line" | sed -E 's/.*Passed: +([0-9]+).*/\1/')
[ -n "$line" ] || { passed=0; failed=1; }
echo "$passed passed, $failed failed"
[ "$rc" = 0 ] && [ "$failed" = 0 ]
