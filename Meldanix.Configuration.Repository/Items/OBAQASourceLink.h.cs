/*
 * Models a quick access tile that links to another OBA component, keeping a display name and the
 * linked component's item ID. The class attributes register it as a component and also as a tile
 * type with localized name and description keys. CreateAsync places the link under a tile group,
 * first creating that group under the given card when none is passed, and then sets the display
 * name and source ID on the new item. Validation reports an empty display name and a source
 * component that can no longer be found among the repository's OBA components.
 */
using Schema = FenteLor;
using Meldanix.Common.Core.Configuration;
using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Attributes;
using System.ComponentModel;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents an OBA Tile that allows links to a source component type
    /// </summary>
    [OBAComponentAttribute("0cd2867a-8ff2-43f4-aa54-1efb1eaf1bf0", typeof(OBAQASourceLinkProperties))]
    [OBATileAttribute("0cd2867a-8ff2-43f4-aa54-1efb1eaf1bf0", "STR_OS_OBA_SOURCE_LINK", "STR_OBA_SOURCE_LINK_DESC")]
    [OBASourceComponentAttribute("0cd2867a-8ff2-43f4-aa54-1efb1eaf1bf0", 1000L, typeof(Schema.obacomponent), "obacompnum")]
    public class OBAQASourceLink : OBAComponentBase<OBAQASourceLinkProperties>
    {
        /// <summary>
        /// Obsolete with the error flag, so direct construction is a compile error and items are
        /// created through the factory named in the message.
        /// </summary>
        [System.Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAQASourceLink(Repository repository, Meldanix.Common.Core.Repository.RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData) { }
        #region Property bindings

        /// <summary>
        /// Contains the DataObject property bindings for the OBA QA Source Link object
        /// </summary>
        public class BindingEventArgs : Helpers.RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Built once from the property expression and handed to the matching setter below as
            /// its change event args.
            /// </summary>
            public static readonly PropertyChangedEventArgs DisplayName = Helpers.PropertyHelper.CreateEventArg<OBAQASourceLink, string>(sourceLink => sourceLink.DisplayName);
            public static readonly PropertyChangedEventArgs SourceComponentId = Helpers.PropertyHelper.CreateEventArg<OBAQASourceLink, ItemID>(sourceLink => sourceLink.SourceComponentId);
        }

        /// <summary>
        /// Gets or sets the Display Name property of the source component
        /// </summary>
        public string DisplayName
        {
            get => GetComponentPropertyAsString(OBAQASourceLinkProperties.DisplayName);
            set => SetDataObjectProperty(this.DisplayName, value, System.StringComparison.CurrentCulture, (v) => AddOrUpdateComponentProperty(OBAQASourceLinkProperties.DisplayName, v), BindingEventArgs.DisplayName);
        }

        /// <summary>
        /// Gets or sets the source component of the source link itself
        /// </summary>
        public ItemID SourceComponentId
        {
            // Reads the stored property back as an ItemID of the OBAComponent repository item
            // type.
            get => GetComponentPropertyAsItemID(OBAQASourceLinkProperties.SourceComponentId, Meldanix.Common.Core.Repository.RepositoryItemType.OBAComponent);
            // The current ID is handed to the setter as its Int64 property value rather than as an
            // ItemID, and the new value is written through AddOrUpdateComponentProperty.
            set => SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(this.SourceComponentId), value, (v) => AddOrUpdateComponentProperty(OBAQASourceLinkProperties.SourceComponentId, v), BindingEventArgs.SourceComponentId);
        }
        #endregion
        public static async System.Threading.Tasks.Task<OBAQASourceLink> CreateAsync(Repository repository,
            OBAQATileGroup sourceLinkGroup,
            string systemName,
            string displayName,
            Meldanix.Common.Core.Configuration.ItemID sourceComponentId,
            OBAQACard card,
            System.Threading.CancellationToken cancellation)
        {
            // With no group given, a new tile group is created under card, using the localized
            // STR_OBA_ALL_TILES text as its system name, so card must then be non-null; when a
            // group is passed, card is not used at all.
            if (sourceLinkGroup == null)
            {
                sourceLinkGroup = await OBAQATileGroup.CreateAsync(repository, card, Meldanix.Localization.Strings.GetString("STR_OBA_ALL_TILES"), cancellation);
            }
            var sourceLinkGuid = System.Guid.NewGuid();
            // The group serves both as the parent and as the source of the root component ID
            // passed to the base creation helper.
            var item = await CreateBaseComponentAsync<OBAQASourceLink>(repository, sourceLinkGroup, sourceLinkGroup.RootComponentID, sourceLinkGuid, "0cd2867a-8ff2-43f4-aa54-1efb1eaf1bf0", systemName, cancellation);

            // Properties are set only after the base item exists, because the setters write into
            // that item's component properties.
            item.DisplayName = displayName;
            item.SourceComponentId = sourceComponentId;

            return item;
        }
        protected override System.Threading.Tasks.Task<Common.Core.Workflow.Tasks.IValidationResult> ValidateOverrideAsync(Interfaces.IValidateSettings settings, System.Threading.CancellationToken cancellation)
        {
            ValidationResultImpl result = new ValidationResultImpl();
            // Matches any OBA component whose database ID equals the one stored in
            // SourceComponentId; the component type is not compared.
            System.Predicate<OBAComponentBase> fnFilter = o => o.ID.DatabaseID == this.SourceComponentId.DatabaseID;
            if (StringUtils.IsNullOrEmpty(DisplayName))
            {
                result.AddIssue(new ValidationIssueImpl
                (
                    ValidationCategories.OBAConfigurationIssue,
                    Meldanix.Localization.Strings.GetString("STR_OS_OBA_TITLE_EMPTY"),
                    Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error,
                    nameof(DisplayName)
                ));
            }
            // Check to see if the source component was deleted
            if (Repository.GetAllItemsAsync<OBAComponentBase>(Meldanix.Common.Core.Repository.RepositoryItemType.OBAComponent, fnFilter).Result?.Count == 0)
            {
                // Added only when the lookup returns an empty list; a null result makes the lifted
                // comparison with zero false, so no issue is added in that case.
                result.AddIssue(new ValidationIssueImpl
                (
                    ValidationCategories.OBAConfigurationIssue,
                    Meldanix.Localization.Strings.GetString("STR_OS_OBAD_SOURCE_DELETED_FROM_SOURCELINK"),
                    Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error,
                    nameof(SourceComponentId)
                ));
            }

            // The two checks are independent, so one link can return both issues; the result is
            // wrapped in an already completed task.
            return System.Threading.Tasks.Task.FromResult<Common.Core.Workflow.Tasks.IValidationResult>(result);
        }
    }
}
