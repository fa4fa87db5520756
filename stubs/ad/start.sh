#!/bin/sh
# Starts the Active Directory replacement: slapd on 127.0.0.1:389 with a fresh copy of the
# sample domain. Stop it with: kill $(cat /tmp/ou-sccm-ad/slapd.pid)
set -e
here=$(cd "$(dirname "$0")" && pwd)
dir=/tmp/ou-sccm-ad
[ -f "$dir/slapd.pid" ] && kill "$(cat "$dir/slapd.pid")" && sleep 1
rm -rf "$dir" && mkdir -p "$dir"
sed -e "s|@DIR@|$dir|g" -e "s|@SCHEMA@|$here/ad.schema|" "$here/slapd.conf" > "$dir/slapd.conf"
slapadd -f "$dir/slapd.conf" -l "$here/example.ldif"
slapd -f "$dir/slapd.conf" -h ldap://127.0.0.1:389/
