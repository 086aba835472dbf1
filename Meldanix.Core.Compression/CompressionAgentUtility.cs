using System;
using System.Text;

namespace Meldanix.Core.Compression
{
    /// <summary>
    /// Compresses and decompresses the lines of text documents with the document's compression
    /// agent. Text stored uncompressed (<see cref="CompressionAgent.None"/>) passes through
    /// unchanged. The product's own text compression formats (LZO1C, Iplus, text compression,
    /// word packing) are not part of this build, so text stored with them cannot be read or
    /// searched here.
    /// </summary>
    public static class CompressionAgentUtility
    {
        /// <summary>
        /// Compresses length bytes of input into output (grown when too small, the rest cleared)
        /// and returns the number of bytes written.
        /// </summary>
        public static int Compress(CompressionAgent agent, byte[] input, int length, ref int unprocessedBytes, ref byte[] output)
        {
            CheckSupported(agent);
            return Copy(input, length, ref output);
        }

        /// <summary>
        /// Decompresses length bytes of input into output (grown when too small, the rest cleared)
        /// and returns the number of bytes written.
        /// </summary>
        public static int Decompress(CompressionAgent agent, byte[] input, int length, ref int unprocessedBytes, ref byte[] output)
        {
            CheckSupported(agent);
            return Copy(input, length, ref output);
        }

        /// <summary>
        /// Decompresses byteCount bytes of buffer, decodes them with encoding and appends the text
        /// to sb; returns the number of characters appended. auxiliaryBuffer is scratch space of
        /// buffer's size.
        /// </summary>
        public static int Decompress(StringBuilder sb, CompressionAgent agent, byte[] buffer, int byteCount, Encoding encoding, byte[] auxiliaryBuffer)
        {
            CheckSupported(agent);
            string text = encoding.GetString(buffer, 0, byteCount);
            sb.Append(text);
            return text.Length;
        }

        /// <summary>
        /// Decompresses a line read as text in encoding.
        /// </summary>
        public static string Decompress(CompressionAgent agent, string text, Encoding encoding)
        {
            CheckSupported(agent);
            return text;
        }

        private static void CheckSupported(CompressionAgent agent)
        {
            if (agent != CompressionAgent.None)
            {
                throw new NotSupportedException("The text compression agent " + agent + " is not part of this build.");
            }
        }

        private static int Copy(byte[] input, int length, ref byte[] output)
        {
            if (output == null || output.Length < length)
            {
                output = new byte[length];
            }
            Array.Copy(input, output, length);
            Array.Clear(output, length, output.Length - length);
            return length;
        }
    }
}
