using System.Linq;
using Meldanix.Common.Core.SubscriptionServer.Data;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// Removes the characters a file name may not hold from the name part, the extension, or both,
    /// as the options ask. The scrubbed name is both returned and given out.
    /// </summary>
    public static class FileAndPathNameIllegalCharUtility
    {
        public static string CreateSafeFileName(string fileName, out string safeFileName, IllegalCharacterScrubOptions options)
        {
            fileName = fileName ?? string.Empty;
            int dot = fileName.LastIndexOf('.');
            string name = dot < 0 ? fileName : fileName.Substring(0, dot);
            string extension = dot < 0 ? string.Empty : fileName.Substring(dot);
            if ((options & IllegalCharacterScrubOptions.ScrubFileName) != 0)
            {
                name = Scrub(name);
            }
            if ((options & IllegalCharacterScrubOptions.ScrubExtension) != 0)
            {
                extension = Scrub(extension);
            }
            safeFileName = name + extension;
            return safeFileName;
        }

        private static string Scrub(string text)
        {
            return new string(text.Where(c => !PackageUtils.InvalidFileNameChars.Contains(c)).ToArray());
        }
    }
}
