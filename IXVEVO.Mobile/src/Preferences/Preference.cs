using System;
using System.Collections.Generic;
using IXVEVO.Mobile.Shared;

namespace IXVEVO.Mobile.Preferences
{
    /// <summary>
    /// A named user setting kept in the policy store: the user's value is written to the user
    /// scope, and a value an administrator sets in the machine scope overrides it.
    /// </summary>
    public abstract class Preference : ViewModelBase
    {
        protected Preference(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// True when the machine scope holds the value, so what the user sets is not used.
        /// </summary>
        public bool IsOverriddenByPolicy
        {
            get
            {
                string value = null;
                enPolicyType policyType = enPolicyType.e_PT_User;
                Global.obranoPolicies.GetProperty(Name, ref value, ref policyType);
                return value != null && policyType == enPolicyType.e_PT_Machine;
            }
        }
    }

    /// <summary>
    /// A preference of type T, read from the store on every access; the default stands while
    /// nothing is stored.
    /// </summary>
    public class Preference<T> : Preference
    {
        private readonly T _defaultValue;

        public Preference(string name, T defaultValue)
            : base(name)
        {
            _defaultValue = defaultValue;
        }

        public T Value
        {
            get
            {
                T value = _defaultValue;
                enPolicyType policyType = enPolicyType.e_PT_User;
                Global.obranoPolicies.GetProperty(Name, ref value, ref policyType);
                return value;
            }
            set
            {
                if (!EqualityComparer<T>.Default.Equals(Value, value))
                {
                    Global.obranoPolicies.SetProperty(Name, value, enPolicyType.e_PT_User);
                    OnPropertyChanged("Value");
                }
            }
        }
    }

    public class BoolPreference : Preference<bool>
    {
        public BoolPreference(string name, bool defaultValue)
            : base(name, defaultValue)
        {
        }
    }
}
