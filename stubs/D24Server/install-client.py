#!/usr/bin/env python3
"""A client installation for tries and tests, part of the D24 server's stand-in: sets up, beside
lohn24.exe, the folder <MandantID>/ of the sample client as an earlier activation leaves it, so
that lohn24.exe starts at the login dialog. No licence code is made or used: the state is written
directly.
  - lohn24.db3 copied from empty.db3 (and AttendanceTimeLog.db3, as the program copies it);
  - the first delivery (storage clients/<account>/<mandant>/initial/) unpacked in place as
    ExtractAndMoveLohnData leaves it: the .db3 files decrypted into the folder, Archiv/<year>/ files
    (still encrypted) into Archiv\\<year>\\, Auswertungen/<year>/<MM>/ into
    Archiv\\Auswertungen\\<year>\\~<MM>\\, Bilder/ into Archiv\\Bilder\\ (ArchivPath is taken as
    <MandantID>\\Archiv\\);
  - in lohn24.db3 the Codes row (SetIdsAndCode), the users SYS (password: the MD5 text of
    D24_FILIALEN.SYSPasswort) and "0" with their rights as EnterLicenceDialog saves them, the news
    entries of the archive documents (InserNewNewsFiles), the payments (UpdatePayments), the
    payroll office's contact data for the hotline page (Hotline, HOTLINE below: an activation's
    part) and, as the client's earlier use leaves them, the changes it has sent that a waiting
    delivery reports done (D24_Changes rows that the first delivery does not hold) with their
    absences, so that receiving marks them received and new changes get the IDs after them;
  - HBCI/contacts.txt, the house banks' online-banking contacts as the admin program of the
    banking library leaves them (stubs/BELDALIO).
Usage: python3 install-client.py [lohn24.exe folder (002_LanravanLohn24/bin/Debug/net48)]
                                 [storage (stubs/D24Server/storage)] [--replace]
"""
import datetime, glob, hashlib, io, os, shutil, sqlite3, subprocess, sys, tempfile, zipfile

HERE = os.path.dirname(os.path.abspath(__file__))
ARCHIV = 'Archiv'
KEY = hashlib.sha256('Lanravan.Lohn24.Util file key'.encode('utf-8')).digest()
# UserRights columns: flags are BIT (SetAllRights: 1), lists TEXT (SetAllRights: '-1' = RIGHT_ALL).
RIGHTS = [('CreateUser', 1), ('Attendance', '-1'), ('Illness', '-1'), ('Vacation', '-1'), ('VacationPlanned', '-1'),
          ('CustomAbsence', '-1'), ('EnterHours', '-1'), ('EditPerson', '-1'), ('EditSallary', '-1'), ('ShortNote', 1),
          ('WorkingHours', 1), ('CompanyData', 1), ('Archiv', '-1'), ('SendData', 1), ('ReceiveData', 1), ('Pay', 1),
          ('ViewBirthdays', 1), ('ViewAge', 1), ('NewEmployee', 1), ('News', 1), ('Log', 1), ('BookingVoucher', 1),
          ('QuickAttendance', '-1')]
# The rights a new User has (its constructor: own entries only, birthdays shown; RIGHT_SELF = -2), which "0" gets.
NEW_USER = {'Attendance': '-2', 'QuickAttendance': '-2', 'VacationPlanned': '-2', 'ViewBirthdays': 1}
# The sample payroll office, which runs the hotline: Hotline's columns Name1 ... AccountOwner; the
# hotline code (LANRAVANCustomerNumber) is left for the hotline page.
HOTLINE = ('Lohnbüro Lohmann', 'Lohn- und Gehaltsabrechnung', 'Weender Straße', '25', 'Göttingen', '37073',
           '0551 987650', 'lohnbuero@lohmann.example', 'Sparkasse Göttingen', 'DE66260500010000654321', 'NOLADE21GOE',
           'Lohnbüro Lohmann')


def decrypt(data):
    if data[:8] != b'L24CRYPT':
        return data
    return subprocess.run(['openssl', 'enc', '-d', '-aes-256-cbc', '-K', KEY.hex(), '-iv', data[9:25].hex()],
                          input=data[25:], capture_output=True, check=True).stdout


def md5_text(text):
    return '-'.join('%02X' % b for b in hashlib.md5(text.encode('utf-8')).digest())


def write(path, data):
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, 'wb') as f:
        f.write(data)


def waiting_done_changes(client, year, known):
    """The D24_Changes rows of year, done and not deleted, that the deliveries waiting in lohn/
    report and whose IDs are not in known."""
    rows = []
    for path in sorted(glob.glob(os.path.join(client, 'lohn', '*'))):
        with open(path, 'rb') as f:
            data = f.read()
        with zipfile.ZipFile(io.BytesIO(data[int(data[:5]):])) as z:
            if 'lohn%d.db3' % year not in z.namelist():
                continue
            with tempfile.TemporaryDirectory() as work:
                write(os.path.join(work, 'lohn.db3'), decrypt(z.read('lohn%d.db3' % year)))
                lohn = sqlite3.connect(os.path.join(work, 'lohn.db3'))
                rows += [r for r in lohn.execute('SELECT ID, Type, Employee, Value1, Value2, Value3, Value4, Value5, CreationDate '
                                                 'FROM D24_Changes WHERE DoneDate IS NOT NULL AND DeleteDate IS NULL ORDER BY ID')
                         if r[0] not in known]
                lohn.close()
    return rows


def main():
    args = [a for a in sys.argv[1:] if a != '--replace']
    exe_dir = os.path.abspath(args[0] if args else os.path.join(HERE, '..', '..', '002_LanravanLohn24', 'bin', 'Debug', 'net48'))
    storage = os.path.abspath(args[1] if len(args) > 1 else os.path.join(HERE, 'storage'))
    deliveries = sorted(glob.glob(os.path.join(storage, 'clients', '*', '*', 'initial', '*')))
    if not deliveries:
        sys.exit('no first delivery in %s: run python3 stubs/D24Server/sample/make-sample.py first' % storage)
    client = os.path.dirname(os.path.dirname(deliveries[0]))
    account, mandant = os.path.basename(os.path.dirname(client)), os.path.basename(client)
    with open(os.path.join(client, 'code.txt')) as f:
        code = f.read().strip()
    template = os.path.join(exe_dir, 'empty.db3')
    if not os.path.isfile(template):
        sys.exit('%s is missing: build the solution first (dotnet build Lohn24.slnx)' % template)
    target = os.path.join(exe_dir, mandant)
    if os.path.exists(target):
        if '--replace' not in sys.argv:
            sys.exit('%s exists already (add --replace to set it up anew)' % target)
        shutil.rmtree(target)
    archiv = os.path.join(target, ARCHIV)
    os.makedirs(archiv)
    shutil.copyfile(template, os.path.join(target, 'lohn24.db3'))
    if os.path.isfile(os.path.join(exe_dir, 'AttendanceTimeLog.db3')):
        shutil.copyfile(os.path.join(exe_dir, 'AttendanceTimeLog.db3'), os.path.join(target, 'AttendanceTimeLog.db3'))

    news, years = {}, set()
    for path in deliveries:
        with open(path, 'rb') as f:
            data = f.read()
        with zipfile.ZipFile(io.BytesIO(data[int(data[:5]):])) as z:
            for name in z.namelist():
                parts, content = name.split('/'), z.read(name)
                if name.endswith('.db3'):
                    write(os.path.join(target, name), decrypt(content))
                    if name.startswith('lohn') and name[4:8].isdigit():
                        years.add(int(name[4:8]))
                elif parts[0] == 'Archiv':
                    write(os.path.join(archiv, parts[1], parts[2]), content)
                    if len(parts[2]) in (16, 20) and parts[2][8] == '-' and parts[2][:8].isdigit():
                        news.setdefault(int(parts[1]), set()).add(int(parts[2][:8]))
                elif parts[0] == 'Auswertungen':
                    write(os.path.join(archiv, 'Auswertungen', parts[1], '~' + parts[2], parts[3]), content)
                elif parts[0] == 'Bilder':
                    write(os.path.join(archiv, 'Bilder', '/'.join(parts[1:])), content)
                else:
                    write(os.path.join(target, parts[-1]), content)

    db = sqlite3.connect(os.path.join(target, 'lohn24.db3'))
    db.execute('INSERT INTO Codes (OfficeID, MandantID, MandantCode) VALUES (?, ?, ?)', (account, mandant, code))
    db.execute("ATTACH DATABASE ? AS lohn", (os.path.join(target, 'lohn%d.db3' % max(years)),))
    row = db.execute('SELECT SYSPasswort FROM lohn.D24_Filialen WHERE Filial_ID = ?', (int(mandant),)).fetchone()
    for login, password, name, rights in (('SYS', md5_text(row[0] if row else ''), 'Systemadministrator', True),
                                          ('0', '', 'Ohne Passwort', False)):
        db.execute('INSERT INTO Users (Login, PW, Name, PersonID, LastMenuID, LastSubMenuID) VALUES (?, ?, ?, NULL, 0, 0)',
                   (login, password, name))
        db.execute('INSERT INTO UserRights (UserLogin, %s) VALUES (?%s)' % (', '.join(c for c, _ in RIGHTS), ', ?' * len(RIGHTS)),
                   [login] + [value if rights else NEW_USER.get(c, 0 if value == 1 else '') for c, value in RIGHTS])
    db.execute('INSERT INTO Hotline (Name1, Name2, Street, StreetNumber, City, Postcode, Phone, Mail, Bank, IBAN, BIC, AccountOwner) '
               'VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)', HOTLINE)
    # the online-banking contacts of the client's house banks, as its admin program sets them up (stubs/BELDALIO)
    write(os.path.join(target, 'HBCI', 'contacts.txt'), ''.join(
        '%s;%s;%s\n' % r for r in db.execute('SELECT Name, BIC, IBAN FROM lohn.Hausbanken')).encode('utf-8'))
    db.commit()
    db.execute('DETACH DATABASE lohn')
    now = datetime.datetime.now().strftime('%Y-%m-%dT%H:%M:%S')
    for year in sorted(years):
        db.execute("ATTACH DATABASE ? AS lohn", (os.path.join(target, 'lohn%d.db3' % year),))
        for doc_id in sorted(news.get(year, ())):
            db.execute('INSERT OR IGNORE INTO NewsFiles (year, id, done) SELECT ?, ID, 0 FROM lohn.Archivdokumente '
                       'WHERE ID = ? AND Priorit_t IN (1, 2, 3)', (year, doc_id))
        db.execute('INSERT INTO Payments (Year, Month, Amount, PaymentType, BankAccountNumber, BankCode, BankName, BankReceiver, '
                   'BankTransferReason, MaturityDate, ReceiverID, ReceiverTypeValue, Country, Name1, Name2, City, ZipCode, Street, '
                   'CheckNumber, Number, PayedAt, DTAKey, BankIBAN, BankBIC) '
                   'SELECT ?, Monat, Betrag / 100.0, Zahlungsart, Konto, BLZ, Bank, Empf_nger, Verwendung, F_llig, Empf_nger_ID, '
                   'Empf_nger_Typ, LK, Name1, Name2, Ort, PLZ, Stra_e, Schecknummer, Nummer, CASE WHEN Bezahlt THEN ? END, '
                   'DTA_Schl_ssel, IBAN, BIC FROM lohn.Zahlungen', (year, now))
        known = {r[0] for r in db.execute('SELECT ID FROM lohn.D24_Changes')}
        for row in waiting_done_changes(client, year, known):
            created = datetime.datetime.strptime(row[8], '%Y-%m-%dT%H:%M:%S')
            sent = (created + datetime.timedelta(minutes=20)).strftime('%Y-%m-%dT%H:%M:%S')
            db.execute('INSERT INTO Changes (ID, Type, YearValue, MonthValue, DocumentsCount, Creator, CreatorLogin, CreationDate, '
                       'Sender, SenderLogin, SendDate, Employee, Value1, Value2, Value3, Value4, Value5) '
                       "VALUES (?, ?, ?, ?, 0, 'Systemadministrator', 'SYS', ?, 'Systemadministrator', 'SYS', ?, ?, ?, ?, ?, ?, ?)",
                       (row[0], row[1], year, created.month, row[8], sent) + tuple(row[2:8]))
            if row[1] in (2, 3):
                # the vacation (Type 2) or illness (3) as the attendance list saved it (AbsenceType 1 or 0)
                db.execute('INSERT INTO Absence (EmployeeID, Type, StartDay, StartYear, StartDayPart, EndDay, EndYear, EndDayPart, '
                           "Memo, Title, Color, Value, FromLohn) VALUES (?, ?, ?, ?, ?, ?, ?, ?, '', '', '', ?, 0)",
                           (row[2], 1 if row[1] == 2 else 0, row[3], int(row[3][:4]), row[4], row[5], int(row[5][:4]), row[6],
                            row[7] if row[1] == 2 else None))
        db.commit()
        db.execute('DETACH DATABASE lohn')
    db.close()
    print('client %s/%s installed in %s (users SYS and "0")' % (account, mandant, target))


if __name__ == '__main__':
    main()
