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
    /// A ReportingDashboardOBASource instance represents an item that will show a
    /// Report in the OnBase.AnyWhere UI.
    /// </summary>
    [OBASource("1f9e6f90-fe9b-45e1-874a-bbb3c8f56b6c", "STR_OS_OBA_REPORTINGDASHBOARDS", "STR_OBA_REPORTING_DASHBOARD_SOURCE_DESC")]
    [OBAComponent("1f9e6f90-fe9b-45e1-874a-bbb3c8f56b6c", typeof(OBAMDSourceReportingDashboardProperties))]
    [OBASourceComponent("1f9e6f90-fe9b-45e1-874a-bbb3c8f56b6c", (Int64)OBAMDSourceReportingDashboardProperties.ReportingDashboardId, typeof(dashboardinfo), "dashboardnum")]
    public class OBAMDSourceReportingDashboard : OBAMDSourceBaseComponent<OBAMDSourceReportingDashboardProperties>, IOBARoutable, IOBASource
    {
        #region Constructors
        /// <summary>
        /// Constructor used by the RepositoryItemFactory - use that class to construct
        /// ReportingDashboardOBASource instances.
        /// NOTE: Do not remove this constructor. It is invoked via reflection.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAMDSourceReportingDashboard(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
        {
        }
        #endregion

        #region ReportingDashboard Properties
        /// <summary>
        /// Gets or sets the ReportingDashboardId that this OBASource represents.
        /// </summary>
        public ItemID ReportingDashboardId
        {
            get
            {
                // Reads the stored id back as an ItemID typed as a ReportingDashboard item.
                return GetComponentPropertyAsItemID(OBAMDSourceReportingDashboardProperties.ReportingDashboardId,
                    RepositoryItemType.ReportingDashboard);
            }
            set
            {
                // Passes the currently stored id together with the new value, the action that
                // writes the component property, and the change event args for this property.
                SetDataObjectProperty(ReportingDashboardId.GetItemIDAsInt64PropertyValue(),
                    value, (v) => AddOrUpdateComponentProperty(OBAMDSourceReportingDashboardProperties.ReportingDashboardId, v),
                    BindingEventArgs.ReportingDashboardId);
            }
        }
        #endregion

        #region Validation & Deployment
        /// <summary>
        /// Create a new ReportingDashboardOBASource instance using a Task-based pattern.
        /// </summary>
        /// <param name="repository">The repository the new ReportingDashboardOBASource belongs to.</param>
        /// <param name="sourceGroup">The source group that will contain the new ReportingDashboardOBASource.</param>
        /// <param name="systemName">The system name of the new ReportingDashboardOBASource.</param>
        /// <param name="displayName">The display name of the new ReportingDashboardOBASource.</param>
        /// <param name="route">The route of the new ReportingDashboardOBASource.</param>
        /// <param name="helptext">Help text to show in the client (if any).</param>
        /// <param name="reportingDashbaordId">The ItemID of the reporting dashboard this OBASource represents.</param>
        /// <param name="cancellation">The CancellationToken instance that will observe cancellation requests.</param>
        /// <returns>A newly configured ReportingDashboardOBASource instance.</returns>
        public static async Task<OBAMDSourceReportingDashboard> CreateAsync(Repository repository, OBAMDSourceGroup sourceGroup,
            string systemName, string displayName, string route, string helptext,
            ItemID reportingDashbaordId, 
            CancellationToken cancellation)
        {
            // The type GUID must match the one in the class attributes. Each new source gets a
            // fresh component Guid and is placed under the group's root component.
            var reportingDashboardOBASource = await CreateBaseComponentAsync<OBAMDSourceReportingDashboard>(repository, sourceGroup,
                sourceGroup.RootComponentID, Guid.NewGuid(), "1f9e6f90-fe9b-45e1-874a-bbb3c8f56b6c", systemName, cancellation);

            // Unlike the other source types, no workflow task display flags are set for a
            // dashboard.
            reportingDashboardOBASource.DisplayName = displayName;
            reportingDashboardOBASource.Route = route;
            reportingDashboardOBASource.HelpText = helptext;
            reportingDashboardOBASource.ReportingDashboardId = reportingDashbaordId;

            return reportingDashboardOBASource;
        }

        ///<inheritdoc />
        protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            // All checks add warnings rather than errors. The title and dashboard checks run
            // independently, so one pass can report several issues.
            var result = new ValidationResultImpl();

            // Filter used to find the dashboard this source refers to
            Predicate<DashboardInfo> predicate = o => o.ID.DatabaseID == this.ReportingDashboardId.DatabaseID;

            if (StringUtils.IsNullOrEmpty(this.DisplayName))
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_TITLE_EMPTY"), ValidationIssueSeverity.Warning, nameof(this.DisplayName)));

            // The lookup matches dashboards on DatabaseID only. A null lookup result compares
            // unequal to 0 and raises no warning.
            if (Repository.GetAllItemsAsync(RepositoryItemType.ReportingDashboard, predicate).Result?.Count == 0)
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBAD_REPORTING_DASHBOARD_DELETED"), ValidationIssueSeverity.Warning, nameof(this.ReportingDashboardId)));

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
                // For example, "sales_2024" passes, while "Sales" fails.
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
            // Both product flags are combined into one mask and passed in a single licensing
            // check.
            return repository.IsProductLicensed(ProductType.So4WebClient | ProductType.So4Citizens);
        }
        #endregion

        /// <summary>
        /// Provides non-boxing PropertyChangedEventArgs's for properties on the ReportingDashboardOBASource class.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Creates an instance of the BindingEventArgs class.
            /// </summary>
            public BindingEventArgs()
            {
            }

            /// <summary> The PropertyChangedEventArgs instances for the ReportingDashboardID property. </summary>
            public static readonly PropertyChangedEventArgs ReportingDashboardId =
                PropertyHelper.CreateEventArg<OBAMDSourceReportingDashboard, ItemID>(o => o.ReportingDashboardId);
        }
    }
}
