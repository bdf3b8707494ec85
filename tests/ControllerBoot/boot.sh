#!/usr/bin/env bash
# Test entry (tests/ControllerStartTests.cs): the ZENROTIX controller booted as frmMain.bootOperation goes on after
# the licence check (ControllerBoot.exe), in the install that 001_ZENROTIXController/start.sh lays out and with the
# stand-ins it starts (same settings: ZENROTIX_BUILD, ZENROTIX_HOME ...). Not part of the program: the shipped start
# runs ZENROTIXController.exe, whose boot stays behind the check.
set -euo pipefail
. "$(cd "$(dirname "$0")" && pwd -P)/../../001_ZENROTIXController/start.sh"
cp "$bin/ControllerBoot/ControllerBoot.exe" "$ctl/Bin/"
start_peers
cd "$ctl/Bin"
rc=0
mono ControllerBoot.exe || rc=$?
stop_peers
exit $rc
