/*
 * Extension and static helpers that make strings display-safe, escaped or CSV-ready, test them for
 * digit, hex or whitespace content, and parse them into numbers, booleans, dates, enums, addresses
 * and URIs. Most parsers follow one pattern: start from a caller-supplied default, skip parsing
 * for null or empty input, and swallow any exception so the default comes back. The shorter
 * overloads forward a type default such as 0, false or null. Byte-count formatting picks a binary
 * unit through ScaledByteQuantity and traces through Global.Log.
 */
using System;
using System.Globalization;
using System.Net;
using System.Text;

namespace IXVEVO.Mobile.Helper
{
    public static class StringHelper
    {
        #region Module Fields
        private const string _defaultNullProxy = "<null>";
        #endregion

        #region Extension Functions
        /// <summary>
        /// Falls back twice: the string itself, then the caller's proxy, then "&lt;null&gt;" when
        /// both are null. An empty string is not null and is returned unchanged.
        /// </summary>
        public static string NullProxy(this string s, string proxy)
        {
            return s ?? proxy ?? _defaultNullProxy;
        }

        public static string NullProxy(this string s)
        {
            return s ?? _defaultNullProxy;
        }

        /// <summary>
        /// Drops every char that char.IsControl flags, tab, CR and LF included, so "a\tb\n" becomes
        /// "ab". Null gives null and "" gives "".
        /// </summary>
        public static string StripControls(this string s)
        {
            StringBuilder sb = null;
            if (s != null)
            {
                sb = new StringBuilder();
                foreach (char c in s)
                {
                    if (!char.IsControl(c))
                    {
                        sb.Append(c);
                    }
                }
            }
            if (sb != null)
            {
                return sb.ToString();
            }
            
            return null;
        }

        /// <summary>
        /// Escapes a string for use inside a C-style quoted literal. The eleven named cases become
        /// a backslash plus a letter or the char itself, printable chars pass through, and anything
        /// else becomes \x plus four lowercase hex digits, so U+0001 becomes \x0001. Null gives
        /// null.
        /// </summary>
        public static string MakeQuotable(this string s)
        {
            StringBuilder sb = null;
            if (s != null)
            {
                sb = new StringBuilder();
                foreach (char c in s)
                {
                    string str = null;
                    switch (c)
                    {
                        case '\0':
                            str = @"\0";
                            break;
                        case '\a':
                            str = @"\a";
                            break;
                        case '\b':
                            str = @"\b";
                            break;
                        case '\f':
                            str = @"\f";
                            break;
                        case '\n':
                            str = @"\n";
                            break;
                        case '\r':
                            str = @"\r";
                            break;
                        case '\t':
                            str = @"\t";
                            break;
                        case '\v':
                            str = @"\v";
                            break;
                        case '\'':
                            str = @"\'";
                            break;
                        case '"':
                            str = "\\\"";
                            break;
                        case '\\':
                            str = @"\\";
                            break;
                        default:
                            // Whitespace passes through raw here, so a char such as U+00A0 is kept
                            // as is. Tab, CR and the other named controls never reach this branch
                            // because their cases above match first.
                            if (char.IsLetterOrDigit(c) ||
                                char.IsPunctuation(c) ||
                                char.IsWhiteSpace(c) ||
                                char.IsSymbol(c)
                            )
                            {
                                str = c.ToString();
                            }
                            else
                            {
                                // The ushort cast with x4 pads to four hex digits, so U+007F
                                // yields \x007f.
                                str = string.Format(@"\x{0:x4}", (ushort) c);
                            }
                            break;
                    }
                    if (str != null)
                    {
                        sb.Append(str);
                    }
                }
            }
            if (sb != null)
            {
                return sb.ToString();
            }
            
            return null;
        }

        /// <summary>
        /// Quotes a field only when it has leading or trailing whitespace, CR, LF, form feed,
        /// vertical feed, a comma or a double quote. A quoted field has each inner quote doubled,
        /// so say "hi" becomes "say ""hi""". An inner tab alone does not trigger quoting. Null
        /// gives null.
        /// </summary>
        public static string FormatStringForCSV(string s)
        {
            string reply = null;
            if (s != null)
            {
                if (s != s.Trim() ||
                    s.Contains("\r") ||
                    s.Contains("\n") ||
                    s.Contains("\f") ||
                    s.Contains("\v") ||
                    s.Contains(",") ||
                    s.Contains("\""))
                {
                    reply = "\"" + s.Replace("\"", "\"\"") + "\"";
                }
                else
                {
                    reply = s;
                }
            }
            return reply;
        }

        /// <summary>
        /// True only for a non-empty string whose every char passes char.IsDigit, which also
        /// accepts non-ASCII Unicode decimal digits. Null and "" give false.
        /// </summary>
        public static bool IsDigits(this string str)
        {
            bool reply = false;
            if (!string.IsNullOrEmpty(str))
            {
                reply = true;
                foreach (char c in str)
                {
                    if (!char.IsDigit(c))
                    {
                        reply = false;
                        break;
                    }
                }
            }
            return reply;
        }

        /// <summary>
        /// Splits on the given separators and trims each piece that starts or ends with whitespace.
        /// Empty pieces are kept, so "a, ,b" split on ',' gives "a", "", "b". With no separators
        /// passed, String.Split splits on whitespace. Null input gives null.
        /// </summary>
        public static string[] TrimmedSplit(this string str, params char[] separator)
        {
            string[] parts = null;
            if (str != null)
            {
                parts = str.Split(separator);
                for (int i = 0; i < parts.Length; i++)
                {
                    if (parts[i] != null && parts[i].Length > 0)
                    {
                        // Checking only the two ends avoids a Trim call for pieces that have no
                        // outer whitespace.
                        if (char.IsWhiteSpace(parts[i][0]) || char.IsWhiteSpace(parts[i][parts[i].Length - 1]))
                        {
                            parts[i] = parts[i].Trim();
                        }
                    }
                }
            }
            return parts;
        }

        /// <summary>
        /// Uses the same non-empty, every-char rule as IsDigits but tests with IsHexDigit. A "0x"
        /// prefix fails because of the x.
        /// </summary>
        public static bool IsHexDigits(this string str)
        {
            bool reply = false;
            if (!string.IsNullOrEmpty(str))
            {
                reply = true;
                foreach (char c in str)
                {
                    if (!IsHexDigit(c))
                    {
                        reply = false;
                        break;
                    }
                }
            }
            return reply;
        }

        public static bool IsDigit(this char c)
        {
            return char.IsDigit(c);
        }

        /// <summary>
        /// Accepts whatever char.IsDigit accepts, plus ASCII A to F in either case.
        /// </summary>
        public static bool IsHexDigit(this char c)
        {
            bool reply = false;
            if (char.IsDigit(c))
            {
                reply = true;
            }
            else
            {
                switch (c)
                {
                    case 'A':
                    case 'B':
                    case 'C':
                    case 'D':
                    case 'E':
                    case 'F':
                    case 'a':
                    case 'b':
                    case 'c':
                    case 'd':
                    case 'e':
                    case 'f':
                        reply = true;
                        break;
                }
            }
            return reply;
        }

        /// <summary>
        /// Null-tolerant length: null and "" both give 0.
        /// </summary>
        public static int StringLength(this string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                return s.Length;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Treats null and "" as the same value. If a is null or empty, the result is whether b is
        /// too. Otherwise an ordinal, case-sensitive match is required, so ("", null) is true but
        /// ("x", null) is false.
        /// </summary>
        public static bool StringsAreEqual(string a, string b)
        {
            return
                !string.IsNullOrEmpty(a) ? string.Equals(a, b) : string.IsNullOrEmpty(b);
        }

        /// <summary>
        /// Any parse failure, whether bad format or overflow such as "4294967296" or "-1", is
        /// swallowed and the default returned. uint.Parse reads with the current culture.
        /// </summary>
        public static uint ParseUInt(this string str, uint defaultValue)
        {
            uint value = defaultValue;
            if (!string.IsNullOrEmpty(str))
            {
                try
                {
                    value = uint.Parse(str);
                }
                catch
                {
                }
            }
            return value;
        }

        /// <summary>
        /// Returns 0 for null, empty or unparsable text, which cannot be told apart from a real
        /// "0".
        /// </summary>
        public static uint ParseUInt(this string str)
        {
            return str.ParseUInt(0);
        }

        public static ulong ParseULong(this string str, ulong defaultValue)
        {
            ulong value = defaultValue;
            if (!string.IsNullOrEmpty(str))
            {
                try
                {
                    value = ulong.Parse(str);
                }
                catch
                {
                }
            }
            return value;
        }

        public static ulong ParseULong(this string str)
        {
            return str.ParseULong(0);
        }

        /// <summary>
        /// Case-insensitively maps y, yes, t, true and 1 to true, and n, no, f, false and 0 to
        /// false. Any other text keeps the default, including "on" or " yes" with a leading space,
        /// since nothing is trimmed.
        /// </summary>
        public static bool ParseBool(this string str, bool defaultValue)
        {
            bool value = defaultValue;
            if (!string.IsNullOrEmpty(str))
            {
                switch (str.ToLowerInvariant())
                {
                    case "y":
                    case "yes":
                    case "t":
                    case "true":
                    case "1":
                        value = true;
                        break;
                    case "n":
                    case "no":
                    case "f":
                    case "false":
                    case "0":
                        value = false;
                        break;
                }
            }
            return value;
        }

        public static bool ParseBool(this string str)
        {
            return str.ParseBool(false);
        }

        /// <summary>
        /// double.Parse here depends on the current culture's separators. The generic
        /// Parse&lt;T&gt; overload without a provider uses the invariant culture instead.
        /// </summary>
        public static double ParseDouble(this string str, double defaultValue)
        {
            double value = defaultValue;
            if (!string.IsNullOrEmpty(str))
            {
                try
                {
                    value = double.Parse(str);
                }
                catch
                {
                }
            }
            return value;
        }

        public static double ParseDouble(this string str)
        {
            return str.ParseDouble(0.0);
        }

        /// <summary>
        /// DateTime.Parse reads the text using the current culture's date formats.
        /// </summary>
        public static DateTime ParseDateTime(this string str, DateTime defaultValue)
        {
            DateTime value = defaultValue;
            if (!string.IsNullOrEmpty(str))
            {
                try
                {
                    value = DateTime.Parse(str);
                }
                catch
                {
                }
            }
            return value;
        }

        /// <summary>
        /// Returns the default when T is not an enum, the text is null or empty, or Enum.Parse
        /// throws. Enum.Parse also accepts a numeric string or comma-separated names, so "3" yields
        /// the value 3 even if no member has it.
        /// </summary>
        public static T ParseEnum<T>(this string str, T defaultValue, bool ignoreCase)
        {
            T value = defaultValue;
            if (!string.IsNullOrEmpty(str) && typeof (T).IsEnum)
            {
                try
                {
                    value = (T) Enum.Parse(typeof (T), str, ignoreCase);
                }
                catch
                {
                }
            }
            return value;
        }

        public static T ParseEnum<T>(this string str, T defaultValue)
        {
            return str.ParseEnum(defaultValue, false);
        }

        /// <summary>
        /// Falls back to default(T), which for an enum is the zero value whether or not a member
        /// defines it.
        /// </summary>
        public static T ParseEnum<T>(this string str, bool ignoreCase)
        {
            return str.ParseEnum(default(T), ignoreCase);
        }

        public static T ParseEnum<T>(this string str)
        {
            return str.ParseEnum<T>(false);
        }

        public static DateTime ParseDateTime(this string str)
        {
            return str.ParseDateTime(DateTime.MinValue);
        }

        /// <summary>
        /// Null or empty text and any parse failure return defaultValue. The one-argument overload
        /// passes null, so its failures give null.
        /// </summary>
        public static IPAddress ParseIPAddress(this string str, IPAddress defaultValue)
        {
            IPAddress value = null;
            if (!string.IsNullOrEmpty(str))
            {
                try
                {
                    value = IPAddress.Parse(str);
                }
                catch
                {
                }
            }
            return value ?? defaultValue;
        }

        public static IPAddress ParseIPAddress(this string str)
        {
            return str.ParseIPAddress(null);
        }

        /// <summary>
        /// new Uri(string) accepts only absolute URIs, so a relative path such as "docs/a" throws
        /// and the default is returned.
        /// </summary>
        public static Uri ParseUri(this string str, Uri defaultValue)
        {
            Uri value = null;
            if (!string.IsNullOrEmpty(str))
            {
                try
                {
                    value = new Uri(str);
                }
                catch
                {
                }
            }
            return value ?? defaultValue;
        }

        public static Uri ParseUri(this string str)
        {
            return str.ParseUri(null);
        }

        /// <summary>
        /// Null throws ArgumentNullException, while bad or empty text returns 0. Convert.ToInt32
        /// with base 16 accepts an optional 0x prefix and reads eight digits as two's complement,
        /// so "FFFFFFFF" gives -1.
        /// </summary>
        public static int ParseHexInt(this string str)
        {
            int value = 0;
            if (str == null)
            {
                throw new ArgumentNullException(str);
            }
            try
            {
                value = Convert.ToInt32(str, 16);
            }
            catch
            {
            }
            return value;
        }

        public static int ParseInt(this string str, int defaultValue)
        {
            int value = defaultValue;
            if (!string.IsNullOrEmpty(str))
            {
                try
                {
                    value = int.Parse(str);
                }
                catch
                {
                }
            }
            return value;
        }

        public static int ParseInt(this string str)
        {
            return str.ParseInt(0);
        }

        public static long ParseLong(this string str, long defaultValue)
        {
            long value = defaultValue;
            if (!string.IsNullOrEmpty(str))
            {
                try
                {
                    value = long.Parse(str);
                }
                catch
                {
                }
            }
            return value;
        }

        public static long ParseLong(this string str)
        {
            return str.ParseLong(0);
        }

        /// <summary>
        /// Converts with Convert.ChangeType and the given provider. Null text with a value-type T
        /// throws inside the try and yields the default, but with T string the result is null.
        /// </summary>
        public static T Parse<T>(this string str, T defaultValue, IFormatProvider provider) where T : IConvertible
        {
            T value = defaultValue;
            try
            {
                value = (T) Convert.ChangeType(str, typeof (T), provider);
            }
            catch
            {
            }
            return value;
        }

        /// <summary>
        /// Uses the invariant culture, so "1.5".Parse(0.0) gives 1.5 whatever the machine's
        /// regional settings.
        /// </summary>
        public static T Parse<T>(this string str, T defaultValue) where T : IConvertible
        {
            return str.Parse(defaultValue, CultureInfo.InvariantCulture);
        }
        #endregion

        #region Class Functions
        /// <summary>
        /// Passes every char of oldChars to the array overload. A null oldChars string is
        /// dereferenced here before the array overload's null check is reached.
        /// </summary>
        public static string ReplaceChars(this string str, string oldChars, char newChar)
        {
            return str.ReplaceChars(oldChars.ToCharArray(), newChar);
        }

        /// <summary>
        /// Runs one StringBuilder replace pass per listed char, so "a-b_c" with "-_" and ' ' gives
        /// "a b c". Null str gives null, and null oldChars returns str unchanged.
        /// </summary>
        public static string ReplaceChars(this string str, char[] oldChars, char newChar)
        {
            string reply = null;
            if (str != null)
            {
                if (oldChars != null)
                {
                    StringBuilder sb = new StringBuilder(str);
                    foreach (char oldChar in oldChars)
                    {
                        sb.Replace(oldChar, newChar);
                    }
                    reply = sb.ToString();
                }
                else
                {
                    reply = str;
                }
            }
            return reply;
        }

        /// <summary>
        /// Picks the largest power of 1024 the value reaches and divides by it. Values below 1024
        /// stay whole bytes. For example, 1536 gives 1.5 with "kB" and 1073741824 gives 1.0 with
        /// "GB". units is set on every path.
        /// </summary>
        public static double ScaledByteQuantity(ulong bytes, out string units)
        {
            double scaled = 0.0;
            units = null;
            if (bytes >= 1099511627776ul)
            {
                scaled = bytes/1099511627776.0;
                units = "TB";
            }
            else if (bytes >= 1073741824ul)
            {
                scaled = bytes/1073741824.0;
                units = "GB";
            }
            else if (bytes >= 1048576ul)
            {
                scaled = bytes/1048576.0;
                units = "MB";
            }
            else if (bytes >= 1024ul)
            {
                scaled = bytes/1024.0;
                units = "kB";
            }
            else
            {
                scaled = (double) bytes;
                units = "B";
            }
            return scaled;
        }

        public static string FormatByteCount(ulong bytes)
        {
            Global.Log.TraceIn("bytes={0}", bytes);
            string units;
            double scaled = ScaledByteQuantity(bytes, out units);
            // Plain bytes print the original integer with no decimals and other units print two,
            // so 512 gives "512 B" and 1536 gives "1.50 kB".
            string reply = (units.ToUpperInvariant() == "B")
                ? string.Format("{0} {1}", bytes.ToString(), units ?? string.Empty)
                : string.Format("{0:F2} {1}", scaled, units ?? string.Empty);
            Global.Log.TraceOut("Returning: {0}", reply);

            return reply;
        }

        /// <summary>
        /// Returns the trimmed text, or null for null, empty or all-whitespace input.
        /// </summary>
        public static string NullIfTrimmedEmpty(string str)
        {
            string reply = null;
            string s = (str == null) ? null : str.Trim();
            if (s != null && string.Empty != s)
            {
                reply = s;
            }
            return reply;
        }

        /// <summary>
        /// Removes every whitespace char, inner ones included, so " a b\tc " gives "abc". Null
        /// gives null.
        /// </summary>
        public static string RemoveWhitespace(this string str)
        {
            string result = null;
            if (str != null)
            {
                if (str.Length == 0)
                {
                    result = string.Empty;
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (char c in str.Trim())
                    {
                        if (!char.IsWhiteSpace(c))
                        {
                            sb.Append(c);
                        }
                    }
                    result = sb.ToString();
                }
            }
            return result;
        }

        public static bool ContainsWhitespace(this string str)
        {
            bool result = false;
            if (str != null && str.Length > 0)
            {
                foreach (char c in str)
                {
                    if (char.IsWhiteSpace(c))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Cuts only when the string is longer than maxLen and both the string and maxLen are
        /// longer than the ellipsis. It then keeps maxLen minus the ellipsis length chars and
        /// appends the ellipsis, for a total of exactly maxLen. "abcdefghij" with maxLen 6 gives
        /// "abc...", and maxLen 3 with "..." cuts nothing.
        /// </summary>
        public static string Snippet(this string str, int maxLen, string ellipses)
        {
            string reply = str;
            if (str != null && ellipses != null && 
                maxLen >= 0 && str.Length > ellipses.Length && maxLen > ellipses.Length &&
                reply.Length > maxLen)
            {
                reply = reply.Substring(0, maxLen - ellipses.Length) + ellipses;
            }
            return reply;
        }

        public static string Snippet(this string str, int maxLen)
        {
            return str.Snippet(maxLen, "...");

        }

        /// <summary>
        /// Linear scan for the char; null gives false.
        /// </summary>
        public static bool Contains(this string str, char ch)
        {
            bool contains = false;
            if (str != null)
            {
                foreach (char c in str)
                {
                    if (ch == c)
                    {
                        contains = true;
                        break;
                    }
                }
            }
            return contains;
        }
        #endregion
    }
}
