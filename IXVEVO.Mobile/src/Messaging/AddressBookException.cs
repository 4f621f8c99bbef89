using System;


namespace IXVEVO.Mobile.Messaging
{
    /// <summary>
    /// Carries a hint about how the UI should present the error. The error-code constants below are
    /// HRESULTs that can be compared with an inner COM exception.
    /// </summary>
    public class AddressBookException : Exception
    {
        /// <summary>
        /// This default is always replaced, because the only constructor sets the field.
        /// </summary>
        private UserFeedbackHint _UserFeedbackDisplayHint = UserFeedbackHint.ModelessTextPersistent;

        public AddressBookException(string message, UserFeedbackHint userFeedbackDisplayHint, Exception innerException)
            : base(message, innerException)
        {
            _UserFeedbackDisplayHint = userFeedbackDisplayHint;
        }

        public UserFeedbackHint UserFeedbackDisplayHint
        {
            get
            {
                return _UserFeedbackDisplayHint;
            }
        }

        /// <summary>
        /// Exception thrown when the user does not have permission to access the Address Book because Outlook is not installed.
        /// </summary>
        public const int ERRORCODE_OUTLOOK_NOTINSTALLED = unchecked((int)0x80040154);

        /// <summary>
        /// Exception thrown when the user does not have permission to access the Address Book because a privilege in conflict with another application has been obtained.
        /// </summary>
        public const int ERRORCODE_OUTLOOK_PRIVILEGE_CONFLICT = unchecked((int)0x80080005); //-2146959355

        /// <summary>
        /// Exception thrown when the user does not have permission to access the Address Book because Outlook is running elevated for the managed code's process.
        /// </summary>
        public const int ERRORCODE_OUTLOOK_NOTAVAILABLE = unchecked((int)0x800401e3);
    }
}
