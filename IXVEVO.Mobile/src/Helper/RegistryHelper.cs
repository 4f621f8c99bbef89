/*
 * Wraps Microsoft.Win32 registry access with presence checks, typed reads and writes, a subkey
 * search and a recursive dump of keys to the trace log. Strings are stored as REG_SZ, and the int
 * and bool overloads pass through the uint ones, so all three share one REG_DWORD format. Typed
 * reads fall back to the caller's default when a value is missing or of another kind, and writes
 * read the value back to report success. LogKey and LogValue call each other to walk a key tree
 * depth first, catching failures for each value or subkey.
 */
using System;
using Microsoft.Win32;
namespace IXVEVO.Mobile.Helper
{
    public static class RegistryHelper
    {
        /// <summary>
        /// The argument checks throw inside the try, so the catch below logs them and the method
        /// returns false rather than passing the exception on. Any exception from OpenSubKey
        /// likewise reads as false.
        /// </summary>
        static public bool KeyExists(RegistryKey rootKey, string subKeyName)
        {
            Global.Log.TraceIn("rootKey = {0}, subKeyName={1}", rootKey, subKeyName);
            bool keyExists = false;
            try
            {
                if (rootKey == null)
                {
                    Global.Log.Error("rootKey argument cannot be null");
                    throw new ArgumentNullException("rootKey");
                }
                if (subKeyName == null)
                {
                    Global.Log.Error("subKeyName argument cannot be null");
                    throw new ArgumentNullException("subKeyName");
                }
                if (subKeyName == string.Empty)
                {
                    Global.Log.Error("subKeyName argument cannot be empty");
                    throw new ArgumentOutOfRangeException("subKeyName");
                }
                keyExists = (null != rootKey.OpenSubKey(subKeyName));
            }
            catch (Exception x)
            {
                Global.Log.Error("Exception: " + x.Message);
            }
            Global.Log.TraceOut("Returning {0}", keyExists);
            return keyExists;
        }

        /// <summary>
        /// Works like KeyExists, one level deeper. It returns false when the subkey is missing,
        /// when valueName is absent from it, or when any check or registry call throws, since all
        /// of these are caught and logged. An empty valueName addresses the key's default value.
        /// </summary>
        static public bool ValueExists(RegistryKey rootKey, string subKeyName, string valueName)
        {
            Global.Log.TraceIn("rootKey={0}, subKeyName={1}, valueName={2}", rootKey, subKeyName, valueName);
            bool attributeValueExists = false;
            RegistryKey subKey = null;
            try
            {
                if (rootKey == null)
                {
                    Global.Log.Error("rootKey argument cannot be null");
                    throw new ArgumentNullException("rootKey");
                }
                if (subKeyName == null)
                {
                    Global.Log.Error("subKeyName argument cannot be null");
                    throw new ArgumentNullException("subKeyName");
                }
                if (subKeyName == string.Empty)
                {
                    Global.Log.Error("subKeyName argument cannot be empty");
                    throw new ArgumentOutOfRangeException("subKeyName");
                }
                if (null != (subKey = rootKey.OpenSubKey(subKeyName)))
                {
                    attributeValueExists = (null != subKey.GetValue(valueName));
                }
            }
            catch (Exception x)
            {
                Global.Log.Error("Exception: " + x.Message);
            }
            Global.Log.TraceOut("Returning {0}", attributeValueExists);
            return attributeValueExists;
        }

        /// <summary>
        /// Unlike the three-argument overload this one catches nothing, so a null key throws
        /// ArgumentNullException to the caller and errors from GetValue propagate.
        /// </summary>
        static public bool ValueExists(RegistryKey key, string valueName)
        {
            bool attributeValueExists = false;
            if (key == null)
            {
                Global.Log.Error("key cannot be null");
                throw new ArgumentNullException("key");
            }
            attributeValueExists = (null != key.GetValue(valueName));
            return attributeValueExists;
        }

        /// <summary>
        /// rootKey is a path opened under HKEY_LOCAL_MACHINE only, and only its direct children are
        /// checked, stopping at the first match. Arguments are checked before the try, so bad input
        /// throws to the caller, while a missing root key yields false.
        /// </summary>
        static public bool SearchSubkeysForAttributeWithSpecificValue(string rootKey, string attributeName, string attributeValue)
        {
            Global.Log.TraceIn("rootKey={0}, attributeName={1}, attributeValue={2}", rootKey, attributeName, attributeValue);
            bool result = false;
            if ((rootKey == null) || (rootKey == string.Empty))
            {
                Global.Log.Error("rootKey argument cannot be null");
                throw new ArgumentNullException("rootKey");
            }
            if ((attributeName == null) || (attributeName == string.Empty))
            {
                Global.Log.Error("attributeName argument cannot be null");
                throw new ArgumentNullException("attributeName");
            }
            if ((attributeValue == null) || (attributeValue == string.Empty))
            {
                Global.Log.Error("attributeValue argument cannot be empty");
                throw new ArgumentOutOfRangeException("attributeValue");
            }
            try
            {
                RegistryKey rootRegistryKey = Registry.LocalMachine.OpenSubKey(rootKey);
                if (rootRegistryKey != null)
                {
                    foreach (string subKeyName in rootRegistryKey.GetSubKeyNames())
                    {
                        using (RegistryKey key = rootRegistryKey.OpenSubKey(subKeyName))
                        {
                            try
                            {
                                // ToString lets non-string kinds compare as text, so a DWORD of 1
                                // matches "1". A subkey without the value makes GetValue return
                                // null and ToString throw. The inner catch logs that and moves on
                                // to the next subkey, so one such child does not end the search.
                                if (key.GetValue(attributeName).ToString() == attributeValue)
                                {
                                    result = true;
                                    break;
                                }
                            }
                            catch (Exception x)
                            {
                                Global.Log.Verbose("GetValue of key {0} generates exception: {1} ", subKeyName, x.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                Global.Log.Error("Exception: " + x.Message);
            }
            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }

        /// <summary>
        /// Writes value as REG_SZ and reads it back, returning true only if a string with the same
        /// content is stored. Exceptions from the write, for example on a key opened without write
        /// access, are not caught here.
        /// </summary>
        static public bool SetValue(RegistryKey key, string valueName, string value)
        {
            bool valueWasSet = false;
            if (key == null)
            {
                Global.Log.Error("key cannot be null");
                throw new ArgumentNullException("key");
            }
            if (value == null)
            {
                Global.Log.Error("value cannot be null");
                throw new ArgumentNullException("value");
            }
            key.SetValue(valueName, value, RegistryValueKind.String);
            object tempValue = key.GetValue(valueName);
            if (tempValue != null && RegistryValueKind.String == key.GetValueKind(valueName))
            {
                valueWasSet = value == (string)tempValue;
            }
            return valueWasSet;
        }

        /// <summary>
        /// The DWORD is written and read as a signed int, so the uint is reinterpreted bit for bit.
        /// For example, 4294967295 is written as -1, read back as -1 and cast again to 4294967295,
        /// so the comparison returns true.
        /// </summary>
        static public bool SetValue(RegistryKey key, string valueName, uint value)
        {
            bool valueWasSet = false;
            if (key == null)
            {
                Global.Log.Error("key cannot be null");
                throw new ArgumentNullException("key");
            }
            key.SetValue(valueName, unchecked((int)value), RegistryValueKind.DWord);
            object tempValue = key.GetValue(valueName);
            if (tempValue != null && RegistryValueKind.DWord == key.GetValueKind(valueName))
            {
                valueWasSet = value == unchecked((uint)(int)tempValue);
            }
            return valueWasSet;
        }

        /// <summary>
        /// Negative ints are reinterpreted on the way to the uint overload. For example, -5 becomes
        /// 4294967291 and is stored as the same 32 bits, so the int GetValue overload returns -5
        /// again.
        /// </summary>
        static public bool SetValue(RegistryKey key, string valueName, int value)
        {
            return SetValue(key, valueName, (uint)value);
        }

        /// <summary>
        /// Stored as DWORD 1 or 0. The bool GetValue overload treats any nonzero DWORD as true.
        /// </summary>
        static public bool SetValue(RegistryKey key, string valueName, bool value)
        {
            return SetValue(key, valueName, (uint)(value ? 1 : 0));
        }

        /// <summary>
        /// Returns defaultValue when the value is absent or not REG_SZ, so REG_EXPAND_SZ and
        /// REG_MULTI_SZ values also give the default. A null key throws, and registry errors are
        /// not caught.
        /// </summary>
        static public string GetValue(RegistryKey key, string valueName, string defaultValue)
        {
            string result = defaultValue;
            object tempValue = null;
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            if (null != (tempValue = key.GetValue(valueName)) && RegistryValueKind.String == key.GetValueKind(valueName))
            {
                result = (string)tempValue;
            }
            return result;
        }

        /// <summary>
        /// Accepts only REG_DWORD, so a QWORD or a numeric string gives defaultValue. A stored -1
        /// is returned as 4294967295.
        /// </summary>
        static public uint GetValue(RegistryKey key, string valueName, uint defaultValue)
        {
            uint result = defaultValue;
            object tempValue = null;
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            if (null != (tempValue = key.GetValue(valueName)) && RegistryValueKind.DWord == key.GetValueKind(valueName))
            {
                result = unchecked((uint)(int)tempValue);
            }
            return result;
        }

        /// <summary>
        /// Goes through the uint overload, where a stored -1 becomes 4294967295; the cast back to
        /// int restores -1.
        /// </summary>
        static public int GetValue(RegistryKey key, string valueName, int defaultValue)
        {
            return (int)GetValue(key, valueName, (uint)defaultValue);
        }

        /// <summary>
        /// The default is mapped to 1 or 0 before the lookup, and any nonzero result, for example a
        /// stored DWORD of 2, gives true.
        /// </summary>
        static public bool GetValue(RegistryKey key, string valueName, bool defaultValue)
        {
            return (0 != (int)GetValue(key, valueName, (uint)(defaultValue ? 1 : 0)));
        }

        /// <summary>
        /// Retrieve the "value" of a registry setting as an integer.
        /// </summary>
        /// <param name="key">Registry key object.</param>
        /// <param name="valueName">Name of the registry value desired.</param>
        /// <param name="defaultValue">Value to use if the retrieved value is not in the expected type or format.</param>
        /// <returns>Registry value converted to an integer or the default value in case of failure.</returns>
        static public int GetStringOrIntValueAsInt(RegistryKey key, string valueName, int defaultValue)
        {
            Global.Log.TraceIn("key={0}, valueName={1}, defaultValue={2}", StringHelper.NullProxy(null == key ? null : key.ToString()), StringHelper.NullProxy(valueName), defaultValue);
            // Each failing branch below logs an error and leaves result at defaultValue.
            // GetValueKind is only reached for a value that was just read.
            int result = defaultValue;
            RegistryValueKind kind = RegistryValueKind.Unknown;
            object tempValue = null;
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            //Get value from registry; invalid or null will be returned on failure.
            if (null == (tempValue = key.GetValue(valueName)))
            {
                Global.Log.Error("No value named {0} found for registry key {1}", StringHelper.NullProxy(valueName), key);
            }
            //Get the kind of value.
            else if (RegistryValueKind.Unknown == (kind = key.GetValueKind(valueName)))
            {
                Global.Log.Error("Value {0} of registry key {1} has unknown value kind", StringHelper.NullProxy(valueName), key);
            }
            //An unsigned number is returned directly as an unsigned number.
            else if (RegistryValueKind.DWord == kind)
            {
                // GetValue returns a DWORD as a boxed int, so a stored -1 comes back as -1.
                result = (int)tempValue;
            }
            //String values need to be converted to an unsigned integer.
            else if (RegistryValueKind.String != kind)
            {
                Global.Log.Error("Unsupported value kind {0} for value {1} of registry key {2}", kind, StringHelper.NullProxy(valueName), key);
            }
            else if (StringHelper.IsDigits((string)tempValue))
            {
                // Only strings that pass StringHelper.IsDigits reach ParseInt, which is also given
                // defaultValue. Other strings log an error and keep the default.
                result = StringHelper.ParseInt((string)tempValue, defaultValue);
            }
            else
            {
                Global.Log.Error("String value {0} of registry key {1} contains non-numeric digits", StringHelper.NullProxy(valueName), key);
            }
            Global.Log.TraceOut("Returning: {0}", result);
            return result;
        }

        /// <summary>
        /// With 0 as the default, a missing, unsupported or non-numeric value looks the same as a
        /// stored 0.
        /// </summary>
        static public int GetStringOrIntValueAsInt(RegistryKey key, string valueName)
        {
            return GetStringOrIntValueAsInt(key, valueName, 0);
        }

		/// <summary>
		/// Logs the key path, then each value through LogValue, then recurses into each subkey
		/// through LogKey(key, subKeyName), which opens, dumps and closes the child. Exceptions
		/// from listing names are not caught in this method. When it is reached through the
		/// two-argument overload, they land in that overload's catch.
		/// </summary>
		public static void LogKey(RegistryKey key)
		{
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            Global.Log.Verbose("Registry Key: {0}", key.Name);
			foreach (string valueName in key.GetValueNames())
			{
				LogValue(key, valueName);
			}
			foreach (string subKeyName in key.GetSubKeyNames())
			{
				LogKey(key, subKeyName);
			}
		}
		
		/// <summary>
		/// Logs one value with its kind, choosing the format by kind: DWORD and QWORD values are
		/// also given as zero-padded hex of 8 or 16 digits, and string kinds are quoted. A missing
		/// value or a read failure is logged at Information level instead of throwing.
		/// </summary>
		public static void LogValue(RegistryKey key, string valueName)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			if (valueName == null)
			{
				throw new ArgumentNullException("valueName");
			}
			try
			{
				object value = key.GetValue(valueName);
				if (value == null)
				{
					Global.Log.Information("Failed to obtain the value named \"{0}\" of key \"{1}\"", valueName, key.Name);
				}
				else
				{
					RegistryValueKind kind = key.GetValueKind(valueName);
					RegistryValueKind kind2 = key.GetValueKind(valueName);
					switch (kind2)
					{
					case RegistryValueKind.DWord:
						Global.Log.Verbose("Registry value Name=\"{0}\", ValueKind={1}, Value={2} (0x{2:X8})", valueName ?? string.Empty, kind, value);
						break;
					case RegistryValueKind.QWord:
						Global.Log.Verbose("Registry value Name=\"{0}\", ValueKind={1}, Value={2} (0x{2:X16})", valueName ?? string.Empty, kind, value);
						break;
					case RegistryValueKind.ExpandString:
					case RegistryValueKind.String:
						Global.Log.Verbose("Registry value Name=\"{0}\", ValueKind={1}, Value=\"{2}\"", valueName ?? string.Empty, kind, value);
						break;
					default:
						Global.Log.Verbose("Registry value Name=\"{0}\", ValueKind={1}, Value={2}", valueName ?? string.Empty, kind, value);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				Global.Log.Information("Exception \"{0}\" obtaining value named \"{1}\" of key \"{2}\"", ex.Message, valueName, key.Name);
			}
		}

        /// <summary>
        /// Opens the child read-only, dumps it and closes it. A missing child is logged at
        /// Information level, and an exception while opening or dumping is caught here, so one
        /// unreadable branch does not stop the walk over its siblings.
        /// </summary>
        public static void LogKey(RegistryKey key, string subKeyName)
        {
            RegistryKey subKey = null;
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            if (subKeyName == null)
            {
                throw new ArgumentNullException("subKeyName");
            }
            try
            {
                if (null == (subKey = key.OpenSubKey(subKeyName)))
                {

                    Global.Log.Information("Failed to open registry key \"{0}\\{1}\"", key.Name, subKeyName);
                }
                else
                {
                    LogKey(subKey);
                    subKey.Close();
                }
            }
            catch (Exception ex)
            {
                Global.Log.Information("Exception \"{0}\" while opening registry key \"{1}\\{2}\"", ex.Message, key.Name, subKeyName);
            }
        }

        /// <summary>
        /// Dumps four fixed trees: the settings path and the policy path, each under both
        /// HKEY_CURRENT_USER and HKEY_LOCAL_MACHINE. A path that does not exist produces one
        /// "Failed to open" line instead of an exception.
        /// </summary>
        public static void LogObranoKeys()
        {
            LogKey(Registry.CurrentUser, @"Software\IXVEVO\IXVEVO Connection Manager");
            LogKey(Registry.CurrentUser, @"Software\Policies\IXVEVO\IXVEVO Connection Manager");
            LogKey(Registry.LocalMachine, @"Software\IXVEVO\IXVEVO Connection Manager");
            LogKey(Registry.LocalMachine, @"Software\Policies\IXVEVO\IXVEVO Connection Manager");
        }
	}
}
