using System;
using System.Collections.Generic;

namespace CybeVex
{
    /// <summary>
    /// Watches the text typed into the main window for the hidden "##" codes in KeyList and runs a
    /// code's action once it has been typed in full (letters in any case).
    /// </summary>
    public class KeyParser
    {
        public class KeyParserItem
        {
            public string Key { get; private set; }
            public Action Action { get; private set; }

            public KeyParserItem(string key, Action action)
            {
                Key = key;
                Action = action;
            }
        }

        private string _typed = String.Empty;

        public List<KeyParserItem> KeyList { get; set; }

        public KeyParser()
        {
            KeyList = new List<KeyParserItem>();
        }

        /// <summary>
        /// Adds the typed text; when the text typed so far ends with a code, the typed text is
        /// cleared and the code's action runs. Only as much text as the longest code is kept.
        /// </summary>
        public void ProcessKey(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return;
            }

            int longest = 0;
            foreach (KeyParserItem item in KeyList)
            {
                longest = Math.Max(longest, item.Key.Length);
            }
            _typed += text.ToUpperInvariant();
            if (_typed.Length > longest)
            {
                _typed = _typed.Substring(_typed.Length - longest);
            }

            foreach (KeyParserItem item in KeyList)
            {
                if (_typed.EndsWith(item.Key.ToUpperInvariant(), StringComparison.Ordinal))
                {
                    _typed = String.Empty;
                    item.Action();
                    break;
                }
            }
        }
    }
}
