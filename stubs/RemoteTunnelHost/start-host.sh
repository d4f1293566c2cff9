#!/bin/bash
# Starts the tunnel host stand-in (RemoteTunnelHost) for 021 RemoteHWAdapter:
#   stubs/RemoteTunnelHost/start-host.sh [DIR] [ADDRESS]   (DIR defaults to the current folder, ADDRESS to the
#   stand-in's own choice, 127.0.0.1 or 127.0.0.2)
# builds it if needed, starts it (its log: DIR/host.log) and writes the file the loader reads the tunnel host
# from, DIR/C:\PELNOVIK\MCU\RemoteTunnelHost.txt, naming the address it listens on (the program runs in DIR).
# Stop it with: kill $(cat DIR/host.pid)
set -e
here=$(cd "$(dirname "$0")" && pwd)
dir=$(realpath -m "${1:-.}")
mkdir -p "$dir"
[ -f "$here/bin/Debug/RemoteTunnelHost.exe" ] || dotnet build "$here/RemoteTunnelHost.csproj" >/dev/null
mono "$here/bin/Debug/RemoteTunnelHost.exe" $2 > "$dir/host.log" 2>&1 &
echo $! > "$dir/host.pid"
for i in $(seq 100); do grep -q "listening on" "$dir/host.log" && break; sleep 0.1; done
address=$(sed -n 's/.*listening on \(.*\):12345/\1/p' "$dir/host.log")
[ -n "$address" ] || { cat "$dir/host.log"; exit 1; }
printf '%s\r\n' "$address" > "$dir/C:\\PELNOVIK\\MCU\\RemoteTunnelHost.txt"
echo "tunnel host on $address:12345; $dir/C:\\PELNOVIK\\MCU\\RemoteTunnelHost.txt names it"
