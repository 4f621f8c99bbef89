using System;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Shared;
using Microsoft.Win32;

namespace IXVEVO.Mobile
{
    /// <summary>
    /// Reads and writes named policy values in the registry. The definitions string names the
    /// product's key: the machine scope is HKLM\Software\Policies\&lt;key&gt; (set by the
    /// administrator, it wins), the user scope is HKCU\Software\&lt;key&gt;.
    /// </summary>
    public class Policy
    {
        protected readonly string _machineKeyName;
        protected readonly string _userKeyName;
        private RegistryKey _machineKey;
        private RegistryKey _userKey;

        public Policy(string policies)
        {
            _machineKeyName = @"Software\Policies\" + policies;
            _userKeyName = @"Software\" + policies;
            Refresh();
        }

        /// <summary>
        /// Opens the two keys again, so keys created since the last refresh are read.
        /// </summary>
        public void Refresh()
        {
            lock (this)
            {
                _machineKey = Registry.LocalMachine.OpenSubKey(_machineKeyName);
                _userKey = Registry.CurrentUser.OpenSubKey(_userKeyName);
            }
        }

        /// <summary>
        /// Reads the machine scope first, then the user scope. On a hit, value and policyType are
        /// replaced; when the name is in neither scope both are left as passed in.
        /// </summary>
        public void GetProperty<T>(string policyName, ref T policyValue, ref enPolicyType policyType)
        {
            RegistryKey machineKey, userKey;
            lock (this)
            {
                machineKey = _machineKey;
                userKey = _userKey;
            }

            object value = null;
            enPolicyType foundType = policyType;
            if (machineKey != null && (value = machineKey.GetValue(policyName)) != null)
            {
                foundType = enPolicyType.e_PT_Machine;
            }
            else if (userKey != null && (value = userKey.GetValue(policyName)) != null)
            {
                foundType = enPolicyType.e_PT_User;
            }

            if (value != null)
            {
                policyValue = ConvertValue<T>(value);
                policyType = foundType;
            }
        }

        public void SetProperty<T>(string policyName, T policyValue)
        {
            SetProperty(policyName, policyValue, enPolicyType.e_PT_User);
        }

        /// <summary>
        /// Writes the value to the given scope's key, creating the key when needed: a bool or a
        /// number as a DWORD, anything else as a string.
        /// </summary>
        public void SetProperty<T>(string policyName, T policyValue, enPolicyType policyType)
        {
            RegistryKey root = (policyType == enPolicyType.e_PT_Machine) ? Registry.LocalMachine : Registry.CurrentUser;
            string keyName = (policyType == enPolicyType.e_PT_Machine) ? _machineKeyName : _userKeyName;
            using (RegistryKey key = root.CreateSubKey(keyName))
            {
                object value = policyValue;
                if (value is bool)
                {
                    RegistryHelper.SetValue(key, policyName, (bool)value);
                }
                else if (value is int || value is uint || value is Enum)
                {
                    RegistryHelper.SetValue(key, policyName, Convert.ToUInt32(Convert.ToInt64(value) & 0xFFFFFFFF));
                }
                else
                {
                    RegistryHelper.SetValue(key, policyName, Convert.ToString(value) ?? string.Empty);
                }
            }
            Refresh();
        }

        /// <summary>
        /// A DWORD reads as a bool when nonzero; a string "true"/"false" or digits convert too.
        /// </summary>
        private static T ConvertValue<T>(object value)
        {
            Type type = typeof(T);
            if (type == typeof(string))
            {
                return (T)(object)Convert.ToString(value);
            }
            if (type == typeof(bool))
            {
                string text = value as string;
                if (text != null)
                {
                    bool result;
                    if (bool.TryParse(text.Trim(), out result))
                    {
                        return (T)(object)result;
                    }
                    return (T)(object)(Convert.ToInt64(text.Trim()) != 0);
                }
                return (T)(object)(Convert.ToInt64(value) != 0);
            }
            if (type.IsEnum)
            {
                string text = value as string;
                return (T)(text != null ? Enum.Parse(type, text, true) : Enum.ToObject(type, value));
            }
            return (T)Convert.ChangeType(value, type);
        }
    }
}
