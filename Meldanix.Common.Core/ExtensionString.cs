/*
 * Holds file extension constants whose names match their values, so a member's name reads as the
 * extension itself. Being const, each value is copied into the calling code when that code is
 * compiled.
 */
namespace Meldanix.Common.Core
{
    /// <summary>
    /// File extensions as the storage, rendering and temp-file code passes them: lower case,
    /// without the leading dot ("." + ExtensionString.xml). "???" stands for an extension that
    /// is blank or not yet known, "___" for a page stored without one.
    /// </summary>
    public static class ExtensionString
    {
        /// <summary>
        /// The values are lower case, so an extension taken from a file name must be lowered or
        /// compared without case before it matches one.
        /// </summary>
        public const string avi = "avi";
        public const string bmp = "bmp";
        public const string brk = "brk";
        public const string csv = "csv";
        public const string ctx = "ctx";
        public const string dcm = "dcm";
        public const string docm = "docm";
        public const string docx = "docx";
        public const string edt = "edt";
        public const string emf = "emf";
        public const string eml = "eml";
        /// <summary>
        /// htm and html are separate constants, so a check against one does not match the other.
        /// </summary>
        public const string htm = "htm";
        public const string html = "html";
        public const string img = "img";
        /// <summary>
        /// jpeg and jpg, like tif and tiff below, are two spellings of one format kept as distinct
        /// values.
        /// </summary>
        public const string jpeg = "jpeg";
        public const string jpg = "jpg";
        public const string mht = "mht";
        public const string mhtml = "mhtml";
        public const string mov = "mov";
        public const string mp3 = "mp3";
        public const string mp4 = "mp4";
        public const string mpg = "mpg";
        public const string msg = "msg";
        public const string odf = "odf";
        public const string pdf = "pdf";
        public const string png = "png";
        public const string pptm = "pptm";
        public const string pptx = "pptx";
        public const string rtf = "rtf";
        public const string tif = "tif";
        public const string tiff = "tiff";
        public const string tmp = "tmp";
        public const string txt = "txt";
        public const string wav = "wav";
        public const string wmv = "wmv";
        public const string xlsm = "xlsm";
        public const string xlsx = "xlsx";
        public const string xml = "xml";
        public const string xsl = "xsl";
        public const string zip = "zip";
        /// <summary>
        /// Joined with a dot as the others are, these give the file endings ".???" and ".___".
        /// </summary>
        public const string questionmarks = "???";
        public const string underscores = "___";
    }
}
