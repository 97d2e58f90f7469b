#!/usr/bin/env bash
# Builds socketclient and the device stand-in, then checks each job of the client against the stand-in.
cd "$(dirname "$0")/.."
dotnet build -v q src/socketclient >/dev/null || exit 1
dotnet build -v q stubs/device >/dev/null || exit 1
client=src/socketclient/bin/Debug/net10.0/socketclient
passed=0 failed=0
check() { # name, status of the check just run
  if (($2 == 0)); then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi
}

device_log=$(mktemp)
stubs/device/bin/Debug/net10.0/device >"$device_log" &
device=$!
for _ in $(seq 50); do grep -q listening "$device_log" && break; sleep 0.1; done
out=$(timeout 7 "$client")
grep -qF "Successfully connected to 127.0.0.1:8888" <<<"$out"; check connect $?
grep -qF "发送成功！" <<<"$out"; check send $?
grep -qF "OK! Received value:1 2 0 2 21 D9 DD EE" <<<"$out"; check receive $?
kill "$device"; wait "$device" 2>/dev/null; rm -f "$device_log"

out=$(timeout 7 "$client"); code=$?
[[ $code == 0 && $out != *"Successfully connected"* ]]; check "no device, exit $code" $?

echo "$passed passed, $failed failed"
((failed == 0))
