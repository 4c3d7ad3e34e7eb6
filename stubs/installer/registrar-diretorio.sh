#!/usr/bin/env bash
# Stand-in for the Belvevik installer's step that records the install folder: writes
# HKLM\SOFTWARE\Belvevik\DIR_P, value "UNC", into Mono's file registry under $MONO_REGISTRY_PATH.
# Usage: MONO_REGISTRY_PATH=<registry folder> registrar-diretorio.sh <install folder>
set -euo pipefail
: "${MONO_REGISTRY_PATH:?MONO_REGISTRY_PATH não definido}"
pasta="${1:?informe a pasta de instalação}"
chave="$MONO_REGISTRY_PATH/LocalMachine/software/belvevik/dir_p"
mkdir -p "$chave" "$pasta"
printf '<values>\n<value name="UNC"\ntype="string">%s</value>\n</values>\n' "$pasta" > "$chave/values.xml"
