using System;

namespace Meldanix.Applications.Web.Utilities
{
    public class FilenameUtility
    {
        /// <summary>
        /// Removes characters from the file name which are not allowed by IIS and replaces them with "_"
        /// </summary>
        /// <param name="docName">The filename, from OnBase, which needs fixed.</param>
        /// <returns>A file name with characters changed which will work in IIS.</returns>
        public static string GetFileName(string docName)
        {
            // Replacement order does not matter because no replacement character is itself
            // replaced later.
            string fileName = docName.Replace(" ", "_")
                .Replace("'", "_")
                .Replace("\"", "_")
                .Replace("\\", "-")
                .Replace("/", "-")
                .Replace(";", "_")
                .Replace(":", "_")
                .Replace("*", "+")
                .Replace("?", "!")
                .Replace("<", "[")
                .Replace(">", "]")
                .Replace("|", "!")
                .Replace(",", "_");

            //remove Unicode Characters
            fileName = RemoveUnicodeChars(fileName);

            // The limit is 100 UTF-16 chars. Truncation happens after the replacements, so an
            // extension can be cut off.
            if (fileName.Length > 100)
            {
                fileName = fileName.Substring(0, 100);
            }

            return fileName;
        }

        /// <summary>
        /// Removes Unicode characters from the string
        /// </summary>
        /// <param name="orig">The original string</param>
        /// <returns>modified output string</returns>
        private static String RemoveUnicodeChars(String orig)
        {
            String modified = String.Empty;
            String orgInput = orig;
            for (Int32 i = 0; i < orgInput.Length; i++)
            {
                Char c = orgInput[i];
                // Keeps only chars 0–127. A name made entirely of non-ASCII text becomes an empty
                // string.
                if (c <= 127)
                {
                    // String concatenation in the loop is quadratic in length.
                    modified += c.ToString();
                }
            }
            return modified;
        }

        /// <summary>
        /// Removes characters from the file name which are not allowed by IIS/Windows Server and replaces them with "_"
        /// Retains Unicode characters.
        /// </summary>
        /// <param name="docName">The filename, from OnBase, which needs fixed.</param>
        /// <returns>A file name with characters changed which will work in IIS.</returns>
        public static string GetFileNameWithUnicode(string docName)
        {
            // Same rules as GetFileName but non-ASCII text is kept. The 100 limit can split a
            // surrogate pair.
            string fileName = docName.Replace(" ", "_")
                .Replace("'", "_")
                .Replace("\"", "_")
                .Replace("\\", "-")
                .Replace("/", "-")
                .Replace(";", "_")
                .Replace(":", "_")
                .Replace("*", "+")
                .Replace("?", "!")
                .Replace("<", "[")
                .Replace(">", "]")
                .Replace("|", "!")
                .Replace(",", "_");

            if (fileName.Length > 100)
            {
                fileName = fileName.Substring(0, 100);
            }

            return fileName;
        }
    }
}
