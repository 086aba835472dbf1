namespace Meldanix.Common.Core
{
    /// <summary>
    /// One file type a MIME type maps to, with the file extension and the display extension it
    /// is shown with (empty for entries from the extension map).
    /// </summary>
    public class MimeTypeToFileType
    {
        public MimeTypeToFileType()
        {
        }
        public string DisplayExtension { get; set; }
        public string FileExtension { get; set; }
        public long FileTypeID { get; set; }
        public string MimeType { get; set; }
        public MimeTypeToFileType(string mimeType, long fileTypeID, string displayExtension, string fileExtension)
        {
            MimeType = mimeType;
            FileTypeID = fileTypeID;
            DisplayExtension = displayExtension;
            FileExtension = fileExtension;
        }
    }
}
