/*
 * Presents a stream held by a remote service, identified by a Guid, as a forward-only Stream,
 * sending one "Meldanix\Stream" request through an IServiceClient for each operation. Read, Write,
 * Length and Close each become a named request carrying the guid, with data passed as Base64 text.
 * Every response passes through Execute, which sends the request alone, takes the first response
 * and has it validate itself when it reports an error. An optional buffer size makes Read fetch
 * whole blocks and keep the unused tail for later calls, and makes Write split large buffers into
 * batches of that size.
 */
using System;
using System.IO;

using Meldanix.Public;

namespace Meldanix.Types
{
    public class ServiceStream : Stream
    {
        private IServiceClient _client; //Do not dispose of
        private long _position;
        private Guid _id;

        #region Stream Members

        public ServiceStream(IServiceClient client, string sessionId, Guid id, int? bufferSize)
            : this(client, sessionId, id)
        {
            _bufferSize = bufferSize;
        }

        public ServiceStream(IServiceClient client, string sessionId, Guid id)
        {
            _client = client;
            _id = id;
        }

        public ServiceStream(IServiceClient client, Guid id, int? bufferSize)
            : this(client, id)
        {
            _bufferSize = bufferSize;
        }

        public ServiceStream(IServiceClient client, Guid id)
        {
            _client = client;
            _id = id;
        }

        public ServiceStream(ServiceClient sc, Guid id, int? bufferSize)
            : this(sc, id)
        {
            _bufferSize = bufferSize;
        }

        public ServiceStream(ServiceClient sc, Guid id)
        {
            _client = sc.IServiceClient;
            _id = id;
        }

        /// <summary>
        /// The request is sent in a RequestList of one, and the response at index 0 goes through
        /// Validate before it is returned.
        /// </summary>
        private Response Execute(Request request)
        {
            Response r;
            using (RequestList rl = new RequestList())
            {
                rl.Add(request);
                r = _client.Execute(rl)[0] as Response;

                Validate(r);
            }
            return r;
        }

        /// <summary>
        /// Only a response that carries an Error runs its own Validate; responses without one are
        /// returned as they are.
        /// </summary>
        private void Validate(IResponse r)
        {
            if (r.Error != null)
                r.Validate();
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override void Close()
        {
            // Asks the service to close the remote stream identified by the guid; the client
            // itself stays open.
            Request r = new Request();
            r.ServiceProvider = "Meldanix\\Stream";
            r.Name = "Stream\\Close";
            r.AddParameter("guid", _id.ToString());
            Execute(r);
        }

        public override void Flush()
        {
        }

        private long? _length;

        public override long Length
        {
            get
            {
                // The length is asked of the service once and then cached for the life of this
                // object.
                if (!_length.HasValue)
                {
                    using (Request request = new Request())
                    {
                        request.ServiceProvider = "Meldanix\\Stream";
                        request.Name = "Stream\\Length";
                        request.AddParameter("guid", _id.ToString());
                        Response response = Execute(request);
                        _length = Convert.ToInt64(response.Parameters.Values["length"]);
                    }
                }
                return _length.Value;
            }
        }

        /// <summary>
        /// Position is only stored; reads and writes neither update nor consult it.
        /// </summary>
        public override long Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Size of the buffer that streamed output is copied through; the same size the web
        /// application's stream server utility copies with.
        /// </summary>
        public const int StreamingOutputBufferSize = 81920;

        /// <summary>
        /// Null means no buffering: reads and writes go straight to the service with the caller's
        /// sizes.
        /// </summary>
        private int? _bufferSize;
        private byte[] _buffer;
        /// <summary>
        /// Unconsumed tail of the last block fetched into _buffer; it points into _buffer itself.
        /// </summary>
        private ArraySegment<byte>? _leftOver;

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Once a buffered read has seen the service return no data, every later read returns 0
            // without sending another request.
            if (_doneReading)
                return 0;


            // The internal buffer is allocated once, and only when the caller's array length is
            // below the configured size; otherwise the read goes straight to the service.
            if (_bufferSize.HasValue
                && buffer.Length < _bufferSize.Value
                && _buffer == null)
                _buffer = new byte[_bufferSize.Value];


            if (_buffer != null)
            {
                int bytesRead = 0;
                int total = 0;
                int i;

                // Example with an 8,192-byte buffer and reads of 1,000: the first call fetches
                // 8,192 bytes, returns 1,000 and keeps 7,192; the second call is served from that
                // leftover and leaves 6,192.
                if (_leftOver != null)
                {
                    i = _leftOver.Value.Count;
                    if (i > count)
                        i = count;

                    // copy count bytes from begining of leftover to current buffer
                    Array.Copy(_leftOver.Value.Array,
                               _leftOver.Value.Offset,
                               buffer,
                               offset,
                               i);

                    // If the leftover holds more than was asked for, the call is answered from it
                    // alone and the service is not contacted.
                    if (_leftOver.Value.Count > count)
                    {
                        // we still have data left over
                        _leftOver = new ArraySegment<byte>(_buffer,
                                                           _leftOver.Value.Offset + i,
                                                           _leftOver.Value.Count - i);
                        return i;
                    }

                    offset += i;
                    total += i;
                    _leftOver = null;
                }

                // Blocks are fetched until count is reached or the service returns nothing; a
                // block that overshoots is split, and its tail becomes the new leftover.
                while ((bytesRead = internalRead(_buffer, 0, _buffer.Length)) > 0)
                {
                    if (count < total + bytesRead)
                    {
                        i = count - total;
                        Array.Copy(_buffer, 0, buffer, offset, i);
                        _leftOver = new ArraySegment<byte>(_buffer, i, bytesRead - i);
                        total += i;
                        break;
                    }

                    Array.Copy(_buffer, 0, buffer, offset, bytesRead);

                    offset += bytesRead;
                    total += bytesRead;
                }

                // Leaving the loop through break means data was still arriving, so only an empty
                // fetch marks the end.
                if (bytesRead == 0)
                {
                    _doneReading = true;
                }
                return total;
            }
            return internalRead(buffer, offset, count);
        }

        private bool _doneReading = false;

        /// <summary>
        /// The service is asked for count bytes; an empty or missing "bytes" value means end of
        /// data, otherwise the decoded bytes are copied in at offset.
        /// </summary>
        private int internalRead(byte[] buffer, int offset, int count)
        {
            Response response;
            using (Request request = new Request())
            {
                request.ServiceProvider = "Meldanix\\Stream";
                request.Name = "Stream\\Read";
                request.AddParameter("count", count.ToString());
                request.AddParameter("guid", _id.ToString());

                response = Execute(request);
            }
            String strBytes = response["bytes"] as string;

            if (String.IsNullOrEmpty(strBytes))
                return 0;

            Byte[] bytes = Convert.FromBase64String(strBytes);

            Array.Copy(bytes, 0, buffer, offset, bytes.Length);
            return bytes.Length;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The remote length cannot be changed, so the call is ignored.
        /// </summary>
        public override void SetLength(long value)
        {
        }

        /// <summary>
        /// Example with a buffer size of 100, offset 10 and count 250: toWrite is the end index
        /// 260, and three requests go out for 10–110, 110–210 and 210–260.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (_bufferSize.HasValue)
            {
                int start = offset;
                int toWrite = offset + count;

                while (start < toWrite)
                {
                    int thisBatch = 0;
                    if (toWrite - start > _bufferSize.Value)
                    {
                        thisBatch = _bufferSize.Value;
                    }
                    else
                    {
                        thisBatch = toWrite - start;
                    }

                    internalWrite(buffer, start, thisBatch);
                    start += thisBatch;
                }
            }
            else
                internalWrite(buffer, offset, count);
        }

        /// <summary>
        /// Each batch becomes one Stream\Write request, and Base64 makes its text about a third
        /// larger than the raw bytes.
        /// </summary>
        private void internalWrite(byte[] buffer, int offset, int count)
        {
            Request request = new Request();

            request.ServiceProvider = "Meldanix\\Stream";
            request.Name = "Stream\\Write";
            request.AddParameter("guid", _id.ToString());
            request.AddParameter("bytes", Convert.ToBase64String(buffer, offset, count));

            Execute(request);
        }

        #endregion
    }
}
