/*
 * Defines a source group component whose display name and help text are stored as component
 * property rows, and which allows up to ten IOBASource children. CreateAsync builds it under a
 * source-group group, creating that parent under the layout first when none is passed, then sets
 * both texts through their setters. Its sources are found by scanning all component items for a
 * known source type GUID with this group as parent. Validation blocks an empty display name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.OnBaseApps;
using Meldanix.Localization;
using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Enumerations;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// This GUID is the same string that CreateAsync passes as the component type and that
    /// OBAMDSourceGroupGroup filters children by.
    /// </summary>
    [OBAComponent("b6967e4d-e0b8-4bc1-9d9a-a170e64206ed", typeof(OBAMDSourceGroupProperties))]
    public class OBAMDSourceGroup : OBAComponentBase<OBAMDSourceGroupProperties>
    {
        /// <inheritdoc cref="RepositoryItemBase" />
        /// <param name="repository"><inheritdoc cref="RepositoryItemBase" path="/param[@name='repository']" /></param>
        /// <param name="itemType"><inheritdoc cref="RepositoryItemBase" path="/param[@name='itemType']" /></param>
        /// <param name="itemData"><inheritdoc cref="RepositoryItemBase" path="/param[@name='itemData']" /></param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAMDSourceGroup(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
        {
        }

        public string DisplayName
        {
            get => GetComponentPropertyAsString(OBAMDSourceGroupProperties.DisplayName);
            // Passes the current value, the new value and a current-culture comparison to
            // SetDataObjectProperty, together with a callback that writes the property row.
            set =>
                SetDataObjectProperty(DisplayName, value, StringComparison.CurrentCulture
                    , new Action<string>(v => AddOrUpdateComponentProperty(OBAMDSourceGroupProperties.DisplayName, v)),
                    BindingEventArgs.DisplayName);
        }

        public string HelpText
        {
            // Missing help text reads as an empty string.
            get => GetComponentPropertyAsString(OBAMDSourceGroupProperties.HelpText);
            set =>
                SetDataObjectProperty(HelpText, value, StringComparison.CurrentCulture
                    , new Action<string>(v => AddOrUpdateComponentProperty(OBAMDSourceGroupProperties.HelpText, v)),
                    BindingEventArgs.HelpText);
        }

        /// <summary>
        /// Children must implement IOBASource, with at most 10. A new list is built on each read.
        /// </summary>
        public override IEnumerable<(Type type, int max)> AllowedChildTypes
        {
            get
            {
                return new List<(Type, int)>()
                {
                    (typeof(IOBASource), 10),
                };
            }
        }

        public static async Task<OBAMDSourceGroup> CreateAsync(Repository repository, OBAMDSourceGroupGroup sourceGroupGroup, string systemName, string displayName, string helptext,
            OBAMasterDetailWithSourcesLayout layout, CancellationToken cancellation)
        {
            // A null parent causes a new group group to be created under the layout, named by the
            // localized all-source-groups string, so the layout is required in that case.
            if (sourceGroupGroup == null)
            {
                sourceGroupGroup = await OBAMDSourceGroupGroup.CreateAsync(repository, layout, Strings.GetString("STR_OBA_ALL_SOURCE_GROUPS"), cancellation);
            }
            // The parent group's root component ID becomes this group's primary component.
            OBAMDSourceGroup group = await OBAComponentBase<OBAMDSourceGroupProperties>.CreateBaseComponentAsync<OBAMDSourceGroup>(repository, sourceGroupGroup, sourceGroupGroup.RootComponentID, Guid.NewGuid(), "b6967e4d-e0b8-4bc1-9d9a-a170e64206ed", systemName, cancellation);
            // The texts are set after the item exists, through the setters, so they become
            // component property rows.
            group.DisplayName = displayName;
            group.HelpText = helptext;
            return group;
        }

        public async Task<IEnumerable<OBAComponentBase>> GetAllSourcesAsync(CancellationToken cancellation)
        {
            // Matches items whose ComponentType, read as a GUID, is in the source type set and
            // whose parent is this group. new Guid throws for a ComponentType that is not a GUID
            // string.
            Predicate<OBAComponentBase> predicate = o =>
                OBAMDSourceBaseComponent<OBAMDSourceBaseProperties>.SourceComponentTypeGuids.Contains(new Guid(o.ComponentType)) &&
                o.ParentID == ID;
            return await Repository.GetAllItemsAsync(RepositoryItemType.OBAComponent, predicate);
        }

        protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            ValidationResultImpl validationResult = new ValidationResultImpl();

            // An empty or null display name is a blocking issue; help text is not checked.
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
        /// Hides the base BindingEventArgs so that the setters above use these two change
        /// arguments.
        /// </summary>
        public new class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            static BindingEventArgs()
            {
                DisplayName = PropertyHelper.CreateEventArg((OBAMDSourceGroup o) => o.DisplayName);
                HelpText = PropertyHelper.CreateEventArg((OBAMDSourceGroup o) => o.HelpText);
            }

            public static new readonly PropertyChangedEventArgs DisplayName;
            public static new readonly PropertyChangedEventArgs HelpText;
        }
    }
}
