using System;

namespace Meldanix.ContentComposer
{
	/// <summary>
	/// A text reader over a stream; disposing it disposes the stream beneath.
	/// </summary>
	public interface IAbsStreamReader : IDisposable
	{
		string ReadToEnd();
	}
}
