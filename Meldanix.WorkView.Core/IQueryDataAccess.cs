using System;

using Meldanix.WorkView.Core.Query;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Responsible for querying a WorkView object or external into a ViewData container.
/// </summary>
internal interface IQueryDataAccess
{
    /// <summary>
    /// Queries a WorkView object into a ViewData.
    /// </summary>
    /// <param name="session">WorkView data source session</param>
    /// <param name="wvClass">Class for which retrieving the object</param>
    /// <param name="objectID">Object identifier to retrieve the ViewData for</param>
    /// <param name="queryItem">Query information necessary to retrieve a live WorkView object</param>
    /// <returns>The dataset results</returns>
    /// <exception cref="ArgumentNullException">Exception is thrown when query item is undefined</exception>
    /// <exception cref="ObjectNotFoundException">Exception is thrown when no row found that matches the specified ID</exception>
    IViewData GetViewDataForObject(ISession session, IClass wvClass, long objectID, IQueryItem queryItem);

    /// <summary>
    /// Queries an External WorkView object into a ViewData.
    /// </summary>
    /// <param name="session">WorkView data source session</param>
    /// <param name="wvClass">Class for which retrieving the object</param>
    /// <param name="objectId">Object identifier to retrieve the ViewData for</param>
    /// <param name="queryItem">Query information necessary to retrieve a live WorkView object</param>
    /// <returns>The dataset results</returns>
    /// <exception cref="ObjectNotFoundException">Exception is thrown when no row found that matches the specified ID</exception>
    IViewData GetViewDataForExternalObject(ISession session, IClass wvClass, long objectId, IQueryItem queryItem);
}
