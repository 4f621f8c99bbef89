/*
 * Downloads a web page as one string over HTTP, either through a given proxy or the default one,
 * and looks up the current user's proxy auto-config URL through WinHttp. The Uri overloads only
 * check for null and pass the URI's string form to the matching string overload, which makes the
 * request. Null or empty input gives null without any network call. Failures from creating the
 * request or getting the response are not caught and reach the caller.
 */
using System;
using System.IO;
using System.Net;

namespace IXVEVO.Mobile.Helper
{
    public static class WebHelper
    {
        public static string GetPage(string url, IWebProxy proxy)
        {
            Global.Log.TraceIn("url={0}, proxy={1}", StringHelper.NullProxy(url), (proxy == null) ? StringHelper.NullProxy(null) : proxy.ToString());

            string page = null;

            if (!string.IsNullOrEmpty(url))
            {
                // The cast expects an http or https URL; another scheme makes WebRequest.Create
                // return a different request type, and the cast throws.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                
                if (request != null)
                {
                    // Reload sends the request to the server instead of answering it from a local
                    // cache, so each call sees current content.
                    request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Reload);
                    // Assigning null here sends the request with no proxy at all, unlike the
                    // overload below, which keeps the default proxy.
                    request.Proxy = proxy;

                    // Error statuses such as 404 arrive as a WebException from GetResponse rather
                    // than as a response, so they never reach the read below.
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                    if (response != null)
                    {
                        using (Stream stream = response.GetResponseStream())
                        using (StreamReader stmreader = new System.IO.StreamReader(stream))
                        {
                            // The reader takes its encoding from a byte order mark and otherwise
                            // defaults to UTF-8; it does not use the response's charset header.
                            page = stmreader.ReadToEnd();
                        }
                    }
                }
            }

            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(page));
            return page;
        }

        public static string GetPage(string url)
        {
            Global.Log.TraceIn("url={0}", StringHelper.NullProxy(url));
            
            string page = null;

            if (!string.IsNullOrEmpty(url))
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                
                if (request != null)
                {
                    request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Reload);

                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                    if (response != null)
                    {
                        using (Stream stream = response.GetResponseStream())
                        using (StreamReader stmreader = new System.IO.StreamReader(stream))
                        {
                            page = stmreader.ReadToEnd();
                        }
                    }
                }
            }

            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(page));
            return page;
        }

        public static string GetPage(Uri url)
        {
            Global.Log.TraceIn("url={0}", (url==null) ? StringHelper.NullProxy(null) : url.ToString());
            
            string page = null;

            if (url != null)
            {
                page = GetPage(url.ToString());
            }

            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(page));
            return page;
        }

        public static string GetPage(Uri url, IWebProxy proxy)
        {
            Global.Log.TraceIn("url={0}, proxy={1}", (url==null)?StringHelper.NullProxy(null):url.ToString(), (proxy == null) ? StringHelper.NullProxy(null) : proxy.ToString());
            
            string page = null;

            if (url != null)
            {
                page = GetPage(url.ToString(), proxy);
            }

            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(page));
            return page;
        }

        /// <summary>
        /// Gets the URL of the automatic configuration PAC file, for the current user based upon this machine's configuration
        /// </summary>
        /// <returns>The URL of the PAC file to be used for auto configuration if found, otherwise null</returns>
        public static string GetPacForCurrentUser()
        {
            Global.Log.TraceIn();

            string pacUrl = null;
            WinHttpHelper.WINHTTP_CURRENT_USER_IE_PROXY_CONFIG proxyConfig = new WinHttpHelper.WINHTTP_CURRENT_USER_IE_PROXY_CONFIG();

            // The call fills the struct with the user's Internet Explorer proxy settings and
            // returns false on failure. Only the auto-config URL is used, so a setup that relies
            // on auto-detect or a fixed proxy gives null.
            bool ret = WinHttpHelper.WinHttpGetIEProxyConfigForCurrentUser(ref proxyConfig);
            
            if (ret && !String.IsNullOrEmpty(proxyConfig.lpszAutoConfigUrl))
            {
                pacUrl = proxyConfig.lpszAutoConfigUrl;
            }

            Global.Log.TraceOut("Returning {0}", StringHelper.NullProxy(pacUrl));
            return pacUrl;
        }
    }
}
