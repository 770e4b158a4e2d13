#!/usr/bin/env bash
# Builds everything, starts the stand-ins the tests need, runs the tests and stops the stand-ins.
# The test results land in TestResults/results.trx, the stand-ins' output beside it.
set -u
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build Lohn24.slnx -nologo -v q || exit 1
rm -rf TestResults
mkdir -p TestResults

pids=()
trap 'kill ${pids[@]} 2>/dev/null; wait ${pids[@]} 2>/dev/null' EXIT
# A stand-in of another run on one of the ports would answer in place of this run's: stop instead.
for port in 8733 44324; do
  if ss -ltn "sport = :$port" | grep -q LISTEN; then
    echo "port $port is taken, the tests would talk to another server:" >&2
    ss -ltnp "sport = :$port" >&2
    exit 1
  fi
done
# Waits until the stand-in started as process $1 listens on port $2, and is alone there.
listening() {
  for i in $(seq 80); do
    out=$(ss -ltnpH "sport = :$2")
    [ -n "$out" ] && ! grep -v "pid=$1," <<< "$out" | grep -q . && return 0
    kill -0 "$1" 2>/dev/null || break
    sleep 0.25
  done
  echo "the stand-in on port $2 did not start, see $3:" >&2
  cat "$3" >&2
  exit 1
}

# WinForms controls need a display: an Xvfb of this run's own, on a display number that is free.
xvfb=
if [ -z "${DISPLAY:-}" ]; then
  for n in $(seq $((200 + $$ % 500)) $((220 + $$ % 500))); do
    [ -e /tmp/.X$n-lock ] || [ -e /tmp/.X11-unix/X$n ] && continue
    Xvfb :$n -displayfd 3 -screen 0 1280x1024x24 3> TestResults/display > TestResults/xvfb.log 2>&1 &
    xvfb=$!
    for i in $(seq 40); do
      [ -s TestResults/display ] || ! kill -0 $xvfb 2>/dev/null && break
      sleep 0.25
    done
    [ -s TestResults/display ] && break
    kill $xvfb 2>/dev/null
    xvfb=
  done
  [ -n "$xvfb" ] || { echo "Xvfb did not start, see TestResults/xvfb.log" >&2; exit 1; }
  pids+=($xvfb)
  export DISPLAY=:$n
fi

export PAYMENT_SERVICE=http://127.0.0.1:8733/
mono stubs/PaymentService/bin/Debug/net48/PaymentServiceStandIn.exe "$PAYMENT_SERVICE" > TestResults/payment-standin.log 2>&1 &
pids+=($!)
listening $! 8733 TestResults/payment-standin.log
# The D24 server's stand-in with the sample client and its next delivery waiting.
python3 stubs/D24Server/sample/make-sample.py stubs/D24Server/storage || exit 1
# The sample client installed beside the tests, as the tests' program folder takes it over
# (tests/Lohn24.Tests/ProgramFolder.cs).
python3 stubs/D24Server/install-client.py tests/Lohn24.Tests/bin/Debug/net48 stubs/D24Server/storage --replace || exit 1
export D24_SERVER=localhost:44324
mono stubs/D24Server/bin/Debug/net48/D24ServerStandIn.exe 44324 stubs/D24Server/storage > TestResults/d24-standin.log 2>&1 &
pids+=($!)
listening $! 44324 TestResults/d24-standin.log

# The test host runs from a program folder of its own (tests/host/mono), made anew for each run.
export LOHN24_PROGRAM_DIR=$PWD/tests/Lohn24.Tests/bin/Debug/net48/program
export LOHN24_MONO=$(command -v mono)
rm -rf "$LOHN24_PROGRAM_DIR"
# A test that hangs (a window waiting for a user) ends the run after HANG_TIMEOUT.
PATH=$PWD/tests/host:$PATH dotnet test Lohn24.slnx --no-build -nologo --blame-hang-timeout "${HANG_TIMEOUT:-5m}" \
  --logger "trx;LogFileName=results.trx" --results-directory TestResults "$@"
rc=$?
[ -z "$xvfb" ] || kill -0 $xvfb 2>/dev/null || echo "Xvfb on $DISPLAY ended during the run" >&2
exit $rc
