namespace Meldanix.Scanning.Imaging
{
    /// <summary>
    /// The result of an image encoding.
    /// </summary>
    public sealed class ImageEncoderResult
    {
        /// <summary>
        /// Gets the source file format.
        /// </summary>
        /// <value>
        /// The source file format.
        /// </value>
        public FileFormat SourceFormat { get; internal set; }

        /// <summary>
        /// Gets the target image format.
        /// </summary>
        /// <value>
        /// The target file format.
        /// </value>
        public FileFormat TargetFormat { get; internal set; }

        /// <summary>
        /// Gets the type of the target compression.
        /// </summary>
        /// <value>
        /// The type of the target compression.
        /// </value>
        public CompressionType TargetCompression { get; internal set; }

        /// <summary>
        /// Gets the compression description.
        /// </summary>
        /// <value>
        /// The compression description.
        /// </value>
        public string CompressionDescription { get; internal set; }
    }
}
