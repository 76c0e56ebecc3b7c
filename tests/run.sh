#!/usr/bin/env bash
# Builds once, then runs each demo of the built program with its own standard input.
cd "$(dirname "$0")/.." && dotnet build src -c Release -v q -nologo >/dev/null || exit 1
app="dotnet src/bin/Release/net10.0/ConsoleApplication1.dll"
pass=0 fail=0
check() { if eval "$2"; then echo "ok: $1"; pass=$((pass+1)); else echo "FAIL: $1"; fail=$((fail+1)); fi; }

out=$(printf '\n\n' | $app)
check "weak reference is collected" '[ "$out" = "$(printf "Noch am leben? False\nObject is null True")" ]'
out=$(printf '\n\n\n' | $app Generations); rc=$?
check "Generations prints 0 1 2 2" '[ $rc = 0 ] && [ "$(echo $out)" = "0 1 2 2" ]'
out=$(printf '\n' | timeout 5 $app GenerationFun); rc=$?
check "GenerationFun plays until stopped" '[ $rc = 124 ] && [ "$out" = "lets play" ]'
out=$(timeout 5 $app GenerateObjects); rc=$?
check "GenerateObjects prints dots until stopped" '[ $rc = 124 ] && [[ "$out" =~ ^\.+$ ]]'
out=$($app NativeTypes)
check "NativeTypes prints 32000 whole 64-bit addresses" '[ "$(grep -cxE "[0-9]+" <<<"$out")" = 32000 ] &&
  [ "$(wc -l <<<"$out")" = 32000 ] && [ "$(sort -u <<<"$out" | wc -l)" -gt 1 ] &&
  awk "\$1 > 2147483647 {f=1} END {exit !f}" <<<"$out"'

echo "$pass passed, $fail failed"
[ $fail = 0 ]
