#!/usr/bin/env bash
# Starts the ZENROTIX controller under Mono after ./build.sh (its forms need an X display, e.g. xvfb-run):
#   001_ZENROTIXController/start.sh
# Lays out the install folder ZENROTIX_HOME (default ZENROTIXController-home in the build output) as the
# controller's paths expect it, relative to its working folder Bin (..\data, ..\Data\bmp, ..\tmp, ..\logData,
# ..\..\..\common\bkdata):
#   EZ_Controller/Controller/Bin        the program, its libraries and ZENROTIXController.exe.config (the dllmaps),
#                                       and the CPU-spec reporter stand-in at the literal path the image wrapper
#                                       starts, C:\TalnoVex\Common\ezcPcSpec\Bin\ezcPcSpec.exe, as Mono looks it up
#                                       from Bin: a file of that name (a link) and the folders C:/TalnoVex/...
#   EZ_Controller/Controller/data       the settings, messages and log settings of 001_ZENROTIXController/data
#                                       (copied where missing, so what the program writes there stays)
#   EZ_Controller/Controller/Data/bmp   the operation screen's bitmaps
#   common/bkdata                       ez_talmevexCtrl.xml (where missing)
# Writes the HKLM values its start reads into Mono's registry (MONO_REGISTRY_PATH, default ZENROTIX_HOME/registry):
# ...\EZ Controller\Controller\InstallInfo InstallPath (the program in Bin), ...\EZ Controller\InstallInfo
# InstallPath, System, SystemVer, SystemCheck, SysParamFilePath (ZENROTIX_SYSPARAM, default data/SysParam.ini),
# LanguagePath, BackupPath, SettingPath, and ...\Common\ZenrotixHelper\InstallInfo InstallPath. Then runs the
# program from Bin (so it needs no change of the working folder) and returns its exit code.
set -euo pipefail
part=$(cd "$(dirname "$0")" && pwd -P)
root=$(dirname "$part")
bin=${ZENROTIX_BUILD:-$root/bin}    # the build output (./build.sh puts it in bin/)
home=${ZENROTIX_HOME:-$bin/ZENROTIXController-home}
mkdir -p "$home"
home=$(cd "$home" && pwd -P)
ctl=$home/EZ_Controller/Controller
sysparam=${ZENROTIX_SYSPARAM:-$ctl/data/SysParam.ini}
export MONO_REGISTRY_PATH=${MONO_REGISTRY_PATH:-$home/registry}
export MONO_IOMAP=all
export LD_LIBRARY_PATH="$bin/native${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"

mkdir -p "$ctl/Bin" "$ctl/data" "$ctl/Data/bmp" "$ctl/tmp" "$ctl/logData" "$home/common/bkdata" \
         "$home/common/ZenrotixHelper/Bin" "$home/common/ZenrotixHelper/Tmp"
cp -r "$bin/ZENROTIXController/." "$ctl/Bin/"
for f in "$part/data/"*; do
    [ "$(basename "$f")" = common ] || cp -rn "$f" "$ctl/data/"
done
cp -rn "$part/data/common/bkdata/." "$home/common/bkdata/"
cp -r "$part/Data/bmp/." "$ctl/Data/bmp/"

pcspec='C:\TalnoVex\Common\ezcPcSpec\Bin\ezcPcSpec.exe'
mkdir -p "$ctl/Bin/C:/TalnoVex/Common/ezcPcSpec/Bin"
cp "$bin/ezcPcSpec/ezcPcSpec.exe" "$ctl/Bin/C:/TalnoVex/Common/ezcPcSpec/Bin/ezcPcSpec.exe"
chmod +x "$ctl/Bin/C:/TalnoVex/Common/ezcPcSpec/Bin/ezcPcSpec.exe"
ln -sfn "C:/TalnoVex/Common/ezcPcSpec/Bin/ezcPcSpec.exe" "$ctl/Bin/$pcspec"

# values <key folder> <name> <type> <value> ...: the key's values.xml in Mono's registry layout
values() {
    local key="$MONO_REGISTRY_PATH/LocalMachine/software/talnovex/ez controller/$1"
    shift
    mkdir -p "$key"
    {
        echo '<values>'
        while [ $# -gt 0 ]; do
            printf '<value name="%s"\ntype="%s">%s</value>\n' "$1" "$2" "$3"
            shift 3
        done
        echo '</values>'
    } > "$key/values.xml"
}
values "controller/installinfo" InstallPath string "$ctl/Bin/ZENROTIXController.exe"
values "installinfo" InstallPath string "$home" System int 0 SystemVer string 1.0.0 SystemCheck int 0 \
       SysParamFilePath string "$sysparam" LanguagePath string "$ctl/data/Language" \
       BackupPath string "$ctl/data/Backup" SettingPath string "$ctl/data/Settings"
values "common/zenrotixhelper/installinfo" InstallPath string "$home/common/ZenrotixHelper/Bin/ZenrotixHelper.exe"

cd "$ctl/Bin"
exec mono ZENROTIXController.exe "$@"
