/*
 * Stand-in of the scanner library LANRAVANScan.dll (a device, not rebuilt). There is one "scanner":
 * it scans blank white pages in the size, resolution and image type asked for, into the files
 * <base>NN.png (NN counting from the start page) that the scan dialog reads back.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* ---- PNG writing: zlib stream with fixed Huffman codes, repeats coded as distance 1 ---- */

typedef struct { FILE *f; unsigned long crc; unsigned bits, nbits; unsigned long adler_a, adler_b; } Png;

static unsigned long crc_table[256];

static void crc_init(void)
{
    for (unsigned n = 0; n < 256; n++) {
        unsigned long c = n;
        for (int k = 0; k < 8; k++)
            c = c & 1 ? 0xedb88320UL ^ (c >> 1) : c >> 1;
        crc_table[n] = c;
    }
}

static void put(Png *p, unsigned char b)
{
    fputc(b, p->f);
    p->crc = crc_table[(p->crc ^ b) & 0xff] ^ (p->crc >> 8);
}

static void put32(Png *p, unsigned long v)
{
    put(p, v >> 24); put(p, v >> 16); put(p, v >> 8); put(p, v);
}

static void chunk_start(Png *p, unsigned long length, const char *type)
{
    put32(p, length);
    p->crc = 0xffffffffUL;
    for (int i = 0; i < 4; i++)
        put(p, type[i]);
}

static void chunk_end(Png *p)
{
    unsigned long crc = p->crc ^ 0xffffffffUL;
    put32(p, crc);
}

/* bits into the IDAT data, least significant bit first as deflate wants */
static void bits(Png *p, unsigned value, unsigned count)
{
    p->bits |= value << p->nbits;
    p->nbits += count;
    while (p->nbits >= 8) {
        put(p, p->bits & 0xff);
        p->bits >>= 8;
        p->nbits -= 8;
    }
}

/* a Huffman code, written most significant bit first */
static void code(Png *p, unsigned value, unsigned count)
{
    unsigned reversed = 0;
    for (unsigned i = 0; i < count; i++)
        reversed |= ((value >> i) & 1) << (count - 1 - i);
    bits(p, reversed, count);
}

static void literal(Png *p, unsigned v)
{
    if (v < 144) code(p, 0x30 + v, 8);
    else if (v < 256) code(p, 0x190 + v - 144, 9);
    else if (v < 280) code(p, v - 256, 7);
    else code(p, 0xc0 + v - 280, 8);
}

/* a copy of the byte before, length 3..258 */
static void repeat(Png *p, unsigned length)
{
    static const unsigned base[] = {3,4,5,6,7,8,9,10,11,13,15,17,19,23,27,31,35,43,51,59,67,83,99,115,131,163,195,227,258};
    static const unsigned extra[] = {0,0,0,0,0,0,0,0,1,1,1,1,2,2,2,2,3,3,3,3,4,4,4,4,5,5,5,5,0};
    int i = 28;
    while (base[i] > length)
        i--;
    literal(p, 257 + i);
    bits(p, length - base[i], extra[i]);
    code(p, 0, 5); /* distance 1 */
}

static void adler(Png *p, unsigned char b, unsigned long count)
{
    for (unsigned long i = 0; i < count; i++) {
        p->adler_a = (p->adler_a + b) % 65521;
        p->adler_b = (p->adler_b + p->adler_a) % 65521;
    }
}

/* One blank page: width x height pixels, type 0 = black/white, 1 = grey, 2 = colour. */
static int write_png(const char *file, unsigned long width, unsigned long height, int type, unsigned dpi)
{
    Png p = { fopen(file, "wb"), 0, 0, 0, 1, 0 };
    if (!p.f)
        return 0;
    unsigned long row = type == 0 ? (width + 7) / 8 : type == 1 ? width : width * 3;
    static const unsigned char signature[] = {137, 80, 78, 71, 13, 10, 26, 10};
    fwrite(signature, 1, 8, p.f);

    chunk_start(&p, 13, "IHDR");
    put32(&p, width); put32(&p, height);
    put(&p, type == 0 ? 1 : 8); put(&p, type == 2 ? 2 : 0);
    put(&p, 0); put(&p, 0); put(&p, 0);
    chunk_end(&p);

    unsigned long ppm = (unsigned long)(dpi / 0.0254 + 0.5);
    chunk_start(&p, 9, "pHYs");
    put32(&p, ppm); put32(&p, ppm); put(&p, 1);
    chunk_end(&p);

    /* the compressed data is written to a temporary file first, as the chunk needs its length */
    FILE *data = tmpfile();
    if (!data) {
        fclose(p.f);
        return 0;
    }
    FILE *png = p.f;
    p.f = data;
    put(&p, 0x78); put(&p, 0x01);
    bits(&p, 1, 1); bits(&p, 1, 2); /* the last block, fixed codes */
    for (unsigned long y = 0; y < height; y++) {
        literal(&p, 0);      /* filter: none */
        literal(&p, 0xff);   /* white */
        for (unsigned long left = row - 1; left > 0;) {
            unsigned long n = left > 258 ? 258 : left;
            if (n < 3) {
                for (unsigned long i = 0; i < n; i++)
                    literal(&p, 0xff);
            } else
                repeat(&p, (unsigned)n);
            left -= n;
        }
        adler(&p, 0, 1);
        adler(&p, 0xff, row);
    }
    literal(&p, 256);
    if (p.nbits)
        bits(&p, 0, 8 - p.nbits);
    put32(&p, (p.adler_b << 16) | p.adler_a);
    long length = ftell(data);
    rewind(data);

    p.f = png;
    chunk_start(&p, (unsigned long)length, "IDAT");
    for (int c; (c = fgetc(data)) != EOF;)
        put(&p, (unsigned char)c);
    chunk_end(&p);
    fclose(data);

    chunk_start(&p, 0, "IEND");
    chunk_end(&p);
    return fclose(p.f) == 0;
}

/* The pages asked for: "2" is two, "1+" a sheet with both sides, "1+,1" three. */
static int page_count(const char *pages)
{
    int count = 0;
    char *copy = strdup(pages ? pages : "");
    for (char *part = strtok(copy, ","); part; part = strtok(NULL, ",")) {
        int sides = strchr(part, '+') ? 2 : 1;
        count += atoi(part) * sides;
    }
    free(copy);
    return count;
}

int SelectScanSource(void)
{
    return 1;
}

/*
 * Scans into szFilename + NN.png. Width and height are in cm (inches with bUseInches); the page
 * count comes from szPages, and without one the feeder gives one page. Returns 1 when scanned.
 */
int ScanDocProperty(const char *szFilename, const char *szPages, int iStartPage, int iFeeder, int bDuplex,
                    int iColDepth, int bForceDuplex, int bUseDefault, int iRes, int bDisableAutoFeed, int iHideUI,
                    int bNoMessages, int bUseInches, int bUseMultipage, const char *szModell, float fWidth, float fHeight)
{
    (void)iFeeder; (void)bDuplex; (void)bForceDuplex; (void)bUseDefault; (void)bDisableAutoFeed;
    (void)iHideUI; (void)bNoMessages; (void)bUseMultipage; (void)szModell;
    if (!szFilename || iRes < 50 || iRes > 1200 || iColDepth < 0 || iColDepth > 2 || fWidth <= 0 || fHeight <= 0)
        return 0;
    crc_init();
    double inch = bUseInches ? 1.0 : 2.54;
    unsigned long width = (unsigned long)(fWidth / inch * iRes + 0.5);
    unsigned long height = (unsigned long)(fHeight / inch * iRes + 0.5);
    int pages = page_count(szPages);
    if (pages <= 0)
        pages = 1;
    char *file = malloc(strlen(szFilename) + 16);
    int ok = 1;
    for (int i = 0; i < pages && ok; i++) {
        sprintf(file, "%s%02d.png", szFilename, iStartPage + i);
        for (char *c = file; *c; c++)   /* the program names files the Windows way */
            if (*c == '\\')
                *c = '/';
        ok = write_png(file, width, height, iColDepth, (unsigned)iRes);
    }
    free(file);
    return ok;
}
