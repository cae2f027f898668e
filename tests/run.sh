#!/usr/bin/env bash
# Builds the whole solution and runs every test project (tests/*/*.Tests.csproj) under Mono with
# the xunit console runner, windows under Xvfb. Installs the Debian packages it needs when missing.
# Ends with the line "N passed, N failed"; exits non-zero when the build or any test fails.
set -u
cd "$(dirname "$0")/.."
need=""
for p in mono-devel libmono-system-windows-forms4.0-cil libmono-system-management4.0-cil \
         libmono-system-serviceprocess4.0-cil libmono-system-configuration-install4.0-cil \
         mono-4.0-service xvfb xauth; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  [ "$(id -u)" = 0 ] && sudo= || sudo=sudo
  $sudo apt-get update -qq && DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -qq $need >/dev/null || exit 1
fi
dotnet build ExportArchiveData.slnx -nologo -v q || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
export MONO_IOMAP=all
passed=0 failed=0 rc=0
for proj in tests/*/*.Tests.csproj; do
  name=$(basename "$proj" .csproj)
  dll="$(dirname "$proj")/bin/Debug/$name.dll"
  out=$(mktemp)
  xvfb-run -a mono "$runner" "$dll" -nologo -noshadow 2>&1 | tee "$out" || rc=1
  line=$(grep -Eo 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' "$out" | tail -1)
  if [ -z "$line" ]; then rc=1; failed=$((failed + 1)); continue; fi
  set -- $(echo "$line" | tr -dc '0-9 ')
  passed=$((passed + $1 - $2 - $3 - $4)); failed=$((failed + $2 + $3))
  rm -f "$out"
done
[ "$failed" = 0 ] || rc=1
echo "$passed passed, $failed failed"
exit $rc
