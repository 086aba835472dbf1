/*
 * Declares the workflow licensing and permission checks: whether a data source is licensed for
 * workflow, the business rules engine or approvals, and whether a session may reach or configure
 * life cycles, queues, tasks and approval processes. Most checks come as a pair, a bool-returning
 * Is, Can or Does method and a void Verify method with the same parameters. The void form hands
 * its caller no value, so code that must branch on the answer uses the bool form. Licensing checks
 * take a data source name as a string, while user-level checks take an ISession.
 */
using System.Collections.Generic;
using Meldanix.Workflow.LoadBalancer;

namespace Meldanix.Workflow.Services
{
  public interface IPermissionService
  {
    bool IsDatabaseLicensedForWorkflow(string dataSourceName);

    void VerifyDatabaseIsLicensedForWorkflow(string dataSourceName);

    bool IsSessionLicensedForWorkflow(ISession session);

    void VerifySessionIsLicensedForWorkflow(ISession session);

    bool IsDatabaseLicensedForBusinessRulesEngine(string dataSourceName);

    void VerifyIsDatabaseLicensedForBusinessRulesEngine(string dataSourceName);

    /// <summary>
    /// Client access checks here take only the session; the life cycle, queue and task checks below
    /// narrow the same question to one object given by its long ID.
    /// </summary>
    bool CanAccessWorkflowInClient(ISession session);

    void VerifyCanAccessWorkflowInClient(ISession session);

    bool CanUseAllLifeCyclesInClient(ISession session);

    bool CanUseLifeCycleInClient(ISession session, long lifeCycleId);

    /// <summary>
    /// Overloaded with and without PermissionOptions, and VerifyCanUseLifeCycleInClient mirrors
    /// both shapes, so a caller can pick the options form in either style.
    /// </summary>
    bool CanUseLifeCycleInClient(ISession session, long lifeCycleId, PermissionOptions options);

    void VerifyCanUseLifeCycleInClient(ISession session, long lifeCycleId);

    void VerifyCanUseLifeCycleInClient(
      ISession session,
      long lifeCycleId,
      PermissionOptions options);

    bool CanAccessQueueInClient(ISession session, long queueID);

    void VerifyCanAccessQueueInClient(ISession session, long queueID);

    bool CanExecuteAdhocTask(ISession session, long queueId, long adhocTaskId);

    void VerifyCanExecuteAdhocTask(ISession session, long queueId, long adhocTaskId);

    bool CanExecuteSystemTask(ISession session, long systemTaskId);

    void VerifyCanExecuteSystemTask(ISession session, long systemTaskId);

    bool CanConfigureWorkflow(ISession session);

    void VerifyCanConfigureWorkflow(ISession session);

    bool CanConfigureAllLifeCycles(ISession session);

    bool CanConfigureLifeCycle(ISession session, long lifeCycleId);

    void VerifyCanConfigureLifeCycle(ISession session, long lifeCycleId);

    /// <summary>
    /// type2IdList groups the IDs to check by their IDType, so items of several kinds, each with
    /// its own list of IDs, are checked in one call.
    /// </summary>
    bool CanConfigureItems(ISession session, Dictionary<IDType, List<long>> type2IdList);

    void VerifyCanConfigureItems(ISession session, Dictionary<IDType, List<long>> type2IdList);

    /// <summary>
    /// Has no bool counterpart; the queue's ID is all that is passed, and the life cycle that owns
    /// that queue is found from it.
    /// </summary>
    void VerifyCanConfigureQueueParentLifeCycle(ISession session, long queueID);

    /// <summary>
    /// Needs no session, since it is asked per item type rather than per user; the IEnumerable
    /// overload asks the same question for several types in one call.
    /// </summary>
    bool RequiresWorkflowPermissionsCheck(IDType itemType);

    bool RequiresWorkflowPermissionsCheck(IEnumerable<IDType> itemTypeList);

    bool DoesUserHaveAnyQueuePrivilegesOf(
      ISession session,
      long queueId,
      QueuePrivileges queuePrivileges);

    void VerifyUserHasAnyQueuePrivilegesOf(
      ISession session,
      long queueId,
      QueuePrivileges queuePrivileges);

    bool CanUserExecuteTimer(ISession session, long queueId);

    void VerifyCanUserExecuteTimer(ISession session, long queueId);

    bool CanUserExecuteSystemWork(ISession session, long queueId);

    void VerifyCanUserExecuteSystemWork(ISession session, long queueId);

    bool CanPerformLoadBalancingAdministration(ISession session, long queueId);

    void VerifyCanPerformLoadBalancingAdministration(ISession session, long queueId);

    bool CanPerformOwnershipAdministration(ISession session, long queueId);

    void VerifyCanPerformOwnershipAdministration(ISession session, long queueId);

    bool CanRouteWorkItem(ISession session, long queueId);

    void VerifyCanRouteWorkItem(ISession session, long queueId);

    bool IsDatabaseLicensedForApprovalManagement(string dataSourceName);

    void VerifyDatabaseIsLicensedForApprovalManagement(string dataSourceName);

    /// <summary>
    /// Unlike the other database licensing checks, this one and its Verify form take an ISession
    /// rather than a data source name.
    /// </summary>
    bool IsDatabaseLicensedForWorkflowApprovals(ISession session);

    void VerifyIsDatabaseLicensedForWorkflowApprovals(ISession session);

    bool IsSessionLicensedForWorkflowApprovals(ISession session);

    void VerifyIsSessionLicensedForWorkflowApprovals(ISession session);

    bool CanConfigureApprovalProcessInClient(ISession session, long processId);

    void VerifyCanConfigureApprovalProcessInClient(ISession session, long processId);

    bool CanSetDelegationInfoForApprovalProcess(ISession session, long processId);

    void VerifyCanSetDelegationInfoForApprovalProcess(ISession session, long processId);
  }
}
