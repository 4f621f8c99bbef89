using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace IXVEVO.Mobile.Messaging
{
    /// <summary>
    /// Reads the contacts of the Outlook profile through Outlook's automation object, bound late so
    /// that no Outlook assembly is needed: Outlook.Application, its MAPI namespace, the default
    /// contacts folder, then the folder's items one at a time. A failing call reaches the caller as
    /// a COMException.
    /// </summary>
    public class OutlookWrapper
    {
        /// <summary>
        /// Outlook is not installed: its class is not registered.
        /// </summary>
        public const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        /// <summary>
        /// Outlook is installed but cannot be reached right now.
        /// </summary>
        public const int MK_E_UNAVAILABLE = unchecked((int)0x800401e3);

        private const int olFolderContacts = 10;
        private const int olContact = 40;

        private object items;
        private bool enumerating;

        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            Type outlookType = Type.GetTypeFromProgID("Outlook.Application");
            if (outlookType == null)
                throw new COMException("Outlook.Application is not registered", REGDB_E_CLASSNOTREG);

            object application = Activator.CreateInstance(outlookType);
            object mapi = Call(application, "GetNamespace", BindingFlags.InvokeMethod, "MAPI");
            object folder = Call(mapi, "GetDefaultFolder", BindingFlags.InvokeMethod, olFolderContacts);
            items = Call(folder, "Items", BindingFlags.GetProperty);
            IsInitialized = true;
        }

        /// <summary>
        /// Moves to the next contact of the folder, skipping distribution lists and other items;
        /// false once the folder has no more.
        /// </summary>
        public bool GetNextContact(out string name, out string home, out string mobile)
        {
            name = home = mobile = null;

            object item;
            do
            {
                item = Call(items, enumerating ? "GetNext" : "GetFirst", BindingFlags.InvokeMethod);
                enumerating = true;
                if (item == null)
                    return false;
            }
            while (Convert.ToInt32(Call(item, "Class", BindingFlags.GetProperty)) != olContact);

            name = (string)Call(item, "FullName", BindingFlags.GetProperty);
            home = (string)Call(item, "HomeTelephoneNumber", BindingFlags.GetProperty);
            mobile = (string)Call(item, "MobileTelephoneNumber", BindingFlags.GetProperty);
            return true;
        }

        private static object Call(object target, string member, BindingFlags kind, params object[] args)
        {
            try
            {
                return target.GetType().InvokeMember(member, kind, null, target, args);
            }
            catch (TargetInvocationException e) when (e.InnerException is COMException)
            {
                // Handed on as the COMException that the callers catch.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
