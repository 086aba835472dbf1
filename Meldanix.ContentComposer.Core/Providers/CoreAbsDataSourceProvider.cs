/*
 * Returns the named data source's time by passing the name straight to the core DataSource lookup.
 */
using System;

namespace Meldanix.ContentComposer.Core.Providers{
    public class CoreAbsDataSourceProvider : ICoreAbsDataSourceProvider{
        public DateTime GetDataSourceTime(string dataSourceName) {
            return Meldanix.Core.DataSource.GetDataSourceTime(dataSourceName);
        }
    }
}
