#!/usr/bin/env bash
# Scans a tag on a stand-in RFID reader started by stubs/start.sh: writes STX, the tag and ETX
# at that port's reader end.   bash stubs/scan.sh COM3 E2000017
printf '\002%s\003' "$2" > "$(dirname "$0")/../run/readers/$1"
