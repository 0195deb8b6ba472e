#!/bin/bash
# Runs bin/exceladdinshotcut.exe under Mono, each case on a registry of its own; needs a display (xvfb-run).
root=$(cd "$(dirname "$0")/.." && pwd); exe="$root/bin/exceladdinshotcut.exe"; pass=0; fail=0
fresh() { export HOME=$(mktemp -d); cd "$HOME"; }
set_value() { csharp -e "Microsoft.Win32.Registry.SetValue(@\"HKEY_CURRENT_USER\Software\MINOLOR\ExcelPlanAddin\", \"$1\", \"$2\");"; }
check() { if [ "$2" = "$3" ]; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL $1: got [$2] want [$3]"; fi; }
# Waits for the message box, prints its title, dismisses it and prints the program's exit code.
box() {
  mono "$exe" & p=$!
  if timeout 30 xdotool search --sync --name '^OK$' >/dev/null; then
    xdotool search --maxdepth 1 --onlyvisible --name '.' getwindowname %@; xdotool key Return
  else echo "no box"; kill $p 2>/dev/null; fi
  wait $p; echo "exit $?"
}

fresh
check "first run" "$(box; ls "$HOME/.mono/registry/CurrentUser/software/minolor")" "exit 0
excelplanaddin"

fresh; cp "$root/stubs/ExcelPlanTemp.xlt" "$HOME/closed.xlt"; chmod -x "$HOME/closed.xlt"
set_value TemplatePath "$HOME/closed.xlt"
check "cannot be opened" "$(box)" "exceladdinshotcut
exit 0"

fresh; set_value Path "$root/stubs/"
check "Path default" "$(mono "$exe")" "opened $root/stubs/ExcelPlanTemp.xlt"
set_value TemplatePath ""
check "empty TemplatePath" "$(mono "$exe")" "opened $root/stubs/ExcelPlanTemp.xlt"
cp "$root/stubs/ExcelPlanTemp.xlt" "$HOME/my plan.xlt"; set_value TemplatePath "$HOME/my plan.xlt"
check "TemplatePath" "$(mono "$exe")" "opened $HOME/my plan.xlt"

echo "$pass passed, $fail failed"
[ $fail = 0 ]
