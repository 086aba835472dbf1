using System.IO;
using System.Text;
using Meldanix.Common.Core;

namespace Meldanix
{
    public static partial class StreamUtils
    {
        /// <summary>
        /// The encoding of text stored in a data source: the one a byte order mark at the stream's
        /// current position names, else the data source's default text encoding. The stream is
        /// left at the position it had.
        /// </summary>
        public static Encoding GetEncodingForSystem(string dataSourceName, Stream stream, DisplayType displayType)
        {
            Encoding marked = GetEncodingFromByteOrderMark(stream);
            return marked ?? DataSourceManager.Get(dataSourceName).SystemDefaultTextEncoding;
        }

        private static Encoding GetEncodingFromByteOrderMark(Stream stream)
        {
            if (stream == null || !stream.CanSeek)
            {
                return null;
            }
            long start = stream.Position;
            var mark = new byte[3];
            int read = stream.Read(mark, 0, 3);
            stream.Position = start;
            if (read >= 3 && mark[0] == 0xEF && mark[1] == 0xBB && mark[2] == 0xBF)
            {
                return Encoding.UTF8;
            }
            if (read >= 2 && mark[0] == 0xFF && mark[1] == 0xFE)
            {
                return Encoding.Unicode;
            }
            if (read >= 2 && mark[0] == 0xFE && mark[1] == 0xFF)
            {
                return Encoding.BigEndianUnicode;
            }
            return null;
        }
    }
}
