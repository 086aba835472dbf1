namespace Meldanix.PlatterManagement.Core.Streams
{
	using System;
    using System.IO;
    using Meldanix.PlatterManagement.Core.Logging;

	/// <summary>
	/// Provides a way to page into a subset within a stream
	/// </summary>
	internal class SubRangeReadStream : ReadStream, INamedStream
	{
		/// <summary>
		/// Window [_startOffset, _endOffset) over the parent. _curBasePosition holds the parent's
		/// absolute position, so reads can be clipped without asking the parent.
		/// </summary>
		private Stream _stream;
		private long _startOffset;
		private long _endOffset;
		private long _length;
		private long _curBasePosition;
		private bool _isDisposed;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="stream">Parent stream</param>
        /// <param name="dataOffset">Offset into the parent stream where I should start my window</param>
        /// <param name="dataLength">Length of my window</param>
        /// <param name="errorViewerWriter">Error Viewer writer</param>
		internal SubRangeReadStream(Stream stream, long dataOffset, long dataLength, IErrorViewerWriter errorViewerWriter)
		{
            // NSDEF 11/1/2005 2dbf 358467
            if (dataLength > stream.Length)
            {
                // A length larger than the parent is only logged. The window is kept as given, so
                // reads stop at the parent's end of file instead.
                FileAccessStream fileAccess = stream as FileAccessStream;

                errorViewerWriter.Write(
                    0,
                    string.Format("Invalid length detected: document {0} > file {1},  {2}", dataLength, stream.Length, fileAccess != null ? fileAccess.GetFileName() : "?"));
            }
            // NSDEF 11/1/2005 2dbf 358467
            else if (dataLength < 0)
            {
                // NSDEF 6/2005: If we are malformed, just try to go to the end of the file
                dataLength = stream.Length - dataOffset;

                FileAccessStream fileAccess = stream as FileAccessStream;

                // dataLength was already replaced above, so the message shows the recomputed
                // length, not the negative one passed in. Offset 100 in a 1000-byte file gives
                // 900.
                errorViewerWriter.Write(
                    0,
                    string.Format("Invalid length detected: document {0} < 0, file {1},  {2}", dataLength, stream.Length, fileAccess != null ? fileAccess.GetFileName() : "?"));
            }

			_stream = stream;

			// Seeking the parent now makes the first Read start at dataOffset. Moving the parent
			// elsewhere would leave _curBasePosition stale.
			_curBasePosition = _stream.Seek(dataOffset, SeekOrigin.Begin);

			_startOffset = dataOffset;
			_length = dataLength;
			_endOffset = dataOffset + dataLength;
		}


		/// <summary>
		/// The current position
		/// </summary>
		public override long Position
		{
			// Position is relative to the window: a parent at 1100 with a start of 1000 reports
			// 100.
			get { return _stream.Position - _startOffset; }
			set { Seek(value, SeekOrigin.Begin); }
		}

		/// <summary>
		/// Read from this window
		/// </summary>
		/// <param name="buffer">Where we should put it</param>
		/// <param name="offset">Offset into buffer</param>
		/// <param name="count">How much to read</param>
		/// <returns></returns>
		public override int Read(byte[] buffer, int offset, int count)
		{
			// Clip count to the bytes left. With end 1500, current 1400 and count 200, count
			// becomes 100. The cast cannot overflow because the remainder is at most count.
			if (_curBasePosition + count >= _endOffset)
			{
				count = (int) (_endOffset - _curBasePosition);
			}

			// Nothing left, at or past the window end, reads as end of stream.
			if (count <= 0)
			{
				return 0;
			}

			int bytesRead = _stream.Read(buffer, offset, count);

			if (bytesRead > 0)
			{
				// Advance only by bytes actually read so the tracked position keeps matching the
				// parent.
				_curBasePosition += bytesRead;
			}

			return bytesRead;
		}

		/// <summary>
		/// Read one byte
		/// </summary>
		/// <returns></returns>
		public override int ReadByte()
		{
			if (_curBasePosition >= _endOffset)
			{
				return -1;
			}

			int oneByte = _stream.ReadByte();
			if (oneByte != -1)
			{
				_curBasePosition++;
			}

			return oneByte;
		}

		/// <summary>
		/// Seek within this window
		/// </summary>
		/// <param name="offset"></param>
		/// <param name="origin"></param>
		/// <returns></returns>
		public override long Seek(long offset, SeekOrigin origin)
		{
			// Offsets are turned into absolute parent offsets. The return value is the
			// window-relative position.
			long newOffset = 0;

			switch (origin)
			{
				// they want to go from our starting point
				// to offset, find the difference between our
				// start and offset
				case SeekOrigin.Begin:
					if (offset < 0)
					{
						throw new ArgumentException("Invalid Seek offset (< 0)");
					}

					newOffset = _startOffset + offset;
					break;

				// they want to get offset relative to the current
				// location, find the base location in the file
				// and add offset to that

				case SeekOrigin.Current:
					// The tracked position is absolute, so the parent is then sought from Begin.
					newOffset = _curBasePosition + offset;
					// reset our new origin to Begin instead
					origin = SeekOrigin.Begin;
					break;

				// they want to say this offset from the end
				case SeekOrigin.End:
					if (offset > 0)
					{
						throw new ArgumentException("Invalid Seek offset (> 0)");
					}

					// End is measured from the window end; positive offsets are rejected above.
					newOffset = _endOffset + offset;
					// reset our new origin to Begin instead
					origin = SeekOrigin.Begin;
					break;

				default:
					throw new ArgumentException("Invalid Seek origin");
			}

			// Positions before the window clamp to its start. Positions past the end are not
			// clamped; Read then returns 0.
			if (newOffset < _startOffset)
			{
				// NSDEF 8/8/2005: (PERF)
				//  Set this to the begin (_startOffset) instead of
				//  current (by default)

				newOffset = _startOffset;
				origin = SeekOrigin.Begin;
			}

			// take our new calculated offset
			// and seek the base _stream to it
			// so that _curBasePosition is continuously valid

			_curBasePosition = _stream.Seek(newOffset, origin);
			return _curBasePosition - _startOffset;
		}

		/// <summary>
		/// Only need to dispose the underlying stream.  It will unlock us
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					// Disposing the window disposes the parent as well.
					_stream.Dispose();
				}

				_isDisposed = true;
			}

			base.Dispose(disposing);
		}

		/// <param name="buffer">Where I should put my read data</param>
		/// <param name="offset">Where I should start writing into buffer</param>
		/// <param name="count">How much I should read</param>
		/// <param name="callback">The callback I should call</param>
		/// <param name="state">The state I should pass into the callback I called</param>
		/// <returns>An async status object </returns>
		/// <remarks>This just passes the actual read through to the real stream</remarks>
		public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
		{
			// Async reads are clipped to the window; _curBasePosition is updated in EndRead.
			if (_curBasePosition + count >= _endOffset)
			{
				count = (int) Math.Max(0, _endOffset - _curBasePosition);
			}

			return _stream.BeginRead(buffer, offset, count, callback, state);
		}

		/// <summary>
		/// Close my window
		/// </summary>
		public override void Close()
		{
			_stream.Close();
		}

		/// <param name="asyncResult">My real stream get this for you if you want</param>
		/// <returns>How much I should read this time</returns>
		public override int EndRead(IAsyncResult asyncResult)
		{
			int bytesRead = _stream.EndRead(asyncResult);
			if (bytesRead > 0)
			{
				_curBasePosition += bytesRead;
			}

			return bytesRead;
		}

		/// <summary>
		/// Flush my window
		/// </summary>
		public override void Flush()
		{
			_stream.Flush();
		}

		/// <summary>
		/// Passes it through to the real stream
		/// </summary>
		public override bool CanRead
		{
			get { return _stream.CanRead; }
		}

		/// <summary>
		/// Passes it through to the real stream
		/// </summary>
		public override bool CanSeek
		{
			get { return _stream.CanSeek; }
		}

		/// <summary>
		/// Passes it through to the real stream, but he shouldn't
		/// call it from the outside
		/// </summary>
		public override bool CanTimeout
		{
			get { return _stream.CanTimeout; }
		}

		/// <summary>
		/// Window length, not the parent's length.
		/// </summary>
		public override long Length
		{
			get { return _length; }
		}

		public override int ReadTimeout
		{
			get { return _stream.ReadTimeout; }
			set { _stream.ReadTimeout = value; }
		}

		public string Name
		{
			get
			{
				// Empty name when the parent is not an INamedStream.
				string nameOfStream = string.Empty;

				INamedStream namedStream = _stream as INamedStream;
				if (namedStream != null)
				{
					nameOfStream = namedStream.Name;
				}

				return nameOfStream;
			}
		}
	}
}
