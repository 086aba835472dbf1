using Meldanix.Common.Core.Workflow;
using Meldanix.ShareBaseSdk;
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
namespace Meldanix.ShareBaseClient
{
    /// <summary>
    /// A class to validate ShareBase folders for imports
    /// </summary>
    public class WorkflowUtilsForShareBase
    {
        /// <summary>
        /// Checks whether the share base folder path exists or not
        /// </summary>
        /// <param name="url"> ShareBase server url </param>
        /// <param name="token"> API token needed to access the ShareBase server </param>
        /// <param name="sbLibraryID"> Library ID </param>
        /// <param name="sbPath"> Path name </param>
        /// <param name="ignoreFolderName"> Return true if all the folders except the last one exists </param>
        /// <returns> true if the folder path exists, else false </returns>
        public static bool ValidateShareBaseFolderPath(string url, string token, long sbLibraryID, string sbPath, bool ignoreFolderName)
        {
            //Default it to false
            bool folderExists = false;
            bool parentFolderExists = false;
            // The lookup blocks on several asynchronous calls through .Result. Any exception from
            // the service surfaces here, possibly wrapped in an AggregateException.
            IShareBaseFolder sbFolder = GetShareBaseFolder(url, token, sbLibraryID, sbPath, out parentFolderExists);

            if (ignoreFolderName)
            {
                // When ignoreFolderName is true, only the parent path is checked; the last segment
                // may be absent.
                folderExists = parentFolderExists;
            }
            else
            {
                folderExists = (sbFolder != null);
            }

            return folderExists;
        }

        /// <summary>
        /// Get the ShareBase Folder. Will return null if the folder does not exist.
        /// </summary>
        /// <param name="sbURL"> ShareBase server url </param>
        /// <param name="token"> API token needed to access the ShareBase server </param>
        /// <param name="sbLibraryID"> Library ID </param>
        /// <param name="fullPath"> Full path of the folder </param>
        /// <param name="parentFolderExists"> out variable to check whether the first n-1 folders exist or not </param>
        /// <returns> The folder, or null if it does not exist </returns>
        private static IShareBaseFolder GetShareBaseFolder(string sbURL, string token, long sbLibraryID, string fullPath, out bool parentFolderExists)
        {
            IShareBaseFolder folder = null;
            parentFolderExists = false;

            Meldanix.ShareBaseSdk.ShareBaseClient sbClient = GetShareBaseClient(sbURL, token, "Meldanix.OnBase.Workflow");

            IShareBaseLibrary library = null;
            // When no library has a matching ID, library stays null. The method then returns null
            // with parentFolderExists false, so both modes report the path as missing.
            var foundLibraries = sbClient.GetLibrariesAsync().Result;
            if (foundLibraries != null && foundLibraries.Any())
            {
                foreach (var l in foundLibraries)
                {
                    if (l.LibraryId == sbLibraryID)
                    {
                        library = l;
                        break;
                    }
                }
            }

            // Separate the path 
            string folderName = string.Empty;
            string pathName = string.Empty;
            char[] delimiters = new char[2] { '\\', '/' };
            // Both slash styles are accepted, and empty segments from doubled or trailing
            // separators are skipped when picking the name. For example "A/B//C/" gives folderName
            // "C" and pathName "A\B".
            string[] subPaths = fullPath.Split(delimiters);
            // Split never returns an empty array, so this is always true. A null fullPath throws
            // before this line.
            int len = subPaths.Length;
            if (len > 0)
            {
                int index = len - 1;
                // Get the last non null or empty substring as the folder name
                for (; index >= 0; index--)
                {
                    if (StringUtils.IsNotNullOrEmpty(subPaths[index]))
                    {
                        folderName = subPaths[index];
                        break;
                    }
                }
                // Get rest of the first sub path names as the path name
                StringBuilder sb = new StringBuilder();
                // Segments before the name are joined with backslashes and empty ones are kept.
                // For example "/A/B" gives pathName "\A" because the leading empty segment is
                // included.
                for (int i = 0; i < index; i++)
                {
                    sb.Append(subPaths[i]);
                    if (i < index - 1)
                    {
                        sb.Append(@"\");
                    }
                }
                pathName = sb.ToString();
            }

            // Try to find the folder in ShareBase
            if (library != null)
            {
                IEnumerable<IShareBaseFolder> foundFolders = null;
                if (StringUtils.IsNullOrEmpty(pathName))
                {
                    foundFolders = sbClient.GetFoldersInLibraryAsync(library.LibraryId).Result;
                    // A root-level name has no parent to check, so the parent is treated as
                    // existing.
                    parentFolderExists = true;
                }
                else
                {
                    foundFolders = sbClient.GetFoldersInLibraryAsync(library.LibraryId, pathName).Result;
                    // When the parent contains no folders, the parent itself is looked up to
                    // decide whether it exists.
                    if (foundFolders.Any())
                    {
                        parentFolderExists = true;
                    }
                    else
                    {
                        bool grandParentExists = false;
                        parentFolderExists = GetShareBaseFolder(sbURL, token, sbLibraryID, pathName, out grandParentExists) != null;
                    }
                }
                // Look for a folder with the given name
                foreach (var f in foundFolders)
                {
                    // The final name is matched case-insensitively against the folders returned
                    // for the parent.
                    if (string.Compare(f.FolderName, folderName, true) == 0)
                    {
                        folder = f;
                        break;
                    }
                }
            }
            return folder;
        }
        /// <summary>
        /// Gets a ShareBase client.
        /// </summary>
        /// <param name="apiUrl"> ShareBase server URL. </param>
        /// <param name="apiToken"> ShareBase server API token. </param>
        /// <param name="loggerContext"> The logger context to use. </param>
        /// <returns> An instance of the ShareBase client. </returns>
        public static Meldanix.ShareBaseSdk.ShareBaseClient GetShareBaseClient(string apiUrl, string apiToken, string loggerContext)
        {
            string uppercaseToken = apiToken.ToUpper();
            // The token scheme prefix is detected case-insensitively, but the token is passed on
            // with its original casing. For example "abc" becomes "PHOENIX-TOKEN abc", while
            // "bearer xyz" is left as is.
            string formattedToken = (uppercaseToken.StartsWith("PHOENIX-TOKEN") || uppercaseToken.StartsWith("BEARER")) ? apiToken : "PHOENIX-TOKEN " + apiToken; // Assumes PHOENIX token if no token type is provided.
            // The loggerContext string becomes the bottom scope of the new logger's context. Trace
            // logging is off for this client.
            return new Meldanix.ShareBaseSdk.ShareBaseClient(apiUrl, formattedToken, "Meldanix.OnBase.Workflow", ShareBaseWorkflowApplication.VERSION, new ShareBaseLogger(loggerContext), null, 1024000);
        }
    }
}
