#!/bin/bash
# Builds the site, creates its database from src/db/schema.sql when it is missing, and serves it
# with fastcgi-mono-server4 behind nginx on 127.0.0.1:$PORT (default 8080).
#   SITE       the site folder to serve (default: src/ beside this script)
#   PORT       the HTTP port (default 8080); FCGI_PORT the FastCGI port (default PORT+1000)
#   NO_BUILD=1 serve the site as it is, without building it
set -e
ROOT=$(cd "$(dirname "$0")" && pwd)
SITE=$(cd "${SITE:-$ROOT/src}" && pwd)
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-$((PORT + 1000))}
export MONO_IOMAP=all

if [ -z "$NO_BUILD" ]; then
	dotnet build "$ROOT/src/MeltaRo.WebUI.csproj" -nologo -v q
fi
DB="$SITE/$(sed -n 's/.*key="MDBpath" value="\([^"]*\)".*/\1/p' "$SITE/web.config")"
if [ ! -f "$DB" ]; then
	sqlite3 "$DB" < "$SITE/db/schema.sql"
fi

RUN=$(mktemp -d /tmp/meltaro-run.XXXXXX)
# nginx workers run as nobody: they need to reach the temp folders below (large posts are kept there)
chmod 755 "$RUN"
cat > "$RUN/nginx.conf" <<CONF
daemon off;
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events { worker_connections 64; }
http {
	access_log $RUN/access.log;
	client_body_temp_path $RUN/body;
	fastcgi_temp_path $RUN/fastcgi;
	proxy_temp_path $RUN/proxy;
	uwsgi_temp_path $RUN/uwsgi;
	scgi_temp_path $RUN/scgi;
	client_max_body_size 20m;
	server {
		listen 127.0.0.1:$PORT;
		root $SITE;
		# the code links pictures as upload/...; they are kept in the one Upload/ folder
		location /upload/ {
			alias $SITE/Upload/;
		}
		location / {
			fastcgi_pass 127.0.0.1:$FCGI_PORT;
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
		}
	}
}
CONF

fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/mono.log" 2>&1 &
MONO_PID=$!
trap 'kill $MONO_PID 2>/dev/null; rm -rf "$RUN"' EXIT
trap 'exit 0' INT TERM
echo "Serving $SITE on http://127.0.0.1:$PORT/"
nginx -c "$RUN/nginx.conf" &
wait $!
