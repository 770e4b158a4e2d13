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
sleep 2

rm -rf TestResults
dotnet test Lohn24.slnx --no-build -nologo --logger "trx;LogFileName=results.trx" --results-directory TestResults
