using System;
using System.IO;
using System.Reflection;
using System.Windows;
using FieldPro.Properties;
using HexUploadLibNS;
using RelayAPINS;

namespace FieldPro.Misc
{
    /// <summary>
    /// Build flags and versions shared by every screen. This build is the standard field build: not
    /// a production, LanlaDex, in-house or beta build.
    /// </summary>
    public static class GlobalSetup
    {
        public static bool IsLanlaDexVersion { get; } = false;
        public static bool IsLanlaDexBuild { get; } = false;
        public static bool UseLanlaDexVaultLocation { get; } = false;
        public static bool IsInHouseVersion { get; } = false;
        public static bool IsProductionBuild { get; } = false;
        public static bool IsBetaVersion { get; } = false;

        /// <summary>
        /// Aux IO type of the connected relay, e.g. "H9F"; until one is read it is the type saved
        /// in the settings.
        /// </summary>
        public static string AuxIOType { get; set; } = Settings.Default.DefaultAuxType;

        /// <summary>
        /// The build date of the program, taken from its file.
        /// </summary>
        public static DateTime AppDate { get; } = File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location);

        public static string AppVersion { get; } = Assembly.GetExecutingAssembly().GetName().Version.ToString();

        public static string RelayAPIVersion { get; } = RelayAPI.APIVERSION.ToString();

        public static string HexUploadAPIVersion { get; } = HexUploadLib.HEXLIBVERSION.ToString();

        /// <summary>
        /// Centre of the main window on the screen, kept by the main window; dialogs shown off the
        /// UI thread are centred on it.
        /// </summary>
        public static Point MainWindowCenterPoint { get; set; }
    }
}
