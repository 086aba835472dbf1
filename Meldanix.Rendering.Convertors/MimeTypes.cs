/*
 * Gathers the MIME type strings for the supported conversion formats as public constants, grouped
 * by document family. Being const, each value is copied into calling assemblies at compile time,
 * so changing one requires rebuilding those callers.
 */
namespace Meldanix.Rendering.Convertors
{
    /// <summary>
    /// Utility class to objectify the list of supported conversion types.
    /// </summary>
    public class MimeTypes
    {
        //////
        // Text
        //////
        public const string PlainText = "text/plain";


        //////
        // Word
        //////
        public const string Doc = "application/msword";
        public const string Docx = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";


        //////
        // HTML
        //////
        public const string Html = "text/html";


        //////
        // PDF
        //////
        public const string Pdf = "application/pdf";


        //////
        // Excel
        //////
        public const string Excel = "application/vnd.ms-excel";


        //////
        // Image
        //////
        public const string TiffImage = "image/tiff";
        public const string JpegImage = "image/jpeg";
        public const string PNGImage = "image/png";
        public const string SVGXML = "image/svg+xml";
        public const string JSON = "application/json";
        public const string XPS = "application/vnd.ms-xpsdocument";
        /// <summary>
        /// Inside this class the name Stream means this constant, so code added here that needs
        /// System.IO.Stream must qualify it.
        /// </summary>
        public const string Stream = "application/octet-stream";
        /// <summary>
        /// FCSClient's createRequest passes this same text as a literal rather than reading this
        /// constant.
        /// </summary>
        public const string MultipartForm = "multipart/form-data";
        public const string WebpImage = "image/webp";

        //////
        // Docpack
        //////
        public const string DocPack = "application/x-isys-docpack";


        //////
        // Error Handling
        //////
        public const string ProblemDetail = "application/problem+json";


        //////
        // Power Point
        //////
        public const string PowerPoint = "application/vnd.ms-powerpoint";
    }
}
