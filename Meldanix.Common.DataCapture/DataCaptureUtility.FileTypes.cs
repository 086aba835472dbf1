namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// Data capture's view of file types.
    /// </summary>
    public static partial class DataCaptureUtility
    {
        /// <summary>
        /// Whether documents of this file type can be read by OCR: image files, as the subscription
        /// server's OCR of attachments takes them.
        /// </summary>
        public static bool IsOcrFileType(Meldanix.FileTypes fileType)
        {
            return fileType == Meldanix.FileTypes.Image;
        }
    }
}
