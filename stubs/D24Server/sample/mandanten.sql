-- Sample data of the D24 server's stand-in: mandanten.db3 of the sample client, its company data
-- (exactly one row) and the months whose contribution statements are printed.
-- make-sample.py runs it with {Y}, {LASTMONTH} and the table months(n) as for lohn.sql.
CREATE TABLE Firmenangaben(Nummer INTEGER, Name1 TEXT, Name2 TEXT, Stra_e TEXT, Hausnummer TEXT, LK TEXT, PLZ TEXT, Ort TEXT,
  Plz_Postfach TEXT, Postfach TEXT, Telefon TEXT, Fax TEXT, Bundesland TEXT, Kurzname TEXT, Betriebsnummer TEXT,
  Zahlstellennr TEXT, EMail TEXT);
INSERT INTO Firmenangaben VALUES (1, 'Bäckerei Morgenrot GmbH', 'Filiale Markt', 'Marktstraße', '12', 'D', '37073', 'Göttingen',
  '37010', '1234', '0551 123456', '0551 123457', 'Niedersachsen', 'Morgenrot', '12345678', '', 'info@morgenrot.example');

CREATE TABLE Abweichende_Betriebsnummern(Mandant INTEGER, Betriebsnummer TEXT, Name1 TEXT, Name2 TEXT, Stra_e TEXT,
  Hausnummer TEXT, Plz TEXT, Ort TEXT, Bundesland TEXT, LK TEXT, Plz_Postfach TEXT, Postfach TEXT);
INSERT INTO Abweichende_Betriebsnummern VALUES (1, '87654321', 'Bäckerei Morgenrot GmbH', 'Verkaufsstelle Bahnhof', 'Bahnhofsplatz',
  '1', '37073', 'Göttingen', 'Niedersachsen', 'D', '', '');

CREATE TABLE erledigungen(Nummer INTEGER, Jahr INTEGER, Monat INTEGER, Job TEXT);
INSERT INTO erledigungen SELECT 1, {Y}, n, 'KK-Beitragsnachweis gedruckt' FROM months;
