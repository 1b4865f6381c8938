#!/usr/bin/env python3
"""Stand-in for the mail server: a small SMTP server (RFC 5321 subset) on 127.0.0.1.

Usage: smtp_server.py <port> <dir>
Accepts every message: EHLO/HELO, AUTH PLAIN/LOGIN (any credentials), MAIL, RCPT, DATA,
RSET, NOOP, QUIT. No STARTTLS. Each message is written as received (dot-unstuffed) to
<dir>/<timestamp>-<n>.eml; the envelope is logged on stdout.
"""
import base64
import os
import socketserver
import sys
import threading
import time

PORT = int(sys.argv[1])
DIR = sys.argv[2]
lock = threading.Lock()
counter = [0]


def log(msg):
    print(time.strftime("%Y-%m-%d %H:%M:%S"), msg, flush=True)


def b64(text):
    try:
        return base64.b64decode(text)
    except ValueError:
        return b""


def save(data):
    with lock:
        while True:
            counter[0] += 1
            path = os.path.join(DIR, "%s-%d.eml" % (time.strftime("%Y%m%d%H%M%S"), counter[0]))
            if not os.path.exists(path):
                break
        with open(path, "wb") as f:
            f.write(data)
    return path


class Handler(socketserver.StreamRequestHandler):
    def reply(self, line):
        self.wfile.write((line + "\r\n").encode())
        self.wfile.flush()

    def readline(self):
        line = self.rfile.readline(65536)
        if not line:
            raise EOFError
        return line.rstrip(b"\r\n").decode("utf-8", "replace")

    def handle(self):
        sender, rcpts = None, []
        self.reply("220 localhost ESMTP stand-in ready")
        try:
            while True:
                line = self.readline()
                verb, _, arg = line.partition(" ")
                verb = verb.upper()
                if verb == "EHLO":
                    sender, rcpts = None, []
                    self.reply("250-localhost")
                    self.reply("250-8BITMIME")
                    self.reply("250 AUTH PLAIN LOGIN")
                elif verb == "HELO":
                    sender, rcpts = None, []
                    self.reply("250 localhost")
                elif verb == "AUTH":
                    self.auth(arg)
                elif verb == "MAIL":
                    if not arg.upper().startswith("FROM:"):
                        self.reply("501 Syntax: MAIL FROM:<address>")
                        continue
                    sender, rcpts = arg[5:].strip().split(" ")[0], []
                    self.reply("250 OK")
                elif verb == "RCPT":
                    if sender is None:
                        self.reply("503 Need MAIL command")
                    elif not arg.upper().startswith("TO:"):
                        self.reply("501 Syntax: RCPT TO:<address>")
                    else:
                        rcpts.append(arg[3:].strip().split(" ")[0])
                        self.reply("250 OK")
                elif verb == "DATA":
                    if not rcpts:
                        self.reply("503 Need RCPT command")
                        continue
                    self.reply("354 End data with <CR><LF>.<CR><LF>")
                    lines = []
                    while True:
                        raw = self.rfile.readline(1 << 20)
                        if not raw:
                            raise EOFError
                        if raw.rstrip(b"\r\n") == b".":
                            break
                        lines.append(raw[1:] if raw.startswith(b"..") else raw)
                    path = save(b"".join(lines))
                    log("from %s to %s -> %s" % (sender, ",".join(rcpts), path))
                    sender, rcpts = None, []
                    self.reply("250 OK queued as " + os.path.basename(path))
                elif verb == "RSET":
                    sender, rcpts = None, []
                    self.reply("250 OK")
                elif verb == "NOOP":
                    self.reply("250 OK")
                elif verb == "QUIT":
                    self.reply("221 Bye")
                    return
                else:
                    self.reply("502 Command not implemented")
        except (EOFError, ConnectionError):
            pass

    def auth(self, arg):
        mech, _, initial = arg.partition(" ")
        mech = mech.upper()
        if mech == "PLAIN":
            if not initial:
                self.reply("334 ")
                initial = self.readline()
            user = b64(initial).split(b"\0")[1:2]
        elif mech == "LOGIN":
            if not initial:
                self.reply("334 VXNlcm5hbWU6")
                initial = self.readline()
            user = [b64(initial)]
            self.reply("334 UGFzc3dvcmQ6")
            self.readline()
        else:
            self.reply("504 Unrecognized authentication type")
            return
        log("AUTH %s as %s" % (mech, user[0].decode("utf-8", "replace") if user else ""))
        self.reply("235 Authentication successful")


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    os.makedirs(DIR, exist_ok=True)
    server = Server(("127.0.0.1", PORT), Handler)
    log("listening on 127.0.0.1:%d, writing to %s" % (PORT, DIR))
    server.serve_forever()
