#!/usr/bin/env python3
"""Stand-in for the registration server, which can't be had here: it answers every request, on
127.0.0.1 at the port given as its argument, with a refusal (status INVALID). It never accepts."""
import http.server
import sys


class Refuse(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        body = b'<zendatra><status>INVALID</status></zendatra>'
        self.send_response(200)
        self.send_header('Content-Type', 'text/xml')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


http.server.HTTPServer(('127.0.0.1', int(sys.argv[1])), Refuse).serve_forever()
