#!/usr/bin/env python3
# Stand-in for the PixClip website, which can't be had here. It answers version.aspx with
# the newest version given as its second argument, and every other page with a plain page.
# PixClip reaches it as its HTTP proxy (http_proxy=http://127.0.0.1:PORT), so each request
# line carries the full URL of the real site.
# Usage: python3 stubs/website.py PORT NEWEST_VERSION
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlsplit

port, newest = int(sys.argv[1]), sys.argv[2]


class Website(BaseHTTPRequestHandler):
    def do_GET(self):
        page = urlsplit(self.path).path.rsplit('/', 1)[-1]
        body = newest if page == 'version.aspx' else '<html><body>PixClip</body></html>'
        self.send_response(200)
        self.send_header('Content-Type', 'text/plain' if page == 'version.aspx' else 'text/html')
        self.send_header('Content-Length', str(len(body.encode())))
        self.end_headers()
        self.wfile.write(body.encode())


HTTPServer(('127.0.0.1', port), Website).serve_forever()
