/*
 * Returns, for a named data source, a dictionary of extension mappings keyed by string.
 */
using System.Collections.Generic;

namespace Meldanix.ContentComposer
{
	public interface ICoreAbsExtensionToFileTypeMimeTypeMapProvider
	{
		Dictionary<string, ICoreAbsExtensionToFileTypeMimeType> GetExtensionToFileTypeMimeTypeMap( string dataSourceName );
	}
}
