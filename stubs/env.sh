# Sourced by stubs/start.sh and tests/run.sh: builds what is missing of the native stand-ins of
# stubs/ into stubs/bin, registers the Access driver stand-in, and sets the
# environment in which Mono runs the program with them.
root=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
stubs=$root/stubs/bin
odbc=/usr/lib/$(gcc -print-multiarch)/odbc
mkdir -p "$stubs"

build_library() { # name, source, extra flags
    [ "$stubs/$1" -nt "$root/stubs/$2" ] || gcc -shared -fPIC -O2 -o "$stubs/$1" "$root/stubs/$2" "${@:3}"
}
build_library libkernel32.so kernel32.c
build_library libmodemlines.so modemlines.c -ldl
build_library libaccessodbc.so accessodbc.c -Wl,--no-as-needed -L"$odbc" -lsqlite3odbc -Wl,-rpath,"$odbc" -ldl
printf '[Microsoft Access Driver (*.mdb)]\nDriver=%s\n' "$stubs/libaccessodbc.so" > "$stubs/odbcinst.ini"

export STUBS=$root/stubs
export MONO_IOMAP=all
export LD_LIBRARY_PATH=$stubs${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}
export LD_PRELOAD=$stubs/libmodemlines.so
export ODBCSYSINI=$stubs
