#!/usr/bin/env bash
# Builds both programs, starts the stand-in for the calling application, dials through the real
# callCommunicator.exe and checks what the stand-in printed.
set -u
cd "$(dirname "$0")/.."
dotnet build -v q src/callCommunicator/callCommunicator.csproj || exit 1
dotnet build -v q stubs/CallingApplication/CallingApplication.csproj || exit 1
out=$(mktemp)
mono stubs/CallingApplication/bin/Debug/net48/CallingApplication.exe > "$out" &
stub=$!
trap 'kill $stub; rm -f "$out"' EXIT
for i in $(seq 100); do grep -q listening "$out" && break; sleep 0.1; done
passed=0
failed=0
# verdict WHAT GOT WANT [RC]: counts a pass when GOT is WANT and RC, if given, is 0
verdict()
{
    if [ "${4:-0}" -eq 0 ] && [ "$2" = "$3" ]; then
        passed=$((passed + 1))
    else
        failed=$((failed + 1))
        echo "FAIL: $1, got '$2', want '$3'"
    fi
}
# dial WANT ARGS...: runs callCommunicator.exe with ARGS; the stand-in's new lines, each ended by
# ';', must be WANT
dial()
{
    local before got rc
    local want=$1
    shift
    before=$(wc -l < "$out")
    mono src/callCommunicator/bin/Debug/net48/callCommunicator.exe "$@"
    rc=$?
    got=$(tail -n +$((before + 1)) "$out" | tr '\n' ';')
    verdict "($*) exit $rc" "$got" "$want" $rc
}
dial "0074951234567;" "+7 (495)" "123-45-67"
dial "00442079460000;" "tel:%2" "B44-20-7946-0000"
dial ""
# Numbers dialled at the same moment must all arrive.
before=$(wc -l < "$out")
pids=""
for n in 0 1 2 3 4 5 6 7 8 9; do
    mono src/callCommunicator/bin/Debug/net48/callCommunicator.exe "+7 495 123-45-6$n" &
    pids="$pids $!"
done
wait $pids
got=$(tail -n +$((before + 1)) "$out" | sort | tr '\n' ';')
want=$(seq -f '00749512345%g;' 60 69 | tr -d '\n')
verdict "at once" "$got" "$want"
echo "$passed passed, $failed failed"
[ $failed -eq 0 ]
