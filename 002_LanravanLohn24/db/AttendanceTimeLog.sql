-- The attendance log: the template AttendanceTimeLog.db3. The program copies it into the client
-- folder when missing (AdoNetSQLiteDB's constructor) and opens it as
-- OpenConnection("AttendanceTimeLog"); SaveAttendanceTimeLog writes a row for each logged
-- change of an attendance time (added, changed, pause changed, deleted). The build turns this
-- file into AttendanceTimeLog.db3 (db/make_db.py).
CREATE TABLE LogAttendanceTime (AttendID INTEGER, EmplID INTEGER, LogType TEXT,
    LogTime DATETIME);
