#!/usr/bin/env bash
# The README's start command: runs JalbeZo here with the stand-ins of stubs/.
#   bash stubs/start.sh [COMn ...]
# Each port given (default COM3 to COM6) gets a stand-in RFID reader: a pseudo-terminal pair whose
# program end is the link COMn in the working folder run/, and whose reader end is run/readers/COMn,
# where stubs/scan.sh writes a tag. COM7 stands for a port that can't be opened (it is /dev/null).
set -e
. "$(dirname "$0")/env.sh"
dotnet build "$root/stubs/Launcher" -o "$stubs" -nologo -v q
ports=("$@")
[ $# -gt 0 ] || ports=(COM3 COM4 COM5 COM6)

work=$root/run
mkdir -p "$work/readers"
bash "$root/stubs/seed.sh" "$work"
cd "$work"
rm -f COM* readers/*
trap 'kill $(jobs -p) 2>/dev/null' EXIT
for port in "${ports[@]}"; do
    socat pty,raw,echo=0,link="$port" pty,raw,echo=0,link="readers/$port" &
done
ln -s /dev/null COM7
for port in "${ports[@]}"; do
    while [ ! -e "$port" ] || [ ! -e "readers/$port" ]; do sleep 0.1; done
done

if [ -z "$DISPLAY" ]; then
    Xvfb :99 -screen 0 1024x768x24 &
    export DISPLAY=:99
    sleep 1
fi
mono "$stubs/Launcher.exe"
