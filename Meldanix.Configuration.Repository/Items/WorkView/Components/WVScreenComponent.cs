/*
 * Holds the configuration of a WorkView screen as a repository item. Each public property reads or
 * writes one of several stores: a component property (through the ComponentProperty keys), a style
 * entry, a UI flag, a permission flag or a behavior flag. Every setter hands SetDataObjectProperty
 * the current value, the new value, a callback that writes the store, and the matching change
 * argument from the nested BindingEventArgs. CreateAsync, which ScreenCreationSettings also
 * reaches, builds the base component, fills its properties in a required order and then notifies
 * the owning WVClass. For deletion, the class blocks removal while WFActions refer to the screen,
 * may queue the screen's draft template for deletion, and notifies the class afterwards. User
 * groups are attached as relationship children, then a command is run, then an event is raised.
 */
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// Screens are top-level components. Besides the WVComponentBase behaviour, they support
    /// user-group access, script events and cleanup of their template and WorkView class.
    /// </summary>
    public class WVScreenComponent : WVComponentBase, IUserGroupAccess
    {
        #region Constant

        /// <summary>
        /// Same value as ScreenCreationSettings.TopLevelComponent, which CreateAsync passes as the
        /// component type; both are ComponentType.Screen.
        /// </summary>
        public const ComponentType TopLevelComponentType = ComponentType.Screen;

        #endregion

        #region Construction
        
        /// <summary>
        /// Adds no state of its own; every property below reads and writes the item data held by
        /// the base class.
        /// </summary>
        public WVScreenComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
        {
        }
        
        #endregion
        
        #region Public Properties

        /// <summary>
        /// Determines how the screen will be created.  Common values are form template, WS object, etc.
        /// </summary>
        public ComponentDataSourceType DataSourceType
        {
            // The getter is implemented differently from the "normal" mechanism because of the way that the property 
            // is stored in the properties array.
            //
            // The Set version is overwritten to set a specific value because of the need to send events.  That may not be
            // needed anymore, but remains for the time being
            get => (ComponentDataSourceType)GetComponentPropertyAsLong(ComponentProperty.DataObjectType);
            // The enum values are widened to long for both the old and the new value, so the
            // change is compared as a number and stored as a number under DataObjectType.
            private set => SetDataObjectProperty(
                (long)DataSourceType,
                (long)value,
                (v) => AddOrUpdateComponentProperty(ComponentProperty.DataObjectType, v),
                BindingEventArgs.DataSourceType);
        }

        /// <summary>
        /// If the source type is WS Object or Workview Class, this is the ID of the value.  If the source type is a Form template, this is the guid of the component referenced.
        /// </summary>
        public ItemID DataSourceID
        {
            // The getter is implemented differently from the "normal" mechanism because of the way that the property 
            // is stored in the properties array.
            //
            // The Set version is overwritten to set a specific value because of the need to send events.  That may not be
            // needed anymore, but remains for the time being
            get
            {
                // The stored value is only a number; which kind of item it names comes from
                // DataSourceType. Changing DataSourceType therefore changes how the same stored
                // number is read back.
                var id = GetComponentPropertyAsLong(ComponentProperty.DataObjectID);
                // Because of this dependency, CreateAsync sets DataSourceType before DataSourceID.
                // The DataSourceID setter reads the current value through this getter to get its
                // old value.
                var itemType = DataSourceType.ConvertToRepositoryItemType();
                return GetDataObjectPropertyAsItemID(itemType, id);
            }
            // Both sides are turned into the Int64 property form before comparing, so the item
            // type of the new ItemID is not stored here; it is rebuilt from DataSourceType on the
            // next read.
            private set => SetDataObjectProperty(
                DataSourceID.GetItemIDAsInt64PropertyValue(),
                value.GetItemIDAsInt64PropertyValue(),
                (v) => AddOrUpdateComponentProperty(ComponentProperty.DataObjectID, v),
                BindingEventArgs.DataSourceID);
        }

        public string ScreenTitle
        {
            get => GetComponentPropertyAsString(ComponentProperty.Caption);
            // The title is stored as the Caption component property, and old and new titles are
            // compared with the current culture's rules.
            set => SetDataObjectProperty(ScreenTitle, value, StringComparison.CurrentCulture,
                (v) => AddOrUpdateComponentProperty(ComponentProperty.Caption, v),
                BindingEventArgs.ScreenTitle);
        }

        public string ScreenHeight
        {
            // Height is a style entry keyed "height", not a component property, so it is written
            // through AddOrUpdateStyleBase.
            get => GetStyleValueBase("height");
            set => SetDataObjectProperty(ScreenHeight, value, StringComparison.CurrentCulture,
                (v) => AddOrUpdateStyleBase("height", v),
                BindingEventArgs.ScreenHeight);
        }

        public string ScreenWidth
        {
            // Width is handled like height, under the style key "width".
            get => GetStyleValueBase("width");
            set => SetDataObjectProperty(ScreenWidth, value, StringComparison.CurrentCulture,
                (v) => AddOrUpdateStyleBase("width", v),
                BindingEventArgs.ScreenWidth);
        }
        public bool DisplayAsModal
        {
            // Stored as a bit in the UI flag set shared with the other display options below.
            get => GetComponentFlagValue(ComponentUIFlags.DisplayAsModal);
            set => SetDataObjectProperty(DisplayAsModal, value,
                (v) => AddOrUpdateComponentFlag(ComponentUIFlags.DisplayAsModal, v),
                BindingEventArgs.DisplayAsModal);
        }

        public ItemID RMScreenID
        {
            // The stored number is read as an ItemID whose type comes from ObjectType. For that
            // reason CreateAsync assigns ObjectType before allocating and assigning RMScreenID.
            get => GetComponentPropertyAsItemID(ComponentProperty.RMScreenID, ObjectType.ConvertToRepositoryItemType());
            private set => SetDataObjectProperty(RMScreenID.GetItemIDAsInt64PropertyValue(), value.GetItemIDAsInt64PropertyValue(),
                (v) => AddOrUpdateComponentProperty(ComponentProperty.RMScreenID, v),
                BindingEventArgs.RMScreenID);
        }

        public ComponentDataSourceType ObjectType
        {
            // Stored under the RMScreenType key. It is the type used to read RMScreenID, which is
            // separate from DataSourceType.
            get => (ComponentDataSourceType)GetComponentPropertyAsLong(ComponentProperty.RMScreenType);
            private set => SetDataObjectProperty(
                (long)ObjectType,
                (long)value,
                (v) => AddOrUpdateComponentProperty(ComponentProperty.RMScreenType, v),
                BindingEventArgs.ObjectType);
        }

        /// <summary>
        /// GUID of the template component of the screen.  If it's 0 and this is Form type, then there is no default
        /// template.
        /// </summary>
        public Guid? TemplateGuid
        {
            get
            {
                // If the property is missing or is not a valid GUID, TryParse leaves templateGuid
                // at default(Guid). The getter therefore never returns null; it returns the
                // default Guid, which the summary treats as "no template".
                Guid.TryParse(GetComponentPropertyAsString(ComponentProperty.TemplateGUID), out Guid templateGuid);
                return templateGuid;
            }
            // Both sides are compared as strings using invariant rules. A null new value is stored
            // as a null string, and any other value is stored as its ToString() form.
            set => SetDataObjectProperty(TemplateGuid == null ? null : TemplateGuid.ToString(), value == null ? null : value.ToString(), StringComparison.InvariantCulture,
                (v) => AddOrUpdateComponentProperty(ComponentProperty.TemplateGUID, v),
                BindingEventArgs.TemplateGuid);
        }

        /// <summary>
        /// True of the document count should be displayed.
        /// </summary>
		public bool IsShowDocumentCount
        {
            // True when the ShowDocumentCount UI flag is set; the value is stored directly, not
            // inverted.
            get => GetComponentFlagValue(ComponentUIFlags.ShowDocumentCount);
            set => SetDataObjectProperty(IsShowDocumentCount, value,
                (v) => AddOrUpdateComponentFlag(ComponentUIFlags.ShowDocumentCount, v),
                BindingEventArgs.IsShowDocumentCount);
        }

        public bool IsRibbonEnabled
        {
            // The ribbon state is the inverse of the DisableSearchPath flag. When the flag is
            // clear this reads true, and setting true writes false to the flag.
            get => GetComponentFlagValue(ComponentUIFlags.DisableSearchPath) == false;
            set => SetDataObjectProperty(IsRibbonEnabled, value,
                (v) => AddOrUpdateComponentFlag(ComponentUIFlags.DisableSearchPath, v == false),
                BindingEventArgs.IsRibbonEnabled);
        }

        /// <summary>
        /// Get/Sets whether or not the screen shows the Creation information on the screen.  Corresponds to 
        /// ComponentBehaviors_AlwaysShowCreationInformation flag.
        /// </summary>
        public bool IsShowCreationInformation
        {
            // Maps one-to-one onto the ShowCreationInformation UI flag.
            get => GetComponentFlagValue(ComponentUIFlags.ShowCreationInformation);
            set => SetDataObjectProperty(IsShowCreationInformation, value,
                (v) => AddOrUpdateComponentFlag(ComponentUIFlags.ShowCreationInformation, v),
                BindingEventArgs.IsShowCreationInformation);
        }

        /// <summary>
        /// Get/Sets whether to behave in the "standard" real name/user name mode or the legacy domain\user name mode
        /// </summary>
        public bool IsShowRealNameVsUserName
        {
            // Maps one-to-one onto the ShowRealNameVsUserName UI flag.
            get => GetComponentFlagValue(ComponentUIFlags.ShowRealNameVsUserName);
            set => SetDataObjectProperty(IsShowRealNameVsUserName, value,
                (v) => AddOrUpdateComponentFlag(ComponentUIFlags.ShowRealNameVsUserName, v),
                BindingEventArgs.IsShowRealNameVsUserName);
        }
        
        public bool AllowUpload
        {
            // Permission options live in their own flag set (ComponentPermissionFlags), separate
            // from the UI flags.
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowUpload);
            set => SetDataObjectProperty(AllowUpload, value,
                (v) => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowUpload, v),
                BindingEventArgs.AllowUpload);
        }
        
        public bool AllowGenerateEmail
        {
            // The property name differs from the flag it uses: it reads and writes AllowMail.
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowMail);
            set => SetDataObjectProperty(AllowGenerateEmail, value,
                (v) => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowMail, v),
                BindingEventArgs.AllowGenerateEmail);
        }

        public bool AllowGenerateHyperLink
        {
            // Reads and writes the AllowHyperlink permission flag directly.
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowHyperlink);
            set => SetDataObjectProperty(AllowGenerateHyperLink, value,
                (v) => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowHyperlink, v),
                BindingEventArgs.AllowGenerateHyperLink);
        }

        public bool AllowGeneratePrint
        {
            // Print is stored as a deny flag, so the value is inverted. Setting AllowGeneratePrint
            // = false sets DenyPrint, and a component with DenyPrint unset reads as printable.
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.DenyPrint) == false;
            set => SetDataObjectProperty(AllowGeneratePrint, value,
                (v) => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.DenyPrint, v == false),
                BindingEventArgs.AllowGeneratePrint);
        }

        public bool ShowNotificationOptions
        {
            // The stored ShowNotification flag holds the opposite of this property. A clear flag
            // reads as true, and assigning true clears the flag. The four Show properties below
            // use the same inversion.
            get => GetComponentFlagValue(ComponentUIFlags.ShowNotification) == false;
            set => SetDataObjectProperty(ShowNotificationOptions, value,
                (v) => AddOrUpdateComponentFlag(ComponentUIFlags.ShowNotification, v == false),
                BindingEventArgs.ShowNotificationOptions);
        }

        public bool ShowDocumentsButton
        {
            // Inverted like ShowNotificationOptions: true means the ShowDocumentsButton flag is
            // clear.
            get => GetComponentFlagValue(ComponentUIFlags.ShowDocumentsButton) == false;
            set => SetDataObjectProperty(ShowDocumentsButton, value,
                (v) => AddOrUpdateComponentFlag(ComponentUIFlags.ShowDocumentsButton, v == false),
                BindingEventArgs.ShowDocumentsButton);
        }

        public bool ShowFormsButton
        {
            // Inverted: true means the ShowFormsButton flag is clear.
            get => GetComponentFlagValue(ComponentUIFlags.ShowFormsButton) == false;
            set => SetDataObjectProperty(ShowFormsButton, value,
                (v) => AddOrUpdateComponentFlag(ComponentUIFlags.ShowFormsButton, v == false),
                BindingEventArgs.ShowFormsButton);
        }

        public bool ShowComposeButton
        {
            // Inverted: true means the ShowCompose flag is clear.
            get => GetComponentFlagValue(ComponentUIFlags.ShowCompose) == false;
            set => SetDataObjectProperty(ShowComposeButton, value,
                (v) => AddOrUpdateComponentFlag(ComponentUIFlags.ShowCompose, v == false),
                BindingEventArgs.ShowComposeButton);
        }

        public bool ShowDiscussionOptions
        {
            // Inverted: true means the ShowDiscussion flag is clear.
            get => GetComponentFlagValue(ComponentUIFlags.ShowDiscussion) == false;
            set => SetDataObjectProperty(ShowDiscussionOptions, value,
                (v) => AddOrUpdateComponentFlag(ComponentUIFlags.ShowDiscussion, v == false),
                BindingEventArgs.ShowDiscussionOptions);
        }

        public long EditorVersion
        {
            // Stored under the Version key. The private setter is only assigned in CreateAsync,
            // where it gets 3.
            get => GetComponentPropertyAsLong(ComponentProperty.Version);
            private set => SetDataObjectProperty(EditorVersion, value,
                (v) => AddOrUpdateComponentProperty(ComponentProperty.Version, v),
                BindingEventArgs.EditorVersion);
        }

        public bool IsDefaultScreen
        {
            // Kept in the behavior flag set. It can only be set during creation, and it decides
            // whether template lookup and template deletion apply to this screen.
            get => GetComponentBehaviorFlagValue(ComponentScreenBehaviors.DefaultScreen);
            private set => SetDataObjectProperty(IsDefaultScreen, value,
                (v) => AddOrUpdateComponentBehaviorFlagValue(ComponentScreenBehaviors.DefaultScreen, v),
                BindingEventArgs.IsDefaultScreen);
        }

        /// <summary>
        /// Returns the component itself.
        /// </summary>
        public RepositoryItem Item => this;
        
        #endregion

        #region Public Methods and Static Creation Method

        /// <summary>
        /// The base component is created with no parent and no primary component. The property
        /// assignments that follow depend on each other in order: ObjectType before RMScreenID, and
        /// DataSourceType before DataSourceID. settings.WVClass must not be null, because it is
        /// dereferenced for the data-source ID and for the final notification.
        /// </summary>
        public static async Task<WVScreenComponent> CreateAsync(Repository repository, Guid componentGuid, ScreenCreationSettings settings,
            System.Threading.CancellationToken cancellation = default)
        {
            var newComponent = await CreateBaseComponentAsync<WVScreenComponent>(
                repository,
                parentComponent: null,
                primaryComponentID: null,
                componentType: ScreenCreationSettings.TopLevelComponent,
                name: settings.Name,
                componentGuid: componentGuid,
                cancellation: cancellation);

            // Component Properties
            newComponent.TemplateGuid = settings.TemplateGuid;
            // HelpText is a base-class property; the settings just supply its value.
            newComponent.HelpText = settings.HelpText;
            // The screen object type is always a form template here, independent of the data
            // source type assigned below.
            newComponent.ObjectType = ComponentDataSourceType.FormTemplate;
            // Each new screen gets a freshly allocated WFActionDefScreenID from the repository
            // rather than a value from the settings.
            newComponent.RMScreenID = new ItemID(RepositoryItemType.WFActionDefScreenID, 
                repository.AllocateNewID(RepositoryItemType.WFActionDefScreenID));
            // Every screen created here is bound to a WorkView class. PostDeleteOverrideAsync
            // relies on this type to find that class again.
            newComponent.DataSourceType = ComponentDataSourceType.WSObjectType;
            newComponent.DataSourceID = settings.WVClass.ID;
            newComponent.EditorVersion = 3L;
            newComponent.IsDefaultScreen = settings.IsDefaultScreen;
            newComponent.IsShowCreationInformation = settings.IsShowCreationInformation;
            newComponent.AllowUpload = settings.AllowUpload ;
            newComponent.AllowGeneratePrint = settings.AllowPrint;
            // The five Show values default to true in ScreenCreationSettings. Because they are
            // stored inverted, this leaves their flags cleared.
            newComponent.ShowNotificationOptions = settings.ShowNotificationOptions;
            newComponent.ShowDocumentsButton = settings.ShowDocumentsButton;
            newComponent.ShowFormsButton = settings.ShowFormsButton;
            newComponent.ShowComposeButton = settings.ShowComposeButton;
            newComponent.ShowDiscussionOptions = settings.ShowDiscussionOptions;

            // The class is told about the screen only after all properties are written, so it sees
            // the completed component.
            await settings.WVClass.OnScreenComponentAddedToClassAsync(newComponent);
            return newComponent;
        }
        
        #endregion

        #region Overrides

        /// <summary>
        /// The scope is the single data-source item, which is the WorkView class ID for screens
        /// made by CreateAsync.
        /// </summary>
        public override Task<ScopedToIdList> GetScopedToAsync(System.Threading.CancellationToken cancellation = default) =>
            Task.FromResult(new ScopedToIdList { DataSourceID });

        protected override async Task<IEnumerable<T>> GetParentsCoreAsync<T>(System.Threading.CancellationToken cancellation, params RepositoryItemType[] itemTypes)
        {
            // The only parent reported is the data-source item looked up as T; the requested
            // itemTypes do not filter it.
            var dataSourceItem = await Repository.TryGetRepositoryItemAsync<T>(DataSourceID, cancellation);

            return dataSourceItem.AsEnumerable();
        }

        /// <summary>
        /// Screens return an empty, newly built map, so there are no style displayers keyed by
        /// name.
        /// </summary>
        protected override
            SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer() =>
            new SortedDictionary<string, WVStyleDisplayer>();

        protected override async Task PostDeleteOverrideAsync(System.Threading.CancellationToken cancellation)
        {
            // Only screens bound to a WS object type have a class to notify. A screen with any
            // other data source type is left alone after deletion.
            if (DataSourceType == ComponentDataSourceType.WSObjectType)
            {
                var wvClass = await WVClass.FromIDAsync(Repository, DataSourceID, cancellation).ConfigureAwait(false);
                // The class may no longer exist by the time the screen is deleted; in that case
                // nothing is notified.
                if (wvClass != null)
                {
                    await wvClass.OnScreenComponentRemovedFromClass(this);
                }
            }
        }

        #endregion

        #region IWVComponent Implementation

        /// <summary>
        /// This member and the ones below pass straight through to the script-event support in
        /// WVComponentBase.
        /// </summary>
        public string GetScriptKey(ComponentScriptEventType scriptType) => GetScriptKeyBase(scriptType);
        /// <summary>
        /// Screens offer exactly three script events. A new list is built on each call, so callers
        /// may change it.
        /// </summary>
        public Task<IEnumerable<ComponentScriptEventType>> GetSupportedEventTypesAsync(System.Threading.CancellationToken cancellation = default) =>
            Task.FromResult<IEnumerable<ComponentScriptEventType>>(new List<ComponentScriptEventType>
            {
                ComponentScriptEventType.BeforeLoad,
                ComponentScriptEventType.BeforeUnload,
                ComponentScriptEventType.OnBeforeSave
            });
        public Task<IEnumerable<ComponentScriptEventType>> GetConfiguredEventsAsync(System.Threading.CancellationToken cancellation = default) =>
            GetConfiguredEventsBaseAsync(cancellation);
        public void ClearEvent(ComponentScriptEventType eventType, bool isCustomActionRule) =>
            ClearEventBase(eventType, isCustomActionRule);

        public List<CustomActionType> GetCustomActionTypes(ComponentScriptEventType type) =>
            GetCustomActionTypesBase(type);

        public string GetEventScript(ComponentScriptEventType type, bool isCustomActionRule) =>
            GetEventScriptBase(type, isCustomActionRule);

        public void SetEventScript(ComponentScriptEventType eventType, CustomActionType handlerType, string value) =>
            SetEventScriptBase(eventType, handlerType, value);

        /// <summary>
        /// Only custom screens have a draft template; Guard rejects the call for the default
        /// screen. The lookup scans every WFActionDefScreenTab item and compares its Guid with
        /// TemplateGuid, which is re-read for each item. It returns the first match that is a
        /// WVTemplateComponent, or null.
        /// </summary>
        public async Task<WVTemplateComponent> GetDraftTemplateForCustomScreenAsync()
        {
            Guard.VerifyArgumentNotTrue(IsDefaultScreen, nameof(IsDefaultScreen), $"Cannot retrieve template for the default screen");
            IEnumerable<WVComponentBase> templatesForScreen = await Repository.GetAllItemsAsync<WVComponentBase>(RepositoryItemType.WFActionDefScreenTab, (o) => o.Guid == TemplateGuid).ConfigureAwait(false);

            return templatesForScreen.OfType<WVTemplateComponent>().FirstOrDefault();
        }

        /// <summary>
        /// The default screen returns an empty list right away, which also skips the items the base
        /// class would add.
        /// </summary>
        public override async Task<IEnumerable<ISimpleDeletableRepoItem>> GetAdditionalDeleteItemsAsync(bool includeAllDescendents, HashSet<ItemID> componentsToExclude, CancellationToken cancellation = default)
        {
            List<ISimpleDeletableRepoItem> itemsToDelete = new List<ISimpleDeletableRepoItem>();
            if (IsDefaultScreen)
            {
                return itemsToDelete;
            }
            
            // The template may be null if none matches TemplateGuid. It is passed to the helper
            // either way, and the helper decides whether it may go.
            WVTemplateComponent templateForScreen = await GetDraftTemplateForCustomScreenAsync();

            if (await ComponentHelper.IsTemplateReadyToDeleteAsync(templateForScreen, this))
            {
                // The template is deleted along with the screen only when ComponentHelper reports
                // it ready, for example when no other component needs it.
                itemsToDelete.Add(templateForScreen);
            }

            // The base class's additional items come after the template, so the template, when
            // present, is first in the list.
            itemsToDelete.AddRange(await base.GetAdditionalDeleteItemsAsync(includeAllDescendents, componentsToExclude, cancellation));
            return itemsToDelete;
        }

        // Override of GetClientSideDeleteErrorsAsync because of referrals from WFActions.
        public override async Task<MessageBoxErrorInfo> GetClientSideDeleteErrorsAsync(bool deletingDirectly, HashSet<ItemID> itemsBeingDeleted, CancellationToken cancellation)
        {
            // The WFAction check runs before the base checks. A single referring action is enough
            // to block the delete, and the message lists every referring item.
            IEnumerable<RepositoryItem> referringItems = await getWFActionsReferringToComponentAsync(Repository, Guid, cancellation);
            
            if (referringItems.Any())
            {
                return new MessageBoxErrorInfo(Strings.GetString("STR_OS_UNABLE_TO_DELETE_SCREEN"), Strings.GetString("STR_OS_SCREEN_REFED_BY_ITEMS_REMOVE_FIRST"), referringItems);
            }
            return await base.GetClientSideDeleteErrorsAsync(deletingDirectly, itemsBeingDeleted, cancellation);
        }

        /// <summary>
        /// Gets the WFActions which have the component's GUID as a parameter, i.e. WFActions which depend on this Screen.
        /// </summary>
        private static async Task<IEnumerable<RepositoryItem>> getWFActionsReferringToComponentAsync(Repository repository, Guid componentGuidToCheck, CancellationToken cancellation)
        {
            // Each WFAction's configuration is loaded one at a time, so the cost grows with the
            // number of actions in the repository.
            List<RepositoryItem> wfActionsReferringToComponent = new List<RepositoryItem>();
            // The cancellation token is not passed to this load; it is only used for the
            // per-action configuration reads.
            RepositoryItemList<WFAction> allWfActions = await repository.GetAllItemsAsync<WFAction>(RepositoryItemType.WFAction);

            foreach (WFAction wfAction in allWfActions)
            {
                var config = await wfAction.GetConfigurationAsync(cancellation).ConfigureAwait(false);
                // Actions with no configuration, or without a ComponentGUID entry, are skipped.
                // The match is an ordinal string comparison against Guid.ToString(), so the stored
                // text must be in lowercase hyphenated form; braces or uppercase letters will not
                // match.
                if (config != null && config.TryGetValue("ComponentGUID", out string actionComponentGuidString) && actionComponentGuidString.Equals(componentGuidToCheck.ToString()))
                {
                    wfActionsReferringToComponent.Add(wfAction);
                }
            }

            return wfActionsReferringToComponent;
        }

        #endregion

        #region ScreenCreationSettings

        /// <summary>
        /// Bundles the inputs for CreateAsync. It is built only through
        /// GetDefaultCreationSettingsAsync, because the constructor is private. As an
        /// IComponentCreator it lets generic creation code produce screens.
        /// </summary>
        public class ScreenCreationSettings : IComponentCreator
        {
            public string Name { get; set; }
            public string HelpText { get; set; }
            public WVClass WVClass { get; set; }
            public bool IsDefaultScreen { get; set; }
            public bool IsShowCreationInformation { get; set; }
            public bool AllowUpload { get; set; }
            public bool AllowPrint { get; set; }
            public bool ShowNotificationOptions { get; set; }
            public bool ShowDocumentsButton { get; set; }
            public bool ShowFormsButton { get; set; }
            public bool ShowComposeButton { get; set; }
            public bool ShowDiscussionOptions { get; set; }
            public Guid TemplateGuid { get; set; }

            /// <summary>
            /// The component type CreateAsync passes to CreateBaseComponentAsync for every screen.
            /// </summary>
            public static readonly ComponentType TopLevelComponent = ComponentType.Screen;

            private ScreenCreationSettings(string name, string helpText, WVClass wvClass, Guid templateGuid, 
                bool isDefaultScreen, bool isShowCreationInformation, bool allowUpload, bool allowPrint)
            {
                Name = name;
                HelpText = helpText;
                WVClass = wvClass;
                IsDefaultScreen = isDefaultScreen;
                IsShowCreationInformation = isShowCreationInformation;
                AllowUpload = allowUpload;
                AllowPrint = allowPrint;
                // These five options are not constructor parameters; they always start true and
                // can be changed through the public setters before creation.
                ShowNotificationOptions = true;
                ShowDocumentsButton = true;
                ShowFormsButton = true;
                ShowComposeButton = true;
                ShowDiscussionOptions = true;
                TemplateGuid = templateGuid;
            }

            /// <summary>
            /// Does no asynchronous work; it wraps the new settings in an already completed task.
            /// </summary>
            public static Task<ScreenCreationSettings> GetDefaultCreationSettingsAsync(string name, string helpText, WVClass wvClass, Guid templateGuid, 
                bool isDefaultScreen, bool isShowCreationInformation, bool allowUpload, bool allowPrint)
            {
                return Task.FromResult(new ScreenCreationSettings(name, helpText, wvClass, templateGuid, isDefaultScreen, isShowCreationInformation, allowUpload, allowPrint));
            }

            public Task<WVScreenComponent> CreateScreenComponentAsync(Repository repository, Guid componentGuid,
                System.Threading.CancellationToken cancellation = default)
            {
                // Passes this settings object to the static factory, so any property changes made
                // after construction are included.
                return CreateAsync(repository, componentGuid, this, cancellation);
            }

            /// <summary>
            /// The parent and primary component arguments are ignored, because screens are always
            /// created as top-level components with no parent.
            /// </summary>
            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation)
            {
                return await CreateScreenComponentAsync(repository, componentGuid, cancellation);
            }

        }

        #endregion

        #region BindingArgs

        /// <summary>
        /// Hides the base BindingEventArgs so the setters above find their change arguments, while
        /// the inherited base arguments stay reachable. Each argument is built once from a lambda
        /// that names the property.
        /// </summary>
        public new class BindingEventArgs : WVComponentBase.BindingEventArgs
        {
            public static readonly PropertyChangedEventArgs ScreenTitle = PropertyHelper.CreateEventArg<WVScreenComponent, string>(o => o.ScreenTitle);
            public static readonly PropertyChangedEventArgs IsShowDocumentCount = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.IsShowDocumentCount);
            public static readonly PropertyChangedEventArgs IsShowCreationInformation = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.IsShowCreationInformation);
            public static readonly PropertyChangedEventArgs IsShowRealNameVsUserName = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.IsShowRealNameVsUserName);
            public static readonly PropertyChangedEventArgs AllowUpload = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.AllowUpload);
            public static readonly PropertyChangedEventArgs AllowGenerateEmail = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.AllowGenerateEmail);
            public static readonly PropertyChangedEventArgs AllowGenerateHyperLink = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.AllowGenerateHyperLink);
            public static readonly PropertyChangedEventArgs EditorVersion = PropertyHelper.CreateEventArg<WVScreenComponent, long>(o => o.EditorVersion);
            public static readonly PropertyChangedEventArgs IsDefaultScreen = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.IsDefaultScreen);
            public static readonly PropertyChangedEventArgs DataSourceType = PropertyHelper.CreateEventArg<WVScreenComponent, ComponentDataSourceType>(o => o.DataSourceType);
            public static readonly PropertyChangedEventArgs DataSourceID = PropertyHelper.CreateEventArg<WVScreenComponent, ItemID>(o => o.DataSourceID);
            public static readonly PropertyChangedEventArgs ObjectType = PropertyHelper.CreateEventArg<WVScreenComponent, ComponentDataSourceType>(o => o.ObjectType);
            public static readonly PropertyChangedEventArgs RMScreenID = PropertyHelper.CreateEventArg<WVScreenComponent, ItemID>(o => o.RMScreenID);
            public static readonly PropertyChangedEventArgs TemplateGuid = PropertyHelper.CreateEventArg<WVScreenComponent, Guid?>(o => o.TemplateGuid);
            public static readonly PropertyChangedEventArgs AllowGeneratePrint = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.AllowGeneratePrint);
            public static readonly PropertyChangedEventArgs ShowNotificationOptions = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.ShowNotificationOptions);
            public static readonly PropertyChangedEventArgs ShowDocumentsButton = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.ShowDocumentsButton);
            public static readonly PropertyChangedEventArgs ShowFormsButton = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.ShowFormsButton);
            public static readonly PropertyChangedEventArgs ShowComposeButton = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.ShowComposeButton);
            public static readonly PropertyChangedEventArgs ShowDiscussionOptions = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.ShowDiscussionOptions);
            public static readonly PropertyChangedEventArgs IsRibbonEnabled = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.IsRibbonEnabled);
            public static readonly PropertyChangedEventArgs ScreenHeight = PropertyHelper.CreateEventArg<WVScreenComponent, string>(o => o.ScreenHeight);
            public static readonly PropertyChangedEventArgs ScreenWidth = PropertyHelper.CreateEventArg<WVScreenComponent, string>(o => o.ScreenWidth);
            public static readonly PropertyChangedEventArgs DisplayAsModal = PropertyHelper.CreateEventArg<WVScreenComponent, bool>(o => o.DisplayAsModal);
        }

        #endregion

        #region IUserGroupAccess Implementation

        /// <summary>
        /// Raised after a group has been linked and the add command has run.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;
        /// <summary>
        /// Raised after a group has been unlinked and the remove command has run.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;

        /// <summary>
        /// Groups with access are the relationship children of this component under the WorkView
        /// component/user group key.
        /// </summary>
        public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(System.Threading.CancellationToken cancellation)
        {
            return Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.WorkView.Component.UserGroup, cancellation);
        }

        public async Task AttachUserGroupAsync(UserGroup userGroup, System.Threading.CancellationToken cancellation)
        {
            // The group must come from the same Repository instance, checked by reference;
            // otherwise an ArgumentException is thrown before anything changes.
            if (!ReferenceEquals(Repository, userGroup.Repository))
            {
                throw new ArgumentException($"User Group {userGroup.Name} does not belong in the same repository as Screen Component {Name}");
            }

            // A false result is taken to mean the group is already linked, which is reported as an
            // ArgumentException.
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.WorkView.Component.UserGroup, cancellation).ConfigureAwait(false))
            {
                throw new ArgumentException($"Screen Component {Name} already contains User Group {userGroup.Name}");
            }
            
            // The command runs only after the relationship has been added. If the command throws,
            // the link stays in place and UserGroupAttached is not raised.
            await Repository.ExecuteCommandAsync(new AddUserGroupToScreenCommand(this, userGroup));
            
            OnUserGroupAttached(userGroup);
        }

        public async Task DetachUserGroupAsync(UserGroup userGroup, System.Threading.CancellationToken cancellation)
        {
            // The removal is given CancellationToken.None, so the caller's token is not consulted
            // here. A false result means the group was not linked.
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.WorkView.Component.UserGroup, System.Threading.CancellationToken.None).ConfigureAwait(false))
            {
                throw new ArgumentException($"Screen Component {Name} does not contain User Group {userGroup.Name}");
            }

            // As with attaching, the command follows the relationship change and comes before the
            // event.
            await Repository.ExecuteCommandAsync(new RemoveUserGroupFromScreenCommand(this, userGroup));
            
            OnUserGroupDetached(userGroup);
        }

        protected void OnUserGroupAttached(UserGroup userGroup)
        {
            // The null-conditional call means no subscribers is not an error. Handlers run
            // synchronously on the calling thread.
            UserGroupAttached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
        }
        
        protected void OnUserGroupDetached(UserGroup userGroup)
        {
            // Raised in the same way as UserGroupAttached, only after a successful detach.
            UserGroupDetached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
        }


        #endregion

    }
}
