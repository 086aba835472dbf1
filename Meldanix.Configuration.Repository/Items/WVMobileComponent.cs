/*
 * Models one component in a mobile app's page tree: a page, filter, panel, attribute, list, list
 * item, tabs, tab, label, folder, button or card. Each component is one rmmobilecomponent row plus
 * property rows. The property rows are held in a concurrent dictionary keyed by property kind, and
 * CanHaveProperty decides from the component type which kinds are legal. Typed properties read and
 * write that dictionary, which is rebuilt from the data objects on initialize or refresh and
 * written back to them before serialization. Parent, child and floating action button links go
 * through the repository's RelationshipManager, and attach, detach and move calls fire the item's
 * events. Copying runs through a WVCopyContext, and UpdateCopiedItemAsync then points ID and
 * dotted-address properties at the new copies.
 */
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Events.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.WorkView;
using Meldanix.Localization;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Utility;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Registers the item type and pairs each column of the component row and the property row with
    /// the item type it refers to: the component's own ID, its parent, its page, the property row's
    /// ID, its owning component and its operation. Items of this type are scoped to a mobile
    /// application.
    /// </summary>
    [RepositoryItemAttribute(RepositoryItemType.MobileComponent)]
    [RepositoryItemDataObject(typeof(FenteLor.rmmobilecomponent), "mobilecomponentid", RepositoryItemType.MobileComponent)]
    [RepositoryItemDataObject(typeof(FenteLor.rmmobilecomponent), "parentid", RepositoryItemType.MobileComponent)]
    [RepositoryItemDataObject(typeof(FenteLor.rmmobilecomponent), "primarycomponentid", RepositoryItemType.MobileApp_Page)]
    [RepositoryItemDataObject(typeof(FenteLor.rmmobilecomponentprop), "mobilecomppropid", RepositoryItemType.MobileComponentProperty)]
    [RepositoryItemDataObject(typeof(FenteLor.rmmobilecomponentprop), "mobilecomponentid", RepositoryItemType.MobileComponent)]
    [RepositoryItemDataObject(typeof(FenteLor.rmmobilecomponentprop), "rmoperationid", RepositoryItemType.WorkView_Operation)]
    [RepositoryItemScopedToAttribute(RepositoryItemType.MobileApplication)]
    public class WVMobileComponent :
        RepositoryItem<FenteLor.rmmobilecomponent>,
        IScope,
        IItemDocumentation,
        IUpdateAfterCopy,
        ISimpleDeletableRepoItem,
        IDeletableRepositoryItem,
        Interfaces.IAddToList
    {
        /// <summary>
        /// Default names passed as both name and display name by the Create*ComponentAsync
        /// factories. The name is only a starting point, because createMobileComponentAsync runs it
        /// through createUniqueNameAsync, so the stored name can differ when the default is already
        /// taken on the page.
        /// </summary>
        public const string DefaultTabsName = "Tabs";
        public const string DefaultTabName = "Tab";
        public const string DefaultPanelName = "Panel";
        public const string DefaultLabelName = "Label";

        /// <summary>
        /// Defaults for the list, list item, button and card factories. CreateLinkListComponent
        /// uses DefaultLinkedListName and CreateLinkItemComponentAsync uses DefaultListItemName.
        /// </summary>
        public const string DefaultLinkedListName = "List";
        public const string DefaultListItemName = "ListItem";
        public const string DefaultButtonName = "Button";
        public const string DefaultCardName = "Card";
        /// <summary>
        /// Properties whose stored text is a plain value: strings, numbers and 0/1 flags that refer
        /// to no other item. They are copied as they stand and never remapped after a copy or a
        /// save. Together with the ID and dotted-address lists, this list is the full set that
        /// copyPropertiesFrom walks, so a property kind missing from all three lists is never
        /// copied.
        /// </summary>
        private static readonly IReadOnlyList<WVPropertyInfo<MobileComponentProperty>> _basicProperties =
            new List<WVPropertyInfo<MobileComponentProperty>>()
            {
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WVMCP_LABEL,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.Route,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.Route_Url,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.Subtitle,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WVMCP_ICON,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.Label_TextAlignment,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.Attribute_Readonly,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.Attribute_Required,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.LinkList_FilterDisplayMode,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.LinkList_RaisedBorder,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.LinkListItem_DisclosureIndicator,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.Tap_To_Dismiss,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WVMCP_FULL_SCREEN,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WVMCP_IMAGE_TAP_ACTION,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WVMCP_BUTTON_LABEL,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WVMCP_GUID,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WVMCP_HEADER_HEIGHT,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WVMCP_RELATIVE_URL_INCLUDING_APP_NAME_AND_ROUTE,
                                                            WVPropertyInfo<MobileComponentProperty>.PropertyValueType.Standard),
            };

        /// <summary>
        /// Properties whose value is the database ID of one other item, paired with that item's
        /// type. UpdateCopiedItemAsync, OnRepositorySavedOverrideAsync,
        /// GetDependenciesOverrideAsync and GetReferencedItemIDs all find references through this
        /// list. Adding a reference-valued property without listing it here leaves it out of
        /// remapping and out of dependency checks. TapOperation and ViewRelationship are listed
        /// here, but their IDs are stored in the row's rmoperationid column.
        /// </summary>
        private static readonly IReadOnlyList<WVIDPropertyInfo<MobileComponentProperty>> _idProperties = new List<WVIDPropertyInfo<MobileComponentProperty>>()
        {
            new WVIDPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WVMobileComponentProperty_WorkFilter, RepositoryItemType.WorkView_WorkFilter),
            new WVIDPropertyInfo<MobileComponentProperty>(MobileComponentProperty.TapOperation, RepositoryItemType.WorkView_Operation),
            new WVIDPropertyInfo<MobileComponentProperty>(MobileComponentProperty.ViewRelationship, RepositoryItemType.WorkView_Operation),
            new WVIDPropertyInfo<MobileComponentProperty>(MobileComponentProperty.ClassByName, RepositoryItemType.WorkView_Class),
            new WVIDPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WorkView_DocType_DocType, RepositoryItemType.Core_DocumentType),
            new WVIDPropertyInfo<MobileComponentProperty>(MobileComponentProperty.Attribute_LookupFilter, RepositoryItemType.WorkView_WorkFilter),
            new WVIDPropertyInfo<MobileComponentProperty>(MobileComponentProperty.Folder_FolderID, RepositoryItemType.Core_Folder),
            new WVIDPropertyInfo<MobileComponentProperty>(MobileComponentProperty.Panel_TargetPage, RepositoryItemType.MobileApp_Page),
            new WVIDPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WVMCP_CONSTRAIN_TO_PARENT_RELATIONSHIP_ATTRIBUTE, RepositoryItemType.WorkView_Attribute),
            new WVIDPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WVMCP_SOURCE_ATTRIBUTE_ID, RepositoryItemType.WorkView_Attribute),
            new WVIDPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WVMCP_LINKED_ATTRIBUTE_ID, RepositoryItemType.WorkView_Attribute),
            new WVIDPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WVMCP_ADD_TO_LIST_FILTER, RepositoryItemType.WorkView_WorkFilter),
            new WVIDPropertyInfo<MobileComponentProperty>(MobileComponentProperty.WVMCP_CONTEXT_CLASS, RepositoryItemType.WorkView_Class),
        };

        /// <summary>
        /// Properties whose value is a dotted address: a string parsed by
        /// RepositoryUtils.ConvertStringToDataAddress into a sequence of IDs. Every element is
        /// treated as a WorkView attribute ID when it is remapped after a copy or a save and when
        /// dependencies are collected.
        /// </summary>
        private static readonly IReadOnlyList<WVDottedAddressPropertyInfo<MobileComponentProperty>> _dottedAddressProperties = new List<WVDottedAddressPropertyInfo<MobileComponentProperty>>()
        {
            new WVDottedAddressPropertyInfo<MobileComponentProperty>(MobileComponentProperty.LinkListItem_ParentDataSetAddress),
            new WVDottedAddressPropertyInfo<MobileComponentProperty>(MobileComponentProperty.Attribute_DataAddress)
        };

        /// <summary>
        /// Lazily yields every known property descriptor: the basic ones first, then the ID ones,
        /// then the dotted-address ones. copyPropertiesFrom relies on this to reach all property
        /// kinds in a single pass.
        /// </summary>
        public static IEnumerable<WVPropertyInfo<MobileComponentProperty>> GetAllMobileComponentPropertyInfos()
        {
            foreach (var propInfo in _basicProperties)
            {
                yield return propInfo;
            }
            foreach (var propInfo in _idProperties)
            {
                yield return propInfo;
            }
            foreach (var propInfo in _dottedAddressProperties)
            {
                yield return propInfo;
            }
        }
        /// <summary>
        /// Yields exactly the same sequence, in the same order, as
        /// GetAllMobileComponentPropertyInfos.
        /// </summary>
        public static IEnumerable<WVPropertyInfo<MobileComponentProperty>> GetAllComponentPropertyInfos()
        {
            foreach (var propInfo in _basicProperties)
            {
                yield return propInfo;
            }
            foreach (var propInfo in _idProperties)
            {
                yield return propInfo;
            }
            foreach (var propInfo in _dottedAddressProperties)
            {
                yield return propInfo;
            }
        }
        /// <summary>
        /// Hands out the shared static list itself, typed as an enumerable, rather than a copy of
        /// it.
        /// </summary>
        public static IEnumerable<WVIDPropertyInfo<MobileComponentProperty>> GetAllStaticIDProperties()
        {
            return _idProperties;
        }
        /// <summary>
        /// Hands out the shared static list of dotted-address descriptors.
        /// </summary>
        public static IEnumerable<WVDottedAddressPropertyInfo<MobileComponentProperty>> GetAllDottedAddressProperties()
        {
            return _dottedAddressProperties;
        }

        /// <summary>
        /// Gives the base class the ID and title column names and the four static accessor
        /// delegates, so it can read and write the row's ID and name without knowing the row type.
        /// </summary>
        public WVMobileComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData,
            (string)(Meldanix.Data.DatabaseColumn)FenteLor.rmmobilecomponent.Columns.MOBILECOMPONENTID, (string)(Meldanix.Data.DatabaseColumn)FenteLor.rmmobilecomponent.Columns.MOBILECOMPTITLE, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        #region Repository Item Events

        /// <summary>
        /// Each event property fetches the manager registered under the matching EventTypes slot.
        /// This one fires from onOperationPropertyChanged when the tap or view-relationship
        /// operation ID changes.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WVMobileComponentPropertyChangedEventArgs> OperationPropertyChangedEvent
        {
            get
            {
                return GetEventManager<WVMobileComponentPropertyChangedEventArgs>(EventTypes.OperationPropertyChanged);
            }
        }

        /// <summary>
        /// Fired by the TargetPage setter in the background, so subscribers can rebuild the
        /// designer node for this component's page.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WVMobileComponentEventArgs> RefreshDesignerPageNode
        {
            get
            {
                return GetEventManager<WVMobileComponentEventArgs>(EventTypes.DesignerNodeRefreshRequired);
            }
        }

        /// <summary>
        /// Fired by AttachMobileComponentAsync, only after the relationship was actually added.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WVMobileComponentChildrenEventArgs> ChildComponentAttachedEvent
        {
            get
            {
                return GetEventManager<WVMobileComponentChildrenEventArgs>(EventTypes.ChildComponentAttached);
            }
        }

        /// <summary>
        /// Fired by DetachMobileComponentAsync, only after the child was actually removed.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WVMobileComponentChildrenEventArgs> ChildComponentDetachedEvent
        {
            get
            {
                return GetEventManager<WVMobileComponentChildrenEventArgs>(EventTypes.ChildComponentDetached);
            }
        }

        /// <summary>
        /// Fired by MoveChildToIndexAsync, and only when the RelationshipManager reports that the
        /// order changed.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WVMobileComponentChildrenEventArgs> ChildComponentSequenceChangedEvent
        {
            get
            {
                return GetEventManager<WVMobileComponentChildrenEventArgs>(EventTypes.ChildComponentSequenceChanged);
            }
        }

        /// <summary>
        /// Fired by AttachMobileFabAsync after a floating action button is linked to this
        /// component.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WVMobileComponentFabEventArgs> FloatingActionButtonAttachedEvent
        {
            get
            {
                return GetEventManager<WVMobileComponentFabEventArgs>(EventTypes.FabAttached);
            }
        }

        /// <summary>
        /// Fired by DetachMobileFabAsync after a floating action button is unlinked from this
        /// component.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WVMobileComponentFabEventArgs> FloatingActionButtonDetachedEvent
        {
            get
            {
                return GetEventManager<WVMobileComponentFabEventArgs>(EventTypes.FabDetached);
            }
        }
        #endregion Repository Item Events

        #region Properties
        /// <summary>
        /// Stored as the text "1" or "0" through the bool overload of addOrUpdateComponentProperty,
        /// and read back through the long reader, so a missing row reads as false. Only Attribute
        /// components may hold it; on any other type both the getter and the setter throw.
        /// </summary>
        public bool FullScreen
        {
            get { return getMobileComponentPropertyAsBool(MobileComponentProperty.WVMCP_FULL_SCREEN); }
            set
            {
                // The setter passes the current and the new value together with a lambda that
                // writes the property row, plus the cached change-notification argument for this
                // property.
                SetDataObjectProperty(
                    FullScreen,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WVMCP_FULL_SCREEN, v),
                    BindingEventArgs.FullScreen);
            }
        }

        /// <summary>
        /// Stored as the enum's numeric value, so a missing row reads as whatever member has the
        /// value 0. The setter compares the stored long with the new value cast to long, not enum
        /// with enum. Only Attribute components accept it.
        /// </summary>
        public ImageTapAction ImageTapAction
        {
            get { return (ImageTapAction)getMobileComponentPropertyAsLong(MobileComponentProperty.WVMCP_IMAGE_TAP_ACTION); }
            set
            {
                SetDataObjectProperty(
                    getMobileComponentPropertyAsLong(MobileComponentProperty.WVMCP_IMAGE_TAP_ACTION), (long)value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WVMCP_IMAGE_TAP_ACTION, v),
                    BindingEventArgs.ImageTapAction);
            }
        }

        /// <summary>
        /// The getter asks for an empty string when no row exists, so an unset label reads as "",
        /// not null. The setter compares with case-sensitive current-culture rules, so a change of
        /// case alone is still written.
        /// </summary>
        public string ButtonLabel
        {
            get { return getMobileComponentPropertyAsString(MobileComponentProperty.WVMCP_BUTTON_LABEL, true); }
            set
            {
                SetDataObjectProperty(
                    ButtonLabel,
                    value,
                    StringComparison.CurrentCulture,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WVMCP_BUTTON_LABEL, v),
                    BindingEventArgs.ButtonLabel);
            }
        }

        /// <summary>
        /// A WorkView attribute ID stored as text in the value column. The getter parses it to a
        /// long (0 when absent) and wraps it as an attribute ItemID. Only Filter components may
        /// hold it.
        /// </summary>
        public ItemID ConstrainToParentRelationshipAttribute
        {
            get
            {
                var attrId = getMobileComponentPropertyAsLong(MobileComponentProperty.WVMCP_CONSTRAIN_TO_PARENT_RELATIONSHIP_ATTRIBUTE);
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_Attribute, attrId);
            }
            set
            {
                // The stored long is read first so the comparison runs against the raw database ID
                // rather than a wrapped ItemID.
                long currentPropVal = getMobileComponentPropertyAsLong(MobileComponentProperty.WVMCP_CONSTRAIN_TO_PARENT_RELATIONSHIP_ATTRIBUTE);
                SetDataObjectProperty(
                    currentPropVal,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WVMCP_CONSTRAIN_TO_PARENT_RELATIONSHIP_ATTRIBUTE, v),
                    BindingEventArgs.ConstrainToParentRelationshipAttribute);
            }
        }

        /// <summary>
        /// Blocks the calling thread until the relationship lookup finishes, and returns the first
        /// Application-type parent or null when there is none. Running the lookup under Task.Run
        /// keeps its continuations off the caller's synchronization context while the caller waits
        /// on Result.
        /// </summary>
        public WVApplication Application
        {
            get
            {
                return Task.Run(() => Repository.RelationshipManager.GetParentsAsync<WVApplication>(
                    this,
                    RepositoryItemType.Application,
                    CancellationToken.None).Result.FirstOrDefault()).Result;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the parent WVMobileComponent
        /// </summary>
        public ItemID ParentComponentID
        {
            // Kept in the component row's parentid column, not in a property row, so every
            // component type has it. GetRootComponentAsync and DeleteAsync treat ItemID.None as
            // having no parent.
            get
            {
                return GetDataObjectPropertyAsItemID(RepositoryItemType.MobileComponent, dataObject.parentid);
            }
            // Assigned by ReparentMobileComponent after the component has been detached from its
            // old parent and moved to the new page, and before it is attached to the new parent.
            set
            {
                SetDataObjectProperty(
                    dataObject.parentid,
                    value,
                    v =>
                    {
                        dataObject.parentid = v;
                    }, BindingEventArgs.ParentComponent);
            }
        }

        /// <summary>
        /// Gets or sets the ID of the page that this component belongs to
        /// Warning: Do not manually set this property. It is set and managed automatically through Detach and Attach operations
        /// on the mobile component. To move mobile components, @see ReparentMobileComponent
        /// </summary>
        public ItemID PageID
        {
            // Kept in the component row's primarycomponentid column. createMobileComponentAsync
            // fills it from the page passed in when the component is created.
            get
            {
                return GetDataObjectPropertyAsItemID(RepositoryItemType.MobileApp_Page, dataObject.primarycomponentid);
            }
            // Private so that only the page attach and detach helpers and ReparentMobileComponent
            // change it, which keeps a component and its descendants on the same page.
            private set
            {
                SetDataObjectProperty(
                    dataObject.primarycomponentid,
                    value,
                    v =>
                    {
                        dataObject.primarycomponentid = v;
                    }, BindingEventArgs.PageID);
            }
        }
        /// <summary>
        /// A single bit in the row's flags column rather than a property row, so any component type
        /// may carry it. SetDataObjectFlagsProperty sets or clears only this bit and leaves the
        /// other flags as they are.
        /// </summary>
        public bool KeepObjectContext
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.flags, MobileComponentFlags.WVMCF_KEEP_OBJECT_CONTEXT);
            }
            set
            {
                this.SetDataObjectFlagsProperty(
                        dataObject.flags,
                        MobileComponentFlags.WVMCF_KEEP_OBJECT_CONTEXT,
                        value,
                        v =>
                        {
                            dataObject.flags = v;
                        },
                        BindingEventArgs.KeepObjectContext);
            }
        }

        /// <summary>
        /// Used to indicate whether properties can be copied from an existing child list item.
        /// </summary>
        public bool AllowAddToList
        {
            // Uses another bit of the same flags column as KeepObjectContext. CopyInternalAsync
            // copies the whole flags value, so this bit carries over to copies.
            get
            {
                return FlagUtility.IsFlagSet(dataObject.flags, MobileComponentFlags.WVMCF_ALLOW_ADD_TO_LIST);
            }
            set
            {
                this.SetDataObjectFlagsProperty(
                        dataObject.flags,
                        MobileComponentFlags.WVMCF_ALLOW_ADD_TO_LIST,
                        value,
                        v =>
                        {
                            dataObject.flags = v;
                        },
                        BindingEventArgs.AllowAddToList);
            }
        }

        /// <summary>
        /// This is the attribute that will allow you to call GetObjects to populate this list.
        /// (When the filter changes this is the attribute whose value on our currently open page will act as the key in our new
        /// GetObjects call.)
        /// This must be an attribute whose value the Context object can provide.
        /// Usually it is the Context object's primary DocID or ParentDocID. 
        /// </summary>
        public ItemID SourceAttributeID
        {
            // Read as a long (0 when absent) and wrapped as a WorkView attribute ID. Only Filter
            // components may hold it; on any other type the getter throws.
            get
            {
                long currentPropVal = getMobileComponentPropertyAsLong(MobileComponentProperty.WVMCP_SOURCE_ATTRIBUTE_ID);
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_Attribute, currentPropVal);
            }
            set
            {
                // The stored value is read before the change so the comparison runs on the raw
                // long. The new ItemID is then written through the long overload of
                // addOrUpdateComponentProperty.
                long currentPropVal = getMobileComponentPropertyAsLong(MobileComponentProperty.WVMCP_SOURCE_ATTRIBUTE_ID);
                SetDataObjectProperty(
                    currentPropVal,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WVMCP_SOURCE_ATTRIBUTE_ID, v),
                    BindingEventArgs.SourceAttributeID);
            }
        }

        /// <summary>
        /// This is the attribute that will be compared to the value of the Source Attribute in the GetObjects XML.
        /// When the filter changes this is the attribute we will add to our list by doing a GetObjects call. If the attribute
        /// selected is a tab level attribute that is not displayed on the current screen we will have to do additional evaluation. 
        /// *NOTE: If this is the same attribute as the one selected by the user in the Linked Attribute Path on the LinkItem
        /// the list will automatically refresh whenever that attribute is changed.
        /// </summary>
        public ItemID LinkedAttributeID
        {
            // Same storage as SourceAttributeID: an attribute database ID held as text, and valid
            // only on Filter components.
            get
            {
                long currentPropVal = getMobileComponentPropertyAsLong(MobileComponentProperty.WVMCP_LINKED_ATTRIBUTE_ID);
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_Attribute, currentPropVal);
            }
            set
            {
                long currentPropVal = getMobileComponentPropertyAsLong(MobileComponentProperty.WVMCP_LINKED_ATTRIBUTE_ID);
                SetDataObjectProperty(
                    currentPropVal,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WVMCP_LINKED_ATTRIBUTE_ID, v),
                    BindingEventArgs.LinkedAttributeID);
            }
        }

        /// <summary>
        /// A work filter ID held as text in the value column. Only Filter components may hold it.
        /// </summary>
        public ItemID AddToListFilterID
        {
            get
            {
                long currentPropVal = getMobileComponentPropertyAsLong(MobileComponentProperty.WVMCP_ADD_TO_LIST_FILTER);
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_WorkFilter, currentPropVal);
            }
            set
            {
                long currentPropVal = getMobileComponentPropertyAsLong(MobileComponentProperty.WVMCP_ADD_TO_LIST_FILTER);
                SetDataObjectProperty(
                    currentPropVal,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WVMCP_ADD_TO_LIST_FILTER, v),
                    BindingEventArgs.AddToListFilterID);
            }
        }

        /// <summary>
        /// A WorkView class ID held as text. Only Filter components may hold it. ClassId stores its
        /// class in a different property, ClassByName.
        /// </summary>
        public ItemID ContextClassID
        {
            get
            {
                long currentPropVal = getMobileComponentPropertyAsLong(MobileComponentProperty.WVMCP_CONTEXT_CLASS);
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_Class, currentPropVal);
            }
            set
            {
                long currentPropVal = getMobileComponentPropertyAsLong(MobileComponentProperty.WVMCP_CONTEXT_CLASS);
                SetDataObjectProperty(
                    currentPropVal,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WVMCP_CONTEXT_CLASS, v),
                    BindingEventArgs.ContextClassID);
            }
        }

        /// <summary>
        /// Gets the type of component
        /// Read-only value - to set type, create the component of the desired type
        /// @see WVMobileApp.CreateComponentAsync
        /// </summary>
        public ComponentType MobileComponentType
        {
            // Read straight from the componenttype column and fixed when
            // createMobileComponentAsync builds the row. CanHaveProperty switches on this value,
            // so it decides which property rows a component may have.
            get
            {
                return (ComponentType)this.dataObject.componenttype;
            }
        }

        /// <summary>
        /// The value is computed once and cached in _guid for the life of this object. A refresh
        /// does not clear the cache.
        /// </summary>
        public Guid Guid
        {
            get
            {
                if (!_guid.HasValue)
                {
                    // Only Page components can hold a GUID row, and createMobileComponentAsync
                    // writes one for every page it creates. Parsing here relies on that row
                    // holding valid GUID text.
                    if (CanHaveProperty(MobileComponentProperty.WVMCP_GUID))
                    {
                        _guid = new Guid(getMobileComponentPropertyAsString(MobileComponentProperty.WVMCP_GUID));
                    }
                    else
                    {
                        // Every other type gets a random GUID that exists only in memory, so it
                        // differs each time the item is loaded.
                        _guid = Guid.NewGuid();
                    }
                }
                return _guid.Value;
            }
            private set
            {
                // Only createMobileComponentAsync assigns this, right after the item is added to
                // the repository. The value is stored as text and compared with case-insensitive
                // invariant rules. The old value passed is the cached field's text.
                SetDataObjectProperty(
                    _guid.ToString(),
                    value.ToString(),
                    StringComparison.InvariantCultureIgnoreCase,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WVMCP_GUID, v),
                    BindingEventArgs.Guid);
            }
        }

        /// <summary>
        /// For Cards, Fields (What we currently call Attributes), and Links, this is the backing dotted address
        /// For Links, ListItems, this is the parent data set of the List
        /// For Labels, this is the Label's Data Address
        /// For Tabs, the Data Address is a Guid of the Context object found on the first Tab
        /// </summary>
        public string DataAddress
        {
            // Valid only on Attribute components, whose CanHaveProperty list includes
            // Attribute_DataAddress; on other types the getter throws. An unset address reads as
            // an empty string.
            get { return getMobileComponentPropertyAsString(MobileComponentProperty.Attribute_DataAddress, true); }
            set
            {
                // ForceReadOnly and ReadOnlyResolved are computed from this address and raise
                // nothing on their own. Only a real change notifies bindings of those two.
                if (SetDataObjectProperty(
                    DataAddress,
                    value,
                    StringComparison.InvariantCultureIgnoreCase,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.Attribute_DataAddress, v),
                    BindingEventArgs.DataAddress))
                {
                    // Raised only when SetDataObjectProperty reports that the address changed.
                    OnPropertyChanged(nameof(ForceReadOnly));
                    OnPropertyChanged(nameof(ReadOnlyResolved));
                }
            }
        }

        /// <summary>
        /// The label to display for the panel/tab
        /// </summary>
        public string Label
        {
            // Every type that CanHaveProperty lists allows the label, because each is*Property
            // helper starts with isAllProperty. Any other type throws. GetDisplayNameAsync returns
            // this value.
            get { return getMobileComponentPropertyAsString(MobileComponentProperty.WVMCP_LABEL, true); }
            set
            {
                SetDataObjectProperty(
                    Label,
                    value,
                    StringComparison.CurrentCulture,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WVMCP_LABEL, v),
                    BindingEventArgs.Label);
            }
        }

        /// <summary>
        /// Despite the LinkList prefix, only Filter components accept this property;
        /// isLinkListProperty does not include it. A missing row reads as the enum member with
        /// value 0.
        /// </summary>
        public MobileFilterDisplayMode FilterDisplayMode
        {
            get { return (MobileFilterDisplayMode)getMobileComponentPropertyAsLong(MobileComponentProperty.LinkList_FilterDisplayMode); }
            set
            {
                SetDataObjectProperty(
                    getMobileComponentPropertyAsLong(MobileComponentProperty.LinkList_FilterDisplayMode), (long)value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.LinkList_FilterDisplayMode, v),
                    BindingEventArgs.FilterDisplayMode);
            }
        }

        /// <summary>
        /// Filter components only. CreateFilterComponentAsync sets it from the filter's database
        /// ID.
        /// </summary>
        public ItemID FilterId
        {
            get
            {
                var filterId = getMobileComponentPropertyAsLong(MobileComponentProperty.WVMobileComponentProperty_WorkFilter);
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_WorkFilter, filterId);
            }
            set
            {
                var filterId = getMobileComponentPropertyAsLong(MobileComponentProperty.WVMobileComponentProperty_WorkFilter);
                SetDataObjectProperty(
                    filterId,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WVMobileComponentProperty_WorkFilter, v),
                    BindingEventArgs.FilterId);
            }
        }

        /// <summary>
        /// For Folders - the location of object returns
        /// </summary>
        public ItemID FolderId
        {
            // Folder components only. CreateFolderComponentAsync sets it from the folder's
            // database ID.
            get
            {
                var folderId = getMobileComponentPropertyAsLong(MobileComponentProperty.Folder_FolderID);
                return GetDataObjectPropertyAsItemID(RepositoryItemType.Core_Folder, folderId);
            }
            set
            {
                var folderId = getMobileComponentPropertyAsLong(MobileComponentProperty.Folder_FolderID);
                SetDataObjectProperty(
                    folderId,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.Folder_FolderID, v),
                    BindingEventArgs.FolderId);
            }
        }

        /// <summary>
        /// If this is a Page (MobileComponentType type) it is the name of the page without '#/'. If this is a Navigate operation it is passed a #/routestring.
        /// </summary>
        public string Route
        {
            // Page components only. An unset route reads as an empty string.
            get { return getMobileComponentPropertyAsString(MobileComponentProperty.Route, true); }
            set
            {
                // The new value is lowercased with current-culture rules before the comparison, so
                // "Orders" is stored as "orders". Setting "ORDERS" afterwards therefore counts as
                // no change.
                value = value.ToLowerCurrentCulture();
                SetDataObjectProperty(
                    Route,
                    value,
                    StringComparison.InvariantCulture,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.Route, v),
                    BindingEventArgs.Route);
            }
        }

        /// <summary>
        /// For pages, the route url is the relative route url to load the WV UI optimized for the WV ROOT Page.
        /// In order for this to work, the application's package root must be set to ".\wv"
        /// </summary>
        public string RouteUrl
        {
            // Page components only. The setter lowercases the value the same way the Route setter
            // does.
            get { return getMobileComponentPropertyAsString(MobileComponentProperty.Route_Url, true); }
            set
            {
                value = value.ToLowerCurrentCulture();
                SetDataObjectProperty(
                    RouteUrl,
                    value,
                    StringComparison.InvariantCulture,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.Route_Url, v),
                    BindingEventArgs.RouteUrl);
            }
        }

        /// <summary>
        /// For pages, RelativeUrlIncludingAppNameAndRoute is the path to the page using paramized routes. 
        /// To navigate to a named route, formulate a URL path that begins with the package root folder of the application,
        /// such as "wv", then add the route.
        /// A hard-coded route, such as "wv/#/My_Choose_Page", can be used, but it would be good practice to implement
        /// route parameization to clarify what object navigates tiers of descendant pages.
        /// </summary>
        public string RelativeUrlIncludingAppNameAndRoute
        {
            // Page components only. GetRelativeUrlIncludingAppNameAndRoute builds strings of this
            // form, and the setter lowercases them before storing.
            get { return getMobileComponentPropertyAsString(MobileComponentProperty.WVMCP_RELATIVE_URL_INCLUDING_APP_NAME_AND_ROUTE, true); }
            set
            {
                value = value.ToLowerCurrentCulture();
                SetDataObjectProperty(
                    RelativeUrlIncludingAppNameAndRoute,
                    value,
                    StringComparison.InvariantCulture,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WVMCP_RELATIVE_URL_INCLUDING_APP_NAME_AND_ROUTE, v),
                    BindingEventArgs.RelativeUrlIncludingAppNameAndRoute);
            }
        }

        /// <summary>
        /// Page components only. The setter compares with case-sensitive current-culture rules.
        /// </summary>
        public string Subtitle
        {
            get { return getMobileComponentPropertyAsString(MobileComponentProperty.Subtitle, true); }
            set
            {
                SetDataObjectProperty(
                    Subtitle,
                    value,
                    StringComparison.CurrentCulture,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.Subtitle, v),
                    BindingEventArgs.Subtitle);
            }
        }

        /// <summary>
        /// Allowed on Page and Link components. The setter compares with case-sensitive invariant
        /// rules.
        /// </summary>
        public string Icon
        {
            get { return getMobileComponentPropertyAsString(MobileComponentProperty.WVMCP_ICON, true); }
            set
            {
                SetDataObjectProperty(
                    Icon,
                    value,
                    StringComparison.InvariantCulture,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WVMCP_ICON, v),
                    BindingEventArgs.Icon);
            }
        }

        /// <summary>
        /// Stored under the ClassByName property, which Page and Filter components accept. The
        /// setter is private, and CreatePageComponentAsync is its only caller here.
        /// </summary>
        public ItemID ClassId
        {
            get
            {
                var classId = getMobileComponentPropertyAsLong(MobileComponentProperty.ClassByName);
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_Class, classId);
            }
            private set
            {
                var classId = getMobileComponentPropertyAsLong(MobileComponentProperty.ClassByName);
                SetDataObjectProperty(
                    classId,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.ClassByName, v),
                    BindingEventArgs.ClassId);
            }
        }

        /// <summary>
        /// Despite the LinkListItem prefix, only Attribute components accept this property. It is a
        /// dotted address, so UpdateCopiedItemAsync and OnRepositorySavedOverrideAsync rewrite the
        /// attribute IDs inside it.
        /// </summary>
        public string ParentDataSetDataAddress
        {
            get { return getMobileComponentPropertyAsString(MobileComponentProperty.LinkListItem_ParentDataSetAddress, true); }
            set
            {
                SetDataObjectProperty(
                    ParentDataSetDataAddress,
                    value,
                    StringComparison.InvariantCultureIgnoreCase,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.LinkListItem_ParentDataSetAddress, v),
                    BindingEventArgs.ParentDataSetDataAddress);
            }
        }

        /// <summary>
        /// A document type ID held as text and wrapped with the Core_DocumentType item type.
        /// </summary>
        public ItemID DocumentType
        {
            get
            {
                var docTypeId = getMobileComponentPropertyAsLong(MobileComponentProperty.WorkView_DocType_DocType);
                return GetDataObjectPropertyAsItemID(RepositoryItemType.Core_DocumentType, docTypeId);
            }
            set
            {
                var docTypeId = getMobileComponentPropertyAsLong(MobileComponentProperty.WorkView_DocType_DocType);
                SetDataObjectProperty(
                    docTypeId,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WorkView_DocType_DocType, v),
                    BindingEventArgs.DocumentType);
            }
        }

        /// <summary>
        /// Attribute components only. Setting any filter turns off ForceReadOnly, which requires
        /// LookupFilterID to be None.
        /// </summary>
        public ItemID LookupFilterID
        {
            get
            {
                var lookupFilterId = getMobileComponentPropertyAsLong(MobileComponentProperty.Attribute_LookupFilter);
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_WorkFilter, lookupFilterId);
            }
            set
            {
                var lookupFilterId = getMobileComponentPropertyAsLong(MobileComponentProperty.Attribute_LookupFilter);
                // A change also notifies ForceReadOnly and ReadOnlyResolved, because both depend
                // on this value.
                if (SetDataObjectProperty(
                    lookupFilterId,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.Attribute_LookupFilter, v),
                    BindingEventArgs.LookupFilterID))
                {
                    OnPropertyChanged(nameof(ForceReadOnly));
                    OnPropertyChanged(nameof(ReadOnlyResolved));
                }
            }
        }

        /// <summary>
        /// The stored read-only preference. It has no setter: SetDesiredReadOnly writes it, and
        /// OnBeforeSerializeAsync calls SetDesiredReadOnly.
        /// </summary>
        public bool DesiredReadOnly
        {
            get { return getMobileComponentPropertyAsBool(MobileComponentProperty.Attribute_Readonly); }
        }

        /// <summary>
        /// True only for an Attribute component with no lookup filter whose data address parses to
        /// at least two elements. For example, an address of two attribute IDs with no lookup
        /// filter is forced read-only, while a one-element address is not.
        /// </summary>
        public bool ForceReadOnly
        {
            get
            {
                // The type test comes first on purpose. The && short-circuits, so the
                // LookupFilterID and DataAddress getters, which throw for non-Attribute types, run
                // only for attributes.
                return this.MobileComponentType == ComponentType.Attribute &&
                        this.LookupFilterID == ItemID.None &&
                        RepositoryUtils.ConvertStringToDataAddress(this.DataAddress, false).HasAtLeast(2);
            }
        }

        /// <summary>
        /// This value becomes the stored preference when OnBeforeSerializeAsync folds it back
        /// through SetDesiredReadOnly.
        /// </summary>
        public bool ReadOnlyResolved
        {
            get { return ForceReadOnly || DesiredReadOnly; }
        }

        /// <summary>
        /// Attribute components only. The value is stored as 0/1 and reads false when the row is
        /// missing.
        /// </summary>
        public bool Required
        {
            get { return getMobileComponentPropertyAsBool(MobileComponentProperty.Attribute_Required); }
            set
            {
                SetDataObjectProperty(
                    Required,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.Attribute_Required, v),
                    BindingEventArgs.Required);
            }
        }

        /// <summary>
        /// Links components only. The value is stored as 0/1.
        /// </summary>
        public bool RaisedBorder
        {
            get { return getMobileComponentPropertyAsBool(MobileComponentProperty.LinkList_RaisedBorder); }
            set
            {
                SetDataObjectProperty(
                    RaisedBorder,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.LinkList_RaisedBorder, v),
                    BindingEventArgs.RaisedBorder);
            }
        }

        /// <summary>
        /// Despite the LinkListItem prefix, only Links components accept this property;
        /// isLinkListItemProperty does not list it.
        /// </summary>
        public bool DisclosureIndicator
        {
            get { return getMobileComponentPropertyAsBool(MobileComponentProperty.LinkListItem_DisclosureIndicator); }
            set
            {
                SetDataObjectProperty(
                    DisclosureIndicator,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.LinkListItem_DisclosureIndicator, v),
                    BindingEventArgs.DisclosureIndicator);
            }
        }

        /// <summary>
        /// Warning: Do not set directly. The panel or link item, to which the target page is attached, will manage this property (even if the link item is named panel) 
        /// </summary>
        public ItemID TargetPage
        {
            // Link components only. isPanelProperty does not include Panel_TargetPage, so a Panel
            // component throws here.
            get
            {
                var targetPageId = getMobileComponentPropertyAsLong(MobileComponentProperty.Panel_TargetPage);
                return GetDataObjectPropertyAsItemID(RepositoryItemType.MobileApp_Page, targetPageId);
            }
            set
            {
                var targetPageId = getMobileComponentPropertyAsLong(MobileComponentProperty.Panel_TargetPage);
                // When the page actually changes, the designer refresh event is started without
                // waiting, so the setter returns before any handler has run.
                if (SetDataObjectProperty(
                    targetPageId,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.Panel_TargetPage, v),
                    BindingEventArgs.TargetPage))
                {
                    // Raise Event to notify/update Explorer tree's design node branch
                    AsyncUtils.RunAndDontWait(() => RefreshDesignerPageNode.FireEventAsync(this, new WVMobileComponentEventArgs(this)));
                }
            }
        }

        /// <summary>
        /// Attribute components only. As an operation property, its ID lives in the row's
        /// rmoperationid column rather than in value. getMobileComponentPropertyAsString reads it
        /// from there.
        /// </summary>
        public ItemID ViewRelationshipOperationID
        {
            get
            {
                var operationID = getMobileComponentPropertyAsLong(MobileComponentProperty.ViewRelationship);
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_Operation, operationID);
            }
            set
            {
                // The old ID is captured before the write, so the background event can report both
                // the old and the new operation.
                var operationID = getMobileComponentPropertyAsLong(MobileComponentProperty.ViewRelationship);
                if (SetDataObjectProperty(
                    operationID,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.ViewRelationship, v),
                    BindingEventArgs.ViewRelationshipOperationID))
                {
                    // The new ID is read back from the row after the write, and the change event
                    // is fired without awaiting it.
                    AsyncUtils.RunAndDontWait(() => onOperationPropertyChanged(MobileComponentProperty.ViewRelationship, operationID, getMobileComponentPropertyAsLong(MobileComponentProperty.ViewRelationship)));
                }
            }
        }

        /// <summary>
        /// Operation to trigger when a ListItem is tapped
        /// </summary>
        public ItemID TapOperationID
        {
            // Allowed on Filter and Link components. Like ViewRelationship, the ID is stored in
            // rmoperationid.
            get
            {
                var operationID = getMobileComponentPropertyAsLong(MobileComponentProperty.TapOperation);
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_Operation, operationID);
            }
            set
            {
                var operationID = getMobileComponentPropertyAsLong(MobileComponentProperty.TapOperation);
                if (SetDataObjectProperty(
                    operationID,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.TapOperation, v),
                    BindingEventArgs.TapOperationID))
                {
                    // Mirrors ViewRelationshipOperationID: only a real change fires
                    // OperationPropertyChangedEvent in the background, carrying the old and new
                    // IDs.
                    AsyncUtils.RunAndDontWait(() => onOperationPropertyChanged(MobileComponentProperty.TapOperation, operationID, getMobileComponentPropertyAsLong(MobileComponentProperty.TapOperation)));
                }
            }
        }

        /// <summary>
        /// Panel components only. The value is stored as the numeric value of
        /// System.Windows.TextAlignment, so a missing row reads as 0, which is Left.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get
            {
                return (TextAlignment)getMobileComponentPropertyAsLong(MobileComponentProperty.Label_TextAlignment);
            }
            set
            {
                SetDataObjectProperty(
                    getMobileComponentPropertyAsLong(MobileComponentProperty.Label_TextAlignment), (long)value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.Label_TextAlignment, v),
                    BindingEventArgs.TextAlignment);
            }
        }

        /// <summary>
        /// Dismiss the page when tapping anywhere on the panel
        /// </summary>
        public bool TapToDismiss
        {
            // Label components only. The value is stored as 0/1.
            get { return getMobileComponentPropertyAsBool(MobileComponentProperty.Tap_To_Dismiss); }
            set
            {
                SetDataObjectProperty(
                    TapToDismiss,
                    value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.Tap_To_Dismiss, v),
                    BindingEventArgs.TapToDismiss);
            }
        }

        /// <summary>
        /// Panel components only. CreatePanelComponentAsync sets it to Large right after creating
        /// the panel.
        /// </summary>
        public HeaderHeight HeaderHeight
        {
            get { return (Meldanix.WorkView.HeaderHeight)getMobileComponentPropertyAsLong(MobileComponentProperty.WVMCP_HEADER_HEIGHT); }
            set
            {

                SetDataObjectProperty(
                    getMobileComponentPropertyAsLong(MobileComponentProperty.WVMCP_HEADER_HEIGHT), (long)value,
                    v => addOrUpdateComponentProperty(MobileComponentProperty.WVMCP_HEADER_HEIGHT, v),
                    BindingEventArgs.HeaderHeight);
            }
        }

        #endregion//Properties

        #region Public Methods
        /// <summary>
        /// Returns null for anything but a Tab. Otherwise it returns "default" for index 0, or the
        /// index as text: the third Tab under its Tabs parent yields "2".
        /// </summary>
        public string GetDataSubroute()
        {
            if (this.MobileComponentType != Meldanix.WorkView.ComponentType.Tab)
            {
                return null;
            }

            // getTabIndex also returns 0 when there is no parent, the parent is not a Tabs, or no
            // Tab siblings exist. All of these cases map to "default".
            long tabIndex = getTabIndex();
            if (tabIndex == 0)
            {
                return "default";
            }

            return tabIndex.ToString();
        }

        /// <summary>
        /// The only writer of the Attribute_Readonly row. It raises the ReadOnly argument, which
        /// names DesiredReadOnly, and it throws for types other than Attribute.
        /// </summary>
        public void SetDesiredReadOnly(bool value)
        {
            SetDataObjectProperty(
                DesiredReadOnly,
                value,
                v => addOrUpdateComponentProperty(MobileComponentProperty.Attribute_Readonly, v),
                BindingEventArgs.ReadOnly);
        }

        /// <summary>
        /// Copies this component under parentComponent and returns the copy. Each call gets its own
        /// copy context, so nothing is shared between calls.
        /// </summary>
        public async Task<WVMobileComponent> CopyAsync(WVMobileComponent parentComponent, WVMobileApp.CopyOptions options)
        {
            WVCopyContext context = new WVCopyContext();
            // The copy goes onto the page of the target parent, not onto this component's page.
            var page = await parentComponent.GetPageAsync().ConfigureAwait(false);
            // Every copy goes through context.GetOrAdd, which is keyed by the source item. The
            // whole subtree is copied inside CopyInternalAsync before this line completes.
            var copiedComponent = (WVMobileComponent)await context.GetOrAdd(this, () => CopyInternalAsync(parentComponent.Repository, page, parentComponent, options, context));
            // FinshCopyAsync runs only after the whole tree is created. The reference fix-up below
            // needs every copy in the context so that TryGetNewItem can find it.
            await context.FinshCopyAsync().ConfigureAwait(false);

            var updateTasks = new List<Task>();
            // Each item in ItemsToUpdate fixes up its child sequences and its ID properties. The
            // updates run concurrently, and this component's repository is passed as the source
            // repository.
            foreach (var item in context.ItemsToUpdate)
            {
                updateTasks.Add(item.UpdateCopiedItemAsync(this.Repository, context));
            }
            await Task.WhenAll(updateTasks).ConfigureAwait(false);
            return copiedComponent;
        }

        /// <summary>
        /// Creates the new component first, then copies documentation, flags and properties. After
        /// that it copies, depending on the options, child components, operations and floating
        /// action buttons. Returns the new component once all child copies finish.
        /// </summary>
        internal async Task<WVMobileComponent> CopyInternalAsync(Repository repository, WVMobileAppPage page, WVMobileComponent parentComponent, WVMobileApp.CopyOptions options, WVCopyContext context)
        {
            // The copy keeps this component's type, which copyPropertiesFrom requires. The name is
            // only a starting point for createUniqueNameAsync, and the copy is attached to
            // parentComponent when one is given.
            WVMobileComponent newComponent = await createMobileComponentAsync(repository, page, parentComponent, this.MobileComponentType, this.Name, this.Label).ConfigureAwait(false);
            // Copy the Flags property
            newComponent.dataObject.flags = this.dataObject.flags;

            // Copies the documentation onto the new component before any property rows are
            // written.
            await this.InternalCopyDocumentationToAsync(newComponent).ConfigureAwait(false);

            // Copy all the properties first, this means any other objects we link to
            // should be in the copy context already
            newComponent.copyPropertiesFrom(this);

            // Child and floating action button copies are gathered here so they run concurrently
            // and are all awaited together at the end.
            List<Task<RepositoryItem>> copyTasks = new List<Task<RepositoryItem>>();
            // We have to copy the sub components after we copy the properties
            // since those properties might refer to items on this component
            // and those items need to be copied first
            if (options.CopyChildComponents)
            {
                // Only direct children are listed here. Each child's own CopyInternalAsync copies
                // its subtree under the child's copy.
                var subComponents = await GetChildComponentsAsync().ConfigureAwait(false);
                foreach (var oldSubComponent in subComponents)
                {
                    // Each child copy is attached to newComponent and stays on the same target
                    // page.
                    copyTasks.Add(context.GetOrAdd(oldSubComponent, () => oldSubComponent.CopyInternalAsync(repository, page, newComponent, options, context)));
                }
            }

            if (options.CopyOperations)
            {
                // Runs after copyPropertiesFrom, so the copied operation IDs overwrite the source
                // operation IDs that the property copy carried over.
                await newComponent.copyOperationsFromAsync(this, context).ConfigureAwait(false);
            }

            if (options.CopyFloatingActionButtons)
            {
                var fabs = await GetFloatingActionButtonsAsync().ConfigureAwait(false);
                foreach (var oldfab in fabs)
                {
                    // Each button is copied under its own current name, read before the copy
                    // starts.
                    copyTasks.Add(context.GetOrAdd(oldfab, async () => await oldfab.CopyInternalAsync(newComponent, await oldfab.GetNameAsync(), options, context)));
                }
            }
            // Waits for every child and button copy. An exception from any of them surfaces here.
            await Task.WhenAll(copyTasks).ConfigureAwait(false);

            return newComponent;
        }

        /// <summary>
        /// Copies the tap operation and the view-relationship operation of fromComponent onto this
        /// component, each only when this component's type can hold that property and the source
        /// has one set.
        /// </summary>
        private async Task copyOperationsFromAsync(WVMobileComponent fromComponent, WVCopyContext context)
        {
            await this.GetMobileAppAsync().ConfigureAwait(false);

            // Copy the operations to be triggered on edit
            if (CanHaveProperty(MobileComponentProperty.TapOperation) &&
                fromComponent.TapOperationID != ItemID.None)
            {
                // The source operation is looked up by ID in this component's repository. When it
                // cannot be found, the property keeps the ID copied by copyPropertiesFrom.
                var oldTapOp = await WVOperation.FromIDAsync(this.Repository, fromComponent.TapOperationID).ConfigureAwait(false);
                if (oldTapOp != null)
                {
                    // The operation is copied with this component as its new owner. Assigning
                    // TapOperationID then fires OperationPropertyChangedEvent in the background.
                    var tapOp = (WVOperation)await context.GetOrAdd(oldTapOp, () => oldTapOp.CopyInternalAsync(fromComponent.Repository, context, this, Meldanix.WorkView.ObjectType.MobileComponent)).ConfigureAwait(false);
                    this.TapOperationID = tapOp.ID;
                }
            }

            // Copy the operation to be triggered on construction
            if (CanHaveProperty(MobileComponentProperty.ViewRelationship) &&
                fromComponent.ViewRelationshipOperationID != ItemID.None)
            {
                var oldViewRelOp = await WVOperation.FromIDAsync(this.Repository, fromComponent.ViewRelationshipOperationID).ConfigureAwait(false);
                if (oldViewRelOp != null)
                {
                    // Same copy path as the tap operation. Here the copied ID replaces the
                    // view-relationship reference.
                    var viewRelationshipOp = (WVOperation)await context.GetOrAdd(oldViewRelOp, () => oldViewRelOp.CopyInternalAsync(fromComponent.Repository, context, this, Meldanix.WorkView.ObjectType.MobileComponent)).ConfigureAwait(false);
                    this.ViewRelationshipOperationID = viewRelationshipOp.ID;
                }
            }
        }

        /// <summary>
        /// Copies every property row this type may hold from fromComponent, writing straight into
        /// the dictionary through addOrUpdateComponentProperty. The typed setters are bypassed, so
        /// no per-property change notification is raised.
        /// </summary>
        private void copyPropertiesFrom(WVMobileComponent fromComponent)
        {
            // CanHaveProperty depends on the type, so copying between different types could write
            // rows the target does not allow. The method refuses instead.
            if (this.MobileComponentType != fromComponent.MobileComponentType)
            {
                throw new Exception($"The to and from component type must be the same.");
            }

            // Copy all of the component properties
            foreach (var propInfo in GetAllMobileComponentPropertyInfos())
            {
                // Kinds this type cannot hold are skipped. This also keeps
                // getMobileComponentProperty from throwing on the source, which has the same type.
                if (CanHaveProperty(propInfo.PropertyType))
                {
                    var dataObj = fromComponent.getMobileComponentProperty(propInfo.PropertyType);
                    if (dataObj != null)
                    {
                        // Since we are referring to specific repo items by id,
                        // and since those ids can be coming from another repo
                        // the copy that we have to perform
                        // will be done after this item has been inserted
                        // and at that point it will update
                        // the same property value to point to the correct
                        // newly created repo item
                        if (IsOperationPropertyType(propInfo.PropertyType))
                        {
                            // Operation rows keep their ID in rmoperationid, so that column is
                            // copied. Non-operation rows copy the value text.
                            var operationID = dataObj.rmoperationid;
                            addOrUpdateComponentProperty(propInfo.PropertyType, operationID);
                        }
                        else
                        {
                            var propertyValue = dataObj.value;
                            addOrUpdateComponentProperty(propInfo.PropertyType, propertyValue);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The second phase of a copy. It applies copied child and button order, then points ID and
        /// dotted-address properties at the copies made in the same context. References with no
        /// copy in the context stay unchanged.
        /// </summary>
        public async Task UpdateCopiedItemAsync(Repository copiedFromRepository, WVCopyContext context)
        {
            // When the context reports that a child sequence was copied, a refresh command is
            // executed so that the order is recorded on this component.
            if (await context.CopyChildSequenceAsync(RelationshipKeys.WorkView.MobileComponent.ChildComponent, this).ConfigureAwait(false))
            {
                await Repository.ExecuteCommandAsync(new RefreshMobileComponentChildComponentCommand(this)).ConfigureAwait(false);
            }

            // The same for floating action button order, through UpdateComponentFabSequence.
            if (await context.CopyChildSequenceAsync(RelationshipKeys.WorkView.MobileComponent.MobileFloatingActionButton, this).ConfigureAwait(false))
            {
                await Repository.ExecuteCommandAsync(new UpdateComponentFabSequence(this)).ConfigureAwait(false);
            }

            // Make sure all the object references in the properties
            // reference the correct newly created repo items
            foreach (var propInfo in _idProperties)
            {
                if (CanHaveProperty(propInfo.PropertyType))
                {
                    var propDataObject = getMobileComponentProperty(propInfo.PropertyType);
                    if (propDataObject != null)
                    {
                        RepositoryItem newItem = null;
                        // The stored ID is wrapped with the descriptor's item type, because the
                        // context looks up copies by typed ItemID.
                        ItemID idForProperty = getMobileComponentPropertyAsID(propInfo.PropertyType, propInfo.ValueItemType);
                        if (context.TryGetNewItem(idForProperty, out newItem))
                        {
                            // Only when the referenced item was copied in this operation is the
                            // value replaced with the copy's database ID as text.
                            propDataObject.value = newItem.ID.DatabaseID.ToString();
                        }
                    }
                }
            }

            foreach (var propInfo in _dottedAddressProperties)
            {
                if (CanHaveProperty(propInfo.PropertyType))
                {
                    var propDataObject = getMobileComponentProperty(propInfo.PropertyType);
                    if (propDataObject != null)
                    {
                        // We have to update an dotted address property like SourceAttribute that is a dotted address since
                        // it could potentially contain IDs from the original copy repohiveitem and needs replaced with the correct
                        // ids from the new copied repo
                        var oldDataAddress = getMobileComponentPropertyAsString(propInfo.PropertyType);
                        // Each element of the address is treated as an attribute ID and looked up
                        // among the copies.
                        var originalDataAddress = RepositoryUtils.ConvertStringToDataAddress(oldDataAddress, false);
                        List<long> dataAddressRecreated = new List<long>();
                        bool foundValueInRepo = false;
                        foreach (var dataAddressEntry in originalDataAddress)
                        {
                            ItemID itemID = new ItemID(RepositoryItemType.WorkView_Attribute, dataAddressEntry);
                            RepositoryItem newItem = null;
                            bool found = context.TryGetNewItem(itemID, out newItem);
                            if (found)
                            {
                                foundValueInRepo = true;
                                dataAddressRecreated.Add(newItem.DatabaseID);
                            }
                            else
                            {
                                // Elements with no copy keep the original ID. For example, an
                                // address of IDs 10 and 20 where only 20 has a copy, 55, becomes
                                // 10 and 55.
                                dataAddressRecreated.Add(dataAddressEntry);
                            }
                        }

                        // The property is rewritten only when at least one element was replaced.
                        // An address that refers to nothing copied keeps its exact original text.
                        if (foundValueInRepo)
                        {
                            string newDataAddress = RepositoryUtils.ConvertDataAddressToString(dataAddressRecreated);
                            propDataObject.value = newDataAddress;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds, to the base descendants, each top-level operation of this component together with
        /// that operation's own descendants. Operation IDs that no longer resolve are skipped.
        /// </summary>
        protected override async Task<IEnumerable<RepositoryItem>> GetDecendantsOverrideAsync(CancellationToken cancellation)
        {
            var baseItems = (await base.GetDecendantsOverrideAsync(cancellation).ConfigureAwait(false)).ToList();
            var operationInfos = await getOperationsForComponentAsync(false).ConfigureAwait(false);
            foreach (var operationInfo in operationInfos)
            {
                if (operationInfo.Operation != null)
                {
                    baseItems.Add(operationInfo.Operation);
                    baseItems.AddRange(await operationInfo.Operation.GetDecendantsAsync(cancellation).ConfigureAwait(false));
                }
            }
            return baseItems;
        }

        /// <summary>
        /// Formats the name and the parent app's version as "{name} v{version}", for example
        /// "Orders v3".
        /// </summary>
        public async Task<string> GetVersionStringAsync(CancellationToken cancellation = default(CancellationToken))
        {
            var parentApp = await GetMobileAppAsync(cancellation).ConfigureAwait(false);
            var name = await GetNameAsync().ConfigureAwait(false);
            return string.Format("{0} v{1}", name, parentApp.AppVersion);
        }

        /// <summary>
        /// The two property kinds whose IDs are stored in rmoperationid. IsOperationPropertyType
        /// reads this sequence, so the read and write paths pick their column from it.
        /// </summary>
        private static IEnumerable<MobileComponentProperty> OperationProperties
        {
            get
            {
                yield return MobileComponentProperty.TapOperation;
                yield return MobileComponentProperty.ViewRelationship;
            }
        }

        /// <summary>
        /// Rejects non-operation kinds with ArgumentException before the switch. The typed getters
        /// it calls still throw when this component's type cannot hold the property.
        /// </summary>
        public ItemID GetOperationID(MobileComponentProperty property)
        {
            if (!IsOperationPropertyType(property))
            {
                throw new ArgumentException($"Property type {property} is not an operation type");
            }

            switch (property)
            {
                case MobileComponentProperty.TapOperation:
                    return TapOperationID;
                case MobileComponentProperty.ViewRelationship:
                    return ViewRelationshipOperationID;
                default:
                    throw new Exception($"Unsupported operation type {property}");
            }
        }

        /// <summary>
        /// Unlike GetOperationID there is no ArgumentException check up front. A non-operation kind
        /// reaches the default branch and throws a plain Exception.
        /// </summary>
        public void SetOperationID(MobileComponentProperty property, ItemID operationID)
        {
            switch (property)
            {
                case MobileComponentProperty.TapOperation:
                    TapOperationID = operationID;
                    break;
                case MobileComponentProperty.ViewRelationship:
                    ViewRelationshipOperationID = operationID;
                    break;
                default:
                    throw new Exception($"Unsupported operation type {property}");
            }
        }
        /// <summary>
        /// A linear scan of the two-item sequence. Both addOrUpdateComponentProperty and
        /// getMobileComponentPropertyAsString branch on this result to choose between rmoperationid
        /// and value.
        /// </summary>
        public static bool IsOperationPropertyType(Meldanix.WorkView.MobileComponentProperty propType)
        {
            return OperationProperties.Contains(propType);
        }
        #endregion//Public Methods

        #region Internal Types
        /// <summary>
        /// An immutable pair of flags, set once in the constructor.
        /// </summary>
        public class RouteOrUrlInUseResult
        {
            public bool RouteInUse { get; private set; }
            public bool RouteUrlInUse { get; private set; }

            public RouteOrUrlInUseResult(bool routeInUse, bool routeUrlInUse)
            {
                this.RouteInUse = routeInUse;
                this.RouteUrlInUse = routeUrlInUse;
            }
        }

        /// <summary>
        /// Links an operation to the component and the property slot it came from. Suboperations
        /// carry the slot of their top-level operation, and Operation is null when the stored ID
        /// does not resolve.
        /// </summary>
        public class OperationInfo
        {

            public MobileComponentProperty OpType { get; private set; }
            public WVOperation Operation { get; private set; }
            public WVMobileComponent SourceComponent { get; private set; }

            public OperationInfo(WVMobileComponent sourceComponent, MobileComponentProperty opType, WVOperation op)
            {
                OpType = opType;
                Operation = op;
                SourceComponent = sourceComponent;
            }
        }

        /// <summary>
        /// One cached change-notification argument per bindable property, each built from a
        /// property expression. The setters pass these to SetDataObjectProperty. ReadOnly names
        /// DesiredReadOnly.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly System.ComponentModel.PropertyChangedEventArgs ParentComponent = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.ParentComponentID);
            public static readonly System.ComponentModel.PropertyChangedEventArgs PageID = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.PageID);
            public static readonly System.ComponentModel.PropertyChangedEventArgs MobileComponentType = PropertyHelper.CreateEventArg<WVMobileComponent, Meldanix.WorkView.ComponentType>(o => o.MobileComponentType);
            public static readonly System.ComponentModel.PropertyChangedEventArgs DataAddress = PropertyHelper.CreateEventArg<WVMobileComponent, string>(o => o.DataAddress);
            public static readonly System.ComponentModel.PropertyChangedEventArgs Label = PropertyHelper.CreateEventArg<WVMobileComponent, string>(o => o.Label);
            public static readonly System.ComponentModel.PropertyChangedEventArgs FilterDisplayMode = PropertyHelper.CreateEventArg<WVMobileComponent, MobileFilterDisplayMode>(o => o.FilterDisplayMode);
            public static readonly System.ComponentModel.PropertyChangedEventArgs FilterId = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.FilterId);
            public static readonly System.ComponentModel.PropertyChangedEventArgs FolderId = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.FolderId);
            public static readonly System.ComponentModel.PropertyChangedEventArgs Route = PropertyHelper.CreateEventArg<WVMobileComponent, string>(o => o.Route);
            public static readonly System.ComponentModel.PropertyChangedEventArgs RouteUrl = PropertyHelper.CreateEventArg<WVMobileComponent, string>(o => o.RouteUrl);
            public static readonly System.ComponentModel.PropertyChangedEventArgs Subtitle = PropertyHelper.CreateEventArg<WVMobileComponent, string>(o => o.Subtitle);
            public static readonly System.ComponentModel.PropertyChangedEventArgs Icon = PropertyHelper.CreateEventArg<WVMobileComponent, string>(o => o.Icon);
            public static readonly System.ComponentModel.PropertyChangedEventArgs ClassId = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.ClassId);
            public static readonly System.ComponentModel.PropertyChangedEventArgs ParentDataSetDataAddress = PropertyHelper.CreateEventArg<WVMobileComponent, string>(o => o.ParentDataSetDataAddress);
            public static readonly System.ComponentModel.PropertyChangedEventArgs DocumentType = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.DocumentType);
            public static readonly System.ComponentModel.PropertyChangedEventArgs LookupFilterID = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.LookupFilterID);
            public static readonly System.ComponentModel.PropertyChangedEventArgs ReadOnly = PropertyHelper.CreateEventArg<WVMobileComponent, bool>(o => o.DesiredReadOnly);
            public static readonly System.ComponentModel.PropertyChangedEventArgs Required = PropertyHelper.CreateEventArg<WVMobileComponent, bool>(o => o.Required);
            public static readonly System.ComponentModel.PropertyChangedEventArgs RaisedBorder = PropertyHelper.CreateEventArg<WVMobileComponent, bool>(o => o.RaisedBorder);
            public static readonly System.ComponentModel.PropertyChangedEventArgs DisclosureIndicator = PropertyHelper.CreateEventArg<WVMobileComponent, bool>(o => o.DisclosureIndicator);
            public static readonly System.ComponentModel.PropertyChangedEventArgs TargetPage = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.TargetPage);
            public static readonly System.ComponentModel.PropertyChangedEventArgs TapOperationID = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.TapOperationID);
            public static readonly System.ComponentModel.PropertyChangedEventArgs TextAlignment = PropertyHelper.CreateEventArg<WVMobileComponent, System.Windows.TextAlignment>(o => o.TextAlignment);
            public static readonly System.ComponentModel.PropertyChangedEventArgs TapToDismiss = PropertyHelper.CreateEventArg<WVMobileComponent, bool>(o => o.TapToDismiss);
            public static readonly System.ComponentModel.PropertyChangedEventArgs ViewRelationshipOperationID = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.ViewRelationshipOperationID);
            public static readonly System.ComponentModel.PropertyChangedEventArgs KeepObjectContext = PropertyHelper.CreateEventArg<WVMobileComponent, bool>(o => o.KeepObjectContext);
            public static readonly System.ComponentModel.PropertyChangedEventArgs ConstrainToParentRelationshipAttribute = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.ConstrainToParentRelationshipAttribute);
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowAddToList = PropertyHelper.CreateEventArg<WVMobileComponent, bool>(o => o.AllowAddToList);
            public static readonly System.ComponentModel.PropertyChangedEventArgs SourceAttributeID = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.SourceAttributeID);
            public static readonly System.ComponentModel.PropertyChangedEventArgs LinkedAttributeID = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.LinkedAttributeID);
            public static readonly System.ComponentModel.PropertyChangedEventArgs AddToListFilterID = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.AddToListFilterID);
            public static readonly System.ComponentModel.PropertyChangedEventArgs ContextClassID = PropertyHelper.CreateEventArg<WVMobileComponent, ItemID>(o => o.ContextClassID);
            public static readonly System.ComponentModel.PropertyChangedEventArgs FullScreen = PropertyHelper.CreateEventArg<WVMobileComponent, bool>(o => o.FullScreen);
            public static readonly System.ComponentModel.PropertyChangedEventArgs ImageTapAction = PropertyHelper.CreateEventArg<WVMobileComponent, Meldanix.WorkView.ImageTapAction>(o => o.ImageTapAction);
            public static readonly System.ComponentModel.PropertyChangedEventArgs ButtonLabel = PropertyHelper.CreateEventArg<WVMobileComponent, string>(o => o.ButtonLabel);
            public static readonly System.ComponentModel.PropertyChangedEventArgs Guid = PropertyHelper.CreateEventArg<WVMobileComponent, System.Guid>(o => o.Guid);
            public static readonly System.ComponentModel.PropertyChangedEventArgs HeaderHeight = PropertyHelper.CreateEventArg<WVMobileComponent, Meldanix.WorkView.HeaderHeight>(o => o.HeaderHeight);
            public static readonly System.ComponentModel.PropertyChangedEventArgs RelativeUrlIncludingAppNameAndRoute = PropertyHelper.CreateEventArg<WVMobileComponent, string>(o => o.RelativeUrlIncludingAppNameAndRoute);
        }
        #endregion Internal Types

        #region Private Types
        /// <summary>
        /// Each field gets an event ID from RegisterRepositoryItemEvent during static
        /// initialization. The event properties above pass these IDs to GetEventManager.
        /// </summary>
        private static class EventTypes
        {
            public static readonly int ChildComponentAttached = RegisterRepositoryItemEvent();
            public static readonly int ChildComponentDetached = RegisterRepositoryItemEvent();
            public static readonly int ChildComponentSequenceChanged = RegisterRepositoryItemEvent();
            public static readonly int OperationPropertyChanged = RegisterRepositoryItemEvent();
            public static readonly int DesignerNodeRefreshRequired = RegisterRepositoryItemEvent();
            public static readonly int FabAttached = RegisterRepositoryItemEvent();
            public static readonly int FabDetached = RegisterRepositoryItemEvent();
        }
        #endregion Private Types

        #region Private Methods and Delegates
        /// <summary>
        /// The accessors handed to the base constructor. ID maps to mobilecomponentid and name maps
        /// to mobilecomptitle.
        /// </summary>
        private static readonly Func<FenteLor.rmmobilecomponent, long> fnGetID = o => o.mobilecomponentid;
        private static readonly Action<FenteLor.rmmobilecomponent, long> fnSetID = (o, v) => o.mobilecomponentid = v;
        private static readonly Func<FenteLor.rmmobilecomponent, string> fnGetName = o => o.mobilecomptitle;
        private static readonly Action<FenteLor.rmmobilecomponent, string> fnSetName = (o, v) => o.mobilecomptitle = v;
        /// <summary>
        /// Cache for the Guid getter. It is only ever filled, never cleared.
        /// </summary>
        private Guid? _guid;
        /// <summary>
        /// The working set of property rows, one per property kind. initializeProperties builds it,
        /// and every property accessor reads or writes it, so it must exist before any of them
        /// runs. OnBeforeSerializeAsync copies it back into the item's data objects.
        /// </summary>
        private ConcurrentDictionary<MobileComponentProperty, FenteLor.rmmobilecomponentprop> _propToValue;


        /// <summary>
        /// Throws when the kind is not allowed for this type. Returns null, rather than throwing,
        /// when the kind is allowed but has no row yet.
        /// </summary>
        private FenteLor.rmmobilecomponentprop getMobileComponentProperty(MobileComponentProperty property)
        {
            if (!CanHaveProperty(property))
            {
                throw new Exception($"Cannot get {property} property because it is not valid for components of type {MobileComponentType}");
            }

            _propToValue.TryGetValue(property, out var dataObj);
            return dataObj;
        }

        /// <summary>
        /// Any non-zero number reads as true, so "1" is true and a missing row, read as 0, is
        /// false.
        /// </summary>
        private bool getMobileComponentPropertyAsBool(MobileComponentProperty property)
        {
            return Convert.ToBoolean(getMobileComponentPropertyAsLong(property));
        }

        /// <summary>
        /// A missing row or empty text reads as 0. Any other text goes through Convert.ToInt64,
        /// which throws FormatException for non-numeric text.
        /// </summary>
        private long getMobileComponentPropertyAsLong(MobileComponentProperty property)
        {
            var value = getMobileComponentPropertyAsString(property, false);
            if (String.IsNullOrEmpty(value))
            {
                return 0;
            }

            return Convert.ToInt64(value);
        }

        /// <summary>
        /// A missing row yields "" or null depending on returnEmptyIfNull. Operation properties
        /// return their rmoperationid as text, so callers get one string form for both storage
        /// columns.
        /// </summary>
        private string getMobileComponentPropertyAsString(MobileComponentProperty property, bool returnEmptyIfNull = true)
        {
            var propertyData = getMobileComponentProperty(property);
            if (propertyData == null)
            {
                return returnEmptyIfNull ? String.Empty : null;
            }
            else if (IsOperationPropertyType(property))
            {
                return propertyData.rmoperationid.ToString();
            }

            return propertyData.value;
        }

        /// <summary>
        /// Parses the stored value as a long and wraps it with the given item type, so 0 becomes
        /// whatever GetDataObjectPropertyAsItemID yields for 0.
        /// </summary>
        private ItemID getMobileComponentPropertyAsID(MobileComponentProperty property, RepositoryItemType itemType)
        {
            long id = getMobileComponentPropertyAsLong(property);
            return GetDataObjectPropertyAsItemID(itemType, id);
        }

        /// <summary>
        /// Blocks on two repository lookups. The result is this component's position among only the
        /// Tab-typed children of a Tabs parent, so non-Tab siblings do not shift the index.
        /// </summary>
        private long getTabIndex()
        {
            if (this.ParentComponentID != ItemID.None)
            {
                var parentMobileComponent = AsyncUtils.RunSynchronously(() => WVMobileComponent.FromIDAsync(this.Repository, this.ParentComponentID));
                if (parentMobileComponent?.MobileComponentType == Meldanix.WorkView.ComponentType.Tabs)
                {
                    var allComponents = AsyncUtils.RunSynchronously(() => parentMobileComponent.GetChildComponentsAsync());
                    if (allComponents.Any( x => x.MobileComponentType == Meldanix.WorkView.ComponentType.Tab ))
                    {
                        // The children are filtered to Tab components before IndexOf. With
                        // children Tab, Label, Tab, the second Tab is at index 1.
                        return allComponents.Where(x => x.MobileComponentType == Meldanix.WorkView.ComponentType.Tab)
                                 .ToList().IndexOf(this);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Collects the tap and view-relationship operations, in that order, for every slot this
        /// type allows and has set. With includeChildOperations, it also adds each resolved
        /// operation's suboperations under the same slot.
        /// </summary>
        private async Task<IEnumerable<OperationInfo>> getOperationsForComponentAsync(bool includeChildOperations)
        {
            List<OperationInfo> operationInfos = new List<OperationInfo>();

            foreach (var operationProperty in OperationProperties)
            {
                // CanHaveProperty is checked first, because GetOperationID calls typed getters
                // that throw for types without that slot.
                if (CanHaveProperty(operationProperty) && GetOperationID(operationProperty) != ItemID.None)
                {
                    // Get the specified operation
                    WVOperation op = await WVOperation.FromIDAsync(this.Repository, GetOperationID(operationProperty)).ConfigureAwait(false);
                    var opInfo = new OperationInfo(this, operationProperty, op);
                    operationInfos.Add(opInfo);

                    // If choose, gather all the suboperations
                    if (includeChildOperations && op != null)
                    {
                        var subops = await op.GetSubOperationsAsync().ConfigureAwait(false);
                        foreach (var subop in subops)
                        {
                            var subOpInfo = new OperationInfo(this, operationProperty, subop);
                            operationInfos.Add(subOpInfo);
                        }
                    }
                }
            }

            return operationInfos;
        }

        /// <summary>
        /// Returns a completed null task when this type cannot hold a target page or none is set.
        /// The CanHaveProperty test guards the TargetPage getter, which would throw on other types.
        /// </summary>
        public Task<WVMobileAppPage> GetTargetPageAsync()
        {
            if (CanHaveProperty(MobileComponentProperty.Panel_TargetPage) &&
                TargetPage != ItemID.None)
            {
                return WVMobileAppPage.FromIDAsync(this.Repository, TargetPage);
            }
            return Task.FromResult<WVMobileAppPage>(null);
        }

        /// <summary>
        /// Only the operations set directly on this component, without their suboperations.
        /// </summary>
        public async Task<IEnumerable<OperationInfo>> GetTopLevelOperationsForComponent()
        {
            return await getOperationsForComponentAsync(false).ConfigureAwait(false);
        }

        /// <summary>
        /// The direct operations plus every suboperation of each resolved one.
        /// </summary>
        public async Task<IEnumerable<OperationInfo>> GetAllOperationsForComponent()
        {
            return await getOperationsForComponentAsync(true).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs the same relationship query as GetFloatingActionButtonsAsync.
        /// </summary>
        public Task<IEnumerable<WVMobileFloatingActionButton>> GetChildFloatingActionButtons(CancellationToken cancellation = default(CancellationToken))
        {
            return Repository.RelationshipManager.GetChildrenAsync<WVMobileFloatingActionButton>(this, RelationshipKeys.WorkView.MobileComponent.MobileFloatingActionButton, cancellation);
        }

        /// <summary>
        /// Stores true as "1" and false as "0", by way of the long overload.
        /// </summary>
        private void addOrUpdateComponentProperty(MobileComponentProperty property, bool value)
        {
            addOrUpdateComponentProperty(property, Convert.ToInt64(value));
        }

        private void addOrUpdateComponentProperty(MobileComponentProperty property, long value)
        {
            addOrUpdateComponentProperty(property, value.ToString());
        }

        /// <summary>
        /// The single writer of property rows. It throws when this type cannot hold the kind, and
        /// creates the row on first use.
        /// </summary>
        private void addOrUpdateComponentProperty(MobileComponentProperty property, string value)
        {
            if (!CanHaveProperty(property))
            {
                throw new Exception($"Cannot set {property} property because it is not valid for components of type {MobileComponentType}");
            }

            // A missing row is created with a freshly allocated property ID, linked to this
            // component's database ID and with zero flags. An existing row is reused, so each kind
            // keeps one row.
            var propertyData = _propToValue.GetOrAdd(property, c => new FenteLor.rmmobilecomponentprop()
            {
                componentproperty = (long)property,
                mobilecomppropid = Repository.AllocateNewID(RepositoryItemType.MobileComponentProperty),
                mobilecomponentid = this.DatabaseID,
                flags = 0
            });

            if (propertyData != null)
            {
                // Operation kinds parse the text into rmoperationid, and Convert.ToInt64 throws
                // for non-numeric text. All other kinds store the string in value.
                if (IsOperationPropertyType(property))
                {
                    propertyData.rmoperationid = Convert.ToInt64(value);
                }
                else
                {
                    propertyData.value = value;
                }
            }
        }
        #endregion Private Methods and Delegates

        #region RepositoryItem Overrides
        /// <summary>
        /// Prepares the item for saving. For types with a read-only row, it stores the resolved
        /// read-only state. It then replaces the item's property data objects with the dictionary's
        /// rows, trimming trailing whitespace from each value.
        /// </summary>
        protected internal override Task OnBeforeSerializeAsync(CancellationToken cancellation = default(CancellationToken))
        {
            if (this.CanHaveProperty(MobileComponentProperty.Attribute_Readonly))
            {
                // Folds any forced read-only into the stored preference, so a saved attribute
                // whose address forces read-only always carries the read-only flag.
                this.SetDesiredReadOnly(ReadOnlyResolved);
            }

            // Serialize the properties
            if (_propToValue != null)
            {
                // Removing the old data objects first leaves the item with exactly the
                // dictionary's rows, with no stale copies alongside them.
                this.RemoveDataObjectsOfType<FenteLor.rmmobilecomponentprop>();
                foreach (var propInfo in _propToValue.Values)
                {
                    // Trailing whitespace is trimmed on save. A row whose value was never set,
                    // such as an operation row, keeps its null value.
                    propInfo.value = propInfo.value?.TrimEnd();
                    this.AddDataObject(propInfo);
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Scopes the component to the mobile app that owns its page. The list stays empty when the
        /// page cannot be loaded.
        /// </summary>
        public async Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation = default(CancellationToken))
        {
            ScopedToIdList scopeList = new ScopedToIdList();
            // this type of item is scoped to the parent app
            var page = await WVMobileAppPage.FromIDAsync(this.Repository, this.PageID, cancellation).ConfigureAwait(false);

            if (page != null) // could be null if we are in the middle of a copy operation and haven't set the page yet
            {
                scopeList.Add(page.MobileAppID);
            }

            return scopeList;
        }

        /// <summary>
        /// After the base save handling, passes every stored dotted address and every ID property
        /// through the base-class update helpers. Unlike the copy fix-up, this reads the dictionary
        /// directly, without CanHaveProperty checks.
        /// </summary>
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            await base.OnRepositorySavedOverrideAsync(postSaveCtx).ConfigureAwait(false);

            // After the save we want to make sure we have updated our dotted value addresses
            // and repo id properties to point to the actual repo item that was just created.
            // This usually is neccessary when a user copies and pastes or copy item(s) from app to app
            foreach (var propInfo in _dottedAddressProperties)
            {
                FenteLor.rmmobilecomponentprop propDataObject = null;
                if (_propToValue.TryGetValue(propInfo.PropertyType, out propDataObject))
                {
                    // Every dotted-address row that exists in the dictionary is rewritten with
                    // whatever GetUpdatedDataAddressAsync returns for it.
                    propDataObject.value = await GetUpdatedDataAddressAsync(propDataObject.value).ConfigureAwait(false);
                }
            }

            foreach (var propInfo in _idProperties)
            {
                FenteLor.rmmobilecomponentprop propDataObject = null;
                long idAsLng;
                // Only values that parse as a long are updated. Operation rows, whose IDs live in
                // rmoperationid rather than value, do not parse and are skipped.
                if (_propToValue.TryGetValue(propInfo.PropertyType, out propDataObject) && long.TryParse(propDataObject.value, out idAsLng))
                {
                    propDataObject.value = Convert.ToString(await GetUpdatedDatabaseIDAsync(propInfo.ValueItemType, idAsLng).ConfigureAwait(false));
                }
            }
        }

        /// <summary>
        /// Lists the items this component refers to: each non-None ID property and every element of
        /// each dotted address, as attribute IDs. The HashSet drops duplicates.
        /// </summary>
        protected override async Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation = default(CancellationToken))
        {
            var dependencies = new HashSet<ItemID>();

            // Do we care about delete dependencies for this mobile app? 
            // No? Return an empty list of dependencies
            if (!await WVMobileApp.ConsiderDeleteDependenciesAsync(await GetMobileAppAsync(cancellation).ConfigureAwait(false)).ConfigureAwait(false))
            {
                // When the app does not consider delete dependencies, the empty set is returned
                // and no properties are read.
                return dependencies;
            }

            foreach (var prop in _idProperties)
            {
                if (CanHaveProperty(prop.PropertyType))
                {
                    ItemID id = getMobileComponentPropertyAsID(prop.PropertyType, prop.ValueItemType);
                    if (id != ItemID.None)
                    {
                        dependencies.Add(id);
                    }
                }
            }

            foreach (var prop in _dottedAddressProperties)
            {
                if (CanHaveProperty(prop.PropertyType))
                {
                    var propVal = getMobileComponentPropertyAsString(prop.PropertyType);
                    var dataAddress = RepositoryUtils.ConvertStringToDataAddress(propVal, false);
                    foreach (var elem in dataAddress)
                    {
                        dependencies.Add(new ItemID(RepositoryItemType.WorkView_Attribute, elem));
                    }
                }
            }
            return dependencies;
        }

        /// <summary>
        /// Works on raw property rows without a component instance, adding every referenced item to
        /// currentList. Rows with blank values are skipped, and so are kinds found in neither the
        /// ID list nor the dotted-address list.
        /// </summary>
        internal static void GetReferencedItemIDs(IEnumerable<FenteLor.rmmobilecomponentprop> properties, HashSet<ItemID> currentList)
        {
            // Scan the appropriate properties for references
            foreach (var dataObj in properties.Where(o => !String.IsNullOrWhiteSpace(o.value)))
            {
                var propertyEnum = (Meldanix.WorkView.MobileComponentProperty)dataObj.componentproperty;
                var idProp = _idProperties.FirstOrDefault(o => o.PropertyType == propertyEnum);
                // If the property is a single ID property, get the referenced item
                if (idProp != null)
                {
                    // The value is parsed with Convert.ToInt64, which throws on non-numeric text,
                    // and typed by the descriptor's item type.
                    currentList.Add(new ItemID(idProp.ValueItemType, Convert.ToInt64(dataObj.value)));
                }
                else
                {
                    // If it is a dotted address property, parse the property and get all the referenced items
                    var addrProp = _dottedAddressProperties.FirstOrDefault(o => o.PropertyType == propertyEnum);
                    if (addrProp != null)
                    {
                        var dataAddress = RepositoryUtils.ConvertStringToDataAddress(dataObj.value, false);
                        foreach (var addrPath in dataAddress)
                        {
                            // Each dotted-address element is recorded as a WorkView attribute
                            // reference, just as GetDependenciesOverrideAsync does.
                            currentList.Add(new ItemID(RepositoryItemType.WorkView_Attribute, addrPath));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only Page components can qualify. A page counts when HasLessThan(2, true) holds for its
        /// children and one of them is a Filter, so with fewer than two children that means a
        /// single Filter child.
        /// </summary>
        public async Task<bool> IsFilterPageComponentAsync(CancellationToken cancellation = default(CancellationToken))
        {
            if (this.MobileComponentType != Meldanix.WorkView.ComponentType.Page)
            {
                return false;
            }

            var childComponents = await GetChildComponentsAsync().ConfigureAwait(false);
            return childComponents.HasLessThan(2, true) &&
                childComponents.Any(o => o.MobileComponentType == Meldanix.WorkView.ComponentType.Filter);
        }

        /// <summary>
        /// Parses DataAddress and passes it on. The DataAddress getter throws for types other than
        /// Attribute.
        /// </summary>
        public Task<WVAttribute> GetFirstAttributeAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return WVAttribute.GetFirstAttributeAsync(this.Repository, RepositoryUtils.ConvertStringToDataAddress(this.DataAddress, true), cancellation);
        }

        /// <summary>
        /// Resolves every element of the data address to its attribute, through the same parsing
        /// GetFirstAttributeAsync uses.
        /// </summary>
        public Task<IReadOnlyList<WVAttribute>> GetAttributesAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return WVAttribute.FromDottedAddressAsync(this.Repository, RepositoryUtils.ConvertStringToDataAddress(this.DataAddress, true), cancellation);
        }

        /// <summary>
        /// Single source of which properties each component type may hold. The getters, setters and
        /// copy logic all throw or skip based on this. Button and Card accept only the label;
        /// other unlisted types fall to default and allow no properties.
        /// </summary>
        public bool CanHaveProperty(MobileComponentProperty property)
        {
            // Page accepts routes, URLs, subtitle, icon, class and GUID. Filter accepts filter,
            // tap operation, class, display mode and the add-to-list settings. Panel accepts text
            // alignment and header height, Attribute the address, lookup and input settings, Links
            // the border and indicator, Link the tap, icon and target page, Label tap-to-dismiss,
            // and Folder the folder ID. Tabs and Tab accept only the label.
            switch (this.MobileComponentType)
            {
                case Meldanix.WorkView.ComponentType.Page:
                    return this.isPageProperty(property);
                case Meldanix.WorkView.ComponentType.Filter:
                    return this.isFilterProperty(property);
                case Meldanix.WorkView.ComponentType.Panel:
                    return this.isPanelProperty(property);
                case Meldanix.WorkView.ComponentType.Attribute:
                    return this.isAttributeProperty(property);
                case Meldanix.WorkView.ComponentType.Links:
                    return this.isLinkListProperty(property);
                case Meldanix.WorkView.ComponentType.Link:
                    return this.isLinkListItemProperty(property);
                case Meldanix.WorkView.ComponentType.Tabs:
                    return this.isTabsProperty(property);
                case Meldanix.WorkView.ComponentType.Tab:
                    return this.isTabProperty(property);
                case Meldanix.WorkView.ComponentType.Label:
                    return this.isLabelProperty(property);
                case Meldanix.WorkView.ComponentType.Folder:
                    return this.isFolderProperty(property);
                case Meldanix.WorkView.ComponentType.Button:
                case Meldanix.WorkView.ComponentType.Card:
                    return this.isAllProperty(property);
                default:
                    return false;
            }
        }

        /// <summary>
        /// The label plus Tap_To_Dismiss.
        /// </summary>
        private bool isLabelProperty(Meldanix.WorkView.MobileComponentProperty property)
        {
            if (isAllProperty(property))
                return true;

            switch (property)
            {
                case MobileComponentProperty.Tap_To_Dismiss:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The label plus Folder_FolderID.
        /// </summary>
        private bool isFolderProperty(Meldanix.WorkView.MobileComponentProperty property)
        {
            if (isAllProperty(property))
                return true;

            switch (property)
            {
                case MobileComponentProperty.Folder_FolderID:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Tabs components accept nothing beyond the shared label.
        /// </summary>
        private bool isTabsProperty(Meldanix.WorkView.MobileComponentProperty property)
        {
            if (isAllProperty(property))
                return true;

            return false;
        }
        /// <summary>
        /// A single Tab likewise accepts only the label.
        /// </summary>
        private bool isTabProperty(Meldanix.WorkView.MobileComponentProperty property)
        {
            if (isAllProperty(property))
                return true;

            return false;
        }

        /// <summary>
        /// The shared base of every type's list. Only WVMCP_LABEL passes here, so every listed
        /// type, including Button and Card, can carry a label.
        /// </summary>
        private bool isAllProperty(Meldanix.WorkView.MobileComponentProperty property)
        {
            switch (property)
            {
                case MobileComponentProperty.WVMCP_LABEL:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The label plus RaisedBorder and DisclosureIndicator.
        /// </summary>
        private bool isLinkListProperty(Meldanix.WorkView.MobileComponentProperty property)
        {
            if (isAllProperty(property))
                return true;

            switch (property)
            {
                case MobileComponentProperty.LinkList_RaisedBorder:
                case MobileComponentProperty.LinkListItem_DisclosureIndicator:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The label plus TapOperation, WVMCP_ICON and Panel_TargetPage.
        /// </summary>
        private bool isLinkListItemProperty(Meldanix.WorkView.MobileComponentProperty property)
        {
            if (isAllProperty(property))
                return true;

            switch (property)
            {
                case MobileComponentProperty.TapOperation:
                case MobileComponentProperty.WVMCP_ICON:
                case MobileComponentProperty.Panel_TargetPage:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Attribute components carry the most settings: the data address, view relationship,
        /// parent data set, lookup filter, read-only, required, full screen, image tap action and
        /// button label.
        /// </summary>
        private bool isAttributeProperty(Meldanix.WorkView.MobileComponentProperty property)
        {
            if (isAllProperty(property))
                return true;

            switch (property)
            {
                case MobileComponentProperty.Attribute_DataAddress:
                case MobileComponentProperty.ViewRelationship:
                case MobileComponentProperty.LinkListItem_ParentDataSetAddress:
                case MobileComponentProperty.Attribute_LookupFilter:
                case MobileComponentProperty.Attribute_Readonly:
                case MobileComponentProperty.Attribute_Required:
                case MobileComponentProperty.WVMCP_FULL_SCREEN:
                case MobileComponentProperty.WVMCP_IMAGE_TAP_ACTION:
                case MobileComponentProperty.WVMCP_BUTTON_LABEL:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The label plus Label_TextAlignment and WVMCP_HEADER_HEIGHT.
        /// </summary>
        private bool isPanelProperty(Meldanix.WorkView.MobileComponentProperty property)
        {
            if (isAllProperty(property))
                return true;
            switch (property)
            {
                case MobileComponentProperty.Label_TextAlignment:
                case MobileComponentProperty.WVMCP_HEADER_HEIGHT:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The label plus the filter, tap operation, class, display mode, parent constraint, source
        /// and linked attributes, add-to-list filter and context class.
        /// </summary>
        private bool isFilterProperty(Meldanix.WorkView.MobileComponentProperty property)
        {
            if (isAllProperty(property))
                return true;

            switch (property)
            {
                case MobileComponentProperty.WVMobileComponentProperty_WorkFilter:
                case MobileComponentProperty.TapOperation:
                case MobileComponentProperty.ClassByName:
                case MobileComponentProperty.LinkList_FilterDisplayMode:
                case MobileComponentProperty.WVMCP_CONSTRAIN_TO_PARENT_RELATIONSHIP_ATTRIBUTE:
                case MobileComponentProperty.WVMCP_SOURCE_ATTRIBUTE_ID:
                case MobileComponentProperty.WVMCP_LINKED_ATTRIBUTE_ID:
                case MobileComponentProperty.WVMCP_ADD_TO_LIST_FILTER:
                case MobileComponentProperty.WVMCP_CONTEXT_CLASS:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The label plus Route, Route_Url, Subtitle, WVMCP_ICON, ClassByName, WVMCP_GUID and the
        /// relative URL.
        /// </summary>
        private bool isPageProperty(Meldanix.WorkView.MobileComponentProperty property)
        {
            if (isAllProperty(property))
                return true;
            switch (property)
            {
                case MobileComponentProperty.Route:
                case MobileComponentProperty.Route_Url:
                case MobileComponentProperty.Subtitle:
                case MobileComponentProperty.WVMCP_ICON:
                case MobileComponentProperty.ClassByName:
                case MobileComponentProperty.WVMCP_GUID:
                case MobileComponentProperty.WVMCP_RELATIVE_URL_INCLUDING_APP_NAME_AND_ROUTE:
                    return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Loads the page named by PageID. During a reparent,
        /// detachComponentAndChildrenFromPageAsync sets PageID to None for a while.
        /// </summary>
        public async Task<WVMobileAppPage> GetPageAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return await WVMobileAppPage.FromIDAsync(this.Repository, PageID, cancellation).ConfigureAwait(false);
        }
        /// <summary>
        /// Walks parent links recursively until it reaches a component whose ParentComponentID is
        /// None, and returns that component.
        /// </summary>
        public async Task<WVMobileComponent> GetRootComponentAsync(CancellationToken cancellation = default(CancellationToken))
        {
            if (ParentComponentID == ItemID.None)
            {
                return this;
            }
            return await (await GetParentComponentAsync().ConfigureAwait(false)).GetRootComponentAsync().ConfigureAwait(false);
        }
        /// <summary>
        /// Goes through the page's MobileAppID, so the page must load. GetDependenciesOverrideAsync
        /// and getDirectDeleteError both reach the app this way.
        /// </summary>
        public async Task<WVMobileApp> GetMobileAppAsync(CancellationToken cancellation = default(CancellationToken))
        {
            var page = await GetPageAsync(cancellation).ConfigureAwait(false);
            return await WVMobileApp.FromIDAsync(this.Repository, page.MobileAppID, cancellation).ConfigureAwait(false);
        }

        /// <summary>
        /// Direct children only, in the order the ChildComponent relationship holds them.
        /// </summary>
        public Task<IEnumerable<WVMobileComponent>> GetChildComponentsAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<WVMobileComponent>(this, RelationshipKeys.WorkView.MobileComponent.ChildComponent, cancellation);
        }

        /// <summary>
        /// The direct floating action buttons, in the order of their relationship.
        /// </summary>
        public Task<IEnumerable<WVMobileFloatingActionButton>> GetFloatingActionButtonsAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<WVMobileFloatingActionButton>(this, RelationshipKeys.WorkView.MobileComponent.MobileFloatingActionButton, cancellation);
        }

        /// <summary>
        /// Depth-first, each child followed by its own descendants. For A with children B (holding
        /// C) and D, this returns B, C, D.
        /// </summary>
        public async Task<IEnumerable<WVMobileComponent>> GetAllChildComponentsAsync(CancellationToken cancellation = default(CancellationToken))
        {
            var subComponents = new List<WVMobileComponent>();
            var childComponents = await GetChildComponentsAsync(cancellation).ConfigureAwait(false);
            foreach (var childComponent in childComponents)
            {
                subComponents.Add(childComponent);
                subComponents.AddRange(await childComponent.GetAllChildComponentsAsync(cancellation).ConfigureAwait(false));
            }

            return subComponents;
        }

        /// <summary>
        /// Takes an existing mobile component and places it into a new mobile component
        /// </summary>
        /// <param name="newParent">The component to be moved into</param>
        /// <param name="sequence">Can be set to a specific sequence or -1 to automatically place at the end</param>
        /// <returns></returns>
        public async Task ReparentMobileComponent(WVMobileComponent newParent, int sequence)
        {
            // Moves this component under newParent and then sets its position. When the new parent
            // is the current parent, only the position step runs, so this call also reorders
            // within a parent.
            Meldanix.Common.Guard.VerifyArgumentNotNull(newParent, nameof(newParent));
            // Lets not do anything if the parent is the same
            WVMobileComponent currentParent = await GetParentComponentAsync();
            if (currentParent != newParent)
            {
                // The old page is taken from the current parent, or from this component when it
                // has none, and compared with the new parent's page.
                bool pageChanged = (currentParent != null ? currentParent.PageID : this.PageID) != newParent.PageID;

                if (pageChanged)
                {
                    // If page is changing, we must fully detach BEFORE
                    // We can not modify the repyahiveitem directly because it has a trigger pointing to the original page
                    await detachComponentAndChildrenFromPageAsync(await (currentParent ?? this).GetPageAsync().ConfigureAwait(false));
                }

                // Remove from existing parent
                // Fires events to remove the item from the design model
                if (currentParent != null)
                {
                    // Detaching fires ChildComponentDetachedEvent, and it throws if the old parent
                    // does not hold this component.
                    await currentParent.DetachMobileComponentAsync(this).ConfigureAwait(false);
                }

                // Attach to the new page
                if (pageChanged)
                {
                    // attach to the new page BEFORE attaching so we are consistent
                    // Attach attaches the component to the wyrm mobile triggers
                    // The wyrm must receive this event after the page has been attached to the new page correctly.
                    await attachComponentAndChildrenToPageAsync(await newParent.GetPageAsync().ConfigureAwait(false));
                }

                // Set the updated parent ID property
                this.ParentComponentID = newParent.ID;

                // Add to the new component - fires events
                await newParent.AttachMobileComponentAsync(this).ConfigureAwait(false);

                // Gives every descendant the new parent's page, even when the page did not change.
                foreach (var child in await GetAllChildComponentsAsync())
                {
                    child.PageID = newParent.PageID;
                }
            }

            // Update the sequences
            if (sequence > -1)
            {
                // A non-negative sequence moves the component to that index under the new parent.
                // Any negative value instead refreshes the new parent's children, so the component
                // keeps the place the attach gave it.
                await Repository.ExecuteCommandAsync(new MoveMobileComponentChildComponentCommand(newParent, this, sequence)).ConfigureAwait(false);
            }
            else
            {
                await this.Repository.ExecuteCommandAsync(new RefreshMobileComponentChildComponentCommand(newParent)).ConfigureAwait(false);
            }

            // Refresh the old parent's children - this will cause the item to be deleted from the designer/explorer
            if (currentParent != null)
            {
                // Refreshing the old parent records its reduced child list.
                await this.Repository.ExecuteCommandAsync(new RefreshMobileComponentChildComponentCommand(currentParent)).ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Clears PageID on this component and, recursively, on its child components. Floating
        /// action buttons are not visited.
        /// </summary>
        private async Task detachComponentAndChildrenFromPageAsync(WVMobileAppPage page)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(page);
            this.PageID = ItemID.None;
            var subComponents = await this.GetChildComponentsAsync();
            foreach (var subComponent in subComponents)
            {
                await subComponent.detachComponentAndChildrenFromPageAsync(page);
            }
        }
        /// <summary>
        /// Sets PageID to page.ID on this component and recursively on its child components.
        /// </summary>
        private async Task attachComponentAndChildrenToPageAsync(WVMobileAppPage page)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(page);
            this.PageID = page.ID;
            var subComponents = await this.GetChildComponentsAsync();
            foreach (var subComponent in subComponents)
            {
                await subComponent.attachComponentAndChildrenToPageAsync(page);
            }
        }
        /// <summary>
        /// Adds component as the last-listed child of this one. It throws when the two belong to
        /// different repositories or the link already exists, and fires ChildComponentAttachedEvent
        /// only after success.
        /// </summary>
        internal async Task AttachMobileComponentAsync(WVMobileComponent component)
        {
            if (component.Repository != this.Repository)
            {
                throw new System.ArgumentException(String.Format("MobileComponent {0} is not in the same repository as MobileComponent {1}", component.ToString(), this.ToString()));
            }

            // Add to the collection (saves the child component's ID in a list for this mobile component's ID)
            var result = await this.Repository.RelationshipManager.TryAddChildAsync(this, component, RelationshipKeys.WorkView.MobileComponent.ChildComponent ).ConfigureAwait(false);
            if (!result)
            {
                throw new System.Exception(String.Format("Cannot insert duplicate MobileComponent {0} in MobileComponent {1} ", component.Name, this.Name));
            }

            await ChildComponentAttachedEvent.FireEventAsync(this, new WVMobileComponentChildrenEventArgs(this, component)).ConfigureAwait(false);
        }
        /// <summary>
        /// Throws when component is not a child of this one. The detach event fires only after the
        /// removal succeeds.
        /// </summary>
        internal async Task DetachMobileComponentAsync(WVMobileComponent component)
        {
            // Remove from the collection of components
            var removed = await this.Repository.RelationshipManager.RemoveChildAsync(this, component, RelationshipKeys.WorkView.MobileComponent.ChildComponent).ConfigureAwait(false);
            if (!removed)
            {
                throw new System.Exception(String.Format("MobileComponent {0} does not contain the MobileComponent {1}", this.Name, component.Name));
            }

            await ChildComponentDetachedEvent.FireEventAsync(this, new WVMobileComponentChildrenEventArgs(this, component)).ConfigureAwait(false);
        }

        /// <summary>
        /// The floating action button counterpart of AttachMobileComponentAsync, with the same
        /// repository and duplicate checks.
        /// </summary>
        internal async Task AttachMobileFabAsync(WVMobileFloatingActionButton fab)
        {
            if (fab.Repository != this.Repository)
            {
                throw new ArgumentException($"FAB {fab.ToString()} is not in the same repository as MobileComponent {this.ToString()}");
            }

            // Add the FAB to the collection
            var result = await Repository.RelationshipManager.TryAddChildAsync(this, fab, RelationshipKeys.WorkView.MobileComponent.MobileFloatingActionButton).ConfigureAwait(false);
            if (!result)
            {
                throw new Exception($"Cannot insert duplicate FAB {fab.Name} in MobileComponent {this.Name} ");
            }

            await FloatingActionButtonAttachedEvent.FireEventAsync(this, new WVMobileComponentFabEventArgs(this, fab)).ConfigureAwait(false);
        }

        /// <summary>
        /// Throws when the button is not linked to this component, and otherwise fires the detach
        /// event.
        /// </summary>
        internal async Task DetachMobileFabAsync(WVMobileFloatingActionButton fab)
        {
            var removed = await this.Repository.RelationshipManager.RemoveChildAsync(this, fab, RelationshipKeys.WorkView.MobileComponent.MobileFloatingActionButton).ConfigureAwait(false);
            if (!removed)
            {
                throw new Exception($"MobileComponent {this.Name} does not contain the FAB {fab.Name}");
            }

            await FloatingActionButtonDetachedEvent.FireEventAsync(this, new WVMobileComponentFabEventArgs(this, fab)).ConfigureAwait(false);
        }

        /// <summary>
        /// Loads the parent through FromIDAsync, passing ItemID.None when this component has no
        /// parent.
        /// </summary>
        public Task<WVMobileComponent> GetParentComponentAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return WVMobileComponent.FromIDAsync(this.Repository, ParentComponentID, cancellation);
        }

        /// <summary>
        /// Moves the child within the ChildComponent relationship. The sequence event fires only
        /// when the RelationshipManager reports an actual change.
        /// </summary>
        internal async Task MoveChildToIndexAsync(WVMobileComponent component, int toIndex, CancellationToken cancellation = default(CancellationToken))
        {
            bool changed = await this.Repository.RelationshipManager.MoveToIndexAsync(this, component, toIndex, RelationshipKeys.WorkView.MobileComponent.ChildComponent, cancellation).ConfigureAwait(false);
            if (changed)
            {
                await ChildComponentSequenceChangedEvent.FireEventAsync(this, new WVMobileComponentChildrenEventArgs(this, component)).ConfigureAwait(false);
            }
        }

        internal async Task MoveFabToIndexAsync(WVMobileFloatingActionButton fab, int toIndex, CancellationToken cancellation = default(CancellationToken))
        {
            //Note: do not fire an event after successfully moving a child to a new index because we expect this to
            //be used to update the repository (changing the undo/redo and is-dirty status). The
            //events are used by the UI to update the designer or explorer.
            await Repository.RelationshipManager.MoveToIndexAsync(this, fab, toIndex, RelationshipKeys.WorkView.MobileComponent.MobileFloatingActionButton, cancellation).ConfigureAwait(false);
        }

        /// <summary>
        /// Rejects non-operation kinds, then fires OperationPropertyChangedEvent with the raw IDs
        /// wrapped as operation ItemIDs.
        /// </summary>
        private async Task onOperationPropertyChanged(MobileComponentProperty property, long oldOpID, long newOpID)
        {
            if (!IsOperationPropertyType(property))
            {
                throw new Exception($"Property {property} is not an operation.");
            }

            await OperationPropertyChangedEvent.FireEventAsync(this, new WVMobileComponentPropertyChangedEventArgs(
                this, 
                property, 
                GetDataObjectPropertyAsItemID( RepositoryItemType.WorkView_Operation,oldOpID),
                GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_Operation, newOpID))).ConfigureAwait(false);
        }

        /// <summary>
        /// The display name is the label, not the unique Name.
        /// </summary>
        public override Task<string> GetDisplayNameAsync()
        {
            return Task.FromResult(this.Label);
        }

        /// <summary>
        /// Builds the property dictionary and then runs the base initialization.
        /// </summary>
        protected internal override Task InitializeAsync(CancellationToken cancellation = default(CancellationToken))
        {
            this.onInitializeOrRefresh();
            return base.InitializeAsync(cancellation);
        }

        /// <summary>
        /// Replaces the dictionary rather than clearing it. When two rows share a kind, TryAdd
        /// keeps the first one and leaves the later one out.
        /// </summary>
        private void initializeProperties()
        {
            _propToValue = new ConcurrentDictionary<MobileComponentProperty, FenteLor.rmmobilecomponentprop>();
            foreach (var dataObject in this.GetDataObjects<FenteLor.rmmobilecomponentprop>())
            {
                _propToValue.TryAdd((MobileComponentProperty)dataObject.componentproperty, dataObject);
            }
        }

        /// <summary>
        /// A refresh rebuilds the dictionary from the data objects, so rows added since the last
        /// serialization that exist only in the dictionary are dropped.
        /// </summary>
        protected override Task OnRepositoryItemRefreshedOverrideAsync()
        {
            this.onInitializeOrRefresh();
            return Task.CompletedTask;
        }

        private void onInitializeOrRefresh()
        {
            this.initializeProperties();
        }

        /// <summary>
        /// Throws through GetOperationID for non-operation kinds. Returns null when the slot is
        /// unset, and otherwise whatever the lookup finds.
        /// </summary>
        public async Task<WVOperation> GetOperationAsync(Meldanix.WorkView.MobileComponentProperty property)
        {
            var opID = GetOperationID(property);
            if(opID != ItemID.None)
            {
                return await WVOperation.FromIDAsync(this.Repository, opID).ConfigureAwait(false);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reserves the name "home", compared after lowercasing with current-culture rules, only
        /// for pages. A page named "Home" is refused, while a panel with that name is allowed.
        /// </summary>
        private static Task<bool> isNameReservedAsync(string name, Meldanix.WorkView.ComponentType type)
        {
            if (name.ToLowerCurrentCulture() == "home")
            {
                return Task.FromResult(type == Meldanix.WorkView.ComponentType.Page);
            }
            return Task.FromResult(false);
        }

        /// <summary>
        /// Returns null for non-page types or an empty route. Otherwise it joins the app name and
        /// the route around "/#/", replacing each ":objectid" with "&lt;&lt;objectid&gt;&gt;".
        /// </summary>
        public static string GetRelativeUrlIncludingAppNameAndRoute(Meldanix.WorkView.ComponentType type, string appName, string routeUrl)
        {
            if (type != Meldanix.WorkView.ComponentType.Page || StringUtils.IsNullOrEmpty(routeUrl))
            {
                return null;
            }

            if (routeUrl.Contains(":objectid"))
            {
                routeUrl = routeUrl.Replace(":objectid", "<<objectid>>");
            }

            // A null app name counts as empty. Trailing slashes are stripped from the app name and
            // leading slashes from the route. For example, "wv/" and "/orders/:objectid" give
            // "wv/#/orders/<<objectid>>".
            string relativeUrl = appName ?? string.Empty;
            relativeUrl = relativeUrl.TrimEnd('/');
            relativeUrl = string.Format("{0}/#/{1}", relativeUrl, routeUrl.TrimStart('/'));
            return relativeUrl;
        }

        /// <summary>
        /// For renaming an existing item. The component type comes from ignoreItem, and no
        /// containing page is passed.
        /// </summary>
        public static Task<ErrorInfo<NameValidationErrors>> GetNameValidationErrorsForExistingItemAsync(Repository repository, IEnumerable<ItemID> appID, RepositoryItem ignoreItem, string name, CancellationToken cancellation = default(CancellationToken))
        {
            return getNameValidationErrorsAsync(repository, appID, null, ignoreItem, null, name, cancellation);
        }

        /// <summary>
        /// Checks, in order: a reserved name (only when a type is known), a leading digit, invalid
        /// characters, and a name already in use. It returns the first error found, or null when
        /// the name passes every check.
        /// </summary>
        private static async Task<ErrorInfo<NameValidationErrors>> getNameValidationErrorsAsync(Repository repository, IEnumerable<ItemID> appID, WVMobileAppPage containingPage, RepositoryItem ignoreItem, Meldanix.WorkView.ComponentType? type, string name, CancellationToken cancellation = default(CancellationToken))
        {
            Meldanix.WorkView.ComponentType? componentType = type;
            var ignoreComponent = ignoreItem as WVMobileComponent;
            if (ignoreComponent != null)
            {
                // The type of the item being renamed overrides the type argument, so the
                // reserved-name check follows the existing component.
                componentType = ignoreComponent.MobileComponentType;
            }

            if (componentType.HasValue && await isNameReservedAsync(name, componentType.Value).ConfigureAwait(false))
            {
                return new ErrorInfo<NameValidationErrors>(NameValidationErrors.NameReserved, Strings.GetString("STR_OS_NAME_RESERVED", name));
            }

            // An empty name skips this check, and IsValidTextForWorkviewObjectName decides whether
            // it is valid.
            if (name.Length > 0 && char.IsDigit(name[0]))
            {
                return new ErrorInfo<NameValidationErrors>(NameValidationErrors.InvalidName, Strings.GetString("STR_OS_NAME_CANNOT_START_WITH_NUM"));
            }

            if (!WorkViewUtilities.IsValidTextForWorkviewObjectName(name))
            {
                return new ErrorInfo<NameValidationErrors>(NameValidationErrors.InvalidName, Strings.GetString("STR_WF_INVALID_NAME"));
            }

            if (await IsNameInUseAsync(repository, appID, containingPage, type, ignoreComponent, name, cancellation).ConfigureAwait(false))
            {
                return new ErrorInfo<NameValidationErrors>(NameValidationErrors.NameInUse, Strings.GetString("STR_OS_THE_NAME_IS_ALREADY_IN_USE", name));
            }

            return null;
        }

        public static Task<ErrorInfo<NameValidationErrors>> GetNameValidationErrorForNewItemAsync(Repository repository, IEnumerable<ItemID> appID, WVMobileAppPage containingPage, Meldanix.WorkView.ComponentType type, string name, CancellationToken cancellation = default(CancellationToken))
        {
            return getNameValidationErrorsAsync(repository, appID, containingPage, null, type, name, cancellation);
        }

        /// <summary>
        /// Looks up same-named components in the given apps and decides by case which of them
        /// conflict. When none are found, the name is free.
        /// </summary>
        private static async Task<bool> IsNameInUseAsync(Repository repository, IEnumerable<ItemID> appID, WVMobileAppPage containingPage, Meldanix.WorkView.ComponentType? componentType, WVMobileComponent ignoreItem, string name, CancellationToken cancellation = default(CancellationToken))
        {
            bool inUse = false;
            var components = await repository.TryGetItemsAsync<WVMobileComponent>(name, RepositoryItemType.MobileComponent, appID, cancellation).ConfigureAwait(false);
            if (components.Length != 0)
            {
                var ignoreComponent = ignoreItem;
                if (ignoreComponent != null)
                {
                    if (ignoreComponent.MobileComponentType == Meldanix.WorkView.ComponentType.Page)
                    {
                        // Renaming a page conflicts with any other page of that name, or with any
                        // component of that name on its own page.
                        inUse = components.Any(o => o.ID != ignoreComponent.ID && (o.MobileComponentType == Meldanix.WorkView.ComponentType.Page || o.PageID == ignoreComponent.PageID));
                    }
                    else
                    {
                        // Renaming any other type conflicts only with another component of that
                        // name on the same page.
                        inUse = components.Any(o => o.ID != ignoreComponent.ID && o.PageID == ignoreComponent.PageID);
                    }
                }
                else if (containingPage != null)
                {
                    // A new item with a known page conflicts only with same-named components on
                    // that page. This branch comes before the page-type test, so it also applies
                    // to new pages.
                    inUse = components.Any(o => o.PageID == containingPage.ID);
                }
                else if (componentType.HasValue && componentType.Value == Meldanix.WorkView.ComponentType.Page)
                {
                    // A new page with no containing page conflicts with any existing page of that
                    // name.
                    inUse = components.Any(o => o.MobileComponentType == Meldanix.WorkView.ComponentType.Page);
                }
                else
                {
                    // With neither an item, a page nor a page type to narrow the search, any match
                    // counts as in use.
                    inUse = true;
                }
            }
            return inUse;
        }

        /// <summary>
        /// Looks up the page's app and delegates to the overload below.
        /// </summary>
        static async Task<string> createUniqueNameAsync(Repository repository,
            WVMobileAppPage page,
            Meldanix.WorkView.ComponentType type,
            string startingName,
            CancellationToken cancellation = new CancellationToken())
        {
            var mobileApp = await page.GetMobileAppAsync().ConfigureAwait(false);
            return await createUniqueNameAsync(repository, mobileApp, page, type, startingName, cancellation).ConfigureAwait(false);
        }

        static Task<string> createUniqueNameAsync(Repository repository, WVMobileApp mobileApp, WVMobileAppPage appPage,
            Meldanix.WorkView.ComponentType type,
            string startingName,
            CancellationToken cancellation = new CancellationToken())
        {
            // Candidates are tested by IsNameInUseAsync against this app and page with no ignored
            // item. That reaches the containing-page branch, so a name only needs to be unique on
            // its page.
            Func<string, Task<bool>> isNameInUse = s => IsNameInUseAsync(repository, new[] { mobileApp.ID }, appPage, type, null, s, cancellation);
            // Generates a name of at most 255 characters from startingName, with empty prefix and
            // suffix, asking isNameInUse about each candidate.
            return RepositoryUtils.CreateUniqueNameAsync(255, startingName, string.Empty, string.Empty, isNameInUse, long.MaxValue, cancellation);

        }

        public static async Task<WVMobileComponent> CreateAttributeComponentAsync(Repository repository,
            WVMobileAppPage page, WVMobileComponent parentComponent, string dataAddress, string componentName, string componentDisplayName)
        {
            // The address is set only after creation, because the DataAddress setter needs an
            // existing Attribute component.
            var newAttribute = await createMobileComponentAsync(repository, page, parentComponent, Meldanix.WorkView.ComponentType.Attribute, componentName, componentDisplayName).ConfigureAwait(false);
            newAttribute.DataAddress = dataAddress;
            return newAttribute;
        }

        public static Task<WVMobileComponent> CreateButtonComponentAsync(Repository repository, WVMobileAppPage page,
            WVMobileComponent parentComponent, string componentName = WVMobileComponent.DefaultButtonName, string componentDisplayName = WVMobileComponent.DefaultButtonName)
        {
            return createMobileComponentAsync(repository, page, parentComponent, Meldanix.WorkView.ComponentType.Button, componentName, componentDisplayName);
        }

        public static Task<WVMobileComponent> CreateCardComponentAsync(Repository repository, WVMobileAppPage page, WVMobileComponent parentComponent, string componentName = WVMobileComponent.DefaultCardName, string componentDisplayName = WVMobileComponent.DefaultCardName)
        {
            return createMobileComponentAsync(repository, page, parentComponent, Meldanix.WorkView.ComponentType.Card, componentName, componentDisplayName);
        }

        public static async Task<WVMobileComponent> CreateFilterComponentAsync(Repository repository, WVMobileAppPage page, WVMobileComponent parentComponent, WVFilter filter)
        {
            // The filter's name and display name are used for the component, and the filter's
            // database ID is then stored as FilterId.
            var filterComp = await createMobileComponentAsync(repository, page, parentComponent,
                Meldanix.WorkView.ComponentType.Filter,
                await filter.GetNameAsync().ConfigureAwait(false),
                await filter.GetDisplayNameAsync().ConfigureAwait(false)).ConfigureAwait(false);
            filterComp.FilterId = filterComp.GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_WorkFilter, filter.DatabaseID);
            return filterComp;
        }

        public static async Task<WVMobileComponent> CreateFolderComponentAsync(Repository repository, WVMobileAppPage page, WVMobileComponent parentComponent, IWVDocFolder folder)
        {
            // The folder's name and display name are used, and FolderId is then set from the
            // folder's database ID.
            WVMobileComponent folderComponent = await createMobileComponentAsync(repository, page, parentComponent,
                Meldanix.WorkView.ComponentType.Folder,
                await folder.GetNameAsync().ConfigureAwait(false),
                await folder.GetDisplayNameAsync().ConfigureAwait(false));
            folderComponent.FolderId = folderComponent.GetDataObjectPropertyAsItemID(RepositoryItemType.Core_Folder, folder.ID.DatabaseID);
            return folderComponent;
        }

        public static async Task<WVMobileComponent> CreatePageComponentAsync(Repository repository, WVMobileAppPage page,
            string componentName, string componentDisplayName, long classID)
        {
            // Pages are created with no parent component. The class ID is stored afterwards
            // through the private ClassId setter.
            var pageComponent = await createMobileComponentAsync(repository, page, null, Meldanix.WorkView.ComponentType.Page, componentName, componentDisplayName).ConfigureAwait(false);
            pageComponent.ClassId = pageComponent.GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_Class, classID);
            return pageComponent;
        }

        public static Task<WVMobileComponent> CreateTabsComponentAsync(Repository repository, WVMobileAppPage page,
            WVMobileComponent parentComponent, string componentName = WVMobileComponent.DefaultTabsName, string componentDisplayName = WVMobileComponent.DefaultTabsName)
        {
            return createMobileComponentAsync(repository, page, parentComponent, Meldanix.WorkView.ComponentType.Tabs, componentName, componentDisplayName);
        }

        public static Task<WVMobileComponent> CreateTabComponentAsync(Repository repository, WVMobileAppPage page,
            WVMobileComponent parentComponent, string componentName = WVMobileComponent.DefaultTabName, string componentDisplayName = WVMobileComponent.DefaultTabName)
        {
            return createMobileComponentAsync(repository, page, parentComponent, Meldanix.WorkView.ComponentType.Tab, componentName, componentDisplayName);
        }

        public static async Task<WVMobileComponent> CreatePanelComponentAsync(Repository repository, WVMobileAppPage page, WVMobileComponent parentComponent, string componentName = WVMobileComponent.DefaultPanelName, string componentDisplayName = WVMobileComponent.DefaultPanelName)
        {
            // Every new panel starts with a Large header height.
            var panelComponent = await createMobileComponentAsync(repository, page, parentComponent, Meldanix.WorkView.ComponentType.Panel, componentName, componentDisplayName);
            panelComponent.HeaderHeight = Meldanix.WorkView.HeaderHeight.Large;
            return panelComponent;
        }

        public static Task<WVMobileComponent> CreateLabelComponentAsync(Repository repository, WVMobileAppPage page,
           WVMobileComponent parentComponent, string componentName = WVMobileComponent.DefaultLabelName, string componentDisplayName = WVMobileComponent.DefaultLabelName)
        {
            return createMobileComponentAsync(repository, page, parentComponent, Meldanix.WorkView.ComponentType.Label, componentName, componentDisplayName);
        }

        public static Task<WVMobileComponent> CreateLinkListComponent(Repository repository, WVMobileAppPage page,
            WVMobileComponent parentComponent, string componentName = WVMobileComponent.DefaultLinkedListName, string componentDisplayName = WVMobileComponent.DefaultLinkedListName)
        {
            return createMobileComponentAsync(repository, page, parentComponent, Meldanix.WorkView.ComponentType.Links, componentName, componentDisplayName);
        }

        public static Task<WVMobileComponent> CreateLinkItemComponentAsync(Repository repository, WVMobileAppPage page,
            WVMobileComponent parentComponent, string componentName = WVMobileComponent.DefaultListItemName, string componentDisplayName = WVMobileComponent.DefaultListItemName)
        {
            return createMobileComponentAsync(repository, page, parentComponent, Meldanix.WorkView.ComponentType.Link, componentName, componentDisplayName);
        }

        /// <summary>
        /// Builds the row, creates the item, sets its label and unique name, adds it to the
        /// repository, gives pages a GUID, attaches the component to its parent and records the
        /// create command, in that order.
        /// </summary>
        private static async Task<WVMobileComponent> createMobileComponentAsync(Repository repository, WVMobileAppPage page,
            WVMobileComponent parentComponent, Meldanix.WorkView.ComponentType componentType, string name, string displayName)
        {
            // The name is made unique on the target page before anything is created.
            string uniqueName = await createUniqueNameAsync(repository, page, componentType, name).ConfigureAwait(false);
            // A null display name becomes empty, and any other display name is trimmed.
            if (displayName == null)
            {
                displayName = string.Empty;
            }
            else
            {
                displayName = displayName.Trim();
            }

            var repoItemData = new RepositoryItemData();
            // The new row gets a freshly allocated ID, the fixed type, zero flags and the page ID.
            // The type set here cannot be changed later.
            var dbObj = new FenteLor.rmmobilecomponent()
            {
                mobilecomponentid = repository.AllocateNewID(RepositoryItemType.MobileComponent),
                componenttype = (long)componentType,
                flags = 0,
                primarycomponentid = Utility.GetItemIDAsInt64PropertyValue(page.ID)
            };

            // Without a parent, parentid keeps its default and ParentComponentID reads as having
            // no parent.
            if (parentComponent != null)
            {
                dbObj.parentid = Utility.GetItemIDAsInt64PropertyValue(parentComponent.ID);
            }

            repoItemData.AddDataObject(dbObj);
            var mobileComponent = await RepositoryItemFactory.CreateAsync<WVMobileComponent>(repository, RepositoryItemType.MobileComponent, repoItemData).ConfigureAwait(false);
            mobileComponent.OnCreated();

            // Label is written before the item is added. Every type that CanHaveProperty lists
            // accepts it.
            mobileComponent.Label = displayName;
            mobileComponent.Name = uniqueName;
            await repository.AddRepositoryItemAsync(mobileComponent).ConfigureAwait(false);

            // Only pages get a stored GUID, and it is written after the item is in the repository.
            if (mobileComponent.CanHaveProperty(Meldanix.WorkView.MobileComponentProperty.WVMCP_GUID))
            {
                mobileComponent.Guid = Guid.NewGuid();
            }

            if (parentComponent != null)
            {
                // Attaching links the new component into the parent's children and fires the
                // attach event.
                await parentComponent.AttachMobileComponentAsync(mobileComponent).ConfigureAwait(false);
            }

            // The create command is recorded last, after the item is fully set up and linked.
            await mobileComponent.AddCreateItemRepositoryCommandAsync(null).ConfigureAwait(false);
            return mobileComponent;
        }

        protected override async Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation = new CancellationToken())
        {
            // Every change to an existing item records an update command, whatever the change type
            // or property.
            await AddUpdateItemRepositoryCommandAsync(null).ConfigureAwait(false);
        }

        protected override Task OnModifiedOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return base.OnModifiedOverrideAsync(changeType, propertyName, cancellation);
        }

        /// <summary>
        /// Looks the component up by ID through TryGetRepositoryItemAsync.
        /// </summary>
        public static Task<WVMobileComponent> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation = default(CancellationToken))
        {
            return repository.TryGetRepositoryItemAsync<WVMobileComponent>(id, cancellation);
        }

        #region IDeletableRepositoryItem

        /// <summary>
        /// IDeletableRepositoryItem Async members on page component
        /// </summary>
        /// <returns>MessageBox for deleted directly</returns>
        private async Task<MessageBoxErrorInfo> getDirectDeleteError()
        {
            // Direct deletion is refused when the app does not allow edits. Filter components can
            // never be deleted directly. Otherwise the result is null.
            if (!await WVMobileApp.AllowEditsAsync(await GetMobileAppAsync().ConfigureAwait(false)).ConfigureAwait(false))
            {
                return new MessageBoxErrorInfo(Strings.GetString("STR_OS_UNABLE_TO_DELETE_COMPONENT"), Strings.GetString("STR_OS_WV_CANNOT_DELETE_APP_READONLY"));
            }

            if (this.MobileComponentType == Meldanix.WorkView.ComponentType.Filter)
            {
                return new MessageBoxErrorInfo(Strings.GetString("STR_OS_UNABLE_TO_DELETE_COMPONENT"), Strings.GetString("STR_OS_CANT_DEL_FILTER_COMP"));
            }
            return null;
        }

        async Task<IEnumerable<IDeletableRepositoryItem>> IDeletableRepositoryItem.GetAdditionalDeleteItemsAsync(bool includeAllDescendents, CancellationToken cancellation)
        {
            // Forwards the interface member to the public method of the same name.
            return await GetAdditionalDeleteItemsAsync(includeAllDescendents, cancellation);
        }

        /// <summary>
        /// Lists floating action buttons, then child components, then operations. When
        /// includeAllDescendents is true it recurses into each and includes suboperations;
        /// otherwise it lists only direct items and top-level operations.
        /// </summary>
        public async Task<IEnumerable<ISimpleDeletableRepoItem>> GetAdditionalDeleteItemsAsync(bool includeAllDescendents, CancellationToken cancellation)
        {
            var additionalDeleteItems = new List<ISimpleDeletableRepoItem>();
            //Add all the fabs
            var fabs = await GetFloatingActionButtonsAsync().ConfigureAwait(false);
            foreach (var fab in fabs)
            {
                additionalDeleteItems.Add(fab);
                if (includeAllDescendents)
                {
                    additionalDeleteItems.AddRange(await fab.GetAdditionalDeleteItemsAsync(true, cancellation));
                }
            }

            //Add all the child components
            var childComponents = await this.GetChildComponentsAsync().ConfigureAwait(false);
            foreach (var component in childComponents)
            {
                additionalDeleteItems.Add(component);
                if (includeAllDescendents)
                {
                    additionalDeleteItems.AddRange(await component.GetAdditionalDeleteItemsAsync(true, cancellation));
                }
            }

            //Add in any of the operations
            var ops = await getOperationsForComponentAsync(includeAllDescendents);
            foreach (var op in ops)
            {
                // Operations whose ID no longer resolves are skipped.
                if (op.Operation != null)
                {
                    additionalDeleteItems.Add(op.Operation);
                }
            }
            return additionalDeleteItems;
        }

        public Task DeleteAsync(CancellationToken cancellation)
        {
            // Forwards to the static DeleteAsync. The cancellation token is not passed on.
            return WVMobileComponent.DeleteAsync(this);
        }

        /// <summary>
        /// For a direct delete, the direct-delete checks run first and return early. After that,
        /// operations that refer to this component, and for a page component its page when the page
        /// itself is not being deleted, block the delete.
        /// </summary>
        public async Task<MessageBoxErrorInfo> GetClientSideDeleteErrorsAsync(
            bool deletingDirectly,
            HashSet<ItemID> itemsBeingDeleted,
            System.Threading.CancellationToken cancellation)
        {
            var itemsPreventingDelete = new List<RepositoryItem>();
            MessageBoxErrorInfo directErrors = null;
            if (deletingDirectly)
            {
                directErrors = await getDirectDeleteError();
                if (directErrors != null)
                {
                    return directErrors;
                }
            }
            // Collects the operations that refer to this component's ID and are not part of the
            // current delete set.
            itemsPreventingDelete.AddRange(await WVUtilities.GetOperationsPreventingDelete(this.Repository, ID, itemsBeingDeleted, cancellation));

            // A page component blocks its own delete unless its page is in the same delete set,
            // because deleting it alone would change that page.
            if (this.MobileComponentType == Meldanix.WorkView.ComponentType.Page &&
                !itemsBeingDeleted.Contains(this.PageID))
            {
                // Deleting this component would modify the parent page which is not selected
                var parentPage = await GetPageAsync();
                if (parentPage != null)
                {
                    itemsPreventingDelete.Add(parentPage);
                }
            }

            if (itemsPreventingDelete.Count > 0)
            {
                return new MessageBoxErrorInfo(Strings.GetString("STR_OS_UNABLE_TO_DELETE_COMPONENT"),
                    Strings.GetString("STR_OS_COMPONENT_REFED_BY_ITEMS_REMOVE_FIRST"),
                    itemsPreventingDelete);
            }

            return null;
        }

        public Task<MessageBoxErrorInfo> GetServerSideDeleteErrorsAsync(System.Threading.CancellationToken cancellation)
        {
            // No server-side checks exist, so the result is always null.
            return Task.FromResult<MessageBoxErrorInfo>(null);
        }

        /// <summary>
        /// Detaches the component from its parent, deletes its direct buttons, children and
        /// top-level operations, records the delete command and removes the item. Each child goes
        /// through its own DeleteAsync, which in turn removes that child's subtree.
        /// </summary>
        public static async Task DeleteAsync(WVMobileComponent component)
        {
            Repository repository = component.Repository;
            WVMobileComponent parentComponent = null;
            // Remove from the parent if it is a child if it has a parent
            // Raise events to update relationships
            if (component.ParentComponentID != ItemID.None)
            {
                // Detaching first fires the detach event while the parent still exists.
                parentComponent = await component.GetParentComponentAsync().ConfigureAwait(false);
                await parentComponent.DetachMobileComponentAsync(component).ConfigureAwait(false);
            }

            // Delete the fabs, child components and operations of this component
            var page = await component.GetPageAsync().ConfigureAwait(false);
            foreach (var itemToDelete in await component.GetAdditionalDeleteItemsAsync(false, System.Threading.CancellationToken.None))
            {
                await itemToDelete.DeleteAsync(System.Threading.CancellationToken.None);
            }

            // If we are deleting a page component, just mark the page as having a repository command
            if (component.MobileComponentType == Meldanix.WorkView.ComponentType.Page)
            {
                // Since the command cooresponds to the WyrmID property of the page, we need to use the page
                // as the repositoryitem when we add the delete command
                await component.AddDeleteItemRepositoryCommandAsync(page).ConfigureAwait(false);
            }
            else // we are deleting a different type of component
            {
                // Other components record the delete against their parent, which is null for a
                // component without one.
                await component.AddDeleteItemRepositoryCommandAsync(parentComponent).ConfigureAwait(false);
            }

            // Remove the item from the repository
            await repository.RemoveRepositoryItemAsync(component).ConfigureAwait(false);
        }

        #endregion //IDeletableRepositoryItem
    }

}
