/*
 * Wraps file-system work behind string paths: reading and writing text and bytes, checking,
 * creating, moving and deleting files and directories, sizes and free space, and opening streams.
 * Callers use it instead of a platform file API directly.
 */
namespace Common {
    public interface IFile {
        long AvailableSpace(string dirPath);
        string[] GetFiles(string dirPath);
        string[] GetDirectories(string dirPath);
        string ReadAllText(string filePath);
        byte[] ReadAllBytes(string filePath);
        bool FileExists(string filePath);
        bool DirectoryExists(string filePath);
        void CreateDirectory(string filePath);
        void WriteAllBytes(string filePath, byte[] bytes);
        /// <summary>
        /// Unlike DeleteFile, which returns nothing, MoveFile returns a bool result.
        /// </summary>
        bool MoveFile(string from, string to);
        void DeleteFile(string filePath);
        void WriteAllText(string filePath, string content);
        long SizeinBytes(string filePath);
        string XMLDocumentToString(System.Xml.XmlDocument xmlDoc);
        void CreateFile(string path);
        string ReadFirstLine(string path);
        System.IO.FileStream OpenFile(string filePath);
        System.IO.FileStream CreateFileStream(string path);
        long DirectorySizeinBytes(string path);
    }
}
