/*
 * Defines an action that stores a display name and a URL as component properties under its own
 * component type GUID. It has no OBASourceComponent attribute, so validation never looks up
 * another repository item. CreateAsync first creates the base component under the action group's
 * root component, then assigns the label and URL through their setters. Each setter passes a
 * shared event argument from the nested BindingEventArgs class to SetDataObjectProperty.
 * Validation runs synchronously and reports a missing label or a blank URL as notifications rather
 * than errors.
 */
using System;
using System.ComponentModel;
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
using Meldanix.Configuration.Repository.Items.OnBaseApps.Attributes;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items.OnBaseApps.Attributes;
using Meldanix.Configuration.Repository.Items.OnBaseApps;

using Meldanix.OnBaseApps;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common;
using Meldanix.WorkView;
using Meldanix.Configuration.Repository.Items.OnBaseApps;
using Meldanix.Common.Core.Configuration;
using FenteLor;
using System.Threading.Tasks;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using Meldanix.OnBaseApps.Attributes;
using Meldanix.OnBaseApps;
using Meldanix.Configuration.Repository.Items.OnBaseApps.Attributes;
using Meldanix.Configuration.Repository.Items.OnBaseApps;
using Meldanix.Configuration.Repository.Items.Interfaces;

using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items.OnBaseApps;
using Meldanix.Common.Core.Repository;
using Meldanix.OnBaseApps;
using Meldanix.Configuration.Repository.Items.OnBaseApps.Attributes;
using System;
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
    /// Unlike the other actions, this one has no OBASourceComponent attribute, so it does not point
    /// to a repository item.
    /// </summary>
    [OBAComponent("b4723bbd-62b9-4cc2-b1f7-2a5594ea3a10", typeof(OBAActionOpenUrlProperties))]
    [OBAActionComponent("b4723bbd-62b9-4cc2-b1f7-2a5594ea3a10", "STR_OBA_OPEN_URL_ACTION", "STR_OBA_OPEN_URL_ACTION_DESC")]
    public class OBAActionOpenUrl : OBAActionBaseComponent<OBAActionOpenUrlProperties>, IOBAAction
    {
        /// <summary>
        /// Do not call directly - use RepositoryItemFactory.CreateAsync to instantiate this item while accounting for extensions.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAActionOpenUrl(
            Repository repository,
            RepositoryItemType itemType,
            RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {
        }
		
		/// <summary>
		/// The URL has no backing field: every read goes back to the component property store under
		/// the OBAActionOpenUrlProperties.Url key, so the getter and setter always see the same
		/// stored value.
		/// </summary>
		public String Url
        {
            // The two flag arguments to GetComponentPropertyAsString change how the stored string
            // is read; their meaning is defined by the base class.
            get => GetComponentPropertyAsString(OBAActionOpenUrlProperties.Url, true, true);
            // Uses a culture-sensitive comparison to decide whether the URL changed before storing
            // it and raising the Url event.
            set => SetDataObjectProperty(Url, value, StringComparison.CurrentCulture, val => AddOrUpdateComponentProperty(OBAActionOpenUrlProperties.Url, val), BindingEventArgs.Url);
        }

        /// <summary>
        /// The GUID passed to CreateBaseComponentAsync must equal the one in the class attributes.
        /// A new Guid is made for each call, so repeated calls never share an identity. actionGroup
        /// is dereferenced for RootComponentID, so a null group throws before anything is created.
        /// </summary>
        public static async Task<OBAActionOpenUrl> CreateAsync(Repository repository, OBAActionGroup actionGroup, string displayName, string systemName, string url, CancellationToken cancellation)
        {
            OBAActionOpenUrl component = await CreateBaseComponentAsync<OBAActionOpenUrl>(repository, actionGroup, actionGroup.RootComponentID, Guid.NewGuid(), "b4723bbd-62b9-4cc2-b1f7-2a5594ea3a10", systemName, cancellation);
            // The properties are set only after the await completes, so they are written through
            // the setters on the component that was just created.
            component.DisplayName = displayName;
            // The URL is not checked here. A null or blank value is stored as given and is only
            // reported later as a notification by validation.
            component.Url = url;
            return component;
        }
        /// <summary>
        /// Only checks for null, empty or whitespace; text that is not a well-formed address still
        /// passes.
        /// </summary>
        public bool IsURLValid()
        {
            // For example, "   " gives false, while "not a url" gives true because only blankness
            // is tested.
            return (!string.IsNullOrWhiteSpace(Url));
        }

        #region Validation
        /// <summary>
        /// The two checks are independent, so an action with an empty label and a blank URL gets
        /// two issues. Nothing is awaited, and settings and cancellation are not read.
        /// </summary>
        protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings,
                                                                                              CancellationToken cancellation)
        {
            // An empty result means the action passed every check.
            var validationResults = new ValidationResultImpl();
            if (StringUtils.IsNullOrEmpty(DisplayName))
            {
                // nameof ties the issue to the DisplayName member and keeps it correct if the
                // property is renamed.
                validationResults.AddIssue(
                     new ValidationIssueImpl(
                         ValidationCategories.OBAConfigurationIssue,
                         Strings.GetString("STR_OS_OBA_LABEL_EMPTY"),
                         ValidationIssueSeverity.Notification,
                         nameof(DisplayName)));
            }
            // A blank URL gives a Notification, not an error, so the action can still be saved.
            if (!IsURLValid())
            {
                validationResults.AddIssue(
                     new ValidationIssueImpl(
                         ValidationCategories.OBAConfigurationIssue,
                         Strings.GetString("STR_OS_OBAD_URL_INVALID"),
                         ValidationIssueSeverity.Notification,
                         nameof(Url)));
            }

            // The synchronous result is wrapped in a task that has already completed, which
            // matches the async signature of the override.
            return System.Threading.Tasks.Task.FromResult<IValidationResult>(validationResults);
        }

        /// <summary>
        /// No product licence is needed for this action.
        /// </summary>
        public static bool IsLicensedInRepository(Repository repo)
        {
            // The repository argument is not read, so the result is the same for every repository.
            return true;
        }

        #endregion Validation

        /// <summary>
        /// Holds static PropertyChangedEventArgs instances. Every OBAActionOpenUrl shares one
        /// argument object per property instead of creating one on each change.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// The property name comes from the lambda o =&gt; o.Url rather than a string literal,
            /// so it follows renames.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs Url =
                PropertyHelper.CreateEventArg<OBAActionOpenUrl, string>(o => o.Url);
        }
    }
}
