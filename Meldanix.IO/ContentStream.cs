using System.IO;

namespace Meldanix.IO
{
    /// <summary>
    /// Exposes item content over a Stream together with its file extension.
    /// </summary>
    public class ContentStream : DelegateStream
    {
        public string Extension { get; set; }

        /// <summary>
        /// Reads and writes go to the inner stream; Extension only labels the content.
        /// </summary>
        public ContentStream(Stream innerStream, string extension) : base(innerStream)
        {
            Extension = extension;
        }
    }
}
