/*
 * Services reached through a data source name: that data source's current time and its
 * ICoreAbsServerCache.
 */
using System;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    public interface ICoreAbsDataSource
    {
        #region Methods
        DateTime GetDataSourceTime(string dataSourceName);
        ICoreAbsServerCache GetCache(string datasource);
        #endregion Methods
    }
}
