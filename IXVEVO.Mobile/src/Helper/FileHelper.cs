using System;
using System.Drawing;
using System.IO;
using System.Text;

using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// Container for methods that extend the base File class
    /// </summary>
    public static class FileHelper
    {
        #region Enums

        /// <summary>
        /// Values are explicit, so they can be stored or compared as integers; Unknown means no
        /// line break was found.
        /// </summary>
        public enum LineSeparatorType
        {
            Unknown = 0,
            Windows = 1,
            Unix = 2,
            Mac = 3
        }

        #endregion

        #region Extensions

        /// <summary>
        /// Does the string that will be used as a path include invalid characters
        /// </summary>
        /// <param name="str">string containing path to be tested</param>
        /// <returns>true if the path contains invalid characters, false otherwise</returns>
        public static bool HasInvalidFileNameCharacter(string str)
        {
            // Null and empty strings report no invalid characters rather than throwing.
            bool result = false;

            if (!string.IsNullOrEmpty(str))
            {
                // Quick test, does this path have invalid characters in it?
                char[] invalidChars = Path.GetInvalidPathChars();
                // Stops at the first match; the order of the invalid set does not affect the
                // result.
                foreach (char invalidChar in invalidChars)
                {
                    if (str.IndexOf(invalidChar) >= 0)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Does the path indicated include file name invalid characters
        /// </summary>
        /// <param name="str">path to validate</param>
        /// <returns>true if the path contains file name characters, false otherwise</returns>
        public static bool HasInvalidPathNameCharacter(string str)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(str))
            {
                // Quick test, does this path have invalid characters in it?
                char[] invalidChars = Path.GetInvalidFileNameChars();
                foreach (char invalidChar in invalidChars)
                {
                    if (str.IndexOf(invalidChar) >= 0)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Does the path, potentially including a file name at the end, 
        /// include invalid file and/or path name characters
        /// </summary>
        /// <param name="str">path to check</param>
        /// <returns>true if the path contains file or path name invalid characters, false otherwise</returns>
        public static bool HasInvalidFileOrPathNameCharacter(string str)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(str))
            {
                // Each helper checks against one of the two invalid sets, so together they cover
                // both.
                result = HasInvalidFileNameCharacter(str) || HasInvalidPathNameCharacter(str);
            }
            return result;
        }

        /// <summary>
        /// Convert a file name into a file and path fully qualified file name
        /// </summary>
        /// <param name="fileName">file to evaluate</param>
        /// <returns>the fully qualified file name if the file exists, otherwise null</returns>
        public static string GetFullFileName(string fileName)
        {
            string result = null;
            // A missing file gives null rather than a path, so callers must check for null before
            // using the result.
            if (File.Exists(fileName))
            {
                result = new FileInfo(fileName).FullName;
            }
            return result;
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Get the state of whether a file can be opened with the given access or not 
        /// </summary>
        /// <param name="fileName">file to query</param>
        /// <param name="fileAccess">access type</param>
        /// <returns>true if the file can be opened with the given access, false otherwise</returns>
        public static bool FileCanBeAccessed(string fileName, FileAccess fileAccess)
        {
            bool result = false;
            // A missing file, or any failure to open it, gives false; the cause is not reported.
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                try
                {
                    // The stream is only opened and disposed at once; success of the open is the
                    // whole test, and the file is not held afterwards.
                    using (FileStream fileStream = new FileStream(fileName, FileMode.Open, fileAccess))
                        result = true;
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Get the state of whether you can read from a file or not 
        /// </summary>
        /// <param name="fileName">file to query</param>
        /// <returns>true if the file can be read from, false otherwise</returns>
        public static bool FileCanBeRead(string fileName)
        {
            return FileCanBeAccessed(fileName, FileAccess.Read);
        }

        /// <summary>
        /// Get the state of whether you can write to a file or not 
        /// </summary>
        /// <param name="fileName">file to query</param>
        /// <returns>true if the file can be written to, false otherwise</returns>
        public static bool FileCanBeWritten(string fileName)
        {
            return FileCanBeAccessed(fileName, FileAccess.Write);
        }

        /// <summary>
        /// Determine whether the string valid is a windows, unix or mac formatted line break
        /// </summary>
        /// <param name="text">text to query for line break existance</param>
        /// <returns>Windows, Unix, Mac or Unknown as determined by the type of break found</returns>
        public static LineSeparatorType GetLineSeparatorType(string text)
        {
            LineSeparatorType result = LineSeparatorType.Unknown;

            if (text != null)
            {
                // A CRLF or LFCR pair anywhere wins, even if lone breaks also appear; mixed text
                // is reported by the highest-priority match only.
                if (text.Contains("\r\n") || text.Contains("\n\r"))
                {
                    result = LineSeparatorType.Windows;
                }
                else if (text.Contains("\n"))
                {
                    result = LineSeparatorType.Unix;
                }
                else if (text.Contains("\r"))
                {
                    result = LineSeparatorType.Mac;
                }
            }

            return result;
        }

        /// <summary>
        /// Read a text file
        /// </summary>
        /// <param name="file">the file</param>
        /// <returns>the text in the file, or null if the text cannot be read</returns>
        public static string ReadTextFile(string file)
        {
            string result = null;

            // Argument checks stay outside the try, so they throw to the caller instead of being
            // logged.
            if (file == null)
                throw new ArgumentNullException("file");

            if (!File.Exists(file))
                throw new ArgumentException("file must exist");

            try
            {
                // StreamReader detects a byte order mark and otherwise decodes as UTF-8.
                using (StreamReader sr = new StreamReader(file))
                {
                    result = sr.ReadToEnd();
                }
            }
            catch (Exception exc)
            {
                // Read failures are logged and give null, unlike the argument errors above.
                Global.Log.Error("Exception: {0}", exc.Message);
            }

            return result;
        }

        /// <summary>
        /// Read a text file that is being shared with another process,
        /// possibly on the same machine, possibly over the network
        /// </summary>
        /// <param name="file">the file</param>
        /// <returns>the text in the file</returns>
        public static string ReadSharedTextFile(string file)
        {
            StringBuilder fileBuffer = new StringBuilder();

            if (file == null)
                throw new ArgumentNullException("file");

            if (!File.Exists(file))
                throw new ArgumentException("file must exist");

            try
            {
                byte[] buf = new byte[1024];
                Decoder decoder = Encoding.UTF8.GetDecoder();
                char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buf.Length)];

                // FileShare.ReadWrite lets other processes keep the file open for reading or
                // writing while it is read here.
                using (FileStream stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    int count = 0;

                    while (0 < (count = stream.Read(buf, 0, buf.Length)))
                    {
                        // The bytes are decoded as UTF-8; the decoder keeps a multi-byte
                        // sequence split across reads until it is complete.
                        int charCount = decoder.GetChars(buf, 0, count, chars, 0);
                        fileBuffer.Append(chars, 0, charCount);
                    }
                    fileBuffer.Append(chars, 0, decoder.GetChars(buf, 0, 0, chars, 0, true));
                }
                if (fileBuffer.Length > 0 && fileBuffer[0] == '\uFEFF')
                    fileBuffer.Remove(0, 1);
            }
            catch (Exception exc)
            {
                // On failure whatever was read so far is returned, so a partial or empty string
                // can come back instead of null.
                Global.Log.Error("Exception: {0}", exc.Message);
            }

            // The builder is never null here, so this always returns a string.
            return fileBuffer == null ? null : fileBuffer.ToString();
        }

        /// <summary>
        /// Write a text file
        /// </summary>
        /// <param name="file">the file</param>
        /// <param name="text">the text to write - cannot be null</param>
        /// <returns>true if the write succeeded, false otherwise</returns>
        public static bool WriteTextFile(string file, string text)
        {
            bool result = false;

            if (file == null)
                throw new ArgumentException("file");

            if (text == null)
                throw new ArgumentException("text");

            try
            {
                // StreamWriter creates the file or overwrites it and writes UTF-8 with no byte
                // order mark.
                using (StreamWriter writer = new StreamWriter(file))
                {
                    writer.Write(text);
                    writer.Flush();
                    writer.Close();

                    // Set only after Close completes, so a failing flush or close leaves the
                    // result false.
                    result = true;
                }
            }
            catch (Exception exc)
            {
                Global.Log.Error("Exception: {0}", exc.Message);
            }

            return result;
        }

        /// <summary>
        /// Determine if a file is read only
        /// </summary>
        /// <param name="file">the file</param>
        /// <returns>true if the file is read only, false otherwise</returns>
        public static bool FileIsReadOnly(string file)
        {
            bool result = false;
            if (file == null)
                throw new ArgumentNullException("file");

            if (File.Exists(file))
            {
                try
                {
                    // Any error reading the attribute reports the file as not read only.
                    result = new FileInfo(file).IsReadOnly;
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Set whether a file is read only
        /// </summary>
        /// <param name="file">the file</param>
        /// <param name="readOnly">whether or not the file should be read only</param>
        /// <returns>true if the attribute was changed properly or did not need changing, false otherwise</returns>
        public static bool SetFileReadOnly(string file, bool readOnly)
        {
            bool result = false;
            if (file == null)
                throw new ArgumentNullException("file");

            if (File.Exists(file))
            {
                try
                {
                    FileAttributes oldAttributes = File.GetAttributes(file);
                    // Only the ReadOnly bit changes; every other attribute is kept.
                    FileAttributes newAttributes = readOnly
                        ? ((oldAttributes | FileAttributes.ReadOnly))
                        : ((oldAttributes & ~FileAttributes.ReadOnly));

                    // Already in the wanted state counts as success without touching the file.
                    if (oldAttributes != newAttributes)
                    {
                        File.SetAttributes(file, newAttributes);
                        // Reads back the read-only bit to confirm the change was applied; the
                        // system drops Normal once another attribute is set.
                        result = readOnly == ((File.GetAttributes(file) & FileAttributes.ReadOnly) != 0);
                    }
                    else
                    {
                        result = true;
                    }
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Determine if an existing file is an image file that can be opened
        /// </summary>
        /// <param name="file">the file</param>
        /// <returns>true if the file is an image file, false otherwise</returns>
        public static bool IsImageFile(string file)
        {
            bool result = false;

            // FileCanBeRead opens the file once already; this second open can still fail, which
            // the catch covers.
            if (!string.IsNullOrEmpty(file) && File.Exists(file) && FileCanBeRead(file))
            {
                try
                {
                    using (Stream imageStream = new FileStream(file, FileMode.Open, FileAccess.Read))
                    {
                        // Any format System.Drawing cannot decode throws and gives false; the
                        // image is never disposed here.
                        Image image = System.Drawing.Image.FromStream(imageStream);
                        result = image != null;
                    }
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Delete a file
        /// </summary>
        /// <param name="fileName">the file to delete</param>
        /// <returns>true if the file existed and no longer exists after the call, else false</returns>
        public static bool DeleteFile(string fileName)
        {
            Global.Log.TraceIn("fileName={0}", StringHelper.NullProxy(fileName));

            bool result = false;
            try
            {
                // Thrown inside the try, so a null name is logged and gives false rather than
                // reaching the caller.
                if (fileName == null)
                    throw new ArgumentNullException("fileName");

                if (!File.Exists(fileName))
                {
                    Global.Log.Error("File {0} does not exist", fileName);
                }
                else
                {
                    File.Delete(fileName);
                    // Confirms the delete instead of trusting the call, since File.Delete does not
                    // throw for a missing file.
                    result = !File.Exists(fileName);
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception: " + ex.Message);
            }
            Global.Log.TraceOut("Returning: {0}", result);
            return result;
        }

        /// <summary>
        /// Determine if a directory exists
        /// </summary>
        /// <param name="path">the directory</param>
        /// <returns> true if the directory exists, false otherwise </returns>
        public static bool DirectoryExists(string path)
        {
            bool result = false;

            if (path == null)
                throw new ArgumentNullException("path");

            try
            {
                result = Directory.Exists(path);
            }
            catch (Exception exc)
            {
                Global.Log.Error("Exception: {0}", exc.Message);
            }

            return result;
        }

        /// <summary>
        /// Create a directory
        /// </summary>
        /// <param name="path">the new directory</param>
        /// <returns> true if the directory was created, false otherwise </returns>
        public static bool CreateDirectory(string path)
        {
            bool result = false;

            if (path == null)
                throw new ArgumentNullException("path");

            // quick test if directory already exists
            if (!DirectoryExists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                    result = Directory.Exists(path);
                }
                catch (Exception exc)
                {
                    Global.Log.Error("Exception: {0}", exc.Message);
                }
            }

            return result;
        }

        /// <summary>
        /// Get file version
        /// </summary>
        /// <param name="fileName">the file to query</param>
        /// <returns>file version or null if no file or error</returns>
        public static Version GetFileVersion(string fileName)
        {
            Version result = null;
            try
            {
                if (File.Exists(fileName))
                {
                    FileInfo fileInfo = new FileInfo(fileName);
                    System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileInfo.FullName);
                    result = new Version(fileVersionInfo.FileVersion.Replace(" ", "").Replace(",", "."));
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception: {0}", ex.Message);
            }
            return result;
        }
        #endregion
    }
}
