using System;

namespace Meldanix.ContentComposer
{
	/// <summary>
	/// A readable stream the caller owns; disposing it disposes the stream beneath.
	/// </summary>
	public interface IAbsStream : IDisposable
	{
		long Length { get; }

		int Read( byte[] buffer, int offset, int count );
	}
}
