/*
 * Stand-in of BELDALIO.dll, the online-banking (HBCI/FinTS) library the program calls through
 * HBCI/HBCIAPI.cs (outside code that can't be had). It talks to no bank: it keeps the bank
 * contacts and the SEPA files handed to it in the data folder Init names.
 *
 *   <folder>/contacts.txt   one contact a line: name;BIC;IBAN (the admin program's part: edit it)
 *   <folder>/transfers/     each transferred SEPA file, as <yyyyMMdd-HHmmss>-<name>.xml
 *   <folder>/transfers.log  one line a transfer: time, contact, BIC, IBAN, file
 *
 * Built with -z nodelete, so the folder Init stores stays while the caller frees and loads the
 * library again between calls. The exports use the C calling convention, which is the one
 * StdCall means on x86-64.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <time.h>
#include <sys/stat.h>

#define LINE 1024

static char g_path[LINE];

static void join(char *out, const char *name)
{
    snprintf(out, LINE, "%s/%s", g_path, name);
}

/* The caller writes Windows separators; this side reads them as folders. */
static void unix_path(char *out, const char *path)
{
    size_t i;
    snprintf(out, LINE, "%s", path ? path : ".");
    for (i = 0; out[i]; i++)
        if (out[i] == '\\')
            out[i] = '/';
}

static void set_path(const char *path)
{
    unix_path(g_path, path);
    mkdir(g_path, 0777);
}

static FILE *open_contacts(const char *mode)
{
    char file[LINE];
    join(file, "contacts.txt");
    return fopen(file, mode);
}

/* Splits a line "name;BIC;IBAN" in place; returns 0 for comments and short lines. */
static int split(char *line, char **name, char **bic, char **iban)
{
    char *end = line + strcspn(line, "\r\n");
    *end = 0;
    if (line[0] == '#' || !(*bic = strchr(line, ';')))
        return 0;
    *(*bic)++ = 0;
    if (!(*iban = strchr(*bic, ';')))
        return 0;
    *(*iban)++ = 0;
    *name = line;
    return **name != 0;
}

/* Counts the contacts for the account; a null bic or iban matches any. With name, only that one. */
static int count_contacts(const char *bic, const char *iban, const char *name)
{
    char line[LINE], *n, *b, *i;
    int count = 0;
    FILE *f = open_contacts("r");
    if (!f)
        return 0;
    while (fgets(line, sizeof line, f))
        if (split(line, &n, &b, &i)
            && (!bic || strcasecmp(b, bic) == 0) && (!iban || strcasecmp(i, iban) == 0)
            && (!name || strcmp(n, name) == 0))
            count++;
    fclose(f);
    return count;
}

int32_t Init(const char *path, const char *productCode)
{
    (void)productCode;
    set_path(path);
    return 0;
}

/* The admin program sets up contacts; here it makes the contacts file for editing. */
int32_t StartAdmin(const char *dataPath)
{
    FILE *f;
    set_path(dataPath);
    if ((f = open_contacts("r")))
    {
        fclose(f);
        return 0;
    }
    if (!(f = open_contacts("w")))
        return -1;
    fputs("# Bankkontakte: Name;BIC;IBAN\n", f);
    fclose(f);
    return 0;
}

int32_t HasContact(const char *blz, const char *account)
{
    return count_contacts(blz, account, NULL) > 0;
}

int32_t FindContactsCount(const char *blz, const char *account)
{
    return count_contacts(blz, account, NULL);
}

/*
 * The contact names separated by "\n". A null result only asks for the length needed
 * (terminator included), which *resLength returns either way.
 */
void ContactList(char *result, intptr_t *resLength)
{
    char line[LINE], *n, *b, *i, *list = calloc(1, 1);
    size_t length = 0;
    FILE *f = open_contacts("r");
    while (f && fgets(line, sizeof line, f))
        if (split(line, &n, &b, &i))
        {
            list = realloc(list, length + strlen(n) + 2);
            length += sprintf(list + length, "%s%s", length ? "\n" : "", n);
        }
    if (f)
        fclose(f);
    if (result && *resLength > 0)
        snprintf(result, (size_t)*resLength, "%s", list);
    *resLength = (intptr_t)(length ? length + 1 : 0);
    free(list);
}

/*
 * Takes the SEPA credit-transfer file at sepaPath for the account. Returns 0 when it was taken,
 * -1 for a file that can't be read or is no SEPA document, 2 without a contact for the account,
 * 3 without a PIN, 4 for a SEPA document that is no credit transfer (pain.001).
 */
int32_t TransferSEPA(const char *contact, const char *bankCode, const char *account, const char *pin, const char *sepaPath)
{
    char path[LINE], file[LINE], line[LINE], stamp[32], *data, *name;
    long size;
    time_t now = time(NULL);
    FILE *in, *out;

    unix_path(path, sepaPath);
    if (!sepaPath || !(in = fopen(path, "rb")))
        return -1;
    fseek(in, 0, SEEK_END);
    size = ftell(in);
    rewind(in);
    data = malloc((size_t)size + 1);
    data[fread(data, 1, (size_t)size, in)] = 0;
    fclose(in);

    if (!strstr(data, "<Document"))
    {
        free(data);
        return -1;
    }
    if (!strstr(data, "pain.001"))
    {
        free(data);
        return 4;
    }
    if (count_contacts(bankCode, account, contact) == 0)
    {
        free(data);
        return 2;
    }
    if (!pin || !*pin)
    {
        free(data);
        return 3;
    }

    strftime(stamp, sizeof stamp, "%Y%m%d-%H%M%S", localtime(&now));
    name = strrchr(path, '/');
    name = name ? name + 1 : path;
    join(line, "transfers");
    mkdir(line, 0777);
    snprintf(file, sizeof file, "%s/%s-%s", line, stamp, name);
    if (!(out = fopen(file, "wb")))
    {
        free(data);
        return -1;
    }
    fwrite(data, 1, (size_t)size, out);
    fclose(out);
    free(data);

    join(line, "transfers.log");
    if ((out = fopen(line, "a")))
    {
        fprintf(out, "%s;%s;%s;%s;%s\n", stamp, contact ? contact : "", bankCode ? bankCode : "",
                account ? account : "", file);
        fclose(out);
    }
    return 0;
}
