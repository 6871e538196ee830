#!/usr/bin/env python3
"""Stand-in for SQL Server, which can't be had here. It speaks enough of SQL Server's wire
protocol (TDS 7.4) on localhost:1433 for System.Data.SqlClient: prelogin without encryption,
login, SQL batches, and RPC sp_executesql with nvarchar, int and float parameters. Each
statement runs on an in-memory SQLite database seeded from northwind.sql beside this file;
a statement that fails comes back as an error token.
Usage: sqlserver.py [COMMAND ...]: with a command, it serves while the command runs, then
exits with the command's exit code."""
import datetime, os, socketserver, sqlite3, struct, subprocess, sys, threading

sqlite3.register_converter("DATETIME", lambda b: datetime.datetime.fromisoformat(b.decode()))
db = sqlite3.connect(":memory:", check_same_thread=False, detect_types=sqlite3.PARSE_DECLTYPES)
with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "northwind.sql")) as seed:
	db.executescript(seed.read())
lock = threading.Lock()
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # SQL_Latin1_General_CP1_CI_AS
EPOCH = datetime.datetime(1900, 1, 1)
TYPES = {int: b"\x26\x08", float: b"\x6d\x08", datetime.datetime: b"\x6f\x08", str: b"\xe7\x40\x1f" + COLLATION}


def b_varchar(s):
	return bytes([len(s)]) + s.encode("utf-16-le")


def token(kind, body):
	return bytes([kind]) + struct.pack("<H", len(body)) + body


def done(kind, status, count=0, command=0xC1):
	return struct.pack("<BHHQ", kind, status, command, count)


def value(kind, v):
	if v is None:
		return b"\xff\xff" if kind is str else b"\x00"
	if kind is int:
		return b"\x08" + struct.pack("<q", v)
	if kind is float:
		return b"\x08" + struct.pack("<d", v)
	if kind is datetime.datetime:
		t = v - EPOCH
		return b"\x08" + struct.pack("<iI", t.days, round((t.seconds + t.microseconds / 1e6) * 300))
	data = str(v).encode("utf-16-le")
	return struct.pack("<H", len(data)) + data


def prelogin():
	options = [(0, bytes([11, 0, 0, 0, 0, 0])), (1, b"\x02"), (4, b"\x00")]  # version, encryption not supported, no MARS
	head, body = b"", b""
	for kind, data in options:
		head += struct.pack(">BHH", kind, 5 * len(options) + 1 + len(body), len(data))
		body += data
	return head + b"\xff" + body


def login():
	return (token(0xE3, b"\x01" + b_varchar("Northwind") + b_varchar("master"))
		+ token(0xE3, b"\x07\x05" + COLLATION + b"\x00")
		+ token(0xAD, b"\x01\x74\x00\x00\x04" + b_varchar("SQLite stand-in") + b"\x0b\x00\x00\x00")
		+ done(0xFD, 0, command=0))


def run(sql, params, in_proc=False):
	"""Runs one statement; its reply ends in DONE, or in DONEINPROC with more to come for RPC."""
	final, more = (0xFF, 0x01) if in_proc else (0xFD, 0)
	try:
		with lock:
			cur = db.execute(sql, params)
			rows = cur.fetchall()
	except Exception as e:
		message = str(e).encode("utf-16-le")
		return (token(0xAA, struct.pack("<iBBH", 50000, 1, 16, len(message) // 2) + message
			+ b_varchar("localhost") + b_varchar("") + struct.pack("<i", 1)) + done(final, 0x02 | more))
	if cur.description is None:
		return done(final, 0x10 | more, max(cur.rowcount, 0))
	kinds = [next((type(r[i]) for r in rows if type(r[i]) in TYPES), str) for i in range(len(cur.description))]
	reply = b"\x81" + struct.pack("<H", len(kinds)) + b"".join(
		struct.pack("<IH", 0, 1) + TYPES[k] + b_varchar(d[0]) for k, d in zip(kinds, cur.description))
	for r in rows:
		reply += b"\xd1" + b"".join(value(k, v) for k, v in zip(kinds, r))
	return reply + done(final, 0x10 | more, len(rows))


def rpc(data):
	"""sp_executesql: @stmt, @params, then the values, each bound to SQLite by name."""
	pos = struct.unpack_from("<I", data)[0]
	n = struct.unpack_from("<H", data, pos)[0]
	pos += 4 + (2 if n == 0xFFFF else 2 * n)  # proc id or name, then option flags
	values = []
	while pos < len(data):
		n = data[pos]
		name = data[pos + 1:pos + 1 + 2 * n].decode("utf-16-le")
		pos += 2 + 2 * n  # name, status flags
		kind = data[pos]
		if kind == 0xE7:
			length = struct.unpack_from("<H", data, pos + 8)[0]
			pos += 10
			v = None if length == 0xFFFF else data[pos:pos + length].decode("utf-16-le")
		elif kind in (0x26, 0x6D):
			length = data[pos + 2]
			pos += 3
			raw = data[pos:pos + length]
			v = None if not length else struct.unpack("<d", raw)[0] if kind == 0x6D else int.from_bytes(raw, "little", signed=True)
		else:
			raise ValueError("parameter type 0x%02x is not served" % kind)
		pos += 0 if length == 0xFFFF else length
		values.append((name.lstrip("@"), v))
	reply = run(values[0][1], dict(values[2:]), True)
	return reply + b"\x79" + struct.pack("<i", 0) + done(0xFE, 0, command=0xE0)


class Handler(socketserver.StreamRequestHandler):
	def handle(self):
		while True:
			kind, data = None, b""
			while True:
				head = self.rfile.read(8)
				if len(head) < 8:
					return
				kind, status, length = struct.unpack(">BBH", head[:4])
				data += self.rfile.read(length - 8)
				if status & 1:
					break
			if kind == 0x12:
				reply = prelogin()
			elif kind == 0x10:
				reply = login()
			elif kind == 0x01:
				reply = run(data[struct.unpack_from("<I", data)[0]:].decode("utf-16-le"), {})
			elif kind == 0x03:
				reply = rpc(data)
			else:
				return  # no other request is served: the connection closes
			for i in range(0, len(reply), 4088):
				chunk = reply[i:i + 4088]
				self.wfile.write(struct.pack(">BBHHBB", 4, i + 4088 >= len(reply), len(chunk) + 8, 0, 1, 0) + chunk)


class Server(socketserver.ThreadingTCPServer):
	allow_reuse_address = True
	daemon_threads = True


if __name__ == "__main__":
	server = Server(("localhost", 1433), Handler)
	if len(sys.argv) == 1:
		server.serve_forever()
	threading.Thread(target=server.serve_forever, daemon=True).start()
	sys.exit(subprocess.call(sys.argv[1:]))
