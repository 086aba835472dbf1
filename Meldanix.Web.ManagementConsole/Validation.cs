/*
 * Checks strings against three compiled regular expressions, returning true only on a match; the
 * file path check also rejects strings holding any character from Path.GetInvalidPathChars().
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Contains utilities to validate names, display names and file paths.
    /// </summary>
    public static class Validation
    {
        /// <summary>
        /// Anchored at both ends, so every character must be a letter, digit or underscore and an
        /// empty string fails.
        /// </summary>
        private static Regex NAME_FORMAT = new Regex("^[\\w]+$", RegexOptions.Compiled);
        private static Regex FILEPATH_FORMAT = new Regex("[\\w/]*.\\w+", RegexOptions.Compiled);
        /// <summary>
        /// Unanchored, so one word character anywhere passes, e.g. "!a".
        /// </summary>
        private static Regex DISPLAY_NAME_FORMAT = new Regex("\\w", RegexOptions.Compiled);

        internal static bool IsValidName(string name)
        {
            if (NAME_FORMAT.IsMatch(name))
                return true;
            else 
                return false;
        }

        internal static bool IsValidDisplayName(string displayName)
        {
            if (DISPLAY_NAME_FORMAT.IsMatch(displayName))
                return true;
            else
                return false;
        }

        internal static bool IsValidFilePath(string filepath)
        {
            if (FILEPATH_FORMAT.IsMatch(filepath) && filepath.IndexOfAny(Path.GetInvalidPathChars()) == -1)
                return true;
            else
                return false;
        }
    }
}
