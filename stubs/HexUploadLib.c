/* Stand-in for HexUploadLib.dll, the relay maker's native firmware upload library, which cannot be
 * had. It exports only what FieldPro calls (HexUploadLibNS/HexUploadLib.cs). Init keeps the port
 * and file-reader callbacks; SetHexFileMetaData reads the first line of a file; DoHexUpload logs in
 * (flush, ESC -> ACK), pulls the file's lines through gethexline, checks each Intel HEX record and
 * sends it as one TORLANOR frame, waiting for the ACK, while reporting progress and status text.
 *
 * .frw header (first line of a .frw file, then plain Intel HEX records), hex digits, fixed widths:
 *     FRW,DD,MM,mmm,MMDDYYYY,CCCC        e.g. FRW,01,01,250,03142021,0000
 *   DD devid (01 = WH radio, 02 = GE radio, 0B = PAD, 0E = PAD DSP), MM major version,
 *   mmm minor version (its top two digits are the minor shown, the last one a build digit),
 *   MMDDYYYY the date as hex digits (0x03142021 for 03/14/2021), CCCC customer code.
 *   Anything after the last field is ignored. The callers pass the line without a terminating NUL,
 *   so the parser reads only as far as the line keeps matching this layout (at most 27 bytes).
 *
 * Frame per record: SOH, cmd, len, data, sum, as TORLANORPort.PakTX sends it: cmd = 0x70 + record
 * type (0x70 data .. 0x75 start linear address), data = the record's bytes (count, address high,
 * address low, type, data, record checksum), len = their number (so at most 250 data bytes per
 * record), sum = low byte of cmd + len + data. The whole frame goes in one putn call (SOH
 * included, sendSOH = 0: over TCP a separate SOH write waits ~40 ms on Nagle's algorithm for every
 * record), then get(1000) must return ACK.
 *
 * Strings under Mono: the BSTR gethexline returns points at UTF-16 code units with their byte
 * count in the 4 bytes before; Mono allocates it with malloc and the caller owns it (mono_free_bstr
 * frees ptr - 4), so it is freed here the same way. Messages go out as BSTRs built the same way.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>

typedef void (*setbaud_fn)(int32_t baud);
typedef int16_t (*get_fn)(uint16_t timeout);
typedef void (*put_fn)(uint8_t c);
typedef void (*putn_fn)(const uint8_t *dat, uint16_t n, uint8_t sendSOH);
typedef void (*flush_fn)(void);
typedef void (*delay_fn)(uint16_t ms);
typedef uint16_t *(*gethexline_fn)(void);
typedef int16_t (*gethexlen_fn)(void);
typedef int16_t (*progress_fn)(uint16_t percent);
typedef int16_t (*message_fn)(uint16_t msgType, const uint16_t *msg);

/* Results of HexUploadLib_DoHexUpload; the wrapper itself returns 1 when the port is closed. */
enum { UP_OK = 0, UP_LOGIN_FAILED = 2, UP_BAD_RECORD = 3, UP_NO_ACK = 4, UP_CANCELED = 5 };

enum { FILETYPE_UNKNOWN = 0, FILETYPE_HEXFILE = 1, FILETYPE_FRWFILE = 3 };
enum { MSGTYPE_STATUS = 1 };
enum { SOH = 1, ACK = 6, ESC = 27, CMD_RECORD = 0x70 };
enum { MAX_DATA = 250, MAX_BYTES = MAX_DATA + 5, MAX_LINE = 1 + 2 * MAX_BYTES };

/* setbaud and delay are kept as Init hands them over; this protocol needs neither. */
static setbaud_fn cb_setbaud;
static get_fn cb_get;
static put_fn cb_put;
static putn_fn cb_putn;
static flush_fn cb_flush;
static delay_fn cb_delay;
static gethexline_fn cb_gethexline;
static gethexlen_fn cb_gethexlen;
static progress_fn cb_progress;
static message_fn cb_message;
static uint8_t language; /* kept; the only caller passes LANGUAGE_ENG and messages are English */

static int meta_devid, meta_ver_maj, meta_ver_min, meta_fwdate, meta_custcode;

uint8_t HexUploadLib_Init(setbaud_fn setbaud, get_fn get, put_fn put, putn_fn putn, flush_fn flush,
                          delay_fn delay, gethexline_fn gethexline, gethexlen_fn gethexlen, uint8_t lang)
{
    cb_setbaud = setbaud;
    cb_get = get;
    cb_put = put;
    cb_putn = putn;
    cb_flush = flush;
    cb_delay = delay;
    cb_gethexline = gethexline;
    cb_gethexlen = gethexlen;
    language = lang;
    return (get && put && putn && flush && gethexline) ? 0 : 1;
}

int16_t HexUploadLib_SetProgressCallback(progress_fn cb)
{
    cb_progress = cb;
    return 0;
}

int16_t HexUploadLib_SetMessageCallback(message_fn cb)
{
    cb_message = cb;
    return 0;
}

static int hexval(int c)
{
    if (c >= '0' && c <= '9') return c - '0';
    if (c >= 'A' && c <= 'F') return c - 'A' + 10;
    if (c >= 'a' && c <= 'f') return c - 'a' + 10;
    return -1;
}

/* Reads ndig hex digits and then, unless last, a comma; -1 as soon as a byte does not fit. */
static long long field(const uint8_t **p, int ndig, int last)
{
    long long v = 0;
    for (int i = 0; i < ndig; i++) {
        int d = hexval(*(*p)++);
        if (d < 0) return -1;
        v = v * 16 + d;
    }
    if (!last && *(*p)++ != ',') return -1;
    return v;
}

uint8_t HexUploadLib_SetHexFileMetaData(const uint8_t *firstline)
{
    const uint8_t *p = firstline;
    long long devid, maj, min, date, cust;

    meta_devid = meta_ver_maj = meta_ver_min = meta_fwdate = meta_custcode = 0;
    if (p == NULL) return FILETYPE_UNKNOWN;
    if (p[0] == ':') return FILETYPE_HEXFILE;
    if (p[0] != 'F' || p[1] != 'R' || p[2] != 'W' || p[3] != ',') return FILETYPE_UNKNOWN;
    p += 4;
    if ((devid = field(&p, 2, 0)) < 0 || (maj = field(&p, 2, 0)) < 0 || (min = field(&p, 3, 0)) < 0 ||
        (date = field(&p, 8, 0)) < 0 || (cust = field(&p, 4, 1)) < 0)
        return FILETYPE_UNKNOWN;
    meta_devid = (int)devid;
    meta_ver_maj = (int)maj;
    meta_ver_min = (int)min;
    meta_fwdate = (int)(uint32_t)date;
    meta_custcode = (int)cust;
    return FILETYPE_FRWFILE;
}

void HexUploadLib_GetHexFileMetaData(int *devid, int *ver_maj, int *ver_min, int *fwdate, int *custcode)
{
    *devid = meta_devid;
    *ver_maj = meta_ver_maj;
    *ver_min = meta_ver_min;
    *fwdate = meta_fwdate;
    *custcode = meta_custcode;
}

/* Sends text as a BSTR; returns the callback's answer (nonzero = cancel), 0 without a callback. */
static int message(const char *text)
{
    struct { uint32_t bytes; uint16_t text[128]; } b;
    size_t n = strlen(text);

    if (cb_message == NULL) return 0;
    if (n > 127) n = 127;
    for (size_t i = 0; i < n; i++) b.text[i] = (uint8_t)text[i];
    b.text[n] = 0;
    b.bytes = (uint32_t)(n * 2);
    return cb_message(MSGTYPE_STATUS, b.text);
}

static int fail(int code, const char *text, int line)
{
    char buf[96];
    snprintf(buf, sizeof buf, text, line);
    message(buf);
    return code;
}

/* Next line as ASCII into buf: 1 = line, 0 = end of file (NULL or empty), -1 = too long or not
 * ASCII. */
static int next_line(char *buf)
{
    uint16_t *s = cb_gethexline();
    uint32_t bytes;
    int r = 1;

    if (s == NULL) return 0;
    memcpy(&bytes, (uint8_t *)s - 4, 4);
    uint32_t n = bytes / 2, i;
    for (i = 0; i < n && s[i] != 0; i++) {
        if (i >= MAX_LINE || s[i] > 0x7F) { r = -1; break; }
        buf[i] = (char)s[i];
    }
    buf[i] = 0;
    free((uint8_t *)s - 4);
    return (r == 1 && i == 0) ? 0 : r;
}

/* Decodes a ':' record into rec; returns its byte count (count + 5) or -1 when it is bad. */
static int parse_record(const char *line, uint8_t *rec)
{
    size_t len = strlen(line), n = (len - 1) / 2;
    unsigned sum = 0;

    if (line[0] != ':' || len % 2 == 0 || n < 5 || n > MAX_BYTES) return -1;
    for (size_t i = 0; i < n; i++) {
        int hi = hexval(line[1 + 2 * i]), lo = hexval(line[2 + 2 * i]);
        if (hi < 0 || lo < 0) return -1;
        rec[i] = (uint8_t)(hi * 16 + lo);
        sum += rec[i];
    }
    if (rec[0] + 5u != n || (sum & 0xFF) != 0 || rec[3] > 5) return -1;
    return (int)n;
}

/* One frame as PakTX sends it (flush, SOH cmd len data sum), then waits for the ACK. */
static int send_record(const uint8_t *rec, int n)
{
    uint8_t frame[MAX_BYTES + 4];
    uint8_t sum = (uint8_t)(CMD_RECORD + rec[3] + n);

    frame[0] = SOH;
    frame[1] = (uint8_t)(CMD_RECORD + rec[3]);
    frame[2] = (uint8_t)n;
    for (int i = 0; i < n; i++) sum += frame[3 + i] = rec[i];
    frame[3 + n] = sum;
    cb_flush();
    cb_putn(frame, (uint16_t)(n + 4), 0);
    return cb_get(1000) == ACK;
}

uint8_t HexUploadLib_DoHexUpload(uint8_t target)
{
    char line[MAX_LINE + 1];
    uint8_t rec[MAX_BYTES];
    int total, lineno = 0, shown = -1, r, n;

    (void)target; /* one protocol for every target here */
    if (!cb_get || !cb_put || !cb_putn || !cb_flush || !cb_gethexline)
        return UP_LOGIN_FAILED;

    cb_flush();
    cb_put(ESC);
    if (cb_get(250) != ACK) return (uint8_t)fail(UP_LOGIN_FAILED, "Login failed: no answer", 0);

    total = cb_gethexlen ? cb_gethexlen() : 0;
    if (message("Uploading")) return (uint8_t)fail(UP_CANCELED, "Upload canceled", 0);

    for (;;) {
        int pct = total > 0 ? lineno * 100 / total : 0;
        if (pct > 99) pct = 99;
        if (pct != shown) {
            shown = pct;
            if (cb_progress && cb_progress((uint16_t)pct)) return (uint8_t)fail(UP_CANCELED, "Upload canceled", 0);
        }
        r = next_line(line);
        lineno++;
        if (r == 0) return (uint8_t)fail(UP_BAD_RECORD, "File ends without an end-of-file record (line %d)", lineno);
        if (r < 0) return (uint8_t)fail(UP_BAD_RECORD, "Bad record in line %d", lineno);
        if (lineno == 1 && line[0] != ':') continue; /* the .frw header */
        if ((n = parse_record(line, rec)) < 0) return (uint8_t)fail(UP_BAD_RECORD, "Bad record in line %d", lineno);
        if (!send_record(rec, n)) return (uint8_t)fail(UP_NO_ACK, "No acknowledge for line %d", lineno);
        if (rec[3] == 1) break; /* end-of-file record */
    }
    if (cb_progress) cb_progress(100); /* all is sent: a cancel here changes nothing */
    message("Upload complete");
    return UP_OK;
}
