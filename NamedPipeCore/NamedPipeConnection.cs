/*
 * Pairs a reader and a writer over one connected pipe stream and gives the connection a random
 * GUID, which the server uses as its key. PushMessage and ReadMessage check that the stream is
 * connected and open for that direction before delegating, and throw IOException otherwise. Close
 * and Dispose dispose the stream and the writer once.
 */
using NamedPipeCore.IO;
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;

namespace NamedPipeCore
{
    public sealed class NamedPipeConnection<TRead, TWrite>
        : IDisposable where TRead : class where TWrite : class
    {
        private bool _awaitContext = false;
        private PipeStreamReader<TRead> _reader;
        private PipeStreamWriter<TWrite> _writer;
        /// <summary>
        /// Owned by this connection: disposing the connection disposes the stream.
        /// </summary>
        private PipeStream _baseStream;

        public Guid GUID { get; private set; }

        public NamedPipeConnection(PipeStream serverStream)
        {
            _baseStream = serverStream;
            _reader = new PipeStreamReader<TRead>(_baseStream);
            _writer = new PipeStreamWriter<TWrite>(_baseStream);

            GUID = Guid.NewGuid();
        }

        public async Task PushMessage(TWrite message)
        {
            // Every push waits at least 2 milliseconds before the checks run.
            await Task.Delay(2).ConfigureAwait(_awaitContext);
            if (_baseStream.IsConnected && _baseStream.CanWrite)
            {
                await _writer.WriteObject(message).ConfigureAwait(_awaitContext);
                return;
            }

            throw new IOException("Pipe disconnected or unable to write");
        }

        public async Task<TRead> ReadMessage()
        {
            if (_baseStream.IsConnected && _baseStream.CanRead)
            {
                // Null here means the peer closed the pipe or the body could not be deserialized.
                return await _reader.ReadObject().ConfigureAwait(_awaitContext);
            }

            throw new IOException("Pipe disconnected or unable to read");
        }

        public void Close()
        {
            Dispose();
        }

        #region IDisposable Support

        private bool disposedValue;

        void Dispose(bool disposing)
        {
            // Later calls do nothing, so a Close after Dispose has no further effect.
            if (!disposedValue)
            {
                if (disposing)
                {
                    _baseStream.Dispose();
                    _writer.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
