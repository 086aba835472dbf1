/*
 * Looks up a DateTime for the data source with the given name.
 */
using System;

namespace Meldanix.ContentComposer
{
	public interface ICoreAbsDataSourceProvider
	{
		DateTime GetDataSourceTime( string dataSourceName );
	}
}
