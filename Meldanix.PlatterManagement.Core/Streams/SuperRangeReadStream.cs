namespace Meldanix.PlatterManagement.Core.Streams
{
    using System;
    using System.IO;

    /// <summary>
    /// Provides a way to page "into" a sub positions of a host stream via virtual offsets.
    /// </summary>
    internal class SuperRangeReadStream : ReadStream
    {
       #region Private Fields

        /// <summary>
        /// Virtual coordinates: host byte 0 sits at DataOffsetInFullFile inside a file of
        /// fullFileLength bytes. fullFilePosition is the virtual position. The host position equals
        /// fullFilePosition - DataOffsetInFullFile only while inside the data range.
        /// </summary>
        private Stream stream;
        private long fullFileLength;
        private long fullFilePosition;
        private bool isDisposed;

        #endregion Private Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="SuperRangeReadStream"/> class.
        /// </summary>
        /// <param name="dataOffsetInFullFile">The virtual offset in the host stream that will be treated as position (0, zero).</param>
        /// <param name="dataLength">The virtual length of the host stream.</param>
        /// <param name="stream">The input stream.</param>
        /// <param name="fullFileLength">Full length of the file.</param>
        /// <param name="initialOffset">The initial offset.</param>
        internal SuperRangeReadStream(long dataOffsetInFullFile, long dataLength, Stream stream, long fullFileLength, InitialOffset initialOffset)
        {
            this.stream = stream;
            this.DataLength = dataLength;
            this.DataOffsetInFullFile = dataOffsetInFullFile;
            this.fullFileLength = fullFileLength;

            // Data starts at the first data byte so reads work at once. Zero starts at virtual 0,
            // which lies before the data when the offset is positive, so Read throws until a seek
            // moves into range.
            if (initialOffset == InitialOffset.Data)
            {
                this.Position = this.DataOffsetInFullFile;
                return;
            }

            this.Position = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SuperRangeReadStream"/> class. Its behaviour mimics that of <see cref="SuperRangeReadStream(long, long, Stream, long, InitialOffset)"/> with **fullFileLength = offsetInFullFile + dataLength.**
        /// </summary>
        /// <param name="dataOffsetInFullFile">The data offset in full file.</param>
        /// <param name="dataLength">Length of the data.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="initialOffset">The initial offset.</param>
        internal SuperRangeReadStream(long dataOffsetInFullFile, long dataLength, Stream stream, InitialOffset initialOffset)
            : this(dataOffsetInFullFile, dataLength, stream, dataOffsetInFullFile + dataLength, initialOffset)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SuperRangeReadStream"/> class. Its behaviour mimics that of <see cref="SuperRangeReadStream(long, long, Stream, long, InitialOffset)"/> with **fullFileLength = offsetInFullFile + length of the host stream.** 
        /// </summary>
        /// <param name="dataOffsetInFullFile">The data offset in full file.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="initialOffset">The initial offset.</param>
        internal SuperRangeReadStream(long dataOffsetInFullFile, Stream stream, InitialOffset initialOffset)
            : this(dataOffsetInFullFile, stream.Length, stream, initialOffset)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SuperRangeReadStream"/> class. Its behaviour mimics that of <see cref="SuperRangeReadStream(long, long, Stream, long, InitialOffset)"/> with **dataLength = length of the host stream**
        /// </summary>
        /// <param name="dataOffsetInFullFile">The data offset in full file.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="fullFileLength">Length of the full file.</param>
        /// <param name="initialOffset">The initial offset.</param>
        internal SuperRangeReadStream(long dataOffsetInFullFile, Stream stream, long fullFileLength, InitialOffset initialOffset)
            : this(dataOffsetInFullFile, stream.Length, stream, fullFileLength, initialOffset)
        {
        }

        /// <summary>
        /// Gets the length of the data.
        /// </summary>
        /// <value>
        /// The length of the data.
        /// </value>
        internal long DataLength { get; private set; }

        /// <summary>
        /// Gets the data offset in full file.
        /// </summary>
        /// <value>
        /// The data offset in full file.
        /// </value>
        internal long DataOffsetInFullFile { get; private set; }

        /// <summary>
        /// Gets the end data offset in full file.
        /// </summary>
        /// <value>
        /// The end data offset in full file.
        /// </value>
        internal long EndDataOffsetInFullFile
        {
            get
            {
                // Exclusive end: offset 4096 and length 1000 give 5096.
                return this.DataOffsetInFullFile + this.DataLength;
            }
        }

        /// <summary>
        /// When overridden in a derived class, gets or sets the position within the current stream.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        /// <returns>The current position within the stream.</returns>
        public override long Position
        {
            get
            {
                // Virtual full-file position, not the host position.
                return this.fullFilePosition;
            }

            set
            {
                this.Seek(value, SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
        /// </summary>
        /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between <paramref name="offset" /> and (<paramref name="offset" /> + <paramref name="count" /> - 1) replaced by the bytes read from the current source.</param>
        /// <param name="offset">The zero-based byte offset in <paramref name="buffer" /> at which to begin storing the data read from the current stream.</param>
        /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
        /// <returns>
        /// The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.
        /// </returns>
        /// <exception cref="System.InvalidOperationException"> InvalidOperationException is thrown when we are attempting to read outside of the virtual range into the host stream.</exception>
        /// <remarks>
        /// The position will only advance if the underlying stream read succeeds.
        /// </remarks>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // make sure that the virtual reading is safe and virtual offset lies within the range of this virtual stream.
            if (this.DataOffsetInFullFile > this.fullFilePosition)
            {
                // Reading before the data range throws, whereas reading at or past its end returns
                // 0.
                throw new InvalidOperationException(string.Format("Attempt to read data from outside valid range (cur pos = {0}, range start = {1}, range end = {2})", this.fullFilePosition, this.DataOffsetInFullFile, this.EndDataOffsetInFullFile));
            }

            if (this.fullFilePosition >= this.EndDataOffsetInFullFile)
            {
                return 0;
            }

            // Read from the parent (host) stream & update my virtual position
            int bytesRead = this.stream.Read(buffer, offset, (int)Math.Min(count, this.EndDataOffsetInFullFile - this.fullFilePosition));
            
            // Position moves by what the host returned; a zero-byte host read leaves it unchanged.
            this.fullFilePosition += bytesRead;

            return bytesRead;
        }

        /// <summary>
        /// Reads a byte from the stream and advances the position within the stream by one byte.
        /// </summary>
        /// <returns>
        ///    0 to 255, or -1 if offset lies outside the range of the underlying stream or at the end of the stream
        /// </returns>
        /// <exception cref="System.InvalidOperationException"> InvalidOperationException is thrown when we are attempting to read outside of the virtual range into the host stream.</exception>
        public override int ReadByte()
        {
            // make sure that the virtual reading is safe and virtual offset lies within the virtual range..
            if (this.DataOffsetInFullFile > this.fullFilePosition)
            {
                throw new InvalidOperationException(string.Format("Attempt to read data from outside valid range (cur pos = {0}, range start = {1}, range end = {2})", this.fullFilePosition, this.DataOffsetInFullFile, this.EndDataOffsetInFullFile));
            }

            if (this.fullFilePosition >= this.EndDataOffsetInFullFile)
            {
                return -1;
            }

            // Read from the parent (host) stream & update my virtual position
            int b = this.stream.ReadByte();

            this.fullFilePosition += 1;

            return b;
        }

        /// <summary>
        /// Sets the position within the current stream.
        /// </summary>
        /// <param name="offset">A byte offset relative to the <paramref name="origin" /> parameter.</param>
        /// <param name="origin">A value of type <see cref="T:System.IO.SeekOrigin" /> indicating the reference point used to obtain the new position.</param>
        /// <returns>
        /// The new position within the current stream.
        /// </returns>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                // they want to go from our starting point
                // to offset, find the difference between our
                // start and offset
                case SeekOrigin.Begin:
                    // Begin is relative to virtual 0, not to the data start. No negative check is
                    // made here.
                    this.fullFilePosition = offset;
                    break;

                // they want to get offset relative to the current
                // location, find the base location in the file
                // and add offset to that
                case SeekOrigin.Current:
                    this.fullFilePosition += offset;
                    break;

                // they want to say this offset from the end
                case SeekOrigin.End:
                    // End is relative to fullFileLength, which may lie beyond the data end.
                    this.fullFilePosition = this.fullFileLength + offset;
                    break;

                default:
                    throw new ArgumentException("Invalid SeekOrigin");
            }

            // if the virtual position lies inside what we should consider a valid range/window then move inside host stream as well. 
            // in cases where virtual position is outside our window we do nothing on the Host stream but we keep track of virtual 
            // position for when someone decides to read
            if (this.DataOffsetInFullFile <= this.fullFilePosition && this.fullFilePosition < this.EndDataOffsetInFullFile)
            {
                // The host is moved only inside the range. With offset 4096 and position 4200 the
                // host goes to 104. Outside the range only the virtual position changes; a later
                // Read throws before the range and returns 0 after it.
                this.stream.Seek(this.fullFilePosition - this.DataOffsetInFullFile, SeekOrigin.Begin);
            }

            return this.fullFilePosition;
        }

        /// <summary>
        /// Releases the resources used by the <see cref="SuperRangeReadStream" /> and disposes the host stream.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                // The host is disposed whatever the disposing flag says.
                this.stream.Dispose();
                this.isDisposed = true;
            }

            base.Dispose(disposing);
        }

        internal enum InitialOffset
        {
            /// <summary>
            /// Picks where the virtual position starts after construction.
            /// </summary>
            Zero = 0,
            Data
        }

        #region Not implemented methods & Properties. This just passes the actual read through to the real stream

        /// <summary>
        /// Length Getter.
        /// </summary>
        public override long Length
        {
            // Length is the full virtual file length, not the data length.
            get { return this.fullFileLength; }
        }

        /// <summary>
        /// CanRead getter.
        /// </summary>
        public override bool CanRead
        {
            get { return this.stream.CanRead; }
        }

        /// <summary>
        /// CanSeek getter.
        /// </summary>
        public override bool CanSeek
        {
            get { return this.stream.CanSeek; }
        }

        /// <summary>
        /// CanTimeout Getter
        /// </summary>
        public override bool CanTimeout
        {
            get { return this.stream.CanTimeout; }
        }

        /// <summary>
        /// Reads timeout getter and setter.
        /// </summary>
        public override int ReadTimeout
        {
            get { return this.stream.ReadTimeout; }
            set { this.stream.ReadTimeout = value; }
        }

        /// <summary>
        /// Begins an asynchronous read operation.
        /// </summary>
        /// <param name="buffer">The buffer to read the data into.</param>
        /// <param name="offset">The byte offset in <paramref name="buffer" /> at which to begin writing data read from the stream.</param>
        /// <param name="count">The maximum number of bytes to read.</param>
        /// <param name="callback">An optional asynchronous callback, to be called when the read is complete.</param>
        /// <param name="state">A user-provided object that distinguishes this particular asynchronous read request from other requests.</param>
        /// <returns>
        /// An System.IAsyncResult that represents the asynchronous read, which could still be pending.
        /// </returns>
        public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            // Async reads use the same range rules as Read; EndRead updates the virtual position.
            if (this.DataOffsetInFullFile > this.fullFilePosition)
            {
                throw new InvalidOperationException(string.Format("Attempt to read data from outside valid range (cur pos = {0}, range start = {1}, range end = {2})", this.fullFilePosition, this.DataOffsetInFullFile, this.EndDataOffsetInFullFile));
            }

            return this.stream.BeginRead(buffer, offset, (int)Math.Max(0, Math.Min(count, this.EndDataOffsetInFullFile - this.fullFilePosition)), callback, state);
        }

        /// <summary>
        /// Closes the current stream and releases any resources (such as sockets and file handles) associated with the current stream.
        /// </summary>
        public override void Close()
        {
            this.stream.Close();
        }

        /// <summary>
        /// Waits for the pending asynchronous read to complete.
        /// </summary>
        /// <param name="asyncResult">The reference to the pending asynchronous request to finish.</param>
        /// <returns>
        /// The number of bytes read from the stream, between zero (0) and the number of bytes you requested. Streams return zero (0) only at the end of the stream, otherwise, they should block until at least one byte is available.
        /// </returns>
        public override int EndRead(IAsyncResult asyncResult)
        {
            int bytesRead = this.stream.EndRead(asyncResult);
            this.fullFilePosition += bytesRead;
            return bytesRead;
        }

        /// <summary>
        /// Clears buffers for this stream and causes any buffered data to be written to the underlying device.
        /// </summary>
        public override void Flush()
        {
            this.stream.Flush();
        }

        #endregion Not implemented methods & Properties. This just passes the actual read through to the real stream
    }
}
