/*
 * Exposes the static folder-type and custom-query lookups for a named data source as virtual
 * instance methods that a subclass can override.
 */
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
  public class DataSourceCollectionWrapper
  {
    public virtual FolderTypeList GetFolderTypes(string datasourcename)
    {
      return FolderType.GetFolderTypes(datasourcename);
    }

    public virtual CustomQueryList GetCustomQueries(string dataSourceName)
    {
      return CustomQuery.GetCustomQueries(dataSourceName);
    }
  }
}
