/*
 * Wraps a native upload library through P/Invoke. Init hands it delegates that do serial I/O on an
 * ETIPort, plus two local readers that feed the chosen hex file line by line and report its line
 * count. A caller sets the file name, then either StartHexUpload runs the native upload on the
 * calling thread, or DoHexUpload runs it on a pool task and returns at once, with uploadRunning
 * tracking the run. The port, reader, file name and frwInfo are static state shared by every call,
 * so Init must come before any upload. Helpers pick the newest firmware file in a folder by the
 * date in its name.
 */
using WelviRen;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace HexUploadLibNS
{
    public static class HexUploadLib
    {
        /// <summary>
        /// Set by Init. StartHexUpload, DoHexUpload and GetHexLine dereference it, so calling them
        /// before Init throws on null.
        /// </summary>
        public static ETIPort ePort = null;
        private const string dllPath = "HexUploadLib.dll";

        /* Various constants */
        public const UInt16 HEXLIBVERSION = 260;
        public const UInt32 HEXLIBDATE = 0x12132019;
        public const UInt16 HEXLIBPROTOVER = 4;
        public const UInt16 MAX_RETRY = 5;

        /// <summary>
        /// Target ids are passed as a byte to the native calls. OpenHexFile also compares the
        /// device id from file metadata against TARGET_PAD and TARGET_PADRCVRDSP.
        /// </summary>
        public const UInt16 TARGET_MNPR9_WH = 1;
        public const UInt16 TARGET_MNPR9_GE = 2;
        public const UInt16 TARGET_MNPR196_COM = 3;
        public const UInt16 TARGET_NWPTESTBOX = 4;
        public const UInt16 TARGET_RMSTX = 5;
        public const UInt16 TARGET_RMSTX147 = 6;
        public const UInt16 TARGET_CAPSWITCH = 7;
        public const UInt16 TARGET_RMSTESTBOX = 8;
        public const UInt16 TARGET_AUXIOTESTER_OLD = 9;
        public const UInt16 TARGET_RMSTX158 = 10;
        public const UInt16 TARGET_PAD = 11;
        public const UInt16 TARGET_INCOMPIC = 12;
        public const UInt16 TARGET_RTMRCVRDSP = 13;
        public const UInt16 TARGET_PADRCVRDSP = 14;
        public const UInt16 TARGET_RTMDNP = 15;
        public const UInt16 TARGET_BTHEADPIC = 16;
        public const UInt16 TARGET_INCOMPIC_DIRECT = 17;
        public const UInt16 TARGET_AUXIOTESTER = 18;
        public const UInt16 TARGET_INCOMTORS232 = 19;

        /// <summary>
        /// Each value is a distinct bit, and MessageType.Error continues the series with 0x0008.
        /// </summary>
        public const UInt16 MSGTYPE_STATUS = 0x0001;
        public const UInt16 MSGTYPE_LOG    = 0x0002;
        public const UInt16 MSGTYPE_DEBUG  = 0x0004;

        public enum MessageType
        {
            Error = 0x0008,
        }

        /// <summary>
        /// Return codes of HexUploadLib_SetHexFileMetaData. OpenHexFile reads metadata only when it
        /// gets FILETYPE_FRWFILE.
        /// </summary>
        public const UInt16 FILETYPE_UNKNOWN = 0;
        public const UInt16 FILETYPE_HEXFILE = 1;
        public const UInt16 FILETYPE_SFILE = 2;
        public const UInt16 FILETYPE_FRWFILE = 3;

        public const UInt16 HEXLIB_INFO_APIVER = 1;
        public const UInt16 HEXLIB_INFO_APIDATE = 2;
        public const UInt16 HEXLIB_INFO_APIPROTO = 3;

        public const UInt16 HEXLIB_ERR_VAL_NA = 1;
        public const Byte   LANGUAGE_ENG  = 1;
        public const Byte   LANGUAGE_PTBR = 2;

        /* Functions imported from the DLL */
        [DllImport(dllPath)]
        public static extern byte HexUploadLib_GetAPIInfo(UInt16 what, out int val);
        [DllImport(dllPath)]
        public static extern void HexUploadLib_Free();
        [DllImport(dllPath)]
        public static extern byte HexUploadLib_DoHexUpload(Byte target);
        [DllImport(dllPath)]
        public static extern byte HexUploadLib_SendESC(byte target);
        [DllImport(dllPath)]
        public static extern byte HexUploadLib_SendReboot(byte target);
        [DllImport(dllPath)]
        public static extern byte HexUploadLib_SendDefaultProf(byte target);
        [DllImport(dllPath)]
        public static extern byte HexUploadLib_SetHexFileMetaData(byte[] firstline);
        [DllImport(dllPath)]
        public static extern void HexUploadLib_GetHexFileMetaData(out int devid, out int ver_maj, out int ver_min, out int fwdate, out int custcode);
        /// <summary>
        /// The lang argument takes LANGUAGE_ENG or LANGUAGE_PTBR.
        /// </summary>
        [DllImport(dllPath)]
        public static extern byte HexUploadLib_Init(
            fpHexUpload_setbaud fp_setbaud,
            fpHexUpload_get     fp_get,
            fpHexUpload_put     fp_put,
            fpHexUpload_putn    fp_putn,
            fpHexUpload_flush   flush,
            fpHexUpload_delay   delay,
            fpHexUpload_gethexline getHexLine,
            fpHexUpload_gethexlen  getHexLen,
            Byte lang /* language (1 = english, 2 = pt-br) */ );
        [DllImport(dllPath)]
        public static extern short HexUploadLib_SetProgressCallback(fpHexUpload_ProgressUpdate pu_cb);
        [DllImport(dllPath)]
        public static extern short HexUploadLib_SetMessageCallback( fpHexUpload_MessageUpdate mu_cb);

        /* function pointer used within the hexupload library, defined in the DLL */
        public delegate void fpHexUpload_setbaud(Int32 baud);
        public delegate short fpHexUpload_get(UInt16 timeOut);
        public delegate void fpHexUpload_put(Byte c);
        public delegate void fpHexUpload_putn(IntPtr dat, UInt16 n, Byte sendSOH);
        public delegate void fpHexUpload_flush();
        public delegate void fpHexUpload_delay( UInt16 d );
        public delegate short fpHexUpload_gethexlen();

        /// <summary>
        /// The string is marshaled as a BSTR, so the native side receives a BSTR-allocated copy.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        public delegate String fpHexUpload_gethexline();
        public delegate short fpHexUpload_ProgressUpdate( UInt16 p );
        public delegate short fpHexUpload_MessageUpdate(UInt16 msgType, IntPtr msgPtr);

        /// <summary>
        /// These static fields keep the delegates reachable, so the garbage collector cannot
        /// reclaim them while the native library still holds function pointers to them. Locals
        /// would be collectable once Init returns.
        /// </summary>
        private static fpHexUpload_setbaud fp_setbaud;
        private static fpHexUpload_get fp_get;
        private static fpHexUpload_put fp_put;
        private static fpHexUpload_putn fp_putn;
        private static fpHexUpload_flush fp_flush;
        private static fpHexUpload_delay fp_delay;
        private static fpHexUpload_gethexlen fp_gethexlen;
        private static fpHexUpload_gethexline fp_gethexline;

        /// <summary>
        /// Hands the port and the hex file reader to the library; the delegates are held in the
        /// fp_* fields for as long as the library may call them back.
        /// </summary>
        public static byte Init(ETIPort port)
        {
            // ePort is stored first because GetHexLine calls ePort.Delay for every line it hands
            // to the library.
            ePort = port;
            fp_setbaud = port.Setbaud;
            fp_get = port.GetChar;
            fp_put = port.PutChar;
            fp_putn = port.PutN;
            fp_flush = port.Flush;
            fp_delay = port.Delay;
            fp_gethexline = GetHexLine;
            fp_gethexlen = GetHexLen;
            return HexUploadLib_Init(fp_setbaud, fp_get, fp_put, fp_putn, fp_flush, fp_delay, fp_gethexline, fp_gethexlen, LANGUAGE_ENG);
        }

        /* hex file reading component of the library */
        private static StreamReader hexFile = null;

        /// <summary>
        /// Reads the whole file named by fileName on each call, independent of the open reader. It
        /// returns 0 on any error, including a null file name.
        /// </summary>
        private static Int16 GetHexLen()
        {
            Int16 cnt;
            try
            {
                cnt = (Int16)File.ReadLines(fileName).Count(); 
            }
            catch
            {
                cnt = 0;
            }
            return cnt;
        }

        /// <summary>
        /// The finally block clears the field even if Close throws, so the next GetHexLine reopens
        /// the file instead of reusing a broken reader.
        /// </summary>
        public static void CloseHexFile()
        {
            try
            {
                if (hexFile != null)
                {
                    hexFile.Close();
                }
            }
            finally
            {
                hexFile = null;
            }
        }

        public static void RewindHexFile()
        {
            if (hexFile != null)
            {
                // Moving the stream alone is not enough. DiscardBufferedData drops text the reader
                // already buffered, which would otherwise be returned from the old position.
                hexFile.BaseStream.Position = 0;
                hexFile.DiscardBufferedData();
            }
        }

        /// <summary>
        /// Returns 0 when a reader is left open, even for an empty file, and 1 when no name is set
        /// or opening or reading fails. The first line is consumed here for metadata, so callers
        /// rewind if the library must see it.
        /// </summary>
        public static Int16 OpenHexFile()
        {
            String dec;
            Int32 devid = 0;
            Int32 ver_maj = 0;
            Int32 ver_min = 0;
            Int32 dt = 0;
            Int32 cust = 0;

            if (fileName == null)
            {
                hexFile = null;
                return 1;
            }
            try
            {
                // Closes any earlier reader before it opens a new one.
                CloseHexFile();
                hexFile = new StreamReader(File.OpenRead(fileName));

                // read the 1st line and pass it to the library
                dec = hexFile.ReadLine();
                if ( dec == null )
                {
                    // Empty file: the reader stays open with no lines, so the next GetHexLine
                    // returns null.
                    return 0;
                }
                // pass the 1st line to the lib, which will provide the device-id, firmware version, and firmware date
                if (HexUploadLib_SetHexFileMetaData(Encoding.ASCII.GetBytes(dec+"\0")) == FILETYPE_FRWFILE)
                {
                    HexUploadLib_GetHexFileMetaData(out devid, out ver_maj, out ver_min, out dt, out cust);
                    // Other ids add no label, only the version text.
                    if (devid == TARGET_PAD )
                    {
                        frwInfo = "PAD Firmware";
                    }
                    else if (devid == TARGET_PADRCVRDSP)
                    {
                        frwInfo = "PAD DSP Firmware";
                    }
                    ver_min = ver_min >> 4;  // upper nibble is minor version
                    // Each field is printed in hex, so a date stored as 0x03152021 reads as
                    // 03/15/2021. Example: ver_maj 2, ver_min 0x31 (shifted to 3) and that date
                    // give " v02.03 (03/15/2021)".
                    frwInfo += " v" + ver_maj.ToString("X2") + "." + ver_min.ToString("X2") + " (" + ((dt & 0xFF000000) >> 24).ToString("X2") +
                        "/" + ((dt & 0x00FF0000) >> 16).ToString("X2") + "/" + (dt & 0x0000FFFF).ToString("X4") + ")";
                }
            }
            catch
            {
                // Any exception leaves no reader, so the method falls through to return 1.
                if (hexFile != null)
                {
                    CloseHexFile();
                }
                hexFile = null;
            }
            if (hexFile != null)
            {
                return 0;
            }
            return 1;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        private static String GetHexLine()
        {
            try
            {
                if (hexFile == null)
                {
                    OpenHexFile();
                    if (hexFile == null)
                    {
                        return "";
                    }
                }
                var s = hexFile.ReadLine();
                ePort.Delay(1);
                return s;
            }
            catch
            {
                // After a failure the reader is cleared, so the next call reopens the file from
                // the top.
                if (hexFile != null)
                {
                    CloseHexFile();
                }
            }
            return "";
        }

        /// <summary>
        /// Read by OpenHexFile and GetHexLen. Setting it does not reopen an existing reader; that
        /// happens on the next OpenHexFile.
        /// </summary>
        private static string fileName = null;
        public static Int32 SetFileName(String f)
        {
            fileName = f;
            return 0;
        }

        // scan a filename ending in an 8-digit date and a 3-letter extension and return the date
        public static DateTime getDateFromFile(String fname, Boolean yearFirst)
        {
            // Takes the 8 characters before the final 12-character tail. For example,
            // "fw20200315.frw" yields "20200315". Names shorter than 12 characters, or text that
            // fails to parse, give DateTime.MinValue.
            CultureInfo provider = new CultureInfo("en-US");
            DateTime dt = new DateTime();
            String dt_str;

            if (fname.Length < 12)
            {
                return dt;
            }
            dt_str = fname.Substring(fname.Length - 12, 8);
            if (yearFirst)
            {
                DateTime.TryParseExact(dt_str, "yyyyMMdd", provider, DateTimeStyles.None, out dt);
            }
            else
            {
                DateTime.TryParseExact(dt_str, "MMddyyyy", provider, DateTimeStyles.None, out dt);
            }
            return dt;
        }

        /// <summary>
        /// Returns null for any null argument, and "" on error or when nothing matches. Names
        /// ending in .frw are parsed year-first and others month-first. The strict &gt; means the
        /// earliest listed file wins a tie, and a file whose date will not parse never beats the
        /// starting MinValue, so "" comes back if none parse.
        /// </summary>
        public static String findNewestFirmwareFile(String checkPath, String prefix, String ext)
        {
            String bestPath = "";
            DateTime bestDate = new DateTime();
            String[] files;
            if ((checkPath == null) || (prefix == null) || (ext == null))
            {
                return null;
            }
            try
            {
                // get the local pathname of the folder
                if (checkPath.StartsWith("file:"))  // parse out the file: format
                {
                    // A file: URI is converted to a local path before the directory is listed.
                    checkPath = new Uri(checkPath).LocalPath;
                }

                String searchPattern = prefix + "*." + ext;
                files = Directory.GetFiles(checkPath, searchPattern);

                if (files.Length == 0)
                {
                    return "";
                }

                // iterate through the list of files
                foreach (String f in files)
                {
                    // interpret the filename and get the date of the file
                    DateTime dt = getDateFromFile(f, ext == "frw");

                    // see if the date is newer than our current best
                    if (dt > bestDate)
                    {
                        bestDate = dt;
                        bestPath = f;
                    }
                }
            }
            catch
            {
                return "";
            }
            return bestPath;
        }

        /// <summary>
        /// Runs the whole upload on the calling thread. It returns 1 if the port is closed,
        /// otherwise the native result.
        /// </summary>
        public static int StartHexUpload(String fname, UInt32 target)
        {
            if (ePort.IsOpen == false)
            {
                return 1;
            }
            SetFileName(fname);
            OpenHexFile();
            // Rewinding after OpenHexFile makes the library receive the first line again, since
            // OpenHexFile consumed it for metadata.
            RewindHexFile();
            return HexUploadLib_DoHexUpload((Byte)target);
        }

        static Boolean canceled = false;
        /// <summary>
        /// Returns 0 as soon as the task is queued, not the upload outcome. The native result lands
        /// in ret inside the task, and callers poll uploadRunning to see when it ends.
        /// </summary>
        public static Byte DoHexUpload(UInt32 target)
        {
            Byte ret = 1;
            if (ePort.IsOpen == false)
            {
                return (1);
            }

            canceled = false;
            var uploadThread = Task.Run(() => 
            {
                // The flag is set inside the task, so right after DoHexUpload returns it may still
                // read false until the task starts.
                uploadRunning = true;
                // Checked again because the port may close between the outer check and the task
                // starting.
                if (ePort.IsOpen)
                {
                    OpenHexFile();
                    RewindHexFile();
                    ret = HexUploadLib_DoHexUpload((Byte)target);
                }
                uploadRunning = false;
            });
            return 0;
        }

        public static bool uploadRunning = false;
        public static bool UploadCanceled { get { return canceled; } }

        /// <summary>
        /// Accepts only the exact "MMddyyyy" form, for example "03152021" for March 15, 2021. It
        /// returns false and leaves dt at its default for anything else.
        /// </summary>
        static public Boolean HexDateToDateTime(String hexDate, out DateTime dt)
        {
            String[] formats = { "MMddyyyy" };
            CultureInfo provider = new CultureInfo("en-US");
            if (DateTime.TryParseExact(hexDate, formats, provider, DateTimeStyles.None, out dt))
            {
                return true;
            }
            return false;
        }
        static public Boolean HexDateToDateTime(Int32 hexDate, out DateTime dt)
        {
            // "X8" pads to eight hex digits, so 0x03152021 becomes "03152021" and parses as March
            // 15, 2021. A value whose hex form has letters fails.
            return HexDateToDateTime(hexDate.ToString("X8"), out dt);
        }

        /// <summary>
        /// Filled by OpenHexFile only for files whose metadata reports the frw type.
        /// </summary>
        public static string frwInfo = "";
    }
}
