-- Sample data of the D24 server's stand-in: lohnYYYY.db3 of one small client (Bäckerei Morgenrot,
-- account 40711, mandant 815), the payroll office's yearly database as lohn24.exe reads it.
-- make-sample.py runs this file with {Y} = the current year, {YY} = its last two digits,
-- {LASTMONTH} = the last month done, and a table months(n) holding 1..{LASTMONTH}.
-- Rows with Monat = 0 are templates: the script copies them into every month 1..{LASTMONTH}
-- and then removes them.

CREATE TABLE Angaben_zur_Person(ID INTEGER, Monat INTEGER, ID_vorher INTEGER, Anzahl_Kinder INTEGER, Email TEXT,
  Familienstand TEXT, Geburtsdatum DATETIME, Geburtsland TEXT, Geburtsname TEXT, Geburtsort TEXT, Geschlecht TEXT,
  Lohnnummer TEXT, Name TEXT, Nationalit_t TEXT, Sprache TEXT, Titel TEXT, Vorname TEXT, weitere_Nationalit_t TEXT,
  Wohnsitz_Bundesland TEXT, Wohnsitz_Hausnummer TEXT, Wohnsitz_LK TEXT, Wohnsitz_Ort TEXT, Wohnsitz_PLZ TEXT,
  Wohnsitz_Stra_e TEXT, Wohnsitz_Telefon TEXT, Wohnsitz_Zusatz TEXT, Wohnsitz2_Art INTEGER, Wohnsitz2_Hausnummer TEXT,
  Wohnsitz2_LK TEXT, Wohnsitz2_Ort TEXT, Wohnsitz2_PLZ TEXT, Wohnsitz2_Stra_e TEXT, Wohnsitz2_Telefon TEXT,
  Wohnsitz2_Zusatz TEXT, Wohnsitz_Telefon2 TEXT, Wohnsitz_Handy TEXT, EmergencyContact TEXT, ContactUse INTEGER,
  Office_TelExtern TEXT, Office_TelIntern TEXT, Office_Handy TEXT, Office_Email TEXT, Lohndirekt BIT, Lohndirekt_Passwort TEXT);
INSERT INTO Angaben_zur_Person VALUES
 (1, 0, -1, 0, 'anna.berger@example.org', 'ledig', '1985-04-12T00:00:00', 'Deutschland', 'Berger', 'Kassel', 'W',
  '101', 'Berger', 'deutsch', 'deutsch', '', 'Anna', '', 'Niedersachsen', '7', 'D', 'Göttingen', '37081',
  'Lindenweg', '0551 201010', '', NULL, '', '', '', '', '', '', '', '', '0170 2010101', 'Peter Berger, 0551 201011', 0,
  '0551 123456-11', '11', '', 'a.berger@morgenrot.example', 1, ''),
 (2, 0, -1, 2, '', 'verheiratet', '1979-09-30T00:00:00', 'Deutschland', 'Keller', 'Göttingen', 'M',
  '102', 'Keller', 'deutsch', 'deutsch', '', 'Jonas', '', 'Niedersachsen', '23a', 'D', 'Rosdorf', '37124',
  'Am Anger', '0551 302020', '', 1, '4', 'D', 'Hann. Münden', '34346', 'Fährweg', '', '', '', '0171 3020202',
  '', 0, '', '', '', '', 0, ''),
 (3, 0, -1, 0, 'mia.sommer@example.org', 'ledig', '2002-01-20T00:00:00', 'Deutschland', 'Sommer', 'Northeim', 'W',
  '103', 'Sommer', 'deutsch', 'deutsch', '', 'Mia', '', 'Niedersachsen', '3', 'D', 'Göttingen', '37073',
  'Weender Straße', '', 'bei Krause', NULL, '', '', '', '', '', '', '', '', '0152 4030303', '', 0, '', '', '', '', 0, '');

CREATE TABLE Betriebsrelevante_Daten(ID INTEGER, Monat INTEGER, Eintritt DATETIME, Austritt DATETIME, Abteilung TEXT,
  Berufbezeichnung TEXT, Abweichende_Betriebsnr TEXT);
INSERT INTO Betriebsrelevante_Daten VALUES
 (1, 0, '2019-03-01T00:00:00', NULL, 'Verwaltung', 'Buchhalterin', ''),
 (2, 0, '2015-08-01T00:00:00', NULL, 'Backstube', 'Bäcker', ''),
 (3, 0, '2024-10-01T00:00:00', NULL, 'Verkauf', 'Verkaufshilfe', '87654321');

CREATE TABLE Sozialversicherungsrelevante_Daten(ID INTEGER, Monat INTEGER, Personal_Art_Status INTEGER, Krankenkasse TEXT,
  Zusch_sse_Freiw_KV NUMERIC, Zusch_sse_Freiw_PV NUMERIC, KV_Beitrag_privat NUMERIC, PV_Beitrag_privat NUMERIC,
  Personengruppe TEXT, KinderPflV TEXT);
INSERT INTO Sozialversicherungsrelevante_Daten VALUES
 (1, 0, 101, 'AOK Niedersachsen', NULL, NULL, NULL, NULL, '101', '0'),
 (2, 0, 102, 'Techniker Krankenkasse', NULL, NULL, NULL, NULL, '101', '2'),
 (3, 0, 109, 'Minijob-Zentrale', NULL, NULL, NULL, NULL, '109', '0');

CREATE TABLE Zustand(ID INTEGER, Monat INTEGER, von DATETIME, Zustand TEXT, Geloescht INTEGER);
INSERT INTO Zustand VALUES
 (1, 1, '2019-03-01T00:00:00', 'Beschäftigt', 0),
 (2, 1, '2015-08-01T00:00:00', 'Beschäftigt', 0),
 (2, 1, '{Y}-01-12T00:00:00', 'Krank', 0),
 (2, 1, '{Y}-01-17T00:00:00', 'Beschäftigt', 0),
 (3, 1, '2024-10-01T00:00:00', 'Beschäftigt', 0);

CREATE TABLE Lohnsteuerdaten(ID INTEGER, Monat INTEGER, Steuerklasse TEXT, Kinderfreibetrag NUMERIC, Freibetrag_mon NUMERIC,
  Freibetrag_jahr NUMERIC, Konfession TEXT, Konfession_Ehegatte TEXT, Faktor_Klasse_IV NUMERIC);
INSERT INTO Lohnsteuerdaten VALUES
 (1, 0, '1', 0, 0, 0, 'ev', '', NULL),
 (2, 0, '3', 2, 0, 0, 'rk', 'ev', NULL),
 (3, 0, '1', 0, 0, 0, '', '', NULL);

-- Working times per weekday in seconds.
CREATE TABLE Arbeitszeitkonto(ID INTEGER, Monat INTEGER, Urlaub_gew_hrt NUMERIC, Urlaub_Tarif NUMERIC, Vorjahr NUMERIC,
  Sonntag INTEGER, Montag INTEGER, Dienstag INTEGER, Mittwoch INTEGER, Donnerstag INTEGER, Freitag INTEGER, Samstag INTEGER,
  MindLohn_KeinePruefung BIT);
INSERT INTO Arbeitszeitkonto VALUES
 (1, 0, 30, 30, 2, 0, 28800, 28800, 28800, 28800, 28800, 0, 0),
 (2, 0, 28, 28, 0, 0, 28800, 28800, 28800, 28800, 28800, 14400, 0),
 (3, 0, 12, 12, 0, 0, 0, 0, 14400, 0, 0, 21600, 0);

CREATE TABLE Monatswerte(ID INTEGER, Monat INTEGER, Urlaub_Jahr NUMERIC, Urlaub_Periode NUMERIC, Urlaub_Zuschreibung NUMERIC);
INSERT INTO Monatswerte VALUES (1, 0, 30, 2.5, 0), (2, 0, 28, 2.33, 0), (3, 0, 12, 1, 0);

CREATE TABLE Kostenstellenaufteilung(ID INTEGER, Anteil NUMERIC, KST INTEGER, KT INTEGER);
INSERT INTO Kostenstellenaufteilung VALUES (1, 60, 100, 10), (1, 40, 200, 10), (2, 100, 300, 20), (3, 100, 200, 10);

CREATE TABLE Erledigungen(ID INTEGER, Monat INTEGER, Erledigt TEXT, Job TEXT);
INSERT INTO Erledigungen SELECT p.ID, n, '1', 'Lohnabrechnung für ' || printf('%02d/{Y}', n)
  FROM (SELECT 1 AS ID UNION SELECT 2 UNION SELECT 3) p CROSS JOIN months;

-- Amounts in cents. The salary lines of each month; the recurring ones point at
-- Lohnjournal_Wiederkehrend.
CREATE TABLE Lohnjournal(ID INTEGER, Personal_ID INTEGER, Monat INTEGER, DM_pro_Einheit INTEGER, Menge NUMERIC,
  Zu_Ab_Prozent NUMERIC, Hinweis TEXT, Lohnart_Nummer INTEGER, Lohnart_Bezeichnung TEXT, Einheit TEXT, Wiederkehrend_id INTEGER);
INSERT INTO Lohnjournal SELECT n * 100 + 1, 1, n, 385000, 1, 0, '', 2000, 'Gehalt', 'EUR', 1 FROM months;
INSERT INTO Lohnjournal SELECT n * 100 + 2, 2, n, 1850, 168, 0, '', 2010, 'Stundenlohn', 'Std.', 2 FROM months;
INSERT INTO Lohnjournal SELECT n * 100 + 12, 2, n, 1850, 6, 25, 'Mehrarbeit Weihnachtsgebäck', 2100, 'Überstunden 25 %', 'Std.', NULL
  FROM months WHERE n IN (11, 12);
INSERT INTO Lohnjournal SELECT n * 100 + 3, 3, n, 1390, 40, 0, '', 2010, 'Stundenlohn', 'Std.', 3 FROM months;
INSERT INTO Lohnjournal SELECT n * 100 + 4, 1, n, 5000, 1, 0, '', 9001, 'Fahrtkostenzuschuss', 'EUR', 4 FROM months;

CREATE TABLE Lohnjournal_Wiederkehrend(ID INTEGER, Personal_ID INTEGER, Zeitpunkt INTEGER, Lohnart_Nummer INTEGER);
INSERT INTO Lohnjournal_Wiederkehrend VALUES (1, 1, 1, 2000), (2, 2, 1, 2010), (3, 3, 1, 2010), (4, 1, 1, 9001);

CREATE TABLE KSTLohndatenaufteilung(Lohnart_ID INTEGER, Monat INTEGER, Personal_ID INTEGER, KST TEXT, KT TEXT, Betrag NUMERIC);
INSERT INTO KSTLohndatenaufteilung SELECT n * 100 + 1, n, 1, '100', '10', 231000 FROM months;
INSERT INTO KSTLohndatenaufteilung SELECT n * 100 + 1, n, 1, '200', '10', 154000 FROM months;

CREATE TABLE Auszahlungsdaten(ID INTEGER, Monat INTEGER, AbwEmpf_ngerName TEXT, AbwEmpf_ngerOrt TEXT, Verwendungszweck1 TEXT,
  an_Bank TEXT, an_BLZ TEXT, an_Konto TEXT, Auszahlungsart INTEGER, IBAN TEXT, BIC TEXT);
INSERT INTO Auszahlungsdaten VALUES
 (1, 0, '', '', 'Gehalt', 'Commerzbank', '37040044', '0532013000', 4, 'DE89370400440532013000', 'COBADEFFXXX'),
 (2, 0, '', '', 'Lohn', 'Deutsche Kreditbank', '12030000', '0000202051', 4, 'DE02120300000000202051', 'BYLADEM1001'),
 (3, 0, '', '', 'Lohn', 'Deutsche Bank', '50010517', '0648489890', 4, 'DE12500105170648489890', 'INGDDEFFXXX');

CREATE TABLE Sonstige_Daten(ID INTEGER, Monat INTEGER, Abrechnungstext TEXT, Text_wiederkehrend BIT);
INSERT INTO Sonstige_Daten VALUES (1, 0, '', 0), (2, 0, 'Schichtplan siehe Aushang', 1), (3, 0, '', 0);

CREATE TABLE Lohnjournal_Vorlage(ID INTEGER, Personal_ID INTEGER, Lohnart_Nummer INTEGER, Lohnart_Bezeichnung TEXT,
  Menge NUMERIC, DM_pro_Einheit NUMERIC, Einheit TEXT, Zu_Ab_Prozent NUMERIC, Zusammenfassen BIT);
INSERT INTO Lohnjournal_Vorlage VALUES
 (1, 2, 2100, 'Überstunden 25 %', 0, 1850, 'Std.', 25, 1),
 (2, 3, 2010, 'Stundenlohn', 0, 1390, 'Std.', 0, 1);

CREATE TABLE eigene_Lohnarten(Nummer INTEGER, Beschreibung TEXT, Funktion TEXT, Art TEXT, Basis INTEGER);
INSERT INTO eigene_Lohnarten VALUES (9001, 'Fahrtkostenzuschuss', 'Zuschuss zum Monatsticket', 'EUR', 0);

CREATE TABLE Hausbanken(Ort TEXT, Name TEXT, BLZ TEXT, Kontonummer TEXT, PLZ TEXT, Stra_e TEXT, IBAN TEXT, BIC TEXT);
INSERT INTO Hausbanken VALUES ('Göttingen', 'Sparkasse Göttingen', '26050001', '0000123456', '37073', 'Weender Straße 23',
  'DE44260500010000123456', 'NOLADE21GOE');

-- The client's branch row: its SYS password is the first password of the user SYS.
CREATE TABLE D24_FILIALEN(Filial_ID INTEGER, NAME TEXT, Mail TEXT, SYSPasswort TEXT);
INSERT INTO D24_FILIALEN VALUES (815, 'Bäckerei Morgenrot', 'lohn@morgenrot.example', 'Morgenrot-815');

CREATE TABLE INI(IniKey TEXT, IniValue TEXT);
INSERT INTO INI VALUES ('mandant.d24lastexportlohndirekt', '{Y}-01-31|18:00:00'), ('mandant.d24direktversandmandant', '0');

-- Changes the client sent and the payroll office has done (2 = vacation, 3 = illness).
CREATE TABLE D24_Changes(ID INTEGER, Type INTEGER, YearValue INTEGER, Employee INTEGER, Value1 DATETIME, Value2 NUMERIC,
  Value3 DATETIME, Value4 NUMERIC, Value5 NUMERIC, DeleteDate DATETIME, DoneDate DATETIME, CreationDate DATETIME,
  LohnUser TEXT, FilialID INTEGER);
INSERT INTO D24_Changes VALUES
 (1, 2, {Y}, 1, '{Y}-01-05T00:00:00', 0, '{Y}-01-09T00:00:00', 1, 5, NULL, '{Y}-01-31T10:00:00', '{Y}-01-02T09:15:00', 'Frau Lohmann', 815),
 (2, 3, {Y}, 2, '{Y}-01-12T00:00:00', 0, '{Y}-01-16T00:00:00', 1, NULL, NULL, '{Y}-01-31T10:05:00', '{Y}-01-12T07:40:00', 'Frau Lohmann', 815);

CREATE TABLE Kostenstellen(KST_Nummer INTEGER, Bezeichnung TEXT);
INSERT INTO Kostenstellen VALUES (100, 'Verwaltung'), (200, 'Verkauf'), (300, 'Backstube');
CREATE TABLE Kostentr_ger(KT_Nummer INTEGER, Bezeichnung TEXT);
INSERT INTO Kostentr_ger VALUES (10, 'Filiale Markt'), (20, 'Lieferdienst');
CREATE TABLE Verwendete_KKs(KK_ID INTEGER);
INSERT INTO Verwendete_KKs VALUES (1), (2), (3);
CREATE TABLE Feiertage(Datum DATETIME, Bezeichnung TEXT, Anrechnung NUMERIC);
INSERT INTO Feiertage VALUES ('{Y}-12-24T00:00:00', 'Heiligabend', 0.5), ('{Y}-12-31T00:00:00', 'Silvester', 0.5);

-- The archive: groups ("2.*" rows are the template of every employee, "4.*" of every health
-- insurance) and documents. A document's files are Archiv/<year>/<Filename>-NNN.<ext>.dat in the
-- delivery zip.
CREATE TABLE Archivgruppen(ID TEXT, Parent TEXT, Bezeichnung TEXT, DokErlaubt BIT, Fix BIT, Schleppen INTEGER);
INSERT INTO Archivgruppen VALUES
 ('1', NULL, 'Firma', 0, 1, 0),
 ('1.1', '1', 'Lohnjournale', 1, 1, 0),
 ('1.2', '1', 'Beitragsnachweise', 1, 1, 0),
 ('2', NULL, 'Mitarbeiter', 0, 1, 0),
 ('2.*.1', '2.*', 'Personalunterlagen', 1, 1, 1),
 ('2.*.2', '2.*', 'Lohnunterlagen', 0, 1, 0),
 ('2.*.2.1', '2.*.2', 'Lohnabrechnungen', 1, 1, 0),
 ('4', NULL, 'Krankenkassen', 0, 1, 0),
 ('4.*.1', '4.*', 'Beitragsbescheide', 1, 1, 0);

-- Priorit_t: 0 none, 1 optional, 2 view, 3 print; Dokumenttyp 1 = payslip.
CREATE TABLE Archivdokumente(ID INTEGER, aus_MonatJahr TEXT, Bearbeiter TEXT, Bezeichnung TEXT, Datum DATETIME, Filename TEXT,
  Notiz TEXT, Parent TEXT, schleppen INTEGER, Sort_ID NUMERIC, Priorit_t INTEGER, Dokumenttyp INTEGER, letzte__nderung DATETIME);
INSERT INTO Archivdokumente VALUES
 (90, '01{YY}', 'Frau Lohmann', 'Arbeitsvertrag Mia Sommer', '{Y}-01-02T00:00:00', '00000090', 'Kopie', '2.103.1', 1, 90, 0, 0, '{Y}-01-02T00:00:00'),
 (92, '01{YY}', 'Frau Lohmann', 'Buchungsbeleg 01/{Y}', '{Y}-01-31T00:00:00', '00000092', '', '1.2', 0, 92, 2, 0, '{Y}-01-31T00:00:00');
INSERT INTO Archivdokumente SELECT n * 100 + p.ID, printf('%02d{YY}', n), 'Frau Lohmann',
  'Lohnabrechnung ' || printf('%02d/{Y}', n) || ' ' || p.Name, printf('{Y}-%02d-28T00:00:00', n), printf('%08d', n * 100 + p.ID),
  '', '2.' || p.Lohnnummer || '.2.1', 0, n * 100 + p.ID, 3, 1, printf('{Y}-%02d-28T00:00:00', n)
  FROM (SELECT DISTINCT ID, Lohnnummer, Name FROM Angaben_zur_Person) p CROSS JOIN months;
INSERT INTO Archivdokumente SELECT n * 100 + 50, printf('%02d{YY}', n), 'Frau Lohmann', 'Lohnjournal ' || printf('%02d/{Y}', n),
  printf('{Y}-%02d-28T00:00:00', n), printf('%08d', n * 100 + 50), '', '1.1', 0, n * 100 + 50, 2, 0, printf('{Y}-%02d-28T00:00:00', n)
  FROM months;

-- Payments of each month in cents (Empf_nger_Typ 0 salaried, 1 worker, 2 assistant,
-- 3 health insurance, 4 tax office; Zahlungsart 4 = SEPA); the last month is still open.
CREATE TABLE Zahlungen(Ge_ndert_am DATETIME, Monat INTEGER, Betrag INTEGER, Zahlungsart INTEGER, Konto TEXT, BLZ TEXT, Bank TEXT,
  Empf_nger TEXT, Verwendung TEXT, F_llig DATETIME, Empf_nger_ID INTEGER, Empf_nger_Typ INTEGER, LK TEXT, Name1 TEXT, Name2 TEXT,
  Ort TEXT, PLZ TEXT, Stra_e TEXT, Schecknummer TEXT, Nummer TEXT, Bezahlt BIT, DTA_Schl_ssel INTEGER, IBAN TEXT, BIC TEXT);
INSERT INTO Zahlungen SELECT printf('{Y}-%02d-25T10:00:00', n), n, e.Betrag, 4, a.an_Konto, a.an_BLZ, a.an_Bank,
  p.Vorname || ' ' || p.Name, 'Lohn/Gehalt ' || printf('%02d/{Y}', n), printf('{Y}-%02d-28T00:00:00', n), p.ID, e.Typ, 'D',
  p.Vorname || ' ' || p.Name, '', p.Wohnsitz_Ort, p.Wohnsitz_PLZ, p.Wohnsitz_Stra_e || ' ' || p.Wohnsitz_Hausnummer, '',
  printf('L%02d-%d', n, p.ID), n < {LASTMONTH}, 53, a.IBAN, a.BIC
  FROM (SELECT 1 AS ID, 248312 AS Betrag, 0 AS Typ UNION SELECT 2, 231977, 1 UNION SELECT 3, 55600, 2) e
  JOIN (SELECT DISTINCT ID, Vorname, Name, Wohnsitz_Ort, Wohnsitz_PLZ, Wohnsitz_Stra_e, Wohnsitz_Hausnummer FROM Angaben_zur_Person) p ON p.ID = e.ID
  JOIN (SELECT DISTINCT ID, an_Konto, an_BLZ, an_Bank, IBAN, BIC FROM Auszahlungsdaten) a ON a.ID = e.ID
  CROSS JOIN months;
INSERT INTO Zahlungen SELECT printf('{Y}-%02d-25T10:00:00', n), n, k.Betrag, 4, '', '', k.Bank, k.Name, 'Beiträge ' || printf('%02d/{Y}', n),
  printf('{Y}-%02d-27T00:00:00', n), k.ID, k.Typ, 'D', k.Name, '', k.Ort, k.PLZ, '', '', printf('K%02d-%d', n, k.ID), n < {LASTMONTH}, 51, k.IBAN, k.BIC
  FROM (SELECT 1 AS ID, 3 AS Typ, 164820 AS Betrag, 'AOK Niedersachsen' AS Name, 'Hannover' AS Ort, '30159' AS PLZ, 'NORD/LB' AS Bank,
          'DE30250500000000001008' AS IBAN, 'NOLADE2HXXX' AS BIC
        UNION SELECT 2, 3, 153140, 'Techniker Krankenkasse', 'Hamburg', '22305', 'Commerzbank', 'DE17200400600526015800', 'COBADEFFXXX'
        UNION SELECT 3, 3, 17236, 'Minijob-Zentrale', 'Essen', '45115', 'Deutsche Bundesbank', 'DE61370000000038001000', 'MARKDEF1370'
        UNION SELECT 0, 4, 98455, 'Finanzamt Göttingen', 'Göttingen', '37073', 'Deutsche Bundesbank', 'DE63260000000026001500', 'MARKDEF1260') k
  CROSS JOIN months;
