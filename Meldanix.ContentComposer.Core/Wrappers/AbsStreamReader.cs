/*
 * Wraps a StreamReader behind IAbsStreamReader. ReadToEnd forwards to the reader, and disposing
 * the wrapper disposes the reader.
 */
using System;
using System.IO;

namespace Meldanix.ContentComposer.Core.Wrappers
{
	public class AbsStreamReader : IAbsStreamReader 
	{
        private readonly StreamReader _streamReader;
        private bool _isDisposed;

        public AbsStreamReader( StreamReader streamReader )
        {
            _streamReader = streamReader;
        }

        public string ReadToEnd()
        {
            return _streamReader.ReadToEnd();
        }

        public void Dispose()
        {
            this.Dispose( true );
            GC.SuppressFinalize( this );
        }

		protected virtual void Dispose( bool disposing )
		{
			// Later calls return early, so the reader is disposed at most once.
			if( this._isDisposed )
			{
				return;
			}

			if( disposing )
			{
			    _streamReader.Dispose();
			}

		    this._isDisposed = true;
		}
	}
}
