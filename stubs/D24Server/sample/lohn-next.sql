-- Sample data of the D24 server's stand-in: what the payroll office has added to lohnYYYY.db3
-- for the next delivery (besides the month {LASTMONTH}, which lohn.sql fills in): a change done
-- and a new document in the health insurance's folder.
INSERT INTO D24_Changes VALUES
 (3, 2, {Y}, 3, printf('{Y}-%02d-03T00:00:00', {LASTMONTH}), 0, printf('{Y}-%02d-04T00:00:00', {LASTMONTH}), 1, 2, NULL,
  printf('{Y}-%02d-20T16:30:00', {LASTMONTH}), printf('{Y}-%02d-01T08:05:00', {LASTMONTH}), 'Frau Lohmann', 815);
INSERT INTO Archivdokumente VALUES
 (91, printf('%02d{YY}', {LASTMONTH}), 'Frau Lohmann', 'Beitragsbescheid AOK Niedersachsen', printf('{Y}-%02d-15T00:00:00', {LASTMONTH}),
  '00000091', '', '4.29720865.1', 0, 91, 2, 0, printf('{Y}-%02d-15T00:00:00', {LASTMONTH}));
