/*
 * Defines a source component that refers to a WorkView filter by item ID, stored as a numeric
 * component property. CreateAsync builds it under a source group, then sets the display name,
 * route, help text, filter ID and two task-display flags through setters, most of them inherited
 * from the base source class. Validation blocks an empty display name, and IsLicensedInRepository
 * reads the repository's WorkView licensing flag.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.OnBaseApps;
using Meldanix.Localization;
using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Attributes;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    [OBAComponent("6053b6b3-66e6-4366-80a9-c161193405b6", typeof(OBAMDSourceWorkViewFilterProperties))]
    [OBASourceComponent("6053b6b3-66e6-4366-80a9-c161193405b6", 1000L, typeof(rmfilter), "filterid")]
    public class OBAMDSourceWorkViewFilter : OBAMDSourceBaseComponent<OBAMDSourceWorkViewFilterProperties>, IOBARoutable, IOBASource
    {
        /// <inheritdoc cref="RepositoryItemBase" />
        /// <param name="repository"><inheritdoc cref="RepositoryItemBase" path="/param[@name='repository']" /></param>
        /// <param name="itemType"><inheritdoc cref="RepositoryItemBase" path="/param[@name='itemType']" /></param>
        /// <param name="itemData"><inheritdoc cref="RepositoryItemBase" path="/param[@name='itemData']" /></param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAMDSourceWorkViewFilter(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
        {
        }

        public ItemID WorkViewFilterId
        {
            // Read from the numeric property and converted to an item ID of type WorkViewFilter,
            // so a missing value reads as 0.
            get => GetComponentPropertyAsItemID(OBAMDSourceWorkViewFilterProperties.WorkViewFilterId, RepositoryItemType.WorkViewFilter);
            // The current ID is passed as its 64-bit number, and the row is written through the
            // long overload of AddOrUpdateComponentProperty.
            set =>
                SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(WorkViewFilterId), value
                    , new Action<long>(v => AddOrUpdateComponentProperty(OBAMDSourceWorkViewFilterProperties.WorkViewFilterId, v)),
                    BindingEventArgs.WorkViewFilterId);
        }

        /// <summary>
        /// The parameter named layout is the parent source group; its root component ID becomes the
        /// primary component.
        /// </summary>
        public static async Task<OBAMDSourceWorkViewFilter> CreateAsync(Repository repository, OBAMDSourceGroup layout, string systemName, string displayName, string route, string helptext, ItemID workViewFilterId,
            bool showAdhocTasks, bool showSystemTasks, CancellationToken cancellation)
        {
            OBAMDSourceWorkViewFilter source = await CreateBaseComponentAsync<OBAMDSourceWorkViewFilter>(repository, layout, layout.RootComponentID, Guid.NewGuid(), "6053b6b3-66e6-4366-80a9-c161193405b6", systemName, cancellation);
            // Each value goes through a setter after the item exists, so each one is written as a
            // component property row.
            source.DisplayName = displayName;
            source.Route = route;
            source.HelpText = helptext;
            source.WorkViewFilterId = workViewFilterId;
            source.DisplayWorkflowAdhocTasks = showAdhocTasks;
            source.DisplayWorkflowSystemTasks = showSystemTasks;
            return source;
        }

        public static bool IsLicensedInRepository(Repository repository)
        {
            // Needs only the repository, not an item instance.
            return repository.WorkViewGlobals.IsWorkViewLicensed;
        }

        protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            ValidationResultImpl validationResult = new ValidationResultImpl();

            // Only the display name is checked; an empty filter ID is not reported here.
            if (StringUtils.IsNullOrEmpty(DisplayName))
            {
                validationResult.AddIssue(new ValidationIssueImpl(
                   ValidationCategories.OBAConfigurationIssue,
                   Strings.GetString("STR_OS_OBA_TITLE_EMPTY"),
                   ValidationIssueSeverity.Blocking,
                   nameof(DisplayName)));
            }

            return Task.FromResult<IValidationResult>(validationResult);
        }

        /// <summary>
        /// Declares only WorkViewFilterId; the other change arguments come from the base
        /// BindingEventArgs that this class hides.
        /// </summary>
        public new class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            static BindingEventArgs()
            {
                WorkViewFilterId = PropertyHelper.CreateEventArg((OBAMDSourceWorkViewFilter o) => o.WorkViewFilterId);
            }

            public static readonly PropertyChangedEventArgs WorkViewFilterId;
        }
    }
}
