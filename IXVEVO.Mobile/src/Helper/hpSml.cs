/*
 * Keeps named string values in a dictionary and converts them to and from a single string of
 * name=value pairs joined by a separator character. The string constructor parses that text, Get,
 * GetUint and Set read and replace entries, and GetSml writes every entry back out in the same
 * form.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IXVEVO.Mobile.Helper
{
    public class hpSml
    {
        private Dictionary<String, String> smlElements = new Dictionary<String, String>();

        public Char Separator
        {
            get { return _separator; }
            set
            {
                if (value != _separator)
                {
                    _separator = value;
                }
            }
        }
        /// <summary>
        /// Field initializers run before the constructor body, so the parsing constructor always
        /// splits on this default; a Separator assigned later affects only GetSml.
        /// </summary>
        private Char _separator = DefaultSmlSeparator;

        private const Char smlAssign = '=';

        private const Char DefaultSmlSeparator = '\x0006';

        public hpSml()
        {
            // empty 
        }

        public hpSml(string hpSmlString)
        {
            if (!String.IsNullOrEmpty(hpSmlString))
            {
                string[] smlPairs = hpSmlString.Split(new char[] { this.Separator });

                foreach (string smlPair in smlPairs)
                {
                    int delim = smlPair.IndexOf(hpSml.smlAssign);
                    // Pairs with no '=' (delim -1) or an empty name (delim 0) are skipped. Only
                    // the first '=' splits, so "b=x=y" stores b as "x=y", and a repeated name
                    // keeps its last value.
                    if (delim > 0)
                    {
                        string name = smlPair.Remove(delim);
                        string value = smlPair.Substring(delim + 1);
                        smlElements[name] = value;
                    }
                }
            }
        }

        public UInt32 GetUint(String parameter)
        {
            UInt32 rc = 0;

            if (smlElements.ContainsKey(parameter))
            {
                String value = smlElements[parameter];
                // A missing name gives 0, but a stored value that is not an unsigned decimal
                // number makes UInt32.Parse throw.
                rc = UInt32.Parse(value);
            }

            return rc;
        }

        public void Set(String parameter, UInt32 value)
        {
            smlElements[parameter] = value.ToString();
        }

        public String Get(String parameter)
        {
            String rc = null;

            if (smlElements.ContainsKey(parameter))
            {
                rc = smlElements[parameter];
            }

            return rc;
        }
        public void Set(String parameter, String value)
        {
            smlElements[parameter] = value;
        }

        public String GetSml()
        {
            Global.Log.TraceIn();

            StringBuilder smlString = new StringBuilder();
            // Pairs come out in the dictionary's enumeration order, with the separator placed only
            // between pairs; an empty dictionary gives an empty string.
            foreach (KeyValuePair<String, String> keyValue in smlElements)
            {
                if (smlString.Length > 0)
                {
                    smlString.Append(Separator);
                }
                smlString.Append(keyValue.Key);
                smlString.Append(smlAssign);
                smlString.Append(keyValue.Value);
            }

            Global.Log.TraceOut();
            return smlString.ToString();
        }
    } // end class hpSml
} // end namespace IXVEVO.Mobile.Helper
