/*
 * Walks a folder for files matching each filter from a ChecksumSearchValues and hashes each file
 * it keeps. It skips any path under a bin, temp, oem, node_modules or schema folder, and any path
 * containing gulpfile. A successful hash adds a line to SearchResults: the path relative to the
 * folder's last name segment, then a run of spaces, then the lowercase hex digest. A failure adds
 * a message to ErrorResults instead. Neither list is ever cleared, so each further Search call
 * appends to what earlier calls left.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using System.Security.Cryptography;
using Meldanix.Security.Cryptography;

namespace Meldanix.Applications.Web.FileChecksum
{
    public class ChecksumSearchList
    {
        private const String fileColumnSeparator = "          ";
        private const String errorMessage = "ERROR OCCURRED:";

        private ArrayList searchResults = new ArrayList();
        private ArrayList errorResults = new ArrayList();

        public ChecksumSearchList()
        {
        }

        public void Search(ChecksumSearchValues currentSearch)
        {
            int firstIndex = 0,cfgdiagnosticsindex = 0,oemindex = 0, gulpfileIndex = 0, nodeModulesIndex = 0, schemaFolderIndex = 0;
            String[] allFilters = currentSearch.Filters;
            // SearchSubdirectories chooses between recursive and top-level enumeration, and the
            // same choice applies to every filter.
            SearchOption optSearch = (currentSearch.SearchSubdirectories) ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

            foreach (String filter in allFilters)
            {
                // A file matched by two filters, such as *.* and *.js, comes back from both calls,
                // so it is hashed and listed once per filter.
                String[] foundFiles = Directory.GetFiles(currentSearch.FolderName, filter, optSearch);

                //  .Net Framework returns extra files when using *.abc,
                //    removing these unnecessary matches
                if ((filter.Length == 5) && (filter.Substring(0, 2) == "*."))
                    foundFiles = RemoveExtraFiles(foundFiles, filter);

                foreach (String tecFile in foundFiles)
                {
                    // Each folder exclusion is matched case-insensitively against a
                    // backslash-delimited segment anywhere in the full path, so C:\Site\Bin\x.dll
                    // is skipped. gulpfile is matched as plain text anywhere in the path, which
                    // also covers gulpfile.js.
                    int binIndex = tecFile.ToLowerInvariant().IndexOf("\\bin\\");
                    firstIndex = tecFile.ToLowerInvariant().IndexOf("\\temp\\");
                    oemindex = tecFile.ToLowerInvariant().IndexOf("\\oem\\");
                    nodeModulesIndex = tecFile.ToLowerInvariant().IndexOf("\\node_modules\\");
                    schemaFolderIndex = tecFile.ToLowerInvariant().IndexOf("\\schema\\");
                    gulpfileIndex = tecFile.ToLowerInvariant().IndexOf("gulpfile");
                    if ((binIndex == -1) && (firstIndex == -1) && (oemindex == -1) && (gulpfileIndex == -1) && (nodeModulesIndex == -1) && (schemaFolderIndex == -1))
                    {
                        ChecksumResult tempChecksumResult = new ChecksumResult();
                        // GetChecksum catches its own exceptions, so one unreadable file only adds
                        // an error entry and the loop goes on to the next file.
                        tempChecksumResult = GetChecksum(tecFile);
                        if (!tempChecksumResult.errorOccurredFlag)
                        {
                          searchResults.Add(FindFormattedFileName(currentSearch.AssemblyName, tecFile)
                              + fileColumnSeparator + tempChecksumResult.checksum);
                        }
                        else
                        {
                          errorResults.Add(tempChecksumResult.errorMessage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hashes the whole file with the provider chosen for HashProviderAlgorithm.Md5 and writes
        /// each byte as two lowercase hex digits, so an n-byte digest becomes 2n characters. Any
        /// exception, such as a missing or locked file, is not thrown. It comes back as a result
        /// with errorOccurredFlag set and the message prefixed by the error constant.
        /// </summary>
        public ChecksumResult GetChecksum(String fileName)
        {
            try
            {
                Byte[] checkData;
                using (FileStream tempFile = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    using (HashAlgorithm hasher = Meldanix.Security.Cryptography.HashProviderFactory.GetHashProvider(HashProviderAlgorithm.Md5))
                    {
                      checkData = hasher.ComputeHash(tempFile);
                    }
                }

                StringBuilder tempBuilder = new StringBuilder(checkData.Length);
                for (int loopVar = 0; loopVar < checkData.Length; loopVar++)
                {
                    tempBuilder.Append(checkData[loopVar].ToString("x2"));
                }
                return new ChecksumResult {checksum = tempBuilder.ToString()};

            }
            catch (Exception err)
            {
                return new ChecksumResult {errorMessage = errorMessage + err.Message, errorOccurredFlag = true};
            }
        }

        /// <summary>
        /// Cuts the path just after the first occurrence of the folder name plus one separator
        /// character. With the name WebApp, C:\Sites\WebApp\js\app.js gives js\app.js.
        /// </summary>
        private String FindFormattedFileName(String assemblyName, String fileName)
        {
            int folderStart = fileName.IndexOf(assemblyName);
            return fileName.Substring(folderStart + assemblyName.Length + 1);
        }

        /// <summary>
        /// Keeps only names ending in a dot followed by exactly the filter's extension, ignoring
        /// case. With the filter *.htm, page.html is dropped and PAGE.HTM is kept. Kept names are
        /// packed to the front of a same-sized array, which is then resized to the number kept.
        /// </summary>
        private String[] RemoveExtraFiles(String[] oldFiles, String filter)
        {
            String[] newFiles = new String[oldFiles.Length];
            Regex isValid = new Regex(@".+\.(" + filter.Substring(2) + ")$",
                RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

            int newLength = 0;

            for (int index = 0; index < oldFiles.Length; index++)
            {
                if (isValid.IsMatch(oldFiles[index]))
                {
                    newFiles[newLength] = oldFiles[index];
                    newLength++;
                }
            }

            Array.Resize(ref newFiles, newLength);

            return newFiles;
        }

        /// <summary>
        /// Each entry is one formatted string, not a record; the path and checksum can be separated
        /// again by splitting on FileColumnSeparator.
        /// </summary>
        public ArrayList SearchResults
        {
            get { return searchResults; }
        }

        public ArrayList ErrorResults
        {
            get { return errorResults; }
        }

        public String FileColumnSeparator
        {
            get { return fileColumnSeparator; }
        }

        public String ErrorMessage
        {
            get { return errorMessage; }
        }
    }
}
