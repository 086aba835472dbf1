/*
 * Moves one server-side file, identified by a Guid, over HTTP as a forward-only Stream. The first
 * Read, Write or RemoveFromServer call fixes the direction and opens a request against handler
 * URLs derived from a base service URL. An upload must be given its total length through SetLength
 * first. Write then splits the data into POST requests of at most 4 MB, finishing each request by
 * reading its response before opening the next, and sends a final empty request carrying the
 * checksum when one was set. Downloads read one GET response stream, and Seek replaces that stream
 * with a new request that asks the server to reposition.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;

using Meldanix.Public;

namespace Meldanix.Types
{
    public class FileTransferStream : Stream
    {
        /// <summary>
        /// Starting value of _timeoutInMs, which becomes the ReadWriteTimeout of each request; the
        /// five-hour constant below is the overall Timeout of each upload POST.
        /// </summary>
        public const int DefaultTimeoutInMiliseconds = 300000; // five minutes
        public const int DefaultUploadTimeoutInMilliseconds = 18000000; // five hours
        /// <summary>
        /// Upper bound on the Content-Length of each upload POST; Write counts bytes against it in
        /// _bytesWritten and opens a new request once it is reached.
        /// </summary>
        private const int MAX_LENGTH_PER_REQUEST = 4194304; // 4MB chunks!
        private const string URL_UPLOAD_HANDLER = "OptUploadHandler.ashx";
        private const string URL_DOWNLOAD_FORMAT = "DownloadHandler.ashx?guid=";
        private const string CONTENT_TYPE = "application/octet-stream";

        private Stream _webStream;
        private HttpWebRequest _request;
        private readonly CookieContainer _cookieContainer;
        private readonly IWebProxy _webProxy;
        /// <summary>
        /// Bytes sent on the current upload request; createNewUploadRequest resets it to zero and
        /// Write compares it with MAX_LENGTH_PER_REQUEST.
        /// </summary>
        private int _bytesWritten;
        private bool _isDisposed;
        /// <summary>
        /// Set by the first call to primeStreamIfNeeded and by Seek; cleanupStream uses it to
        /// decide which closing requests to send.
        /// </summary>
        private StreamingType _streamType = StreamingType.Uninitialized;
        private int _timeoutInMs = DefaultTimeoutInMiliseconds;
        private readonly object _lockObject = new object();

        private Uri _upload;
        private Uri _download;
        private Uri _removeUri;
        private Guid _id;
        /// <summary>
        /// SetLength sets this before an upload, and each Write subtracts the bytes it was given,
        /// so during an upload it holds the bytes still to send; reaching zero triggers the
        /// checksum request.
        /// </summary>
        private long _length;
        private byte[] _checksum;
        private WebResponse _downloadResponse;
        /// <summary>
        /// Counts bytes returned by Read and ReadByte; cleanupStream checks whether it is still
        /// zero.
        /// </summary>
        private int _position;
        /// <summary>
        /// Set once by Abort under _lockObject; after that no asynchronous removal is started and a
        /// pending removal callback returns at once.
        /// </summary>
        private bool _isAborted = false;

        public Guid ID
        {
            get { return _id; }
            // _id takes the new value first, but cleanupStream still finishes or removes through
            // the old URLs; initUrls then rebuilds all three URLs from the upload URL, whose last
            // segment is replaced again, so the directory stays the same.
            set
            {
                _id = value;
                cleanupStream();
                initUrls(_upload.AbsoluteUri, value);
            }
        }

        public byte[] Checksum
        {
            get { return _checksum; }
            set { _checksum = value; }
        }

        public StreamingType StreamType
        {
            get { return _streamType; }
        }
        #region Stream Members

        public override bool CanRead
        {
            // While a request stream is open, reading is allowed only for a download; with no
            // stream open it is allowed only if no direction has been chosen yet.
            get { return isPrimed() ? _streamType == StreamingType.Downloading : _streamType == StreamingType.Uninitialized; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            // Mirrors CanRead: with a stream open only an upload can write, otherwise only an
            // uninitialized stream reports true.
            get { return isPrimed() ? _streamType == StreamingType.Uploading : _streamType == StreamingType.Uninitialized; }
        }

        public override bool CanTimeout
        {
            get { return true; }
        }

        /// <summary>
        /// Copied into each request created afterwards; a request that is already open keeps the
        /// value it was given.
        /// </summary>
        public int ReadWriteTimeout
        {
            get { return _timeoutInMs; }
            set { _timeoutInMs = value; }
        }

        public FileTransferStream(string url, Guid id)
        {
            initUrls(url, id);
        }

        /// <summary>
        /// Creates a new <see cref="FileTransferStream" />.
        /// </summary>
        /// <param name="client">Any Center Service Client.</param>
        /// <param name="appServerUrl">The URL for app server to use for file transfer.  If
        /// null, the app server URL from client will be used when appropriate.</param>
        /// <param name="id">Any string that represents a valid guid.</param>
        public FileTransferStream(IServiceClient client, string appServerUrl, string id)
        {
            // A SoapServiceClient supplies the URL, cookies and proxy, and appServerUrl is
            // ignored; any other client uses appServerUrl alone with no cookies or proxy. new Guid
            // throws FormatException on a malformed id.
            SoapServiceClient ssc = client as SoapServiceClient;
            if (ssc != null)
            {
                _cookieContainer = ssc.CookieContainer;
                _webProxy = ssc.Proxy;
                initUrls(ssc.Url, new Guid(id));
            }
            else
            {
                initUrls(appServerUrl, new Guid(id));
            }
        }

        /// <summary>
        /// The proxy is set after the chained constructor has already built the URLs.
        /// </summary>
        public FileTransferStream(SoapServiceClient ssc, string id)
            : this(ssc.Url, ssc.CookieContainer, new Guid(id))
        {
            _webProxy = ssc.Proxy;
        }

        public FileTransferStream(SoapServiceClient ssc, Guid id)
            : this(ssc.Url, ssc.CookieContainer, id)
        {
            _webProxy = ssc.Proxy;
        }
        public FileTransferStream(string url, CookieContainer container, Guid id)
            : this(url, id)
        {
            _cookieContainer = container;
        }

        public FileTransferStream(string url, CookieContainer container, string id)
            : this(url, new Guid(id))
        {
            _cookieContainer = container;
        }

        /// <summary>
        /// Hashes the whole file with SHA-256 into _checksum, which Write sends as hex once no
        /// upload bytes remain; only a missing file is caught and reported as false, and other I/O
        /// errors propagate.
        /// </summary>
        public bool ComputeChecksum(string filename)
        {
            try
            {
                using (FileStream fs = new FileStream(filename, FileMode.Open))
                {
                    using (HashAlgorithm sha256 = new SHA256Cng())
                    {
                        _checksum = sha256.ComputeHash(fs);
                        return true;
                    }
                }
            }
            catch (FileNotFoundException fnfe)
            {
                Meldanix.Diagnostics.DiagnosticsLogger.WriteErrorMessage("File not found.  Could not compute checksum. Exception: " + fnfe.Message);
                return false;
            }
        }

        /// <summary>
        /// Must receive the total upload size before the first Write, because primeStreamIfNeeded
        /// refuses to start an upload while the length is zero.
        /// </summary>
        public override void SetLength(long value)
        {
            _length = value;
        }

        public override int ReadByte()
        {
            primeStreamIfNeeded(StreamingType.Downloading);
            int value = _webStream.ReadByte();
            if (value != -1)
                _position++;
            return value;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            primeStreamIfNeeded(StreamingType.Downloading);
            // The first read opens the download request; _position advances by the bytes actually
            // returned, which may be fewer than count.
            int i = _webStream.Read(buffer, offset, count);
            _position += i;
            return i;
        }

        public override void WriteByte(byte value)
        {
            // Routed through Write so the per-request limit and the end-of-upload checksum apply
            // to single bytes as well.
            Write(new[] { value }, 0, 1);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            primeStreamIfNeeded(StreamingType.Uploading);

            // Both counters are updated before writing so the branches below can tell whether this
            // buffer crosses the per-request limit.
            _bytesWritten += count;
            _length -= count;

            if (_bytesWritten > MAX_LENGTH_PER_REQUEST)
            {
                // Example: with 4,194,000 bytes already on the request and count 1,000, the total
                // is 4,195,000 and extraByteCount is 696; 304 bytes finish the current request,
                // and the 696 go to a new one.
                int extraByteCount = _bytesWritten - MAX_LENGTH_PER_REQUEST;

                _webStream.Write(buffer, offset, count - extraByteCount);
                // _length was already reduced by the whole count, so adding the spillover gives
                // the bytes still unsent for the new request.
                createNewUploadRequest(_length + extraByteCount);

                //The write action has to occur when the request is still primed
                //Write the remaining bytes then reprime
                _webStream.Write(buffer, offset + (count - extraByteCount), extraByteCount);

                // Replaces the zero set by createNewUploadRequest, because the spillover bytes
                // already count against the new request.
                _bytesWritten = extraByteCount;
            }
            else if (_bytesWritten == MAX_LENGTH_PER_REQUEST)
            {
                _webStream.Write(buffer, offset, count);
                // An exactly full request is followed by a new one only while bytes remain, so the
                // last full chunk does not open an empty request.
                if (_length > 0)
                {
                    createNewUploadRequest(_length);
                }
            }
            else
            {
                _webStream.Write(buffer, offset, count);
            }

            //if we just wrote the full file send the checksum
            if (_length == 0)
            {
                // With a checksum set, the end of the data opens one more zero-length request
                // carrying the checksum header, which waits for a 200 OK; without one,
                // cleanupStream completes the last data request later.
                if (_checksum != null)
                {
                    createNewUploadRequest(_length, true);
                }
            }
        }
        public override void Flush()
        {
            // Before any request is open there is no web stream, so Flush does nothing.
            if (isPrimed())
            {
                _webStream.Flush();
            }
        }

        /// <summary>
        /// Close and Dispose both end in Dispose(true), which runs the cleanup only once.
        /// </summary>
        public override void Close()
        {
            Dispose(true);
        }

        public void RemoveFromServer()
        {
            // Starts an asynchronous GET to the remove URL when no stream is open; a removal never
            // sets _webStream, so each call sends another request.
            primeStreamIfNeeded(StreamingType.RemoveOnly);
        }

        /// <summary>
        /// Aborts the Request associated with the FileTransferStream 
        /// </summary>
        public void Abort()
        {
            // The lock and the flag make sure the current request is aborted at most once, even
            // when Abort is called from several threads.
            lock (_lockObject)
            {
                if (_request != null && _isAborted == false)
                {
                    _isAborted = true;
                    _request.Abort();
                }
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // Only downloads can seek; a stream that has not been used yet becomes a download
            // here.
            if (_streamType == StreamingType.Uploading || _streamType == StreamingType.RemoveOnly)
            {
                throw new NotImplementedException("Seeking on upload FileTransferStreams is not supported.");
            }
            if (_downloadResponse != null)
            {
                _downloadResponse.Close();
            }
            if (_request != null)
            {
                _request.Abort();
            }

            _streamType = StreamingType.Downloading;
            // _download already carries the guid query, so the offset and numeric SeekOrigin are
            // appended as further parameters; the server reports the resulting position in a "pos"
            // header, and a missing or non-numeric header throws.
            Uri downloadUri = new Uri(_download + "&seek=" + offset + "&org=" + (int)origin);
            _request = setupRequest(downloadUri);
            _downloadResponse = _request.GetResponse();
            _webStream = _downloadResponse.GetResponseStream();
            long position = 0;
            if (!long.TryParse(_downloadResponse.Headers["pos"], out position))
            {
                throw new Exception("Position not found.  FileTransferStream Seek Operation Failed.");
            }
            return position;
        }

        /// <summary>
        /// The asynchronous Begin and End methods all throw, so callers must use the synchronous
        /// Read and Write.
        /// </summary>
        public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        public override int EndRead(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        public override void EndWrite(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// During an upload this is the count still to send, not the total, because Write keeps
        /// decrementing it.
        /// </summary>
        public override long Length
        {
            get { return _length; }
        }

        public override long Position
        {
            get
            {
                return _position;
            }
            set { throw new InvalidOperationException("The position cannot be set on the FileTransferStream."); }
        }

        #endregion

        /// <summary>
        /// A relative URI resolves by replacing the base's last path segment, so a base ending in
        /// ".../app/Service.svc" yields ".../app/OptUploadHandler.ashx"; the remove URL adds an
        /// empty removeOnly parameter to the download query.
        /// </summary>
        private void initUrls(string url, Guid id)
        {
            _id = id;
            Uri baseUri = new Uri(url);
            _upload = new Uri(baseUri, URL_UPLOAD_HANDLER);

            _download = new Uri(baseUri, URL_DOWNLOAD_FORMAT + id);
            _removeUri = new Uri(baseUri, URL_DOWNLOAD_FORMAT + id + "&removeOnly=");
        }

        /// <summary>
        /// A disposed stream counts as not primed even if a web stream reference remains.
        /// </summary>
        private bool isPrimed()
        {
            return !_isDisposed && _webStream != null;
        }

        /// <summary>
        /// Reading and closing the previous request's response before opening the next keeps the
        /// chunks strictly ordered; an error status from the server throws here before more data is
        /// sent.
        /// </summary>
        private void createNewUploadRequest(long length, bool sendChecksum = false)
        {
            if (_request != null)
            {
                using (WebResponse response = _request.GetResponse())
                {
                    response.Close();
                }
            }
            if (_webStream != null)
            {
                _webStream.Close();
            }
            _request = WebRequest.Create(_upload) as HttpWebRequest;
            _request.Headers.Add("guid", ID.ToString());
            if (sendChecksum && _checksum != null)
            {
                // BitConverter yields pairs like "0A-1B"; removing the dashes leaves a plain
                // uppercase hex string.
                string strChecksum = BitConverter.ToString(_checksum);
                strChecksum = strChecksum.Replace("-", "");
                _request.Headers.Add("checksum", strChecksum);
            }
            // With buffering on and chunking off, each POST declares its exact size: for 10 MB
            // remaining, the first request declares 4,194,304 bytes.
            _request.AllowWriteStreamBuffering = true;
            _request.SendChunked = false;
            _request.Credentials = CredentialCache.DefaultCredentials;
            _request.ReadWriteTimeout = _timeoutInMs;
            _request.Timeout = DefaultUploadTimeoutInMilliseconds;
            _request.Method = "POST";
            _request.ContentType = CONTENT_TYPE;
            _request.ContentLength = Math.Min(MAX_LENGTH_PER_REQUEST, length);
            if (_cookieContainer != null)
            {
                _request.CookieContainer = _cookieContainer;
            }
            if (_webProxy != null)
            {
                _request.Proxy = _webProxy;
            }
            // Forwarded headers are optional here; HttpContext.Current is null outside a web
            // request, and any failure is logged while the upload continues.
            try
            {
                HttpHeaderUtility.PopulateForwardedHeaders(System.Web.HttpContext.Current?.Request, _request);
            }
            catch (Exception e)
            {
                Meldanix.Diagnostics.DiagnosticsLogger.WriteErrorMessage(e.Message);
            }

            // Later Write calls go to this stream; for the checksum request it stays empty because
            // ContentLength is zero.
            _webStream = _request.GetRequestStream();

            if (sendChecksum && _checksum != null)
            {
                HttpWebResponse response = (HttpWebResponse)_request.GetResponse();
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception("Upload failed.  Server Returned Error Code: " + response.StatusCode.ToString());
                }
            }
            // Write overwrites this zero afterwards when bytes spilled into the new request.
            _bytesWritten = 0; //reset to new
        }

        private void primeStreamIfNeeded(StreamingType type)
        {
            // The direction is fixed only while no stream is open; later calls reuse the open
            // stream whichever direction they ask for.
            if (!isPrimed())
            {
                _streamType = type;

                //handle uploading
                if (_streamType == StreamingType.Uploading)
                {
                    // Zero here means SetLength was never called or an earlier upload already sent
                    // everything.
                    if (_length == 0)
                    {
                        throw new InvalidOperationException("Invalid length specified. A valid length must be specified for writing before the stream can operate.");
                    }
                    createNewUploadRequest(_length);
                }
                else //handle downloading / removing
                {
                    Uri targetUri;
                    if (StreamingType.RemoveOnly == _streamType)
                    {
                        targetUri = _removeUri;
                    }
                    else
                    {
                        targetUri = _download;
                    }

                    _request = setupRequest(targetUri);
                    // A download blocks until the response arrives and keeps it open as the read
                    // stream; a removal is fire-and-forget and ends in EndRequestForRemoval.
                    if (_streamType != StreamingType.RemoveOnly)
                    {
                        _downloadResponse = _request.GetResponse();
                        _webStream = _downloadResponse.GetResponseStream();
                    }
                    else
                    {
                        if (!this._isAborted)
                            _request.BeginGetResponse(this.EndRequestForRemoval, _request);
                    }
                }
            }
        }

        private void EndRequestForRemoval(IAsyncResult result)
        {
            // After Abort the callback does nothing, so the aborted request's outcome is never
            // read.
            if (this._isAborted)
                return;
            // An exception from EndGetResponse here is logged on the callback thread and is not
            // rethrown.
            try
            {
                HttpWebResponse response = (result.AsyncState as HttpWebRequest).EndGetResponse(result) as HttpWebResponse;
                if (response != null)
                    response.Close();
            }
            catch (Exception e)
            {
                Meldanix.Diagnostics.DiagnosticsLogger.WriteErrorMessage(e.Message);
            }
        }
        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Close or Dispose calls send no further requests.
            if (!_isDisposed)
            {
                // Cleanup runs before the flag is set, so isPrimed still sees the stream while it
                // is being flushed and RemoveFromServer can still start a removal.
                cleanupStream();
                base.Dispose(disposing);
                _isDisposed = true;
            }
        }

        private HttpWebRequest setupRequest(Uri uri)
        {
            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
            request.ReadWriteTimeout = _timeoutInMs;
            request.Credentials = CredentialCache.DefaultCredentials;
            if (_cookieContainer != null)
            {
                request.CookieContainer = _cookieContainer;
            }
            if (_webProxy != null)
            {
                request.Proxy = _webProxy;
            }

            // Errors from copying forwarded headers are not caught here and reach the caller of
            // setupRequest.
            HttpHeaderUtility.PopulateForwardedHeaders(System.Web.HttpContext.Current, request);

            return request;
        }

        private void cleanupStream()
        {
            try
            {
                // Flushing before closing pushes any buffered upload bytes into the request.
                if (_webStream != null)
                {
                    _webStream.Flush();
                    _webStream.Close();
                    _webStream = null;
                }
                if (_downloadResponse != null)
                {
                    _downloadResponse.Close();
                }

                // For uploads, reading the response completes the last data request; an error
                // status throws and is handled in the catch below.
                if (_request != null && _streamType == StreamingType.Uploading)
                {
                    using (WebResponse response = _request.GetResponse())
                    {
                        response.Close();
                    }
                }
                else
                {
                    if (_streamType == StreamingType.Downloading
                        || _streamType == StreamingType.Uninitialized)
                    {
                        // When nothing was read, a synchronous request to the remove URL is sent
                        // and its response disposed at once; RemoveFromServer then starts the
                        // asynchronous removal in every downloading or uninitialized case.
                        if (_position == 0)
                        {
                            HttpWebRequest request =
                                WebRequest.Create(_removeUri) as
                                    HttpWebRequest;
                            request.ReadWriteTimeout = _timeoutInMs;
                            request.Credentials =
                                CredentialCache.DefaultCredentials;
                            if (_cookieContainer != null)
                            {
                                request.CookieContainer = _cookieContainer;
                            }
                            if (_webProxy != null)
                            {
                                request.Proxy = _webProxy;
                            }
                            try
                            {
                                HttpHeaderUtility.PopulateForwardedHeaders(
                                    System.Web.HttpContext.Current?.Request,
                                    request);
                            }
                            catch (Exception exception)
                            {
                                Meldanix.Diagnostics.DiagnosticsLogger.WriteErrorMessage(
                                    exception.Message);
                            }
                            using (request.GetResponse())
                            {
                            }
                        }
                        RemoveFromServer();
                    }
                }
            }
            catch (Exception e)
            {
                Meldanix.Diagnostics.DiagnosticsLogger.WriteErrorMessage(e.Message);
                // Any failure during cleanup is logged; it is swallowed except for uploads, where
                // it is rethrown so the caller learns that the upload did not complete.
                _webStream = null;
                if (_streamType == StreamingType.Uploading)
                {
                    _request = null;
                    throw;
                }
            }
        }
    }
}
