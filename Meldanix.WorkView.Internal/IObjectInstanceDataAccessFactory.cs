using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Creates instance data access for a class.
  /// </summary>
  internal interface IObjectInstanceDataAccessFactory
  {
    /// <summary>
    /// Uses the DataSourceName and ClassID to create a database accessor.
    /// </summary>
    /// <param name="wvClass">The class for which to retrieve the data from the database.</param>
    /// <returns>An instance of the ObjectDataAccess that accesses the appropriate data sources</returns>
    IObjectInstanceDataAccess CreateObjectDataAccess(IClass wvClass);

    /// <summary>
    /// Uses the DataSourceName and ClassID to create a database accessor.
    /// </summary>
    /// <param name="dataSourceName">Name of the data source to use.</param>
    /// <param name="classID">Id of the WorkView class to use.</param>
    /// <returns>An instance of the ObjectDataAccess that accesses the appropriate data sources</returns>
    IObjectInstanceDataAccess CreateObjectDataAccess(string dataSourceName, long classID);
  }
}
