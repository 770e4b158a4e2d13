#!/usr/bin/env bash
# Builds everything, starts the stand-ins the tests need, runs the tests and stops the stand-ins.
# The test results land in TestResults/results.trx.
set -u
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build Lohn24.slnx -nologo -v q || exit 1

pids=()
trap 'kill ${pids[@]} 2>/dev/null' EXIT
# WinForms controls need a display.
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :91 -screen 0 1280x1024x24 > /dev/null 2>&1 &
  pids+=($!)
  export DISPLAY=:91
fi

export PAYMENT_SERVICE=http://127.0.0.1:8733/
mono stubs/PaymentService/bin/Debug/net48/PaymentServiceStandIn.exe "$PAYMENT_SERVICE" > /tmp/payment-standin.log 2>&1 &
pids+=($!)
# The D24 server's stand-in with the sample client and its next delivery waiting.
python3 stubs/D24Server/sample/make-sample.py stubs/D24Server/storage || exit 1
# The sample client installed beside the tests, as the program's start finds it (StartTests).
python3 stubs/D24Server/install-client.py tests/Lohn24.Tests/bin/Debug/net48 stubs/D24Server/storage --replace || exit 1
export D24_SERVER=localhost:44324
mono stubs/D24Server/bin/Debug/net48/D24ServerStandIn.exe 44324 stubs/D24Server/storage > /tmp/d24-standin.log 2>&1 &
pids+=($!)
for i in $(seq 40); do
  (echo > /dev/tcp/127.0.0.1/44324) 2>/dev/null && break
  sleep 0.25
done
sleep 2

rm -rf TestResults
dotnet test Lohn24.slnx --no-build -nologo --logger "trx;LogFileName=results.trx" --results-directory TestResults
