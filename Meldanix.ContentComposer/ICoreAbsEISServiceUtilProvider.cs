/*
 * Creates a format writer over a stream for a numeric message format.
 */
using System.IO;

namespace Meldanix.ContentComposer
{
	public interface ICoreAbsEISServiceUtilProvider
	{
		ICoreAbsIFormatWriter CreateFormatWriter( long format, Stream stream );
	}
}
