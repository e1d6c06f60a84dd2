/*
 * Unpacks a zip archive into a per-language books folder beside the archive, using IFile for
 * directory checks, creation and deletion and ZipFile for reading entries. Every entry is first
 * checked with IsInsideFolder against the extraction root, and entries that resolve outside it are
 * skipped. While file entries are handled, matching .txt, .mp3 and book .svg paths are reported
 * through the ref parameters, with later matches replacing earlier ones. The archive is deleted
 * only after the loop ends, and any exception makes the method return false.
 */
using System;
using System.IO;
using Common;
using System.IO.Compression;
using System.Text;
using Common.Enums;

namespace ArchiveExtractor
{
    public class Extractor : IZipper
    {
        /// <summary>
        /// Extract book txt, book song and book svg files in zip
        /// </summary>
        /// <param name="file">File system access</param>
        /// <param name="lng">Language of the book</param>
        /// <param name="zipPath">Zip file path</param>
        /// <param name="txtFilePath">
        /// Extracted book txt file path
        /// </param>
        /// <param name="mp3FilePath">
        /// Extracted book song file path
        /// </param>
        /// <param name="svgFilePath">
        /// Extracted book svg file path
        /// </param>
        /// <returns>If an error occurs, return false.</returns>
        public bool ExtractFilesFromZip(
            IFile file,
            Common.Enums.Language lng,
            string zipPath,
            ref string txtFilePath,
            ref string mp3FilePath,
            ref string svgFilePath)
        {
            bool isSuccess = false;

            try
            {
                // For a zip at /data/a.zip and a language value whose name is Fr, this gives
                // /data/books/fr.
                string extractPath =
                    Path.GetDirectoryName(zipPath)
                    + "/"
                    + "books/"
                    + lng.ToString().ToLower();

                if (!file.DirectoryExists(extractPath))
                {
                    file.CreateDirectory(extractPath);
                }

                // The separator is added only after the directory check, so entry full names can
                // be appended directly.
                extractPath += '/';

                using (ZipArchive archive =
                    ZipFile.Open(
                        zipPath,
                        ZipArchiveMode.Read,
                        Encoding.UTF8))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string name = entry.Name;
                        string fullName = entry.FullName;

                        // An entry named ../x.txt resolves to /data/books/x.txt, which is outside
                        // the root, so it is skipped.
                        if (!IsInsideFolder(extractPath, extractPath + fullName))
                        {
                            continue;
                        }

                        if (!string.IsNullOrEmpty(name))
                        {
                            //In a zip, an entry is a file when its
                            //Name is not empty.

                            if (!file.FileExists(extractPath + fullName))
                            {
                                // Parent folders are created here because the archive may have no
                                // directory entries, or may list them after their files.
                                string parentPath =
                                    Path.GetDirectoryName(extractPath + fullName);
                                if (!file.DirectoryExists(parentPath))
                                {
                                    file.CreateDirectory(parentPath);
                                }

                                // This call only runs when no file exists at the target. An
                                // existing file is kept as it is but is still reported below.
                                entry.ExtractToFile(
                                    extractPath + fullName,
                                    overwrite: true);
                            }

                            if (fullName.ToLower().EndsWith(".txt"))
                            {
                                //Extracted book text file
                                txtFilePath = extractPath + fullName;
                            }

                            if (fullName.ToLower().EndsWith(".mp3"))
                            {
                                //Extracted book song file.
                                mp3FilePath = extractPath + fullName;
                            }

                            // The word book may appear anywhere in the entry path, in any case,
                            // including in a folder name.
                            if (fullName.ToLower().EndsWith(".svg")
                                && fullName.ToLower().Contains("book"))
                            {
                                //Extracted book svg file.
                                svgFilePath = extractPath + fullName;
                            }
                        }

                        else
                        {
                            //Create a directory
                            if (!file.DirectoryExists(extractPath + fullName))
                            {
                                // Directory entries have an empty Name, and their FullName ends in
                                // a separator.
                                file.CreateDirectory(extractPath + fullName);
                            }
                        }
                    }
                }

                // If this delete throws, the result is false even though every file was already
                // extracted.
                file.DeleteFile(zipPath);
                isSuccess = true;
            }
            catch (Exception)
            {
            }

            // A false result can still leave some ref paths set from entries handled before the
            // failure.
            return isSuccess;
        }

        /// <summary>
        /// GetFullPath resolves .. segments in both paths. The trailing separator stops
        /// /data/books/fr from accepting a sibling such as /data/books/fr2. The ordinal comparison
        /// is case-sensitive.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder);
            if (!Path.EndsInDirectorySeparator(root))
            {
                root += Path.DirectorySeparatorChar;
            }

            string target = Path.GetFullPath(path);
            return target.StartsWith(root, StringComparison.Ordinal);
        }
    }
}
