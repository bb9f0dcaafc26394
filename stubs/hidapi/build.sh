#!/bin/sh
# Builds the stand-in hidapi library libhidapi-hidraw.so.0 into $OUT (default: build/ beside this file).
set -e
DIR=$(cd "$(dirname "$0")" && pwd)
OUT="${OUT:-$DIR/build}"
mkdir -p "$OUT"
gcc -shared -fPIC -Wl,-soname,libhidapi-hidraw.so.0 -o "$OUT/libhidapi-hidraw.so.0" "$DIR/hidapi.c"
