/*
 * Wraps a platform format writer so callers can hold and dispose it through an interface, while
 * other wrappers reach the inner writer through WrappedObject.
 */
using System;
using Meldanix.Integrations.Server;

namespace Meldanix.ContentComposer.Core.Wrappers
{
	/// <summary>
	/// Owns the writer and disposes it once. Repeat calls do nothing.
	/// </summary>
	public class CoreAbsIFormatWriter : ICoreAbsIFormatWriter
	{
		private readonly IFormatWriter _formatWriter;
		private bool _isDisposed;

		public CoreAbsIFormatWriter( IFormatWriter formatWriter )
		{
			_formatWriter = formatWriter;
		}

		public IFormatWriter WrappedObject => _formatWriter;

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		protected virtual void Dispose( bool disposing )
		{
			if( _isDisposed )
			{
				return;
			}

			if( disposing )
			{
				_formatWriter.Dispose();
			}

			// Set on both paths, so even a call with false blocks any later disposal of the
			// writer.
			_isDisposed = true;
		}
	}
}
