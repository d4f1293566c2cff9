#!/bin/bash
# Starts the instrument program, Loader_Rennodex.exe, with the stand-ins it needs:
#   013_LoaderFENVANO/run-loader.sh WORKDIR [ARG]
# ARG: 0 = service GUI, 1 = user GUI, none = the database's Machine.GuiCode (0 in a new database); a number
# >= 9600 is the baud rate instead. WORKDIR (made if missing) is the program's working folder: the C:\PELNOVIK\...
# paths are file names there (database C:\PELNOVIK\MCU\RennodexDB.sdf, service log C:\PELNOVIK\MCU\LogFile.txt).
# Starts the board stand-in on the pty pair WORKDIR/ttyProgram <-> WORKDIR/ttyBoard (ttyProgram is the port that
# RENNODEXConfiguration.ini beside TalnoVex.dll names), and the tunnel host stand-in when the database has
# Machine.SimulatorAdapter set; runs the program on $DISPLAY when set, else under xvfb-run (800x600);
# stops the stand-ins when the program ends (and the one it restarted). The CLIA module is installed where the user GUI starts it
# (C:\PELNOVIK\MCU\CLIAModule.exe, its references on MONO_PATH), with the user32 stand-in (stubs/user32) on
# LD_LIBRARY_PATH for the window messages between the two.
set -e
repo=$(cd "$(dirname "$0")/.." && pwd)
dir=$(realpath -m "${1:?usage: run-loader.sh WORKDIR [0|1|baud]}"); shift
exe="$repo/013_LoaderFENVANO/bin/Debug/Loader_Rennodex.exe"
[ -f "$exe" ] || dotnet build "$repo/013_LoaderFENVANO/013_LoaderFENVANO.csproj" >/dev/null
"$repo/stubs/InstrumentBoard/start-board.sh" "$dir"
trap 'kill $(cat "$dir/board.pids") $(cat "$dir/host.pid" 2>/dev/null) 2>/dev/null; rm -f "$dir/host.pid"' EXIT
if [ "$(sqlite3 -readonly "$dir/C:\\PELNOVIK\\MCU\\RennodexDB.sdf" 'SELECT SimulatorAdapter FROM Machine' 2>/dev/null)" = 1 ]; then
    "$repo/stubs/RemoteTunnelHost/start-host.sh" "$dir"
fi
# the device's folders that Path.Combine(@"C:\PELNOVIK", file) and Path.Combine(@"C:\PELNOVIK\MCU\", file) name
# (RennodexParameters.xml, ...; the activity and temperature logs)
mkdir -p "$dir/C:\\PELNOVIK" "$dir/C:\\PELNOVIK\\MCU\\"
user32="$repo/stubs/user32"
mkdir -p "$user32/bin"
[ "$user32/bin/libuser32.so" -nt "$user32/user32.c" ] || gcc -shared -fPIC -o "$user32/bin/libuser32.so" "$user32/user32.c" -lX11
ln -sf "$repo/013_LoaderFENVANO/bin/Debug/CLIAModule.exe" "$dir/C:\\PELNOVIK\\MCU\\CLIAModule.exe"
ln -sf "$repo/013_LoaderFENVANO/bin/Debug/CLIAModule.exe.config" "$dir/C:\\PELNOVIK\\MCU\\CLIAModule.exe.config"
cd "$dir"
run="env LD_PRELOAD=$repo/stubs/InstrumentBoard/bin/libptyioctl.so LD_LIBRARY_PATH=$user32/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH} MONO_PATH=$(dirname "$exe")${MONO_PATH:+:$MONO_PATH} mono $exe"
# the service code RESTART starts the program again and ends this one: the stand-ins stay until that one ends too
run="$run \"\$@\"; while pgrep -f '^[^ ]*mono[^ ]* $exe' >/dev/null; do sleep 1; done"
if [ -n "$DISPLAY" ]; then bash -c "$run" run "$@"; else xvfb-run -a -s "-screen 0 800x600x24" bash -c "$run" run "$@"; fi
