#!/usr/bin/env python3
"""Sample data of the D24 server's stand-in: builds, from the SQL files beside this script, the
databases of one small client of the payroll office (lohnYYYY.db3 for the current year,
mandanten.db3, konstanten.db3), makes its small PDF and PNG documents, and packs two deliveries
into the stand-in's storage:
  clients/40711/815/initial/lohn_001.l24  the first delivery (months up to last month), the one
                                          an activation brings; install-client.py unpacks it
  clients/40711/815/lohn/lohn_001.l24     the next delivery (this month, new documents), waiting
                                          for the client's receive job
  clients/40711/815/docs/                 a note with two documents, waiting
A delivery is a 5-digit header length, the '||'-separated header text and a zip holding the
.db3 files encrypted (SHARED-DECISIONS.md format, with openssl), Archiv/<year>/<number>-NNN.pdf.dat
(encrypted), Auswertungen/<year>/<MM>/ and Bilder/<salary number>.png.
Usage: python3 make-sample.py [storage folder (stubs/D24Server/storage)]
"""
import datetime, hashlib, io, os, shutil, sqlite3, struct, subprocess, sys, tempfile, zipfile, zlib

ACCOUNT, MANDANT, CODE = '40711', '815', '27182'
HERE = os.path.dirname(os.path.abspath(__file__))
KEY = hashlib.sha256('Lanravan.Lohn24.Util file key'.encode('utf-8')).digest()


def encrypt(plain):
    iv = os.urandom(16)
    cipher = subprocess.run(['openssl', 'enc', '-aes-256-cbc', '-K', KEY.hex(), '-iv', iv.hex()],
                            input=plain, capture_output=True, check=True).stdout
    return b'L24CRYPT' + bytes([1]) + iv + cipher


def pdf(lines):
    """A one-page PDF showing the lines in Helvetica."""
    text = 'BT /F1 14 Tf 60 780 Td 18 TL ' + ' '.join(
        '(%s) Tj T*' % l.replace('\\', '\\\\').replace('(', '\\(').replace(')', '\\)') for l in lines) + ' ET'
    stream = text.encode('cp1252')
    objects = [b'<< /Type /Catalog /Pages 2 0 R >>', b'<< /Type /Pages /Kids [3 0 R] /Count 1 >>',
               b'<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R '
               b'/Resources << /Font << /F1 5 0 R >> >> >>',
               b'<< /Length %d >>\nstream\n' % len(stream) + stream + b'\nendstream',
               b'<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>']
    out, offsets = io.BytesIO(), []
    out.write(b'%PDF-1.4\n')
    for i, body in enumerate(objects, 1):
        offsets.append(out.tell())
        out.write(b'%d 0 obj\n' % i + body + b'\nendobj\n')
    xref = out.tell()
    out.write(b'xref\n0 %d\n0000000000 65535 f \n' % (len(objects) + 1))
    out.write(b''.join(b'%010d 00000 n \n' % o for o in offsets))
    out.write(b'trailer\n<< /Size %d /Root 1 0 R >>\nstartxref\n%d\n%%%%EOF\n' % (len(objects) + 1, xref))
    return out.getvalue()


def png(rgb, size=48):
    """A square PNG in one colour with a lighter diagonal band."""
    rows = b''
    for y in range(size):
        rows += b'\0' + b''.join(bytes(min(255, c + (90 if abs(x - y) < 6 else 0)) for c in rgb) for x in range(size))
    chunk = lambda kind, data: struct.pack('>I', len(data)) + kind + data + struct.pack('>I', zlib.crc32(kind + data))
    return (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', size, size, 8, 2, 0, 0, 0))
            + chunk(b'IDAT', zlib.compress(rows)) + chunk(b'IEND', b''))


def build_db(path, sql_files, year, last_month):
    """Runs the SQL files with {Y}, {YY}, {LASTMONTH} and months(n); copies the Monat = 0
    template rows into each month 1..last_month."""
    db = sqlite3.connect(path)
    db.execute('CREATE TEMP TABLE months(n INTEGER)')
    db.executemany('INSERT INTO months VALUES (?)', [(n,) for n in range(1, last_month + 1)])
    for name in sql_files:
        with open(os.path.join(HERE, name), encoding='utf-8') as f:
            sql = f.read()
        db.executescript(sql.replace('{YY}', str(year)[2:]).replace('{Y}', str(year)).replace('{LASTMONTH}', str(last_month)))
    tables = [r[0] for r in db.execute("SELECT name FROM sqlite_master WHERE type = 'table'")]
    for table in tables:
        columns = [r[1] for r in db.execute('PRAGMA table_info(%s)' % table)]
        if 'Monat' not in columns:
            continue
        select = ', '.join('?' if c == 'Monat' else c for c in columns)
        for n in range(1, last_month + 1):
            db.execute('INSERT INTO %s SELECT %s FROM %s WHERE Monat = 0' % (table, select, table), (n,))
        db.execute('DELETE FROM %s WHERE Monat = 0' % table)
    db.commit()
    db.close()


def delivery(folder, year, last_month, archive_ids, pictures):
    """The delivery bytes: header and zip of the databases in folder, the archive documents not
    in archive_ids (which then holds them all), the month's evaluation and the pictures."""
    zipped = io.BytesIO()
    with zipfile.ZipFile(zipped, 'w', zipfile.ZIP_DEFLATED) as z:
        for name in sorted(os.listdir(folder)):
            with open(os.path.join(folder, name), 'rb') as f:
                z.writestr(name, encrypt(f.read()))
        db = sqlite3.connect(os.path.join(folder, 'lohn%d.db3' % year))
        for doc_id, month_year, title, filename in db.execute(
                'SELECT ID, aus_MonatJahr, Bezeichnung, Filename FROM Archivdokumente ORDER BY ID'):
            if doc_id in archive_ids:
                continue
            archive_ids.add(doc_id)
            content = pdf(['Bäckerei Morgenrot GmbH', title, 'Monat %s/%d' % (month_year[:2], year), 'Archiv-Nr. %s' % filename])
            z.writestr('Archiv/%d/%s-001.pdf.dat' % (year, filename), encrypt(content))
        rows = db.execute('SELECT KST, SUM(Betrag) FROM KSTLohndatenaufteilung WHERE Monat = ? GROUP BY KST', (last_month,))
        z.writestr('Auswertungen/%d/%02d/Kostenstellen.pdf' % (year, last_month),
                   pdf(['Kostenstellenauswertung %02d/%d' % (last_month, year)]
                       + ['Kostenstelle %s: %.2f EUR' % (kst, cents / 100) for kst, cents in rows]))
        db.close()
        for number, rgb in pictures:
            z.writestr('Bilder/%s.png' % number, png(rgb))
    header = 'ACCOUNT:%s||MANDANT:%s||YEAR:%d||MONTH:%d||CREATED:%s' % (
        ACCOUNT, MANDANT, year, last_month, datetime.datetime.now().strftime('%Y%m%d%H%M%S'))
    return ('%05d' % (len(header) + 5) + header).encode('ascii') + zipped.getvalue()


def main():
    storage = os.path.abspath(sys.argv[1] if len(sys.argv) > 1 else os.path.join(HERE, '..', 'storage'))
    client = os.path.join(storage, 'clients', ACCOUNT, MANDANT)
    shutil.rmtree(client, ignore_errors=True)
    for sub in ('initial', 'lohn', 'docs'):
        os.makedirs(os.path.join(client, sub))
    with open(os.path.join(client, 'code.txt'), 'w') as f:
        f.write(CODE + '\n')

    today = datetime.date.today()
    first_month, next_month = max(1, today.month - 1), today.month
    archive_ids = set()
    with tempfile.TemporaryDirectory() as work:
        for sub, last_month, lohn_files, pictures, target in (
                ('first', first_month, ['lohn.sql'], [('101', (200, 120, 60)), ('102', (60, 120, 200)), ('103', (90, 170, 90))],
                 'initial'),
                ('next', next_month, ['lohn.sql', 'lohn-next.sql'], [], 'lohn')):
            folder = os.path.join(work, sub)
            os.makedirs(folder)
            build_db(os.path.join(folder, 'lohn%d.db3' % today.year), lohn_files, today.year, last_month)
            build_db(os.path.join(folder, 'mandanten.db3'), ['mandanten.sql'], today.year, last_month)
            build_db(os.path.join(folder, 'konstanten.db3'), ['konstanten.sql'], today.year, last_month)
            with open(os.path.join(client, target, 'lohn_001.l24'), 'wb') as f:
                f.write(delivery(folder, today.year, last_month, archive_ids, pictures))

    docs = os.path.join(client, 'docs')
    with open(os.path.join(docs, 'Bescheinigung_0.info'), 'w', encoding='utf-8') as f:
        f.write('{"username": "Frau Lohmann", "note": "Bitte die Arbeitsunfähigkeitsbescheinigung von Herrn Keller ablegen."}')
    with open(os.path.join(docs, 'Bescheinigung_1.pdf'), 'wb') as f:
        f.write(pdf(['Arbeitsunfähigkeitsbescheinigung', 'Jonas Keller, Personalnummer 102']))
    with open(os.path.join(docs, 'Bescheinigung_2.png'), 'wb') as f:
        f.write(png((220, 220, 180)))
    print('sample client %s/%s written to %s' % (ACCOUNT, MANDANT, client))


if __name__ == '__main__':
    main()
