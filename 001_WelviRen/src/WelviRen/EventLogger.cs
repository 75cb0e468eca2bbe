using System;
using System.IO;

namespace WelviRen
{
    /// <summary>
    /// Appends timestamped lines to a plain text log file; LogFile may be pointed elsewhere before
    /// the first write.
    /// </summary>
    public static class EventLogger
    {
        private static readonly object fileLock = new object();

        public static string LogFile { get; set; } = Path.Combine(Path.GetTempPath(), "WelviRen.log");

        public static void Write(string text)
        {
            lock (fileLock)
            {
                try
                {
                    File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "  " + text + Environment.NewLine);
                }
                catch (IOException)
                {
                }
            }
        }

        public static void Write(Exception ex, string text)
        {
            Write(text + "  " + ex);
        }

        /// <summary>
        /// Logs direction, port and the bytes as hex, e.g. "TX COM3: 01 10 00 10".
        /// </summary>
        public static void WriteComm(EventLoggerCommDir dir, byte[] buf, int offset, int count, string port)
        {
            Write(string.Format("{0} {1}: {2}", dir, port, BitConverter.ToString(buf, offset, count).Replace('-', ' ')));
        }

        public static void WriteComm(EventLoggerCommDir dir, string text, string port)
        {
            byte[] buf = System.Text.Encoding.ASCII.GetBytes(text);
            WriteComm(dir, buf, 0, buf.Length, port);
        }

        /// <summary>
        /// A single byte read; -1 (nothing read) is logged as such.
        /// </summary>
        public static void WriteComm(EventLoggerCommDir dir, int value, string port)
        {
            Write(string.Format("{0} {1}: {2}", dir, port, value < 0 ? value.ToString() : value.ToString("X2")));
        }

        /// <summary>
        /// Wraps a command's action so that each run is logged by the method's name before it runs.
        /// </summary>
        public static Action LogAction(Action action)
        {
            return () =>
            {
                Write("Action: " + action.Method.Name);
                action();
            };
        }
    }
}
