using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;

namespace FuncUtility
{
    /// <summary>
    /// Small helpers shared by the program's forms, settings and market-data handlers.
    /// </summary>
    public class Utils
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The whole number in the text, or 0 where it does not parse.
        /// </summary>
        public static int GetInt(string text)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>
        /// The number in the text, or 0 where it does not parse; exchange prices come as strings
        /// such as "0.0001" or "1E-05".
        /// </summary>
        public static decimal GetDecimal(string text)
        {
            decimal value;
            return decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static string SafeString(string text)
        {
            return text == null ? "" : text;
        }

        public static bool IsValidEmail(string text)
        {
            return text != null && Regex.IsMatch(text, @"^[\w.+-]+@[\w-]+(\.[\w-]+)+$");
        }

        /// <summary>
        /// Hex of the MD5 of the UTF-8 bytes.
        /// </summary>
        public static string MD5(string text)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Seconds since 1970-01-01 of the given time; callers pass DateTime.UtcNow.
        /// </summary>
        public static long Unix_TimeStamp(DateTime date)
        {
            return (long)(date - UnixEpoch).TotalSeconds;
        }

        /// <summary>
        /// The instant that many seconds after 1970-01-01 UTC, as local time.
        /// </summary>
        public static DateTime From_UnixTime(long seconds)
        {
            return UnixEpoch.AddSeconds(seconds).ToLocalTime();
        }

        /// <summary>
        /// Cuts the value to that many decimal places, without rounding.
        /// </summary>
        public static decimal RoundDecimalDrop(decimal value, int places)
        {
            decimal factor = 1;
            for (int i = 0; i < places; i++)
            {
                factor *= 10;
            }
            return Math.Truncate(value * factor) / factor;
        }

        /// <summary>
        /// The path of that file in the program's folder.
        /// </summary>
        public static string GetMapPath(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        public static byte[] GZipDecompress(byte[] data)
        {
            using (MemoryStream input = new MemoryStream(data))
            using (GZipStream gzip = new GZipStream(input, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                gzip.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
