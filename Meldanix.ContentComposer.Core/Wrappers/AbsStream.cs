/*
 * Wraps a Stream behind IAbsStream, forwarding Length and Read to it. The wrapper takes ownership
 * of the stream, so disposing the wrapper disposes the stream.
 */
using System;
using System.IO;

namespace Meldanix.ContentComposer.Core.Wrappers
{
	public class AbsStream: IAbsStream
	{
		private readonly Stream _stream;
		private bool _isDisposed;

		public AbsStream( Stream stream )
		{
			_stream = stream;
		}

		public long Length
		{
			get { return _stream.Length; }
		}

		public int Read( byte[] buffer, int offset, int count )
		{
			return _stream.Read( buffer, offset, count );
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		protected virtual void Dispose( bool disposing )
		{
			// A repeated Dispose call returns here without touching the stream again.
			if( _isDisposed )
			{
				return;
			}

			if( disposing )
			{
				_stream.Dispose();
				_isDisposed = true;
			}
		}
	}
}
