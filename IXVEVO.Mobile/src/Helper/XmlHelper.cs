/*
 * Wraps System.Xml for reading and writing simple settings-style documents. Build a tree with
 * NewDocument and the AppendNode and AppendAttribute overloads, then write it with SaveDocument;
 * or load one with LoadFile and read child values with the typed Get methods. Each typed getter
 * reads the child's text through GetString and then hands it to the StringHelper parser with a
 * default. Most methods log failures through Global.Log and return null, false or the default
 * rather than throwing. The exceptions are a null argument to LoadFile and some errors that no
 * catch block covers.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile;

namespace IXVEVO.Mobile.Helper
{
    public static class XmlHelper
    {
        /// <summary>
        /// Throws only on a null path. A missing file or malformed XML is logged and yields null.
        /// Only XmlException is caught, so I/O or access errors still propagate to the caller.
        /// </summary>
        public static XmlDocument LoadFile(string file)
        {
            XmlDocument doc = null;

            if (null == file)
                throw new ArgumentNullException("file");

            if (!File.Exists(file))
            {
                Global.Log.Error("File {0} does not exist", file);
                return doc;
            }

            try
            {
                XmlDocument newDoc = new XmlDocument();
                if (null == newDoc)
                {
                    Global.Log.Error("Failed to create XML document");
                    return doc;
                }

                newDoc.Load(file);
                doc = newDoc;
            }
            catch (XmlException ex)
            {
                Global.Log.Error("Exception: {0}", ex.Message);
            }

            return doc;
        }

        /// <summary>
        /// Appends the parts in a fixed order: declaration, then comment, then root element.
        /// XmlDocument requires the declaration to be the first node and allows only one root
        /// element. If rootNodeName is empty, the document has no root, and the append helpers then
        /// have nothing to attach to.
        /// </summary>
        public static XmlDocument NewDocument(bool declaration, string topComment, string rootNodeName)
        {
            XmlDocument doc = new XmlDocument();
            if (null != doc)
            {
                if (declaration)
                {
                    doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", "yes"));
                }

                if (!string.IsNullOrEmpty(topComment))
                {
                    doc.AppendChild(doc.CreateComment(topComment));
                }

                if (!string.IsNullOrEmpty(rootNodeName))
                {
                    doc.AppendChild(doc.CreateElement(rootNodeName));
                }
            }
            return doc;
        }

        /// <summary>
        /// Returns null and adds nothing when the parent is null, the name is empty or the text is
        /// null. An empty string still produces an element with an empty text node. The parent must
        /// belong to a document, because its OwnerDocument creates the new nodes.
        /// </summary>
        public static XmlNode AppendTextNode(XmlNode parent, string nodeName, string text)
        {
            XmlNode child = null;
            if (null != parent && !string.IsNullOrEmpty(nodeName) && text != null)
            {
                try
                {
                    // An invalid element name, such as one containing a space, throws XmlException
                    // here. It is logged, and child stays null.
                    child = parent.OwnerDocument.CreateElement(nodeName);
                    if (null != child)
                    {
                        child.AppendChild(parent.OwnerDocument.CreateTextNode(text));
                        parent.AppendChild(child);
                    }
                }
                catch (XmlException ex)
                {
                    Global.Log.Error("Exception: {0}", ex.Message);
                }
            }
            return child;
        }

        /// <summary>
        /// A null value turns into null text, so AppendTextNode adds no element.
        /// </summary>
        public static XmlNode AppendNode(XmlNode parent, string name, object value)
        {
            return AppendTextNode(parent, name, value == null ? null : value.ToString());
        }

        public static XmlNode AppendNode(XmlNode parent, string name, string value)
        {
            return AppendTextNode(parent, name, value);
        }

        /// <summary>
        /// bool.ToString writes "True" or "False".
        /// </summary>
        public static XmlNode AppendNode(XmlNode parent, string name, bool value)
        {
            return AppendNode(parent, name, value.ToString());
        }

        public static XmlNode AppendNode(XmlNode parent, string name, int value)
        {
            return AppendNode(parent, name, value.ToString());
        }

        /// <summary>
        /// A null Uri is skipped here, so no element is created.
        /// </summary>
        public static XmlNode AppendNode(XmlNode parent, string name, Uri value)
        {
            XmlNode node = null;
            if (value != null)
            {
                node = AppendNode(parent, name, value == null ? null : value.ToString());
            }
            return node;
        }

        /// <summary>
        /// Creates an empty element for callers to fill with children. Unlike AppendTextNode, this
        /// catches every exception type.
        /// </summary>
        public static XmlNode AppendNode(XmlNode parent, string nodeName)
        {
            XmlNode child = null;

            if (null != parent && !string.IsNullOrEmpty(nodeName))
            {
                try
                {
                    child = parent.AppendChild(parent.OwnerDocument.CreateElement(nodeName));
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Exception: {0}", ex.Message);
                }
            }
            return child;
        }

        /// <summary>
        /// nodeName is an XPath expression relative to parent. A malformed expression is logged and
        /// reported as not existing.
        /// </summary>
        public static bool NodeExists(XmlNode parent, string nodeName)
        {
            bool nodeExists = false;

            if (null != parent && !string.IsNullOrEmpty(nodeName))
            {
                try
                {
                    nodeExists = null != parent.SelectSingleNode(nodeName);
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Exception: {0}", ex.Message);
                }
            }

            return nodeExists;
        }

        /// <summary>
        /// Attributes with an empty or null value are never written, and null is returned.
        /// Appending a name that already exists on the node replaces the earlier attribute.
        /// </summary>
        public static XmlAttribute AppendAttribute(XmlNode node, string attrName, string attrValue)
        {
            XmlAttribute attr = null;
            try
            {
                if (null != node && !string.IsNullOrEmpty(attrName) && !string.IsNullOrEmpty(attrValue))
                {
                    attr = node.OwnerDocument.CreateAttribute(attrName);
                    attr.Value = attrValue;
                    node.Attributes.Append(attr);
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception: {0}", ex.Message);
            }

            return attr;
        }

        /// <summary>
        /// Matches the qualified Name with case-sensitive comparison. Returns null when the
        /// attribute is absent, so an absent attribute and a null argument look the same.
        /// </summary>
        public static string GetAttribute(XmlNode node, string attrName)
        {
            string value = null;

            if (null != node && !string.IsNullOrEmpty(attrName))
            {
                foreach (XmlAttribute attr in node.Attributes)
                {
                    if (attr.Name == attrName)
                    {
                        value = attr.Value;
                        break;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// name is an XPath expression; only the first match is read. InnerText joins the text of
        /// all its descendants. The default is returned only when no node matches, so an empty
        /// element yields "" rather than defaultValue. An invalid expression is not caught here.
        /// </summary>
        public static string GetString(XmlNode parent, string name, string defaultValue)
        {
            string s = defaultValue;

            if ((parent != null) && (!string.IsNullOrEmpty(name)))
            {
                XmlNode node = parent.SelectSingleNode(name);
                if (node != null)
                {
                    s = node.InnerText;
                }
            }

            return s;
        }

        public static string GetString(XmlNode parent, string name)
        {
            return GetString(parent, name, null);
        }

        /// <summary>
        /// The default is trimmed too when it is used. A null result stays null.
        /// </summary>
        public static string GetTrimmedString(XmlNode parent, string name, string defaultValue)
        {
            string s = GetString(parent, name, defaultValue);
            return s != null ? s.Trim() : null;
        }

        public static string GetTrimmedString(XmlNode parent, string name)
        {
            return GetTrimmedString(parent, name, null);
        }

        /// <summary>
        /// GetString is called without the default, so a missing node passes null to the parser.
        /// The parser then decides whether defaultValue applies.
        /// </summary>
        public static bool GetBool(XmlNode parent, string name, bool defaultValue)
        {
            return StringHelper.ParseBool(GetString(parent, name), defaultValue);
        }

        public static bool GetBool(XmlNode parent, string name)
        {
            return GetBool(parent, name, false);
        }

        public static double GetDouble(XmlNode parent, string name, double defaultValue)
        {
            return StringHelper.ParseDouble(GetString(parent, name), defaultValue);
        }

        public static double GetDouble(XmlNode parent, string name)
        {
            return GetDouble(parent, name, 0.0);
        }

        public static uint GetUInt(XmlNode parent, string name, uint defaultValue)
        {
            return StringHelper.ParseUInt(GetString(parent, name), defaultValue);
        }

        public static uint GetUInt(XmlNode parent, string name)
        {
            return GetUInt(parent, name, 0);
        }

        public static int GetInt(XmlNode parent, string name, int defaultValue)
        {
            return StringHelper.ParseInt(GetString(parent, name), defaultValue);
        }

        public static int GetInt(XmlNode parent, string name)
        {
            return GetInt(parent, name, 0);
        }

        public static DateTime GetDateTime(XmlNode parent, string name, DateTime defaultValue)
        {
            return StringHelper.ParseDateTime(GetString(parent, name), defaultValue);
        }

        /// <summary>
        /// A missing or unparsable value is meant to fall back to DateTime.MinValue, which callers
        /// can test for.
        /// </summary>
        public static DateTime GetDateTime(XmlNode parent, string name)
        {
            return GetDateTime(parent, name, DateTime.MinValue);
        }

        public static Uri GetUri(XmlNode parent, string name, Uri defaultValue)
        {
            return StringHelper.ParseUri(GetString(parent, name), defaultValue);
        }

        public static Uri GetUri(XmlNode parent, string name)
        {
            return GetUri(parent, name, null);
        }

        public static System.Net.IPAddress GetIPAddress(XmlNode parent, string name, System.Net.IPAddress defaultValue)
        {
            return StringHelper.ParseIPAddress(GetString(parent, name), defaultValue);
        }

        public static System.Net.IPAddress GetIPAddress(XmlNode parent, string name)
        {
            return GetIPAddress(parent, name, null);
        }

        public static T GetEnum<T>(XmlNode parent, string name, T defaultValue, bool ignoreCase)
        {
            return StringHelper.ParseEnum<T>(GetString(parent, name), defaultValue, ignoreCase);
        }

        public static T GetEnum<T>(XmlNode parent, string name, T defaultValue)
        {
            return GetEnum<T>(parent, name, defaultValue, false);
        }

        /// <summary>
        /// default(T) for an enum is the member with value zero.
        /// </summary>
        public static T GetEnum<T>(XmlNode parent, string name, bool ignoreCase)
        {
            return GetEnum<T>(parent, name, default(T), ignoreCase);
        }

        public static T GetEnum<T>(XmlNode parent, string name)
        {
            return GetEnum<T>(parent, name, false);
        }

        /// <summary>
        /// The null checks sit inside the try block, so a null doc or file is logged and returns
        /// false instead of throwing. LoadFile, by contrast, throws on a null path.
        /// </summary>
        public static bool SaveDocument(XmlDocument doc, string file)
        {
            bool success = false;
            try
            {
                if (null == doc)
                    throw new ArgumentNullException("doc");

                if (null == file)
                    throw new ArgumentNullException("file");

                // Make sure the folder exists.
                string folder = Path.GetDirectoryName(file);
                // doc.Save does not create missing folders, so the target directory is created
                // first.
                if (!Directory.Exists(folder))
                {
                    FileHelper.CreateDirectory(folder);
                }
                doc.Save(file);
                // Success means the file is present after saving, not that its content was
                // checked.
                success = File.Exists(file);
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception: {0}", ex.Message);
            }
            return success;
        }
    }
}
