/*
 * Exposes seventeen get-only properties, one per dependency, so callers reach each provider or
 * service through one object and cannot replace any of them through this interface.
 */
using Meldanix.Providers;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Notifications;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.WAM.Services;

namespace Meldanix.Workflow.WAM.Providers
{
    /// <summary>
    /// Groups every provider and service the approval code depends on, so that they can be passed
    /// as a single dependency or replaced together in tests.
    /// </summary>
    public interface IApprovalProviderFacade
    {
        IApprovalRoleProvider ApprovalRoleProvider { get; }

        IKeywordTypeProvider KeywordTypeProvider { get; }

        /// <summary>
        /// Qualified so the type comes from Meldanix.Providers, not from a same-named type in
        /// another imported namespace.
        /// </summary>
        Meldanix.Providers.IDocumentTypeProvider DocumentTypeProvider { get; }

        /// <summary>
        /// Qualified for the same reason as DocumentTypeProvider, tying the type to
        /// Meldanix.Providers.
        /// </summary>
        Meldanix.Providers.IUserGroupProvider UserGroupProvider { get; }

        ICachedUserInfoProvider CachedUserInfoProvider { get; }

        IPropertyBagProvider PropertyBagProvider { get; }

        /// <summary>
        /// Declared in the WAM.Services namespace, which also imports this one, so the two
        /// namespaces refer to each other.
        /// </summary>
        IWorkflowApprovalService WorkflowApprovalService { get; }

        IApprovalsDataAccess ApprovalsDataAccess { get; }

        IApprovalAuditLogService ApprovalAuditLogService { get; }

        IApprovalProcessProvider ApprovalProcessProvider { get; }

        IUserInfoProvider UserInfoProvider { get; }

        IWorkflowNotifierProvider WorkflowNotifierProvider { get; }

        IDataSourceProvider DataSourceProvider { get; }

        ITextFormatterProvider TextFormatterProvider { get; }

        IWorkItemMetaService WorkItemMetaService { get; }

        IDatabaseUtils DatabaseUtils { get; }

        IQueueProvider QueueProvider { get; }
    }
}
