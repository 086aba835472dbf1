using Meldanix.Data.Legacy;

namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Retrieves attribute values held in external sources and fills external data that is missing
  /// from results.
  /// </summary>
  public interface IExternalDataManager
  {
    /// <summary>
    /// Check to see if there is any external data to retrieve.
    /// </summary>
    /// <param name="session">The session to use for the retrieval</param>
    /// <returns>True if the session has external data to retrieve, false otherwise.</returns>
    bool RetrieveExternalData(ISession session);

    /// <summary>
    /// Retrieve the given attribute for the given object instance from the external
    /// data source.
    /// </summary>
    /// <param name="session">Current Session.</param>
    /// <param name="attribute">Attribute to Retrieve.</param>
    /// <param name="relatedExtUniqueKey">The unique key for the object to retrieve the data from.</param>
    /// <returns>An object instance containing the given value, DBNull if not found.</returns>
    /// <throws cref="OnBaseExternalException">When an external error is encountered.</throws>
    object GetExternalDataValue(ISession session, IAttribute attribute, long relatedExtUniqueKey);

    /// <summary>
    /// Adds the given value to the list of objectIDs with missing external data.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="wvClass"></param>
    /// <param name="id"></param>
    void AddID(ISession session, IClass wvClass, long id);

    /// <summary>
    /// Traverses the passed in code object list to find any missing external data.  Expanded union
    /// filter results may contain union terms with references to external Attributes in the OnBase object
    /// in which case the missing external data is discarded from union rows where it is not relevant.
    /// Filter results will be stored in the FilterQuery's object list, as well as a shortcut key in the
    /// session in case the FilterQuery is recreated, as happens when a filter is returned by the
    /// CoreApplicationServer component and reformulated in the client BasDataManager.
    /// </summary>
    /// <param name="resultsList">The code object list to check</param>
    /// <param name="session">The session under which the code object list was created</param>
    /// <param name="filterID">The ID of the filter that was executed</param>
    /// <param name="rdoList">The list of rdo's bieng added to the result list</param>
    /// <param name="iStart">The first result to return</param>
    /// <param name="count">The maximum number of results to return</param>
    void FillResultsWithMissingExternalData(ISession session, ICoreObjectList<IFilterViewAttribute> viewAttributes, long filterID, GenericDataObjectList rdoList, long iStart = 0, long count = long.MaxValue);
  }
}
