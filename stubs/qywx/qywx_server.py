#!/usr/bin/env python3
"""Stand-in for the WeChat Work (qywx) API: the two calls the code makes, on 127.0.0.1.

Usage: qywx_server.py <port> <qywx_config.xml> <dir>
  GET  /cgi-bin/gettoken?corpid=..&corpsecret=..  token for the CorpID with its Secret or
       AppSecret, as read from the app's qywx_config.xml at start (valid 7200 s)
  POST /cgi-bin/message/send?access_token=..      checks the token, stores the JSON body
       as received in <dir>/<timestamp>-<n>.json
Errors use the API's codes and its JSON shape.
"""
import json
import os
import secrets
import sys
import threading
import time
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

PORT = int(sys.argv[1])
CONFIG = sys.argv[2]
DIR = sys.argv[3]
lock = threading.Lock()
counter = [0]
tokens = {}  # access_token -> expiry (epoch seconds)


def read_config(path):
    # DataSet XML: <config><setting><CorpID>..</CorpID>...</setting></config>
    setting = ET.parse(path).getroot().find("setting")
    value = lambda key: (setting.findtext(key) or "").strip()
    return value("CorpID"), {value("Secret"), value("AppSecret")} - {""}


CORPID, CORP_SECRETS = read_config(CONFIG)


def save(data):
    with lock:
        while True:
            counter[0] += 1
            path = os.path.join(DIR, "%s-%d.json" % (time.strftime("%Y%m%d%H%M%S"), counter[0]))
            if not os.path.exists(path):
                break
        with open(path, "wb") as f:
            f.write(data)
    return path


class Handler(BaseHTTPRequestHandler):
    def answer(self, obj):
        body = json.dumps(obj, ensure_ascii=False).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=UTF-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        url = urlparse(self.path)
        q = {k: v[0] for k, v in parse_qs(url.query).items()}
        if url.path != "/cgi-bin/gettoken":
            return self.answer({"errcode": 404, "errmsg": "not found"})
        if not q.get("corpid"):
            return self.answer({"errcode": 41002, "errmsg": "corpid missing"})
        if not q.get("corpsecret"):
            return self.answer({"errcode": 41004, "errmsg": "corpsecret missing"})
        if q["corpid"] != CORPID:
            return self.answer({"errcode": 40013, "errmsg": "invalid corpid"})
        if q["corpsecret"] not in CORP_SECRETS:
            return self.answer({"errcode": 40001, "errmsg": "invalid credential"})
        token = secrets.token_urlsafe(48)
        with lock:
            tokens[token] = time.time() + 7200
        self.answer({"errcode": 0, "errmsg": "ok", "access_token": token, "expires_in": 7200})

    def do_POST(self):
        url = urlparse(self.path)
        q = {k: v[0] for k, v in parse_qs(url.query).items()}
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        if url.path != "/cgi-bin/message/send":
            return self.answer({"errcode": 404, "errmsg": "not found"})
        token = q.get("access_token")
        if not token:
            return self.answer({"errcode": 41001, "errmsg": "access_token missing"})
        if token not in tokens:
            return self.answer({"errcode": 40014, "errmsg": "invalid access_token"})
        if tokens[token] < time.time():
            return self.answer({"errcode": 42001, "errmsg": "access_token expired"})
        try:
            json.loads(body.decode("utf-8"))
        except ValueError:
            return self.answer({"errcode": 47001, "errmsg": "data format error"})
        save(body)
        self.answer({"errcode": 0, "errmsg": "ok", "invaliduser": ""})

    def log_message(self, fmt, *args):
        print(time.strftime("%Y-%m-%d %H:%M:%S"), fmt % args, flush=True)


if __name__ == "__main__":
    os.makedirs(DIR, exist_ok=True)
    server = ThreadingHTTPServer(("127.0.0.1", PORT), Handler)
    print("listening on 127.0.0.1:%d, corpid %s, writing to %s" % (PORT, CORPID, DIR), flush=True)
    server.serve_forever()
