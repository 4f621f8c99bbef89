using System;
using System.Collections.Generic;
using System.IO;

using Microsoft.Win32;
using System.Drawing;
using System.Runtime.InteropServices;

using HPRes = IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// Static helper that reads and writes the per-user desktop wallpaper through the HKCU Control
    /// Panel\Desktop registry values and SystemParametersInfo.
    /// </summary>
    public static class Wallpaper
    {
        private static class Win32
        {
            /// <summary>
            /// Action code passed to SystemParametersInfo to change the wallpaper image; the path
            /// goes in lpvParam.
            /// </summary>
            public const int SPI_SETDESKWALLPAPER = 20;
            /// <summary>
            /// Combined with SPIF_SENDWININICHANGE in Set so the change is persisted to the user
            /// profile and broadcast to running windows.
            /// </summary>
            public const int SPIF_UPDATEINIFILE = 0x01;
            public const int SPIF_SENDWININICHANGE = 0x02;

            /// <summary>
            /// SetLastError = true is what makes Marshal.GetLastWin32Error meaningful after a zero
            /// return in Set.
            /// </summary>
            [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
            public static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);
        }

        /// <summary>
        /// Values match what is written to the WallpaperStyle registry value; Tile has no
        /// WallpaperStyle of its own and is expressed through TileWallpaper=1 with Center (0).
        /// </summary>
        public enum Style
        {
            Center  = 0x00,
            Tile    = 0x01,
            Stretch = 0x02,
            Fit     = 0x06,
            Fill    = 0x0a,
        }

        // not for use/display
        public const Style InvalidStyle = unchecked((Style)(-1));
        /// <summary>
        /// Center (0) is also the fallback used by Get and GetWallpaperStyleFromLocalizedName when
        /// nothing else can be determined.
        /// </summary>
        public const Style DefaultStyle = Style.Center;

        private const string desktopKeyName = @"Control Panel\Desktop";
        private const string wallpaperStyleValueName = "WallpaperStyle";
        private const string tileWallpaperValueName = "TileWallpaper";
        private const string wallpaperValueName = "Wallpaper";

        /// <summary>
        /// Gets the 'localized' name of the given Wallpaper.Style value
        /// </summary>
        /// <param name="style">Wallpaper.Style value for which the 'localized' name should be given</param>
        /// <returns>'Localized' name of the given style</returns>
        public static string GetLocalizedWallpaperStyleName(Style style)
        {
            // Any value outside the five named styles, including InvalidStyle, yields the Unknown
            // string and an error log entry rather than an exception.
            string localizedStyleName = HPRes.Strings.Unknown;

            switch (style)
            {
                case Style.Center:
                    localizedStyleName = HPRes.Strings.WallpaperStyleCenter;
                    break;
                case Style.Tile:
                    localizedStyleName = HPRes.Strings.WallpaperStyleTile;
                    break;
                case Style.Stretch:
                    localizedStyleName = HPRes.Strings.WallpaperStyleStretch;
                    break;
                case Style.Fit:
                    localizedStyleName = HPRes.Strings.WallpaperStyleFit;
                    break;
                case Style.Fill:
                    localizedStyleName = HPRes.Strings.WallpaperStyleFill;
                    break;
                default:
                    Global.Log.Error("Unknown wallpaper style {0} (0x{1:X8})", style, (int)style);
                    break;
            }

            return localizedStyleName;
        }

        /// <summary>
        /// Gets a generic list of 'localized' names of each Wallpaper.Style value
        /// </summary>
        /// <returns>List of 'localized' wallpaper style names</returns>
        public static List<string> LocalizedWallpaperStyleNames
        {
            // Built fresh on each read, in the enum's declaration order, so an index into this
            // list lines up with Enum.GetValues order.
            get
            {
                List<string> list = new List<string>();

                foreach (Wallpaper.Style style in Enum.GetValues(typeof(Wallpaper.Style)))
                {
                    list.Add(GetLocalizedWallpaperStyleName(style));
                }

                return list;
            }
        }

        /// <summary>
        /// Gets the wallpaper style value based upon the 'localized' name of the Wallpaper.Style
        /// </summary>
        /// <param name="localizedWallpaperStyleName">The 'localized' name of the Wallpaper.Style</param>
        /// <returns>The Wallpaper.Style value based upon the given 'localized' name</returns>
        public static Style GetWallpaperStyleFromLocalizedName(string localizedWallpaperStyleName)
        {
            // Unmatched names fall through to this Center default after logging, so a caller
            // cannot tell an unknown name from a real Center selection.
            Style wallpaperStyle = Style.Center;

            if (localizedWallpaperStyleName == null)
            {
                throw new ArgumentNullException("localizedWallpaperStyleName");
            }

            // Comparison is exact and case-sensitive against the current resource strings, so a
            // name saved under another UI culture will not match.
            if (localizedWallpaperStyleName == HPRes.Strings.WallpaperStyleCenter)
            {
                wallpaperStyle = Style.Center;
            }
            else if (localizedWallpaperStyleName == HPRes.Strings.WallpaperStyleTile)
            {
                wallpaperStyle = Style.Tile;
            }
            else if (localizedWallpaperStyleName == HPRes.Strings.WallpaperStyleStretch)
            {
                wallpaperStyle = Style.Stretch;
            }
            else if (localizedWallpaperStyleName == HPRes.Strings.WallpaperStyleFit)
            {
                wallpaperStyle = Style.Fit;
            }
            else if (localizedWallpaperStyleName == HPRes.Strings.WallpaperStyleFill)
            {
                wallpaperStyle = Style.Fill;
            }
            else
            {
                Global.Log.Error("Unknown localized wallpaper style name {0}", localizedWallpaperStyleName);
            }

            return wallpaperStyle;
        }

        /// <summary>
        /// Sets the desktop wallpaper to the given file and with the given wallpaper style
        /// </summary>
        /// <param name="file">An image file (jpg/bmp) which should be set as the new desktop wallpaper</param>
        /// <param name="style">Wallpaper.Style value describing the wallpaper style for the new wallpaper</param>
        /// <returns>true if the new wallpaper image and wallpaper style are set successfully, false otherwise</returns>
        public static bool Set(string file, Style style)
        {
            // Validation happens before the try block, so bad arguments throw to the caller while
            // failures after that only log and return false.
            Global.Log.TraceIn("file={0}, style={1}", StringHelper.NullProxy(file), style.ToString());

            bool success = false;
            string bmpOrJpgFile = null;
            FileInfo fileInfo = null;
            string fullPath = null;
            RegistryKey key = null;

            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            if (string.Empty == file)
            {
                throw new ArgumentException("file cannot be empty");
            }

            if (! File.Exists(file))
            {
                throw new ArgumentException("file must exist");
            }

            if (! FileHelper.FileCanBeRead(file))
            {
                throw new ArgumentException("file must be readable");
            }

            if (! FileHelper.IsImageFile(file))
            {
                throw new ArgumentException("file must contain an image");
            }

            try
            {
                // Tile is split across two registry values, e.g. Tile writes TileWallpaper=1 and
                // WallpaperStyle=0, while Fill writes TileWallpaper=0 and WallpaperStyle=10.
                int tileWallpaperRegistryValue = style == Style.Tile ? 1 : 0;
                int wallpaperStyleRegistryValue = (int)(style == Style.Tile ? Style.Center : style);

                // The chain stops at the first failing step, so a later failure can leave the
                // style values written but the image unchanged.
                if ((bmpOrJpgFile = ConvertToBmpOrJpg(file)) == null)
                {
                    Global.Log.Error("Failed to convert {0} to bitmap", file);
                }
                else if ((fileInfo = new FileInfo(bmpOrJpgFile)) == null)
                {
                    Global.Log.Error("Failed to get FileInfo object for file {0}", bmpOrJpgFile);
                }
                else if ((fullPath = fileInfo.FullName) == null)
                {
                    Global.Log.Error("Failed to obtain full path of file {0}", bmpOrJpgFile);
                }
                else if ((key = Registry.CurrentUser.OpenSubKey(desktopKeyName, true)) == null)
                {
                    Global.Log.Error("Failed to open registry key {0} for write access", @"HKCU\" + desktopKeyName);
                }
                // set the desktop wallaper style (note: order matters here)
                else if (!RegistryHelper.SetValue(key, wallpaperStyleValueName, wallpaperStyleRegistryValue.ToString()))
                {
                    Global.Log.Error("Failed to set registry value {0} under key {1}", wallpaperStyleValueName, key.ToString());
                }
                else if (!RegistryHelper.SetValue(key, tileWallpaperValueName, tileWallpaperRegistryValue.ToString()))
                {
                    Global.Log.Error("Failed to set registry value {0} under key {1}", tileWallpaperValueName, key.ToString());
                }
                // lastly, set the desktop wallpaper image file
                else if (Win32.SystemParametersInfo(Win32.SPI_SETDESKWALLPAPER, 0, fullPath, Win32.SPIF_UPDATEINIFILE | Win32.SPIF_SENDWININICHANGE) == 0)
                {
                    // Read immediately after the failing call so no other interop call can
                    // overwrite the last-error value.
                    int hr = Marshal.GetLastWin32Error();
                    Global.Log.Error("Call to Win32.SystemParametersInfo() failed, hr=0x{0:X8}", hr);
                }
                else
                {
                    success = true;
                }
            }
            catch (Exception e)
            {
                // Any exception, including registry access denial, is reduced to a false return.
                Global.Log.Error("Exception: " + e.Message);
            }

            Global.Log.TraceOut("Returning: {0}", success);
            return success;
        }

        /// <summary>
        /// Gets the image format of the given image file
        /// </summary>
        /// <param name="file">Image file for which the image format information should be retrieved</param>
        /// <returns>The image format of the given image file, or null if the information is not available</returns>
        private static System.Drawing.Imaging.ImageFormat GetImageFormat(string file)
        {
            Global.Log.TraceIn("file={0}", StringHelper.NullProxy(file));

            System.Drawing.Imaging.ImageFormat imageFormat = null;

            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            if (string.Empty == file)
            {
                throw new ArgumentException("file cannot be empty");
            }

            if (! File.Exists(file))
            {
                throw new ArgumentException("file must exist");
            }

            if (! FileHelper.FileCanBeRead(file))
            {
                throw new ArgumentException("file must be readable");
            }

            if (! FileHelper.IsImageFile(file))
            {
                throw new ArgumentException("file must contain an image");
            }

            try
            {
                // The Image returned here is disposed once its format has been read, so the file
                // is released straight away.
                using (Image wallpaperImage = Image.FromFile(file))
                {
                    imageFormat = (wallpaperImage == null) ? null : wallpaperImage.RawFormat;
                }
            }
            catch (Exception e)
            {
                Global.Log.Error("Exception: {0}", e.Message);
            }

            Global.Log.TraceOut("Returning {0}", StringHelper.NullProxy((imageFormat == null) ? null : imageFormat.ToString()));
            return imageFormat;
        }

        /// <summary>
        /// Converts a given valid (linux and windows bmp and baseline/progressive/lossless jpg) image file to a Windows format BMP/JPG
        /// </summary>
        /// <param name="file">Image file to be converted to BMP/JPG</param>
        /// <returns>Path to file name (.bmp) of the converted image, or null if the conversion failed at any point</returns>
        /// <exception cref="ArgumentNullException">If the given image file is null</exception>
        /// <exception cref="ArgumentException">If the given file is empty, does not exist, cannot be read or does not contain an image</exception>
        private static string ConvertToBmpOrJpg(string file)
        {
            Global.Log.TraceIn("file={0}", StringHelper.NullProxy(file));

            string bmpOrJpgFile = null;
            System.Drawing.Imaging.ImageFormat imageFormat = null;
            // Before Vista only BMP is passed through unchanged; from Vista on JPEG is also used
            // as-is.
            bool onPreVista = Environment.OSVersion.Version < SystemHelper.WindowsVistaVersion;

            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            if (string.Empty == file)
            {
                throw new ArgumentException("file cannot be empty");
            }

            if (! File.Exists(file))
            {
                throw new ArgumentException("file must exist");
            }

            if (! FileHelper.FileCanBeRead(file))
            {
                throw new ArgumentException("file must be readable");
            }

            if (! FileHelper.IsImageFile(file))
            {
                throw new ArgumentException("file must contain an image");
            }

            if ((imageFormat = GetImageFormat(file)) == null)
            {
                Global.Log.Error("Unable to determine wallpaper file image format");
            }
            else if (onPreVista && System.Drawing.Imaging.ImageFormat.Bmp.Equals(imageFormat))
            {
                Global.Log.Verbose("On XP, wallpaper file is already a BMP");

                // Pass-through files are used in place, so the wallpaper keeps referring to the
                // caller's original path.
                bmpOrJpgFile = new FileInfo(file).FullName;
            }
            else if (!onPreVista && (System.Drawing.Imaging.ImageFormat.Bmp.Equals(imageFormat) || System.Drawing.Imaging.ImageFormat.Jpeg.Equals(imageFormat)))
            {
                Global.Log.Verbose("Later than XP, wallpaper file is already BMP or JPG");

                bmpOrJpgFile = new FileInfo(file).FullName;
            }
            else
            {
                Global.Log.Verbose("Converting wallpaper file to BMP");

                try
                {
                    using (Stream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
                    {
                        Image wallpaperImage = Image.FromStream(stream);

                        if (wallpaperImage != null)
                        {
                            // Converted copies go to a fixed per-user folder, created on first
                            // use.
                            string appDataPath = Environment.ExpandEnvironmentVariables(@"%appdata%\IXVEVO\IXVEVO Connection Manager\Wallpaper");

                            if (! Directory.Exists(appDataPath))
                            {
                                Directory.CreateDirectory(appDataPath);
                            }

                            // Named after the source file without its extension, so converting
                            // a.png and then a.gif overwrites the same a.bmp.
                            string bmpOrJpgFileNoPath = Path.GetFileNameWithoutExtension(file) + ".bmp";
                            bmpOrJpgFile = Path.Combine(appDataPath, bmpOrJpgFileNoPath);

                            wallpaperImage.Save(bmpOrJpgFile, System.Drawing.Imaging.ImageFormat.Bmp);

                            // An absent output file after Save is reported as a failed conversion
                            // by returning null.
                            if (! File.Exists(bmpOrJpgFile))
                            {
                                bmpOrJpgFile = null;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Global.Log.Error("Failed to convert file {0} to bitmap... Exception: {1}", file, e.Message);
                }
            }

            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(bmpOrJpgFile));
            return bmpOrJpgFile;
        }

        /// <summary>
        /// Gets the desktop wallpaper (image) file path
        /// </summary>
        /// <returns>The path to the wallpaper image file, or null if the wallpaper image file isn't set, or undetermined</returns>
        public static string GetFile()
        {
            Global.Log.TraceIn();

            // The out style from Get is discarded; only the file path is returned.
            Style style = Style.Center;
            string file = Get(out style);

            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(file));
            return file;
        }

        /// <summary>
        /// Gets the desktop wallpaper style (used in conjunction with the wallpaper image file)
        /// </summary>
        /// <returns>The desktop wallpaper style, or Center if the wallpaper image file isn't set, or undetermined</returns>
        public static Style GetStyle()
        {
            Global.Log.TraceIn();

            Style style = Style.Center;
            Get(out style);

            Global.Log.TraceOut("Returning: {0}", style.ToString());
            return style;
        }

        /// <summary>
        /// Gets the desktop wallpaper image file path and the wallpaper style
        /// </summary>
        /// <param name="style">Passed in as an out argument, the desktop wallpaper style (defaults to Center, if the wallpaper image file isn't set, or if the style is undetermined)</param>
        /// <returns>The path to the wallpaper image file, or null if the wallpaper image file isn't set, or undetermined</returns>
        public static string Get(out Style style)
        {
            Global.Log.TraceIn();

            string file = null;
            style = Style.Center;
            // Opened read-only, which is enough here since this path never writes.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(desktopKeyName);

            if (key == null)
            {
                Global.Log.Error("Failed to open registry key HKCU\\{0} for read access", desktopKeyName);
            }
            else if ((file = RegistryHelper.GetValue(key, wallpaperValueName, (string)null)) == null)
            {
                // A missing Wallpaper value leaves style at Center, and the tile and style values
                // are not read.
                Global.Log.Information("Failed to get value {0} under key {1}", wallpaperValueName, key.ToString());
            }
            // need to pretend that the wallpaper is tiled if the registry indicates wallpaper tile enabled
            else if (1 == GetWallpaperTileValue(key))
            {
                style = Style.Tile;
            }
            else
            {
                // The raw registry integer is cast without a range check, so an unlisted number
                // comes back as an undefined Style value.
                style = GetWallpaperStyleValue(key);
            }

            Global.Log.TraceOut("Returning: {0}, out arg={1}", StringHelper.NullProxy(file), style.ToString());
            return file;
        }

        /// <summary>
        /// Gets the wallpaper tile value from the Registry
        /// </summary>
        /// <param name="key">A Registry key opened at the location specified by the desktopKeyName constant</param>
        /// <returns>The registry wallpaper tile value</returns>
        private static int GetWallpaperTileValue(RegistryKey key)
        {
            Global.Log.TraceIn("key={0}", StringHelper.NullProxy((key == null) ? null : key.ToString()));

            // Defaults to 0 (not tiled) when the value is absent; it accepts both string and DWORD
            // storage because Set writes strings.
            int value = RegistryHelper.GetStringOrIntValueAsInt(key, tileWallpaperValueName, 0);

            Global.Log.TraceOut("Returning: {0}", value);
            return value;
        }

        /// <summary>
        /// Gets the wallpaper style value from the Registry
        /// </summary>
        /// <param name="key">A Registry key opened at the location specified by the desktopKeyName constant</param>
        /// <returns>The registry wallpaper style value</returns>
        private static Style GetWallpaperStyleValue(RegistryKey key)
        {
            Global.Log.TraceIn("key={0}", StringHelper.NullProxy((key == null) ? null : key.ToString()));

            // A missing value reads as 0, which is Center.
            Style style = (Style)RegistryHelper.GetStringOrIntValueAsInt(key, wallpaperStyleValueName, 0);

            Global.Log.TraceOut("Returning: {0}", style);
            return style;
        }
    }
}
