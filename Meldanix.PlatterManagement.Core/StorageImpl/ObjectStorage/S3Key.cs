using System;
using System.Text.RegularExpressions;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
    // Contains logic needed in many places that deals with S3 keys
    internal static class S3Key
    {
        // Convert a Windows path to a forward slash, trim any lhs forward slash, and return
        internal static string MakeKeyFromRelativePath(string relativeFilePath)
        {
            // Backslashes become forward slashes and one leading slash is dropped, for example
            // "\1\2\f" gives "1/2/f".
            var s3Key = relativeFilePath.Replace('\\', '/');

            if (s3Key.StartsWith("/"))
                s3Key = s3Key.Substring(1);

            return s3Key;
        }

        // Convert an S3 key to a windows-type path with leading slash
        internal static string MakeRelativePathFromKey(string key)
        {
            // This reverses MakeKeyFromRelativePath and adds back a leading backslash: "1/2/f"
            // gives "\1\2\f".
            return "\\" + key.Replace('/', '\\');
        }

        // Return true and set args if key follows the structure produced by SG, else false.
        internal static bool ExtractDGAndVolumeNum(string key, out long diskGroupNum, out long logicalPlatterNum)
        {
            diskGroupNum = 0;
            logicalPlatterNum = 0;

            var m = ExtractDGAndVolumeNumRegex.Match(key);

            if (m.Success)
            {
                // Each group is 1 to 5 digits with no leading zero, so the parse cannot overflow;
                // "DG12/V3/x" gives 12 and 3.
                diskGroupNum = long.Parse(m.Groups[2].Value);
                logicalPlatterNum = long.Parse(m.Groups[3].Value);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the start of the key is anchored, so any suffix is allowed after the volume number.
        /// </summary>
        private static readonly string ExtractDGAndVolumeNumRegexPattern = @"^(DG)?([1-9][0-9]{0,4})/V?([1-9][0-9]{0,4})";
        private static readonly Regex ExtractDGAndVolumeNumRegex = new Regex(ExtractDGAndVolumeNumRegexPattern);
    }
}
