/*
 * Splits a readable stream into numbered in-memory parts of a fixed maximum size, in order.
 * DivideStreamIntoParts is lazy: each part is copied from the source's current position only when
 * the enumerator advances. The source is therefore read sequentially and must not be moved between
 * parts. Each StreamPart holds its MemoryStream and disposes it on Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.ObjectStorage
{
    internal class StreamDivider
    {
        const int CopyBufferSize = 64 * 1024;

        Stream _stream;
        int _partSize;

        public StreamDivider(Stream stream, int partSize)
        {
            _stream = stream;
            _partSize = partSize;
        }

        public IEnumerable<StreamPart> DivideStreamIntoParts()
        {
            Stream partStream = null;
            int partNum = 1;
            // Copying stops at the first empty part; for example, 250,000 bytes with a part size
            // of 100,000 gives parts 1 and 2 of 100,000 bytes and part 3 of 50,000 bytes.
            while ((partStream = CreateStreamFromCurrentPosition(_stream, _partSize)).Length > 0)
            {
                yield return new StreamPart(partStream, (int)partStream.Length, partNum++);
            }
        }

        MemoryStream CreateStreamFromCurrentPosition(Stream source, int length)
        {
            var newStream = new MemoryStream(length);
            var copyBuffer = new byte[CopyBufferSize];
            var endOfStreamDetected = false;
            // Read may return fewer bytes than asked, so the loop keeps reading until the part is
            // full or a read returns 0. When each read is filled, a 100,000-byte part takes reads
            // of 65,536 and 34,464 bytes.
            while (length > 0 && !endOfStreamDetected)
            {
                var readLength = Math.Min(copyBuffer.Length, length);
                var actualBytesRead = source.Read(copyBuffer, 0, readLength);
                if (actualBytesRead == 0)
                {
                    endOfStreamDetected = true;
                }
                newStream.Write(copyBuffer, 0, actualBytesRead);
                length -= actualBytesRead;
            }
            // Rewinding lets the consumer read the part from its start.
            newStream.Seek(0, System.IO.SeekOrigin.Begin);
            return newStream;
        }

        public class StreamPart : IDisposable
        {
            public StreamPart(Stream stream, int length, int partNum)
            {
                Stream = stream;
                Length = length;
                PartNum = partNum;
            }

            public Stream Stream { get; private set; }
            public int Length { get; private set; }
            public int PartNum { get; private set; }

            #region IDisposable Support
            private bool disposedValue = false;       
            
            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    if (disposing)
                    {
                        Stream.Dispose();
                    }
                    disposedValue = true;
                }
            }

            // This code added to correctly implement the disposable pattern.
            public void Dispose()
            {
                // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
                Dispose(true);
            }
            #endregion
        }
    }
}
