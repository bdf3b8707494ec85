#!/usr/bin/env bash
# Starts FolderList, the folder-select dialog, under Mono after ./build.sh:
#   015_FolderList/FolderList.sh
# Lays out the folder FOLDERLIST_HOME (default FolderList-home in the build output): bin/ (the exe and
# FolderList.exe.config), data/FolderList.ini (log settings), log/, Settings/Config.xml (FOLDERLIST_CONFIGXML, else
# the part's example data/Settings/Config.xml when none is there yet), Language/Ez_Controller/MSG_*.ini. Writes into
# Mono's registry (MONO_REGISTRY_PATH, default FOLDERLIST_HOME/registry) what CRegAcc reads: SettingPath and
# LanguagePath under HKLM\SOFTWARE\Talnovex\EZ Controller\InstallInfo, and the input controller's InstallPath
# (FOLDERLIST_INPUTCONTROLLER, default FOLDERLIST_HOME/InputController/InputController.exe), beside which the
# chosen folder is handed over in FolderSelectPath.txt. Runs the exe and returns its exit code: 0 back, 1 OK,
# 2 change drive.
set -euo pipefail
part=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$part")
bin=${FOLDERLIST_BUILD:-$root/bin}    # the build output (./build.sh puts it in bin/)
home=${FOLDERLIST_HOME:-$bin/FolderList-home}
inputcontroller=${FOLDERLIST_INPUTCONTROLLER:-$home/InputController/InputController.exe}
export MONO_REGISTRY_PATH=${MONO_REGISTRY_PATH:-$home/registry}
export MONO_IOMAP=all
export LD_LIBRARY_PATH="$bin/native${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"

mkdir -p "$home/bin" "$home/data" "$home/log" "$home/Settings" "$home/Language"
cp "$bin/FolderList/FolderList.exe" "$bin/FolderList/FolderList.exe.config" "$home/bin/"
[ -e "$home/data/FolderList.ini" ] || cp "$part/data/FolderList.ini" "$home/data/"
if [ -n "${FOLDERLIST_CONFIGXML:-}" ]; then
    cp "$FOLDERLIST_CONFIGXML" "$home/Settings/Config.xml"
elif [ ! -e "$home/Settings/Config.xml" ]; then
    cp "$part/data/Settings/Config.xml" "$home/Settings/"
fi
cp -r "$part/data/Language/." "$home/Language/"

key="$MONO_REGISTRY_PATH/LocalMachine/software/talnovex/ez controller"
mkdir -p "$key/installinfo" "$key/inputcontroller/installinfo"
printf '<values>\n<value name="SettingPath"\ntype="string">%s</value>\n<value name="LanguagePath"\ntype="string">%s</value>\n</values>\n' \
    "$home/Settings" "$home/Language" > "$key/installinfo/values.xml"
printf '<values>\n<value name="InstallPath"\ntype="string">%s</value>\n</values>\n' \
    "$inputcontroller" > "$key/inputcontroller/installinfo/values.xml"

cd "$home/bin"
exec mono FolderList.exe
