using System;
using System.Threading.Tasks;
using WelviRen;

namespace RelayAPINS
{
    public static class RelayAPI
    {
        /// <summary>
        /// The name is resolved by the normal Windows DLL search at the first call to any import. A
        /// missing file surfaces as DllNotFoundException at that call, not at startup.
        /// </summary>
        private const string dllPath = "RelayAPI.dll";

        /// <summary>
        /// These signatures must match the native function-pointer types exactly. Changing any
        /// parameter or return type corrupts the stack on the callback.
        /// </summary>
        public delegate void fpRelayAPI_put(byte c);
        public delegate void fpRelayAPI_setbaud(ushort baud);
        public delegate short fpRelayAPI_get(ushort timeOut);
        public delegate void fpRelayAPI_delay(ushort d);
        public delegate void fpRelayAPI_flush();
        public delegate short fpRelayAPI_ProgressUpdate(ushort p);

        public static int RelayAPIerror;    // error code
        public static string RelayAPIexceptionMsg;
        public static ETIPort ePort;
        public static bool RelayAPIisConnected;
        public static bool portOpenOK;

        /// <summary>
        /// These fields exist to hold delegate references. A delegate handed to native code must
        /// stay reachable for as long as the library may call it, or the garbage collector can free
        /// it and the callback will crash.
        /// </summary>
        private static fpRelayAPI_setbaud fp_setbaud;
        private static fpRelayAPI_get fp_get;
        private static fpRelayAPI_put fp_put;
        private static fpRelayAPI_flush fp_flush;
        private static fpRelayAPI_delay fp_delay;

        /// <summary>
        /// Dereferences ePort without a check, so reading this property before a port is assigned
        /// throws.
        /// </summary>
        public static bool IsPortConnected => ePort.IsOpen;

        // ported from RelayAPI.h
        public const uint APIVERSION = 2421;
        /// <summary>
        /// The value is read in decimal as yymmddhh, so 69804070 splits as 6|98|04|07|0, which does
        /// not fit that layout. Compare it only as the library reports it.
        /// </summary>
        public const uint APIDATE = 69804070;           // use this with a number yymmddhh format. yes HH is 0-23 hour.

        // protocol version
        public const byte V9PROTOVER = 0x10;
        public const byte V10PROTOVER = 0x02;
        public const byte DNPPROFVER = 0x04;

        //  V3.XP FLAG
        public const byte STATE_BLOCKED = 9;        // V3.XP only

        public const byte STATE_CLOSE = 2;
        public const byte STATE_FLOAT = 7;          // V3.XP only
        public const byte STATE_OPEN = 3;
        public const byte STATE_CUTOFF = 1;

        // THESE ARE VALUE[MODE]
        public const byte MODE_SENSITIVE = 0x00;
        public const byte MODE_WATTVAR = 0x01;
        public const byte MODE_TIMEDELAY = 0x02;
        public const byte MODE_PVTRIP = 0x03;
        public const byte MODE_INSENSE = 0x04;
        public const byte MODE_WATTVARDELAY = 0x08; // V3.XP only
        public const byte MODE_XD = 0x10;           // V10.3
        public const byte MODE_TWOSTAGETRIP = 0x09; // V3.04 AND 10.xx

        // close modes
        public const byte CLOSEMODE_AVG3 = 0x00;
        public const byte CLOSEMODE_AND3 = 0x01;
        public const byte CLOSEMODE_AVG3P1 = 0x02;  // V3.09+ ONLY
        public const byte CLOSEMODE_AVG3P2 = 0x03;  // V3.09+ ONLY
        public const byte CLOSEMODE_AVG3P3 = 0x04;  // V3.09+ ONLY
        public const byte CLOSEMODE_CIRCLE = 0x05;  // V3.XP ONLY
        public const byte CLOSEMODE_OR = 0x06;      // V10.xx ONLY

        // THESE ARE TAGS
        public const ushort PARM_NULL = 0;
        public const ushort PARM_RV = 1;
        public const ushort PARM_RA = 2;
        public const ushort PARM_ST = 3;
        public const ushort PARM_IC = 4;
        public const ushort PARM_TD = 5;
        public const ushort PARM_IT = 6;
        public const ushort PARM_WC = 7;
        public const ushort PARM_WA = 8;
        public const ushort PARM_XD = 9;            // V10.3+/11.XX ONLY
        public const ushort PARM_RT = 10;
        public const ushort PARM_PC = 11;
        public const ushort PARM_TRIPMODE = 12;
        public const ushort PARM_CTRATIO = 13;
        public const ushort PARM_CIRCCLOSE = 14;
        public const ushort PARM_CLOSEALG = 15;
        public const ushort PARM_ULA = 16;
        public const ushort PARM_SLIDE = 17;
        public const ushort PARM_NVTL = 18;
        public const ushort PARM_VDN = 19;
        public const ushort PARM_VNETT = 20;
        public const ushort PARM_STD = 21;
        public const ushort PARM_PULSE = 22;
        public const ushort PARM_TILT = 23;
        public const ushort PARM_PHSEL = 24;
        public const ushort PARM_STANDARDPC = 31;   // V10.3 ONLY/11.XX
        public const ushort PARM_XPHASETRIP = 32;   // V10.3+/11.XX ONLY
        public const ushort PARM_CALCRATE = 33;     // V10.3+/11.XX ONLY
        public const ushort PARM_SAMPRATE = 34;     // V10.3+/11.XX ONLY
        public const ushort PARM_OFFSETCOMP = 35;   // V10.3+/11.XX ONLY
        public const ushort PARM_ANTIPUMP = 36;     // V10.20+/11.XX ONLY
        public const ushort PARM_PUMPCOUNT = 37;    // V10.20+/11.XX ONLY
        public const ushort PARM_PUMPTIME = 38;     // V10.20+/11.XX ONLY
        public const ushort PARM_PUMPDELAY = 39;    // V10.20+/11.XX ONLY
        public const ushort PARM_TOPUP = 40;        // V10.20+/11.XX ONLY (aka top off)
        public const ushort PARM_PHROTON = 41;      // V10.20+/11.XX ONLY
        public const ushort PARM_PHROT = 42;        // V10.20+/11.XX ONLY
        public const ushort PARM_NC_ENABLE = 43;    // V10.22+/11.XX ONLY
        public const ushort PARM_NC_TP = 44;        // V10.22+/11.XX ONLY
        public const ushort PARM_NC_TD = 45;        // V10.22+/11.XX ONLY
        public const ushort PARM_NC_TREND = 46;     // V10.22+/11.XX ONLY
        public const ushort PARM_NC_DELTA = 47;     // V10.22+/11.XX ONLY
        public const ushort PARM_NC_CONTACT = 48;   // V10.40+/11.XX ONLY
        public const ushort PARM_LVTRIP = 49;       // V10.41+/11.XX ONLY
        public const ushort PARM_BUCKON = 50;       // V10.80+/11.XX
        public const ushort PARM_BUCKADD = 51;      // V10.80+/11.XX
        public const ushort PARM_BUCKHIGHLIM = 52;  // V10.80+/11.XX
        public const ushort PARM_BUCKLOWLIM = 53;   // V10.80+/11.XX
        public const ushort PARM_RATE = 54;
        public const ushort PARM_SAMP = 55;
        public const ushort PARM_CLOSEANG = 56;
        public const ushort PARM_NOSCROLL = 57;
        public const ushort PARM_INVCLS = 58;
        public const ushort PARM_PUMPMODE = 59;     // V11.10+/12.XX
        public const ushort PARM_RELAX_RV = 60;     // V11.10+/12.XX
        public const ushort PARM_RELAX_RA = 61;     // V11.10+/12.XX
        public const ushort PARM_RELAX_TD = 62;     // V11.10+/12.XX
        public const ushort PARM_RELAX_VDN = 63;    // V11.10+/12.XX
        public const ushort PARM_DNP_VSCALE = 64;   // V10.50+/11.3xx+/12.XX
        public const ushort PARM_DNP_ANABITS = 65;  // V10.50+/11.3xx+/12.XX
        public const ushort PARM_DNP_ADDR = 66;     // V10.50+/11.3xx+/12.XX
        public const ushort PARM_DNP_DESTADDR = 67; // V10.50+/11.3xx+/12.XX
        public const ushort PARM_DNP_UNSRESPMODE = 68;  // V10.50+/11.3xx+/12.XX
        public const ushort PARM_DNP_UNSRESPTO = 69;    // V10.50+/11.3xx+/12.XX
        public const ushort PARM_DNP_UNSRESPRETRIES = 70; // V10.50+/11.3xx+/12.XX
        public const ushort PARM_DNP_NWPSTATUSANA = 71;     // V10.50+/11.3xx+/12.XX
        public const ushort PARM_DNP_NWPSTATUSSENSE = 72;   // V10.50+/11.3xx+/12.XX
        public const ushort PARM_DNP_ZEROGE = 73;           // V10.50+/11.3xx+/12.XX
        public const ushort PARM_OFFAFTERPULSES = 74;       // V10.50+/11.3xx+/12.XX
        public const ushort PARM_SOFTDEADNET = 75;          // V11.00+/12.XX
        public const ushort PARM_TRIPONPHROTWRONG = 76;     // V11.00+/12.XX
        public const ushort PARM_DNP_CTRL_INH_INPUT = 77;   // V11.10+/12.XX
        public const ushort PARM_IOC_ENABLE_INPUT = 78;     // V11.20+/12.XX
        public const ushort PARM_IOC_THRESH = 79;           // V11.20+/12.XX
        public const ushort PARM_RMSTX_ID = 80;             // V11.2x+/12.XX
        public const ushort PARM_RMSTX_CTMULT = 81;         // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FREQ = 82;           // V11.2x+/12.XX
        public const ushort PARM_RMSTX_CONFTIME = 83;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_CONFINT = 84;        // V11.2x+/12.XX
        public const ushort PARM_RMSTX_CONFNUM = 85;        // V11.2x+/12.XX
        public const ushort PARM_RMSTX_MDELAY = 86;         // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGAMAP = 87;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGAPOL = 88;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGBMAP = 89;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGBPOL = 90;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGCMAP = 91;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGCPOL = 92;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGDMAP = 93;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGDPOL = 94;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGEMAP = 95;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGEPOL = 96;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGFMAP = 97;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGFPOL = 98;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGGMAP = 99;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGGPOL = 100;      // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGHMAP = 101;      // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGHPOL = 102;      // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGKMAP = 103;      // V11.2x+/12.XX
        public const ushort PARM_RMSTX_FLAGKPOL = 104;      // V11.2x+/12.XX
        public const ushort PARM_RMSTX_ANA1MAP = 105;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_ANA1RANGE = 106;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_ANA2MAP = 107;       // V11.2x+/12.XX
        public const ushort PARM_RMSTX_ANA2RANGE = 108;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_RMSLINKON = 109;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_ANATYPE_A = 110;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_ANATYPE_B = 111;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_ANATYPE_C = 112;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_ANATYPE_D = 113;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_ANATYPE_E = 114;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_ANATYPE_F = 115;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_ANATYPE_G = 116;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_ANATYPE_H = 117;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHL_A = 118;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHL_B = 119;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHL_C = 120;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHL_D = 121;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHL_E = 122;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHL_F = 123;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHL_G = 124;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHL_H = 125;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHH_A = 126;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHH_B = 127;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHH_C = 128;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHH_D = 129;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHH_E = 130;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHH_F = 131;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHH_G = 132;     // V11.2x+/12.XX
        public const ushort PARM_RMSTX_THRESHH_H = 133;     // V11.2x+/12.XX
        public const ushort PARM_AP_VTHRESH = 134;          // V11.30+/12.XX
        public const ushort PARM_AP_TRIPDELAY = 135;        // V11.30+/12.XX
        public const ushort PARM_AP_INSTANTTRIP = 136;      // V11.30+/12.XX
        public const ushort PARM_2STGCLS_EN = 137;          // V11.35+/12.XX
        public const ushort PARM_2STGCLS_FLOATDELAY = 138;  // V11.35+/12.XX
        public const ushort PARM_CEIOC_ENABLE = 139;        // V11.35+/12.XX
        public const ushort PARM_CEIOC_ENABLE_INPUT = 140;  // V11.35+/12.XX
        public const ushort PARM_CEIOC_ABSTHRESH = 141;     // V11.35+/12.XX
        public const ushort PARM_CEIOC_DIFFTHRESH = 142;    // V11.35+/12.XX
        public const ushort PARM_AUTOEX_ENABLE = 143;       // V11.40+/12.XX
        public const ushort PARM_AUTOEX_NPBASENORMAL = 144; // V11.40+/12.XX
        public const ushort PARM_AUTOEX_RELAYINTERVAL = 145;// V11.40+/12.XX
        public const ushort PARM_AUTOEX_DEFERTIME = 146;    // V11.40+/12.XX
        public const ushort PARM_AUTOEX_NEARBYINPUT = 147;  // V11.40+/12.XX
        public const ushort PARM_AUTOEX_NEARBYSENSE = 148;  // V11.40+/12.XX
        public const ushort PARM_AUTOEX_ILOWTHRESH = 149;   // V11.40+/12.XX
        public const ushort PARM_AUTOEX_IHIGHTHRESH = 150;  // V11.40+/12.XX
        public const ushort PARM_AUTOEX_NPRANDNORMAL = 151; // V11.40+/12.XX
        public const ushort PARM_AUTOEX_NPRANDSTARTUP = 152;// V11.40+/12.XX
        public const ushort PARM_AUTOEX_NPBASESTARTUP = 153;// V11.40+/12.XX
        public const ushort PARM_INCOM_ADDR = 154;
        public const ushort PARM_INCOM_DIG_OPTS_AUX2_USED = 155;
        public const ushort PARM_INCOM_DIG_OPTS_AUX2_ALARM = 156;
        public const ushort PARM_INCOM_DIG_OPTS_AUX2_NC = 157;
        public const ushort PARM_INCOM_DIG_OPTS_AUX3_USED = 158;
        public const ushort PARM_INCOM_DIG_OPTS_AUX3_ALARM = 159;
        public const ushort PARM_INCOM_DIG_OPTS_AUX3_NC = 160;
        public const ushort PARM_INCOM_DIG_OPTS_AUX4_USED = 161;
        public const ushort PARM_INCOM_DIG_OPTS_AUX4_ALARM = 162;
        public const ushort PARM_INCOM_DIG_OPTS_AUX4_NC = 163;
        public const ushort PARM_INCOM_DIG_OPTS_PF_CONV = 164;
        public const ushort PARM_PV_YELLOW_DELAY = 165;
        public const ushort PARM_PV_YELLOW_MAG = 166;
        public const ushort PARM_PV_GREEN_MAG_X = 167;
        public const ushort PARM_PV_GREEN_MAG_Y = 168;
        public const ushort PARM_PV_GREEN_DELAY = 169;
        public const ushort PARM_PV_ICREAL_MAG = 170;
        public const ushort PARM_PERMCLOSETIME = 171;
        public const ushort PARM_AUTOEX_SUCCESSTIMEFRAME = 172;
        public const ushort PARM_NET_DHCP = 173;        // V11.53+
        public const ushort PARM_NET_IP = 174;          // V11.53+
        public const ushort PARM_NET_SUBNET = 175;      // V11.53+
        public const ushort PARM_NET_GATEWAY = 176;     // V11.53+
        public const ushort PARM_NET_DNS1 = 177;        // V11.53+
        public const ushort PARM_NET_DNS2 = 178;        // V11.53+
        public const ushort PARM_IOC_ENABLED_SW = 179;  // V12.30+ (so_fa = 0x1e is the "future")
        public const ushort PARM_IOC_ENABLED_GLOBAL = 180;  // V12.30+
        public const ushort PARM_DNP_VSCALE_ENABLED = 181;  // V12.30+
        public const ushort PARM_IOC_OUTPUT = 182;          // V12.30+
        public const ushort PARM_XFMRRATING = 183;          // V10.xx/12.XX
        public const ushort PARM_PRIM_PHLOSS_TRIP = 184;    // V10.xx/12.XX
        public const ushort PARM_2STGCLS_CLOSEMODE = 185;   // V10.xx/12.XX
        public const ushort PARM_PV_GREEN_MAG_X_NEG = 186;  // V10.xx/12.XX
        public const ushort PARM_PV_GREEN_MAG_Y_NEG = 187;  // V10.xx/12.XX
        public const ushort PARM_MULTIBANK = 188;           // V10.xx/12.XX
        public const ushort PARM_TD_FAST = 189;
        public const ushort PARM_IC_FAST = 190;
        public const ushort PARM_INCOM_ADDR_IDM = 191;      // V11.XX
        public const ushort PARM_INCOM_MODE = 192;          // V12.XX
        /// <summary>
        /// The highest tag above is 192, so tags beyond this count exceed the stated maximum.
        /// </summary>
        public const ushort MAXPARMS = 191;

        // value masks
        public const ushort VALMASK = 0x4000;       // masking to support 13 bits.

        // VALUE[WHAT]
        public const ushort VAL_NULL = VALMASK + 0;
        public const ushort VAL_NV1 = VALMASK + 1;
        public const ushort VAL_NV2 = VALMASK + 2;
        public const ushort VAL_NV3 = VALMASK + 3;
        public const ushort VAL_VD1 = VALMASK + 4;
        public const ushort VAL_VD2 = VALMASK + 5;
        public const ushort VAL_VD3 = VALMASK + 6;
        public const ushort VAL_I1 = VALMASK + 7;
        public const ushort VAL_I2 = VALMASK + 8;
        public const ushort VAL_I3 = VALMASK + 9;
        public const ushort VAL_A1 = VALMASK + 10;
        public const ushort VAL_A2 = VALMASK + 11;
        public const ushort VAL_A3 = VALMASK + 12;
        public const ushort VAL_TEMP = VALMASK + 13;
        public const ushort VAL_PRESS = VALMASK + 14;
        public const ushort VAL_SWPOS = VALMASK + 15;
        public const ushort VAL_RELAYTYPE = VALMASK + 16;
        public const ushort VAL_VERSION = VALMASK + 17;
        public const ushort VAL_SWVERSION = VALMASK + 18;
        public const ushort VAL_VOLTAGE = VALMASK + 19;
        public const ushort VAL_CYCLES = VALMASK + 20;
        public const ushort VAL_SERIAL = VALMASK + 21;
        public const ushort VAL_STATE = VALMASK + 22;
        public const ushort VAL_ANALOG1 = VALMASK + 23;
        public const ushort VAL_ANALOG2 = VALMASK + 24;
        public const ushort VAL_ANALOG3 = VALMASK + 25;
        public const ushort VAL_ANALOG4 = VALMASK + 26;
        public const ushort VAL_ANALOG5 = VALMASK + 27;
        public const ushort VAL_ANALOG6 = VALMASK + 28;
        public const ushort VAL_ANALOG7 = VALMASK + 29;
        public const ushort VAL_ANALOG8 = VALMASK + 30;
        public const ushort VAL_READDIGOUT1 = VALMASK + 31;
        public const ushort VAL_READDIGOUT2 = VALMASK + 32;
        public const ushort VAL_DIGIN1 = VALMASK + 33;
        public const ushort VAL_DIGIN2 = VALMASK + 34;
        public const ushort VAL_CODEDATE = VALMASK + 35;
        public const ushort VAL_BOOTCOUNT = VALMASK + 36;
        public const ushort VAL_ETIPROG = VALMASK + 37;
        public const ushort VAL_CUSTPROG = VALMASK + 38;
        public const ushort VAL_REASONPHANG = VALMASK + 39;
        public const ushort VAL_REASONVOLTS = VALMASK + 40;
        public const ushort VAL_FACDEFAULTS = VALMASK + 41;
        public const ushort VAL_NETVOLTSLOW = VALMASK + 43;
        public const ushort VAL_COMBOARDDETECT = VALMASK + 44;
        public const ushort VAL_BLOCKEDCLOSED = VALMASK + 45;     // V3.XP ONLY
        public const ushort VAL_HARDTRIP = VALMASK + 46;          // V3.XP ONLY
        public const ushort VAL_PHROT = VALMASK + 47;
        public const ushort VAL_REASONANTIPUMP = VALMASK + 48;
        public const ushort VAL_HASCHC = VALMASK + 49;
        public const ushort VAL_REASONPHWRONG = VALMASK + 50;
        public const ushort VAL_HASBIGWAVE = VALMASK + 51;
        public const ushort VAL_HASNC = VALMASK + 52;
        public const ushort VAL_DEADNET = VALMASK + 53;
        public const ushort VAL_ISSMUD = VALMASK + 54;
        public const ushort VAL_POWER1 = VALMASK + 55;
        public const ushort VAL_POWER2 = VALMASK + 56;
        public const ushort VAL_POWER3 = VALMASK + 57;
        public const ushort VAL_POWER = VALMASK + 58;
        public const ushort VAL_HASBUCKET = VALMASK + 59;
        public const ushort VAL_BUCKBUCKET = VALMASK + 60;
        public const ushort VAL_BUCKTSLAST = VALMASK + 61;
        public const ushort VAL_BUCKCUTOFF = VALMASK + 62;
        public const ushort VAL_REASONCUTOFF = VALMASK + 63;
        public const ushort VAL_ISPEPCO = VALMASK + 64;
        public const ushort VAL_BLOCK = VALMASK + 65;
        public const ushort VAL_DIGIN3 = VALMASK + 66;
        public const ushort VAL_DIGIN4 = VALMASK + 67;
        public const ushort VAL_RTC = VALMASK + 68;
        public const ushort VAL_ANALOG1_VOLTS = VALMASK + 69;
        public const ushort VAL_ANALOG2_VOLTS = VALMASK + 70;
        public const ushort VAL_ANALOG3_VOLTS = VALMASK + 71;
        public const ushort VAL_ANALOG4_VOLTS = VALMASK + 72;
        public const ushort VAL_ANALOG5_VOLTS = VALMASK + 73;
        public const ushort VAL_ANALOG6_VOLTS = VALMASK + 74;
        public const ushort VAL_ANALOG7_VOLTS = VALMASK + 75;
        public const ushort VAL_ANALOG8_VOLTS = VALMASK + 76;
        public const ushort VAL_MULTICYCLEWAVE = VALMASK + 77;   // V10.3+/11.XX
        public const ushort VAL_VDMAG1 = VALMASK + 79;           // V11.43+/12.XX
        public const ushort VAL_VDMAG2 = VALMASK + 80;           // V11.43+/12.XX
        public const ushort VAL_VDMAG3 = VALMASK + 81;           // V11.43+/12.XX
        /// <summary>
        /// The V9 and current protocol-version ids share the same value, 83, so both constants read
        /// the same field.
        /// </summary>
        public const ushort VAL_V9PROTOVER = VALMASK + 83;
        public const ushort VAL_PROTOVER = VALMASK + 83;
        public const ushort VAL_COMBOARDREV = VALMASK + 84;     // V3.04+
        public const ushort VAL_COMBOARDANARES = VALMASK + 85;  // V3.04+
        public const ushort VAL_RELAXEDACTIVE = VALMASK + 86;   // V11.10+/12.XX
        public const ushort VAL_TV1 = VALMASK + 87;             // V3.XP ONLY
        public const ushort VAL_TV2 = VALMASK + 88;             // V3.XP ONLY
        public const ushort VAL_TV3 = VALMASK + 89;             // V3.XP ONLY
        public const ushort VAL_HASTVOLTS = VALMASK + 90;       // V3.XP ONLY
        public const ushort VAL_HASDNPUNSOL = VALMASK + 91;          // V10.50+/11.3XX/12.XX
        public const ushort VAL_VA1 = VALMASK + 92;             // V3.xp&13 ONLY
        public const ushort VAL_VA2 = VALMASK + 93;             // V3.xp&13 ONLY
        public const ushort VAL_VA3 = VALMASK + 94;             // V3.xp&13 ONLY
        public const ushort VAL_IA1 = VALMASK + 95;             // V3.xp&13 ONLY
        public const ushort VAL_IA2 = VALMASK + 96;             // V3.xp&13 ONLY
        public const ushort VAL_IA3 = VALMASK + 97;             // V3.xp&13 ONLY
        public const ushort VAL_HASDNPPROFILES = VALMASK + 98;       // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_RELAYVER = VALMASK + 99;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_F_USERVER = VALMASK + 100;    // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_R_USERVER = VALMASK + 101;    // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_F_HASH_0 = VALMASK + 102;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_F_HASH_1 = VALMASK + 103;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_F_HASH_2 = VALMASK + 104;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_F_HASH_3 = VALMASK + 105;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_R_HASH_0 = VALMASK + 106;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_R_HASH_1 = VALMASK + 107;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_R_HASH_2 = VALMASK + 108;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_R_HASH_3 = VALMASK + 109;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_F_LOADED = VALMASK + 110;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_R_LOADED = VALMASK + 111;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_DEFAULTS = VALMASK + 113;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_READDIGOUT3 = VALMASK + 114;          // V10.50+/12.XX
        public const ushort VAL_HASSOFTDEADNET = VALMASK + 115;       // V11.00+/12.XX
        public const ushort VAL_SAMPPERCYCLE = VALMASK + 116;         // V11.10+/12.XX
        public const ushort VAL_HASPHROTNA = VALMASK + 117;           // V11.10+/12.XX
        public const ushort VAL_HASNWPSTATNONE = VALMASK + 118;       // V11.10+/12.XX
        public const ushort VAL_NWPSTATUS = VALMASK + 119;            // V11.10+/12.XX
        public const ushort VAL_DNP_CTRL_INH_ACTIVE = VALMASK + 120;  // V11.10+/12.XX
        public const ushort VAL_IOC_ENABLED = VALMASK + 121;          // V12.XX
        public const ushort VAL_IOC_TRIP = VALMASK + 122;             // V12.XX
        public const ushort VAL_HASPTRATIO = VALMASK + 123;           // V12.30+
        public const ushort VAL_DNPPROF_FC_HASH_0 = VALMASK + 124;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_FC_HASH_1 = VALMASK + 125;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_FC_HASH_2 = VALMASK + 126;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_FC_HASH_3 = VALMASK + 127;     // V10.50+/11.3XX/12.XX
        public const ushort VAL_DNPPROF_R_BAUD = VALMASK + 128;       // V11.35+/12.XX
        public const ushort VAL_HASRMSTX = VALMASK + 129;           // V11.37/12.XX
        public const ushort VAL_RMS_FLAGA = VALMASK + 130;    // V11.37/12.XX
        public const ushort VAL_RMS_FLAGB = VALMASK + 131;    // V11.37/12.XX
        public const ushort VAL_RMS_FLAGC = VALMASK + 132;    // V11.37/12.XX
        public const ushort VAL_RMS_FLAGD = VALMASK + 133;    // V11.37/12.XX
        public const ushort VAL_RMS_FLAGE = VALMASK + 134;    // V11.37/12.XX
        public const ushort VAL_RMS_FLAGF = VALMASK + 135;    // V11.37/12.XX
        public const ushort VAL_RMS_FLAGG = VALMASK + 136;    // V11.37/12.XX
        public const ushort VAL_RMS_FLAGH = VALMASK + 137;    // V11.37/12.XX
        public const ushort VAL_RMS_FLAGK = VALMASK + 138;    // V11.37/12.XX
        public const ushort VAL_RMS_FLAGM = VALMASK + 139;    // V11.37/12.XX
        public const ushort VAL_RMS_ANA1 = VALMASK + 140;    // V11.37/12.XX
        public const ushort VAL_RMS_ANA2 = VALMASK + 141;    // V11.37/12.XX
        public const ushort VAL_APTRIPDELAY = VALMASK + 142;    // V11.40/12.XX
        public const ushort VAL_BCYCLES = VALMASK + 143;    // V11.42/12.XX  don't use this (use VAL_BUCKTSLAST)
        public const ushort VAL_HAS_AP_LVCLOSE = VALMASK + 144;           // V 11.51/12.XX
        public const ushort VAL_HAS_AUTOEX = VALMASK + 145;               // V11.63+/12.XX
        public const ushort VAL_AUTOEX_STATUS = VALMASK + 146;            // V11.63+/12.XX
        public const ushort VAL_AUTOEX_RELAYFAILRSN = VALMASK + 147;      // V11.63+/12.XX
        public const ushort VAL_AUTOEX_NPFAILRSN = VALMASK + 148;         // V11.63+/12.XX
        public const ushort VAL_AUTOEX_DEFERCOUNT = VALMASK + 149;        // V11.63+/12.XX
        public const ushort VAL_AUTOEX_NPTIMER = VALMASK + 150;           // V11.63+/12.XX
        public const ushort VAL_AUTOEX_RELAYTIMER = VALMASK + 151;        // V11.63+/12.XX
        public const ushort VAL_AUTOEX_NEARBYSTAT = VALMASK + 152;        // V11.63+/12.XX
        public const ushort VAL_HAS_INCOM = VALMASK + 153;                // V12.XX
        public const ushort VAL_HAS_METADATA = VALMASK + 154;             // V12.XX
        public const ushort VAL_AUXTYPE_LETTER = VALMASK + 155;           // V12.XX
        public const ushort VAL_AUXTYPE_NUMBER = VALMASK + 156;           // V12.XX
        public const ushort VAL_AUXTYPE_SUBLETTER = VALMASK + 157;        // V12.XX
        public const ushort VAL_HASLOGSWITHBOTHDI = VALMASK + 158;        // V11.65+/12.XX
        public const ushort VAL_HASPVTRIP = VALMASK + 159;                // 11.67+/12.XX
        public const ushort VAL_PV_GREEN_ACTIVE = VALMASK + 160;          // 11.67+/12.XX
        public const ushort VAL_PVHIST_BIN1 = VALMASK + 161;              // V12.XX+
        public const ushort VAL_PVHIST_BIN2 = VALMASK + 162;              // V12.XX+
        public const ushort VAL_PVHIST_BIN3 = VALMASK + 163;              // V12.XX+
        public const ushort VAL_PVHIST_BIN4 = VALMASK + 164;              // V12.XX+
        public const ushort VAL_PVHIST_BIN5 = VALMASK + 165;              // V12.XX+
        public const ushort VAL_PVHIST_BIN6 = VALMASK + 166;              // V12.XX+
        public const ushort VAL_PVHIST_BIN7 = VALMASK + 167;              // V12.XX+
        public const ushort VAL_PVHIST_BIN8 = VALMASK + 168;              // V12.XX+
        public const ushort VAL_PVHIST_BIN9 = VALMASK + 169;              // V12.XX+
        public const ushort VAL_PVHIST_BIN10 = VALMASK + 170;             // V12.XX+
        public const ushort VAL_HASPVHIST = VALMASK + 171;                // V12.XX+
        public const ushort VAL_PVHIST_ELAPSED = VALMASK + 172;           // V12.XX+
        public const ushort VAL_FTO_TRIP = VALMASK + 173;                 // V12.XX+
        public const ushort VAL_FTO_CLOSE = VALMASK + 174;                // V12.XX+
        public const ushort VAL_VERSIONREV = VALMASK + 175;               // V12.XX+
        public const ushort VAL_HASDNPVALS = VALMASK + 176;               // V12.XX+
        public const ushort VAL_PERMCLOSE_ACTIVE = VALMASK + 177;         // V12.XX+
        public const ushort VAL_NET_MAC_LOW = VALMASK + 178;              // V12.XX+
        public const ushort VAL_NET_MAC_HIGH = VALMASK + 179;             // V12.XX+
        public const ushort VAL_NET_IP = VALMASK + 180;                   // V12.XX+
        public const ushort VAL_NET_SUBNET = VALMASK + 181;               // V12.XX+
        public const ushort VAL_NET_GATEWAY = VALMASK + 182;              // V12.XX+
        public const ushort VAL_NET_DNS1 = VALMASK + 183;                 // V12.XX+
        public const ushort VAL_NET_DNS2 = VALMASK + 184;                 // V12.XX+
        public const ushort VAL_IOC_ENABLED_SW = VALMASK + 185;           // V12.30+
        public const ushort VAL_IOC_ENABLED_HW = VALMASK + 186;           // V12.30+
        public const ushort VAL_CALC_KW1 = VALMASK + 187;                 // V12.30+
        public const ushort VAL_CALC_KW2 = VALMASK + 188;                 // V12.30+
        public const ushort VAL_CALC_KW3 = VALMASK + 189;                 // V12.30+
        public const ushort VAL_CALC_KVAR1 = VALMASK + 190;               // V12.30+
        public const ushort VAL_CALC_KVAR2 = VALMASK + 191;               // V12.30+
        public const ushort VAL_CALC_KVAR3 = VALMASK + 192;               // V12.30+
        public const ushort VAL_CALC_KVA1 = VALMASK + 193;                // V12.30+
        public const ushort VAL_CALC_KVA2 = VALMASK + 194;                // V12.30+
        public const ushort VAL_CALC_KVA3 = VALMASK + 195;                // V12.30+
        public const ushort VAL_CALC_PCTXFMR = VALMASK + 196;             // V12.30+
        public const ushort VAL_DNP_HASCOMMCNT = VALMASK + 197;           // V12.30+
        public const ushort VAL_DNP_TXCNT = VALMASK + 198;                // V12.30+
        public const ushort VAL_DNP_RXCNT = VALMASK + 199;                // V12.30+
        public const ushort VAL_HAS_SEQUENCE = VALMASK + 200;             // V12.30+
        public const ushort VAL_SEQ_I0 = VALMASK + 201;                   // V12.30+
        public const ushort VAL_SEQ_I0Q = VALMASK + 202;   // question phase= R3 4f 3d   ht= 5f 6f 88 9f   30f c2
        public const ushort VAL_SEQ_I1 = VALMASK + 203;                   // V12.30+
        public const ushort VAL_SEQ_I1Q = VALMASK + 204;   // question phase= R3 4f 3d   ht= 5f 6f 88 9f   30f c2
        public const ushort VAL_SEQ_I2 = VALMASK + 205;                   // V12.30+
        public const ushort VAL_SEQ_I2Q = VALMASK + 206;   // question phase= R3 4f 3d   ht= 5f 6f 88 9f   30f c2
        public const ushort VAL_PRIM_PHLOSS_TRIP = VALMASK + 207;         // V12.30+
        public const ushort VAL_HAS_ROUTINEBLOCK = VALMASK + 208;         // V12.30+
        public const ushort VAL_ROUTINEBLOCK_ACTIVE = VALMASK + 209;      // V12.30+
        public const ushort VAL_CALC_NWPSTATUS = VALMASK + 210;           // V12.30+
        public const ushort VAL_HAS_LOG_NPSTATUS = VALMASK + 211;        // V12.30+
        public const ushort VAL_GETORCALCNWPSTATUS = VALMASK + 212;        // V12.30+
        public const ushort VAL_DNPPROF_F_BAUD = VALMASK + 213;        // V12.30+
        public const ushort VAL_ANALOG9 = VALMASK + 214;                  // V12.30+
        public const ushort VAL_ANALOG10 = VALMASK + 215;                 // V12.30+
        public const ushort VAL_ANALOG11 = VALMASK + 216;                 // V12.30+
        public const ushort VAL_ANALOG12 = VALMASK + 217;                 // V12.30+
        public const ushort VAL_ANALOG9_VOLTS = VALMASK + 218;            // V12.30+
        public const ushort VAL_ANALOG10_VOLTS = VALMASK + 219;           // V12.30+
        public const ushort VAL_ANALOG11_VOLTS = VALMASK + 220;           // V12.30+
        public const ushort VAL_ANALOG12_VOLTS = VALMASK + 221;           // V12.30+
        public const ushort VAL_ANALOGGND = VALMASK + 222;                // V12.30+
        public const ushort VAL_ANALOGP5V = VALMASK + 223;                // V12.30+
        public const ushort VAL_ANALOGM5V = VALMASK + 224;                // V12.30+
        public const ushort VAL_ANALOGP33V = VALMASK + 225;               // V12.30+
        public const ushort VAL_ANALOGGND_VOLTS = VALMASK + 226;          // V12.30+
        public const ushort VAL_ANALOGP5V_VOLTS = VALMASK + 227;          // V12.30+
        public const ushort VAL_ANALOGM5V_VOLTS = VALMASK + 228;          // V12.30+
        public const ushort VAL_ANALOGP33V_VOLTS = VALMASK + 229;         // V12.30+
        public const ushort VAL_HAS_TWOSTAGETRIP = VALMASK + 230;         // 12.3100+
        public const ushort VAL_HAS_IOCOUTPUT = VALMASK + 231;            // 12.3100+
        public const ushort VAL_AUTOEX_CULPRIT_ACTIVE = VALMASK + 232;    // 12.3600+

        // 12.4101 : VAL_COMBOARDREV is ushort (3 byte firmware ver, XX.XX.YYY)

        // DoIt(WHAT)
        public const byte DO_DIGOUT1_OFF = 0x01;
        public const byte DO_DIGOUT2_OFF = 0x02;
        public const byte DO_TRIP = 0x03;
        public const byte DO_CLOSE = 0x04;
        public const byte DO_BLOCK = 0x05;
        public const byte DO_UNBLOCK = 0x06;
        public const byte DO_BLOCKCLOSED = 0x07;
        public const byte DO_UNBLOCKCLOSED = 0x08;
        public const byte DO_INTERNALBOOT = 0x09;
        public const byte DO_EXTERNALBOOT = 0x0a;
        public const byte DO_PSCAL = 0x0b;
        public const byte DO_REBOOT = 0x0c;
        public const byte DO_DEFAULTS = 0x0d;
        public const byte DO_COMMON = 0x0e;
        public const byte DO_COMMOFF = 0x0f;
        public const byte DO_SETSERIAL = 0x10;
        public const byte DO_CLEARCYCLES = 0x11;
        public const byte DO_DIGOUT1_ON = 0x12;
        public const byte DO_DIGOUT2_ON = 0x13;
        public const byte DO_DIGOUT_OLD = 0x14;         // backwards compatability for 3.2/14
        public const byte DO_SETCYCLES = 0x15;
        public const byte DO_SETRTC = 0x16;
        public const byte DO_RELAXCLOSE = 0x17;         // V11.10+/12.XX
        public const byte DO_DNPDEFAULTPROF = 0x18;     // V11.10+/12.XX
        public const byte DO_DIGOUT3_ON = 0x19;         // V11.10+/12.XX
        public const byte DO_DIGOUT3_OFF = 0x1a;        // V11.10+/12.XX
        public const byte DO_SAFECLOSE = 0x1b;          // V11.10+/12.XX
        public const byte DO_RMSFASTMODE = 0x1c;   // V11.37+/12.XX
        public const byte DO_RMSFASTFIRE = 0x1d;   // V11.37+/12.XX
        public const byte DO_RMSFASTFIRECFG = 0x1e;   // V11.37+/12.XX
        public const byte DO_SETBCYCLES = 0x1f;   // V11.42 only
        public const byte DO_CEIOCONOFF = 0x20;   // V11.42 only
        public const byte DO_AUTOEX_NOW = 0x21;   // V11.63+/12.XX
        public const byte DO_AUTOEX_CLEARSTAT = 0x22;   // V11.63+/12.XX
        public const byte DO_PV_CLEARHIST = 0x23;   // V12.XX+
        public const byte DO_PV_READHIST = 0x24;   // V12.XX+
        public const byte DO_DNPCNTRRESET = 0x25;   // V12.30+
        public const byte DO_ROUTINE_BLOCK = 0x26;   // V12.30+
        public const byte DO_ROUTINE_UNBLOCK = 0x27;   // V12.30+
        public const byte DO_AUTOEX_CULPRIT = 0x28;   // V12.3600+
        public const byte DO_AUTOEX_UNCULPRIT = 0x29;   // V12.3600+

        // GetApiInfo(WHAT)
        public const byte INFO_APIVER = 0x01;       // API version
        public const byte INFO_APIDATE = 0x02;      // API compile date
        public const byte INFO_HASDNP = 0x03;       // HasDNP?
        public const byte INFO_APIDATVER = 0x04;    // RelayAPI.dat parsing version
        public const byte INFO_HASVALIDDATA = 0x05; // has valid data from a relay or a file?
        public const byte INFO_DATAFROMFILE = 0x06; // data from relay or file [file load is not yet supported]

        // THESE ARE TYPE
        public const byte TYPE_GE = 0x01;
        public const byte TYPE_WH = 0x00;

        // UNITS (order matters. other stuff depends on these values)
        public const byte U_RELAY = 0x01;
        public const byte U_PROTECTOR = 0x02;
        public const byte U_PERCENT = 0x03;

        // SCALED
        public const byte S_RAW = 0x00;
        public const byte S_SCALED = 0x01;

        // GetProtectorInfo
        public const byte CT_STANDARD = 0x01;
        public const byte CT_SPECIAL = 0x02;

        // GetCalibInfo
        public const byte TYPE_SET = 0x01;          // oscillator-based
        public const byte TYPE_MEASURED = 0x02;     // measured by A/D converter

        // THESE ARE PHASE
        public const byte PHROT_NA = 0x00;
        public const byte PHROT_ABC = 0x01;
        public const byte PHROT_CBA = 0x02;

        // PUMP MODE
        public const byte PUMPMODE_OFF = 0x00;
        public const byte PUMPMODE_ANTIPUMP = 0x01;
        public const byte PUMPMODE_BUCKET = 0x02;
        public const byte PUMPMODE_AP_LVCLOSE = 0x03;

        // 2-Stage MODE
        public const byte MODE_2STG_PERMISSIVE = 0;
        public const byte MODE_2STG_RELAXED = 1;

        // Status monitor for reading varous flags.
        public const byte STATUS_NONE = 0x00;
        public const byte STATUS_ANA1 = 0x01;   // these are same as in the OEM_DO commands
        public const byte STATUS_ANA2 = 0x02;
        public const byte STATUS_ANA3 = 0x03;
        public const byte STATUS_ANA4 = 0x04;
        public const byte STATUS_ANA5 = 0x05;
        public const byte STATUS_ANA6 = 0x06;
        public const byte STATUS_ANA7 = 0x07;
        public const byte STATUS_ANA8 = 0x08;
        public const byte STATUS_DIG1 = 0x09;
        public const byte STATUS_DIG2 = 0x0a;   // these are same as in the OEM_DO commands
        public const byte STATUS_DIG3 = 0x0b;   // these are same as in the OEM_DO commands
        public const byte STATUS_DIG4 = 0x0c;
        public const byte DO_NONE = 0x00;
        public const byte DO1 = 0x01;
        public const byte DO2 = 0x02;
        public const byte DO3 = 0x03;
        public const byte STATUS_REMOTE = 0x0d;
        /// <summary>
        /// STATUS_REMOTE and STATUS_POWERDIR share code 0x0d, so the meaning depends on the relay
        /// family.
        /// </summary>
        public const byte STATUS_POWERDIR = 0x0d;       // FT
        public const byte STATUS_CALLTRIP = 0x0e;       // FT
        public const byte STATUS_AUTOEX = 0x0f;   // V11.65 and later
        public const byte STATUS_ANA9 = 0x10;   // V12.30+
        public const byte STATUS_ANA10 = 0x11;   // V12.30+
        public const byte STATUS_ANA11 = 0x12;   // V12.30+
        public const byte STATUS_ANA12 = 0x13;   // V12.30+
        public const byte STATUSPOL_BFLAG = 0x00;
        public const byte STATUSPOL_AFLAG = 0x01;
        /// <summary>
        /// This is a ushort sentinel that cannot be represented in the byte-typed status codes
        /// around it.
        /// </summary>
        public const ushort STATUS_NA = 0xffff;
        public const byte STATUS_OPEN = 0x00;       // value of STATUS_...CLOSED
        public const byte STATUS_CLOSED = 0x01;       // "
        public const byte ANAFLAG_TYPE_OVER = 0x01;       // These are logged in GE Sentry.
        public const byte ANAFLAG_TYPE_UNDER = 0x02;
        public const byte ANAFLAG_TYPE_WINDOW_IN = 0x03;
        public const byte ANAFLAG_TYPE_WINDOW_OUT = 0x04;
        public const byte ANAFLAG_TYPE_DIGTHRESH = 0x05;  // 1.5+ volt threshold

        // THESE ARE CODES FOR SPECIAL CODES
        public const byte SPECCODE_OPENDELTA = 0x01;
        public const byte SPECCODE_RALSANIX = 0x02;     // 3 dig, 2 an for AMN07 & 08
        public const byte SPECCODE_BRAZIL = 5;           // handles V3.XP, may need updating
        public const byte SPECCODE_LANLADEX = 6;           // LanlaDex Interupter

        // THESE ARE ERRORS
        public const byte ERR_STAT_FAIL = 0x01;
        public const byte ERR_MON_FAIL = 0x02;
        public const byte ERR_PARMS_FAIL = 0x03;
        public const byte ERR_ETI_FAIL = 0x04;       // iff not valid for V2, protector is bad
        public const byte ERR_FAULT_FAIL = 0x05;
        public const byte ERR_V2XD_FAIL = 0x06;
        public const byte ERR_VAL_NA = 0x07;
        public const byte ERR_PARM_NA = 0x08;
        public const byte ERR_MODE_NA = 0x09;
        public const byte ERR_READ_FAIL = 0x0a;
        public const byte ERR_NOT_INIT = 0x0b;
        public const byte ERR_VER_NA = 0x0c;       // if what has version
        public const byte ERR_V2DATE_FAIL = 0x0d;
        public const byte ERR_CMD_FAIL = 0x0e;       // put command fail, from Relay
        public const byte ERR_DOIT_NA = 0x0f;       // what def not found
        public const byte ERR_WAVE_FAIL = 0x10;       // errordoing something with GetWaves
        public const byte ERR_BAUD_FAIL = 0x11;       // probably invalid baudrate
        public const byte ERR_VAL_INVALID = 0x12;         // if val is parsed as invalid somehow
        public const byte ERR_NULL_PTR = 0x13;         // if an invalid pointer is passed in
        public const byte ERR_INCOMPATABLE = 0x14;        // if firmware / protector combo is incompatable
        public const byte ERR_LOGO_FAIL = 0x15;
        public const byte ERR_LOGO_NOADDR = 0x16;        // if trying to be used w/o an address
        public const byte ERR_V2CT_FAIL = 0x17;        // failed to read ct info from relay
        public const byte ERR_V3XP_FAIL = 0x18;
        public const byte ERR_CHC_FAIL = 0x19;
        public const byte ERR_PARMRANGE = 0x1a;        // parm to Set in not in allowable range
        public const byte ERR_NC_FAIL = 0x1b;        // fail to read NC
        public const byte ERR_BUCKET_FAIL = 0x1c;
        public const byte ERR_RELAY_TOO_NEW = 0x1d;        // relay is newer than api version
        public const byte ERR_FFT_FAIL = 0x1e;        // failed to read fft
        public const byte ERR_DNP_FAIL = 0x1f;
        public const byte ERR_NOTSUPPORTED = 0x20;
        public const byte ERR_DNPPROFW_FAIL = 0x21;        // failed to write dnp profile
        public const byte ERR_DNPPROFR_FAIL = 0x22;        // failed to read dnp profile
        public const byte ERR_DNPPROF_WRONGVER = 0x23;        // dnp profile has incompatable version
        public const byte ERR_DNPPROF_CONV = 0x24;
        public const byte ERR_CMD_NA = 0x25;  // V11_37 COMMAND IS NOT AVAILABLE IN THIS FIRMWARE
        public const byte ERR_NOTSAFEFORCLOSE = 0x26;        // not possible to close because params not set for safe close
        public const byte ERR_RMS_RD_FAIL = 0x27;        // fail to read v2 RMSTX settings
        public const byte ERR_RMS_WR_FAIL = 0x28;        // fail to write v2 RMSTX settings
        public const byte ERR_METADATA_RD_FAIL = 0x29;        // fail to read v2 metadata
        public const byte ERR_DNPVAL_FAIL = 0x2a;  // fail to read v2 dnp values
        public const byte ERR_NETCFG_RD_FAIL = 0x2b;
        public const byte ERR_NETCFG_WR_FAIL = 0x2c;
        public const byte ERR_PORTCLOSED = 0x2d;
        public const byte ERR_UNKNOWN = 0x2e;  // unknown fail
        public const byte ERR_READFROMSIMRELAY = 0x2f;
        public const byte ERR_WRONGVALUETYPE = 0x30;
        /// <summary>
        /// This is the only error constant typed uint, so comparing it with a byte return needs a
        /// widening conversion.
        /// </summary>
        public const uint ERR_BUFFERSIZE = 0x31;
        public const byte ERR_COMM_FAIL = 0x32;
        public const byte ERR_NO_FIRMWARE = 0x33;

        // CRC CODES
        public const byte NOSOH = 0x01;
        public const byte NOTSOH = 0x02;
        public const byte NOCMD = 0x03;
        public const byte NOLEN = 0x04;
        public const byte NODAT = 0x05;
        public const byte NOCSUM = 0x06;
        public const byte BADCSUM = 0x07;

        // communications errors
        public const byte PUTPKTGOTACK = 0x08;
        public const byte PUTPKTNOACK = 0x09;

        // WAVES
        public const byte WAVES_I = 0x01;
        public const byte WAVES_V = 0x02;

        // LOG / FAULT REASON
        public const byte REASON_TRIP = 0x00;
        public const byte REASON_CLOSE = 0x01;
        public const byte REASON_AUXTRIGGER = 0x02;

        // FFT Catagories
        public const byte FFT_N1 = 0x01;
        public const byte FFT_N2 = 0x02;
        public const byte FFT_N3 = 0x03;
        public const byte FFT_I1 = 0x04;
        public const byte FFT_I2 = 0x05;
        public const byte FFT_I3 = 0x06;

        // DNP Profiles
        public const byte DNPProfile_F = 0x01; // factory
        public const byte DNPProfile_R = 0x02; // remote: what the relay is currently using
        public const byte DNPProfile_FC = 0x03; // What's in the V2 flash file
        public const byte DNPProfile_RCopy = 0x04; // to prevent remote users from effecting PRM

        // CheckClose results
        public const byte CHECKCLOSE_OK = 0x00;
        public const byte CHECKCLOSE_NOGOOD = 0x01;
        public const byte CHECKCLOSE_COMMERR = 0x02;

        // FREQ enumerations (CT Ratio, SET_CT protector command)
        public const byte FREQ_45 = 0x01;
        public const byte FREQ_RED = 0x01;
        public const byte FREQ_50 = 0x02;
        public const byte FREQ_BLUE = 0x02;
        public const byte FREQ_55 = 0x03;
        public const byte FREQ_GREEN = 0x03;
        public const byte FREQ_62 = 0x04;
        public const byte FREQ_YELLOW = 0x04;
        public const byte FREQ_UNKNOWN = 0x05;

        // packet pointer sizes
        public const uint STATSIZE = 36;       // maximum status from ETI
        public const uint PARMSSIZE = 260;          // maximum parameters
        public const uint ETISIZE = 40;       // maximum ETI response
        public const uint MONSIZE = 260;      // maximum relay variables
        public const uint FAULTSIZE = 20;           // maximum fault-result variables
        public const uint v2XDSIZE = 4;        // size of 2byte xd + 2byte extra xd flags
        public const uint v2DateSIZE = 4;       // size of date
        public const uint v3XPSIZE = 8;       // size of v3XPSpecial data, plus extra two bytes for breakout flags (19.32 = 96)
        public const uint CHCSIZE = 16;      // size of CHC data
        public const uint NCSIZE = 16;       // maximum Nuisance Cycle info
        public const uint LOGOSIZE = 40;
        public const uint RMSPOSSIZE = 4;      // stores 2 bytes rmsx and 2 bytes of l1px and l2px;
        public const uint BUCKETSIZE = 20;      // maximum Bucket Info (max 16 chars, 4 longs)
        public const uint DNPSIZE = 70;       // DNP Settings stuff
        public const uint RMSTXSIZE = 260;   // see RMSTX_XXX values
        public const uint METADATASIZE = 260;   // see METADATA_XXX values
        public const uint PVHISTSIZE = 60;
        public const uint NETWORKCFGSIZE = 150;   // see VAL_NET_...
        // see LOG_NPSTAT_
        public const byte RelayAPI_APIDATVER = 0x01;   // API struct version

        // packet sizes
        public const uint FFTSIZE = 64;       // maximum fft values
        /// <summary>
        /// The buffer is sized well above the 1448-byte file maximum noted here. Pass the array
        /// length as n to the profile calls.
        /// </summary>
        public const uint DNPPROFSIZE = 5000;       // 1448 max for the file
        public const uint DNPVALUESIZE = 5000;       // 1448 max for the file
        /// <summary>
        /// 0x7a120 is 500000 entries. Waveform arrays passed to GetWaves must be at least this long
        /// per channel unless len limits the transfer.
        /// </summary>
        public const uint WAVESIZE = 0x7a120;    // maximum waveform buffer

        public const byte SETTINGSBUF_VALID = 0;    // byte that the api wants to see to see contents valid
        public const byte SETTINGSBUF_VALUE = 1;    // that that the api wants to see to see contents valid
        public const byte LOG_NPSTAT_UNKNOWN = 0;    // unknown
        public const byte LOG_NPSTAT_OPEN_SUCCESS = 1;
        public const byte LOG_NPSTAT_CLOSE_SUCCESS = 2;
        public const byte LOG_NPSTAT_OPEN_FAIL = 3;
        public const byte LOG_NPSTAT_CLOSE_FAIL = 4;
        public const uint BIGBUFSIZE = 1488;

        // GetValue(WHAT), GetUnits() and return-code names
        public const ushort RCMD_SERIAL_NUMBER = VAL_SERIAL;
        public const ushort RCMD_RELAY_TYPE = VAL_RELAYTYPE;
        public const ushort RCMD_READ_VOLTAGE = VAL_VOLTAGE;
        public const ushort RCMD_CODE_DATE = VAL_CODEDATE;
        public const ushort RCMD_GET_USER = VAL_NULL;           // only the status is checked
        public const ushort RCMD_SECONDARY_AMPS = PARM_CTRATIO; // CT ratio, primary amps per 5 A
        public const byte RCMD_RELAY_MA = U_RELAY;
        public const byte RCMD_BUS_AMPS = U_PROTECTOR;
        public const byte RCMD_PERCENT_CT = U_PERCENT;
        public const byte RESPONSE_OK = 0x00;

        // GetValue(WHAT)
        public enum RelayAPIValues
        {
            IsNotFactoryDefault = VAL_FACDEFAULTS,
            FWUpgResetReqd = VAL_DNPPROF_RELAYVER,
            IsActivated = VAL_VERSION,
            RelayType = VAL_RELAYTYPE,
            RelayManufacturer = VAL_RELAYTYPE,
            CodeDateHex = VAL_CODEDATE,
            WindingVoltageLoPart = VALMASK + 233,
            WindingVoltageHiPart = VALMASK + 234,
            RelayValidForProgramming = VAL_HASDNPPROFILES,
            ProfileIsDefault = VAL_DNPPROF_DEFAULTS,
            ProfModDateTime0 = VAL_DNPPROF_F_HASH_0,
            ProfModDateTime1 = VAL_DNPPROF_F_HASH_1,
            ProfBldDateTime0 = VAL_DNPPROF_F_HASH_2,
            ProfBldDateTime1 = VAL_DNPPROF_F_HASH_3,
            DevProfModDateTime0 = VAL_DNPPROF_R_HASH_0,
            DevProfModDateTime1 = VAL_DNPPROF_R_HASH_1,
            DevProfBldDateTime0 = VAL_DNPPROF_R_HASH_2,
            DevProfBldDateTime1 = VAL_DNPPROF_R_HASH_3,
        }

        // return codes
        public enum ReturnCodes
        {
            PortNotConnected = ERR_PORTCLOSED,
            ObsoleteFirmware = ERR_NO_FIRMWARE,
            CommFailure = ERR_COMM_FAIL,
            FutureFirmware = ERR_RELAY_TOO_NEW,
            IdentMisMatch = ERR_DNPPROF_WRONGVER,
            FirmwareMisMatch = ERR_INCOMPATABLE,
            ParameterOutOfRange = ERR_PARMRANGE,
            FileWriteException = ERR_UNKNOWN,
        }

        // SetParm(WHAT): tags not tracked by the API
        public enum RelayAPIParameters
        {
            SOTF = 193,
            CTI = 194,
            TSRephaseWINDid = 195,
            TSRephaseWINDth = 196,
            SEF = 197,
            HLAbyTOC = 198,
            NumParms = MAXPARMS,
        }

        // GetValue(WHAT)
        public enum RelayParm
        {
            iRP_USERAREASTART = VALMASK,
            iRP_PRODNUM = VAL_SERIAL,
            iRP_COMPANY = VAL_RELAYTYPE,
            iRP_SERVICEVOLTS = VAL_VOLTAGE,
            iRP_CODEDATE = VAL_CODEDATE,
        }

        public enum Error
        {
            APP_SUCCESS = RESPONSE_OK,
            APP_COMMUNICATION_ERROR = ERR_COMM_FAIL,
            APP_INSTRUMENT_ERROR = ERR_UNKNOWN,
        }

        // values of VAL_RELAYTYPE
        public enum RelayType
        {
            T_RXIW2a = TYPE_WH,
            T_RXIW3 = TYPE_GE,
        }

        public enum RelayManufacturer
        {
            GE = TYPE_GE,
        }

        // DoIt(WHAT)
        public enum RelayAPICommands
        {
            Unblock = DO_UNBLOCK,
            Defaults = DO_DEFAULTS,
            ForceSetDateTime = DO_SETRTC,
        }

        // SetUnits(UNITS)
        public enum ParameterUnits
        {
            Secondary = U_RELAY,
        }

        // GetApiInfo(WHAT)
        public enum APIInfo
        {
            DataSource = INFO_DATAFROMFILE,
        }

        #region relay commands

        // calls
        #region commands ported from "RelayAPI.h"

        /* INIT RELAY PUT/GET/SETBAUD FUNCTION_POINTERS */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "InitRelay")]
        public static extern byte InitRelay(fpRelayAPI_setbaud fp_setbaud, fpRelayAPI_get fp_get, fpRelayAPI_put fp_put, fpRelayAPI_flush flush, fpRelayAPI_delay delay);
        /* SETUNITS */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "SetUnits")]
        public static extern void SetUnits(byte _Units, byte _Scaled);
        /* GETUNITS */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetUnits")]
        public static extern byte GetUnits();
        /* GET SCALING */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetScaling")]
        public static extern byte GetScaling();
        /* FREERELAY */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "FreeRelay")]
        public static extern void FreeRelay();
        /* READRELAY */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "ReadRelay")]
        public static extern byte ReadRelay();
        /* READMON */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "ReadMon")]
        public static extern byte ReadMon();
        /* READMON STAT*/
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "ReadMonStat")]
        public static extern byte ReadMonStat();
        /* PROGRELAY CALLS OEM_DO_PSCAL */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "ProgRelay")]
        public static extern byte ProgRelay();
        /* SETPARM */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "SetParm")]
        public static extern byte SetParm(ushort what, int val);
        /* GETPARM */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetParm")]
        public static extern byte GetParm(ushort what, out int val);
        /* GETVAL */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetVal")]
        public static extern byte GetVal(ushort what, out int val);
        /* GETVALUE[.] */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetValue")]
        public static extern byte GetValue(ushort what, out int val);

        /* CALLS OEM_DO_xxx commands */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "DoIt")]
        public static extern byte DoIt(ushort what, int val);
        /* CHECKS THE CT SPECIAL BIT */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "CTSpecial")]
        public static extern byte CTSpecial();
        /* SETS THE RELAY TO FACTORY DEFAULTS WITHOUT RELAY RESETTING */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "SetToDefaults")]
        public static extern byte SetToDefaults();
        /* CALLS GETPARM FOR ALL OF THE PARMS THAT RELAYAPIMOD.DLL READS */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "ParmsCheck")]
        public static extern byte ParmsCheck();
        /* GETS API INFO */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetAPIInfo")]
        public static extern byte GetAPIInfo(ushort what, out int val);
        /* TO CHECK THE RELAYAPI LIBRARY CONTENT FOR CORRUPTION */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "CheckRead")]
        public static extern byte CheckRead();
        /* RETURNS THE CRC VALUE OF THE MOST RECENT PACKET FROM PROTECTOR */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetCRC")]
        public static extern ushort GetCRC();
        /* For the hook-in asynch functionality.  this hands over the updateProgress */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "SetProgressCallback")]
        public static extern byte SetProgressCallback(fpRelayAPI_ProgressUpdate _ProgressUpdateRX, fpRelayAPI_ProgressUpdate _ProgressUpdateTX);    // this is important!
        /* WIPES THE API'S KNOWLEDGE BASE */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "PurgeData")]
        public static extern void PurgeData();
        /* COMPARES V2 DATES BY HANDLING OFFENDING YEAR AFTER 2009
           RETURNS 0 FOR SAME DAY
           1 FOR D1 NEWER
           -1 FOR D2 NEWER */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "DateComp")]
        public static extern int DateComp(uint d1, uint d2);
        /* GET WAVEFORM CALL */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetWaves")]
        public static extern byte GetWaves(ushort which, ref ushort len,
            int[] VN1, int[] VN2, int[] VN3, int[] VDI1, int[] VDI2, int[] VDI3);
        /* GET DNP VALUES */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetDNPValues")]
        public static extern byte GetDNPValues(
            out ushort numAI, out ushort numBI, out ushort numAO, out ushort numBO, out ushort numBC,
            short[] AImap, short[] BImap, short[] AOmap, short[] BOmap, short[] BCmap,
            int[] AIval, int[] BIval, int[] AOval, int[] BOval, int[] BCval
            );
        /* READ DNP PROFILE TO BUFFER */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "ReadDNPProf")]
        public static extern byte ReadDNPProf();
        /* PROG THE DNP SETTINGS */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "ProgDNPProf")]
        public static extern byte ProgDNPProf();
        /* SET THE INTERNAL DNP PROFILE BUFFER */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "SetDNPProf")]
        public static extern byte SetDNPProf(byte[] dnpprof, uint n);
        /* GET INTERNAL DNP PROFILE BUFFER */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetDNPProf")]
        public static extern byte GetDNPProf(byte[] dnpprof, uint n, byte ForR);
        /* RETURN THE TRUE LENGTH OF F PROFILE */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "DNPProfileLen")]
        public static extern ushort DNPProfileLen(byte ForR);
        /* SAVE THE MANYPARMS STRUCT CONTENTS TO A BUFFER */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "SaveIt")]
        public static extern byte SaveIt(
            byte[] buf
            );
        /* RESTORE THE MANYPARMS STRUCT FROM A BUFFER */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "RestoreIt")]
        public static extern byte RestoreIt(
            byte[] buf
            );
        /* GET LOG CALL */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetLog")]
        public static extern byte GetLog(ref ushort len, out ushort reason, out ushort npStatus, out uint time,
            int[] VN1, int[] VN2, int[] VN3, int[] VI1, int[] VI2, int[] VI3, int[] VD1, int[] VD2, int[] VD3);
        /* GET LOG COUNT */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetLogCnt")]
        public static extern byte GetLogCnt(out short num, out uint time);
        /* STASH PARMS IN A BUFFER */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "StashParms")]
        public static extern byte StashParms();
        /* COMPARE STASHED SETTINGS WITH API STRUCT */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "CompareStashedParms")]
        public static extern byte CompareStashedParms();
        /* LOAD STASHED SETTINGS INTO API AND RELOAD */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "UseStashParms")]
        public static extern byte UseStashParms();
        /* GET THE LOGO CALL */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetLogo")]
        public static extern byte GetLogo(byte[] logostr);
        /* SET THE LOGO CALL */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "SetLogo")]
        public static extern byte SetLogo(byte[] logostr);
        /* SET LOGO COMM */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "SetLogoComm")]
        public static extern byte SetLogoComm(int RTU, int HC);
        /* GET LOGO COMM */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetLogoComm")]
        public static extern byte GetLogoComm(out int RTU, out int HC);
        /* USE THIS ONLY AFTER A SUCCESSFUL FIRMWARE UPGRADE */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "UpdateDNPProfileAfterFWUpgrade")]
        public static extern byte UpdateDNPProfileAfterFWUpgrade();
        /* GET SIM RELAY INFO COUNT */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetSimRelayCount")]
        public static extern short GetSimRelayCount();
        /* GET SIM RELAY INFO DESCSTRING */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetSimRelayDesc")]
        public static extern IntPtr GetSimRelayDesc(short whichSimRelay);
        /* SET SIM RELAY INFO COUNT */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "SetSimRelay")]
        public static extern short SetSimRelay(short whichSimRelay);
        /* SET STASHED/SAVED DNP SETTINGS
        Input: valid / val get put into e_parmsbuf_valid/e_parmsbuf_value respectively. */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "SetStashedParms")]
        public static extern byte SetStashedParms(int[] valid, int[] val);
        /* GET STASHED/SAVED DNP SETTINGS
        Input: valid / val get put into e_parmsbuf_valid/e_parmsbuf_value respectively. */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetStashedParms")]
        public static extern byte GetStashedParms(int[] valid, int[] val);
        /* GET FFT INFORMATION */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "GetFFT")]
        public static extern byte GetFFT(ref ushort len, float[] N1Mag, int[] N1Phase, float[] N2Mag, int[] N2Phase, float[] N3Mag, int[] N3Phase, float[] I1Mag, int[] I1Phase, float[] I2Mag, int[] I2Phase, float[] I3Mag, int[] I3Phase);
        /* CHECK TO SEE IF PROGMODULE ON BUFFER SCREWS WITH PARMS IN RELAY ON ANY PARM
        Output: returns a bool. */
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "isParmsBufferDirty")]
        public static extern byte isParmsBufferDirty();
        #endregion

        #endregion


        /// <summary>
        /// initalize relay api
        /// </summary>
        static RelayAPI()
        {
            // These statics are reset once per AppDomain, before the class is first used. After
            // that, nothing in this file clears them again.
            RelayAPIerror = 0;
            RelayAPIexceptionMsg = "";
            RelayAPIisConnected = false;
            portOpenOK = false;
            ePort = null;
        }

        #region ASYNC METHODS

        /// <summary>
        /// The blocking native call runs on a thread-pool thread so the UI thread stays responsive.
        /// The byte result is widened to int, and the library's error code comes back unchanged.
        /// </summary>
        public static async Task<int> ReadRelayAsync()
        {
            // Nothing here serializes calls. Two overlapping async calls would run the native
            // library on two threads at once over the same port callbacks.
            return await Task.Run(() => RelayAPI.ReadRelay());
        }

        public static async Task<int> ProgRelayAsync()
        {
            return await Task.Run(() => RelayAPI.ProgRelay());
        }

        public static async Task<int> ReadMonAsync()
        {
            return await Task.Run(() => RelayAPI.ReadMon());
        }

        public static async Task<int> ReadMonStatAsync()
        {
            return await Task.Run(() => RelayAPI.ReadMonStat());
        }

        /// <summary>
        /// val defaults to 0 for commands that take no argument. what takes a DO_ code.
        /// </summary>
        public static async Task<int> DoItAsync(ushort what, int val = 0)
        {
            return await Task.Run(() => RelayAPI.DoIt(what, val));
        }
        #endregion

        #region V PORT METHODS

        /// <summary>
        /// Hands the port to the library: the port becomes ePort, and its methods are held in the
        /// fp_* fields for as long as the library may call them back.
        /// </summary>
        public static byte Init(ETIPort port)
        {
            ePort = port;
            fp_setbaud = port.Setbaud;
            fp_get = port.GetChar;
            fp_put = port.PutChar;
            fp_flush = port.Flush;
            fp_delay = port.Delay;
            return InitRelay(fp_setbaud, fp_get, fp_put, fp_flush, fp_delay);
        }

        /// <summary>
        /// Does nothing if no port has been assigned (ePort starts out null) or it is closed.
        /// </summary>
        public static void ClosePort()
        {
            if (ePort != null && ePort.IsOpen)
                ePort.Close();
        }

        #endregion

        #region V UTIL METHODS

        public static byte GetValue(int what, out int val)
            => RelayAPI.GetValue((ushort)what, out val);

        /// <summary>
        /// ver = -1 reads the version from the relay. The hardware revision (VAL_VERSIONREV) is
        /// read and appended only when IncludeHardwareRevision is true.
        /// </summary>
        public static string FormatRelayVersion(int ver, bool IncludeHardwareRevision)
        {
            int rev = 0;
            if (ver == -1)
                RelayAPI.GetValue(RelayAPI.VAL_VERSION, out ver);
            if (IncludeHardwareRevision)
                RelayAPI.GetValue(RelayAPI.VAL_VERSIONREV, out rev);
            return RelayAPI.FormatRelayVersion(ver, rev);
        }

        public static string FormatRelayVersion(int ver = -1, int rev = 0)
        {
            // The defaults (-1, 0) mean "read from the relay". Passing ver = -1 with a nonzero rev
            // skips the reads and formats -1 as given. The GetValue return codes are ignored, so
            // on a failed read ver and rev hold whatever the library wrote to them.
            if (ver == -1 && rev == 0)
            {
                RelayAPI.GetValue(RelayAPI.VAL_VERSION, out ver);
                RelayAPI.GetValue(RelayAPI.VAL_VERSIONREV, out rev);
            }

            // The version is a 16-bit value with the major number in the high byte and the minor
            // number in the low byte. Any bits above 15 are discarded.
            int mjr = (ver >> 8) & 0xff;
            int mnr = ver & 0xff;
            // Bit 7 of the major byte marks a version whose bytes are plain binary numbers rather
            // than hex-digit pairs. It is masked off below before printing.
            if ((mjr & 0x80) > 0)
            {
                int actualmjr = mjr & 0x7f;
                int actualmnr = mnr;
                // With the flag set, a major of 9 whose minor is below 100 prints as a two-digit
                // minor and ignores rev. For example, 0x8902 becomes "09.02", not "09.002".
                if (actualmjr == 9 && actualmnr < 100)  // Filters 9.02 special case.
                    return actualmjr.ToString("D2") + "." + actualmnr.ToString("D2");
                else if (rev > 0)
                    return actualmjr.ToString("D2") + "." + actualmnr.ToString("D3") + "." + rev.ToString("D4");
                // The minor is padded to three digits, so 0x8C1E (major 12, minor 30) prints
                // "12.030". When rev is positive, a four-digit revision is appended, so rev 3100
                // gives "12.030.3100".
                return actualmjr.ToString("D2") + "." + actualmnr.ToString("D3");
            }

            // Pre-encoded versions keep the BCD-style byte pairs and print as hex, so 0x0902
            // becomes "09.02" and 0x1120 becomes "11.20". Decimal formatting would render 0x1120
            // as "17.32".
            return mjr.ToString("X2") + "." + mnr.ToString("X2");
        }

        /// <summary>
        /// Parsing is exact with the en-US culture, so the string must be exactly eight digits in
        /// month-day-year order. Returns false and sets dt to DateTime.MinValue when the string
        /// does not parse.
        /// </summary>
        public static bool HexDateToDateTime(string hexDate, out DateTime dt)
        {
            // Only this one pattern is accepted. Separators or two-digit years fail the parse.
            string[] dtf = new[] { "MMddyyyy" };
            var dateculture = new System.Globalization.CultureInfo("en-US");
            var dateStyle = System.Globalization.DateTimeStyles.None;
            if (DateTime.TryParseExact(hexDate,
                dtf, dateculture, dateStyle, out dt))
                return true;

            return false;
        }

        /// <summary>
        /// The int is printed as eight hex digits and then parsed as MMddyyyy. For example,
        /// 0x12312009 gives "12312009", which is 31 Dec 2009. Values with A to F digits, or with an
        /// impossible month or day, make the method return false.
        /// </summary>
        public static bool HexDateToDateTime(int hexDate, out DateTime dt)
            => RelayAPI.HexDateToDateTime(hexDate.ToString("X8"), out dt);

        #endregion
    }
}
