using System;

namespace Meldanix.Workflow {
  /// <summary>
  /// Privileges a user can hold on a queue.
  /// </summary>
  [Flags]
  public enum QueuePrivileges : long {
    /// <summary>
    /// A flags enum where the bits combine. All is 255, which covers the seven bits from 1 to 64
    /// and one spare bit (128).
    /// </summary>
    None = 0,
    All = 255,
    LoadBalanceAdministration = 1,
    SeeAllDocuments = 2,
    ExecuteSystemWork = 4,
    ExecuteTimer = 8,
    AdhocRouting = 16,
    OverrideAutoFeed = 32,
    OwnershipAdmin = 64,
    /// <summary>
    /// Other spelling of LoadBalanceAdministration that callers use.
    /// </summary>
    LoadBalanceAdmin = LoadBalanceAdministration,
    // The names the configuration repository (120) reads these privileges under.
    LoadBalancingAdministration = LoadBalanceAdministration,
    SeeOtherUsersDocuments = SeeAllDocuments,
    ExecuteTimerWork = ExecuteTimer,
    AdHocRouting = AdhocRouting,
    OwnershipAdministration = OwnershipAdmin,
    Owner = 256,
    // The names the workflow core's permission checks use.
    AllPrivileges = All,
    CanExecuteSystemTasks = ExecuteSystemWork,
    CanExecuteTimers = ExecuteTimer,
    CanPerformLoadBalancingAdministration = LoadBalanceAdministration,
    CanPerformOwnershipAdministration = OwnershipAdmin,
    CanRouteQueueItems = AdhocRouting,
  }
}
