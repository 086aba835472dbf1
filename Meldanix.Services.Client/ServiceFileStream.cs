using System;
using System.Diagnostics;
using System.IO;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Provides a way for streaming files from the server to the client.
    /// </summary>
    public class ServiceFileStream : Stream
    {
        #region Instance Variables

        private IServiceClient _serviceClient;
        private long _position;
        private Guid _id;
        private long? _length;
        private int? _bufferSize;

        // as of Download.10, we are sometimes reading in the entire read off the client request here.
        private byte[] _buffer;
        // this is what we leftover in the _buffer last time.
        private ArraySegment<byte>? _leftOver;
        // this indicates that the buffer is EOF
        private bool _doneReading;

        #endregion Instance Variables

        #region Constructors

        /// <summary>
        /// Initalizes a new instance of the ServiceFileStream class.
        /// </summary>
        /// <param name="connection">Used to connect to the server</param>
        /// <param name="id">Identifies the file on the server</param>
        public ServiceFileStream(IServiceClient connection, Guid id, int? bufferSize)
            : this(connection, id)
        {
            // A non-null size makes Read fetch whole blocks into an internal buffer and makes
            // Write split its data into pieces of at most this size.
            _bufferSize = bufferSize;
        }

        /// <summary>
        /// Initializes a new instance of the ServiceFileStream class.
        /// </summary>
        /// <param name="connection">Used to connect to the server</param>
        /// <param name="id">Identifies the file on the server</param>
        public ServiceFileStream(IServiceClient connection, Guid id)
        {
            _serviceClient = connection;
            _id = id;
        }

        #endregion Constructors

        #region Helper Methods

        private Response Execute(Request request)
        {
            var requestList = new RequestList();
            requestList.Add(request);
            // Sends one request per call and takes element 0, so an empty response list throws.
            Response response = _serviceClient.Execute(requestList)[0] as Response;
            Validate(response);
            return response;
        }

        /// <summary>
        /// Validates the given <see cref="IResponse"/> object.  Checks IResponse.Error.
        /// </summary>
        private void Validate(IResponse r)
        {
            if (r.Error != null)
            {
                IServiceError error = r.Error;
                Console.WriteLine("Error occured in Meldanix.Services");
                Console.WriteLine(error.Message);
                Console.WriteLine(error.Source);
                Console.WriteLine(error.Method);
                Console.WriteLine(error.StackTrace);
                // Errors are written to the console before r.Validate, which is expected to raise
                // them.
                r.Validate();
            }
        }

        #endregion Helper Methods

        #region Request creation

        static private Request CreateRequest(string method)
        {
            var r = new Request();
            r.ServiceProvider = "Meldanix\\Stream";
            r.Name = "PrivateStream\\" + method;
            return r;
        }

        #endregion Request creation

        #region Properties

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => true;

        #endregion Properties

        #region Methods

        public override void Close()
        {
            var r = CreateRequest("Close");
            r.AddParameter("guid", _id.ToString());
            Execute(r);
        }

        public override void Flush()
        { }

        public override long Length
        {
            get
            {
                // Cached after the first server call, so later changes to the file on the server
                // are not seen.
                if (_length == null)
                {
                    var r = CreateRequest("Length");
                    r.AddParameter("guid", _id.ToString());
                    Response response = Execute(r);
                    _length = Convert.ToInt64(response.Parameters.Values["length"]);
                }
                return (long)_length;
            }
        }

        public override long Position
        {
            get => _position;
            // Only local bookkeeping: setting it does not move the server-side read position, and
            // Read never updates it.
            set => _position = value;
        }

        // since we are reading with BufferedFileStreamResponseWriter.
        // we need to do any buffering here
        public override int Read(byte[] buffer, int offset, int count)
        {
            // we've already read all we are going to so just return.
            if (_doneReading && _leftOver == null)
                return 0;

            // The internal buffer is used only when the caller's buffer is smaller than
            // _bufferSize. Once allocated, it stays in use for every later Read.
            if (_bufferSize != null && buffer.Length < _bufferSize.Value && _buffer == null)
                _buffer = new byte[_bufferSize.Value]; // we are reading in the entire stream

            if (_buffer != null)
            {
                int temp = 0;
                int totalWritten = 0;

                // first drain out the last buffer call first. 
                if (_leftOver != null)
                {
                    int len = _leftOver.Value.Count;

                    if (len > count)
                        len = count;

                    // Leftover bytes are handed back before any new server read, so the data stays
                    // in order.
                    Array.Copy(_leftOver.Value.Array, _leftOver.Value.Offset, buffer, offset, len);

                    // we are still left with a leftover.
                    if (_leftOver.Value.Count > count)
                    {
                        // Example: 100 leftover bytes and a count of 40 return 40 bytes and leave
                        // 60 for the next call.
                        _leftOver = new ArraySegment<byte>(_buffer, _leftOver.Value.Offset + len, _leftOver.Value.Count - len);
                        return len;
                    }

                    // we are done draining out our leftovers
                    // we couldn't fit our whole buffer into the caller's buffer
                    offset += len;
                    totalWritten += len;
                    _leftOver = null;
                }

                while (!_doneReading)
                {
                    // Fills the whole internal buffer on each server call, so a single Read can
                    // span several round trips until count is reached.
                    if ((temp = internalRead(_buffer, 0, _buffer.Length, out _doneReading)) <= 0)
                        break;

                    // our inbuffer can't fit in their outbuffer. we have to 
                    // save off the remaining that we can't idle in and and the
                    // next go around try to service that first.
                    if (count < totalWritten + temp)
                    {
                        // Example: count 50, 20 bytes already written, and 64 bytes fetched copy
                        // 30 and keep the other 34 as leftover.
                        int len = count - totalWritten;
                        Array.Copy(_buffer, 0, buffer, offset, len);
                        _leftOver = new ArraySegment<byte>(_buffer, len, temp - len);
                        totalWritten += len;
                        break;
                    }

                    Array.Copy(_buffer, 0, buffer, offset, temp);
                    offset += temp;
                    totalWritten += temp;
                }

                // A server read that returned nothing without saying EOF is still treated as the
                // end.
                if (!_doneReading && temp == 0)
                    _doneReading = true;

                return totalWritten;
            }
            else // we are doing chunked reading just forward on the read
                return internalRead(buffer, offset, count, out _doneReading);
        }

        // reads in one chunk at a time not the entire buffer
        private int internalRead(byte[] buffer, int offset, int count, out bool isEOF)
        {
            var r = CreateRequest("Read");
            r.AddParameter("count", count.ToString());
            r.AddParameter("guid", _id.ToString());
            Response response = Execute(r);

            // An empty or missing "bytes" value counts as EOF whatever "eof" says.
            if (string.IsNullOrEmpty(response["bytes"] as string))
            {
                isEOF = true;
                return 0;
            }

            var bytes = Convert.FromBase64String(response["bytes"] as string);
            // Trusts the server to return no more than count bytes; more than that overflows the
            // caller's buffer.
            Array.Copy(bytes, 0, buffer, offset, bytes.Length);
            isEOF = Convert.ToBoolean(response["eof"] ?? "false");
            return bytes.Length;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        { }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (_bufferSize != null)
            {
                var start = offset;
                var end = offset + count;
                // Example: _bufferSize 1000 and a count of 2500 send three Write requests of 1000,
                // 1000 and 500 bytes.
                while (start < end)
                {
                    var length = 0;
                    if (end - start > _bufferSize.Value)
                        length = _bufferSize.Value;
                    else
                        length = end - start;

                    internalWrite(buffer, start, length);
                    start += length;
                }
            }
            else
                internalWrite(buffer, offset, count);
        }

        private void internalWrite(byte[] buffer, int offset, int count)
        {
            var r = CreateRequest("Write");
            r.AddParameter("guid", _id.ToString());
            r.AddParameter("bytes", Convert.ToBase64String(buffer, offset, count));
            Execute(r);
        }

        #endregion Methods
    }
}
