/*
 * Defines an action component that stores one item reference, the source component, as a component
 * property keyed by OBAActionNavigateToSourceProperties.SourceComponentId. CreateAsync first
 * builds the base component under an action group's root. It then assigns the display name, help
 * text and reference through property setters, so the item exists before those setters run.
 * GetActionGroupsAsync finds child components parented to this one. Validation flags an empty
 * display name or a reference that no longer matches any repository item. Instances come from the
 * factory, because the public constructor is marked obsolete as an error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Attributes;
using FenteLor;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Services.Client;
using System.Collections;
using Meldanix.Configuration.Repository.Items.OnBaseApps.Attributes;
using Meldanix.Common.Core.Workflow;

using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.OnBaseApps;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common;
using Meldanix.Configuration.Repository.Items.OnBaseApps;
using Meldanix.Common.Core.Configuration;
using FenteLor;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using Meldanix.OnBaseApps.Attributes;
using Meldanix.OnBaseApps;
using Meldanix.Configuration.Repository.Items.OnBaseApps.Attributes;
using Meldanix.Configuration.Repository.Items.OnBaseApps;

using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items.OnBaseApps;
using Meldanix.Common.Core.Repository;
using Meldanix.OnBaseApps;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.OnBaseApps.Attributes;
using Meldanix.Configuration.Repository.Items.OnBaseApps;
using Meldanix.OnBaseApps.Attributes;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.Items.OnBaseApps.Actions
{
    /// <summary>
    /// The same type GUID string appears in all three attributes and is also passed by CreateAsync
    /// as the component type of each new item. OBASourceComponent links the SourceComponentId
    /// property key to the obacomponent type and the string "obacompnum".
    /// </summary>
    [OBAComponent("42313ca8-1db5-46ed-a057-d2b0c8802eb7", typeof(OBAActionNavigateToSourceProperties))]
    [OBAActionComponent("42313ca8-1db5-46ed-a057-d2b0c8802eb7", "STR_OBA_NAVIGATE_TO_SOURCE_ACTION", "STR_OBA_NAVIGATE_TO_SOURCE_ACTION_DESC")]
    [OBASourceComponent("42313ca8-1db5-46ed-a057-d2b0c8802eb7", (Int64)OBAActionNavigateToSourceProperties.SourceComponentId, typeof(obacomponent), "obacompnum")]
    public class OBAActionNavigateToSource : OBAActionBaseComponent<OBAActionNavigateToSourceProperties>, IOBAAction
    {
        /// <summary>
        /// Do not call directly - use RepositoryItemFactory.CreateAsync to instantiate this item while accounting for extensions.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAActionNavigateToSource(
            Repository repository,
            RepositoryItemType itemType,
            RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {
        }

        /// <summary>
        /// Not backed by a field: the value lives in the component's property set as an Int64, and
        /// both accessors go through base-class helpers.
        /// </summary>
        public ItemID SourceComponentId
        {
            // Looks up the stored component property and returns it as an ItemID of item type
            // OBASourceComponent.
            get => GetComponentPropertyAsItemID(OBAActionNavigateToSourceProperties.SourceComponentId, RepositoryItemType.OBASourceComponent);
            // Passes SetDataObjectProperty four things: the current value converted to its Int64
            // property form, the new value, a callback that writes through
            // AddOrUpdateComponentProperty, and the shared PropertyChangedEventArgs. The getter
            // runs first to produce that current value.
            set => SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(SourceComponentId), value, val => AddOrUpdateComponentProperty(OBAActionNavigateToSourceProperties.SourceComponentId, val), BindingEventArgs.SourceComponentId);
        }

        /// <summary>
        /// Builds and initialises a new action inside the given group. actionGroup must not be
        /// null, because its RootComponentID is read while the arguments of the base call are
        /// evaluated.
        /// </summary>
        public static async Task<OBAActionNavigateToSource> CreateAsync(Repository repository, OBAActionGroup actionGroup, string displayName, string systemName, string helptext, ItemID sourceComponentId, CancellationToken cancellation)
        {
            // Each call gets a fresh Guid, and the type string matches the class attributes, so
            // the factory can resolve the new item to this class.
            OBAActionNavigateToSource component = await CreateBaseComponentAsync<OBAActionNavigateToSource>(repository, actionGroup, actionGroup.RootComponentID, Guid.NewGuid(), "42313ca8-1db5-46ed-a057-d2b0c8802eb7", systemName, cancellation);
            component.DisplayName = displayName;
            component.HelpText = helptext;
            // Set after the component exists, because the setter reads the current stored value
            // before it writes the new one.
            component.SourceComponentId = sourceComponentId;
            return component;
        }
        /// <summary>
        /// Returns components that match both conditions: ParentID equals this action's ID, and
        /// ComponentType equals the string in the predicate. The search runs over
        /// ThinClientDefinition items.
        /// </summary>
        public async Task<IEnumerable<OBAActionGroup>> GetActionGroupsAsync(System.Threading.CancellationToken cancellation)
        {
            System.Predicate<OBAComponentBase> pred = o => ((o.ComponentType == "acb72e3e-7c2c-4737-a3e2-497b4b1b496d") && (o.ParentID == ID));

            // Cast is deferred, so a match that is not an OBAActionGroup raises
            // InvalidCastException only when the result is enumerated.
            return (await Repository.GetAllItemsAsync(RepositoryItemType.ThinClientDefinition, pred)).Cast<OBAActionGroup>();
        }

        #region Validation
        /// <summary>
        /// Builds its result synchronously and wraps it in a completed task. Both checks add issues
        /// of Notification severity only.
        /// </summary>
        protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings,
                                                                                              CancellationToken cancellation)
        {
            var validationResults = new ValidationResultImpl();

            // Matches on DatabaseID alone, comparing each component with the stored source
            // reference.
            System.Predicate<OBAComponentBase> sourceComponentPredicate = o => o.ID.DatabaseID == SourceComponentId.DatabaseID;
            if (StringUtils.IsNullOrEmpty(DisplayName))
            {
                validationResults.AddIssue(
                     new ValidationIssueImpl(
                         ValidationCategories.OBAConfigurationIssue,
                         Strings.GetString("STR_OS_OBA_LABEL_EMPTY"),
                         ValidationIssueSeverity.Notification,
                         nameof(DisplayName)));
            }
            // Blocks on the lookup's Result. A null result compares as not equal to zero, so only
            // a non-null empty collection adds the deleted-source issue.
            if (Repository.GetAllItemsAsync(RepositoryItemType.ThinClientDefinition, sourceComponentPredicate).Result?.Count == 0)
            {
                validationResults.AddIssue(
                     new ValidationIssueImpl(
                         ValidationCategories.OBAConfigurationIssue,
                         Strings.GetString("STR_OS_OBAD_SOURCE_DELETED"),
                         ValidationIssueSeverity.Notification,
                         nameof(SourceComponentId)));
            }

            return System.Threading.Tasks.Task.FromResult<IValidationResult>(validationResults);
        }

        /// <summary>
        /// Reports the action as licensed for every repository; the argument is not read.
        /// </summary>
        public static bool IsLicensedInRepository(Repository repo)
        {
            return true;
        }

        #endregion Validation


        /// <summary>
        /// Holds the PropertyChangedEventArgs that the SourceComponentId setter passes on, created
        /// once from a property-selector lambda.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly System.ComponentModel.PropertyChangedEventArgs SourceComponentId =
                PropertyHelper.CreateEventArg<OBAActionNavigateToSource, ItemID>(o => o.SourceComponentId);
        }
    }
}
