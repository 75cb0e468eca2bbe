/*
 * Records which WH and GE radio firmware files are available, with their dates and versions, and
 * fills that record from a firmware file on disk. GetFirmwareFileData takes a .hex or .frw path;
 * for a .hex path it builds the matching .frw name, prefers the .frw header read through
 * HexUploadLib, and otherwise falls back to parsing the .hex file name. CopyFirmwareInfo merges
 * one side or both sides of one record into another. On failure ErrorMessage is set and false is
 * returned, and FWAvailable is set only on success.
 */
using WelviRen;
using HexUploadLibNS;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;

namespace FieldPro.Misc
{
    /// <summary>
    /// WH starts at 1, so 0 is not a named member; CopyFirmwareInfo treats 0 the same as All.
    /// </summary>
    public enum FirmwareInfoCopyType { WH = 1, GE, All };

    public class FirmwareInfo
    {
        public string WHFirmwareFileName { get; set; } = null;
        public string GEFirmwareFileName { get; set; } = null;
        public DateTime WHFirmwareDate { get; set; } = new DateTime();
        public DateTime GEFirmwareDate { get; set; } = new DateTime();
        public double WHFirmwareVersion { get; set; } = 0.0;
        public double GEFirmwareVersion { get; set; } = 0.0;
        public string ErrorMessage { get; set; } = null;
        public bool FWAvailable { get; set; } = false;
        protected static readonly ResourceManager rm = new ResourceManager("FieldPro.Properties.Resources", Assembly.GetExecutingAssembly());
        /// <summary>
        /// A version of 1.25 gives "1.25 " followed by the date as MM/dd/yyyy, while a version of
        /// 0.0 drops the number and shows only the date.
        /// </summary>
        public string WHFirmwareInfo
        { get { return WHFirmwareVersion != 0.0 ? String.Format("{0:F2} {1:MM/dd/yyyy}", WHFirmwareVersion, WHFirmwareDate) : String.Format("{0:MM/dd/yyyy}", WHFirmwareDate); } }
        public string GEFirmwareInfo
        { get { return GEFirmwareVersion != 0.0 ? String.Format("{0:F2} {1:MM/dd/yyyy}", GEFirmwareVersion, GEFirmwareDate) : String.Format("{0:MM/dd/yyyy}", GEFirmwareDate); } }

        public FirmwareInfo()
        {
            FWAvailable = false;
        }

        /// <summary>
        /// Copies the file name, date and version of the chosen side from inVal into outVal and
        /// leaves the other side untouched; FWAvailable follows inVal whichever side is copied.
        /// outVal must already hold an instance, because its properties are assigned rather than
        /// the reference replaced, and the method returns true in every case.
        /// </summary>
        public static bool CopyFirmwareInfo (ref FirmwareInfo outVal, FirmwareInfo inVal, FirmwareInfoCopyType copyType = FirmwareInfoCopyType.All)
        {
            if ((copyType == 0) || (copyType == FirmwareInfoCopyType.All) || (copyType == FirmwareInfoCopyType.WH))
            {
                outVal.WHFirmwareFileName = inVal.WHFirmwareFileName;
                outVal.WHFirmwareDate = inVal.WHFirmwareDate;
                outVal.WHFirmwareVersion = inVal.WHFirmwareVersion;
                outVal.FWAvailable = inVal.FWAvailable;
            }
            if ((copyType == 0) || (copyType == FirmwareInfoCopyType.All) || (copyType == FirmwareInfoCopyType.GE))
            {
                outVal.GEFirmwareFileName = inVal.GEFirmwareFileName;
                outVal.GEFirmwareDate = inVal.GEFirmwareDate;
                outVal.GEFirmwareVersion = inVal.GEFirmwareVersion;
                outVal.FWAvailable = inVal.FWAvailable;
            }
            return true;
        }

        /// <summary>
        /// Fills only the side named by the file and keeps whatever the other side already held; a
        /// null fwInfo returns false without any file access.
        /// </summary>
        public static bool GetFirmwareFileData(string firmwareFileName, ref FirmwareInfo fwInfo)
        {
            String strLine = null;
            StreamReader FWFile = null;

            if (fwInfo == null)
                return (false);

            try
            {
                String ext = Path.GetExtension(firmwareFileName);
                String frwFileName = null;
                String hexFileName = null;

                // get filenames both for .frw and .hex
                if (ext.Equals(".hex", StringComparison.OrdinalIgnoreCase))
                {
                    hexFileName = firmwareFileName;
                    DateTime hexDateTmp;
                    // Characters 11 to 18 of the name hold a date, and the .frw name is built from
                    // the first 10 characters, "_", and that date as yyyyMMdd, in the same folder.
                    // A name shorter than 19 characters throws in Substring and ends in the catch
                    // below.
                    HexUploadLib.HexDateToDateTime(Path.GetFileNameWithoutExtension(firmwareFileName).Substring(11, 8), out hexDateTmp);
                    frwFileName = Path.Combine(Path.GetDirectoryName(firmwareFileName), Path.GetFileNameWithoutExtension(firmwareFileName).Substring(0, 10) + "_" + hexDateTmp.ToString("yyyyMMdd") + ".frw");
                }
                else if (ext.Equals(".frw", StringComparison.OrdinalIgnoreCase))
                {
                    frwFileName = firmwareFileName;
                }

                // The .frw file wins even when a .hex path was given. For a .frw path hexFileName
                // stays null, so the .hex branch is skipped, and any other extension leaves both
                // names null and falls through to the missing-file error.
                if (File.Exists(frwFileName))
                {
                    FWFile = new StreamReader(File.OpenRead(frwFileName));

                    // Only the first line is read, because it holds the metadata header.
                    strLine = FWFile.ReadLine();

                    // An empty file, or a first line that the library does not report as an FRW
                    // file, leaves fwInfo's fields unchanged and still ends in success.
                    if (strLine != null)
                    {
                        if (HexUploadLib.HexUploadLib_SetHexFileMetaData(Encoding.ASCII.GetBytes(strLine)) == HexUploadLib.FILETYPE_FRWFILE)
                        {
                            int radioType, ver0, ver1, date, time;
                            // Reached only after the Set call has accepted the line as an FRW
                            // header.
                            HexUploadLib.HexUploadLib_GetHexFileMetaData(out radioType, out ver0, out ver1, out date, out time);
                            DateTime dtTmp;
                            HexUploadLib.HexDateToDateTime(date, out dtTmp);
                            if (radioType == HexUploadLib.TARGET_MNPR9_WH) // WH radio firmware
                            {
                                fwInfo.WHFirmwareFileName = frwFileName;
                                fwInfo.WHFirmwareDate = dtTmp;
                                double tempWHFWVer;
                                // The version is ver0 as two hex digits, a dot, and the first two
                                // of ver1's three hex digits: ver0 = 1 and ver1 = 0x250 give
                                // "01.25", which is 1.25. The invariant culture keeps the dot as
                                // the decimal point, and if a hex digit A to F appears, TryParse
                                // fails and the previous version remains.
                                if (Double.TryParse(ver0.ToString("X2") + "." + ver1.ToString("X3").Substring(0, 2), NumberStyles.Float, CultureInfo.InvariantCulture, out tempWHFWVer))
                                {
                                    fwInfo.WHFirmwareVersion = tempWHFWVer;
                                }

                            }
                            else if (radioType == HexUploadLib.TARGET_MNPR9_GE) // GE radio firmware
                            {
                                fwInfo.GEFirmwareFileName = frwFileName;
                                fwInfo.GEFirmwareDate = dtTmp;
                                double tempGEFWVer;
                                if (Double.TryParse(ver0.ToString("X2") + "." + ver1.ToString("X3").Substring(0, 2), NumberStyles.Float, CultureInfo.InvariantCulture, out tempGEFWVer))
                                {
                                    fwInfo.GEFirmwareVersion = tempGEFWVer;
                                }
                            }
                            else
                            {
                                // An unknown radio type fails here, and FWAvailable is not set.
                                fwInfo.ErrorMessage = "Incorrect frw type";
                                return (false);
                            }
                        }
                    }
                }
                else if (File.Exists(hexFileName))
                {
                    // This fallback runs only when no .frw file exists beside the .hex file. The
                    // side comes from the first two characters of the name and the date from
                    // characters 11 to 18, and no version is set on this path.
                    String tmpFileName = Path.GetFileNameWithoutExtension(hexFileName);
                    DateTime tmpTime;
                    HexUploadLib.HexDateToDateTime(tmpFileName.Substring(11, 8), out tmpTime);

                    if (tmpFileName.Substring(0, 2) == "WH")
                    {
                        fwInfo.WHFirmwareFileName = hexFileName;
                        fwInfo.WHFirmwareDate = tmpTime;
                    }
                    else if (tmpFileName.Substring(0, 2) == "GE")
                    {
                        fwInfo.GEFirmwareFileName = hexFileName;
                        fwInfo.GEFirmwareDate = tmpTime;
                    }
                    else
                    {
                        fwInfo.ErrorMessage = "Incorrect relay type";
                        return (false);
                    }
                }
                else // no .frw and no .hex files found
                {
                    // The error pairs the resource text with the path exactly as it was passed in.
                    fwInfo.ErrorMessage = rm.GetString("error_missing_file") + ": " + firmwareFileName;
                    return (false);
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown above, such as a short file name or an IO error, is logged
                // and also returned through ErrorMessage.
                string errMsg = rm.GetString("file_read_error") + ": " + ex.Message;

                EventLogger.Write(ex, (errMsg));
                
                fwInfo.ErrorMessage = errMsg;
                
                return (false);
            }
            finally
            {
                // Runs on every exit, including the early returns, so an opened reader is always
                // closed.
                if (FWFile != null)
                    FWFile.Close();
            }

            // Reached only when no branch returned false.
            fwInfo.FWAvailable = true;

            return (true);
        }
    }
}
