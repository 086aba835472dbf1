using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

namespace Meldanix.ShareBaseSdk
{
    [ExcludeFromCodeCoverage]
    internal class InvalidCharService : IInvalidCharService
    {

        /// <summary>
        /// Files cannot contain characters in the InvalidFileNameChars array along with 
        /// any of the items in these following pages:
        /// https://docs.microsoft.com/en-us/sharepoint/technical-reference/invalid-file-folder-and-library-names-in-sharepoint-online
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa365247(v=vs.85).aspx
        /// https://www.cog.edu/cms_staff/shared_files/Invalid_Folder_and_File_Name_Tips.pdf
        /// 
        /// Items includes control characters and additional restricted characters.
        /// </summary>
        public ReadOnlyCollection<char> InvalidFileNameChars
        {
            get
            {
                // Built fresh on every get, so callers can't change a shared list. The platform
                // set is combined with the fixed lists below, so results can differ between
                // operating systems.
                List<char> invalidFileNameChars = new List<char>(Path.GetInvalidFileNameChars());

                invalidFileNameChars.AddRange(commonInvalidCharacters);
                invalidFileNameChars.AddRange(folderAndFileInvalidCharacters);

                // Distinct removes the overlap between the platform set and the fixed lists, so
                // each character is replaced only once in the sanitizer.
                return new ReadOnlyCollection<char>(invalidFileNameChars.Distinct().ToList());
            }
        }

        /// <summary>
        /// Paths cannot contain characters in the InvalidPathChars array along with 
        /// any of the items in these following pages:
        /// https://docs.microsoft.com/en-us/sharepoint/technical-reference/invalid-file-folder-and-library-names-in-sharepoint-online
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa365247(v=vs.85).aspx
        /// https://www.cog.edu/cms_staff/shared_files/Invalid_Folder_and_File_Name_Tips.pdf
        /// 
        /// Items includes control characters and additional restricted characters.
        /// </summary>
        public ReadOnlyCollection<char> InvalidPathChars
        {
            get
            {
                // Paths start from the platform's invalid path characters, a smaller set than the
                // one for file names.
                List<char> invalidPathNameChars = new List<char>(Path.GetInvalidPathChars());

                invalidPathNameChars.AddRange(commonInvalidCharacters);

                var invalidPathList = invalidPathNameChars.Distinct().ToList();
                // Both slashes are removed after Distinct because they separate path segments and
                // must survive sanitizing, even if a platform list includes them.
                invalidPathList.Remove('/');
                invalidPathList.Remove('\\');

                return new ReadOnlyCollection<char>(invalidPathList);
            }
        }

        /// <summary>
        /// Folder cannot contain characters in the InvalidFolderNameChars array along with 
        /// any of the items in these following pages:
        /// https://docs.microsoft.com/en-us/sharepoint/technical-reference/invalid-file-folder-and-library-names-in-sharepoint-online
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa365247(v=vs.85).aspx
        /// https://www.cog.edu/cms_staff/shared_files/Invalid_Folder_and_File_Name_Tips.pdf
        /// 
        /// Items includes control characters and additional restricted characters.
        /// </summary>
        public ReadOnlyCollection<char> InvalidFolderNameChars
        {
            get
            {
                // Folder names start from the path set rather than the file name set, then add the
                // slashes back, because a folder name is a single segment.
                List<char> invalidFileNameChars = new List<char>(Path.GetInvalidPathChars());

                invalidFileNameChars.AddRange(commonInvalidCharacters);
                invalidFileNameChars.AddRange(folderAndFileInvalidCharacters);

                return new ReadOnlyCollection<char>(invalidFileNameChars.Distinct().ToList());
            }
        }


        /// <summary>
        /// These characters are common for file names, folder names, and paths
        /// https://docs.microsoft.com/en-us/sharepoint/technical-reference/invalid-file-folder-and-library-names-in-sharepoint-online
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa365247(v=vs.85).aspx
        /// https://www.cog.edu/cms_staff/shared_files/Invalid_Folder_and_File_Name_Tips.pdf
        /// </summary>
        private List<char> commonInvalidCharacters =>
            new List<char>
            {
                '|',
                (char)0,
                (char)1,
                (char)2,
                (char)3,
                (char)4,
                (char)5,
                (char)6,
                (char)7,
                (char)8,
                (char)9,
                (char)10,
                (char)11,
                (char)12,
                (char)13,
                (char)14,
                (char)15,
                (char)16,
                (char)17,
                (char)18,
                (char)19,
                (char)20,
                (char)21,
                (char)22,
                (char)23,
                (char)24,
                (char)25,
                (char)26,
                (char)27,
                (char)28,
                (char)29,
                (char)30,
                (char)31,
                '"',
                '<',
                '>',
                ':',
                '*',
                '?'
            };

        /// <summary>
        /// These characters are names of folders and files but not paths
        /// </summary>
        private List<char> folderAndFileInvalidCharacters =>
            new List<char>
            {
                '\\',
                '/',
            };

    }

}
