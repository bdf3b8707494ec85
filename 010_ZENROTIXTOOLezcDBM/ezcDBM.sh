#!/usr/bin/env bash
# Starts ezcDBM, the database maintenance tool, under Mono after ./build.sh:
#   010_ZENROTIXTOOLezcDBM/ezcDBM.sh [/L=<language>] [/P=<pass level>]
# Lays out the install folder EZCDBM_HOME (default ezcDBM-home in the build output): bin/ (the exe, its plug-ins and
# libraries), data/ (ezcDBM.xml settings, ezcDBM.ini log settings), log/, Language/Ez_Controller/MSG_*.ini;
# writes HKLM\SOFTWARE\Talnovex\EZ Controller\InstallInfo LanguagePath into Mono's registry
# (MONO_REGISTRY_PATH, default EZCDBM_HOME/registry); creates the tables the plug-ins work on where they
# are missing (data/ezcDBM_tables.sql, PostgreSQL on localhost:5432); runs the exe and returns its exit code.
set -euo pipefail
part=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$part")
bin=${EZCDBM_BUILD:-$root/bin}    # the build output (./build.sh puts it in bin/)
home=${EZCDBM_HOME:-$bin/ezcDBM-home}
export MONO_REGISTRY_PATH=${MONO_REGISTRY_PATH:-$home/registry}
export MONO_IOMAP=all
export LD_LIBRARY_PATH="$bin/native${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"

mkdir -p "$home/bin" "$home/data" "$home/log" "$home/Language"
for project in ZENROTIX.TOOL.ezcDBM ZENROTIX.TOOL.ezcDBM.Plugin.DBAccess ZENROTIX.TOOL.ezcDBM.Plugin.Dialog \
               ZENROTIX.TOOL.ezcDBM.Plugin.DataClear ZENROTIX.TOOL.ezcDBM.Plugin.RestructuringIndex \
               ZENROTIX.TOOL.ezcDBM.Plugin.TakeData; do
    cp "$bin/$project/"*.dll* "$home/bin/"
done
cp "$bin/ZENROTIX.TOOL.ezcDBM/ZENROTIX.TOOL.ezcDBM.exe"* "$home/bin/"
for f in ezcDBM.xml ezcDBM.ini; do
    [ -e "$home/data/$f" ] || cp "$part/data/$f" "$home/data/"
done
cp -r "$part/data/Language/." "$home/Language/"

key="$MONO_REGISTRY_PATH/LocalMachine/software/talnovex/ez controller/installinfo"
mkdir -p "$key"
printf '<values>\n<value name="LanguagePath"\ntype="string">%s</value>\n</values>\n' "$home/Language" > "$key/values.xml"

PGOPTIONS='--client-min-messages=warning' psql -h localhost -p 5432 -U postgres -d db_talmevexCtrl -q -v ON_ERROR_STOP=1 -f "$part/data/ezcDBM_tables.sql"

cd "$home/bin"
exec mono ZENROTIX.TOOL.ezcDBM.exe "$@"
