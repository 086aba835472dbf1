using System.IO;
using System.IO.Compression;
using System.Text;

namespace Meldanix.Workflow
{
    /// <summary>
    /// Compression utility class.
    /// </summary>
    public static class WFCompressUtils
    {
        /// <summary>
        /// Compress the incoming value.
        /// </summary>
        /// <param name="value">The value to compress.</param>
        /// <returns> The compressed value. </returns>
        public static byte[] Compress(this string value)
        {
            // Null and empty both give an empty array, and Uncompress maps that back to empty, so
            // null does not round-trip.
            if (string.IsNullOrEmpty(value))
            {
                return new byte[0];
            }

            using MemoryStream memOutStream = new MemoryStream(value.Length / 2);
            // The gzip stream has to be disposed before ToArray so that the final compressed block
            // and trailer are written; disposing it also closes the memory stream, which ToArray
            // still allows.
            using (GZipStream zipStream = new GZipStream(memOutStream, CompressionMode.Compress))
            {
                using StreamWriter writer = new StreamWriter(zipStream, Encoding.UTF8);
                writer.Write(value);
            }

            return memOutStream.ToArray();
        }

        /// <summary>
        /// Uncompresses the specified compressed value.
        /// </summary>
        /// <param name="compressedValue">The compressed value.</param>
        /// <returns> The uncompresssed string. </returns>
        public static string Uncompress(this byte[] compressedValue)
        {
            // Input that is not gzip data throws when it is read.
            if (compressedValue == null || compressedValue.Length == 0)
            {
                return string.Empty;
            }

            using MemoryStream memInputStream = new MemoryStream(compressedValue, /*writable*/false);
            using GZipStream zipStream = new GZipStream(memInputStream, CompressionMode.Decompress);
            using StreamReader reader = new StreamReader(zipStream, Encoding.UTF8);
            return reader.ReadToEnd();
        }
    }
}
