namespace Meldanix.Common.Core
{
    /// <summary>
    /// A file type's file extension and MIME type, and the extension and MIME type it is shown
    /// with.
    /// </summary>
    public class FileTypeToExtensionMimeType
    {
        public string DisplayExtension { get; set; }
        public string DisplayMimeType { get; set; }
        public string FileExtension { get; set; }
        public long FileTypeID { get; set; }
        public string MimeType { get; set; }
        public FileTypeToExtensionMimeType()
        {
        }
        public FileTypeToExtensionMimeType(long fileTypeID, string fileExtension, string mimeType, string displayExtension, string displayMimeType)
        {
            FileTypeID = fileTypeID;
            FileExtension = fileExtension;
            MimeType = mimeType;
            DisplayExtension = displayExtension;
            DisplayMimeType = displayMimeType;
        }
    }
}
