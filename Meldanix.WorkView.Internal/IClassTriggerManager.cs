using System;
using System.Threading;

namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Runs class triggers and validation triggers for the object it is assigned.
  /// </summary>
  public interface IClassTriggerManager
  {
    /// <summary>
    /// The object that the trigger methods act on; set it before calling them.
    /// </summary>
    IObject Object { get; set; }

    /// <summary>
    /// When specificAggregateID is 0, every aggregate for the event is processed.
    /// </summary>
    object ProcessClassTriggers(ObjectEventType eventType, long specificAggregateID = 0);

    /// <summary>
    /// Returns the validation result as a string.
    /// </summary>
    string ProcessValidationTriggers(ObjectEventType eventType);

    /// <summary>
    /// Processes triggers for changes that have only been made locally.
    /// </summary>
    void ProcessClassTriggersForLocalChanges(ObjectEventType eventType);

    /// <summary>
    /// Executes the aggregates triggers for all object instances of the aggregae's target class.
    /// </summary>
    /// <param name="eventType">The eventtype the aggregate should be processed for.</param>
    /// <param name="cancellationToken">The cancellation token to cancel the process.</param>
    /// <param name="progress">Progress to update as the function runs.</param>
    /// <param name="classID">The classID to get all objects instances for and execute the specified aggregate on.</param>
    /// <param name="aggregateID">The ID of the aggregate to execute, <c>0</c> will process all aggregates for the eventtype./></param>
    /// <returns>The result of the aggregate gets processed.</returns>
    long ExecuteAggregateOnAllObjectInstancesOfClass(ObjectEventType eventType,
                                                     CancellationToken cancellationToken,
                                                    IProgress<AggregateExecuteProgressInfo> progress,
                                                    long classID,
                                                    long aggregateID = 0);
  }

}
