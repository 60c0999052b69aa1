#!/usr/bin/env python3
"""Part of the receiver stand-in (stubs/receiver), not of the program: it stands in for the
receiver hardware. It encodes a station file (KEY=value lines) into the receiver's serial
lines, RDS groups as "AAAA BBBB CCCC DDDD" and HD lines as "HDNAME=text", and writes them to
standard output with CR LF, about 11 groups a second, re-reading the file every cycle."""
import sys
import time
from datetime import datetime, timezone

HD_KEYS = ("HDNAME", "HDSLOGAN", "HDPTY", "HDARTIST", "HDTITLE", "HDALBUM", "HDGENRE")


def read_station(path):
    station = {}
    with open(path, encoding="latin-1") as f:
        for line in f:
            key, sep, value = line.rstrip("\r\n").partition("=")
            if sep:
                station[key.strip().upper()] = value
    return station


def flag(station, key):
    return 1 if station.get(key, "0").strip() not in ("", "0") else 0


def chars(text, start):
    """Two characters of text from start as one 16-bit block."""
    return (ord(text[start]) << 8) | ord(text[start + 1])


def groups(station, rt_flag):
    pi = int(station.get("PI", "0") or "0", 16)
    pty = int(station.get("PTY", "0") or "0") & 31
    tp = flag(station, "TP")

    def group(kind, low5, c, d):
        b = (kind << 12) | (tp << 10) | (pty << 5) | low5
        return "%04X %04X %04X %04X" % (pi, b, c & 0xFFFF, d & 0xFFFF)

    out = []
    # 0A: PS, TA, M/S, the stereo DI bit in segment 3, AF method A (count header, then pairs).
    ps = station.get("PS", "").ljust(8)[:8]
    afs = [round((float(f) - 87.5) * 10) for f in station.get("AF", "").replace(",", " ").split()]
    af_codes = ([224 + len(afs)] + afs) if afs else [224, 205]
    if len(af_codes) % 2:
        af_codes.append(205)
    for n in range(4):
        i = (2 * n) % len(af_codes)
        low5 = (flag(station, "TA") << 4) | (flag(station, "MS") << 3) | (n == 3 and flag(station, "STEREO")) << 2 | n
        out.append(group(0x0, low5, (af_codes[i] << 8) | af_codes[i + 1], chars(ps, 2 * n)))
    # 2A: RadioText, ended by CR when shorter than 64.
    rt = station.get("RT", "")[:64]
    if len(rt) < 64:
        rt += "\r"
    rt = rt.ljust(4 * ((len(rt) + 3) // 4))
    for n in range(len(rt) // 4):
        out.append(group(0x2, (rt_flag << 4) | n, chars(rt, 4 * n), chars(rt, 4 * n + 2)))
    # 3A: RT+ (AID 4BD7) carried on 11A, then the 11A group with the RTPLUS tags.
    tags = [[int(v) for v in tag.split()] for tag in station.get("RTPLUS", "").split(";") if tag.strip()]
    if tags:
        tags = (tags + [[0, 0, 0]])[:2]
        (t1, s1, l1), (t2, s2, l2) = tags
        out.append(group(0x3, 11 << 1, 0, 0x4BD7))
        out.append(group(0xB, (1 << 3) | (t1 >> 3), ((t1 & 7) << 13) | (s1 << 7) | (l1 << 1) | (t2 >> 5),
                         ((t2 & 31) << 11) | (s2 << 5) | l2))
    # 4A: this machine's clock as UTC, with its UTC offset in half hours.
    now = datetime.now(timezone.utc)
    mjd = (now.date() - datetime(1858, 11, 17).date()).days
    offset = round(time.localtime().tm_gmtoff / 1800)
    out.append(group(0x4, mjd >> 15, ((mjd & 0x7FFF) << 1) | (now.hour >> 4),
                     ((now.hour & 15) << 12) | (now.minute << 6) | ((offset < 0) << 5) | abs(offset)))
    # 10A: PTYN, two halves of four characters.
    if station.get("PTYN"):
        ptyn = station["PTYN"].ljust(8)[:8]
        for n in range(2):
            out.append(group(0xA, n, chars(ptyn, 4 * n), chars(ptyn, 4 * n + 2)))
    return out


def main():
    path = sys.argv[1]
    last_rt, rt_flag = None, 0
    while True:
        station = read_station(path)
        if last_rt is not None and station.get("RT", "") != last_rt:
            rt_flag ^= 1
        last_rt = station.get("RT", "")
        for line in groups(station, rt_flag):
            sys.stdout.write(line + "\r\n")
            sys.stdout.flush()
            time.sleep(1 / 11)
        for key in HD_KEYS:
            if key in station:
                sys.stdout.write("%s=%s\r\n" % (key, station[key]))
        sys.stdout.flush()


if __name__ == "__main__":
    main()
