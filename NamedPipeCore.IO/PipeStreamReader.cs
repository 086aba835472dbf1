/*
 * Reads length-prefixed JSON messages from a pipe stream and turns each into a T. ReadObject reads
 * a four-byte big-endian length, then that many bytes in chunks, and decodes them as UTF-16 JSON.
 * It returns null for a closed stream, a length of zero or below, or a body that fails to
 * deserialize.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.IO.Pipes;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace NamedPipeCore.IO
{
    public sealed class PipeStreamReader<T> where T : class
    {
        const bool _awaitContext = false;

        /// <summary>
        /// MaxDepth caps nesting at 32 levels, and TypeNameHandling.None ignores type names in the
        /// payload, so T alone decides what gets created.
        /// </summary>
        private static JsonSerializerSettings _jsonSettings = new JsonSerializerSettings
        {
            MaxDepth = 32,
            TypeNameHandling = TypeNameHandling.None
        };

        public PipeStream BaseStream { get; private set; }

        public PipeStreamReader(PipeStream stream)
        {
            BaseStream = stream;
        }

        public async Task<T> ReadObject()
        {
            var lenbuf = await readLength().ConfigureAwait(false);

            if (lenbuf > 0)
            {
                return await readObject(lenbuf).ConfigureAwait(false);
            }

            return null;
        }

        private async  Task<int> readLength()
        {
            var lengthBytes = new byte[4];
            var count = await BaseStream.ReadAsync(lengthBytes, 0, 4).ConfigureAwait(false);

            // Zero bytes read means the writer closed the pipe; it is reported as length 0, so
            // ReadObject returns null. A partial header of one to three bytes throws instead.
            if (count == 0) { return 0; }
            if (count != 4)
            {
                throw new IOException($"Expected {4} bytes but read {count}");
            }

            // The header is big-endian, so bytes 00 00 01 00 give 256.
            return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(lengthBytes, 0));
        }

        private async Task<T> readObject(int len)
        {
            var chunk = new byte[Math.Min(len, 4096)];
            using (var data = new MemoryStream())
            {
                var remaining = len;
                while (remaining > 0)
                {
                    var read = await BaseStream.ReadAsync(chunk, 0, Math.Min(chunk.Length, remaining)).ConfigureAwait(false);
                    if (read == 0) { break; }
                    data.Write(chunk, 0, read);
                    remaining -= read;
                }
                try
                {
                    // GetBuffer exposes the whole backing array, which can be longer than the
                    // data, so only data.Length bytes are decoded.
                    return JsonConvert.DeserializeObject<T>(Encoding.Unicode.GetString(data.GetBuffer(), 0, (int)data.Length), _jsonSettings);
                }
                catch (Exception ex)
                {
                    NamedPipeLogger.LogInfoMessage($"NamedPipeCore failed to deserialize object {typeof(T)}: {ex.Message}");
                    return null;
                }
            }
        }
    }
}
