/*
 * Creates an IAbsStreamReader that reads text from the given stream.
 */
using System.IO;

namespace Meldanix.ContentComposer
{
	public interface IAbsStreamReaderProvider
	{
		IAbsStreamReader Create( Stream stream );
	}
}
