using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using IXVEVO.Mobile.Shared;

namespace IXVEVO.Mobile.Policies
{
    /// <summary>
    /// Base of the policy singletons. Each public property with a non-public setter is a policy of
    /// the same name: RefreshPolicies reads it from the policy store and sets it, and a policy
    /// that is absent gives the property back the value it had before the first refresh.
    /// </summary>
    public abstract class PoliciesBase : ViewModelBase
    {
        private Dictionary<PropertyInfo, object> _defaults;

        /// <summary>
        /// The name of the property whose setter is calling; the setters are kept from inlining so
        /// their frame is there.
        /// </summary>
        protected string PropertyName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                string name = new StackFrame(1).GetMethod().Name;
                return name.StartsWith("set_") ? name.Substring(4) : name;
            }
        }

        protected void RefreshPolicies()
        {
            lock (this)
            {
                if (_defaults == null)
                {
                    _defaults = new Dictionary<PropertyInfo, object>();
                    foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        MethodInfo setter = property.GetSetMethod(true);
                        if (setter != null && !setter.IsPublic)
                        {
                            _defaults[property] = property.GetValue(this, null);
                        }
                    }
                }

                MethodInfo getProperty = typeof(Policy).GetMethod("GetProperty");
                foreach (PropertyInfo property in _defaults.Keys)
                {
                    object value = _defaults[property];
                    try
                    {
                        MethodInfo get = getProperty.MakeGenericMethod(property.PropertyType);
                        object[] args = new object[] { property.Name, value, enPolicyType.e_PT_Machine };
                        get.Invoke(PolicyWatcher.Instance, args);
                        value = args[1];
                    }
                    catch (Exception exception)
                    {
                        Global.Log.Error("Policy {0} could not be read: {1}", property.Name, exception.Message);
                    }
                    property.SetValue(this, value, null);
                }
            }
        }
    }
}
