using System.IO;
using System.Linq;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// Names for files handed out in packages and as attachments.
    /// </summary>
    public static class PackageUtils
    {
        /// <summary>
        /// The characters Windows refuses in a file name, with the platform's own (Mono lists
        /// only '/' and '\0').
        /// </summary>
        internal static readonly char[] InvalidFileNameChars = Path.GetInvalidFileNameChars()
            .Union("\"<>|:*?\\/").Union(Enumerable.Range(0, 32).Select(c => (char)c)).ToArray();

        /// <summary>
        /// Replaces each character that a file name cannot hold with an underscore. With
        /// <paramref name="trim"/>, the leading and trailing spaces and dots Windows drops from a
        /// name are taken off as well.
        /// </summary>
        public static string CreateSafeFileName(string fileName, bool trim = false)
        {
            char[] chars = fileName.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (InvalidFileNameChars.Contains(chars[i]))
                {
                    chars[i] = '_';
                }
            }
            string safeName = new string(chars);
            return trim ? safeName.Trim(' ', '.') : safeName;
        }
    }
}
