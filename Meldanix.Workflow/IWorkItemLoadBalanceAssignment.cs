using Meldanix.Workflow.LoadBalancer;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface corresponding to <see cref="WorkItemLoadBalanceAssignment"/>, which represents the load balance assignment for a work item.
  /// </summary>
  public interface IWorkItemLoadBalanceAssignment {
    /// <summary>
    /// The internal Database ID of the current assignment for the work item.
    /// </summary>
    long AssignmentID { get; }
    /// <summary>
    /// The name of the type of load balance assignment the work item has for its queue.
    /// </summary>
    string AssignmentName { get; }
    /// <summary>
    /// The <see cref="LoadBalanceMemberType"/> for the work item's queue, based on <see cref="AssignmentID"/>.
    /// </summary>
    LoadBalanceMemberType AssignmentType { get; }
  }
}
