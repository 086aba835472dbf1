using System.IO;

namespace Meldanix.Core
{
    /// <summary>
    /// A binary reader that can fill a whole buffer, reading on until the stream has given every
    /// byte asked for.
    /// </summary>
    public class BinaryReaderEx : BinaryReader
    {
        public BinaryReaderEx(Stream input)
            : base(input)
        {
        }

        /// <summary>
        /// Fills the buffer from the stream; throws EndOfStreamException when the stream ends first.
        /// </summary>
        public void ReadFully(byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int read = Read(buffer, offset, buffer.Length - offset);
                if (read <= 0)
                {
                    throw new EndOfStreamException();
                }
                offset += read;
            }
        }
    }
}
