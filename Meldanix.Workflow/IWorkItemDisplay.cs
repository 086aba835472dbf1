namespace Meldanix.Workflow {
  /// <summary>
  /// This is the interface for the <see cref="WorkItemDisplay"/> class.<br/>
  /// A WorkItemDisplay contains a list of <see cref="WorkItemDisplayItem"/> s.
  /// </summary>
  /// <remarks>
  /// Even when it is changed, the client should refetch the query results.
  /// </remarks>
  public interface IWorkItemDisplay {
    /// <summary>
    /// The WorkItemDisplayItems in this display.
    /// </summary>
    ICoreObjectList<CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem> DisplayItems {
      // Read only. Change the columns through the display and refetch the query results
      // afterwards.
      get;
    }

    /// <summary>
    /// Save the info of the display columns in the grid:<br/>
    /// display order, width and group sequence number.
    /// </summary>
    /// <param name="session">A session object to interact with the WFWorkItemDisplayItemProperties object</param>
    /// <param name="seqNumber">The displayed column position</param>
    /// <param name="width">The display width</param>
    /// <param name="groupSequenceNumber">The display group sequence</param>
    /// <remarks>
    /// May remove this API in the future if we determine the client always fetches
    /// info including the data we need for client configuration in <see cref="IWorkItemQuery.SupportsGenerateQueryMethod "/>.
    /// </remarks>
    void SaveDisplayColumns(ISession session, long seqNumber, long width, long groupSequenceNumber);

    /// <summary>
    /// Sorts the results of a query list, used when a user clicks on a column header in the Queue data grid.
    /// </summary>
    /// <param name="item">The column to sort by</param>
    /// <param name="order">The order for sort</param>
    /// <remarks>
    /// May remove this API in the future if we determine the client always fetches
    /// info including the data we need for client configuration in <see cref="IWorkItemQuery.SupportsGenerateQueryMethod "/>.
    /// </remarks>
    void SortResults(CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem item, DisplayItemOrder order);
  }
}
