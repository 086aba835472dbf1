using System;

namespace Meldanix.ContentComposer
{
	/// <summary>
	/// A message format writer; disposing it disposes the writer.
	/// </summary>
	public interface ICoreAbsIFormatWriter : IDisposable
	{
	}
}
