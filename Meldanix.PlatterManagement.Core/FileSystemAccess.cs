/*
 * Exposes file and directory operations through IFileSystemAccess so callers never use System.IO
 * directly. Each method passes its argument straight to one File, Directory, Path or FileInfo call
 * and returns that result unchanged.
 */
using System.IO;

namespace Meldanix.PlatterManagement.Core
{
    class FileSystemAccess : IFileSystemAccess
    {

        public DirectoryInfo CreateDirectory(string path)
        {
            return Directory.CreateDirectory(path);
        }

        public void Delete(string path)
        {
            File.Delete(path);
        }

        public void DeleteDirectory(string path)
        {
            // Deletes only an empty directory; a directory that still has content makes this throw
            // instead of removing it.
            Directory.Delete(path);
        }

        public bool Exists(string path)
        {
            // Returns false for a directory path, so it cannot be used to test whether a folder
            // exists.
            return File.Exists(path);
        }

        public FileAttributes GetAttributes(string path)
        {
            return File.GetAttributes(path);
        }

        public void SetAttributes(string path, FileAttributes fileAttributes)
        {
            File.SetAttributes(path, fileAttributes);
        }

        public string GetDirectoryName(string path)
        {
            return Path.GetDirectoryName(path);
        }

        public long GetFileSize(string filePath)
        {
            return new FileInfo(filePath).Length;
        }

        public Stream OpenFileForWrite(string filepath)
        {
            // Opens an existing file without truncating it, so old bytes past the end of the new
            // content stay in the file; the caller owns and must dispose the stream.
            return File.OpenWrite(filepath);
        }

        public Stream OpenFileForRead(string filepath)
        {
            return File.OpenRead(filepath);
        }
    }
}
