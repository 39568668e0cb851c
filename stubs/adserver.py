#!/usr/bin/env python3
"""Stand-in for the studio's ad server, reached as an HTTP proxy.

Usage: python3 stubs/adserver.py PORT [PROPERTY_JSON]
Listens on 127.0.0.1:PORT. Start the game with HTTP_PROXY=http://127.0.0.1:PORT and its requests
come here: a path ending in ipcheck.php gets the country code named by the setting ADSERVER_COUNTRY
(default JP; when it is empty, a reply without the code); one ending in Property.php gets the ad settings in PROPERTY_JSON (default
stubs/adserver/Property.json). Anything else is 404.
"""
import http.server
import json
import os
import sys

port = int(sys.argv[1])
prop = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "adserver", "Property.json")


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        path = self.path.split("?")[0]
        if path.endswith("ipcheck.php"):
            country = os.environ.get("ADSERVER_COUNTRY", "JP")
            body = json.dumps({"country_code": country} if country else {}).encode()
        elif path.endswith("Property.php"):
            with open(prop, "rb") as f:
                body = f.read()
        else:
            self.send_error(404)
            return
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, fmt, *args):
        print("adserver: " + fmt % args, flush=True)


server = http.server.HTTPServer(("127.0.0.1", port), Handler)
print("adserver: listening on 127.0.0.1:%d" % port, flush=True)
server.serve_forever()
