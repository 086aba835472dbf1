/*
 * Holds settings for saving an image, with FileName, CompressionQuality and BPP starting at
 * non-default values.
 */
using System;

namespace Meldanix.Drawing
{
    public class ImageSaveProps
    {

        public ImageFileType FileType { get; set; }
        public String FileName { get; set; } = String.Empty;
        /// <summary>
        /// Starts at ImageUtility.DefaultCompression, which returns 70.
        /// </summary>
        public Int64 CompressionQuality { get; set; } = ImageUtility.DefaultCompression;

        public bool JPEGTIFFSystemSetting { get; set; }

        public Int64 BPP { get; set; } = 24;
        public Boolean CallerOwnsDisposal { get; set; }
        public Int64 Width { get; set; }
        public Int64 Height { get; set; }

    }
}
