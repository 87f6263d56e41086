#!/usr/bin/env python3
"""Stand-in for the cross-promotion web server (not the real one). For any host it answers
/game/assets/upload/priority.txt with the JSON list of games that TextParser reads, and serves
their images as blank PNGs. The game reaches it through the standard proxy setting:
    python3 stubs/promo_server.py 8765        (port 0 picks a free one; the port is printed)
    http_proxy=http://127.0.0.1:8765 dotnet run --project example
"""
import http.server
import json
import re
import struct
import sys
import zlib
from urllib.parse import urlsplit

# game_id, name, for Android, portrait image size, icon size. Game 7 is the game itself.
GAMES = [
    ("7", "This game", "1", (366, 650), (128, 128)),
    ("21", "Tile Garden", "1", (366, 651), (120, 120)),
    ("22", "Star Hopper", "1", (360, 640), (96, 96)),
    ("23", "Desk Chess", "0", (300, 600), (64, 64)),
]
BANNER = (547, 308)


def png(width, height):
    """A blank white PNG of the given size."""
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data) & 0xFFFFFFFF)
    rows = b"".join(b"\x00" + b"\xff\xff\xff" * width for _ in range(height))
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(rows)) + chunk(b"IEND", b""))


def games(host):
    base = "http://%s/game/assets/upload/" % host
    return [{
        "id": str(i + 1), "game_id": gid, "name": name,
        "platform_iphone": "1", "platform_android": android, "platform_windows": "0",
        "banner_image": base + "banner%s.png" % gid, "full_screen_image": base + "portrait%s.png" % gid,
        "icon_path": base + "icon%s.png" % gid,
        "redirect_url_iphone": "https://apps.example/app/%s" % gid,
        "redirect_url_android": "market://details?id=example.game%s" % gid,
        "redirect_url_windows": "https://store.example/app/%s" % gid,
    } for i, (gid, name, android, _, _) in enumerate(GAMES)]


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        path = urlsplit(self.path).path
        image = re.fullmatch(r"/game/assets/upload/(banner|portrait|icon)(\d+)\.png", path)
        sizes = {gid: {"banner": BANNER, "portrait": portrait, "icon": icon} for gid, _, _, portrait, icon in GAMES}
        if path == "/game/assets/upload/priority.txt":
            self.answer("text/plain", json.dumps(games(self.headers.get("Host", "localhost"))).encode())
        elif image and image.group(2) in sizes:
            self.answer("image/png", png(*sizes[image.group(2)][image.group(1)]))
        else:
            self.send_error(404)

    def answer(self, kind, body):
        self.send_response(200)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    server = http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8765), Handler)
    print(server.server_address[1], flush=True)
    server.serve_forever()
