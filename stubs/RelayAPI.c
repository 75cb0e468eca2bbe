/* Stand-in for RelayAPI.dll, the relay maker's native library that FieldPro reaches through
 * RelayAPINS/RelayAPI.cs. The real library holds the whole relay protocol; this one is a plain
 * simulated relay exporting only the functions FieldPro calls.
 *
 * How it works: the simulated relay has a memory of settings (PARM_* keys, 1..192) and values
 * (VAL_* keys, VALMASK + 0..232). The API keeps its own buffer of both: ReadRelay copies the
 * relay's settings and values into it, ReadMon/ReadMonStat the values only, GetValue/SetParm
 * read and edit it, ProgRelay writes its settings back. Every call that talks to the relay first
 * logs in through the port callbacks given to InitRelay (flush, put ESC, get must return ACK
 * within 250 ms); otherwise it returns ERR_COMM_FAIL and changes nothing. Measured values come
 * from per-phase phasors whose inputs are values in the relay memory: VAL_NV1..3 network volts
 * (0.1 V, at 0/-120/+120 deg), VAL_TV1..3 transformer volts (0.1 V) at VAL_A1..3 degrees from the
 * network, VAL_I1..3 currents (relay units) at VAL_IA1..3 degrees. Differential volts, powers,
 * sequence currents, waves, logs and FFT are computed from them. RELAYAPI_SIM may name a file of
 * "key=value" lines (decimal key, int value) laid over the model's defaults whenever a model is
 * loaded (InitRelay, SetSimRelay); the computed values above cannot be overridden.
 *
 * Current units (SetUnits): the relay stores currents as r = 0.1 mA secondary (5 A = 50000 =
 * 100 %). GetValue/SetParm for current keys (VAL_I1..3, VAL_SEQ_I0/I1/I2, PARM_ST, IC, IT, WC,
 * IOC_THRESH, CEIOC_ABSTHRESH, CEIOC_DIFFTHRESH, IC_FAST) give U_RELAY: r; U_PROTECTOR: primary
 * A * 100 = r * CT / 500; U_PERCENT: % * 1000 = r * 2 (CT = PARM_CTRATIO, primary A per 5 A).
 * Wave and log samples use U_PROTECTOR primary A * 10000 = r * CT / 5 (the callers divide by
 * 10000), the others as above. FFT magnitudes are fractions of the fundamental, so unitless.
 *
 * RestoreIt buffer (BIGBUFSIZE bytes): little-endian int32 words; word 0 = n, the number of
 * settings that follow; word p (1 <= p <= n) = setting PARM p in relay units.
 *
 * Progress callbacks get 0, 25, 50, 75, 100; a nonzero return cancels with ERR_READ_FAIL (rx,
 * reads) or ERR_CMD_FAIL (tx, writes), before anything changes. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <complex.h>
#include <time.h>

#define PI 3.14159265358979323846
#define ESC 27
#define ACK 6
#define VALMASK 0x4000
#define NPARM 193            /* PARM_NULL .. PARM_INCOM_MODE */
#define MAXPARMS 191         /* length of the stash arrays */
#define NVAL 233             /* VAL_NULL .. VAL_AUTOEX_CULPRIT_ACTIVE */
#define LOGOSIZE 40
#define BIGBUFSIZE 1488
#define DNPPROFSIZE 5000
#define FFTSIZE 64
#define WAVESIZE 500000L
#define MAXLOGS 8

enum { U_RELAY = 1, U_PROTECTOR = 2, U_PERCENT = 3 };
enum { STATE_CLOSE = 2, STATE_OPEN = 3 };
enum { INFO_APIVER = 1, INFO_APIDATE, INFO_HASDNP, INFO_APIDATVER, INFO_HASVALIDDATA, INFO_DATAFROMFILE };
enum { REASON_TRIP = 0, REASON_CLOSE = 1, REASON_AUXTRIGGER = 2 };
enum { NP_UNKNOWN = 0, NP_OPEN_SUCCESS = 1, NP_CLOSE_SUCCESS = 2 };
enum {
    ERR_VAL_NA = 0x07, ERR_PARM_NA = 0x08, ERR_READ_FAIL = 0x0a, ERR_NOT_INIT = 0x0b, ERR_CMD_FAIL = 0x0e,
    ERR_DOIT_NA = 0x0f, ERR_WAVE_FAIL = 0x10, ERR_VAL_INVALID = 0x12, ERR_NULL_PTR = 0x13,
    ERR_INCOMPATABLE = 0x14, ERR_LOGO_FAIL = 0x15, ERR_LOGO_NOADDR = 0x16, ERR_PARMRANGE = 0x1a,
    ERR_NOTSUPPORTED = 0x20, ERR_DNPPROFW_FAIL = 0x21, ERR_BUFFERSIZE = 0x31, ERR_COMM_FAIL = 0x32
};
enum { /* settings */
    P_ST = 3, P_IC = 4, P_IT = 6, P_WC = 7, P_CTRATIO = 13, P_IOC_THRESH = 79, P_CEIOC_ABS = 141,
    P_CEIOC_DIFF = 142, P_NET_IP = 174, P_IOC_GLOBAL = 180, P_XFMRRATING = 183, P_IC_FAST = 190
};
enum { /* value indexes (key - VALMASK) */
    V_NV1 = 1, V_VD1 = 4, V_I1 = 7, V_A1 = 10, V_TEMP = 13, V_RELAYTYPE = 16, V_VERSION = 17,
    V_SWVERSION = 18, V_VOLTAGE = 19, V_CYCLES = 20, V_SERIAL = 21, V_STATE = 22, V_ANALOG1 = 23,
    V_DIGOUT1 = 31, V_DIGOUT2 = 32, V_DIGIN1 = 33, V_CODEDATE = 35, V_BOOTCOUNT = 36,
    V_FACDEFAULTS = 41, V_BLOCKEDCLOSED = 45, V_POWER1 = 55, V_POWER = 58, V_BLOCK = 65, V_RTC = 68,
    V_ANALOG1_VOLTS = 69, V_VDMAG1 = 79, V_RELAXEDACTIVE = 86, V_TV1 = 87, V_VA1 = 92, V_IA1 = 95,
    V_F_HASH0 = 102, V_R_HASH0 = 106, V_F_LOADED = 110, V_R_LOADED = 111, V_DNPPROF_DEFAULTS = 113,
    V_DIGOUT3 = 114, V_SAMPPERCYCLE = 116, V_NWPSTATUS = 119, V_IOC_ENABLED = 121, V_BCYCLES = 143,
    V_AUTOEX_STATUS = 146, V_HAS_INCOM = 153, V_AUXTYPE = 155, V_PVHIST1 = 161, V_VERSIONREV = 175,
    V_NET_IP = 180, V_IOC_ENABLED_SW = 185, V_KW1 = 187, V_KVAR1 = 190, V_KVA1 = 193, V_PCTXFMR = 196,
    V_DNP_TXCNT = 198, V_DNP_RXCNT = 199, V_SEQ_I0 = 201, V_SEQ_I1 = 203, V_SEQ_I2 = 205,
    V_ROUTINEBLOCK = 209, V_CALC_NWPSTATUS = 210, V_GETORCALCNWPSTATUS = 212, V_ANALOG9 = 214,
    V_ANALOG9_VOLTS = 218, V_ANALOGGND = 222, V_ANALOGGND_VOLTS = 226, V_AUTOEX_CULPRIT = 232
};

typedef void (*setbaud_fn)(uint16_t);
typedef int16_t (*get_fn)(uint16_t);
typedef void (*put_fn)(uint8_t);
typedef void (*flush_fn)(void);
typedef void (*delay_fn)(uint16_t);
typedef int16_t (*progress_fn)(uint16_t);

typedef struct { int32_t parm[NPARM]; uint8_t pok[NPARM]; int32_t val[NVAL]; uint8_t vok[NVAL]; } mem_t;
typedef struct { uint16_t reason, np; uint32_t time; } log_t;
typedef struct {
    const char *desc; int32_t type, version, rev, sw, codedate, spc; int nparm, nval;
    int32_t aux[3], incom;
} model_t;
typedef struct { uint16_t lo, hi, step; int32_t min, max, def; } range_t;

/* Simulated relay models: settings 1..nparm-1 and values 0..nval-1 exist on each. */
static const model_t models[] = {
    { "GE MNPR 12.030.3100, code date 03/15/2024 (IOC, INCOM, IP config, 128 samples/cycle)",
      1, 0x8C1E, 3100, 12, 0x03152024, 128, NPARM, NVAL, { 'H', 10, 0 }, 1 },
    { "GE MNPR 11.065, code date 09/30/2019 (no IOC, INCOM or network values)",
      1, 0x8B41, 0, 11, 0x09302019, 128, 179, 159, { 'H', 9, 'F' }, 0 },
    { "WH MNPR 10.80, code date 11/20/2012 (V10 settings, no samples/cycle value)",
      0, 0x1080, 0, 10, 0x11202012, 120, 55, 116, { 0, 0, 0 }, 0 },
};
#define NMODELS ((int)(sizeof models / sizeof models[0]))

/* Settings range and default table (relay units); unlisted settings take 0..65535, default 0. */
static const range_t ranges[] = {
    { 1, 1, 1, 1, 500, 14 }, { 2, 2, 1, -90, 90, 5 }, { 3, 3, 1, 5, 50000, 75 },
    { 4, 4, 1, 0, 200000, 50000 }, { 5, 5, 1, 0, 600, 5 }, { 6, 6, 1, 0, 200000, 25000 },
    { 7, 7, 1, 0, 200000, 10000 }, { 8, 8, 1, -90, 90, 0 }, { 12, 12, 1, 0, 16, 0 },
    { 13, 13, 1, 50, 10000, 1600 }, { 14, 14, 1, 0, 1, 0 }, { 15, 15, 1, 0, 6, 0 },
    { 16, 16, 1, 0, 90, 45 }, { 19, 19, 1, 0, 500, 10 }, { 23, 23, 1, 0, 180, 95 },
    { 31, 31, 1, 0, 1, 0 }, { 56, 56, 1, 0, 180, 95 }, { 60, 60, 1, 1, 500, 20 },
    { 61, 61, 1, -90, 90, 10 }, { 62, 62, 1, 0, 600, 0 }, { 63, 63, 1, 0, 500, 15 },
    { 64, 64, 1, 1, 1000, 120 }, { 72, 72, 1, 0, 1, 0 }, { 78, 78, 1, 0, 19, 0 },
    { 79, 79, 1, 35000, 100000, 50000 }, { 80, 80, 1, 0, 1023, 1 }, { 81, 81, 1, 1, 398, 1 },
    { 82, 82, 1, 1, 4, 1 }, { 83, 84, 1, 1, 255, 10 }, { 85, 86, 1, 1, 20, 2 },
    { 87, 103, 2, 0, 19, 0 }, { 88, 104, 2, 0, 1, 0 }, { 105, 107, 2, 0, 19, 0 }, { 106, 108, 2, 0, 1, 0 },
    { 109, 109, 1, 0, 1, 0 }, { 110, 117, 1, 1, 5, 1 }, { 118, 125, 1, -500, 500, 100 },
    { 126, 133, 1, -500, 500, 400 }, { 139, 139, 1, 0, 1, 0 }, { 140, 140, 1, 0, 19, 0 },
    { 141, 141, 1, 25000, 90000, 50000 }, { 142, 142, 1, 5000, 45000, 20000 },
    { 154, 154, 1, 0, 4095, 1 }, { 155, 164, 1, 0, 1, 0 }, { 173, 173, 1, 0, 1, 0 },
    { 174, 174, 1, INT32_MIN, INT32_MAX, (int32_t)0xC0A80164u },   /* 192.168.1.100 */
    { 175, 175, 1, INT32_MIN, INT32_MAX, (int32_t)0xFFFFFF00u },   /* 255.255.255.0 */
    { 176, 176, 1, INT32_MIN, INT32_MAX, (int32_t)0xC0A80101u },   /* 192.168.1.1 */
    { 177, 178, 1, INT32_MIN, INT32_MAX, 0 }, { 179, 181, 1, 0, 1, 0 }, { 182, 182, 1, 0, 3, 0 },
    { 183, 183, 1, 100, 5000, 1000 }, { 190, 190, 1, 0, 200000, 0 }, { 191, 191, 1, 0, 4095, 2 },
    { 192, 192, 1, 0, 2, 0 },
};

/* Value defaults (model fields and computed values are set elsewhere); the rest are 0. */
static const struct { uint16_t idx; int32_t val; } vdefs[] = {
    { V_NV1, 1200 }, { V_NV1 + 1, 1200 }, { V_NV1 + 2, 1200 }, { V_TV1, 1215 }, { V_TV1 + 1, 1215 },
    { V_TV1 + 2, 1215 }, { V_A1, 1 }, { V_A1 + 1, 1 }, { V_A1 + 2, 1 }, { V_I1, 25000 },
    { V_I1 + 1, 25000 }, { V_I1 + 2, 25000 }, { V_IA1, -15 }, { V_IA1 + 1, -15 }, { V_IA1 + 2, -15 },
    { V_TEMP, 25 }, { V_VOLTAGE, 120 }, { V_CYCLES, 42 }, { V_SERIAL, 123456 }, { V_STATE, STATE_CLOSE },
    { V_DIGIN1, 1 }, { V_BOOTCOUNT, 7 }, { 37, 1 }, { 38, 1 }, { 44, 1 }, { 47, 1 }, { 51, 1 }, { 52, 1 },
    { 77, 1 }, { 83, 0x10 }, { 84, 0x0102 }, { 85, 12 }, { 90, 1 }, { 91, 1 }, { 98, 1 }, { 99, 4 },
    { 100, 1 }, { 101, 1 }, { V_DNPPROF_DEFAULTS, 1 }, { 115, 1 }, { 117, 1 }, { 118, 1 }, { 123, 1 },
    { 128, 9600 }, { 129, 1 }, { 140, 64 }, { 141, 50 }, { 144, 1 }, { 145, 1 }, { 154, 1 }, { 158, 1 },
    { 159, 1 }, { 171, 1 }, { 176, 1 }, { 178, (int32_t)0xC2123456u }, { 179, 0x0050 }, { 197, 1 },
    { V_DNP_TXCNT, 120 }, { V_DNP_RXCNT, 118 }, { 200, 1 }, { 208, 1 }, { 211, 1 }, { 213, 9600 },
    { 230, 1 }, { 231, 1 },
    { V_ANALOG1_VOLTS, 250 }, { V_ANALOG1_VOLTS + 1, 120 }, { V_ANALOG1_VOLTS + 2, 330 },
    { V_ANALOG1_VOLTS + 4, 100 }, { V_ANALOG1_VOLTS + 5, 200 }, { V_ANALOG1_VOLTS + 6, 300 },
    { V_ANALOG1_VOLTS + 7, 400 }, { V_ANALOG9_VOLTS, 50 }, { V_ANALOG9_VOLTS + 1, 150 },
    { V_ANALOG9_VOLTS + 2, 250 }, { V_ANALOG9_VOLTS + 3, 350 }, { V_ANALOGGND_VOLTS + 1, 500 },
    { V_ANALOGGND_VOLTS + 2, -500 }, { V_ANALOGGND_VOLTS + 3, 330 },
};

static setbaud_fn p_setbaud; static delay_fn p_delay;   /* kept, not needed by the log-in */
static get_fn p_get; static put_fn p_put; static flush_fn p_flush;
static progress_fn prog_rx, prog_tx;
static mem_t relay, api;                        /* the relay's memory; the API buffer */
static int32_t readparm[NPARM]; static uint8_t readok[NPARM];   /* settings as last read/programmed */
static int32_t stash[NPARM]; static uint8_t stashok[NPARM];
static int have_parms, have_vals, from_file, read_model = -1, model;
static uint8_t units = U_RELAY;
static log_t logs[MAXLOGS]; static int nlogs, log_cursor;
static uint8_t logo[LOGOSIZE]; static int logo_addr; static int32_t logo_rtu, logo_hc;
static uint8_t prof[DNPPROFSIZE]; static uint32_t prof_len;     /* API's profile (SetDNPProf) */
static uint8_t rprof[DNPPROFSIZE]; static uint32_t rprof_len;   /* the relay's profile */
static int32_t rtc_offset;

static const range_t *range_of(int p)
{
    for (size_t i = 0; i < sizeof ranges / sizeof ranges[0]; i++)
        if (p >= ranges[i].lo && p <= ranges[i].hi && (p - ranges[i].lo) % ranges[i].step == 0)
            return &ranges[i];
    return NULL;
}

static int is_current_parm(int p)
{
    return p == P_ST || p == P_IC || p == P_IT || p == P_WC || p == P_IOC_THRESH || p == P_CEIOC_ABS ||
           p == P_CEIOC_DIFF || p == P_IC_FAST;
}

static int is_current_val(int v) { return (v >= V_I1 && v < V_I1 + 3) || v == V_SEQ_I0 || v == V_SEQ_I1 || v == V_SEQ_I2; }

static double ct_ratio(void)
{
    int32_t c = (have_parms && api.pok[P_CTRATIO]) ? api.parm[P_CTRATIO] : relay.parm[P_CTRATIO];
    return c > 0 ? c : 1600;
}

/* relay units -> the selected units; wave = 1 for wave/log samples */
static int32_t to_units(double r, int wave)
{
    if (units == U_PROTECTOR) return (int32_t)lround(r * ct_ratio() / (wave ? 5.0 : 500.0));
    if (units == U_PERCENT) return (int32_t)lround(r * 2);
    return (int32_t)lround(r);
}

static int32_t from_units(int32_t v)
{
    if (units == U_PROTECTOR) return (int32_t)lround(v * 500.0 / ct_ratio());
    if (units == U_PERCENT) return (int32_t)lround(v / 2.0);
    return v;
}

static void set_defaults(mem_t *m)
{
    for (int p = 1; p < NPARM; p++) {
        const range_t *r = range_of(p);
        if (m->pok[p]) m->parm[p] = r ? r->def : 0;
    }
}

static double complex phasor(double mag, double deg) { return mag * cexp(I * deg * PI / 180); }
static double deg_of(double complex z) { return carg(z) * 180 / PI; }
static double norm180(double d) { while (d > 180) d -= 360; while (d <= -180) d += 360; return d; }
static double phase_base(int k) { return k == 0 ? 0 : (k == 1 ? -120 : 120); }

/* Phasors of phase k: network volts, current (relay units), differential volts (0.1 V). */
static double complex net_ph(const int32_t *v, int k) { return phasor(v[V_NV1 + k], phase_base(k)); }
static double complex cur_ph(const int32_t *v, int k) { return phasor(v[V_I1 + k], phase_base(k) + v[V_IA1 + k]); }
static double complex diff_ph(const int32_t *v, int k)
{
    return phasor(v[V_TV1 + k], phase_base(k) + v[V_A1 + k]) - net_ph(v, k);
}

/* Recomputes the relay's derived values from its phasors, settings and state. */
static void sim_update(void)
{
    int32_t *v = relay.val;
    double ct = relay.parm[P_CTRATIO] > 0 ? relay.parm[P_CTRATIO] : 1600, kw = 0, kva = 0;
    double complex a = phasor(1, 120), ip[3];
    for (int k = 0; k < 3; k++) {
        double complex d = diff_ph(v, k);
        double va = norm180(deg_of(d) - phase_base(k)), amps = v[V_I1 + k] / 10000.0 * ct / 5;
        double volts = v[V_NV1 + k] / 10.0, ang = v[V_IA1 + k] * PI / 180;
        v[V_VDMAG1 + k] = (int32_t)lround(cabs(d));
        v[V_VA1 + k] = (int32_t)lround(va);
        v[V_VD1 + k] = (int32_t)lround(cabs(d) * cos(va * PI / 180));
        v[V_KW1 + k] = v[V_POWER1 + k] = (int32_t)lround(volts * amps * cos(ang) / 100);   /* 0.1 kW */
        v[V_KVAR1 + k] = (int32_t)lround(volts * amps * sin(-ang) / 100);   /* lagging: + */
        v[V_KVA1 + k] = (int32_t)lround(volts * amps / 100);
        kw += volts * amps * cos(ang) / 100;
        kva += volts * amps / 1000;
        ip[k] = cur_ph(v, k);
    }
    v[V_POWER] = (int32_t)lround(kw);
    v[V_PCTXFMR] = relay.parm[P_XFMRRATING] > 0 ? (int32_t)lround(kva * 1000 / relay.parm[P_XFMRRATING]) : 0;
    double complex seq[3] = { (ip[0] + ip[1] + ip[2]) / 3, (ip[0] + a * ip[1] + a * a * ip[2]) / 3,
                              (ip[0] + a * a * ip[1] + a * ip[2]) / 3 };
    for (int s = 0; s < 3; s++) {
        v[V_SEQ_I0 + 2 * s] = (int32_t)lround(cabs(seq[s]));
        v[V_SEQ_I0 + 2 * s + 1] = cabs(seq[s]) > 0.5 ? (int32_t)lround(deg_of(seq[s])) : 0;
    }
    for (int n = 0; n < 8; n++) v[V_ANALOG1 + n] = v[V_ANALOG1_VOLTS + n] * 4095 / 500;
    for (int n = 0; n < 4; n++) {
        v[V_ANALOG9 + n] = v[V_ANALOG9_VOLTS + n] * 4095 / 500;
        v[V_ANALOGGND + n] = v[V_ANALOGGND_VOLTS + n] * 4095 / 500;
    }
    v[V_NWPSTATUS] = v[V_CALC_NWPSTATUS] = v[V_GETORCALCNWPSTATUS] = v[V_STATE] == STATE_OPEN;
    v[V_IOC_ENABLED] = v[V_IOC_ENABLED_SW] = relay.parm[P_IOC_GLOBAL];
    for (int n = 0; n < 5; n++) v[V_NET_IP + n] = relay.parm[P_NET_IP + n];
    v[V_RTC] = (int32_t)(time(NULL) + rtc_offset);
}

static void add_log(uint16_t reason, uint16_t np, uint32_t t)
{
    memmove(&logs[1], &logs[0], sizeof(log_t) * (MAXLOGS - 1));
    logs[0].reason = reason; logs[0].np = np; logs[0].time = t;
    if (nlogs < MAXLOGS) nlogs++;
}

static void apply_overrides(void)
{
    const char *fn = getenv("RELAYAPI_SIM");
    FILE *f = fn ? fopen(fn, "r") : NULL;
    char line[128];
    if (!f) return;
    while (fgets(line, sizeof line, f)) {
        char *eq = strchr(line, '=');
        if (!eq || line[0] == '#') continue;
        long key = strtol(line, NULL, 10), val = strtol(eq + 1, NULL, 0);
        if (key > 0 && key < NPARM) { relay.parm[key] = (int32_t)val; relay.pok[key] = 1; }
        else if (key >= VALMASK && key < VALMASK + NVAL) { relay.val[key - VALMASK] = (int32_t)val; relay.vok[key - VALMASK] = 1; }
    }
    fclose(f);
}

/* Loads a fresh relay of model i: settings, values, logs, logo and DNP profile. */
static void load_model(int i)
{
    const model_t *m = &models[i];
    time_t now = time(NULL);
    memset(&relay, 0, sizeof relay);
    for (int p = 1; p < m->nparm; p++) relay.pok[p] = 1;
    set_defaults(&relay);
    for (int v = 0; v < m->nval; v++) relay.vok[v] = 1;
    for (size_t n = 0; n < sizeof vdefs / sizeof vdefs[0]; n++) relay.val[vdefs[n].idx] = vdefs[n].val;
    relay.val[V_RELAYTYPE] = m->type; relay.val[V_VERSION] = m->version; relay.val[V_VERSIONREV] = m->rev;
    relay.val[V_SWVERSION] = m->sw; relay.val[V_CODEDATE] = m->codedate; relay.val[V_SAMPPERCYCLE] = m->spc;
    relay.val[V_HAS_INCOM] = m->incom;
    for (int n = 0; n < 3; n++) relay.val[V_AUXTYPE + n] = m->aux[n];
    nlogs = 0; log_cursor = 0;
    add_log(REASON_AUXTRIGGER, NP_UNKNOWN, (uint32_t)(now - 3 * 86400));
    add_log(REASON_CLOSE, NP_CLOSE_SUCCESS, (uint32_t)(now - 86400));
    add_log(REASON_TRIP, NP_OPEN_SUCCESS, (uint32_t)(now - 3600));
    memset(logo, 0, sizeof logo);
    strcpy((char *)logo, "FIELDPRO SIMULATED RELAY");
    logo_addr = 0; logo_rtu = logo_hc = 0;
    rprof_len = 0; rtc_offset = 0;
    model = i;
    apply_overrides();
    sim_update();
}

/* Log-in through the port callbacks: flush, ESC, wait 250 ms for ACK. */
static uint8_t login(void)
{
    if (!p_get || !p_put) return ERR_NOT_INIT;
    if (p_flush) p_flush();
    p_put(ESC);
    return p_get(250) == ACK ? 0 : ERR_COMM_FAIL;
}

static uint8_t progress(int tx)
{
    progress_fn f = tx ? prog_tx : prog_rx;
    for (int p = 0; f && p <= 100; p += 25)
        if (f((uint16_t)p)) return tx ? ERR_CMD_FAIL : ERR_READ_FAIL;
    return 0;
}

/* Starts a transfer: log in, then run the progress callback (tx for writes). */
static uint8_t begin(int tx)
{
    uint8_t e = login();
    return e ? e : progress(tx);
}

static void copy_vals(void)
{
    sim_update();
    memcpy(api.val, relay.val, sizeof api.val);
    memcpy(api.vok, relay.vok, sizeof api.vok);
    have_vals = 1;
}

/* Samples per cycle as the callers size their arrays: the read VAL_SAMPPERCYCLE, else 120. */
static int api_spc(void)
{
    int32_t s = (have_vals && api.vok[V_SAMPPERCYCLE]) ? api.val[V_SAMPPERCYCLE] : 120;
    return s > 0 && s <= 1024 ? s : 120;
}

static void sine(int32_t *out, long n, int spc, double complex ph, double scale)
{
    for (long i = 0; i < n; i++)
        out[i] = (int32_t)lround(cabs(ph) * scale * sqrt(2.0) * sin(2 * PI * i / spc + carg(ph)));
}

/* Fills the wave samples of the three phases: network volts and currents or differential volts. */
static void fill_waves(long n, int spc, int currents, double cur_shift, int32_t **vn, int32_t **vi, int32_t **vd)
{
    double iscale = to_units(10000, 1) / 10000.0;
    for (int k = 0; k < 3; k++) {
        sine(vn[k], n, spc, net_ph(relay.val, k), 1);
        if (vi && currents) sine(vi[k], n, spc, cur_ph(relay.val, k) * phasor(1, cur_shift), iscale);
        if (vd) sine(vd[k], n, spc, diff_ph(relay.val, k), 10);   /* 0.01 V */
    }
}

/* FNV-1a words of a DNP profile (all 0 for an empty profile); stand for its time stamps. */
static void prof_hash(const uint8_t *b, uint32_t n, int32_t h[4])
{
    uint32_t a = 2166136261u, c = 0x9747b28cu;
    int empty = 1;
    for (uint32_t i = 2; i < n; i++) empty &= b[i] == 0;
    for (uint32_t i = 0; i < n; i++) { a = (a ^ b[i]) * 16777619u; c = (c ^ b[i]) * 16777619u; }
    h[0] = empty ? 0 : (int32_t)a; h[1] = empty ? 0 : (int32_t)n; h[2] = empty ? 0 : (int32_t)c; h[3] = 0;
}

uint8_t InitRelay(setbaud_fn sb, get_fn g, put_fn p, flush_fn f, delay_fn d)
{
    p_setbaud = sb; p_get = g; p_put = p; p_flush = f; p_delay = d;
    load_model(model);
    memset(&api, 0, sizeof api);
    have_parms = have_vals = from_file = 0;
    return (g && p) ? 0 : ERR_NULL_PTR;
}

void SetUnits(uint8_t u, uint8_t scaled)
{
    (void)scaled;
    if (u >= U_RELAY && u <= U_PERCENT) units = u;
}

uint8_t GetUnits(void) { return units; }

void PurgeData(void)
{
    memset(&api, 0, sizeof api);
    have_parms = have_vals = from_file = 0;
}

uint8_t ReadRelay(void)
{
    uint8_t e = begin(0);
    if (e) return e;
    copy_vals();
    memcpy(api.parm, relay.parm, sizeof api.parm);
    memcpy(api.pok, relay.pok, sizeof api.pok);
    memcpy(readparm, relay.parm, sizeof readparm);
    memcpy(readok, relay.pok, sizeof readok);
    have_parms = 1; from_file = 0; read_model = model;
    return 0;
}

uint8_t ReadMon(void)
{
    uint8_t e = begin(0);
    if (e) return e;
    copy_vals();
    return 0;
}

uint8_t ReadMonStat(void) { return ReadMon(); }

uint8_t ProgRelay(void)
{
    if (!have_parms) return ERR_NOT_INIT;
    if (!from_file && read_model != model) return ERR_INCOMPATABLE;
    uint8_t e = begin(1);
    if (e) return e;
    for (int p = 1; p < NPARM; p++)
        if (api.pok[p] && relay.pok[p]) relay.parm[p] = api.parm[p];
    memcpy(readparm, api.parm, sizeof readparm);
    memcpy(readok, api.pok, sizeof readok);
    if (have_vals) copy_vals();
    return 0;
}

uint8_t SetParm(uint16_t what, int32_t val)
{
    if (what == 0 || what >= NPARM) return ERR_PARM_NA;
    if (!have_parms) return ERR_NOT_INIT;
    if (!api.pok[what]) return ERR_PARM_NA;
    api.parm[what] = is_current_parm(what) ? from_units(val) : val;
    return 0;
}

uint8_t GetValue(uint16_t what, int32_t *val)
{
    if (!val) return ERR_NULL_PTR;
    *val = 0;
    if (what == VALMASK) return (have_parms || have_vals) ? 0 : ERR_NOT_INIT;
    if (what < VALMASK) {
        if (!have_parms) return ERR_NOT_INIT;
        if (what >= NPARM || !api.pok[what]) return ERR_PARM_NA;
        *val = is_current_parm(what) ? to_units(api.parm[what], 0) : api.parm[what];
        return 0;
    }
    int v = what - VALMASK;
    if (!have_vals) return ERR_NOT_INIT;
    if (v >= NVAL || !api.vok[v]) return ERR_VAL_NA;
    if (v >= V_F_HASH0 && v < V_F_HASH0 + 4) {
        int32_t h[4];
        prof_hash(prof, prof_len, h);
        *val = h[v - V_F_HASH0];
    } else if (v == V_F_LOADED) {
        *val = prof_len > 0;
    } else {
        *val = is_current_val(v) ? to_units(api.val[v], 0) : api.val[v];
    }
    return 0;
}

uint8_t DoIt(uint16_t what, int32_t val)
{
    int32_t *v = relay.val;
    uint8_t e;
    if (what < 0x01 || what > 0x29) return ERR_DOIT_NA;
    if ((e = login()) != 0) return e;
    switch (what) {
    case 0x01: v[V_DIGOUT1] = 0; break;                          /* DO_DIGOUT1_OFF */
    case 0x02: v[V_DIGOUT2] = 0; break;                          /* DO_DIGOUT2_OFF */
    case 0x12: v[V_DIGOUT1] = 1; break;                          /* DO_DIGOUT1_ON */
    case 0x13: v[V_DIGOUT2] = 1; break;                          /* DO_DIGOUT2_ON */
    case 0x14: v[V_DIGOUT1] = val & 1; v[V_DIGOUT2] = (val >> 1) & 1; break;   /* DO_DIGOUT_OLD */
    case 0x19: v[V_DIGOUT3] = 1; break;                          /* DO_DIGOUT3_ON */
    case 0x1a: v[V_DIGOUT3] = 0; break;                          /* DO_DIGOUT3_OFF */
    case 0x03:                                                   /* DO_TRIP */
        v[V_STATE] = STATE_OPEN; v[V_CYCLES]++;
        add_log(REASON_TRIP, NP_OPEN_SUCCESS, (uint32_t)time(NULL));
        break;
    case 0x04: case 0x1b:                                        /* DO_CLOSE, DO_SAFECLOSE */
        if (v[V_BLOCK]) return ERR_CMD_FAIL;
        v[V_STATE] = STATE_CLOSE; v[V_CYCLES]++;
        add_log(REASON_CLOSE, NP_CLOSE_SUCCESS, (uint32_t)time(NULL));
        break;
    case 0x05: v[V_BLOCK] = 1; break;                            /* DO_BLOCK */
    case 0x06: v[V_BLOCK] = 0; v[V_BLOCKEDCLOSED] = 0; break;    /* DO_UNBLOCK */
    case 0x07: v[V_BLOCKEDCLOSED] = 1; v[V_STATE] = STATE_CLOSE; break;   /* DO_BLOCKCLOSED */
    case 0x08: v[V_BLOCKEDCLOSED] = 0; break;                    /* DO_UNBLOCKCLOSED */
    case 0x09: case 0x0a: case 0x0c: v[V_BOOTCOUNT]++; break;    /* boots, DO_REBOOT */
    case 0x0d: set_defaults(&relay); v[V_FACDEFAULTS] = 0; break;    /* DO_DEFAULTS */
    case 0x10: v[V_SERIAL] = val; break;                         /* DO_SETSERIAL */
    case 0x11: v[V_CYCLES] = 0; break;                           /* DO_CLEARCYCLES */
    case 0x15: v[V_CYCLES] = val; break;                         /* DO_SETCYCLES */
    case 0x16: rtc_offset = (int32_t)(val - time(NULL)); break;  /* DO_SETRTC */
    case 0x17: v[V_RELAXEDACTIVE] = 1; break;                    /* DO_RELAXCLOSE */
    case 0x18:                                                   /* DO_DNPDEFAULTPROF */
        rprof_len = 0; v[V_DNPPROF_DEFAULTS] = 1; v[V_R_LOADED] = 0;
        memset(&v[V_R_HASH0], 0, 4 * sizeof(int32_t));
        break;
    case 0x1f: v[V_BCYCLES] = val; break;                        /* DO_SETBCYCLES */
    case 0x20: relay.parm[P_IOC_GLOBAL] = val != 0; break;       /* DO_CEIOCONOFF */
    case 0x22: memset(&v[V_AUTOEX_STATUS], 0, 7 * sizeof(int32_t)); break;  /* DO_AUTOEX_CLEARSTAT */
    case 0x23: memset(&v[V_PVHIST1], 0, 10 * sizeof(int32_t)); break;      /* DO_PV_CLEARHIST */
    case 0x25: v[V_DNP_TXCNT] = v[V_DNP_RXCNT] = 0; break;      /* DO_DNPCNTRRESET */
    case 0x26: v[V_ROUTINEBLOCK] = 1; break;                     /* DO_ROUTINE_BLOCK */
    case 0x27: v[V_ROUTINEBLOCK] = 0; break;                     /* DO_ROUTINE_UNBLOCK */
    case 0x28: v[V_AUTOEX_CULPRIT] = 1; break;                   /* DO_AUTOEX_CULPRIT */
    case 0x29: v[V_AUTOEX_CULPRIT] = 0; break;                   /* DO_AUTOEX_UNCULPRIT */
    default: break;     /* PSCAL, COMMON/COMMOFF, RMS fast mode/fire, AUTOEX_NOW, PV_READHIST */
    }
    if (have_vals) copy_vals();
    else sim_update();
    return 0;
}

uint8_t SetToDefaults(void)
{
    if (!have_parms) return ERR_NOT_INIT;
    set_defaults(&api);
    return 0;
}

uint8_t ParmsCheck(void)
{
    if (!have_parms) return ERR_NOT_INIT;
    for (int p = 1; p < NPARM; p++) {
        const range_t *r = range_of(p);
        int32_t lo = r ? r->min : 0, hi = r ? r->max : 65535;
        if (api.pok[p] && (api.parm[p] < lo || api.parm[p] > hi)) return ERR_PARMRANGE;
    }
    return 0;
}

uint8_t GetAPIInfo(uint16_t what, int32_t *val)
{
    if (!val) return ERR_NULL_PTR;
    switch (what) {
    case INFO_APIVER: *val = 24; return 0;          /* major part of APIVERSION 2421 */
    case INFO_APIDATE: *val = 69804070; return 0;   /* APIDATE */
    case INFO_HASDNP: *val = 1; return 0;
    case INFO_APIDATVER: *val = 1; return 0;
    case INFO_HASVALIDDATA: *val = have_parms || have_vals; return 0;
    case INFO_DATAFROMFILE: *val = from_file; return 0;
    default: *val = 0; return ERR_NOTSUPPORTED;
    }
}

uint8_t SetProgressCallback(progress_fn rx, progress_fn tx)
{
    prog_rx = rx; prog_tx = tx;
    return 0;
}

uint8_t GetWaves(uint16_t which, uint16_t *len, int32_t *vn1, int32_t *vn2, int32_t *vn3,
                 int32_t *x1, int32_t *x2, int32_t *x3)
{
    int32_t *vn[3] = { vn1, vn2, vn3 }, *x[3] = { x1, x2, x3 };
    if (!len || !vn1 || !vn2 || !vn3 || !x1 || !x2 || !x3) return ERR_NULL_PTR;
    if ((which != 1 && which != 2) || *len == 0) return ERR_WAVE_FAIL;
    uint8_t e = begin(0);
    if (e) return e;
    sim_update();
    int spc = *len == 1 ? 166 : api_spc();      /* the one-cycle capture has 166 points */
    if ((long)*len * spc > WAVESIZE) *len = (uint16_t)(WAVESIZE / spc);
    fill_waves((long)*len * spc, spc, which == 1, 0, vn, which == 1 ? x : NULL, which == 2 ? x : NULL);
    return 0;
}

uint8_t GetLogCnt(int16_t *num, uint32_t *tm)
{
    if (!num || !tm) return ERR_NULL_PTR;
    uint8_t e = login();
    if (e) return e;
    log_cursor = 0;
    *num = (int16_t)nlogs;
    *tm = nlogs ? logs[0].time : 0;
    return 0;
}

uint8_t GetLog(uint16_t *len, uint16_t *reason, uint16_t *np, uint32_t *tm,
               int32_t *vn1, int32_t *vn2, int32_t *vn3, int32_t *vi1, int32_t *vi2, int32_t *vi3,
               int32_t *vd1, int32_t *vd2, int32_t *vd3)
{
    int32_t *vn[3] = { vn1, vn2, vn3 }, *vi[3] = { vi1, vi2, vi3 }, *vd[3] = { vd1, vd2, vd3 };
    if (!len || !reason || !np || !tm || !vn1 || !vn2 || !vn3 || !vi1 || !vi2 || !vi3 || !vd1 || !vd2 || !vd3)
        return ERR_NULL_PTR;
    uint8_t e = begin(0);
    if (e) return e;
    if (log_cursor >= nlogs) return ERR_VAL_NA;
    const log_t *l = &logs[log_cursor++];
    *reason = l->reason; *np = l->np; *tm = l->time;
    sim_update();
    fill_waves(*len, api_spc(), 1, l->reason == REASON_TRIP ? 180 : 0, vn, vi, vd);  /* trips: reverse flow */
    return 0;
}

uint8_t GetFFT(uint16_t *len, float *n1m, int32_t *n1p, float *n2m, int32_t *n2p, float *n3m, int32_t *n3p,
               float *i1m, int32_t *i1p, float *i2m, int32_t *i2p, float *i3m, int32_t *i3p)
{
    float *mag[6] = { n1m, n2m, n3m, i1m, i2m, i3m };
    int32_t *ph[6] = { n1p, n2p, n3p, i1p, i2p, i3p };
    if (!len) return ERR_NULL_PTR;
    for (int c = 0; c < 6; c++) if (!mag[c] || !ph[c]) return ERR_NULL_PTR;
    uint8_t e = begin(0);
    if (e) return e;
    sim_update();
    int n = *len;
    if (n > FFTSIZE) n = FFTSIZE;
    if (n > api_spc() / 2) n = api_spc() / 2;
    for (int c = 0; c < 6; c++) {
        double complex z = c < 3 ? net_ph(relay.val, c) : cur_ph(relay.val, c - 3);
        memset(mag[c], 0, n * sizeof(float));
        memset(ph[c], 0, n * sizeof(int32_t));
        if (n > 1 && cabs(z) > 0) { mag[c][1] = 1.0f; ph[c][1] = (int32_t)lround(norm180(deg_of(z))); }
    }
    *len = (uint16_t)n;
    return 0;
}

uint8_t GetLogo(uint8_t *s)
{
    if (!s) return ERR_NULL_PTR;
    uint8_t e = begin(0);
    if (e) return e;
    if (logo_addr) {
        char t[LOGOSIZE + 1] = { 0 };
        snprintf(t, sizeof t, "RTU %d HC %d", (int)logo_rtu, (int)logo_hc);
        memcpy(s, t, LOGOSIZE);
    } else {
        memcpy(s, logo, LOGOSIZE);
    }
    return 0;
}

uint8_t SetLogo(uint8_t *s)
{
    if (!s) return ERR_NULL_PTR;
    uint8_t e = begin(1);
    if (e) return e;
    memset(logo, 0, sizeof logo);
    for (int i = 0; i < LOGOSIZE && s[i]; i++) logo[i] = s[i];   /* the text may be shorter than 40 */
    logo_addr = 0;
    return 0;
}

uint8_t SetLogoComm(int32_t rtu, int32_t hc)
{
    if (rtu < 0 || hc < 0) return ERR_LOGO_FAIL;
    uint8_t e = begin(1);
    if (e) return e;
    logo_rtu = rtu; logo_hc = hc; logo_addr = 1;
    return 0;
}

uint8_t GetLogoComm(int32_t *rtu, int32_t *hc)
{
    if (!rtu || !hc) return ERR_NULL_PTR;
    *rtu = *hc = 0;
    uint8_t e = begin(0);
    if (e) return e;
    if (!logo_addr) return ERR_LOGO_NOADDR;
    *rtu = logo_rtu; *hc = logo_hc;
    return 0;
}

uint8_t RestoreIt(uint8_t *buf)
{
    if (!buf) return ERR_NULL_PTR;
#define LE32(o) ((int32_t)((uint32_t)buf[o] | (uint32_t)buf[(o) + 1] << 8 | (uint32_t)buf[(o) + 2] << 16 | (uint32_t)buf[(o) + 3] << 24))
    int32_t n = LE32(0);
    if (n < 1 || n >= NPARM) return ERR_VAL_INVALID;
    memset(api.parm, 0, sizeof api.parm);
    memset(api.pok, 0, sizeof api.pok);
    for (int p = 1; p <= n; p++) { api.parm[p] = LE32(4 * p); api.pok[p] = 1; }
#undef LE32
    have_parms = 1; from_file = 1;
    return 0;
}

uint8_t StashParms(void)
{
    if (!have_parms) return ERR_NOT_INIT;
    memcpy(stash, api.parm, sizeof stash);
    memcpy(stashok, api.pok, sizeof stashok);
    return 0;
}

/* 0 when every stashed setting the buffer also has is equal, else 1. */
uint8_t CompareStashedParms(void)
{
    if (!have_parms) return ERR_NOT_INIT;
    for (int p = 1; p < NPARM; p++)
        if (stashok[p] && api.pok[p] && stash[p] != api.parm[p]) return 1;
    return 0;
}

uint8_t UseStashParms(void)
{
    if (!have_parms) return ERR_NOT_INIT;
    for (int p = 1; p < NPARM; p++)
        if (stashok[p] && api.pok[p]) api.parm[p] = stash[p];
    return 0;
}

uint8_t SetStashedParms(int32_t *valid, int32_t *val)
{
    if (!valid || !val) return ERR_NULL_PTR;
    memset(stashok, 0, sizeof stashok);
    for (int p = 0; p < MAXPARMS; p++) { stashok[p] = valid[p] != 0; stash[p] = val[p]; }
    return 0;
}

uint8_t isParmsBufferDirty(void)
{
    if (!have_parms) return 0;
    if (from_file) return 1;
    for (int p = 1; p < NPARM; p++)
        if (api.pok[p] != readok[p] || (api.pok[p] && api.parm[p] != readparm[p])) return 1;
    return 0;
}

/* Keeps the profile, ending it with a 0000 terminator when it lacks one. */
uint8_t SetDNPProf(uint8_t *buf, uint32_t n)
{
    if (!buf && n) return ERR_NULL_PTR;
    if (n > DNPPROFSIZE - 2) return ERR_BUFFERSIZE;
    memset(prof, 0, sizeof prof);
    if (n) memcpy(prof, buf, n);
    prof_len = n;
    if (n && (n < 2 || prof[n - 1] || prof[n - 2])) prof_len = n + 2;
    return 0;
}

uint16_t DNPProfileLen(uint8_t which)
{
    return (uint16_t)(which == 1 ? prof_len : which == 2 ? rprof_len : 0);
}

uint8_t ProgDNPProf(void)
{
    if (!prof_len) return ERR_DNPPROFW_FAIL;
    uint8_t e = begin(1);
    if (e) return e;
    memcpy(rprof, prof, prof_len);
    rprof_len = prof_len;
    prof_hash(rprof, rprof_len, &relay.val[V_R_HASH0]);
    relay.val[V_DNPPROF_DEFAULTS] = relay.val[V_R_HASH0] == 0;  /* an empty map is the default */
    relay.val[V_R_LOADED] = 1;
    if (have_vals) copy_vals();
    return 0;
}

uint8_t UpdateDNPProfileAfterFWUpgrade(void) { return login(); }

/* A few DNP points from the relay's values; maps hold the VAL_ key of each point. */
uint8_t GetDNPValues(uint16_t *nai, uint16_t *nbi, uint16_t *nao, uint16_t *nbo, uint16_t *nbc,
                     int16_t *aimap, int16_t *bimap, int16_t *aomap, int16_t *bomap, int16_t *bcmap,
                     int32_t *aival, int32_t *bival, int32_t *aoval, int32_t *boval, int32_t *bcval)
{
    static const int16_t ai[] = { V_NV1, V_NV1 + 1, V_NV1 + 2, V_I1, V_I1 + 1, V_I1 + 2 };
    static const int16_t bi[] = { V_STATE, V_DIGIN1, V_DIGIN1 + 1, V_BLOCK };
    static const int16_t bo[] = { V_DIGOUT1, V_DIGOUT2, V_DIGOUT3 };
    (void)aomap; (void)aoval;
    if (!nai || !nbi || !nao || !nbo || !nbc || !aimap || !bimap || !bomap || !bcmap ||
        !aival || !bival || !boval || !bcval) return ERR_NULL_PTR;
    uint8_t e = login();
    if (e) return e;
    sim_update();
    *nai = 6; *nbi = 4; *nao = 0; *nbo = 3; *nbc = 1;
    for (int i = 0; i < 6; i++) { aimap[i] = (int16_t)(VALMASK + ai[i]); aival[i] = relay.val[ai[i]]; }
    for (int i = 0; i < 4; i++) { bimap[i] = (int16_t)(VALMASK + bi[i]); bival[i] = relay.val[bi[i]] != 0; }
    bival[0] = relay.val[V_STATE] == STATE_CLOSE;
    for (int i = 0; i < 3; i++) { bomap[i] = (int16_t)(VALMASK + bo[i]); boval[i] = relay.val[bo[i]]; }
    bcmap[0] = VALMASK + V_CYCLES; bcval[0] = relay.val[V_CYCLES];
    return 0;
}

int16_t GetSimRelayCount(void) { return NMODELS; }

const char *GetSimRelayDesc(int16_t which) { return which >= 0 && which < NMODELS ? models[which].desc : NULL; }

int16_t SetSimRelay(int16_t which)
{
    if (which < 0 || which >= NMODELS) return ERR_VAL_INVALID;
    load_model(which);
    return 0;
}
