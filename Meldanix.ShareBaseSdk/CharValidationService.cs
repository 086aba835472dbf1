/*
 * Replaces every character that is not allowed in a file name, folder name or path with an
 * underscore. Each method fetches its character set from the injected service on every call; they
 * differ only in which set they use. Paths also have forward slashes turned into backslashes after
 * the replacement.
 */
using System.Collections.ObjectModel;

namespace Meldanix.ShareBaseSdk
{
    internal class CharValidationService : ICharValidationService
    {
        const char replaceChar = '_';

        private readonly IInvalidCharService invalidCharService;

        public CharValidationService(IInvalidCharService invalidCharService)
        {
            this.invalidCharService = invalidCharService ?? throw new System.ArgumentNullException(nameof(invalidCharService));
        }

        public string SanitizeFileName(string name)
        {
            var invalidChars = this.invalidCharService.InvalidFileNameChars;
            return sanitizeString(name, invalidChars);
        }

        public string SanitizePath(string path)
        {
            var invalidChars = this.invalidCharService.InvalidPathChars;
            path = sanitizeString(path, invalidChars);
            // Runs after replacement, so "a/b:c" becomes "a\b_c" when the path set holds ':' but
            // not '/'.
            path = path.Replace('/', '\\');
            return path;
        }

        public string SanitizeFolderName(string name)
        {
            var invalidChars = this.invalidCharService.InvalidFolderNameChars;
            return sanitizeString(name, invalidChars);
        }


        private string sanitizeString(string value, ReadOnlyCollection<char> invalidChars) 
        {
            foreach (var invalidChar in invalidChars)
            {
                // A null value throws here unless the set is empty.
                value = value.Replace(invalidChar, replaceChar);
            }

            return value;
        }
    }
}
