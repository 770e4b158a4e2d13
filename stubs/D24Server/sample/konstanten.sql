-- Sample data of the D24 server's stand-in: konstanten.db3, the payroll office's constant tables
-- in the few rows the sample client needs.
CREATE TABLE Fehlzeitenindex(Hauptgruppe INTEGER, Untergruppe INTEGER, Beschreibung TEXT, Kurzbeschreibung TEXT);
INSERT INTO Fehlzeitenindex VALUES (10, 0, 'beschäftigt', 'Beschäftigt'), (11, 1, 'freigestellt', 'Freigestellt'),
  (20, 1, 'Krankheit mit Entgeltfortzahlung', 'Krank'), (21, 0, 'Mutterschutz', 'Mutterschutz'), (30, 0, 'ausgeschieden', 'Ausgeschieden');

CREATE TABLE Personalart(Status_1 TEXT, Status_2 TEXT, SV_Schl TEXT, Beschreibung TEXT, Status_Nr INTEGER UNIQUE);
INSERT INTO Personalart VALUES ('Angestellter', 'sozialversicherungspflichtig', '1111', 'Angestellte/r', 101),
  ('Arbeiter', 'sozialversicherungspflichtig', '1111', 'Arbeiter/in', 102),
  ('Aushilfe', 'geringfügig entlohnt', '6500', 'Minijob', 109);

CREATE TABLE Nationalit_ten(Staat TEXT, KFZ_Kennzeichen TEXT, Nationalit_t TEXT);
INSERT INTO Nationalit_ten VALUES ('Deutschland', 'D', 'deutsch'), ('Österreich', 'A', 'österreichisch'),
  ('Polen', 'PL', 'polnisch'), ('Türkei', 'TR', 'türkisch');
CREATE TABLE Bundesl_nder(Bundesland TEXT);
INSERT INTO Bundesl_nder VALUES ('Baden-Württemberg'), ('Bayern'), ('Berlin'), ('Brandenburg'), ('Bremen'), ('Hamburg'),
  ('Hessen'), ('Mecklenburg-Vorpommern'), ('Niedersachsen'), ('Nordrhein-Westfalen'), ('Rheinland-Pfalz'), ('Saarland'),
  ('Sachsen'), ('Sachsen-Anhalt'), ('Schleswig-Holstein'), ('Thüringen');
CREATE TABLE Konfessionen(Konfession TEXT);
INSERT INTO Konfessionen VALUES (''), ('ev'), ('rk'), ('ak');
CREATE TABLE Personengruppen(Schl_ssel TEXT, Beschreibung TEXT);
INSERT INTO Personengruppen VALUES ('101', 'sozialversicherungspflichtig Beschäftigte'), ('109', 'geringfügig entlohnte Beschäftigte');
CREATE TABLE KV_Vorlage(Name1 TEXT, Name2 TEXT, Name3 TEXT);
INSERT INTO KV_Vorlage VALUES ('AOK Niedersachsen', 'Die Gesundheitskasse', ''), ('Techniker Krankenkasse', '', '');

CREATE TABLE Krankenversicherungen(Nummer INTEGER, Art TEXT, Bank TEXT, Betriebsnummer TEXT, Bezeichnung TEXT, BLZ TEXT, D_VO TEXT,
  Fax TEXT, Ge_ndert_am DATETIME, Ge_ndert_von TEXT, Konto TEXT, LFZ_abw_Adr TEXT, LFZ_Name1 TEXT, LFZ_Name2 TEXT, LFZ_Ort TEXT,
  LFZ_Plz TEXT, LFZ_Stra_e TEXT, Name1 TEXT, Name2 TEXT, Ort TEXT, Plz TEXT, Stra_e TEXT, Telefon TEXT, Zentrale BIT);
INSERT INTO Krankenversicherungen VALUES
 (1, 'AOK', 'NORD/LB', '29720865', 'AOK Niedersachsen', '25050000', '', '0511 285-0', '2024-01-01T00:00:00', 'D24', '1008',
  '', '', '', '', '', '', 'AOK Niedersachsen', 'Die Gesundheitskasse', 'Hannover', '30159', 'Hildesheimer Straße 273', '0511 285-0', 1),
 (2, 'EK', 'Commerzbank', '15027365', 'Techniker Krankenkasse', '20040060', '', '040 6909-0', '2024-01-01T00:00:00', 'D24', '526015800',
  '', '', '', '', '', '', 'Techniker Krankenkasse', '', 'Hamburg', '22305', 'Bramfelder Straße 140', '040 6909-0', 1),
 (3, 'KBS', 'Deutsche Bundesbank', '98000006', 'Minijob-Zentrale', '37000000', '', '', '2024-01-01T00:00:00', 'D24', '38001000',
  '', '', '', '', '', '', 'Minijob-Zentrale', 'Knappschaft-Bahn-See', 'Essen', '45115', '', '0355 2902-70799', 1);

CREATE TABLE Lohnarten(Nummer INTEGER, Beschreibung TEXT, Funktion TEXT, Art TEXT, Eingabe_Prg INTEGER, MindestLohnRelevant BIT);
INSERT INTO Lohnarten VALUES (2000, 'Gehalt', 'laufender Bezug', 'DM', 1, 1), (2010, 'Stundenlohn', 'laufender Bezug', 'Std.', 2, 1),
  (2100, 'Überstunden 25 %', 'laufender Bezug mit Zuschlag', 'Std.', 2, 1), (3000, 'Urlaubsgeld', 'Einmalbezug', 'DM', 1, 0),
  (9001, 'Fahrtkostenzuschuss', 'steuerfreier Zuschuss', 'DM', 1, 0);
