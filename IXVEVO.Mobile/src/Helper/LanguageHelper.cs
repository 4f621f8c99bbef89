using System;
using System.Globalization;

namespace IXVEVO.Mobile.Helper
{
    public static class LanguageHelper
    {
        #region Language Support

        #region Public functions

        /// <summary>
        /// Determine whether a language code is a supported language code for this application
        /// </summary>
        /// <param name="language">the language code to check</param>
        /// <returns> true if the language is supported, false otherwise </returns>
        public static bool IsValidLanguageCode(string language)
        {
            // Unlike the file helpers, a null language is not checked first; the constructor's
            // exception is caught below and gives false.
            Global.Log.TraceIn("language={0}", language);

            bool result = false;

            try
            {
                // Culture names the framework or system does not know throw, which is the only
                // failure test.
                CultureInfo ci = new CultureInfo(language);
                result = true;
            }
            catch
            {
                // no need to record any exceptions
            }

            Global.Log.TraceOut("Returning {0}", result);

            return result;
        }

        /// <summary>
        /// Use traditional Chinese when the environment is zh-HK and the framework is older than .Net 4.0,
        /// which has zh-HK as a valid culture.
        /// </summary>
        public static CultureInfo CurrentCulture
        {
            get
            {
                CultureInfo currentCulture = CultureInfo.CurrentCulture;
                try
                {
                    // The framework version check keeps zh-HK unchanged on 4.0 and later.
                    if (currentCulture.Name.Equals("zh-HK") && Environment.Version.Major < 4)
                    {
                        // Any error building the substitute culture leaves the original culture in
                        // place.
                        currentCulture = new CultureInfo("zh-TW");
                    }
                }
                catch
                {
                }

                return currentCulture;
            }
        }

        #endregion

        #endregion
    }
}
