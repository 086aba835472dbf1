using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Text;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Keeps small texts, such as the saved client session, in a file of the user's isolated
    /// storage, encrypted for the current user (DPAPI), so that no other account can read them.
    /// </summary>
    internal static class IsolatedSecureStorage
    {
        /// <summary>
        /// Writes data to the named file, replacing what it held.
        /// </summary>
        public static void SaveData(string path, string data)
        {
            byte[] protectedBytes = ProtectedData.Protect(Encoding.UTF8.GetBytes(data), null, DataProtectionScope.CurrentUser);
            using (IsolatedStorageFile store = GetStore())
            using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(path, FileMode.Create, FileAccess.Write, store))
            {
                stream.Write(protectedBytes, 0, protectedBytes.Length);
            }
        }

        /// <summary>
        /// Reads the named file back; false, with data null, when there is no such file.
        /// </summary>
        public static bool TryLoadData(string path, out string data)
        {
            using (IsolatedStorageFile store = GetStore())
            {
                if (!store.FileExists(path))
                {
                    data = null;
                    return false;
                }

                byte[] protectedBytes;
                using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(path, FileMode.Open, FileAccess.Read, store))
                using (MemoryStream buffer = new MemoryStream())
                {
                    stream.CopyTo(buffer);
                    protectedBytes = buffer.ToArray();
                }

                data = Encoding.UTF8.GetString(ProtectedData.Unprotect(protectedBytes, null, DataProtectionScope.CurrentUser));
                return true;
            }
        }

        /// <summary>
        /// Deletes the named file; nothing happens when there is none.
        /// </summary>
        public static void DeleteData(string path)
        {
            using (IsolatedStorageFile store = GetStore())
            {
                if (store.FileExists(path))
                {
                    store.DeleteFile(path);
                }
            }
        }

        private static IsolatedStorageFile GetStore()
        {
            return IsolatedStorageFile.GetUserStoreForAssembly();
        }
    }
}
