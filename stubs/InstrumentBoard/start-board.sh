#!/bin/bash
# Starts the controller-board stand-in (InstrumentBoard) for 015_TalnoVex's serial line:
#   stubs/InstrumentBoard/start-board.sh [DIR]     (DIR defaults to the current folder)
# makes the pseudo-terminal pair DIR/ttyProgram <-> DIR/ttyBoard (socat), builds the LD_PRELOAD library
# for Mono's pty ioctl problem (bin/libptyioctl.so), builds the board if needed and starts it on DIR/ttyBoard
# (its log: DIR/board.log; its standard input: the fifo DIR/board.in, e.g. echo "vials 1100000000000000" > DIR/board.in).
# The program then runs with LD_PRELOAD=<this folder>/bin/libptyioctl.so and its port setting
# ([RS232] PortName in RENNODEXConfiguration.ini) naming DIR/ttyProgram ("ttyProgram" when DIR is its working folder).
# Stop both with: kill $(cat DIR/board.pids)
set -e
here=$(cd "$(dirname "$0")" && pwd)
dir=$(realpath -m "${1:-.}")
mkdir -p "$dir" "$here/bin"
command -v socat >/dev/null || apt-get install -y socat
[ "$here/bin/libptyioctl.so" -nt "$here/ptyioctl.c" ] || gcc -shared -fPIC -o "$here/bin/libptyioctl.so" "$here/ptyioctl.c" -ldl
[ -f "$here/bin/Debug/InstrumentBoard.exe" ] || dotnet build "$here/InstrumentBoard.csproj" >/dev/null
rm -f "$dir/ttyProgram" "$dir/ttyBoard" "$dir/board.in"
socat pty,raw,echo=0,link="$dir/ttyProgram" pty,raw,echo=0,link="$dir/ttyBoard" &
socat_pid=$!
for i in $(seq 50); do [ -e "$dir/ttyBoard" ] && [ -e "$dir/ttyProgram" ] && break; sleep 0.1; done
mkfifo "$dir/board.in"
mono "$here/bin/Debug/InstrumentBoard.exe" "$dir/ttyBoard" <> "$dir/board.in" > "$dir/board.log" 2>&1 &
echo "$socat_pid $!" > "$dir/board.pids"
echo "board on $dir/ttyBoard; program port $dir/ttyProgram; LD_PRELOAD=$here/bin/libptyioctl.so"
