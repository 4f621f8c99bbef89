/*
 * Static WPF helpers that cover four jobs: layout direction from the current UI culture, images
 * built from raw bytes or from message-box icon kinds, closing a window together with the windows
 * it owns, and byte counts formatted as sizes. The members share no state. Failures in image
 * decoding and window closing are logged through Global.Log and not rethrown. Callers therefore
 * get null, or a partly closed set of windows, instead of an exception.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.IO;
using System.Drawing;
using System.Globalization;

namespace IXVEVO.Mobile.Helper
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Get current thread flow direction
        /// </summary>
        public static System.Windows.FlowDirection FlowDirection
        {
            get
            {
                System.Windows.FlowDirection flowDirection;
                // Right-to-left scripts give RightToLeft; every other culture gives LeftToRight.
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    flowDirection = System.Windows.FlowDirection.RightToLeft;
                }
                else
                {
                    flowDirection = System.Windows.FlowDirection.LeftToRight;
                }
                return flowDirection;
            }
        }

        /// <summary>
        /// Return a BitmapImage converted from a bytes array
        /// </summary>
        public static BitmapImage GetBitmapFromBytes(byte[] bitmapBytes)
        {
            BitmapImage bitmapImage = null;

            try
            {
                // Null input skips decoding and returns null without logging.
                if (bitmapBytes != null)
                {
                    bitmapImage = new BitmapImage();
                    // OnLoad decodes the whole stream during EndInit, so the image no longer needs
                    // the MemoryStream afterwards.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = new MemoryStream(bitmapBytes);
                    bitmapImage.EndInit();
                    // Freezing makes the image read-only, which lets it be used from threads other
                    // than the one that created it.
                    bitmapImage.Freeze();
                }
            }
            catch (Exception exception)
            {
                // Any decode failure, such as bytes that are not a supported image format, returns
                // null after logging.
                bitmapImage = null;
                Global.Log.Error("Exception: " + exception.Message);
            }

            return bitmapImage;
        }

        /// <summary>
        /// Return ImageSource by MessageBoxImage.
        /// </summary>
        public static BitmapSource GetImage(MessageBoxImage messageBoxImage)
        {
            Icon systemIcon = null;
            BitmapSource imageSource = null;

            // MessageBoxImage has alias members with equal values (Warning equals Exclamation,
            // Error and Stop equal Hand, Information equals Asterisk), so those aliases land in
            // the matching case here too. A value with no case leaves the icon null, and the
            // method returns null.
            switch (messageBoxImage)
            {
                case MessageBoxImage.Exclamation:
                    {
                        systemIcon = System.Drawing.SystemIcons.Warning;
                    }
                    break;
                case MessageBoxImage.Hand:
                    {
                        systemIcon = System.Drawing.SystemIcons.Error;
                    }
                    break;
                case MessageBoxImage.Question:
                    {
                        systemIcon = System.Drawing.SystemIcons.Question;
                    }
                    break;
                case MessageBoxImage.Asterisk:
                    {
                        systemIcon = System.Drawing.SystemIcons.Information;
                    }
                    break;
                case MessageBoxImage.None:
                    {
                        systemIcon = null;
                    }
                    break;
            }

            if (systemIcon != null)
            {
                // Int32Rect.Empty takes the whole icon, and FromEmptyOptions keeps its native
                // size.
                imageSource = Imaging.CreateBitmapSourceFromHIcon(systemIcon.Handle,
                                                                    Int32Rect.Empty,
                                                                    BitmapSizeOptions.FromEmptyOptions());
            }

            return imageSource;
        }

        /// <summary>
        /// Close the owner and all its owned windows recursively.
        /// </summary>
        /// <param name="owner"></param>
        /// <remarks>Note that the owned windows must be opened and displayed before closing owner.</remarks>
        private static void RecursivelyCloseCurrentAndAllOwnedWindows(Window owner)
        {
            if (owner != null)
            {
                // get a reference of an owner's owned windows
                WindowCollection ownedWindows = owner.OwnedWindows;

                // recursion if the collection has some windows
                if (ownedWindows.Count > 0)
                {
                    // The walk is depth first: every owned window, and everything it owns in turn,
                    // is closed before its owner.
                    foreach (Window ownedWindow in ownedWindows)
                    {
                        RecursivelyCloseCurrentAndAllOwnedWindows(ownedWindow);
                    }
                }

                // close self
                owner.Close();
            }
        }

        /// <summary>
        /// Close the given window and all its owned windows.
        /// </summary>
        /// <param name="owner"></param>
        /// <remarks>Note that the owned windows must be opened and displayed before closing owner.</remarks>
        public static void CloseCurrentAndAllOwnedWindows(Window owner)
        {
            try
            {
                // recursion
                RecursivelyCloseCurrentAndAllOwnedWindows(owner);
            }
            catch (Exception exception)
            {
                // An exception stops the walk, so windows not yet reached stay open. The exception
                // is only logged as a warning.
                Global.Log.Warning(exception.Message);
            }
        }

        /// <summary>
        /// Converts bytes to kilobytes/megabytes/gigabytes/terabytes 
        /// with two decimal places.
        /// </summary>
        /// <param name="bytes">In bytes</param>
        /// <returns>In KB/MB/GB/TB.</returns>
        public static string DataString(UInt64 bytes)
        {
            string dataString = null;

            // Each threshold is a power of 1024: 1048576 is 2^20, 1073741824 is 2^30 and
            // 1099511627776 is 2^40.
            if (bytes < 1024UL)
            {
                // Counts below 1024 are shown whole with no decimals; for example, 512 gives "512"
                // followed by the bytes suffix.
                dataString = "" + bytes + " " + IXVEVO.Mobile.Resource.Properties.Strings.DataSizeSuffixBytes;
            }
            else if (bytes < 1048576UL)
            {
                double total = (bytes / 1024d);
                // For example, 1536 bytes gives 1536 / 1024 = 1.5, formatted as "1.50" with the
                // current culture's decimal separator, then the kilobyte suffix.
                dataString = total.ToString("F2") + " " + IXVEVO.Mobile.Resource.Properties.Strings.DataSizeSuffixKilobytes;
            }
            else if (bytes < 1073741824UL)
            {
                double total = (bytes / 1024d / 1024d);
                dataString = total.ToString("F2") + " " + IXVEVO.Mobile.Resource.Properties.Strings.DataSizeSuffixMegabytes;
            }
            else if (bytes < 1099511627776UL)
            {
                double total = (bytes / 1024d / 1024d / 1024d);
                dataString = total.ToString("F2") + " " + IXVEVO.Mobile.Resource.Properties.Strings.DataSizeSuffixGigabytes;
            }
            else
            {
                // Everything from 2^40 up is shown in terabytes, since there is no larger unit;
                // for example, 2^41 bytes gives "2.00".
                double total = (bytes / 1024d / 1024d / 1024d / 1024d);
                dataString = total.ToString("F2") + " " + IXVEVO.Mobile.Resource.Properties.Strings.DataSizeSuffixTerabytes;
            }

            return dataString;
        }
    }
}
