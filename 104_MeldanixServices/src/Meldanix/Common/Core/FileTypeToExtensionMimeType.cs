namespace Meldanix.Common.Core
{
    public class FileTypeToExtensionMimeType
    {
        public string DisplayExtension { get; set; }
        public string DisplayMimeType { get; set; }
        public string FileExtension { get; set; }
        public object FileTypeID { get; set; }
        public string MimeType { get; set; }
        public FileTypeToExtensionMimeType()
        {
        }
        public FileTypeToExtensionMimeType(long iD, string displayExt, string mIMEType, string displayExt3, string mIMEType4)
        {
            MimeType = mIMEType;
        }
    }
}
