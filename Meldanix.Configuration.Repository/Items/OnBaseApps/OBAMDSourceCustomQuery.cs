using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.OnBaseApps.Attributes;
using Meldanix.Core.Workflow.Common.Flags;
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
    /// A CustomQueryOBASource instance represents an item that will show a
    /// custom query view in the OnBase.AnyWhere UI.
    /// </summary>
    [OBASource("12d8b54f-6223-486a-99cb-8bef3ffaa9cc", "STR_OS_OBA_CUSTOMQUERY", "STR_OBA_CUSTOM_QUERY_SOURCE_DESC")]
    [OBAComponent("12d8b54f-6223-486a-99cb-8bef3ffaa9cc", typeof(OBAMDSourceCustomQueryProperties))]
    [OBASourceComponent("12d8b54f-6223-486a-99cb-8bef3ffaa9cc", (Int64)OBAMDSourceCustomQueryProperties.CustomQueryId, typeof(customquery), "cqnum")]
    public class OBAMDSourceCustomQuery : OBAMDSourceBaseComponent<OBAMDSourceCustomQueryProperties>, IOBARoutable, IOBASource
    {
        #region Constructors
        /// <summary>
        /// Constructor used by the RepositoryItemFactory - use that class to construct
        /// CustomQueryOBASource instances.
        /// NOTE: Do not remove this constructor. It is invoked via reflection.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAMDSourceCustomQuery(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
        {
        }
        #endregion

        #region Custom Query Properties
        /// <summary>
        /// Gets or sets the CustomQueryId that this OBASource represents.
        /// </summary>
        public ItemID CustomQueryId
        {
            // Reads the stored id back as an ItemID typed as a CustomQuery item, so callers
            // compare it against repository custom queries.
            get
            {
                return GetComponentPropertyAsItemID(OBAMDSourceCustomQueryProperties.CustomQueryId,
                    RepositoryItemType.CustomQuery);
            }
            set
            {
                // Passes the currently stored id together with the new value, the action that
                // writes the component property, and the change event args for this property.
                SetDataObjectProperty(CustomQueryId.GetItemIDAsInt64PropertyValue(),
                    value, (v) => AddOrUpdateComponentProperty(OBAMDSourceCustomQueryProperties.CustomQueryId, v),
                    BindingEventArgs.CustomQueryId);
            }
        }
        #endregion

        #region Validation & Deployment
        /// <summary>
        /// Create a new CustomQueryOBASource instance using a Task-based pattern.
        /// </summary>
        /// <param name="repository">The repository the new CustomQueryOBASource belongs to.</param>
        /// <param name="sourceGroup">The source group that will contain the new CustomQueryOBASource.</param>
        /// <param name="systemName">The system name of the new CustomQueryOBASource.</param>
        /// <param name="displayName">The display name of the new CustomQueryOBASource.</param>
        /// <param name="route">The route of the new CustomQueryOBASource.</param>
        /// <param name="helptext">Help text to show in the client (if any).</param>
        /// <param name="workflowQueueId">The ItemID of the custom query this OBASource represents.</param>
        /// <param name="showAdhocTasks">Whether or not to show adhoc tasks in the custom query view.</param>
        /// <param name="showSystemTasks">Whether or not to show system tasks in the custom query view.</param>
        /// <param name="cancellation">The CancellationToken instance that will observe cancellation requests.</param>
        /// <returns>A newly configured CustomQueryOBASource instance.</returns>
        public static async Task<OBAMDSourceCustomQuery> CreateAsync(Repository repository, OBAMDSourceGroup sourceGroup,
            string systemName, string displayName, string route, string helptext,
            ItemID workflowQueueId, bool showAdhocTasks, bool showSystemTasks,
            CancellationToken cancellation)
        {
            // The type GUID must match the one in the class attributes. Each new source gets a
            // fresh component Guid and is placed under the group's root component.
            var customQueryOBASource = await CreateBaseComponentAsync<OBAMDSourceCustomQuery>(repository, sourceGroup,
                sourceGroup.RootComponentID, Guid.NewGuid(), "12d8b54f-6223-486a-99cb-8bef3ffaa9cc", systemName, cancellation);

            // These properties are set only after the base component exists, because every setter
            // writes into that component's property store.
            customQueryOBASource.DisplayName = displayName;
            customQueryOBASource.Route = route;
            customQueryOBASource.HelpText = helptext;
            // The parameter name reads as a workflow queue, but the value is stored as the custom
            // query id.
            customQueryOBASource.CustomQueryId = workflowQueueId;
            customQueryOBASource.DisplayWorkflowAdhocTasks = showAdhocTasks;
            customQueryOBASource.DisplayWorkflowSystemTasks = showSystemTasks;

            return customQueryOBASource;
        }

        ///<inheritdoc />
        protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            // All checks add warnings rather than errors. The title and item checks run
            // independently, so one pass can report several issues.
            var result = new ValidationResultImpl();

            // Filter used to find the CustomQuery this source refers to
            Predicate<CustomQuery> customQueryPredicate = o => o.ID.DatabaseID == this.CustomQueryId.DatabaseID;

            if (StringUtils.IsNullOrEmpty(this.DisplayName))
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_TITLE_EMPTY"), ValidationIssueSeverity.Warning, nameof(this.DisplayName)));

            // The lookup matches on DatabaseID only. If the lookup yields null, "?.Count == 0" is
            // false, so no deleted warning is raised.
            if (Repository.GetAllItemsAsync(RepositoryItemType.CustomQuery, customQueryPredicate).Result?.Count == 0)
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBAD_CUSTOM_QUERY_DELETED"), ValidationIssueSeverity.Warning, nameof(this.CustomQueryId)));

            // The route checks form an else-if chain, so at most one route warning is reported:
            // empty first, then format, then duplicate.
            if (StringUtils.IsNullOrEmpty(this.Route))
            {
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_ROUTE_EMPTY"), ValidationIssueSeverity.Warning, nameof(this.Route)));
            }
            else if(!Regex.IsMatch(this.Route, @"^[a-z0-9\-_]+$"))
            {
                // A route must be one or more lowercase letters, digits, hyphens or underscores.
                // For example, "my-queue_2" passes, while "MyQueue" and "my queue" fail.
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
            // This source type is reported as licensed in every repository.
            return true;
        }

        /// <summary>
        /// Use this method to determine the validity of a query
        /// </summary>
        /// <param name="query">Query being evaluated</param>
        /// <returns>true if this query can be used with this BaseComponent type</returns>
        public static bool SupportsCustomQuery(CustomQuery query)
        {
            // A query qualifies only if at least one SupportedCustomQueryTypeFlags value is set
            // and IntelligentGeneric is not set.
            return FlagUtility.IsAnyFlagSet(query.Flags, (long[])Enum.GetValues(typeof(SupportedCustomQueryTypeFlags))) &&
                !FlagUtility.IsFlagSet(query.Flags, CustomQueryFlags.IntelligentGeneric);
        }
        #endregion

        /// <summary>
        /// Provides non-boxing PropertyChangedEventArgs's for properties on the CustomQueryOBASource class.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Creates an instance of the BindingEventArgs class.
            /// </summary>
            public BindingEventArgs()
            {
            }

            /// <summary> The PropertyChangedEventArgs instances for the CustomQueryID property. </summary>
            public static readonly PropertyChangedEventArgs CustomQueryId =
                PropertyHelper.CreateEventArg<OBAMDSourceCustomQuery, ItemID>(o => o.CustomQueryId);
        }
    }
}
