#!/usr/bin/env bash
# Starts BrabeNix, the DPOF order router, under Mono after ./build.sh:
#   021_BrabeNix/BrabeNix.sh
# Lays out the install folder BRABENIX_HOME (default BrabeNix-home in the build output): Bin/ (the exe, its
# libraries and BrabeNix.exe.config), Data/ (setting.xml, written by the settings dialog that opens when it is
# missing), Tmp/, Log/ (log4net), Language/Ez_Controller/MSG_*.ini. Writes into BrabeNix.exe.config the
# controller's Config.xml that names the language (BRABENIX_CONFIGXML, default the controller's
# data/Settings/Config.xml) and the folder for the input controller's <no>.soc files (Tmp/); writes LanguagePath
# under the InstallInfo key that CRegAcc reads (its literal as written there) into Mono's registry
# (MONO_REGISTRY_PATH, default BRABENIX_HOME/registry); runs the exe and returns its exit code.
set -euo pipefail
part=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$part")
bin=${BRABENIX_BUILD:-$root/bin}    # the build output (./build.sh puts it in bin/)
home=${BRABENIX_HOME:-$bin/BrabeNix-home}
configxml=${BRABENIX_CONFIGXML:-$root/001_ZENROTIXController/data/Settings/Config.xml}
export MONO_REGISTRY_PATH=${MONO_REGISTRY_PATH:-$home/registry}
export MONO_IOMAP=all

mkdir -p "$home/Bin" "$home/Data" "$home/Tmp" "$home/Log" "$home/Language"
cp "$bin/BrabeNix/"*.dll "$bin/BrabeNix/BrabeNix.exe" "$home/Bin/"
sed -e "/name=\"ConfigXmlFile\"/{n;s|<value>.*</value>|<value>$configxml</value>|}" \
    -e "/name=\"DpofCompletionFolder\"/{n;s|<value>.*</value>|<value>$home/Tmp</value>|}" \
    "$bin/BrabeNix/BrabeNix.exe.config" > "$home/Bin/BrabeNix.exe.config"
cp -r "$part/data/Language/." "$home/Language/"

key="$MONO_REGISTRY_PATH/LocalMachine/software/noritsukoki/ez controller/installinfo"
mkdir -p "$key"
printf '<values>\n<value name="LanguagePath"\ntype="string">%s</value>\n</values>\n' "$home/Language" > "$key/values.xml"

cd "$home/Bin"
exec mono BrabeNix.exe "$@"
