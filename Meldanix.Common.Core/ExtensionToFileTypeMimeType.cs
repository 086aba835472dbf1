/*
 * Pairs a file extension with a file type number and a MIME type; the empty constructor leaves
 * both strings null and FileTypeID zero.
 */
namespace Meldanix.Common.Core
{
    public class ExtensionToFileTypeMimeType
    {
        public string Extension { get; set; }
        public long FileTypeID { get; set; }
        public string MimeType { get; set; }
        public ExtensionToFileTypeMimeType()
        {
        }
        public ExtensionToFileTypeMimeType(string extension, long fileTypeID, string mimeType)
        {
            Extension = extension;
            FileTypeID = fileTypeID;
            MimeType = mimeType;
        }
    }
}
