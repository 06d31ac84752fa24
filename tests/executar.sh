#!/usr/bin/env bash
# Instala o que falta (como root), compila tudo e roda os testes com um PostgreSQL descartável
# em 127.0.0.1:54329 (a porta do App.config dos testes). Termina com "N passed, N failed".
set -uo pipefail
raiz=$(cd "$(dirname "$0")/.." && pwd)
cd "$raiz"

pacotes=()
command -v mono >/dev/null || pacotes+=(mono-complete)
command -v xvfb-run >/dev/null || pacotes+=(xvfb xauth)
pgbin=$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -n 1)
[ -x "$pgbin/initdb" ] || pacotes+=(postgresql)
if [ ${#pacotes[@]} -gt 0 ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${pacotes[@]}" >/dev/null || exit 1
    pgbin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
fi

dotnet build UtilitiesBriroVia.slnx -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }

dados=$(mktemp -d)
chmod 755 "$dados"
comoPostgres=()
if [ "$(id -u)" = 0 ]; then chown postgres "$dados"; comoPostgres=(runuser -u postgres --); fi
"${comoPostgres[@]}" "$pgbin/initdb" -D "$dados/pg" -A trust -U postgres >/dev/null || exit 1
"${comoPostgres[@]}" "$pgbin/pg_ctl" -D "$dados/pg" -l "$dados/pg.log" -w \
    -o "-p 54329 -h 127.0.0.1 -k $dados" start >/dev/null || { cat "$dados/pg.log"; exit 1; }
trap '"${comoPostgres[@]}" "$pgbin/pg_ctl" -D "$dados/pg" -m fast stop >/dev/null; rm -rf "$dados"' EXIT
"$pgbin/createdb" -h 127.0.0.1 -p 54329 -U postgres brirovia_teste || exit 1
psql -q -h 127.0.0.1 -p 54329 -U postgres -d brirovia_teste -v ON_ERROR_STOP=1 -f src/CamadaDados/schema.sql || exit 1

pacotesNuget=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
export LANG=pt_BR.UTF-8
timeout 900 xvfb-run -a mono "$pacotesNuget/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
    tests/UtilitiesBriroVia.Tests/bin/Debug/net48/UtilitiesBriroVia.Tests.dll -parallel none -noshadow -xml "$dados/resultado.xml" "$@"
python3 - "$dados/resultado.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    montagens = ET.parse(sys.argv[1]).getroot().findall('assembly')
except Exception:
    montagens = []
passou = sum(int(m.get('passed', 0)) for m in montagens)
falhou = sum(int(m.get('failed', 0)) + int(m.get('errors', 0)) for m in montagens)
if not montagens:
    falhou = 1
print(f"{passou} passed, {falhou} failed")
sys.exit(1 if falhou or not passou else 0)
PY
