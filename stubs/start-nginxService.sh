#!/usr/bin/env bash
# Starts nginxService on Linux, in the foreground, with Debian's nginx and php-cgi behind the
# stand-ins in stubs/nginx. Ctrl+C stops the service, and its stop ends nginx and the FastCGI
# process. Usage: stubs/start-nginxService.sh [web port, default 8080] [FastCGI port, default 9000]
set -euo pipefail
repo=$(cd "$(dirname "$0")/.." && pwd)
web_port=${1:-8080}
fastcgi_port=${2:-9000}

if ! command -v nginx >/dev/null || ! command -v php-cgi >/dev/null; then
    apt-get update
    apt-get install -y nginx php-cgi
fi
php_version=$(php-cgi -v | sed -n '1s/^PHP \([0-9]*\.[0-9]*\).*/\1/p')

# The program's folder is <root>/nginxService, so the bundle's root is <root>.
scratch=$(mktemp -d)
chmod 755 "$scratch"
root=$scratch/root
dotnet publish "$repo/001_nginxService/src/nginxService.csproj" -c Release -o "$root/nginxService" --nologo -v quiet

nginx_dir=$root/server/nginx
mkdir -p "$nginx_dir/conf/php" "$nginx_dir/conf/vhosts" "$nginx_dir/logs" "$root/php/php-$php_version" "$root/www/localhost"
cp /etc/nginx/fastcgi_params "$nginx_dir/conf/"
# One nginx process: a master and its workers retitle themselves ("nginx: master process ..."),
# and .NET on Linux takes a process's name from that title, so the service's stop, which kills
# by the name nginx, would not find them.
cat > "$nginx_dir/conf/nginx.conf" <<CONF
master_process off;
pid logs/nginx.pid;
error_log logs/error.log;

events {
    worker_connections 64;
}

http {
    default_type text/html;
    access_log logs/access.log;
    include vhosts/*.conf;
}
CONF
cat > "$nginx_dir/conf/php/php-$php_version.conf" <<CONF
location ~ \.php\$ {
    fastcgi_pass 127.0.0.1:$fastcgi_port;
    fastcgi_index index.php;
    fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    include fastcgi_params;
}
CONF
cat > "$nginx_dir/conf/vhosts/localhost.conf" <<CONF
server {
	listen 127.0.0.1:$web_port;
	server_name localhost;
	root $root/www/localhost;
	index index.php index.html;

	include php/php-$php_version.conf;

	access_log logs/localhost.access.log;
	error_log logs/localhost.error.log;
}
CONF
printf '; php.ini of the bundle'"'"'s php-%s\ndisplay_errors = On\n' "$php_version" > "$root/php/php-$php_version/php.ini"
printf '<?php\necho "phpEnv nginxService: PHP " . PHP_VERSION . "\\n";\n' > "$root/www/localhost/index.php"

# nginxService.Const.PathConst joins its paths with backslashes, which on Linux make literal file
# names beside the root folder: "<root>\server\nginx\nginx.exe".
cp "$repo/stubs/nginx/nginx.exe" "$root\\server\\nginx\\nginx.exe"
cp "$repo/stubs/nginx/php-fpm.exe" "$root\\server\\nginx\\php-fpm.exe"

echo "nginxService: http://127.0.0.1:$web_port/ (PHP $php_version on FastCGI port $fastcgi_port); Ctrl+C stops it"
exec "$root/nginxService/nginxService"
