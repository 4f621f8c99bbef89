/*
 * Talks to an optional reporting assembly purely through reflection. The assembly is loaded once
 * by full strong name into a static field, and its Reporting object is created afresh for each
 * call. The static checks require a version of at least 1.1 and, for collection, an opt-in value
 * from getCIP; the instance methods invoke popCIP, sendCustomerFeedback or sendReport.
 * MADAddProperty gathers properties in one ApplicationData object per instance, which
 * MADSendReport submits and ClearApplicationdata drops. Every call catches its own exceptions and
 * reports failure as false or a status code.
 */
using System.Reflection;
using System;

namespace OBRANOCustomerFeedBack
{
    public class AppUsage
    {
        /// <summary>
        /// Full assembly identity; Assembly.Load resolves it by name, version, culture and public
        /// key token together.
        /// </summary>
        private const string m_HPSFAsemblyinfo = "IXVEVO.SupportFramework, Version=1.0.0.0, Culture=neutral, PublicKeyToken=2a4860322af7ba08, processorArchitecture=MSIL";

        private const string m_HPSFReportingObject = "IXVEVO.SupportFramework.HPSFReporting.Reporting";
        private const string m_HPSPFReportingApplicationData = "IXVEVO.SupportFramework.HPSFReporting.ApplicationData";
        private const string m_HPSPFReportingApplicationDataProperty = "IXVEVO.SupportFramework.HPSFReporting._Property";

        private const string m_getHPSFVersion = "getHPSFVersion";
        private const string m_getCIP = "getCIP";
        private const string m_popCIP = "popCIP";
        private const string m_addProperty = "addProperty";
        private const string m_sendReport = "sendReport";
        private const string m_sendCustomerFeedback = "sendCustomerFeedback";

        private const string m_Value = "Value";
        private const string m_Index = "Index";
        private const string m_Type = "Type";

        /// <summary>
        /// The value getCIP returns when the user has opted in.
        /// </summary>
        private const int m_Optin = 1;
        /// <summary>
        /// Second argument always passed to popCIP.
        /// </summary>
        private const int m_BNBTemplete = 2;

        /// <summary>
        /// Together these give the minimum version, 1.1, that getHPSFVersion must report.
        /// </summary>
        public const int m_MinMajorVersion = 1;
        public const int m_MinMinorVersion = 1;

        private object m_ApplicationData;

        /// <summary>
        /// Shared by all instances; it stays null until a load succeeds, and each check retries the
        /// load.
        /// </summary>
        private static Assembly m_hpsfAssembly;

        public AppUsage()
        {
            LoadhpsfAssembly();
        }

        /// <summary>
        /// A load failure is swallowed, leaving the field null so callers see the assembly as
        /// absent.
        /// </summary>
        private static void LoadhpsfAssembly()
        {
            try
            {
                if (m_hpsfAssembly == null)
                {
                    m_hpsfAssembly = Assembly.Load(m_HPSFAsemblyinfo);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// True only when the assembly reports a version of at least 1.1 and getCIP returns 1; each
        /// of the two checks creates its own Reporting object.
        /// </summary>
        public static bool IsCollectionAllowed
        {
            get
            {
                bool collecyionflag = false;
                try
                {
                    if (IsHPSFInstalled)
                    {
                        if (IsOptin)
                        {
                            collecyionflag = true;
                        }
                        else
                        {
                            collecyionflag = false;
                        }
                    }
                    else
                    {
                        collecyionflag = false;
                    }
                }
                catch
                {
                    collecyionflag = false;
                }

                return collecyionflag;
            }
        }

        /// <summary>
        /// Any failure, such as a missing method or a return value of another type, yields false
        /// rather than an exception.
        /// </summary>
        public static bool IsOptin
        {
            get
            {
                bool flag = false;
                try
                {
                    LoadhpsfAssembly();
                    if (m_hpsfAssembly != null)
                    {
                        object hPSFReportingInstance = m_hpsfAssembly.CreateInstance(m_HPSFReportingObject);
                        if (hPSFReportingInstance != null)
                        {
                            Type HPSFReportingType = (Type)hPSFReportingInstance.GetType();
                            MethodInfo getHPSFVersionMethodInfo = HPSFReportingType.GetMethod(m_getHPSFVersion);
                            Version HPSFVersion = (Version)getHPSFVersionMethodInfo.Invoke(hPSFReportingInstance, null);
                            Version MinHPSFVersion = new Version(m_MinMajorVersion, m_MinMinorVersion);

                            // Versions compare component by component: 1.0.9 fails, while 1.1 and
                            // 2.0 pass.
                            if (HPSFVersion >= MinHPSFVersion)
                            {
                                MethodInfo getCIPMethodInfo = HPSFReportingType.GetMethod(m_getCIP);
                                int CIPReturnValue = (int)getCIPMethodInfo.Invoke(hPSFReportingInstance, null);

                                if (CIPReturnValue == m_Optin)
                                {
                                    flag = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    string res = exception.Message;
                    flag = false;
                }
                return flag;
            }
        }

        /// <summary>
        /// The same version test as IsOptin without the opt-in check; a missing assembly, type or
        /// method gives false.
        /// </summary>
        public static bool IsHPSFInstalled
        {
            get
            {
                bool flag = false;
                try
                {
                    LoadhpsfAssembly();
                    if (m_hpsfAssembly != null)
                    {
                        object hPSFReportingInstance = m_hpsfAssembly.CreateInstance(m_HPSFReportingObject);
                        if (hPSFReportingInstance != null)
                        {
                            Type HPSFReportingType = (Type)hPSFReportingInstance.GetType();
                            MethodInfo getHPSFVersionMethodInfo = HPSFReportingType.GetMethod(m_getHPSFVersion);
                            Version HPSFVersion = (Version)getHPSFVersionMethodInfo.Invoke(hPSFReportingInstance, null);
                            Version MinHPSFVersion = new Version(m_MinMajorVersion, m_MinMinorVersion);

                            if (HPSFVersion >= MinHPSFVersion)
                            {
                                flag = true;
                            }
                        }
                    }

                }
                catch (Exception exception)
                {
                    string res = exception.Message;
                    flag = false;
                }
                return flag;
            }
        }

        /// <summary>
        /// True means popCIP(request, 2) was invoked without throwing; the value popCIP returns is
        /// discarded.
        /// </summary>
        public bool MADPopCIP(int request)
        {
            bool flag = false;
            try
            {

                if (IsHPSFInstalled)
                {
                    LoadhpsfAssembly();
                    if (m_hpsfAssembly != null)
                    {
                        object hPSFReportingInstance = m_hpsfAssembly.CreateInstance(m_HPSFReportingObject);
                        if (hPSFReportingInstance != null)
                        {
                            Type HPSFReportingType = hPSFReportingInstance.GetType();
                            Type[] methodtypes = { typeof(int), typeof(int) };
                            // Looked up by the exact (int, int) signature, so an overload with
                            // other parameter types is not picked.
                            MethodInfo popCIPMethodInfo = HPSFReportingType.GetMethod(m_popCIP, methodtypes);
                            object[] methodarguments = { request, m_BNBTemplete };
                            popCIPMethodInfo.Invoke(hPSFReportingInstance, methodarguments);
                            flag = true;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                string res = exception.Message;
                flag = false;
            }
            return flag;

        }

        /// <summary>
        /// Relies on the assembly loaded by the constructor; if it is absent, the call fails inside
        /// the try and nothing is added. Each call builds one property with Value, Index and Type
        /// set, then appends it to the shared ApplicationData container.
        /// </summary>
        public void MADAddProperty(int index, string type, string value)
        {
            try
            {

                object iProperty = m_hpsfAssembly.CreateInstance(m_HPSPFReportingApplicationDataProperty);
                PropertyInfo propertyInfo = iProperty.GetType().GetProperty(m_Value);
                propertyInfo.SetValue(iProperty, (object)value, null);
                PropertyInfo propertyInfo1 = iProperty.GetType().GetProperty(m_Index);
                propertyInfo1.SetValue(iProperty, (object)index, null);
                PropertyInfo propertyInfo2 = iProperty.GetType().GetProperty(m_Type);
                propertyInfo2.SetValue(iProperty, (object)type, null);
                object[] arguments = { iProperty };

                // Created with the first property and reused until ClearApplicationdata, so
                // successive calls build up one report.
                if (m_ApplicationData == null)
                {
                    m_ApplicationData = m_hpsfAssembly.CreateInstance(m_HPSPFReportingApplicationData);
                }

                if (m_ApplicationData != null)
                {
                    Type ApplicationDataType = m_ApplicationData.GetType();
                    MethodInfo addPropertyMethodInfo = ApplicationDataType.GetMethod(m_addProperty);
                    addPropertyMethodInfo.Invoke(m_ApplicationData, arguments);
                }

            }
            catch (Exception exception)
            {
                string res = exception.Message;
            }

        }

        /// <summary>
        /// True means sendCustomerFeedback(template, name, context) was invoked without throwing;
        /// whatever it returns is not used.
        /// </summary>
        public bool MADSendCustomerFeedback(int template, string name, int context)
        {
            bool flag = false;
            try
            {
                if (IsHPSFInstalled)
                {
                    LoadhpsfAssembly();
                    if (m_hpsfAssembly != null)
                    {
                        object hPSFReportingInstance = m_hpsfAssembly.CreateInstance(m_HPSFReportingObject);
                        if (hPSFReportingInstance != null)
                        {
                            Type HPSFReportingType = hPSFReportingInstance.GetType();
                            Type[] methodtypes = { typeof(int), typeof(string), typeof(int) };
                            MethodInfo addPropertyMethodInfo = HPSFReportingType.GetMethod(m_sendCustomerFeedback, methodtypes);
                            object[] methodarguments = { template, name, context };

                            addPropertyMethodInfo.Invoke(hPSFReportingInstance, methodarguments);

                            flag = true;
                        }
                    }
                }

            }
            catch (Exception exception)
            {
                string res = exception.Message;
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// The next MADAddProperty then starts a fresh container.
        /// </summary>
        protected void ClearApplicationdata()
        {
            m_ApplicationData = null;
        }

        /// <summary>
        /// Status codes: 253 when collection is not allowed, 254 when any call throws, 255 when the
        /// Reporting object could not be created, and otherwise the integer sendReport returns.
        /// </summary>
        protected int MADSendReport()
        {
            int flag = 255;
            try
            {
                if (IsCollectionAllowed)
                {
                    if (m_hpsfAssembly != null)
                    {
                        object hPSFReportingInstance = m_hpsfAssembly.CreateInstance(m_HPSFReportingObject);
                        if (hPSFReportingInstance != null)
                        {
                            object[] methodarguments = { m_ApplicationData, 0 };

                            Type HPSFReportingType = hPSFReportingInstance.GetType();
                            // The method is looked up by the runtime type of the collected data;
                            // with no property added, m_ApplicationData is null, this line throws
                            // and 254 is returned.
                            Type[] methodtypes = { m_ApplicationData.GetType(), typeof(int) };
                            MethodInfo getHPSFVersionMethodInfo = HPSFReportingType.GetMethod(m_sendReport, methodtypes);
                            flag = (int)getHPSFVersionMethodInfo.Invoke(hPSFReportingInstance, methodarguments);
                        }
                    }
                }
                else
                {
                    flag = 253;
                }


            }
            catch (Exception exception)
            {
                string res = exception.Message;
                flag = 254;
            }
            return flag;

        }
    }
}
