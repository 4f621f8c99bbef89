namespace IXVEVO.Mobile.Helper
{
    using System;
    using System.Collections;

    /// <summary>
    /// Converts between machine paths and portable forms such as "#Desktop#\x" or "%WinDir%\x". The
    /// symbol table is built once per process, so environment changes made later are not seen.
    /// </summary>
    public static class EnvironmentHelper
    {
        #region Named Constants
        public const char SpecialFolderDelimiter = '#';
        public const char EnvironmentVariableDelimiter = '%';
        #endregion

        #region Static Fields

        private static object _lock = new Object();
        private static NamedValue[] _symbolTable = null;
        /// <summary>
        /// Only variables that are set and non-empty when the table is built get a symbol.
        /// </summary>
        private static readonly string[] _environmentVariables =
        {
            "AppData",
            "WinDir",
            "SystemRoot",
            "AllUsersProfile",
            "CommonProgramFiles",
            "CommonProgramFiles(x86)",
            "LocalAppData",
            "ProgramData",
            "ProgramFiles",
            "ProgramFiles(x86)",
            "PSModulePath",
            "Public",
            "Temp",
            "Tmp",
            "UserProfile",
            "ProgramW6432",
            "CommonProgramW6432"
        };
        #endregion

        #region Static Class Constructor
        /// <summary>
        /// Static class constructor. Sets up the symbol table.
        /// </summary>
        static EnvironmentHelper()
        {
            lock (_lock)
            {
                SetupSymbolTable();
            }
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Converts a portable string to a local machine string
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetLocalPath(string str)
        {
            string localPath = str;

            // Check the preconditions
            if (null == str)
            {
                throw new ArgumentNullException("str");
            }

            // Expand any folder symbols 
            localPath = ExpandFolderSymbols(localPath);

            return localPath;
        }

        /// <summary>
        /// Converts a local machine string to a portable string.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetPortablePath(string str)
        {
            string portablePath = str;

            // Check the preconditions
            if (null == str)
            {
                throw new ArgumentNullException("str");
            }

            // Collapse any folder symbols 
            portablePath = CollapseFolderSymbols(portablePath);

            return portablePath;
        }
        #endregion

        #region Private Static Methods
        /// <summary>
        /// Replaces Folder symbols (e.g. #Desktop#, %WinDir%) with the corresponding
        /// special folder path or environment variable.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string ExpandFolderSymbols(string str)
        {
            string expandedStr = null;

            if (string.IsNullOrEmpty(str))
            {
                expandedStr = (str);
            }
            else
            {
                // Initializations
                expandedStr = (str);
                // Matching uses lowercased copies so symbols match case-insensitively, while
                // replacement is applied to the original. The positions assume lowercasing keeps
                // the length the same.
                var pseudoStr = expandedStr.ToLowerInvariant();

                lock (_lock)
                {
                    // For each expansion symbol...
                    foreach (var symbol in _symbolTable)
                    {
                        // Loop through and expand every usage of that symbol
                        var symbolName = symbol.Name.ToLowerInvariant();
                        var startPos = 0;
                        while (startPos >= 0 &&
                               startPos < pseudoStr.Length &&
                               ((startPos = pseudoStr.IndexOf(symbolName, startPos)) >= 0))
                        {
                            expandedStr = (expandedStr.Substring(0, startPos) +
                                symbol.Value +
                                expandedStr.Substring(startPos + symbolName.Length));
                            // Iterate through the string, pushing the expanded data
                            // back into expandedStr for the next iteration.
                            pseudoStr = expandedStr.ToLowerInvariant();
                            // Skipping past the inserted value stops the same symbol from matching
                            // inside text it just produced.
                            startPos += symbol.Value.Length;
                        }
                    }
                }
            }
            return expandedStr;
        }
        /// <summary>
        /// Replaces special folder paths and environment variable values with the
        /// corresponding folder symbols (e.g. #Desktop#, %WinDir%).
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string CollapseFolderSymbols(string str)
        {
            string collapsedStr = null;

            if (string.IsNullOrEmpty(str))
            {
                collapsedStr = (str);
            }
            else
            {
                // Initializations
                collapsedStr = (str);
                // The table is sorted by descending value length, so a longer path such as
                // "...\AppData\Roaming" collapses before a shorter prefix such as the user profile
                // would claim it.
                var pseudoStr = collapsedStr.ToLowerInvariant();

                lock (_lock)
                {
                    // For each symbol...
                    foreach (var symbol in _symbolTable)
                    {
                        // Loop through and collapse every usage of that symbol's value
                        var symbolValue = symbol.Value.ToLowerInvariant();
                        var startPos = 0;
                        while (startPos >= 0 &&
                               startPos < pseudoStr.Length &&
                               ((startPos = FindSubstring(pseudoStr, startPos, symbolValue)) >= 0))
                        {
                            collapsedStr = (collapsedStr.Substring(0, startPos) +
                                symbol.Name +
                                collapsedStr.Substring(startPos + symbolValue.Length));
                            // Iterate through the string, pushing the collapsed data
                            // back into collapsedStr for the next iteration.
                            pseudoStr = collapsedStr.ToLowerInvariant();
                            // Skipping past the inserted name stops the same value from matching
                            // inside that name.
                            startPos += symbol.Name.Length;
                        }
                    }
                }
            }

            return collapsedStr;
        }
        /// <summary>
        /// Returns the position of the next occurrence of substring in str at or after
        /// startPos, if it is followed by punctuation or the end of str; otherwise -1.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="startPos"></param>
        /// <param name="substring"></param>
        /// <returns></returns>
        private static int FindSubstring(string str, int startPos, string substring)
        {
            // Initializations
            var pos = -1;
            var prevMatch = -1;

            // Check the preconditions
            if (null == str)
            {
                throw new ArgumentNullException("str");
            }
            if (0 > startPos)
            {
                throw new ArgumentOutOfRangeException("startPos", startPos,
                    "Value is too low");
            }
            else if (startPos >= str.Length)
            {
                throw new ArgumentOutOfRangeException("startPos", startPos,
                    "Value is too high");
            }
            if (null == substring)
            {
                throw new ArgumentNullException("token");
            }
            else if (0 == substring.Length)
            {
                throw new ArgumentOutOfRangeException("token", substring,
                    "Cannot be empty");
            }

            // A substring longer than the string cannot occur, so -1 is returned without
            // searching.
            if (str.Length >= substring.Length)
            {
                // Find the next occurrence of the substring starting at startPos
                if (0 <= (prevMatch = str.IndexOf(substring, startPos)))
                {
                    // Ensure that the character following the substring is a non-word character
                    if ((prevMatch + substring.Length >= str.Length) ||
                        (Char.IsPunctuation(str[prevMatch + substring.Length])))
                    {
                        pos = prevMatch;
                    }
                }
            }
            return pos;
        }
        private static bool SetupSymbolTable()
        {
            lock (_lock)
            {
                if (null == _symbolTable)
                {
                    var specialFolders = (Environment.SpecialFolder[])System.Enum.GetValues(typeof(Environment.SpecialFolder));
                    // Sized for every candidate symbol, then shrunk after the skipped ones are
                    // dropped.
                    _symbolTable = new NamedValue[specialFolders.Length + _environmentVariables.Length];
                    var validatedCount = 0;
                    foreach (var sf in specialFolders)
                    {
                        var sfName = sf.ToString();
                        var path = Environment.GetFolderPath(sf);
                        // Folders with no path on this machine get no symbol, so they never expand
                        // or collapse.
                        if (!string.IsNullOrEmpty(sfName) && !string.IsNullOrEmpty(path))
                        {
                            _symbolTable[validatedCount++] = new NamedValue(EnvironmentHelper.SpecialFolderDelimiter + sfName + EnvironmentHelper.SpecialFolderDelimiter, path);
                        }
                    }
                    foreach (var ev in _environmentVariables)
                    {
                        var envVar = Environment.GetEnvironmentVariable(ev);
                        // Valid any validated environment variables
                        if (!string.IsNullOrEmpty(envVar))
                        {
                            _symbolTable[validatedCount++] = new NamedValue(EnvironmentHelper.EnvironmentVariableDelimiter + ev + EnvironmentHelper.EnvironmentVariableDelimiter, envVar);
                        }
                    }
                    // Resize the symbol table to account for any variables that did not exist
                    // For example, ProgramFiles(x86) is only defined for 64-bit machines. For
                    // 32-bit machines, it will not exist. So we remove the expansion and collapse
                    // symbols appropriately.
                    Array.Resize<NamedValue>(ref _symbolTable, validatedCount);
                    // Several symbols can share a value, for example %WinDir% and %SystemRoot%.
                    // Array.Sort is not stable, so which name wins among equal-length values is
                    // not fixed.
                    if (1 < validatedCount)
                    {
                        Array.Sort(_symbolTable, new NamedValueDescendingValueLengthComparer());
                    }
                }
            }

            return null != _symbolTable;
        }
        #endregion

        #region Inner Classes
        /// <summary>
        /// Private class that represents a name / value pair.
        /// </summary>
        private class NamedValue
        {
            public string Name { get; private set; }
            public string Value { get; private set; }

            public NamedValue(string name, string value)
            {
                if (null == name)
                {
                    throw new ArgumentNullException("name");
                }
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }

                Name = name;
                Value = value;
            }

            public NamedValue(NamedValue namedValue)
            {
                if (null == namedValue)
                {
                    throw new ArgumentNullException("namedValue");
                }

                Name = namedValue.Name;
                Value = namedValue.Value;
            }

            public NamedValue() { }

            public override string ToString()
            {
                return string.Format("{0}={1}", Name, Value);
            }
        }

        /// <summary>
        /// Private class that represents a comparer that is used to sort the symbol table
        /// by decreasing value length.
        /// </summary>
        private class NamedValueDescendingValueLengthComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                var compare = 0;

                if (null == x)
                {
                    throw new ArgumentNullException("x");
                }
                if (!(x is NamedValue))
                {
                    throw new ArgumentException("x must be an object of class NamedValue");
                }
                if (null == y)
                {
                    throw new ArgumentNullException("y");
                }
                if (!(y is NamedValue))
                {
                    throw new ArgumentException("y must be an object of class NamedValue");
                }

                // Subtracting y from x puts longer values first. For example, lengths 10 and 3
                // give 3 - 10 = -7, so the length-10 entry sorts ahead.
                compare = ((NamedValue)y).Value.Length - ((NamedValue)x).Value.Length;

                return compare;
            }
        }
        #endregion
    }
}
