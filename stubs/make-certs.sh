#!/usr/bin/env bash
# Test certificates for the program and the repository service stand-in (not for real use):
#   a test CA, trusted by Mono for the current user (cert-sync --user);
#   the user's own certificate, issued by the CA, as a PFX (empty password) in the certificate
#   store stand-in's folder for the current user's "My" store;
#   the repository certificate: repo.cer for the program's "repository certificate" field and
#   repo.pfx (empty password) for the repository service stand-in.
# Usage: stubs/make-certs.sh [output folder, default stubs/certs]
set -euo pipefail
OUT="${1:-$(dirname "$0")/certs}"
STORE="${CERT_STORE:-$HOME/.config/RepoFileClient/certs/CurrentUser/My}"
mkdir -p "$OUT" "$STORE"
cd "$OUT" && OUT="$(pwd)"

# Mono reads PFX files only with these (pre-OpenSSL 3) algorithms.
PFX_ALGS="-certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1"

openssl req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.pem -days 3650 -set_serial 1 \
  -subj "/O=RepoFileClient Test/CN=RepoFileClient Test CA" \
  -addext "basicConstraints=critical,CA:TRUE" -addext "keyUsage=critical,keyCertSign,cRLSign" 2>/dev/null

issue() { # name serial subject
  openssl req -newkey rsa:2048 -nodes -keyout "$1.key" -out "$1.csr" -subj "$3" 2>/dev/null
  printf 'basicConstraints=CA:FALSE\nkeyUsage=critical,digitalSignature,nonRepudiation\n' > "$1.ext"
  openssl x509 -req -in "$1.csr" -CA ca.pem -CAkey ca.key -set_serial "$2" -days 1825 -sha256 \
    -extfile "$1.ext" -out "$1.pem" 2>/dev/null
  rm "$1.csr" "$1.ext"
  openssl pkcs12 -export -in "$1.pem" -inkey "$1.key" -out "$1.pfx" -passout pass: $PFX_ALGS
}
issue user 0x1A2B3C4D5E6F "/O=Test Organisation/CN=RepoFileClient Test User"
issue repo 0x2B3C4D5E6F70 "/O=Acme Repository/CN=RepoFileClient Test Repository"
openssl x509 -in repo.pem -outform der -out repo.cer
cp user.pfx "$STORE/user.pfx"
# a CA of an earlier run has the same subject, and so the same file name, in Mono's user trust store
rm -f "$HOME/.config/.mono/new-certs/Trust/$(openssl x509 -hash -noout -in ca.pem).0"
cert-sync --user ca.pem >/dev/null

echo "user certificate serial number: 1A2B3C4D5E6F (store: $STORE)"
echo "repository certificate: $OUT/repo.cer"
