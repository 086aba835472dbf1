/*
 * Models a file format as a MIME type plus its accepted extensions, with five known image formats
 * and lookups by file extension or by MIME type. An unknown extension yields an
 * application/octet-stream format that carries that extension. An unknown MIME type yields a
 * format with that MIME type and no extensions. Equality and hashing use only the MIME type,
 * compared case-insensitively, so a lookup result equals the matching static instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace Meldanix.Scanning
{
    [DataContract]
    public class FileFormat : IEquatable<FileFormat>
    {
        /// <summary>
        /// Unknown has a null MimeType. The == operator then equals it only to itself by reference,
        /// and it is not among KnownFormats.
        /// </summary>
        public static readonly FileFormat
            Unknown = new FileFormat { MimeType = null },
            Tiff = new FileFormat
            {
                MimeType = "image/tiff",
                FileExtensions = new List<string> { "tiff", "tif" }
            },
            Jpeg = new FileFormat
            {
                MimeType = "image/jpeg",
                FileExtensions = new List<string> { "jpeg", "jpg" }
            },
            Png = new FileFormat
            {
                MimeType = "image/png",
                FileExtensions = new List<string> { "png" }
            },
            Bmp = new FileFormat
            {
                MimeType = "image/bmp",
                FileExtensions = new List<string> { "bmp", "dib" }
            },
            Gif = new FileFormat
            {
                MimeType = "image/gif",
                FileExtensions = new List<string> { "gif" }
            };

        [DataMember(IsRequired = true)]
        public List<string> FileExtensions { get; private set; } = new List<string>();

        private FileFormat()
        {
        }

        [DataMember(IsRequired = true)]
        public string MimeType { get; private set; }

        /// <summary>
        /// A null MimeType gives false, so Unknown is not an image.
        /// </summary>
        public bool IsImage => MimeType?.StartsWith("image/", StringComparison.InvariantCultureIgnoreCase) ?? false;

        public static FileFormat FromFile(FileInfo file)
        {
            if (file == null) throw new ArgumentNullException(nameof(file));

            // Extension keeps its leading dot. For example, "scan.TIF" gives ".TIF", which becomes
            // "TIF" and matches Tiff case-insensitively. A file without an extension gives an
            // empty string, which matches no known format.
            var trimmedExtension = file.Extension.Trim().TrimStart('.');

            return KnownFormats.FirstOrDefault(format =>
                       format.FileExtensions.Any(ext => trimmedExtension.Equals(ext, StringComparison.InvariantCultureIgnoreCase))) ??
                   new FileFormat
                   {
                       MimeType = "application/octet-stream",
                       FileExtensions = new List<string> { trimmedExtension }
                   };
        }

        public static FileFormat FromMimeType(string mimeType)
        {
            // Every known format has a non-null MimeType, so this Equals call cannot fail on them.
            // A null or unmatched argument falls through to a new format carrying that value.
            return KnownFormats.FirstOrDefault(format =>
                       format.MimeType.Equals(mimeType, StringComparison.InvariantCultureIgnoreCase)) ??
                   new FileFormat { MimeType = mimeType };
        }

        /// <summary>
        /// The yield order decides which format FirstOrDefault picks first. Each enumeration
        /// returns the same five static instances.
        /// </summary>
        public static IEnumerable<FileFormat> KnownFormats
        {
            get
            {
                yield return Tiff;
                yield return Jpeg;
                yield return Png;
                yield return Bmp;
                yield return Gif;
            }
        }

        public static bool operator ==(FileFormat left, FileFormat right)
        {
            // For example, a format with "IMAGE/PNG" equals Png. Two nulls are equal by reference,
            // but a null paired with a non-null format, or a null MimeType on the left, gives
            // false.
            return ReferenceEquals(left, right) ||
                   (left?.MimeType?.Equals(right?.MimeType, StringComparison.InvariantCultureIgnoreCase) ?? false);
        }

        public static bool operator !=(FileFormat left, FileFormat right) { return !(left == right); }

        public bool Equals(FileFormat other) { return this == other; }

        public override bool Equals(object other) { return Equals(other as FileFormat); }

        /// <summary>
        /// Hashes the MIME type case-insensitively to stay consistent with ==. A null MimeType
        /// contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            // ReSharper disable once NonReadonlyMemberInGetHashCode
            return (17 * 31) + (MimeType == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(MimeType));
        }
    }
}
