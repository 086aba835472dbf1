using System.Collections.Generic;

namespace Meldanix.Workflow {
  /// <summary>
  /// An API task: what a call through the workflow API creates (its work item type, document
  /// type, WorkView class) and the task lists it runs when the item is found or not found.
  /// </summary>
  public interface IApiTask : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized {
    WorkItemType WorkItemType { get; }
    long PortfolioRelationID { get; }
    long DocumentTypeID { get; }
    long ApplicationID { get; }
    long ClassID { get; }
    bool IsCreatedAsInactiveObject { get; }
    PropertyBagType PropertyBagType { get; }
    bool IsDisabled { get; }
    bool LogExecution { get; }
    ITaskList OnFoundTaskList { get; }
    ITaskList OnNotFoundTaskList { get; }

    /// <summary>
    /// The task's mappings whose type is one of mappingTypes.
    /// </summary>
    IEnumerable<IApiTaskMapping> GetMappings(params ApiTaskMappingType[] mappingTypes);

    /// <summary>
    /// Writes the execution to the transaction log.
    /// </summary>
    void LogApiTaskExecution(ISession session);
  }
}
