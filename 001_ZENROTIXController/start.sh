#!/usr/bin/env bash
# Starts the ZENROTIX controller under Mono after ./build.sh (its forms need an X display, e.g. xvfb-run):
#   001_ZENROTIXController/start.sh
# Lays out the install folder ZENROTIX_HOME (default ZENROTIXController-home in the build output) as the
# controller's paths expect it, relative to its working folder Bin (..\data, ..\Data\bmp, ..\tmp, ..\Tmp,
# ..\logData, ..\..\..\common\bkdata):
#   EZ_Controller/Controller/Bin        the program, its libraries and ZENROTIXController.exe.config (the dllmaps),
#                                       and the CPU-spec reporter stand-in at the literal path the image wrapper
#                                       starts, C:\TalnoVex\Common\ezcPcSpec\Bin\ezcPcSpec.exe, as Mono looks it up
#                                       from Bin: a file of that name (a link) and the folders C:/TalnoVex/...
#   EZ_Controller/Controller/data       the settings, messages, log settings and the operation screen's bitmaps
#                                       (bmp) of 001_ZENROTIXController/data (copied where missing, so what the
#                                       program writes there stays); Data and Tmp are links to data and tmp, as
#                                       the code spells these folders both ways and Linux tells the cases apart
#   common/bkdata                       ez_talmevexCtrl.xml (where missing)
#   Common/Data/Template                the frame templates' folder, empty: the boot's clean-up of its backup
#                                       folders lists it, and without it the restored whole order data is lost
#   Common/Data/Package                 a link to EZ_Controller/Controller/data: the price-sheet formats
#                                       (PuFormatData.ini) that the operation screen reads under the install's
#                                       Common\Data\Package are the ones the image creation reads from ..\data
#   D                                   the image keeping drive D: of Config.xml (ZENROTIX_DRIVE_D, 018 KeepingDrive)
# Writes the HKLM values its start reads into Mono's registry (MONO_REGISTRY_PATH, default ZENROTIX_HOME/registry):
# ...\EZ Controller\Controller\InstallInfo InstallPath (the program in Bin) and IpcName, ...\EZ Controller\
# InstallInfo InstallPath, System, SystemVer, SystemCheck, SysParamFilePath (ZENROTIX_SYSPARAM, default
# data/SysParam.ini), LanguagePath, BackupPath, SettingPath, and the InstallPath and IpcName of the programs of
# the system that the controller starts or talks to (their stand-ins in stubs/: InputController, PRM, POM (one
# per printer of allPrinterInfo.xml), SettingModule, Common\POSConnector, Common\ErrorModule, Common\ZenrotixHelper),
# the IpcName of the operation and output watchers that the boot's end notifies (0x3002: Operation, OutputWatch,
# served by OtherModules), and the InstallPath of the management tool, BrilanixLinker, whose presence the
# Function menu checks before it asks for the setting module: no program of its own here, it names the setting
# module's stand-in; and the IpcName of the price-sheet print program (PrintSheet), to which the controller
# answers its reprint and media-copy requests (0xB30B, 0xB30C); and, served by OtherModules, the IpcName of the
# front end (FEP, 0x3255 at a reorder), of the print-queue manager (PrintQueueManager, 0x3253/0x3254 print counts)
# and of the printer control (PrinterControl, 0x3201 at each printer state the whole state takes).
# Then starts the stand-ins that run before the controller (the error module, which the boot waits for, the
# helper, the scanner control of one-pass scanning and OtherModules), runs the program from Bin (so it needs no
# change of the working folder), ends the stand-ins it started and returns the program's exit code. The
# controller itself starts the input controller, PRM, the POS connector and the printers' POM.
# Sourced, the script lays out and writes the registry only, and defines start_peers and stop_peers.
set -euo pipefail
part=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd -P)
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
# Text drawn on several threads at once through libgdiplus (pango) is serialized (stubs/PangoLock).
export LD_PRELOAD="$bin/native/libPangoLock.so${LD_PRELOAD:+ $LD_PRELOAD}"
export ZENROTIX_DRIVE_D=${ZENROTIX_DRIVE_D:-$home/D}
export ZENROTIX_INPUT_MEDIA=${ZENROTIX_INPUT_MEDIA:-$home/InputMedia}

mkdir -p "$ctl/Bin" "$ctl/data" "$ctl/tmp" "$ctl/logData" "$home/common/bkdata" "$ZENROTIX_DRIVE_D" \
         "$ZENROTIX_INPUT_MEDIA" "$home/common/ZenrotixHelper/Bin" "$home/common/ZenrotixHelper/Tmp"
[ -e "$ctl/Data" ] || ln -s data "$ctl/Data"
[ -e "$ctl/Tmp" ] || ln -s tmp "$ctl/Tmp"
mkdir -p "$home/Common/Data/Template"
[ -e "$home/Common/Data/Package" ] || ln -s ../../EZ_Controller/Controller/data "$home/Common/Data/Package"
cp -r "$bin/ZENROTIXController/." "$ctl/Bin/"
for f in "$part/data/"*; do
    [ "$(basename "$f")" = common ] || cp -rn "$f" "$ctl/data/"
done
cp -rn "$part/data/common/bkdata/." "$home/common/bkdata/"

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
values "controller/installinfo" InstallPath string "$ctl/Bin/ZENROTIXController.exe" IpcName string Controller
values "installinfo" InstallPath string "$home" System int 0 SystemVer string 1.0.0 SystemCheck int 0 \
       SysParamFilePath string "$sysparam" LanguagePath string "$ctl/data/Language" \
       BackupPath string "$ctl/data/Backup" SettingPath string "$ctl/data/Settings"
values "inputcontroller/installinfo" InstallPath string "$bin/InputController/InputController.exe" IpcName string InputController
values "prm/installinfo" InstallPath string "$bin/PRM/PRM.exe" IpcName string PRM
values "pom/installinfo" InstallPath string "$bin/POM/POM.exe" IpcName string POM
values "settingmodule/installinfo" InstallPath string "$bin/SettingModule/SettingModule.exe" IpcName string SettingModule
# The POS connector's IPC name is the literal the controller also sends to (016 FrontEndProcessing).
values "common/posconnector/installinfo" InstallPath string "$bin/POSConnector/POSConnector.exe" IpcName string talmevexPos
values "common/errormodule/installinfo" IpcName string ErrorModule
values "common/zenrotixhelper/installinfo" InstallPath string "$home/common/ZenrotixHelper/Bin/ZenrotixHelper.exe" \
       IpcName string ZenrotixHelper
values "operation/installinfo" IpcName string Operation
values "outputwatch/installinfo" IpcName string OutputWatch
values "printsheet/installinfo" IpcName string PrintSheet
values "fep/installinfo" IpcName string FEP
values "printqueuemanager/installinfo" IpcName string PrintQueueManager
values "printercontrol/installinfo" IpcName string PrinterControl
values "brilanixlinker/installinfo" InstallPath string "$bin/SettingModule/SettingModule.exe"
# The maintenance application of the printer's software (allPrinterInfo.xml Soft_Info), under ControllerConfig.xml
# MaintenanceAppli Registry (SOFTWARE\Talnovex\Maintenance\): its stand-in.
values "../maintenance/localprintermaintenance" InstallPath string "$bin/MaintenanceApp/MaintenanceApp.exe"

peers=()
start_peers() {
    mono "$bin/ErrorModule/ErrorModule.exe" & peers+=($!)
    mono "$bin/ZenrotixHelper/ZenrotixHelper.exe" & peers+=($!)
    mono "$bin/Scanner/Scanner.exe" & peers+=($!)
    mono "$bin/OtherModules/OtherModules.exe" Operation OutputWatch FEP PrintQueueManager PrinterControl & peers+=($!)
}
stop_peers() {
    local pid
    for pid in "${peers[@]}"; do
        kill "$pid" 2>/dev/null || true
    done
}

[ "${BASH_SOURCE[0]}" = "$0" ] || return 0
start_peers
cd "$ctl/Bin"
rc=0
mono ZENROTIXController.exe "$@" || rc=$?
stop_peers
exit $rc
