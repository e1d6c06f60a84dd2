/*
 * Performs file and directory operations on top of Java file objects and .NET file APIs, logging
 * most failures through the shared log writer before rethrowing them. Reads, writes, moves,
 * deletes and existence checks each build a fresh Java file object for the path, while the listing
 * methods create the directory when it is missing. Directory size walks the tree recursively
 * through the listing and size methods, and free space is read from the device's data partition.
 * No state is kept between calls.
 */
using Android.App;
using System.Linq;
using AndroidX.Core.Content;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Graphics.Drawables;
using Android.Hardware;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Com.Callenia.Androidsvg;
using System;
using System.Text;
using System.IO;
using System.Xml;
using Common;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;

namespace belveDex.Android.Helpers
{
    public class File : ISystemFile, IFile
    {
        #region Storage
        public float AvailableSpace()
        {
            // Delegates to the long overload and widens the byte count to float, so a failure
            // still comes back as -1.
            return AvailableSpace("");
        }

        public long AvailableSpace(string dirPath)
        {
            try
            {
                // Space is measured on the volume holding the device data directory.
                Java.IO.File filesDir = global::Android.OS.Environment.DataDirectory;
                global::Android.OS.StatFs statFs = new global::Android.OS.StatFs(filesDir.Path);
                long blockSize = statFs.BlockSizeLong;
                long availableBlocks = statFs.AvailableBlocksLong;

                // Free bytes are available blocks times block size: 1000 blocks of 4096 bytes
                // report 4,096,000.
                return availableBlocks * blockSize;
            }
            catch (System.Exception e)
            {
                LogWriter.LogMessage("FileIOS.AvailableSpace error: " + e.Message, LogVerbosity.ERROR);
                // Callers get -1 instead of an exception when the filesystem query fails.
                return -1;
            }
        }
        #endregion

        #region Files
        /// <summary>
        /// Gets file stream
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public System.IO.FileStream OpenFile(string filePath)
        {
            // The caller owns the returned read-only stream and must dispose it.
            var fs = System.IO.File.OpenRead(filePath);
            return fs;
        }

        /// <summary>
        /// Gets all files in a directory
        /// </summary>
        /// <param name="dirPath"></param>
        /// <returns></returns>
        public string[] GetFiles(string dirPath)
        {
            try
            {
                Java.IO.File cDir = new global::Java.IO.File(dirPath);
                // A missing directory is created first, so a new path lists as an empty array; if
                // listing still fails, the exception is logged and rethrown.
                if (!cDir.Exists())
                {
                    cDir.Mkdirs();
                }
                // Only plain files are returned, as full paths; subdirectories are left to
                // GetDirectories.
                return cDir.ListFiles().Where(x => x.IsFile).Select(x => x.Path).ToArray();
            }
            catch (System.Exception e)
            {
                LogWriter.LogMessage("FileIOS.GetFiles error: " + e.Message, LogVerbosity.ERROR);
                throw;
            }
        }

        public string[] GetDirectories(string dirPath)
        {
            try
            {
                Java.IO.File cDir = new global::Java.IO.File(dirPath);
                if (!cDir.Exists())
                {
                    cDir.Mkdirs();
                }
                // Same listing as GetFiles but keeps directories only, also as full paths.
                return cDir.ListFiles().Where(x => x.IsDirectory).Select(x => x.Path).ToArray();
            }
            catch (System.Exception e)
            {
                LogWriter.LogMessage("FileIOS.GetDirectories error: " + e.Message, LogVerbosity.ERROR);
                throw;
            }
        }

        /// <summary>
        /// Reads the text of a file
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public string ReadAllText(string filePath)
        {
            try
            {
                Java.IO.File f = new Java.IO.File(filePath);
                Java.IO.FileReader fileReader = new global::Java.IO.FileReader(f);
                Java.IO.BufferedReader bufferedReader = new Java.IO.BufferedReader(fileReader);
                StringBuilder stringBuilder = new StringBuilder();
                String line;
                // Each line gets "\r\n" appended, so the result ends with a line break and "\n"
                // endings become "\r\n"; an empty file gives an empty string.
                while ((line = bufferedReader.ReadLine()) != null)
                {
                    line += "\r\n";
                    stringBuilder.Append(line);
                }

                if (bufferedReader != null) bufferedReader.Close();
                if (fileReader != null) fileReader.Close();
                return stringBuilder.ToString();
            }
            catch (System.Exception e)
            {
                LogWriter.LogMessage("File.ReadAllText error: " + e.Message, LogVerbosity.ERROR);
                throw;
            }
        }

        /// <summary>
        /// Reads the bytes of a file
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public byte[] ReadAllBytes(string filePath)
        {
            try
            {
                // Unlike ReadAllText this returns the content unchanged, with no line-ending
                // conversion.
                return System.IO.File.ReadAllBytes(filePath);
            }
            catch (System.Exception e)
            {
                LogWriter.LogMessage("File.ReadAllBytes error: " + e.Message, LogVerbosity.ERROR);
                throw;
            }
        }

        /// <summary>
        /// Moves a file to a diffrent directory
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public bool MoveFile(string from, string to)
        {
            try
            {
                bool isMoved = false;
                // Any "cached" in the source path is rewritten to "pending" before use, so a
                // caller passing the cached path moves the pending file.
                from = from.Replace("cached", "pending"); //Report files are weird :|

                // A missing source returns false without throwing.
                if (!this.FileExists(from))
                    return false;

                // File.Move throws if the destination already exists; that exception is logged and
                // rethrown.
                System.IO.File.Move(from, to);
                // Success is judged by the destination existing afterwards; a source still present
                // is then deleted.
                if (this.FileExists(to))
                {
                    isMoved = true;
                    if (this.FileExists(from))
                        this.DeleteFile(from);
                }
                return isMoved;
            }
            catch (System.Exception e)
            {
                LogWriter.LogMessage("FileIOS.MoveFile error: " + e.Message, LogVerbosity.ERROR);
                throw;
            }
        }

        /// <summary>
        /// Writes text to a file
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="content"></param>
        public void WriteAllText(string filePath, string content)
        {
            try
            {
                // Opening the FileOutputStream creates or truncates the file before FileWriter
                // writes through a second handle. Write errors in the inner block are logged and
                // rethrown to the caller.
                Java.IO.File f = new Java.IO.File(filePath);

                var stream = new global::Java.IO.FileOutputStream(f);
                try
                {
                    Java.IO.FileWriter fileWriter = new global::Java.IO.FileWriter(f);
                    fileWriter.Write(content);
                    fileWriter.Flush();
                    fileWriter.Close();
                }
                catch (System.Exception e)
                {
                    LogWriter.LogMessage("File.WriteAllText error: " + e.Message, LogVerbosity.ERROR);
                    throw;
                }
                finally
                {
                    // The stream opened first is closed whether or not the write succeeds.
                    stream.Close();
                }
            }
            catch (System.Exception e)
            {
                LogWriter.LogMessage("File.WriteAllText error: " + e.Message, LogVerbosity.ERROR);
                throw;
            }
        }

        /// <summary>
        /// Write bytes to a file
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="bytes"></param>
        public void WriteAllBytes(string filePath, byte[] bytes)
        {
            try
            {
                Java.IO.File f = new Java.IO.File(filePath);

                // Write errors in the inner block are logged and rethrown to the caller.
                var stream = new global::Java.IO.FileOutputStream(f);
                try
                {
                    // The stream replaces any previous file contents rather than appending.
                    stream.Write(bytes);
                    stream.Flush();
                }
                catch (System.Exception e)
                {
                    LogWriter.LogMessage("File.WriteAllBytes error: " + e.Message, LogVerbosity.ERROR);
                    throw;
                }
                finally
                {
                    stream.Close();
                }
            }
            catch (System.Exception e)
            {
                // The outer handler adds the path; an error from the inner block has already been
                // logged there, so it is logged twice.
                LogWriter.LogMessage("File.WriteAllBytes error: " + filePath + "\r\n" + e.Message, LogVerbosity.ERROR);
                throw;
            }
        }

        /// <summary>
        /// Deletes a file
        /// </summary>
        /// <param name="filePath"></param>
        public void DeleteFile(string filePath)
        {
            try
            {
                Java.IO.File f = new Java.IO.File(filePath);
                // The boolean result of Delete is not checked, so a file that could not be deleted
                // raises no error.
                f.Delete();
            }
            catch (System.Exception e)
            {
                LogWriter.LogMessage("FileIOS.Delete error: " + e.Message, LogVerbosity.ERROR);
                throw;
            }
        }

        /// <summary>
        /// Checks to see if a file exists
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool FileExists(string filePath)
        {
            try
            {
                Java.IO.File f = new Java.IO.File(filePath);
                // Exists is true for directories as well as files.
                return f.Exists();
            }
            catch (System.Exception e)
            {
                LogWriter.LogMessage("FileIOS.FileExists error: " + e.Message, LogVerbosity.ERROR);
                throw;
            }
        }
        #endregion

        #region Directories
        /// <summary>
        /// Checks to see if a directory exists
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool DirectoryExists(string filePath)
        {
            try
            {
                Java.IO.File f = new Java.IO.File(filePath);
                // Same check as FileExists, so a regular file path also returns true.
                return f.Exists();
            }
            catch (System.Exception e)
            {
                LogWriter.LogMessage("FileIOS.Exists error: " + e.Message, LogVerbosity.ERROR);
                throw;
            }
        }

        public void CreateFile(string path)
        {
            Java.IO.File f = new Java.IO.File(path);
            // CreateNewFile leaves an existing file alone and throws if the parent directory is
            // missing; no logging happens here.
            f.CreateNewFile();
        }
        /// <summary>
        /// Nothing is held between calls, so there is nothing to release.
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// Creates a directory
        /// </summary>
        /// <param name="filePath"></param>
        public void CreateDirectory(string filePath)
        {
            try
            {
                Java.IO.File f = new Java.IO.File(filePath);
                // Mkdirs also creates missing parent directories; its result is not checked.
                f.Mkdirs();
            }
            catch (System.Exception e)
            {
                LogWriter.LogMessage("FileIOS.CreateDirectory error: " + e.Message, LogVerbosity.ERROR);
                throw;
            }
        }

        public string ReadFirstLine(string path)
        {
            // Returns null for an empty file; errors reach the caller unlogged, and the reader is
            // disposed after the first line.
            using (var reader = System.IO.File.OpenText(path))
            {
                return reader.ReadLine();
            }
        }

        public string XMLDocumentToString(XmlDocument xmlDoc)
        {
            try
            {
                return xmlDoc.InnerXml;
            }
            catch (System.Exception e)
            {
                LogWriter.LogMessage("FileIOS.XMLDocumentToString error: " + e.Message, LogVerbosity.ERROR);
                throw;
            }
        }

        public FileStream CreateFileStream(string path)
        {
            // File.Create creates or truncates the file; the caller owns and must dispose the
            // stream.
            var fs = System.IO.File.Create(path);
            return fs;
        }
        
        public long SizeinBytes(string filePath)
        {
            try
            {
                Java.IO.File f = new Java.IO.File(filePath);
                // Length is 0 for a missing file, and any exception also yields 0 rather than
                // propagating.
                var size = f.Length();
                return size;
            }
            catch (System.Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Calculates the size of all the files in a directory
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public long DirectorySizeinBytes(string path)
        {
            // The total starts at zero, which is returned as is when the path is not an existing
            // directory.
            long folderSize = 0;

            try
            {
                //Check if folder path exists?
                if (!System.IO.Directory.Exists(path))
                    return folderSize;

                // Errors inside are logged and swallowed, so callers get the sum gathered so far
                // instead of an exception.
                try
                {
                    //Get all files from current folder
                    String[] Files = GetFiles(path);

                    //Calculating Sizeof Files
                    foreach (String file in Files)
                    {
                        if (FileExists(file))
                            folderSize += SizeinBytes(file);
                    }

                    //Getting Directories from Path
                    String[] Dirs = GetDirectories(path);

                    //Loop on directories for getting there file size
                    foreach (String dir in Dirs)
                    {
                        // Subdirectories are summed recursively: a folder with two 100-byte files
                        // and one subfolder holding a 50-byte file totals 250.
                        folderSize += DirectorySizeinBytes(dir);
                    }
                }
                catch (System.Exception e)
                {
                    LogWriter.LogMessage("Unable to calculate folder size:  " + e.Message, LogVerbosity.ERROR);
                }
            }
            catch (System.Exception e)
            {
                LogWriter.LogMessage("Unable to calculate folder size:  " + e.Message, LogVerbosity.ERROR);
            }
            return folderSize;
        }
        #endregion
    }
}
