/*
 * Contract for file storage addressed by container name and path: existence checks, reading,
 * writing from bytes or text, deleting files and folders, listing blobs, appending to a zip, and
 * renaming or copying folders. Each folder rename or copy works within one container.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Common
{
    public interface IStorageBroker
    {
        bool FileExists(string containerName, string filename);
        /// <summary>
        /// OverwriteIfExists defaults to false, as in WriteFileFromString.
        /// </summary>
        string createFileFromBytes(string containerName, string filePath, byte[] byteArray, bool OverwriteIfExists = false);
        byte[] GetFile(string containerName, string filename);
        bool DeleteFile(string containerName, string filePath);
        bool DeleteFolder(string containerName, string folderPath);
        /// <summary>
        /// The only member returning a Task, so callers await it; deleteOld defaults to false.
        /// </summary>
        Task RenameBlobAsync(string containerName, string oldFilename, string newFilename, bool deleteOld = false);
        string WriteFileFromString(string containerName, string filePath, string content, bool OverwriteIfExists = false);
        List<string> GetBlobs(string containerName, string filePath);
        string AppendToZipFile(string containerName, string zipPath, string filename, byte[] buffer);
        bool RenameFolder(string containerName, string oldFolderPath, string newFolderPath);
        bool CopyFolder(string containerName, string oldFolderPath, string newFolderPath);
    }
}
