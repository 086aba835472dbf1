using System.IO;

namespace Meldanix.Services
{
    /// <summary>
    /// Provides an interface, so you can wrap a stream.
    /// </summary>
    public class WriteWrapper : IWriteable
    {
        private Stream _stream;
        public WriteWrapper(Stream stream)
        {
            _stream = stream;
        }

        #region IWriteable Members

        /// <summary>
        /// Writes the whole array from offset 0; a null array throws.
        /// </summary>
        public void Write(byte[] bytes)
        {
            this.Write(bytes, bytes.Length);
        }

        public void Write(byte[] bytes, int count)
        {
            _stream.Write(bytes, 0, count);
        }

        #endregion
    }

}
