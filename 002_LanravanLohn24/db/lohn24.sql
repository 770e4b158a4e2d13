-- The local client database: the template empty.db3. The program copies it to
-- <client folder>/lohn24.db3 when that file is missing (AdoNetSQLiteDB's constructor) and opens
-- it as OpenConnection("lohn24"). The build turns this file into empty.db3 (db/make_db.py).
--
-- The schema is the newest one (DBVersion = DatabaseBridge.DBVersion), so ReorganizeDB leaves a
-- fresh copy alone; it also serves ReorganizeDB as the target of a rebuild (version < 44).
-- Types follow how the code reads a column (System.Data.SQLite checks the stored type):
--   INTEGER  GetInt32/GetInt32Null, also compared with quoted numbers (ID = '12')
--   BIT/BOOLEAN  reader.GetBoolean or GetBoolNull; stored as 1/0
--   DATETIME GetDateTime; written as 'yyyy-MM-ddTHH:mm:ss' text
--   NUMERIC  GetDecimal; written as quoted invariant text ('1.5')
--   TEXT     strings, codes with leading zeros, comma lists ('1,2', '-1')
-- UserRights keeps BIT for flags and TEXT for lists: ReorganizeDB tells them apart by that type.

CREATE TABLE DBVersion (Version INTEGER);
INSERT INTO DBVersion (Version) VALUES (70);

-- One row, written by SetIdsAndCode; none until the licence code is entered.
CREATE TABLE Codes (OfficeID TEXT, MandantID TEXT, MandantCode TEXT);

-- The mandant's and each user's settings, one row per property (Load/SaveMandantOptions,
-- Load/SaveUserOptions).
CREATE TABLE Options (Name TEXT PRIMARY KEY, ValueString TEXT, ValueInt INTEGER, ValueBool BIT,
    ValueDateTime DATETIME);
CREATE TABLE UserOptions (UserLogin TEXT, Name TEXT, ValueString TEXT, ValueInt INTEGER,
    ValueBool BIT, ValueDateTime DATETIME, PRIMARY KEY (UserLogin, Name));

-- Accounts; EnterLicenceDialog adds SYS and "0" when there are none.
CREATE TABLE Users (Login TEXT PRIMARY KEY, PW TEXT, Name TEXT, PersonID INTEGER,
    LastMenuID INTEGER, LastSubMenuID INTEGER);
CREATE TABLE UserRights (UserLogin TEXT PRIMARY KEY, CreateUser BIT, Attendance TEXT,
    Illness TEXT, Vacation TEXT, VacationPlanned TEXT, CustomAbsence TEXT, EnterHours TEXT,
    EditPerson TEXT, EditSallary TEXT, ShortNote BIT, WorkingHours BIT, CompanyData BIT,
    Archiv TEXT, SendData BIT, ReceiveData BIT, Pay BIT, ViewBirthdays BIT, ViewAge BIT,
    NewEmployee BIT, News BIT, Log BIT, BookingVoucher BIT, QuickAttendance TEXT);

-- Changes entered here for the payroll office. Value1..Value30 hold each change type's own
-- fields (text, dates, decimals, flags) in the order of SaveChangeAsNew / GetChanges.
CREATE TABLE Changes (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Type INTEGER, YearValue INTEGER, MonthValue INTEGER, DocumentsCount INTEGER,
    Creator TEXT, CreatorLogin TEXT, CreatorPersonID INTEGER, CreationDate DATETIME,
    SinceDate DATETIME,
    Sender TEXT, SenderLogin TEXT, SenderPersonID INTEGER, SendDate DATETIME,
    LohnUser TEXT, DoneDate DATETIME,
    Receiver TEXT, ReceiverLogin TEXT, ReceiverPersonID INTEGER, ReceivedDate DATETIME,
    Deleter TEXT, DeleterLogin TEXT, DeleterPersonID INTEGER, DeleteDate DATETIME,
    Employee INTEGER, Message TEXT,
    Value1 TEXT, Value2 TEXT, Value3 TEXT, Value4 TEXT, Value5 TEXT, Value6 TEXT, Value7 TEXT,
    Value8 TEXT, Value9 TEXT, Value10 TEXT, Value11 TEXT, Value12 TEXT, Value13 TEXT,
    Value14 TEXT, Value15 TEXT, Value16 TEXT, Value17 TEXT, Value18 TEXT, Value19 TEXT,
    Value20 TEXT, Value21 TEXT, Value22 TEXT, Value23 TEXT, Value24 TEXT, Value25 TEXT,
    Value26 TEXT, Value27 TEXT, Value28 TEXT, Value29 TEXT, Value30 TEXT,
    JSON TEXT);
-- Cost centre / cost unit split of a payment change.
CREATE TABLE PaymentChangeKSKT (ChangeID INTEGER, KS_ID INTEGER, KT_ID INTEGER, Amount NUMERIC);

-- Working hours and vacation days per weekday; ID -1 holds the defaults. WorkingHours is the
-- form ReorganizeDB's version 61 step creates.
CREATE TABLE WorkingHours ( ID INTEGER NOT NULL,Weekday         INTEGER NOT NULL, StartValue TEXT,EndValue        TEXT,StartPauseValue TEXT,EndPauseValue   TEXT,DayOff BIT,PRIMARY KEY(ID, Weekday, StartValue));
CREATE TABLE VacationPlan (ID INTEGER, Weekday INTEGER, Days NUMERIC);

-- Attendance and absences per employee.
CREATE TABLE Attendance (ID INTEGER, DayValue DATETIME, YearValue INTEGER, HourValue INTEGER,
    StartValue INTEGER, EndValue INTEGER);
CREATE TABLE Absence (EmployeeID INTEGER, Type INTEGER, StartDay DATETIME, StartYear INTEGER,
    StartDayPart NUMERIC, EndDay DATETIME, EndYear INTEGER, EndDayPart NUMERIC, Memo TEXT,
    Title TEXT, Color TEXT, Value NUMERIC, FirstDayAtWorkIllness BIT, AbsenceState TEXT,
    FromLohn BOOLEAN);
CREATE TABLE AbsenceDocument (FileName TEXT, EmployeeID INTEGER, Type INTEGER,
    StartDay DATETIME, StartDayPart NUMERIC);
-- An absence's documents go with it: the code saves an employee's absences by deleting them and
-- inserting them again with their documents, whose rows share the absence's key (StartDay: its date).
CREATE TRIGGER AbsenceDocumentsWithAbsence AFTER DELETE ON Absence
BEGIN
    DELETE FROM AbsenceDocument WHERE EmployeeID = OLD.EmployeeID AND Type = OLD.Type
        AND date(StartDay) = date(OLD.StartDay) AND StartDayPart = OLD.StartDayPart;
END;
CREATE TABLE AttendanceTime (ID INTEGER PRIMARY KEY, Employee_ID INTEGER,
    DayAttendance DATETIME, FromTime DATETIME, ToTime DATETIME, Hours NUMERIC,
    FromTimePause DATETIME, ToTimePause DATETIME, LunchHour NUMERIC,
    Transfered BIT NOT NULL DEFAULT 0, Message TEXT, Printed BIT NOT NULL DEFAULT 0,
    Activity TEXT, PCName TEXT, QuickEntry BIT, DayEnded BIT);
-- As AlterCreateTable creates it.
CREATE TABLE AttendanceBasicTime (ID INTEGER, EmployeeID INTEGER,  Day TEXT,  StartTime1 TEXT, EndTime1 INTEGER,  StartTime2 INTEGER,  EndTime2 INTEGER,  PRIMARY KEY(ID));
CREATE TABLE DayAbsenceInfo (ID INTEGER PRIMARY KEY, Info TEXT, EmployeeID INTEGER,
    DayAbs DATETIME, FromTime DATETIME, ToTime DATETIME);
-- PayedHoursCreated: "key|$&hours&$|..." entries.
CREATE TABLE EmployeeSettings (ID INTEGER, DayOff BOOLEAN, PayedInHours BOOLEAN,
    HomeOffice BOOLEAN, PayedHoursCreated TEXT);

-- Freelancers kept only here (not in the payroll data).
CREATE TABLE FreeEmployee (ID INTEGER PRIMARY KEY, Lohnnummer TEXT, FirstName TEXT,
    LastName TEXT, Nationality TEXT, Title TEXT, Sex TEXT, AddressStreet TEXT,
    AddressStreetNumber TEXT, AddressSupplement TEXT, AddressCity TEXT, AddressZipCode TEXT,
    AddressState TEXT, AddressCountry TEXT, Phone1 TEXT, Mobile TEXT, EMail TEXT,
    OnlyEmerg BOOLEAN, BusinessPhone1 TEXT, BusinessPhone2 TEXT, BusinessMobile TEXT,
    BusinessEMail TEXT, Department TEXT, AdsFrom DATETIME);

-- Archive documents of a payroll year shown as news, and whether they were dealt with.
CREATE TABLE NewsFiles (year INTEGER, id INTEGER, done BIT NOT NULL DEFAULT 0,
    nodirectsend BOOLEAN, PRIMARY KEY (year, id));

-- Payments imported from the payroll year's Zahlungen (UpdatePayments) and paid here.
CREATE TABLE Payments (ID INTEGER PRIMARY KEY, Year INTEGER, Month INTEGER, Amount NUMERIC,
    PaymentType INTEGER, BankAccountNumber TEXT, BankCode TEXT, BankName TEXT,
    BankReceiver TEXT, BankTransferReason TEXT, MaturityDate DATETIME, ReceiverID INTEGER,
    ReceiverTypeValue INTEGER, Country TEXT, Name1 TEXT, Name2 TEXT, City TEXT, ZipCode TEXT,
    Street TEXT, CheckNumber TEXT, Number TEXT, PayedAt DATETIME, DTAKey INTEGER,
    BankIBAN TEXT, BankBIC TEXT, PayedFromLogin TEXT, PayedFromPersonID INTEGER,
    LastChange DATETIME);
CREATE TABLE CheckNumbers (BankNumber TEXT, AccountNumber TEXT, CheckNumber INTEGER);

-- When and by which process a kind of data (DbWatchType) was last changed.
CREATE TABLE LastChangeMade (Type TEXT, ProcessName TEXT, Time DATETIME);

-- Wage entries typed in for a month before they are sent as changes.
CREATE TABLE BulkEditEntry (ID INTEGER PRIMARY KEY, MonthValue INTEGER, YearValue INTEGER,
    Creator TEXT, CreatorLogin TEXT, CreatorPersonID INTEGER, CreationDate DATETIME,
    TransferUser TEXT, TransferLogin TEXT, TransferPersonID INTEGER, TransferDate DATETIME,
    TransferChangeID INTEGER, Employee INTEGER, Date DATETIME, WageType INTEGER,
    Description TEXT, Count NUMERIC, Unit TEXT, AmountPerUnit NUMERIC,
    AdditionPercentage NUMERIC, KS INTEGER, KT INTEGER, Message TEXT, DocumentCount INTEGER,
    FromImport BOOLEAN);

-- The payroll office's contact data (SaveHotlineInfo replaces the row).
CREATE TABLE Hotline (Name1 TEXT, Name2 TEXT, Street TEXT, StreetNumber TEXT, City TEXT,
    Postcode TEXT, Phone TEXT, Mail TEXT, Bank TEXT, IBAN TEXT, BIC TEXT, AccountOwner TEXT,
    LANRAVANCustomerNumber TEXT);
