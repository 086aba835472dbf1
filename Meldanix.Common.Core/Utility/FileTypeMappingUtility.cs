using System;
using System.Collections.Generic;
using Meldanix.Rendering.Convertors;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// The mappings between the standard file types, their extensions and MIME types that hold
    /// before any data source is read: the type IDs of <see cref="FileTypes"/>, the MIME types that
    /// <c>FileType.MIMETypeOrDefault</c> falls back to, and the extensions of <see cref="ExtensionString"/>.
    /// A data source's own file types are laid over these by the callers.
    /// </summary>
    public static class FileTypeMappingUtility
    {
        private static readonly ExtensionToFileTypeMimeType[] _extensions =
        {
            new ExtensionToFileTypeMimeType(ExtensionString.txt, (long)FileTypes.Text, MimeTypes.PlainText),
            new ExtensionToFileTypeMimeType(ExtensionString.tif, (long)FileTypes.Image, MimeTypes.TiffImage),
            new ExtensionToFileTypeMimeType(ExtensionString.tiff, (long)FileTypes.Image, MimeTypes.TiffImage),
            new ExtensionToFileTypeMimeType(ExtensionString.jpg, (long)FileTypes.Image, MimeTypes.JpegImage),
            new ExtensionToFileTypeMimeType(ExtensionString.jpeg, (long)FileTypes.Image, MimeTypes.JpegImage),
            new ExtensionToFileTypeMimeType(ExtensionString.png, (long)FileTypes.Image, MimeTypes.PNGImage),
            new ExtensionToFileTypeMimeType(ExtensionString.docx, (long)FileTypes.MsWord, MimeTypes.Docx),
            new ExtensionToFileTypeMimeType(ExtensionString.rtf, (long)FileTypes.Rtf, "application/rtf"),
            new ExtensionToFileTypeMimeType(ExtensionString.pdf, (long)FileTypes.Pdf, MimeTypes.Pdf),
            new ExtensionToFileTypeMimeType(ExtensionString.htm, (long)FileTypes.HTML, MimeTypes.Html),
            new ExtensionToFileTypeMimeType(ExtensionString.html, (long)FileTypes.HTML, MimeTypes.Html),
            new ExtensionToFileTypeMimeType(ExtensionString.avi, (long)FileTypes.AVIMovie, "video/avi"),
            new ExtensionToFileTypeMimeType(ExtensionString.mov, (long)FileTypes.QTMovie, "video/quicktime"),
            new ExtensionToFileTypeMimeType(ExtensionString.wav, (long)FileTypes.WAVAudio, "audio/wav"),
            new ExtensionToFileTypeMimeType(ExtensionString.xml, (long)FileTypes.XML, "text/xml"),
        };

        /// <summary>
        /// A new dictionary on each call, keyed by extension without the dot and ignoring case, so
        /// callers may add to it.
        /// </summary>
        public static Dictionary<string, ExtensionToFileTypeMimeType> GetBaseExtensionToFileTypeMimeTypeMappings()
        {
            var map = new Dictionary<string, ExtensionToFileTypeMimeType>(StringComparer.OrdinalIgnoreCase);
            foreach (ExtensionToFileTypeMimeType mapping in _extensions)
            {
                map.Add(mapping.Extension, new ExtensionToFileTypeMimeType(mapping.Extension, mapping.FileTypeID, mapping.MimeType));
            }
            return map;
        }

        /// <summary>
        /// A new dictionary on each call, keyed by file type ID; the first extension listed for a
        /// type is its file and display extension.
        /// </summary>
        public static Dictionary<long, FileTypeToExtensionMimeType> GetBaseFileTypeToExtensionMimeTypeMappings()
        {
            var map = new Dictionary<long, FileTypeToExtensionMimeType>();
            foreach (ExtensionToFileTypeMimeType mapping in _extensions)
            {
                if (!map.ContainsKey(mapping.FileTypeID))
                {
                    map.Add(mapping.FileTypeID, new FileTypeToExtensionMimeType(mapping.FileTypeID, mapping.Extension, mapping.MimeType, mapping.Extension, mapping.MimeType));
                }
            }
            return map;
        }
    }
}
