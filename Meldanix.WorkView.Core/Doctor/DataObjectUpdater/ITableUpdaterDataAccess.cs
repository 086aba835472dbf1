using System.Collections.Generic;
using Meldanix.Data;

namespace Meldanix.WorkView.Core.Doctor.DataObjectUpdater;

/// <summary>
/// Wraps data access so table updaters can be tested with a substitute.
/// </summary>
public interface ITableUpdaterDataAccess
{
    /// <summary>
    /// Wrapper around default data access to satisfy unit testing
    /// </summary>
    /// <param name="dataSourceName">Data source name.</param>
    /// <exception cref="Exception">Exceptions may occur while performing data access call.</exception>
    IEnumerable<T> PerformDatabaseQuery<T>(string dataSourceName) where T : DataObject, new();

    /// <summary>
    /// Wrapper around default data access to satisfy unit testing
    /// </summary>
    /// <param name="dataSourceName"></param>
    /// <param name="dataObject"></param>
    /// <exception cref="Exception">Exceptions may occur while performing data access call.</exception>
    void Update<T>(string dataSourceName, T dataObject) where T : DataObject, new();

    /// <summary>
    /// Wrapper around default data access to satisfy unit testing
    /// </summary>
    /// <param name="dataSourceName"></param>
    /// <param name="dataObject"></param>
    /// <exception cref="Exception">Exceptions may occur while performing data access call.</exception>
    void Delete<T>(string dataSourceName, T dataObject) where T : DataObject, new();
}
