#!/bin/bash
# Installs, as root, the Debian packages that build and serve the site (see README.md).
set -e
apt-get update -q
DEBIAN_FRONTEND=noninteractive apt-get install -y -q --no-install-recommends mono-fastcgi-server4 mono-devel nginx \
    libmono-system-web-mvc3.0-cil libmono-system-web-http-webhost4.0-cil libmono-microsoft-web-infrastructure1.0-cil
