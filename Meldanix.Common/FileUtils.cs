using System;
using System.IO;

namespace Meldanix.Common
{
    /// <summary>
    /// File operations the disconnected core uses on its local storage.
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// Deletes every file named; a file that is already gone counts as deleted, and no list is
        /// nothing to delete.
        /// </summary>
        /// <returns>False if any file could not be deleted, otherwise true.</returns>
        public static bool TryDeleteAllFilesSpecified(string[] files)
        {
            bool allDeleted = true;
            if (files == null)
            {
                return allDeleted;
            }
            foreach (string file in files)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
                {
                    allDeleted = false;
                }
            }
            return allDeleted;
        }
    }
}
