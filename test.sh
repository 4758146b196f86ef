#!/usr/bin/env bash
# Prueba: el programa muestra el monto de la página de prueba, y el nuevo tras editarla
cd "$(dirname "$0")"
bin=$(mktemp -d); web=$(mktemp -d); out=$web/out.txt; port=8765
chmod 755 "$bin" "$web"
dotnet build -o "$bin" || exit 1
cp stubs/search.html "$web"
# Servidor de la página: /slow tarda 7 s, más que el intervalo del temporizador
(cd "$web" && exec python3 -c 'import http.server as h, time
class H(h.SimpleHTTPRequestHandler):
    def do_GET(self): "slow" in self.path and time.sleep(7); super().do_GET()
h.ThreadingHTTPServer(("127.0.0.1", '$port'), H).serve_forever()') >/dev/null 2>&1 & server=$!
# Chromium no arranca como root con su sandbox
run=(); [ "$(id -u)" = 0 ] && run=(runuser -u nobody --)
DOLAR_URL="http://127.0.0.1:$port/search.html?q=dolar" setsid "${run[@]}" xvfb-run -a mono "$bin/Program.exe" >"$out" 2>&1 & program=$!
wait_for() { for i in $(seq 30); do grep -qx "$1" "$out" && return; sleep 1; done; return 1; }
wait_for 1.234,56 && sed -i s/1.234,56/9.876,54/ "$web/search.html" && wait_for 9.876,54 &&
  # Recargas más largas que 5 s: los ticks no se pisan
  sed -i 's/9.876,54/5.555,55/;s|</body>|<img src=/slow></body>|' "$web/search.html" && wait_for 5.555,55; ok=$?
kill -- -$program $server; wait
if [ $ok = 0 ]; then echo "1 passed, 0 failed"; else cat "$out"; echo "0 passed, 1 failed"; exit 1; fi
