using System;
using System.IO;

namespace Meldanix.Common
{
    /// <summary>
    /// Decodes URL encoded file names and paths ensuring that they are valid, and do not contain any 
    /// suspicious characters.
    /// </summary>
    public sealed class FileAndPathUrlDecoder : IFileAndPathUrlDecoder
    {
        /// <summary>
        /// Decodes a file name safely checking that it does not contain any characters not valid in a file name. Makes
        /// sure to prevent / and .. that could result in a file "up the path" or access to another directory.
        /// </summary>
        /// <param name="fileName">The provided file name to ensure safety.</param>
        /// <returns>The decoded file name.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the provided file name is null or empty.</exception>
        /// <exception cref="ArgumentException">Thrown when the provided file name contains invalid characters.</exception>
        public String SafeDecodeFileName(String fileName)
        {
            // The escaped form must equal the input, so any character EscapeDataString would
            // encode, such as a space, '%' or '\', gets the name rejected. For example "a b.txt"
            // becomes "a%20b.txt" and fails. A null name throws inside EscapeDataString.
            var decodedString = Uri.EscapeDataString(fileName);
            if (String.IsNullOrEmpty(decodedString))
            {
                throw new ArgumentNullException("The provided file name was null or empty.");
            }

            // Also rejects anything Path.GetInvalidFileNameChars lists, and "..", the parent folder.
            if (decodedString.IndexOfAny(Path.GetInvalidFileNameChars()) > -1 ||
                !decodedString.Equals(fileName) || decodedString.Equals(".."))
            {
                throw new ArgumentException("The provided file name is not valid.");
            }

            return decodedString;
        }

        /// <summary>
        /// Decodes a full file path safely checking that it does not contain any characters not valid in a file path. Also
        /// makes sure it is in the list of provided allowable base locations.
        /// </summary>
        /// <param name="basePaths">The list of allowed base locations.</param>
        /// <param name="fullFilePath">The provided full file path to be made sure it is safe.</param>
        /// <returns>The decoded and verified full file path.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the provided base path list is null or empty.</exception>
        /// <exception cref="ArgumentNullException">Thrown when the provided file path is null or empty.</exception>
        /// <exception cref="ArgumentException">Thrown when the provided full file path is not contained within the provided list of base locations.</exception>
        public String SafeDecodeFullFilePath(String[] basePaths, String fullFilePath)
        {
            // make sure it is not null or empty.
            if (String.IsNullOrEmpty(fullFilePath))
            {
                // Checked before basePaths, so a missing path is reported first.
                throw new ArgumentNullException("The provided file path was null or empty.");
            }

            if (basePaths == null ||
                basePaths.Length == 0)
            {
                throw new ArgumentNullException("The provided base path list was null or empty.");
            }

            // make sure the directory and file name are valid.
            var directory = Path.GetDirectoryName(fullFilePath);
            // GetDirectoryName is null for a root such as "C:\", and GetFileName is empty when the
            // path ends in a separator; both are rejected below.
            var fileName = Path.GetFileName(fullFilePath);
            if (String.IsNullOrEmpty(directory) ||
                String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("The provided file path was null or empty.");
            }
            
            // The trailing separator makes GetFullPath return a folder path ending in a separator,
            // e.g. "C:\data\in" becomes "C:\data\in\". A base path that also ends in a separator
            // then cannot match a sibling such as "C:\data\in2\".
            directory = directory + Path.DirectorySeparatorChar;

            // make sure the file path is within one of the provided known locations.
            var canonicalPath = Uri.EscapeDataString(Path.GetFullPath(directory));
            if (!Array.Exists<String>(basePaths, (element) => canonicalPath.StartsWith(Uri.EscapeDataString(element))))
            {
                throw new ArgumentException("The provided path is not valid");
            }

            // make sure the file name is valid.
            var escapedFileName =
                SafeDecodeFileName(fileName);

            // The unescaped canonical folder is joined with the name that passed
            // SafeDecodeFileName.
            return
                Path.Combine(
                    Uri.UnescapeDataString(canonicalPath),
                    escapedFileName);
        }
    }
}
