using System.IO;

namespace Meldanix.ObjectStorage
{
    /// <summary>
    /// Represents the source of a directive
    /// </summary>
    public class Source
    {
        /// <summary>
        /// File path to be used as source
        /// </summary>
        public string FilePath { get; set; }
        /// <summary>
        /// Stream to be used as source
        /// </summary>
        public Stream SourceStream { get; set; }
        /// <summary>
        /// Automatically reset Stream position. Default is true.
        /// </summary>
        public bool AutoResetStreamPosition { get; set; }
        /// <summary>
        /// Automatically close source Stream. Default is true.
        /// </summary>
        public bool AutoCloseStream { get; set; }
        /// <summary>
        /// Source constructor
        /// </summary>
        public Source()
        {
            // Both flags default to true, so the library resets and closes the caller's stream
            // unless told not to.
            AutoResetStreamPosition = true;
            AutoCloseStream = true;
        }
        /// <summary>
        /// Source constructor
        /// </summary>
        /// <param name="sourceStream"></param>
        public Source(Stream sourceStream) : this()
        {
            SourceStream = sourceStream;
        }
        /// <summary>
        /// Source constructor
        /// </summary>
        /// <param name="filePath"></param>
        public Source(string filePath) : this()
        {
            FilePath = filePath;
        }
        /// <summary>
        /// Implict cast for a Stream to a Source
        /// </summary>
        /// <param name="sourceStream"></param>
        public static implicit operator Source(Stream sourceStream)
        {
            // Allows a Stream to be passed directly wherever a Source is expected.
            return new Source(sourceStream);
        }
        /// <summary>
        /// Implicit cast for file path to a Source
        /// </summary>
        /// <param name="filePath"></param>
        public static implicit operator Source(string filePath)
        {
            // Allows a file path string to be passed directly wherever a Source is expected.
            return new Source(filePath);
        }
    }
}
