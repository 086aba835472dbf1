namespace Meldanix.Common.Core
{
    public class MimeTypeToFileType
    {
        public MimeTypeToFileType()
        {
        }
        public object FileExtension { get; set; }
        public object FileTypeID { get; set; }
        public object MimeType { get; set; }
        public MimeTypeToFileType(string mimeType, long fileTypeID, string empty, string extension)
        {
        }
    }
}
