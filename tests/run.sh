#!/usr/bin/env bash
# Builds everything, starts the stand-ins the tests need, runs the tests and stops the stand-ins.
# The test results land in TestResults/results.trx.
set -u
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build Lohn24.slnx -nologo -v q || exit 1

export PAYMENT_SERVICE=http://127.0.0.1:8733/
mono stubs/PaymentService/bin/Debug/net48/PaymentServiceStandIn.exe "$PAYMENT_SERVICE" > /tmp/payment-standin.log 2>&1 &
standins=$!
trap 'kill $standins 2>/dev/null' EXIT
sleep 2

rm -rf TestResults
dotnet test Lohn24.slnx --no-build -nologo --logger "trx;LogFileName=results.trx" --results-directory TestResults
