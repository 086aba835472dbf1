using Meldanix.OnBaseApps;
using System.ComponentModel;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents an OBAQACard that is a part of a screen
    /// </summary>
    [OBAComponentAttribute("b1fa714f-d45b-463d-8928-d87508cd351b", typeof(OBAQACardProperties))]
    public class OBAQACard : OBAComponentBase<OBAQACardProperties>
    {
        /// <summary>
        /// Marked obsolete as an error so direct construction fails to compile; creation goes
        /// through the repository factory, which supplies the item type and data.
        /// </summary>
        [System.Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAQACard(Repository repository, Meldanix.Common.Core.Repository.RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData) { }
        #region Property bindings

        /// <summary>
        /// Contains the DataObject property bindings for the OBA QA Card object
        /// </summary>
        public class BindingEventArgs : Helpers.RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Event args are created once per type and shared by all instances; they carry the
            /// property name raised when the matching setter changes the value.
            /// </summary>
            public static readonly PropertyChangedEventArgs DisplayName = Helpers.PropertyHelper.CreateEventArg<OBAQACard, string>(card => card.DisplayName);
            public static readonly PropertyChangedEventArgs HelpText = Helpers.PropertyHelper.CreateEventArg<OBAQACard, string>(card => card.HelpText);
        }

        /// <summary>
        /// Gets or sets the display name of the card
        /// </summary>
        public string DisplayName
        {
            get => GetComponentPropertyAsString(OBAQACardProperties.DisplayName);
            // The current value is compared with the new one using current-culture comparison, and
            // the stored property is updated only when the two differ.
            set => SetDataObjectProperty(this.DisplayName, value, System.StringComparison.CurrentCulture, (v) => AddOrUpdateComponentProperty(OBAQACardProperties.DisplayName, v), BindingEventArgs.DisplayName);
        }

        /// <summary>
        /// Gets or sets the help text of the card
        /// </summary>
        public string HelpText
        {
            get => GetComponentPropertyAsString(OBAQACardProperties.HelpText);
            // The help text is passed through CleanHelpTextString before it is stored, so reading
            // it back can give a different string from the one set.
            set => SetDataObjectProperty(this.HelpText, value, System.StringComparison.CurrentCulture, (v) => AddOrUpdateComponentProperty(OBAQACardProperties.HelpText, OBAStringUtils.CleanHelpTextString(v)), BindingEventArgs.HelpText);
        }
        #endregion
        /// <summary>
        /// A card needs a display name; a null or empty name gives one error issue tied to
        /// DisplayName. The check runs synchronously, so the returned task is already complete.
        /// </summary>
        protected override System.Threading.Tasks.Task<Common.Core.Workflow.Tasks.IValidationResult> ValidateOverrideAsync(Interfaces.IValidateSettings settings, System.Threading.CancellationToken cancellation)
        {
            ValidationResultImpl result = new ValidationResultImpl();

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

            return System.Threading.Tasks.Task.FromResult<Common.Core.Workflow.Tasks.IValidationResult>(result);
        }
        /// <summary>
        /// A card may hold at most one action group and one tile group. A new list is built on
        /// every read, so callers cannot change the limits.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<(System.Type type, int max)> AllowedChildTypes => new System.Collections.Generic.List<(System.Type type, int upperLimit)>()
        {
            (type : typeof(OBAActionGroup), upperLimit : 1),
            (type : typeof(OBAQATileGroup), upperLimit : 1)
        };
        /// <summary>
        /// The card is placed under the group and shares the group's root component. Display name
        /// and help text are set after the base component exists, so each goes through its setter
        /// and help text is cleaned.
        /// </summary>
        public static async System.Threading.Tasks.Task<OBAQACard> CreateAsync(Repository repository,
            OBAQACardGroup cardGroup,
            string systemName,
            string displayName,
            string helpText,
            System.Threading.CancellationToken cancellation)
        {
            var cardGuid = System.Guid.NewGuid();
            // The component type GUID must match the one in the class attribute, or the item would
            // be recorded as a different component type.
            var item = await CreateBaseComponentAsync<OBAQACard>(repository, cardGroup, cardGroup.RootComponentID, cardGuid, "b1fa714f-d45b-463d-8928-d87508cd351b", systemName, cancellation);

            item.DisplayName = displayName;
            item.HelpText = helpText;

            return item;
        }
        /// <summary>
        /// Gets all the action groups assigned to this QA Card
        /// </summary>
        /// <param name="cancellation">Cancellation for the async method</param>
        /// <returns>All the action groups underneath this card</returns>
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<OBAActionGroup>> GetActionGroupsAsync(System.Threading.CancellationToken cancellation)
        {
            return await GetChildComponentsAsync<OBAActionGroup>(cancellation);
        }
        /// <summary>
        /// Gets all the QA Tile groups assigned to this QA Card
        /// </summary>
        /// <param name="cancellation">Cancellation for the async method</param>
        /// <returns>All the source link groups underneath this card</returns>
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<OBAQATileGroup>> GetSourceLinkGroupsAsync(System.Threading.CancellationToken cancellation)
        {
            return await GetChildComponentsAsync<OBAQATileGroup>(cancellation);
        }
    }
}
