#!/usr/bin/env bash
# Builds everything (native stand-ins, then the solution); "./build.sh test" also runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)
out=${ArtifactsRoot:-$root/}bin    # where the projects build to (Directory.Build.props)
mkdir -p "$out/native"
for dir in stubs/*/; do
    name=$(basename "$dir")
    if ls "$dir"*.c >/dev/null 2>&1; then
        gcc -shared -fPIC -O1 -o "$out/native/lib$name.so" "$dir"*.c
    fi
done
dotnet build ZENROTIX.sln -nologo -v:q -clp:ErrorsOnly
if [ "${1:-}" = test ]; then
    # A temporary folder of the run's own keeps its IPC names and files apart from other runs.
    export MONO_IOMAP=all LD_LIBRARY_PATH="$out/native" TMPDIR=$(mktemp -d) ZENROTIX_REPO="$root"
    # The programs' start scripts, which the tests run, take the build output from these.
    export ZENROTIX_BUILD="$out" EZCDBM_BUILD="$out" FOLDERLIST_BUILD="$out" BRABENIX_BUILD="$out"
    runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48 | head -1)
    mono "$runner/xunit.console.exe" "$out/Tests/Tests.dll" -parallel none
fi
