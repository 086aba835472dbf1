using System.Linq;

namespace Meldanix.Applications.Sharepoint.Services
{
    /// <summary>
    /// Helpers for names the services write to SharePoint.
    /// </summary>
    public static class Utility
    {
        // Characters SharePoint does not accept in a folder name.
        private static readonly char[] InvalidFolderNameChars = { '~', '"', '#', '%', '&', '*', ':', '<', '>', '?', '/', '\\', '{', '|', '}' };

        /// <summary>
        /// The value as a SharePoint folder name: each character SharePoint rejects becomes an
        /// underscore, and leading or trailing periods and spaces are dropped. Null stays null.
        /// </summary>
        public static string GetSafeFolderName(string name)
        {
            if (name == null)
            {
                return null;
            }
            string safe = new string(name.Select(c => InvalidFolderNameChars.Contains(c) || char.IsControl(c) ? '_' : c).ToArray());
            return safe.Trim(' ', '.');
        }
    }
}
