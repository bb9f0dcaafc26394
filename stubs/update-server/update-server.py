#!/usr/bin/env python3
"""Stand-in for the program's update server (the two web hosts UpdateManager asks for the latest
version). It serves on 127.0.0.1 the version files under the paths UpdateManager requests, and it
also answers as an HTTP proxy: a request for an absolute URL is served from the same files by its
path. So with http_proxy=http://127.0.0.1:PORT the program's fixed URLs reach this server.

    update-server.py [PORT [VERSION | FILE]]

PORT defaults to 8080. VERSION (e.g. 1.1.0) is the latest version it serves; given a FILE instead,
its first line is read on every request, so editing the file changes the answer. Default 1.1.0.
Any other path answers 404.
"""
import os, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlsplit

PATHS = ("/product/version.txt", "/SelriNo/SelriNo.Net/Updates/Version.mnv")
port = int(sys.argv[1]) if len(sys.argv) > 1 else 8080
source = sys.argv[2] if len(sys.argv) > 2 else "1.1.0"


def latest_version():
    if os.path.isfile(source):
        with open(source) as f:
            return f.readline().strip()
    return source


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        # A proxy request carries the absolute URL; a direct one only the path.
        path = urlsplit(self.path).path
        if path not in PATHS:
            self.send_error(404)
            return
        body = (latest_version() + "\n").encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", port), Handler).serve_forever()
