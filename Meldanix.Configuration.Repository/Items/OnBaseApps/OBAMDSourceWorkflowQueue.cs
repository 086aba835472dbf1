using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.OnBaseApps.Attributes;
using Meldanix.Localization;
using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Attributes;
using FenteLor;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace Meldanix.Configuration.Repository.Items.OnBaseApps
{
    /// <summary>
    /// A WorkflowQueueOBASource instance represents an item that will show a
    /// Workflow Queue in the OnBase.AnyWhere UI.
    /// </summary>
    [OBASource("8a95af23-a9c5-462a-9b28-c6774cc8f10d", "STR_OS_OBA_WORKFLOWQUEUE", "STR_OBA_WORKFLOW_QUEUE_SOURCE_DESC")]
    [OBAComponent("8a95af23-a9c5-462a-9b28-c6774cc8f10d", typeof(OBAMDSourceWorkflowQueueProperties))]
    [OBASourceComponent("8a95af23-a9c5-462a-9b28-c6774cc8f10d", (Int64)OBAMDSourceWorkflowQueueProperties.WorkflowQueueId, typeof(lcstate), "statenum")]
    public class OBAMDSourceWorkflowQueue : OBAMDSourceBaseComponent<OBAMDSourceWorkflowQueueProperties>, IOBARoutable, IOBASource
    {
        #region Constructors
        /// <summary>
        /// Constructor used by the RepositoryItemFactory - use that class to construct
        /// WorkflowQueueOBASource instances.
        /// NOTE: Do not remove this constructor. It is invoked via reflection.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAMDSourceWorkflowQueue(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
        {
        }
        #endregion

        #region Workflow Queue Properties
        /// <summary>
        /// Gets or sets the WorkflowQueueId that this OBASource represents.
        /// </summary>
        public ItemID WorkflowQueueId
        {
            get
            {
                // Reads the stored id back as an ItemID typed as a Queue item.
                return GetComponentPropertyAsItemID(OBAMDSourceWorkflowQueueProperties.WorkflowQueueId,
                    RepositoryItemType.Queue);
            }
            set
            {
                // Passes the currently stored id together with the new value, the action that
                // writes the component property, and the change event args for this property.
                SetDataObjectProperty(WorkflowQueueId.GetItemIDAsInt64PropertyValue(),
                    value, (v) => AddOrUpdateComponentProperty(OBAMDSourceWorkflowQueueProperties.WorkflowQueueId, v),
                    BindingEventArgs.WorkflowQueueId);
            }
        }
        #endregion

        #region Validation & Deployment
        /// <summary>
        /// Create a new OBAMDSourceWorkflowQueue instance using a Task-based pattern.
        /// </summary>
        /// <param name="repository">The repository the new OBAMDSourceWorkflowQueue belongs to.</param>
        /// <param name="sourceGroup">The source group that will contain the new OBAMDSourceWorkflowQueue.</param>
        /// <param name="systemName">The system name of the new OBAMDSourceWorkflowQueue.</param>
        /// <param name="displayName">The display name of the new OBAMDSourceWorkflowQueue.</param>
        /// <param name="route">The route of the new OBAMDSourceWorkflowQueue.</param>
        /// <param name="helptext">Help text to show in the client (if any).</param>
        /// <param name="workflowQueueId">The ItemID of the workflow queue this OBASource represents.</param>
        /// <param name="showAdhocTasks">Whether or not to show adhoc tasks in the workflow queue view.</param>
        /// <param name="showSystemTasks">Whether or not to show system tasks in the workflow queue view.</param>
        /// <param name="cancellation">The CancellationToken instance that will observe cancellation requests.</param>
        /// <returns>A newly configured WorkflowQueueOBASource instance.</returns>
        public static async Task<OBAMDSourceWorkflowQueue> CreateAsync(Repository repository, OBAMDSourceGroup sourceGroup,
            string systemName, string displayName, string route, string helptext,
            ItemID workflowQueueId, bool showAdhocTasks, bool showSystemTasks,
            CancellationToken cancellation)
        {
            // The type GUID must match the one in the class attributes. Each new source gets a
            // fresh component Guid and is placed under the group's root component.
            var workflowQueueOBASource = await CreateBaseComponentAsync<OBAMDSourceWorkflowQueue>(repository, sourceGroup,
                sourceGroup.RootComponentID, Guid.NewGuid(), "8a95af23-a9c5-462a-9b28-c6774cc8f10d", systemName, cancellation);

            // These properties are set only after the base component exists, because every setter
            // writes into that component's property store.
            workflowQueueOBASource.DisplayName = displayName;
            workflowQueueOBASource.Route = route;
            workflowQueueOBASource.HelpText = helptext;
            workflowQueueOBASource.WorkflowQueueId = workflowQueueId;
            workflowQueueOBASource.DisplayWorkflowAdhocTasks = showAdhocTasks;
            workflowQueueOBASource.DisplayWorkflowSystemTasks = showSystemTasks;

            return workflowQueueOBASource;
        }

        ///<inheritdoc />
        protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            // All checks add warnings rather than errors. The title, queue and route checks run
            // independently, so one pass can report several issues.
            var result = new ValidationResultImpl();

            // Filter used to find the workflow queue this source refers to
            Predicate<WFQueue> workflowQueuePredicate = o => o.ID.DatabaseID == this.WorkflowQueueId.DatabaseID;

            if (StringUtils.IsNullOrEmpty(this.DisplayName))
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_TITLE_EMPTY"), ValidationIssueSeverity.Warning, nameof(this.DisplayName)));

            // An unset id is reported as unset, and the repository lookup is skipped. This way a
            // missing queue id never also shows as a deleted queue.
            if ((this.WorkflowQueueId == null) || (this.WorkflowQueueId == ItemID.None))
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBAD_PROPERTY_UNSET"), ValidationIssueSeverity.Warning, nameof(this.WorkflowQueueId)));
            else if (Repository.GetAllItemsAsync(RepositoryItemType.Queue, workflowQueuePredicate).Result?.Count == 0)
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBAD_WF_QUEUE_DELETED"), ValidationIssueSeverity.Warning, nameof(this.WorkflowQueueId)));

            // The route checks form an else-if chain, so at most one route warning is reported:
            // empty first, then format, then duplicate.
            if (StringUtils.IsNullOrEmpty(this.Route))
            {
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_ROUTE_EMPTY"), ValidationIssueSeverity.Warning, nameof(this.Route)));
            }
            else if (!Regex.IsMatch(this.Route, @"^[a-z0-9\-_]+$"))
            {
                // A route must be one or more lowercase letters, digits, hyphens or underscores.
                // For example, "intake-queue" passes, while "Intake Queue" fails.
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_SIMPLE_ROUTE_INVALID"), ValidationIssueSeverity.Warning, nameof(this.Route)));
            }
            else if (IsRouteInUseAsync(Repository, this, GetParentComponentAsync(CancellationToken.None).Result, Route, cancellation).Result)
            {
                // The duplicate check runs only for a well-formed route and looks under this
                // source's parent component.
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_SIMPLE_ROUTE_IN_USE"), ValidationIssueSeverity.Warning, nameof(this.Route)));
            }

            // Every check above runs synchronously, so the result is wrapped in a completed task.
            return Task.FromResult<IValidationResult>(result);
        }
        #endregion

        #region Shared Members

        ///<inheritdoc />
        public static bool IsLicensedInRepository(Repository repository)
        {
            // Availability follows the repository's workflow license.
            return repository.WorkflowGlobals.IsWorkflowLicensed;
        }
        #endregion

        /// <summary>
        /// Provides non-boxing PropertyChangedEventArgs's for properties on the WorkflowQueueOBASource class.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Creates an instance of the BindingEventArgs class.
            /// </summary>
            public BindingEventArgs()
            {
            }

            /// <summary> The PropertyChangedEventArgs instances for the WorkflowQueueID property. </summary>
            public static readonly PropertyChangedEventArgs WorkflowQueueId =
                PropertyHelper.CreateEventArg<OBAMDSourceWorkflowQueue, ItemID>(o => o.WorkflowQueueId);
        }
    }
}
