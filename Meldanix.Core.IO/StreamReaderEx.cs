using System;
using System.IO;
using System.Text;
using Meldanix.Core.Compression;

namespace Meldanix.Core.IO
{
    /// <summary>
    /// Reads a text stream line by line, as the text document parser pages it: each line keeps its
    /// terminator (a line feed or a form feed; 0xFFFF marks the end of the stream), and each read
    /// reports how many bytes it used, so callers can keep byte offsets into the stream. The
    /// reader reads the stream directly and holds no buffer, so a caller may seek the stream, or
    /// set <see cref="Position"/>, between reads. It does not close the stream.
    /// </summary>
    public class StreamReaderEx : IDisposable
    {
        private const char EndOfStreamChar = (char)0xffff;

        private readonly Stream _stream;
        private readonly Encoding _encoding;
        private readonly CompressionAgent _agent;
        private readonly byte[] _lineFeed;
        private readonly byte[] _formFeed;
        private readonly CurrentState _state = new CurrentState();
        private bool _reachedEnd;

        public StreamReaderEx(Stream stream, Encoding encoding)
            : this(stream, encoding, CompressionAgent.None)
        {
        }

        public StreamReaderEx(Stream stream, Encoding encoding, CompressionAgent agent)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }
            _stream = stream;
            _encoding = encoding ?? Encoding.Default;
            _agent = agent;
            _lineFeed = _encoding.GetBytes("\n");
            _formFeed = _encoding.GetBytes("\f");
        }

        /// <summary>
        /// The last line read, as characters and as the bytes it was read from.
        /// </summary>
        public class CurrentState
        {
            public char[] LineAsCharacters { get; internal set; }
            public int CharacterLineLength { get; internal set; }
            public byte[] LineAsBytes { get; internal set; }
            public int ByteLineLength { get; internal set; }
        }

        public CurrentState State
        {
            get { return _state; }
        }

        public Encoding CurrentEncoding
        {
            get { return _encoding; }
        }

        public bool EndOfStream
        {
            get { return _stream.CanSeek ? _stream.Position >= _stream.Length : _reachedEnd; }
        }

        /// <summary>
        /// The byte offset in the stream of the next line to read.
        /// </summary>
        public long Position
        {
            get { return _stream.Position; }
            set
            {
                _stream.Position = value;
                _reachedEnd = false;
            }
        }

        /// <summary>
        /// Reads the next line with its terminator. Returns null when no byte is left.
        /// </summary>
        /// <param name="decompress">True to hand the line through the stream's compression agent.</param>
        /// <param name="lineLength">The number of characters returned.</param>
        /// <param name="bytesRead">The number of bytes of the stream the line used.</param>
        /// <param name="terminatingChar">'\n', '\f', or 0xFFFF when the stream ended the line.</param>
        public char[] ReadLine(bool decompress, out int lineLength, out int bytesRead, out char terminatingChar)
        {
            lineLength = 0;
            bytesRead = 0;
            terminatingChar = EndOfStreamChar;

            int unit = _lineFeed.Length;
            MemoryStream line = new MemoryStream();
            byte[] chunk = new byte[unit];
            while (true)
            {
                int count = readUnit(chunk);
                if (count == 0)
                {
                    break;
                }
                line.Write(chunk, 0, count);
                if (count < unit)
                {
                    break;
                }
                if (sameBytes(chunk, _lineFeed))
                {
                    terminatingChar = '\n';
                    break;
                }
                if (sameBytes(chunk, _formFeed))
                {
                    terminatingChar = '\f';
                    break;
                }
            }

            bytesRead = (int)line.Length;
            if (bytesRead == 0)
            {
                return null;
            }

            byte[] bytes = line.ToArray();
            string text = _encoding.GetString(bytes);
            if (decompress)
            {
                text = CompressionAgentUtility.Decompress(_agent, text, _encoding);
            }
            char[] chars = text.ToCharArray();
            lineLength = chars.Length;

            _state.LineAsBytes = bytes;
            _state.ByteLineLength = bytesRead;
            _state.LineAsCharacters = chars;
            _state.CharacterLineLength = lineLength;
            return chars;
        }

        /// <summary>
        /// Skips the given number of lines from the current position and returns the next line
        /// without its terminator (empty for an empty line), or null when the stream ends first.
        /// </summary>
        public StringBuilder SkipToLine(long lineIndex)
        {
            int lineLength;
            int bytesRead;
            char terminatingChar;
            for (long i = 0; i < lineIndex; i++)
            {
                if (ReadLine(false, out lineLength, out bytesRead, out terminatingChar) == null)
                {
                    return null;
                }
            }

            char[] chars = ReadLine(false, out lineLength, out bytesRead, out terminatingChar);
            if (chars == null)
            {
                return null;
            }
            string text = new string(chars, 0, lineLength).TrimEnd('\n', '\r', '\f', EndOfStreamChar);
            return new StringBuilder(text);
        }

        public void Dispose()
        {
        }

        private int readUnit(byte[] chunk)
        {
            int count = 0;
            while (count < chunk.Length)
            {
                int b = _stream.ReadByte();
                if (b < 0)
                {
                    _reachedEnd = true;
                    break;
                }
                chunk[count++] = (byte)b;
            }
            return count;
        }

        private static bool sameBytes(byte[] a, byte[] b)
        {
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
