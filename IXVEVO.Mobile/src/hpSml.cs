using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IXVEVO.Mobile
{
    /// <summary>
    /// Sml class contains a dictionary object for easy handling of SML key value pairs.
    /// First we create a new hpSml object with or without the initial string.
    /// Then we are able to read and write sml key value pairs, and get them back in SML string format.
    /// </summary>
    public class hpSml
    {
        private const char smlAssign = '=';
        private const char smlSeparator = (char)0x06;
        
        private Dictionary<string, string> smlElements = new Dictionary<string, string>();

        /// <summary>
        /// Empty constructor for creating new SML objects
        /// </summary>
        public hpSml()
        {
        }

        /// <summary>
        /// For creating a new SML object with already existing SML values
        /// </summary>
        /// <param name="hpSmlString">The SML string to parse</param>
        public hpSml(string hpSmlString)
        {
            if (!string.IsNullOrEmpty(hpSmlString))
            {
                string[] pairs = hpSmlString.Split(smlSeparator);
                int iof;
                string key, val;
                foreach (string pair in pairs)
                {
                    // Only the first '=' splits a pair, so a value may itself contain '='; for
                    // example "b=x=y" gives key "b" and value "x=y".
                    iof = pair.IndexOf(smlAssign);
                    // Pairs with no '=' or with an empty key (leading '=') are dropped without
                    // error.
                    if (iof > 0)
                    {
                        key = pair.Remove(iof);
                        val = pair.Substring(iof + 1);
                        // Indexer assignment means a repeated key keeps its last value instead of
                        // throwing.
                        this.smlElements[key] = val;
                    }
                }
            }
        }

        /// <summary>
        /// Get an unsigned integer value based on the parameter
        /// </summary>
        public uint GetUint (string parameter)
        {
            // A missing key reads as 0, the same as a stored "0".
            uint val = 0;
            
            if(smlElements.ContainsKey(parameter))
            {
                string valStr = smlElements[parameter];
                // Throws if the stored text is not a valid unsigned number, including values set
                // through the string overload.
                val = uint.Parse(valStr);
            }

            return val;
        }

        /// <summary>
        /// Set an unsigned integer value based on the parameter
        /// </summary>
        public void Set(string parameter, uint value)
        {
            smlElements[parameter] = value.ToString();     
        }

        /// <summary>
        /// Get a string value based on the parameter
        /// </summary>
        public string Get(string parameter)
        {
            // A missing key returns null, unlike GetUint.
            string val = null;
            
            if(smlElements.ContainsKey(parameter))
                val = smlElements[parameter];

            return val;
        }

        /// <summary>
        /// Set a string value based on the parameter
        /// </summary>
        public void Set(string parameter, string value)
        {
            smlElements[parameter] = value;
        }

        /// <summary>
        /// Get the modified SML string.
        /// </summary>
        /// <returns>Returns the SML object in string format</returns>
        public string GetSml()
        {
            Global.log.TraceIn();
            StringBuilder sb = new StringBuilder();
            // Pairs come out in dictionary enumeration order, which may differ from the parsed
            // input order.
            foreach (KeyValuePair<string, string> pair in smlElements)
            {
                // The separator goes only between pairs, so there is none at the start or end.
                if (sb.Length > 0)
                {
                    sb.Append(smlSeparator);
                }
                sb.Append(pair.Key);
                sb.Append(smlAssign);
                // A null value is written as "key=", which parses back as an empty string.
                sb.Append(pair.Value);
            }
            Global.log.TraceOut();
            return sb.ToString();
        }
    }
}
