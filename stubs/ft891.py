#!/usr/bin/env python3
"""Stand-in for a Yaesu FT-891 transceiver: the radio is a device and is not rebuilt here.

Usage: python3 stubs/ft891.py PATH

Opens a pseudo-terminal, sets its slave side raw with a one-second read timeout (VMIN 0, VTIME 10),
links PATH to the slave's device and serves until it is stopped. It keeps its own slave descriptor
open, so the settings hold while clients open and close the port. Each command it receives is
printed on stderr. It keeps the radio's state and answers the CAT commands of HamBook's FT-891
handlers from it; anything it does not understand answers "?;".
"""
import os
import pty
import re
import signal
import sys
import termios
import time
import tty

BANKS = [f"{i:03}" for i in range(1, 100)] + [f"P{i}L" for i in range(1, 10)] + [f"P{i}U" for i in range(1, 10)]
MENU_COUNTS = [3, 7, 2, 11, 20, 7, 13, 12, 6, 11, 9, 4, 2, 7, 18, 23]
MENUS = {group * 100 + item for group, count in enumerate(MENU_COUNTS, 1) for item in range(1, count + 1)} - {504}
# A memory record after its location: frequency, clarifier sign and offset, clarifier, 0, mode,
# 1, CTCSS, 00, phase, tag and a 12-character text.
EMPTY_RECORD = f"{0:09}+000000" + "1" + "10000" + "0" + " " * 12
# name: (the fixed text before the value, the value's pattern, the starting value)
SETTINGS = {
    "AC": ("00", r"[012]", "0"),
    "AI": ("", r"[01]", "0"),
    "LK": ("", r"[01]", "0"),
    "MD": ("0", r"[1-9B-D]", "2"),
    "PA": ("0", r"[01]", "0"),
    "PC": ("", r"[0-9]{3}", "100"),
    "PS": ("", r"[01]", "1"),
    "SC": ("", r"[012]", "0"),
    "SQ": ("0", r"[0-9]{3}", "000"),
    "ST": ("", r"[012]", "0"),
    "TX": ("", r"[012]", "0"),
}
TUNE_SECONDS = 2


class Radio:
    def __init__(self):
        self.vfo = {"FA": 7074000, "FB": 14074000}
        self.settings = {name: start for name, (_, _, start) in SETTINGS.items()}
        self.channel = "001"
        self.storage = "0"
        self.memory = {}
        self.menu = {}
        self.tuned_at = 0.0

    def record(self, location):
        return self.memory.get(location, EMPTY_RECORD)

    def handle(self, command):
        """Returns the answer to one command without its ';', or None when it answers nothing."""
        name, argument = command[:2], command[2:]
        if name in self.vfo:
            if argument == "":
                return f"{name}{self.vfo[name]:09};"
            if re.fullmatch(r"[0-9]{9}", argument):
                self.vfo[name] = int(argument)
                return None
        elif name in SETTINGS:
            prefix, pattern, _ = SETTINGS[name]
            if name == "AC" and self.settings["AC"] == "2" and time.monotonic() - self.tuned_at >= TUNE_SECONDS:
                self.settings["AC"] = "1"
            if argument in ("", prefix):
                return f"{name}{prefix}{self.settings[name]};"
            if argument.startswith(prefix) and re.fullmatch(pattern, argument[len(prefix):]):
                self.settings[name] = argument[len(prefix):]
                if name == "AC":
                    self.tuned_at = time.monotonic()
                return None
        elif command in ("AB", "BA", "SV"):
            a, b = self.vfo["FA"], self.vfo["FB"]
            self.vfo["FA"], self.vfo["FB"] = {"AB": (a, a), "BA": (b, b), "SV": (b, a)}[command]
            return None
        elif command in ("BU", "BD"):
            return None
        elif command == "BY":
            return "BY00;"
        elif command == "ID":
            return "ID0650;"
        elif command == "IF":
            mode = self.settings["MD"]
            return f"IF{self.channel}{self.vfo['FA']:09}+000000{mode}{self.storage}0000;"
        elif name == "RI" and argument in ("0", "3", "4", "A", "B"):
            on = {"A": self.settings["TX"] != "0", "B": self.settings["TX"] == "0"}.get(argument, False)
            return f"RI{argument}{int(on)};"
        elif name == "MC":
            if argument == "":
                return f"MC{self.channel};"
            if argument in BANKS:
                self.channel, self.storage = argument, "1"
                return None
        elif command in ("CH0", "CH1"):
            step = 1 if command == "CH0" else -1
            self.channel = BANKS[(BANKS.index(self.channel) + step) % len(BANKS)]
            self.storage = "1"
            return None
        elif command == "VM":
            mode = self.settings["MD"]
            self.memory[self.channel] = f"{self.vfo['FA']:09}+000000{mode}10000" + self.record(self.channel)[22:]
            return None
        elif name in ("MT", "MR") and argument[:3] in BANKS:
            location, record = argument[:3], argument[3:]
            if record == "":
                return f"{name}{location}{self.record(location)};"
            if name == "MT" and len(record) == len(EMPTY_RECORD):
                self.memory[location] = record
                return None
        elif name == "EX":
            match = re.fullmatch(r"([0-9]{4})([-+0-9]*)", argument)
            if match and int(match.group(1)) in MENUS:
                menu, value = int(match.group(1)), match.group(2)
                if value == "":
                    return f"EX{menu:04}{self.menu.get(menu, '0')};"
                self.menu[menu] = value
                return None
        return "?;"


def main():
    path = sys.argv[1]
    master, slave = pty.openpty()
    tty.setraw(slave)
    attributes = termios.tcgetattr(slave)
    attributes[6][termios.VMIN] = 0
    attributes[6][termios.VTIME] = 10
    termios.tcsetattr(slave, termios.TCSANOW, attributes)
    if os.path.lexists(path):
        os.remove(path)
    os.symlink(os.ttyname(slave), path)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    radio = Radio()
    pending = b""
    try:
        while True:
            pending += os.read(master, 1024)
            while b";" in pending:
                # PowerStateCat wakes the radio with a NUL byte first, which the radio ignores.
                raw, pending = pending.split(b";", 1)
                command = raw.replace(b"\0", b"").decode("ascii", "replace")
                print(f"{command};", file=sys.stderr, flush=True)
                answer = radio.handle(command)
                if answer:
                    os.write(master, answer.encode("ascii"))
    except KeyboardInterrupt:
        pass
    finally:
        os.remove(path)


if __name__ == "__main__":
    main()
