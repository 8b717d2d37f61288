#!/bin/sh
# Builds both controls and serves example/ (or the folder in SITE) on http://127.0.0.1:$PORT/
# through fastcgi-mono-server4 behind nginx; Ctrl+C stops both.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
SITE=$(cd "${SITE:-example}" && pwd)

dotnet build -nologo -tl:off -v q -clp:ErrorsOnly -c Release -o "$SITE/bin" DrameTec.SlideMenu/DrameTec.SlideMenu.csproj
dotnet build -nologo -tl:off -v q -clp:ErrorsOnly -c Release -o "$SITE/bin" DrameTec.Splitter/DrameTec.Splitter.csproj
mkdir -p "$SITE/slidemenu/smscript" "$SITE/splitter/splitterscript"
cp -r DrameTec.SlideMenu/smscript/. "$SITE/slidemenu/smscript/" 2>/dev/null || true
cp -r DrameTec.Splitter/splitterscript/. "$SITE/splitter/splitterscript/" 2>/dev/null || true

FCGI_PORT=$(node -e 'var s = require("net").createServer(); s.listen(0, "127.0.0.1", function() { console.log(s.address().port); s.close(); });')
RUN=$(mktemp -d)
chmod 755 "$RUN" "$SITE"
USER_LINE=""
[ "$(id -u)" = 0 ] && USER_LINE="user root;"
cat > "$RUN/nginx.conf" <<CONF
$USER_LINE
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
	include /etc/nginx/mime.types;
	access_log off;
	client_body_temp_path $RUN/body;
	proxy_temp_path $RUN/proxy;
	fastcgi_temp_path $RUN/fastcgi;
	uwsgi_temp_path $RUN/uwsgi;
	scgi_temp_path $RUN/scgi;
	server {
		listen 127.0.0.1:$PORT;
		root $SITE;
		index Default.aspx;
		location ~ \.(aspx|axd)\$ {
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_pass 127.0.0.1:$FCGI_PORT;
		}
	}
}
CONF

fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI_PORT &
MONO=$!
nginx -c "$RUN/nginx.conf" &
NGINX=$!
trap 'kill $MONO $NGINX 2>/dev/null; rm -rf "$RUN"; exit 0' INT TERM
echo "Serving $SITE on http://127.0.0.1:$PORT/ (Ctrl+C stops)"
wait
