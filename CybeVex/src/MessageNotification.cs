/*
 * Provides static helpers that show modal message windows and return true only when the dialog
 * result is true. Every Show overload ends in the five-argument Show, which opens a
 * MessageNotificationDialog. Every ShowEx overload ends in the seven-argument ShowEx, which opens
 * a MessageNotificationDialogEx with a subtitle and an optional "do not show again" checkbox.
 * Shorter overloads fill in defaults: the title is Strings.ApplicationName, the owner is
 * WindowManager.GetOwner(), the button set is OK for Show and YesNo for ShowEx, and the image is
 * Asterisk for Show and Exclamation for ShowEx.
 */
using System;
using System.Windows;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex
{
    internal static class MessageNotification
    {
        #region Show
        /// <summary>
        /// ShowDialog returns a nullable bool; null becomes false, so closing the window without a
        /// result counts the same as the negative button.
        /// </summary>
        public static bool Show(Window owner, String message, String title, MessageBoxImage image, MessageBoxButton button)
        {
            MessageNotificationDialog dialog = new MessageNotificationDialog(message, image, button);
            dialog.Title = title;
            dialog.Owner = owner;
            return dialog.ShowDialog() ?? false;
        }

        /// <summary>
        /// Overloads without a title use the application name from the resource strings.
        /// </summary>
        public static bool Show(Window owner, String message, MessageBoxImage image, MessageBoxButton button)
        {
            return Show(owner, message, Strings.ApplicationName, image, button);
        }

        /// <summary>
        /// Overloads without an owner take the button before the image, which is the reverse of the
        /// owner-taking overloads, and resolve the owner through WindowManager.GetOwner().
        /// </summary>
        public static bool Show(String message, String title, MessageBoxButton button, MessageBoxImage image)
        {
            return Show(WindowManager.GetOwner(), message, title, image, button);
        }

        public static bool Show(String message, MessageBoxButton button, MessageBoxImage image)
        {
            return Show(WindowManager.GetOwner(), message, image, button);
        }

        public static bool Show(String message, String title, MessageBoxImage image)
        {
            return Show(message, title, MessageBoxButton.OK, image);
        }

        public static bool Show(String message, String title, MessageBoxButton button)
        {
            return Show(message, title, button, MessageBoxImage.Asterisk);
        }

        public static bool Show(String message, MessageBoxImage image)
        {
            return Show(message, MessageBoxButton.OK, image);
        }

        public static bool Show(String message, MessageBoxButton button)
        {
            return Show(message, button, MessageBoxImage.Asterisk);
        }

        public static bool Show(String message, String title)
        {
            return Show(message, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        public static bool Show(String message)
        {
            return Show(message, MessageBoxImage.Asterisk);
        }
        #endregion

        #region ShowEx
        /// <summary>
        /// doNotShowAgain is a tri-state value. If it is true, no dialog is shown and the method
        /// returns true. If it is false, the dialog is shown with the checkbox. If it is null, the
        /// dialog is shown without the checkbox. After a dialog is shown, the ref is overwritten
        /// with the dialog's DoNotShowAgain, so it always comes back as true or false. Example: a
        /// caller passes false, the user ticks the box and clicks No; the call returns false and
        /// the ref becomes true, so the next call with that value returns true without showing
        /// anything.
        /// </summary>
        public static bool ShowEx(Window owner, String subTitle, String message, String title, MessageBoxImage image, MessageBoxButton button, ref bool? doNotShowAgain)
        {
            bool result = false;

            // A suppressed message reports true whatever answer was given the last time it was
            // shown.
            if (doNotShowAgain == true)
            {
                result = true;
            }
            else
            {
                // Only an explicit false shows the checkbox; null means the caller is not tracking
                // suppression.
                bool showCheckBox = doNotShowAgain == false;

                MessageNotificationDialogEx dialog = new MessageNotificationDialogEx(subTitle, message, image, button, showCheckBox);
                dialog.Title = title;
                dialog.Owner = owner;
                result = dialog.ShowDialog() ?? false;
                // Read after ShowDialog returns, when the dialog has already set the field from
                // its checkbox in a button handler.
                doNotShowAgain = dialog.DoNotShowAgain;
            }

            return result;
        }

        /// <summary>
        /// The ref parameter called showCheckbox in these overloads carries the same tri-state as
        /// doNotShowAgain and is updated the same way.
        /// </summary>
        public static bool ShowEx(Window owner, String subtitle, String message, MessageBoxImage image, MessageBoxButton button, ref bool? showCheckbox)
        {
            return ShowEx(owner, subtitle, message, Strings.ApplicationName, image, button, ref showCheckbox);
        }

        /// <summary>
        /// Overloads without a ref pass a fresh null, so the checkbox is hidden and any choice the
        /// user makes is discarded.
        /// </summary>
        public static bool ShowEx(Window owner, String subtitle, String message, MessageBoxImage image, MessageBoxButton button)
        {
            bool? doNotShowAgain = null;
            return ShowEx(owner, subtitle, message, Strings.ApplicationName, image, button, ref doNotShowAgain);
        }

        public static bool ShowEx(Window owner, String subtitle, String message, MessageBoxImage image)
        {
            bool? doNotShowAgain = null;
            return ShowEx(owner, subtitle, message, Strings.ApplicationName, image, MessageBoxButton.YesNo, ref doNotShowAgain);
        }

        public static bool ShowEx(Window owner, String subtitle, String message, ref bool? showCheckbox)
        {
            return ShowEx(owner, subtitle, message, Strings.ApplicationName, MessageBoxImage.Exclamation, MessageBoxButton.YesNo, ref showCheckbox);
        }

        public static bool ShowEx(Window owner, String subtitle, String message)
        {
            bool? doNotShowAgain = null;
            return ShowEx(owner, subtitle, message, Strings.ApplicationName, MessageBoxImage.Exclamation, MessageBoxButton.YesNo, ref doNotShowAgain);
        }

        /// <summary>
        /// These owner-less ShowEx overloads take the button before the image and resolve the owner
        /// from WindowManager.GetOwner().
        /// </summary>
        public static bool ShowEx(String subtitle, String message, String title, MessageBoxButton button, MessageBoxImage image, ref bool? showCheckbox)
        {
            return ShowEx(WindowManager.GetOwner(), subtitle, message, title, image, button, ref showCheckbox);
        }

        public static bool ShowEx(String subtitle, String message, String title, MessageBoxButton button, MessageBoxImage image)
        {
            bool? doNotShowAgain = null;
            return ShowEx(WindowManager.GetOwner(), subtitle, message, title, image, button, ref doNotShowAgain);
        }

        public static bool ShowEx(String subtitle, String message, MessageBoxButton button, MessageBoxImage image, ref bool? showCheckbox)
        {
            return ShowEx(WindowManager.GetOwner(), subtitle, message, image, button, ref showCheckbox);
        }

        public static bool ShowEx(String subtitle, String message, MessageBoxButton button, MessageBoxImage image)
        {
            bool? doNotShowAgain = null;
            return ShowEx(WindowManager.GetOwner(), subtitle, message, image, button, ref doNotShowAgain);
        }

        /// <summary>
        /// With no button given, ShowEx asks a YesNo question.
        /// </summary>
        public static bool ShowEx(String subtitle, String message, String title, MessageBoxImage image, ref bool? showCheckbox)
        {
            return ShowEx(subtitle, message, title, MessageBoxButton.YesNo, image, ref showCheckbox);
        }

        public static bool ShowEx(String subtitle, String message, String title, MessageBoxImage image)
        {
            bool? doNotShowAgain = null;
            return ShowEx(subtitle, message, title, MessageBoxButton.YesNo, image, ref doNotShowAgain);
        }

        /// <summary>
        /// With no image given, ShowEx uses the Exclamation icon.
        /// </summary>
        public static bool ShowEx(String subtitle, String message, String title, MessageBoxButton button, ref bool? showCheckbox)
        {
            return ShowEx(subtitle, message, title, button, MessageBoxImage.Exclamation, ref showCheckbox);
        }

        public static bool ShowEx(String subtitle, String message, String title, MessageBoxButton button)
        {
            bool? doNotShowAgain = null;
            return ShowEx(subtitle, message, title, button, MessageBoxImage.Exclamation, ref doNotShowAgain);
        }

        public static bool ShowEx(String subtitle, String message, MessageBoxImage image, ref bool? showCheckbox)
        {
            return ShowEx(subtitle, message, MessageBoxButton.YesNo, image, ref showCheckbox);
        }

        public static bool ShowEx(String subtitle, String message, MessageBoxImage image)
        {
            bool? doNotShowAgain = null;
            return ShowEx(subtitle, message, MessageBoxButton.YesNo, image, ref doNotShowAgain);
        }

        public static bool ShowEx(String subtitle, String message, MessageBoxButton button, ref bool? showCheckbox)
        {
            return ShowEx(subtitle, message, button, MessageBoxImage.Exclamation, ref showCheckbox);
        }

        public static bool ShowEx(String subtitle, String message, MessageBoxButton button)
        {
            bool? doNotShowAgain = null;
            return ShowEx(subtitle, message, button, MessageBoxImage.Exclamation, ref doNotShowAgain);
        }

        public static bool ShowEx(String subtitle, String message, String title, ref bool? showCheckbox)
        {
            return ShowEx(subtitle, message, title, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, ref showCheckbox);
        }

        public static bool ShowEx(String subtitle, String message, String title)
        {
            bool? doNotShowAgain = null;
            return ShowEx(subtitle, message, title, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, ref doNotShowAgain);
        }

        /// <summary>
        /// The shortest forms chain through several overloads and end with
        /// WindowManager.GetOwner(), the application name, YesNo and Exclamation.
        /// </summary>
        public static bool ShowEx(String subtitle, String message, ref bool? showCheckbox)
        {
            return ShowEx(subtitle, message, MessageBoxImage.Exclamation, ref showCheckbox);
        }

        public static bool ShowEx(String subtitle, String message)
        {
            bool? doNotShowAgain = null;
            return ShowEx(subtitle, message, MessageBoxImage.Exclamation, ref doNotShowAgain);
        }
        #endregion
    }
}
