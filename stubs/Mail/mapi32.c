/*
 * Stand-in of the system's mail service behind Simple MAPI (MAPI32.DLL, a host program that
 * can't be had here). MAPISendMail files each mail into an outbox folder instead of handing it to
 * a mail program: a folder per mail holding mail.txt (recipients, subject, text) and a copy of
 * each attachment. The outbox is $LOHN24_OUTBOX, or "outbox" beside this library (the program's
 * folder). The mail is not shown for editing, as a mail program would with MAPI_DIALOG.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <libgen.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2
#define MAPI_E_DISK_FULL 4
#define MAPI_E_ATTACHMENT_NOT_FOUND 11
#define MAPI_E_ATTACHMENT_OPEN_FAILURE 12

typedef struct {
    uint32_t ulReserved, ulRecipClass;
    char *lpszName, *lpszAddress;
    uint32_t ulEIDSize;
    void *lpEntryID;
} MapiRecipDesc;

typedef struct {
    uint32_t ulReserved, flFlags;
    int32_t nPosition;
    char *lpszPathName, *lpszFileName;
    void *lpFileType;
} MapiFileDesc;

typedef struct {
    uint32_t ulReserved;
    char *lpszSubject, *lpszNoteText, *lpszMessageType, *lpszDateReceived, *lpszConversationID;
    uint32_t flFlags;
    MapiRecipDesc *lpOriginator;
    uint32_t nRecipCount;
    MapiRecipDesc *lpRecips;
    uint32_t nFileCount;
    MapiFileDesc *lpFiles;
} MapiMessage;

static void outbox(char *path, size_t size)
{
    const char *configured = getenv("LOHN24_OUTBOX");
    if (configured && *configured) {
        snprintf(path, size, "%s", configured);
        return;
    }
    Dl_info info;
    char self[4096] = ".";
    if (dladdr((void *)outbox, &info) && info.dli_fname)
        snprintf(self, sizeof self, "%s", info.dli_fname);
    snprintf(path, size, "%s/outbox", dirname(self));
}

static const char *file_name(const MapiFileDesc *file)
{
    if (file->lpszFileName && *file->lpszFileName)
        return file->lpszFileName;
    const char *slash = strrchr(file->lpszPathName, '/');
    const char *back = strrchr(file->lpszPathName, '\\');
    if (back > slash)
        slash = back;
    return slash ? slash + 1 : file->lpszPathName;
}

/* the program names files the Windows way; here the separator is '/' */
static char *unix_path(const char *path)
{
    char *copy = strdup(path);
    for (char *c = copy; *c; c++)
        if (*c == '\\')
            *c = '/';
    return copy;
}

static int copy(const char *from, const char *to)
{
    char *path = unix_path(from);
    FILE *in = fopen(path, "rb");
    free(path);
    if (!in)
        return MAPI_E_ATTACHMENT_OPEN_FAILURE;
    FILE *out = fopen(to, "wb");
    if (!out) {
        fclose(in);
        return MAPI_E_DISK_FULL;
    }
    char buffer[65536];
    size_t n;
    int rc = SUCCESS_SUCCESS;
    while ((n = fread(buffer, 1, sizeof buffer, in)) > 0)
        if (fwrite(buffer, 1, n, out) != n)
            rc = MAPI_E_DISK_FULL;
    fclose(in);
    if (fclose(out) != 0)
        rc = MAPI_E_DISK_FULL;
    return rc;
}

uint32_t MAPISendMail(void *session, void *hwnd, MapiMessage *message, uint32_t flags, uint32_t reserved)
{
    (void)session; (void)hwnd; (void)flags; (void)reserved;
    if (!message)
        return MAPI_E_FAILURE;
    for (uint32_t i = 0; i < message->nFileCount; i++) {
        struct stat st;
        if (!message->lpFiles[i].lpszPathName)
            return MAPI_E_ATTACHMENT_NOT_FOUND;
        char *path = unix_path(message->lpFiles[i].lpszPathName);
        int missing = stat(path, &st) != 0;
        free(path);
        if (missing)
            return MAPI_E_ATTACHMENT_NOT_FOUND;
    }

    char box[4096], dir[4200], path[4400];
    outbox(box, sizeof box);
    mkdir(box, 0777);
    time_t now = time(NULL);
    char stamp[32];
    strftime(stamp, sizeof stamp, "%Y%m%d-%H%M%S", localtime(&now));
    for (int n = 1;; n++) {
        snprintf(dir, sizeof dir, "%s/%s-%d", box, stamp, n);
        if (mkdir(dir, 0777) == 0)
            break;
        if (errno != EEXIST)
            return MAPI_E_DISK_FULL;
    }

    snprintf(path, sizeof path, "%s/mail.txt", dir);
    FILE *mail = fopen(path, "w");
    if (!mail)
        return MAPI_E_DISK_FULL;
    fprintf(mail, "To:");
    for (uint32_t i = 0; i < message->nRecipCount; i++) {
        const MapiRecipDesc *r = &message->lpRecips[i];
        const char *address = r->lpszAddress ? r->lpszAddress : "";
        if (strncmp(address, "SMTP:", 5) == 0)
            address += 5;
        fprintf(mail, "%s %s", i ? "," : "", *address ? address : (r->lpszName ? r->lpszName : ""));
    }
    fprintf(mail, "\nSubject: %s\n", message->lpszSubject ? message->lpszSubject : "");
    for (uint32_t i = 0; i < message->nFileCount; i++)
        fprintf(mail, "Attachment: %s\n", file_name(&message->lpFiles[i]));
    fprintf(mail, "\n%s\n", message->lpszNoteText ? message->lpszNoteText : "");
    if (fclose(mail) != 0)
        return MAPI_E_DISK_FULL;

    for (uint32_t i = 0; i < message->nFileCount; i++) {
        snprintf(path, sizeof path, "%s/%s", dir, file_name(&message->lpFiles[i]));
        int rc = copy(message->lpFiles[i].lpszPathName, path);
        if (rc != SUCCESS_SUCCESS)
            return rc;
    }
    return SUCCESS_SUCCESS;
}
