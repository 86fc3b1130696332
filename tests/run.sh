#!/usr/bin/env bash
# The README's test command: builds the program and the stand-ins of stubs/, then runs the tests
# under Mono with them, on an X display (xvfb-run's when none is set).
set -e
. "$(dirname "$0")/../stubs/env.sh"
run=(dotnet test "$root/tests" -nologo)
[ -n "$DISPLAY" ] || run=(xvfb-run -a -s "-screen 0 1024x768x24" "${run[@]}")
"${run[@]}"
