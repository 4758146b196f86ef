#!/usr/bin/env bash
# Prueba: el programa muestra el monto de la página de prueba, y el nuevo tras editarla
cd "$(dirname "$0")"
bin=$(mktemp -d); web=$(mktemp -d); out=$web/out.txt; port=8765
chmod 755 "$bin" "$web"
dotnet build -o "$bin" || exit 1
cp stubs/search.html "$web"
python3 -m http.server --bind 127.0.0.1 -d "$web" $port >/dev/null 2>&1 & server=$!
# Chromium no arranca como root con su sandbox
run=(); [ "$(id -u)" = 0 ] && run=(runuser -u nobody --)
DOLAR_URL="http://127.0.0.1:$port/search.html?q=dolar" setsid "${run[@]}" xvfb-run -a mono "$bin/Program.exe" >"$out" 2>&1 & program=$!
wait_for() { for i in $(seq 30); do grep -qx "$1" "$out" && return; sleep 1; done; return 1; }
wait_for 1.234,56 && sed -i s/1.234,56/9.876,54/ "$web/search.html" && wait_for 9.876,54; ok=$?
kill -- -$program $server; wait
if [ $ok = 0 ]; then echo "1 passed, 0 failed"; else cat "$out"; echo "0 passed, 1 failed"; exit 1; fi
