#!/bin/sh
# Builds both controls and runs every test: the xunit tests under Mono, then the browser tests
# against the example site served by fastcgi-mono-server4 and nginx. Installs what is missing.
set -e
cd "$(dirname "$0")"
SUDO=""
[ "$(id -u)" = 0 ] || SUDO=sudo
PACKAGES="mono-devel libmono-system-web4.0-cil libmono-system-design4.0-cil mono-fastcgi-server4 nginx-light chromium"
if ! dpkg -s $PACKAGES >/dev/null 2>&1; then
	$SUDO apt-get update
	$SUDO env DEBIAN_FRONTEND=noninteractive apt-get install -y $PACKAGES
fi
(cd tests/site && npm ci --no-audit --no-fund)

dotnet test DrameTec.slnx

# The site: the example with the test pages beside it, on a free port.
SITE=$(mktemp -d)
cp -r example/. tests/site/pages/. "$SITE"
PORT=$(node -e 'var s = require("net").createServer(); s.listen(0, "127.0.0.1", function() { console.log(s.address().port); s.close(); });')
PORT=$PORT SITE=$SITE ./example.sh > "$SITE.log" 2>&1 &
SERVER=$!
trap 'kill $SERVER; wait $SERVER; rm -rf "$SITE" "$SITE.log"' EXIT
SITE_URL=http://127.0.0.1:$PORT/ node --test tests/site/ || { cat "$SITE.log"; exit 1; }
