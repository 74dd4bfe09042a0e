#!/usr/bin/env python3
"""Stand-in for SQL Server, for trying and testing LogImportTool here: it is not SQL Server.

A TDS 7.4 server on 127.0.0.1 that takes what System.Data.SqlClient sends (PRELOGIN, LOGIN7
with any user and password, SQL batches and sp_executesql calls with NVARCHAR parameters),
turns the T-SQL into SQLite's and runs it with Python's sqlite3: one SQLite file a database,
named as in the login, in the data folder. No encryption and no integrated (SSPI) login.

Usage: python3 stubs/sqlserver_stub.py PORT DATA_FOLDER   (then ServerName = localhost,PORT)
"""
import os
import re
import socketserver
import sqlite3
import struct
import sys

PACKET_SIZE = 4096
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # LCID 0x0409, case-insensitive
DONE, DONEPROC, DONEINPROC = 0xFD, 0xFE, 0xFF
DONE_ERROR, DONE_COUNT = 0x02, 0x10


def to_sqlite(sql):
    sql = re.sub(r'^\s*IF\s+EXISTS\s*(\(.*\))\s*BEGIN\s+SELECT\s+(\w+)\s+END\s+ELSE\s+BEGIN\s+SELECT\s+(\w+)\s+END\s*$',
                 r'SELECT CASE WHEN EXISTS \1 THEN \2 ELSE \3 END', sql, flags=re.I | re.S)
    sql = re.sub(r'\bsysobjects\b', 'sqlite_master', sql, flags=re.I)
    # @name parameters and [bracketed] names are SQLite's own already.
    return re.sub(r'\bINT\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+NOT\s+NULL', 'INTEGER PRIMARY KEY AUTOINCREMENT', sql, flags=re.I)


def b_varchar(text):
    return bytes([len(text)]) + text.encode('utf-16-le')


def token(kind, body):
    return bytes([kind]) + struct.pack('<H', len(body)) + body


def envchange(kind, new, old):
    return token(0xE3, bytes([kind]) + new + old)


def done(kind, status, count=0):
    return struct.pack('<BHHQ', kind, status, 0, count)


def error(message):
    body = struct.pack('<iBBH', 50000, 1, 16, len(message)) + message.encode('utf-16-le')
    return token(0xAA, body + b_varchar('sqlserver_stub') + b_varchar('') + struct.pack('<i', 1))


def results(description, rows):
    """COLMETADATA and ROW tokens: integer columns as INTN(4), all else as NVARCHAR."""
    ints = [bool(rows) and all(row[i] is None or isinstance(row[i], int) for row in rows) for i in range(len(description))]
    out = bytearray(struct.pack('<BH', 0x81, len(description)))
    for column, is_int in zip(description, ints):
        out += struct.pack('<IH', 0, 1) + (b'\x26\x04' if is_int else b'\xE7' + struct.pack('<H', 8000) + COLLATION)
        out += b_varchar(column[0])
    for row in rows:
        out.append(0xD1)
        for value, is_int in zip(row, ints):
            if is_int:
                out += b'\x00' if value is None else struct.pack('<Bi', 4, value)
            elif value is None:
                out += b'\xFF\xFF'
            else:
                text = str(value).encode('utf-16-le')
                out += struct.pack('<H', len(text)) + text
    return bytes(out)


class Reader:
    def __init__(self, data):
        self.data, self.pos = data, 0

    def take(self, size):
        self.pos += size
        return self.data[self.pos - size:self.pos]

    def number(self, fmt):
        return struct.unpack(fmt, self.take(struct.calcsize(fmt)))[0]

    def nvarchar(self):
        """An NVARCHAR value after its TYPE_INFO; a max length of 0xFFFF means PLP chunks."""
        max_length = self.number('<H')
        self.take(len(COLLATION))
        if max_length != 0xFFFF:
            length = self.number('<H')
            return None if length == 0xFFFF else self.take(length).decode('utf-16-le')
        if self.number('<Q') == 0xFFFFFFFFFFFFFFFF:
            return None
        chunks = b''
        length = self.number('<I')
        while length:
            chunks += self.take(length)
            length = self.number('<I')
        return chunks.decode('utf-16-le')


class Connection(socketserver.BaseRequestHandler):
    def handle(self):
        self.db = None
        try:
            while True:
                kind, data = self.receive()
                if kind == 0x12:
                    # VERSION at offset 11, ENCRYPTION at 17: not supported, so LOGIN7 comes in the clear.
                    self.send(bytes([0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 2]))
                elif kind == 0x10:
                    self.login(data)
                elif kind == 0x01:
                    self.run(skip_headers(data).decode('utf-16-le'), {}, False)
                elif kind == 0x03:
                    self.rpc(skip_headers(data))
                elif kind == 0x06:
                    self.send(done(DONE, 0x20))
        except EOFError:
            pass
        finally:
            if self.db:
                self.db.close()

    def read(self, size):
        data = b''
        while len(data) < size:
            part = self.request.recv(size - len(data))
            if not part:
                raise EOFError
            data += part
        return data

    def receive(self):
        data = b''
        while True:
            kind, status, length = struct.unpack('>BBH4x', self.read(8))
            data += self.read(length - 8)
            if status & 1:
                return kind, data

    def send(self, payload):
        size = PACKET_SIZE - 8
        for start in range(0, len(payload), size):
            part = payload[start:start + size]
            last = 1 if start + size >= len(payload) else 0
            self.request.sendall(struct.pack('>BBHHBB', 4, last, len(part) + 8, 0, start // size % 256 + 1, 0) + part)

    def login(self, data):
        offset, length = struct.unpack_from('<HH', data, 68)
        name = data[offset:offset + 2 * length].decode('utf-16-le') or 'master'
        self.db = sqlite3.connect(os.path.join(FOLDER, name + '.db'), isolation_level=None, check_same_thread=False)
        ack = token(0xAD, b'\x01' + bytes([0x74, 0, 0, 4]) + b_varchar('sqlserver_stub') + bytes([15, 0, 0x07, 0xD0]))
        size = b_varchar(str(PACKET_SIZE))
        self.send(envchange(1, b_varchar(name), b_varchar('master')) + envchange(7, b'\x05' + COLLATION, b'\x00')
                  + ack + envchange(4, size, size) + done(DONE, 0))

    def rpc(self, data):
        """sp_executesql: the statement, its declarations, then the values, each NVARCHAR."""
        reader = Reader(data)
        reader.take(6)  # 0xFFFF, proc id 10, option flags
        params = []
        while reader.pos < len(data):
            name = reader.take(2 * reader.number('<B')).decode('utf-16-le')
            reader.take(1)  # status
            if reader.number('<B') != 0xE7:
                self.send(error('Only NVARCHAR parameters are served.') + done(DONEPROC, DONE_ERROR))
                return
            params.append((name, reader.nvarchar()))
        self.run(params[0][1], {name.lstrip('@'): value for name, value in params[2:]}, True)

    def run(self, sql, params, rpc):
        try:
            cursor = self.db.execute(to_sqlite(sql), params)
            rows = cursor.fetchall()
            count = len(rows) if cursor.description else cursor.rowcount
            out = results(cursor.description, rows) if cursor.description else b''
            out += done(DONEINPROC if rpc else DONE, DONE_COUNT if count >= 0 else 0, max(count, 0))
        except sqlite3.Error as e:
            out = error(str(e)) + done(DONEINPROC if rpc else DONE, DONE_ERROR)
        if rpc:
            out += b'\x79' + struct.pack('<i', 0) + done(DONEPROC, 0)
        self.send(out)


def skip_headers(data):
    return data[struct.unpack_from('<I', data)[0]:]


class Server(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True


if __name__ == '__main__':
    port, FOLDER = int(sys.argv[1]), sys.argv[2]
    os.makedirs(FOLDER, exist_ok=True)
    with Server(('127.0.0.1', port), Connection) as server:
        print('SQL Server stand-in listening on 127.0.0.1,%d, data in %s' % (port, FOLDER), flush=True)
        server.serve_forever()
