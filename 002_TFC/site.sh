#!/usr/bin/env bash
# bash 002_TFC/site.sh start : installs what is missing (Debian's packages), starts MariaDB, builds
#                              the site and serves it on http://127.0.0.1:8080/
# bash 002_TFC/site.sh test  : the same, then builds and runs the tests against it
set -euo pipefail
cd "$(dirname "$0")"
site=$(pwd)

packages="mono-complete mono-fastcgi-server4 nginx-light mariadb-server"
if ! dpkg -s $packages >/dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends $packages
fi

# MariaDB 10.11 and the MySQL connector 6.9 agree only with these old modes.
printf '[mysqld]\nold_mode = UTF8_IS_UTF8MB3,NO_NULL_COLLATION_IDS\n' > /etc/mysql/mariadb.conf.d/99-tfc.cnf
mariadb-admin ping >/dev/null 2>&1 || service mariadb start
mariadb -e "CREATE USER IF NOT EXISTS 'tfc'@'127.0.0.1' IDENTIFIED BY 'tfc'; GRANT ALL ON tfc.* TO 'tfc'@'127.0.0.1';"

dotnet build src/TFC.csproj

# The site: fastcgi-mono-server4 behind nginx.
pkill -f fastcgi-mono-server4 || true
[ -f /tmp/tfc-nginx.pid ] && nginx -c /tmp/tfc-nginx.conf -s stop 2>/dev/null || true
sleep 1
cat > /tmp/tfc-nginx.conf <<CONF
pid /tmp/tfc-nginx.pid;
events {}
http {
  # Mono's WCF ends the whole site on a POST without a Content-Type: such a body is raw bytes.
  map "\$request_method:\$content_type" \$tfc_content_type { "POST:" application/octet-stream; default \$content_type; }
  server {
    listen 127.0.0.1:8080;
    root $site/src;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param CONTENT_TYPE \$tfc_content_type;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:9000;
    }
  }
}
CONF
nohup fastcgi-mono-server4 /applications=/:"$site/src" /socket=tcp:127.0.0.1:9000 </dev/null >/tmp/tfc-site.log 2>&1 &
nginx -c /tmp/tfc-nginx.conf </dev/null >/tmp/tfc-nginx.log 2>&1
for i in $(seq 120); do
  [ "$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8080/Account/LogOn)" = 200 ] && break
  sleep 1
done
echo "TFC: http://127.0.0.1:8080/"

if [ "${1:-start}" = test ]; then
  dotnet test tests/TFC.Tests.csproj
fi
