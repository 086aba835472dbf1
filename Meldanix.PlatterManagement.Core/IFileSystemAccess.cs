/*
 * Declares the file and directory operations used here (create, open for read or write, delete,
 * existence, attributes, directory name, size) as an interface, so callers depend on it rather
 * than on System.IO directly.
 */
using System.IO;
using System.Security.Cryptography;

namespace Meldanix.PlatterManagement.Core
{
    public interface IFileSystemAccess
    {
        DirectoryInfo CreateDirectory(string path);
        Stream OpenFileForWrite(string filepath);
        Stream OpenFileForRead(string filepath);
        void Delete(string path);
        void DeleteDirectory(string path);
        bool Exists(string path);
        FileAttributes GetAttributes(string path);
        void SetAttributes(string path, FileAttributes fileAttributes);
        string GetDirectoryName(string path);

        long GetFileSize(string filePath);
    }
}
