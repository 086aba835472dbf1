/*
 * Writes each T as UTF-16 JSON preceded by a four-byte big-endian byte count, which is the framing
 * PipeStreamReader reads. A one-permit semaphore makes WriteObject exclusive, so messages from
 * concurrent callers never interleave. Dispose frees only the semaphore, not the stream.
 */
using Newtonsoft.Json;
using System;
using System.IO.Pipes;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace NamedPipeCore.IO
{
    public sealed class PipeStreamWriter<T> : IDisposable where T : class
    {
        const bool _awaitContext = false;

        public PipeStream BaseStream { get; private set; }
        private readonly SemaphoreSlim _lock = new SemaphoreSlim(1);

        public PipeStreamWriter(PipeStream stream)
        {
            BaseStream = stream;
        }

        public async Task WriteObject(T obj)
        {
            // Serializing before taking the lock keeps the lock free during that work. The length
            // counts bytes, so "{}" is sent with a length of 4.
            var data = Encoding.Unicode.GetBytes(JsonConvert.SerializeObject(obj));

            await _lock.WaitAsync();
            try
            {
                await writeLength(data.Length).ConfigureAwait(false);
                await BaseStream.WriteAsync(data, 0, data.Length).ConfigureAwait(false);

                // On Windows this blocks until the reader has taken every byte of the message.
                WaitForPipeDrain();
            }
            finally
            {
                _lock.Release();
            }
        }

        public void WaitForPipeDrain()
        {
            // Only Windows pipes can wait for the reader to drain them; elsewhere (Mono on Unix
            // throws PlatformNotSupportedException) the write is flushed to the reader instead.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                BaseStream.WaitForPipeDrain();
            }
            else
            {
                BaseStream.Flush();
            }
        }

        private async Task writeLength(int len)
        {
            // HostToNetworkOrder makes the count big-endian, so 256 goes out as 00 00 01 00.
            var lenbuf = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(len));
            await BaseStream.WriteAsync(lenbuf, 0, lenbuf.Length).ConfigureAwait(false);
            await BaseStream.FlushAsync();
            WaitForPipeDrain();
        }

        #region IDisposable Support

        private bool disposedValue;

        void Dispose(bool disposing)
        {
            // Later calls do nothing, so the semaphore is disposed only once.
            if (!disposedValue)
            {
                if (disposing)
                {
                    _lock.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
