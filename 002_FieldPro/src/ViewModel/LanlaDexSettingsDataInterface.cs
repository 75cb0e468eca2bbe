using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Settings strings as the LanlaDex vault hands them out: two decimal digits of API version,
    /// the saved settings as hex pairs, and 32 hex digits of MD5 checksum over the version and
    /// settings text.
    /// </summary>
    public static class LanlaDexSettingsDataInterface
    {
        public static bool CheckValidSettingsString(string settingsString)
        {
            if (settingsString == null || settingsString.Length <= 34 || settingsString.Length % 2 != 0)
                return false;
            if (!settingsString.Take(2).All(char.IsDigit) || !settingsString.Skip(2).All(Uri.IsHexDigit))
                return false;

            string body = settingsString.Substring(0, settingsString.Length - 32);
            using (MD5 md5 = MD5.Create())
            {
                string sum = string.Concat(md5.ComputeHash(Encoding.ASCII.GetBytes(body)).Select(b => b.ToString("X2")));
                return string.Equals(sum, settingsString.Substring(body.Length), StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
