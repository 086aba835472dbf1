/*
 * Looks up a data source by name for its server cache, wrapped so callers use abstract cache keys,
 * or for its current time.
 */
using System;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	internal class CoreAbsDataSource : ICoreAbsDataSource
	{
		public ICoreAbsServerCache GetCache(string datasource)
		{
			return new CoreAbsServerCache(DataSource.GetCache(datasource));
		}

		public DateTime GetDataSourceTime(string dataSourceName)
		{
			return DataSource.GetDataSourceTime(dataSourceName);
		}
	}
}
