using Meldanix.Data;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface corresponding to Timer, which represents a WFTimer in the workflow object model
  /// </summary>
  public interface ITimer : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName {
    /// <summary>
    /// ID of the lifecycle that owns this timer.<br/>
    /// The value will be zero if this timer does not belong to a life cycle
    /// </summary>
    long LifeCycleID { get; }
    /// <summary>
    /// Whether this timer_ is a scheduler timer or not
    /// </summary>
    bool IsSchedulerTimer { get; }
    /// <summary>
    /// Whether this timer is a RuleQueue timer or not
    /// </summary>
    bool IsRuleQueueTimer { get; }
    /// <summary>
    /// True once the timer has been moved over to a scheduler timer. It is kept apart from
    /// IsSchedulerTimer, which says what the timer is now.
    /// </summary>
    bool HasBeenConvertedToSchedulerTimer { get; }
    /// <summary>
    /// Whether this timer is After Doc Enters Queue
    /// </summary>
    bool IsAfterDocInQueueTimer { get; }
    /// <summary>
    /// Task list associated with this timer.
    /// </summary>
    ITaskList TaskList { get; }
  }
}
