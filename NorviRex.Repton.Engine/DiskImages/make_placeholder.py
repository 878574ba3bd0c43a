#!/usr/bin/env python3
"""Writes placeholder.ssd: a single-sided DFS disk image made for this project (the original level
data is not to be had). It holds one episode file for each name on the selection menu, all with the
same 8 placeholder screens, laid out as Episode reads it. Run: python3 make_placeholder.py"""
import math

EPISODES = ["PRELUDE", "TOCCATA", "FINALE", "NOW", "FUTURE", "PREHIST", "AMERICA", "AFRICA", "ARCTIC",
            "ORIENT", "OCEANS", "EGYPT", "VICTORI", "BABY", "SCHOOL", "TEENAGE", "WORK", "OAP"]
W, H = 28, 24
# Map characters to TileFactory codes ('A' + n gives n).
CODES = {"o": "A", "*": "B", ".": "C", ":": "D", "t": "E", "x": "F", " ": "G", "#": "H", "<": "M", ">": "N",
         "$": "W", "c": "X", "e": "Y", "k": "Z", "f": "[", "b": "\\", "T": "]", "W": "^", "R": "_", "g": "`"}


def screen(puts, fill="."):
    rows = [["#"] * W] + [["#"] + [fill] * (W - 2) + ["#"] for _ in range(H - 2)] + [["#"] * W]
    for x, y, text in puts:
        for i, ch in enumerate(text):
            rows[y][x + i] = ch
    return ["".join(r) for r in rows]


def column(x, y0, y1, ch=" "):
    return [(x, y, ch) for y in range(y0, y1 + 1)]


# (password, time limit in game seconds (15 a real second), palette, map, transporters)
SCREENS = [
    ("AMBER", 4500, [0, 1, 3, 6], screen([(1, 1, "R*W*b"), (3, 3, "o  "), (8, 1, "o"), (12, 2, "o"), (12, 3, "o"),
                                          (11, 2, " "), (11, 3, " "), (14, 5, "::::::"), (20, 20, "e")] + column(8, 2, 3)), []),
    ("BASALT", 4500, [0, 2, 3, 5], screen([(1, 1, "R.k"), (1, 3, "$$$"), (6, 1, "t"), (8, 1, "x"), (8, 2, "x"),
                                           (10, 1, "W"), (12, 1, "*"), (14, 1, "b")]), []),
    ("CINDER", 4500, [0, 1, 2, 7], screen([(1, 1, "R.e "), (8, 3, "*"), (12, 5, "*"), (15, 2, "*"), (10, 1, "o"),
                                           (20, 3, "W"), (25, 22, "b")] + column(4, 2, 4) + column(10, 2, 3)), []),
    ("DUNE", 4500, [0, 4, 2, 3], screen([(1, 1, "R"), (3, 5, "*"), (2, 20, "W"), (25, 1, "b")] + [(5, y, " " * 11) for y in range(8, 13)] +
                                        [(5, 8, "f"), (10, 10, "*"), (12, 12, "*")]), []),
    ("EMBER", 4500, [0, 5, 3, 6], screen([(1, 1, "R.."), (3, 3, "*"), (5, 2, "T"), (22, 18, "*"), (18, 20, "W"),
                                          (25, 22, "b")] + column(7, 1, 5, "#") + [(1, 5, "######")]),
     [(5, 2, 20, 18)]),
    ("FLINT", 4500, [0, 6, 1, 3], screen([(1, 1, "R"), (10, 5, "###########"), (10, 11, "#####.#####"),
                                          (3, 3, "*"), (2, 20, "W"), (25, 22, "b")] + column(10, 5, 11, "#") +
                                         column(20, 5, 11, "#") + [(11, 6, "g" + " " * 8), (11, 10, " " * 4 + "c" + " " * 4)] +
                                         column(11, 7, 9) + column(19, 7, 9) +
                                         [(12, y, "#######") for y in range(7, 10)]), []),
    ("GRANITE", 600, [0, 3, 1, 2], screen([(1, 1, "R.*.*.W.b"), (12, 3, "x"), (4, 4, "o"), (4, 5, " ")]), []),
    ("HARBOUR", 4500, [0, 1, 6, 3], screen([(1, 1, "R..*"), (6, 1, "o"), (6, 2, "o"), (5, 2, " "), (5, 3, " "),
                                            (9, 4, "<###>"), (10, 3, "o"), (9, 3, " "), (11, 3, " "), (14, 1, "e"),
                                            (3, 8, "x"), (20, 6, "f"), (20, 7, "   "), (15, 5, "t"), (4, 12, "*"),
                                            (22, 14, "W"), (2, 22, "b")] + column(14, 2, 3)), []),
]


def sprite(n):
    """A flat 16 x 32 pattern in colours 0-3 for image n, so tiles can be told apart."""
    def inside(u, v, cu, cv, r):
        return (u - cu) ** 2 + (v - cv) ** 2 < r * r

    def figure(u, v, n):
        step = (n - 35) % 4
        leg = 0.3 + 0.1 * step
        return inside(u, v, 0.5, 0.22, 0.15) or (0.35 < u < 0.65 and 0.38 < v < 0.72) or \
            (0.72 <= v < 0.95 and (abs(u - leg) < 0.07 or abs(u - (1.3 - leg)) < 0.07))

    pixels = []
    for y in range(32):
        row = []
        for x in range(16):
            u, v = (x + 0.5) / 16, (y + 0.5) / 32
            c = 0
            if n == 0:
                c = 3 if inside(u, v, 0.4, 0.35, 0.12) else 1 if inside(u, v, 0.5, 0.5, 0.42) else 0
            elif n == 1:
                c = 2 if abs(u - 0.5) + abs(v - 0.5) < 0.4 else 0
            elif n in (2, 3):
                c = n - 1 if (x + (y // 4) * 2) % 4 == 0 and y % 4 == n - 2 else 0
            elif n == 4:
                c = 3 if abs(u - 0.5) < abs(v - 0.5) * 0.8 + 0.05 and 0.1 < v < 0.9 else 0
            elif n == 5:
                c = 0 if inside(u, v, 0.35, 0.4, 0.1) or inside(u, v, 0.65, 0.4, 0.1) else \
                    3 if inside(u, v, 0.5, 0.45, 0.4) or (0.3 < u < 0.7 and v < 0.9) else 0
            elif 7 <= n <= 21:
                c = 2 if y % 8 == 0 or (x + (y // 8) * 8) % 16 == 0 else 1
            elif n == 22:
                c = 1 if x in (0, 15) or y in (0, 31) else 3 if 0.45 < v < 0.55 and 0.4 < u < 0.6 else 2
            elif n == 23:
                c = 2 if x % 5 == 0 or y % 10 == 0 else 0
            elif n == 24:
                c = 3 if inside(u, v, 0.5, 0.5, 0.38) else 0
            elif n == 25:
                c = 2 if (0.25 < u < 0.9 and 0.45 < v < 0.55) or (inside(u, v, 0.25, 0.5, 0.2) and not inside(u, v, 0.25, 0.5, 0.1)) else 0
            elif n == 26:
                c = 1 + (x // 4 + y // 8) % 2
            elif n == 27:
                c = (1 if y % 6 < 2 else 2) if inside(u, v, 0.5, 0.6, 0.35) else 3 if abs(u - 0.6) < 0.07 and 0.1 < v < 0.3 else 0
            elif n == 28:
                r = math.hypot(u - 0.5, v - 0.5)
                c = 3 - int(r / 0.15) if r < 0.45 else 0
            elif n == 29:
                c = 2 if 0.2 < u < 0.8 and (0.6 < v < 0.8 or (0.3 < v < 0.6 and (x // 3) % 2 == 0)) else 0
            elif n == 30:
                c = 3 if figure(u, v, 35) else 0
            elif n in (31, 32):
                c = 3 if abs(u - 0.5) + abs(v - 0.5) < (0.25 if n == 31 else 0.4) else 0
            elif n in (33, 34):
                c = 1 if inside(u, v, 0.5, 0.4, 0.3) or (v > 0.6 and (x + n) % 4 == 0) else 0
            elif 35 <= n <= 46:
                c = 3 if figure(u, v, n) else 0
                if c and n in (35, 36) and inside(u, v, 0.42 if n == 35 else 0.58, 0.2, 0.05):
                    c = 1
            elif n == 47:
                c = 3 if inside(u, v, 0.5, 0.5, 0.38) and abs(u - 0.5 - (v - 0.5) / 3) > 0.05 else 0
            row.append(c)
        pixels.append(row)
    return pixels


def encode_sprite(pixels):
    """128 bytes down 8-row columns 4 pixels wide, 4 columns a band, 4 bands; pixel s of a byte takes
    colour bit 0 from bit 3 - s and colour bit 1 from bit 7 - s."""
    out = bytearray()
    for band in range(4):
        for col in range(4):
            for row in range(8):
                b = 0
                for s in range(4):
                    c = pixels[band * 8 + row][col * 4 + s]
                    b |= (c & 1) << (3 - s) | ((c >> 1) & 1) << (7 - s)
                out.append(b)
    return out


def encode_map(rows):
    """5 bits a cell, least significant bit first, row by row: 420 bytes."""
    bits = []
    for row in rows:
        assert len(row) == W, row
        for ch in row:
            value = ord(CODES[ch]) - ord("A")
            bits += [(value >> i) & 1 for i in range(5)]
    return bytes(sum(bits[i + j] << j for j in range(8)) for i in range(0, len(bits), 8))


def episode_file():
    passwords = bytearray()
    for password, *_ in SCREENS:
        slot = (password + "\r").ljust(8, "\r").encode()
        passwords += slot
    passwords = bytes(b ^ (63 - j) for j, b in enumerate(passwords))
    times = b"".join(t.to_bytes(2, "little") for _, t, *_ in SCREENS)
    transporters = bytearray([255] * 128)
    for n, (*_, entries) in enumerate(SCREENS):
        for i, entry in enumerate(entries):
            transporters[n * 16 + i * 4: n * 16 + i * 4 + 4] = bytes(entry)
    palettes = bytes(c for _, _, palette, _, _ in SCREENS for c in palette)
    maps = b"".join(encode_map(rows) for _, _, _, rows, _ in SCREENS)
    sprites = b"".join(encode_sprite(sprite(n)) for n in range(48))
    data = passwords + times + bytes(16) + transporters + palettes + maps + sprites
    assert len(data) == 9760
    return data


def disk(files, title="PLACEHOLDER"):
    """A DFS catalogue in sectors 0 and 1, files from sector 2; unused entries are spaces."""
    sectors_per_file = (9760 + 255) // 256
    image = bytearray(256 * (2 + sectors_per_file * len(files)))
    title = title.ljust(12).encode()
    image[0:8], image[256:260] = title[:8], title[8:12]
    image[8:256] = b" " * 248
    image[256 + 5], image[256 + 6], image[256 + 7] = len(files) * 8, 800 >> 8, 800 & 255
    for i, (name, data) in enumerate(files):
        start = 2 + i * sectors_per_file
        image[8 * (i + 1): 8 * (i + 1) + 8] = name.ljust(7).encode() + b"$"
        image[256 + 8 * (i + 1): 256 + 8 * (i + 2)] = bytes(
            [0xE0, 0x31, 0xE0, 0x31, len(data) & 255, len(data) >> 8, start >> 8, start & 255])
        image[256 * start: 256 * start + len(data)] = data
    return image


if __name__ == "__main__":
    data = episode_file()
    with open("placeholder.ssd", "wb") as f:
        f.write(disk([(name, data) for name in EPISODES]))
