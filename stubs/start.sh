#!/bin/sh
# Start command (see README). Builds everything, puts the stand-in driver where the program looks
# for its device driver, creates the device's documents folder, then runs the program under Mono.
# MONO_IOMAP=all lets the program's Windows CE paths (backslashes, any case) reach the file system;
# the driver folder under / needs root.
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root/SampleAppCE.sln" -nologo -v quiet
drivers="/Program Files/solvalin/TPsdk/drivers"
mkdir -p "$drivers" "/my documents/daldarix"
cp "$root/stubs/StandInDriver/bin/Debug/net48/Brimeto.Ssi.Driver.StandIn.dll" "$drivers/Brimeto.Ssi.Driver.RSeries.dll"
export SSI_MOCK_POSITIONS="${SSI_MOCK_POSITIONS-$root/stubs/positions.txt}"
cd "$root/src/bin/Debug/net48"
MONO_IOMAP=all exec mono SampleAppCE.exe
