namespace Meldanix.Common.Core
{
    /// <summary>
    /// The MIME types of the image files a page is rendered to (ImageUtilities), beside the
    /// extensions of <see cref="ExtensionString"/>.
    /// </summary>
    public static class MimeType
    {
        public const string ImageBmp = "image/bmp";
        public const string ImageJpeg = "image/jpeg";
        public const string ImagePng = "image/png";
        public const string ImageTiff = "image/tiff";
        public const string VndMeldanixFax = "image/vnd.meldanix.fax";
    }
}
