/*
 * Restores a WPF window to a saved top-left position, but only when that position leaves part of
 * the window on some screen's working area, and reads the current position back for saving.
 */
using System.Windows;
using System.Windows.Forms;

namespace IXVEVO.Mobile.Helper
{
    public class WindowLocation
    {
        private Window window;

        /// <summary>
        /// Sentinel meaning no position was saved; RestorePosition ignores it and leaves the window
        /// where it is.
        /// </summary>
        public readonly Point UninitializedPosition = new Point(-10000, -10000);

        public WindowLocation(Window window)
        {
            this.window = window;
        } // end WindowLocation

        public void RestorePosition(Point windowLocation)
        {
            if (windowLocation != UninitializedPosition)
            {
                // Check if the window is offscreen

                bool isOffscreen = true;

                // This is null until the window has a presentation source, and then nothing is
                // restored, so calling RestorePosition too early has no effect.
                PresentationSource presentationSource = PresentationSource.FromVisual(window);
                if (presentationSource != null)
                {
                    Point dpiLocation = new Point();
                    // Converts device-independent units into the device pixels that
                    // Screen.WorkingArea uses; at a 1.5 scale, a saved (100, 200) becomes (150,
                    // 300).
                    dpiLocation = presentationSource.CompositionTarget.TransformToDevice.Transform(windowLocation);

                    System.Drawing.Point p1 = new System.Drawing.Point((int)dpiLocation.X, (int)dpiLocation.Y);
                    System.Drawing.Point p2 = new System.Drawing.Point((int)(dpiLocation.X + window.Width), (int)dpiLocation.Y);
                    System.Drawing.Point p3 = new System.Drawing.Point((int)dpiLocation.X, (int)(dpiLocation.Y + window.Height));
                    System.Drawing.Point p4 = new System.Drawing.Point((int)(dpiLocation.X + window.Width), (int)(dpiLocation.Y + window.Height));

                    foreach (Screen h in Screen.AllScreens)
                    {
                        // One visible corner on any screen is enough to restore the position.
                        if (h.WorkingArea.Contains(p1) || h.WorkingArea.Contains(p2) || h.WorkingArea.Contains(p3) || h.WorkingArea.Contains(p4))
                        {
                            isOffscreen = false;
                        }
                    }

                    if (!isOffscreen)
                    {
                        window.Left = windowLocation.X;
                        window.Top = windowLocation.Y;
                    }
                }
            }
        } // end RestorePosition

        public Point SavePosition()
        {
            // Fractional coordinates are truncated, so 12.7 is saved as 12.
            return new Point((int)window.Left, (int)window.Top);
        } // end SavePosition

    } // end class WindowLocation
} // end namespace IXVEVO.Mobile.Helper
