/*
 * Copies or writes a file only when the destination lies inside a given target directory, creating
 * missing folders first; when it does not, both methods return false without touching the disk.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.ChangeControl.Shared.Import
{
    internal static class FileExtensions
    {
        public static bool SecureFileTransfer(string initialPath, string finalPath, string targetDirectory)
        {
            if (IsSubDirectory(targetDirectory, finalPath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(finalPath));

                using (var source = File.Open(initialPath, FileMode.Open, FileAccess.Read))
                using (var destination = File.Open(finalPath, FileMode.Create, FileAccess.Write))
                {
                    source.CopyTo(destination);
                }

                return true;
            }

            return false;
        }

        public static bool SecureWriteToFile(string content, string filePath, string targetDirectory)
        {
            if (IsSubDirectory(targetDirectory, filePath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));

                File.WriteAllText(filePath, content);

                return true;
            }

            return false;
        }

        public static bool IsSubDirectory(string parentDirectoryPath, string subDirectoryPath)
        {
            var parentName = Path.GetFullPath(parentDirectoryPath);
            // The trailing separator makes the prefix test match whole folder names: with parent
            // C:\data and no separator, the path C:\database\x would pass.
            if (!parentName.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)
                && !parentName.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                parentName += Path.DirectorySeparatorChar;
            }

            // Full paths resolve relative segments such as .. before the comparison, so a path
            // that climbs out of the parent fails the test.
            var subName = Path.GetFullPath(subDirectoryPath);

            // Ordinal comparison is case-sensitive, so a path that differs from the parent only in
            // letter case counts as outside it.
            return subName.StartsWith(parentName, StringComparison.Ordinal);
        }
    }
}
