#!/usr/bin/env python3
"""Stand-in for the registration server, which can't be had here. It listens on 127.0.0.1
(port given, default 8099) and refuses every request with HTTP 403: it grants no trial and no
registration, ever. Usage: python3 stubs/registration_server.py [PORT]"""
import http.server
import sys


class Refuse(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        self.send_error(403, "Registration refused")

    do_POST = do_GET


http.server.HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8099), Refuse).serve_forever()
