#!/usr/bin/env bash
# Starts the instrument's stand-in on a pseudo-terminal made by socat, registered as the VCP
# port /tmp/ps200-instrument, then the program, with stubs/ptyshim.so preloaded so that Mono's
# SerialPort can open that pseudo-terminal. Ending the program ends the stand-in.
set -eu
root=$(cd "$(dirname "$0")/.." && pwd)
port=/tmp/ps200-instrument
dotnet build "$root/PS200ConfigManager.sln" -nologo -v q
gcc -shared -fPIC -o "$root/stubs/ptyshim.so" "$root/stubs/ptyshim.c" -ldl
rm -f "$port"
socat "PTY,link=$port,raw,echo=0" \
  "EXEC:mono $root/stubs/Instrument/bin/Debug/Instrument.exe $root/stubs/Instrument/instrument.txt $port" &
trap 'kill $! 2>/dev/null' EXIT
while [ ! -e "$port" ]; do sleep 0.2; done
LD_PRELOAD="$root/stubs/ptyshim.so" MONO_IOMAP=all mono "$root/PS200ConfigManager/bin/Debug/PS200ConfigManager.exe"
