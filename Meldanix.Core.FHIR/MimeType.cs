using Meldanix.Common;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Net.Http.Headers;

namespace Meldanix.Core.FHIR
{
    /// <summary>
    /// Represents a mapping from a FHIR mime type to a FHIR file extension and a FHIR mime type.
    /// </summary>
    public class MimeType : IMimeType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MimeType"/> class.
        /// </summary>
        /// <param name="id">
        /// The identifier.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="fileTypeID">
        /// The file type identifier.
        /// </param>
        /// <param name="fileExtension">
        /// The file extension.
        /// </param>
        public MimeType(long id, string name, long fileTypeID, string fileExtension)
        {
            // Identifiers must be greater than zero, and the name and extension must contain
            // something other than whitespace, so every MimeType that is built has all four values
            // filled in.
            Guard.VerifyArgumentGreaterThanZero(id, nameof(id));
            Guard.StringIsNotNullOrWhitespace(name, nameof(name));
            Guard.VerifyArgumentGreaterThanZero(fileTypeID, nameof(fileTypeID));
            Guard.StringIsNotNullOrWhitespace(fileExtension, nameof(fileExtension));

            ID = id;
            Name = name;
            FileTypeID = fileTypeID;
            FileExtension = fileExtension;
        }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        public long ID { get; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the file type ID.
        /// </summary>
        public long FileTypeID { get; }

        /// <summary>
        /// Gets the file extension.
        /// </summary>
        public string FileExtension { get; }

        /// <summary>
        /// Determines whether this mime type matches the specified media type, which may contain wildcards.
        /// </summary>
        /// <param name="mediaType">
        /// Type of the media.
        /// </param>
        public bool MatchesMediaType(MediaTypeWithQualityHeaderValue mediaType)
        {
            Guard.VerifyArgumentNotNull(mediaType, nameof(mediaType));

            if (string.IsNullOrWhiteSpace(mediaType.MediaType) || string.IsNullOrWhiteSpace(Name) || !mediaType.MediaType.Contains("*"))
            {
                return string.Equals(Name, mediaType.MediaType, StringComparison.OrdinalIgnoreCase);
            }

            if (mediaType.MediaType.Equals("*/*", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return Regex.IsMatch(Name, getWildCardPattern(mediaType.MediaType), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Gets the wild card pattern search string.
        /// </summary>
        /// <param name="wildCardString"> String to build the wild card pattern for.</param>
        /// <returns>
        /// The wild card pattern string.
        /// </returns>
        private string getWildCardPattern(string wildCardString)
        {
            var sb = new StringBuilder(200);
            sb.Append('^');
            foreach (char c in wildCardString)
            {
                // Letters, digits and underscores are copied through as they are; every other
                // character is escaped so it matches only itself.
                if (char.IsLetterOrDigit(c) || c == '_')
                {
                    sb.Append(c);
                }
                else if (c == '*')
                {
                    // Each '*' stands for any run of characters, including an empty run and runs
                    // that contain '/'.
                    sb.Append(".*");
                }
                else
                {
                    sb.Append('\\');
                    sb.Append(c);
                }
            }
            // The pattern is anchored at both ends, so the whole name has to match rather than
            // part of it.
            sb.Append('$');
            return sb.ToString();
        }
    }
}
