#!/usr/bin/env python3
"""Builds an SQLite database file from a schema file: make_db.py <schema.sql> <out.db3>.

The build runs it to make empty.db3 and AttendanceTimeLog.db3 from the SQL files beside it.
"""
import os
import sqlite3
import sys

sql_path, out_path = sys.argv[1], sys.argv[2]
tmp_path = out_path + ".tmp"
if os.path.exists(tmp_path):
    os.remove(tmp_path)
with open(sql_path, encoding="utf-8") as f:
    script = f.read()
con = sqlite3.connect(tmp_path)
try:
    con.executescript(script)
    con.commit()
finally:
    con.close()
os.replace(tmp_path, out_path)
