#!/usr/bin/env bash
# Stand-in for the certificates of the Apollo service and of its client. Once, into stubs/certs/:
# a server certificate for localhost and 127.0.0.1, and a client certificate whose subject is
# App.config's CertificateSubject; then trusts the server certificate for Mono and puts the client
# certificate, with its key, in Mono's CurrentUser My store. cert-sync keeps only the certificate it
# is given, and loses it when an earlier one has the same subject: each server subject is new.
set -eu
cd "$(dirname "$0")"
mkdir -p certs
cd certs
if [ ! -f client.pfx ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 365 -subj "/CN=localhost/O=Apollo stand-in $(date +%s%N)" \
    -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" -keyout server.key -out server.crt
  openssl pkcs12 -export -passout pass: -inkey server.key -in server.crt -out server.pfx
  openssl req -x509 -newkey rsa:2048 -nodes -days 365 -subj "/CN=TrayApp Client" \
    -keyout client.key -out client.crt
  openssl pkcs12 -export -legacy -passout pass: -inkey client.key -in client.crt -out client.pfx
fi
cert-sync --user server.crt
certmgr -add -c My client.crt
certmgr -importKey -c -p "" My client.pfx
