/*
 * Sends user messages to a single display callback that the UI registers. Each call is queued
 * through ProcessHelper to the UI thread. Registering again replaces the previous callback.
 * Messages sent while none is registered are dropped.
 */
using System.Windows;

namespace IXVEVO.Mobile.Helper
{
    public static class MessageNotification
    {
        public delegate void ShowHandler(string subtitle, string text, MessageBoxImage image);

        /// <summary>
        /// Swapped by register and unregister, and read by queued calls. All of them take
        /// showCallbackLock, so unregistering cannot happen in the middle of a call.
        /// </summary>
        private static ShowHandler showCallback = null;

        private static readonly object showCallbackLock = new object();

        public static void RegisterShowCallback(ShowHandler show)
        {
            lock (showCallbackLock)
            {
                showCallback = show;
            }
        }

        public static void UnregisterShowCallback()
        {
            lock (showCallbackLock)
            {
                showCallback = null;
            }
        }

        public static void Show(string text, MessageBoxImage image)
        {
            ProcessHelper.UiThreadInvoke(() =>
            {
                lock (showCallbackLock)
                {
                    // Checked on the UI thread at the moment the call runs, not when Show was
                    // called, so unregistering in between discards the message.
                    if (showCallback != null)
                        showCallback(null, text, image);
                }
            });
        }

        /// <summary>
        /// Same as Show except that it goes through UiThreadTryInvoke. The subtitle is null for
        /// both.
        /// </summary>
        public static void TryShow( string text, MessageBoxImage image )
        {
            ProcessHelper.UiThreadTryInvoke( () =>
                {
                    lock ( showCallbackLock )
                    {
                        if ( showCallback != null )
                            showCallback( null, text, image );
                    }
                } );
        }

        public static void ShowEx(string subtitle, string text, MessageBoxImage image)
        {
            ProcessHelper.UiThreadInvoke(() =>
            {
                lock (showCallbackLock)
                {
                    if (showCallback != null)
                        showCallback(subtitle, text, image);
                }
            });
        }

        public static void TryShowEx( string subtitle, string text, MessageBoxImage image )
        {
            ProcessHelper.UiThreadTryInvoke( () =>
                {
                    lock ( showCallbackLock )
                    {
                        if ( showCallback != null )
                            showCallback( subtitle, text, image );
                    }
                } );
        }
    }
}
