/*
 * Represents one UI component as a repository item: the main rmcomponent row plus its
 * rmcomponentprop, rmdescription, rmcomponentstyles and rmcomponentscript rows, which initialize
 * and refresh load into in-memory dictionaries. Property, style and script accessors read and
 * change those dictionaries, and CommandSerializeOverrideAsync turns them back into data rows when
 * a command is serialized. Static tables sort each ComponentProperty into plain, item-ID,
 * dynamic-ID or dotted-address kinds, and copy, post-save ID remapping and dependency collection
 * all follow that split. Child components are linked through the repository's relationship
 * manager, and create, copy, reparent and delete keep parent links, root IDs and child sequence in
 * step. CARS rules, stored as JSON in a resource of the root's class, are duplicated on copy,
 * relabeled when the label changes, and checked before grid, command and area components are
 * deleted.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Events.WorkView;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.WorkView.Components;
using Meldanix.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;
using Meldanix.WorkView;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// Each RepositoryItemDataObject attribute pairs a row type with one of its ID columns and the
    /// item type that column holds. For example, rmcomponentprop's rmoperationid holds an Operation
    /// and its rmcomponentid holds a Component. The two ScopedTo attributes name Component and
    /// Class. The class itself is abstract, and subclasses supply the style displayer table and can
    /// override the copy, delete and dependency hooks.
    /// </summary>
    [RepositoryItem(RepositoryItemType.Component)]
    [RepositoryItemDataObject(typeof(FenteLor.rmcomponent), "rmcomponentid", RepositoryItemType.Component)]
    [RepositoryItemDataObject(typeof(FenteLor.rmcomponent), "parentid", RepositoryItemType.Component)]
    [RepositoryItemDataObject(typeof(FenteLor.rmcomponentprop), "rmcomponentpropid", RepositoryItemType.ComponentProperty)]
    [RepositoryItemDataObject(typeof(FenteLor.rmcomponentprop), "rmcomponentid", RepositoryItemType.Component)]
    [RepositoryItemDataObject(typeof(FenteLor.rmcomponentprop), "rmoperationid", RepositoryItemType.Operation)]
    [RepositoryItemDataObject(typeof(FenteLor.rmcomponentstyles), "rmcomponentid", RepositoryItemType.Component)]
    [RepositoryItemDataObject(typeof(FenteLor.rmcomponentstyles), "rmcomponentstyleid", RepositoryItemType.ComponentStyle)]
    [RepositoryItemDataObject(typeof(FenteLor.rmcomponentscript), "rmcomponentid", RepositoryItemType.Component)]
    [RepositoryItemDataObject(typeof(FenteLor.rmcomponentscript), "rmcomponentscriptid", RepositoryItemType.ComponentScript)]
    [RepositoryItemDataObject(typeof(FenteLor.rmdescription), "rmdescriptionid", RepositoryItemType.Description)]
    [RepositoryItemScopedTo(RepositoryItemType.Component)]
    [RepositoryItemScopedTo(RepositoryItemType.Class)]
    public abstract class WVComponentBase :
        RepositoryItem<FenteLor.rmcomponent>,
        IScope,
        ISimpleDeletableRepoItem,
        IDeletableRepositoryItem,
        ISequenceableChild<WVComponentBase>,
        IConfigComponent,
        IUpdateAfterCopy
    {
        // These three keys are written onto each serialized command by
        // CommandSerializeOverrideAsync, one per ComponentChangeType flag. Each key carries a bool
        // that tells whether that kind of change happened since the last load or save.
        public const string EditSettingsChangeTypePropName = "ComponentChangeType_EditSettings";
        public const string ScriptsChangeTypePropName = "ComponentChangeType_ScriptsChanged";
        public const string StylesChangeTypePropName = "ComponentChangeType_StylesChanged";

        public class StockCSSClassNames
        {
            public const string HeaderedContainer = "dranerel_wv_headered_container";
        }

        public class ComponentCopyOptions
        {
        }

        // Holds one PropertyChangedEventArgs per bindable property, each built once from a
        // property expression through PropertyHelper. The setters in this class pass these cached
        // instances to SetDataObjectProperty.
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly System.ComponentModel.PropertyChangedEventArgs Guid = PropertyHelper.CreateEventArg<WVComponentBase, System.Guid>(o => o.Guid);
            public static readonly System.ComponentModel.PropertyChangedEventArgs HelpText = PropertyHelper.CreateEventArg<WVComponentBase, string>(o => o.HelpText);
            public static readonly System.ComponentModel.PropertyChangedEventArgs ParentID = PropertyHelper.CreateEventArg<WVComponentBase, ItemID>(o => o.ParentID);
            public static readonly System.ComponentModel.PropertyChangedEventArgs PrimaryComponentID = PropertyHelper.CreateEventArg<WVComponentBase, ItemID>(o => o.PrimaryComponentID);
            public static readonly System.ComponentModel.PropertyChangedEventArgs Version = PropertyHelper.CreateEventArg<WVComponentBase, long>(o => o.Version);
            public static readonly System.ComponentModel.PropertyChangedEventArgs SlotName = PropertyHelper.CreateEventArg<WVComponentBase, string>(o => o.SlotName);
        }

        // The values are distinct bits so that several kinds can be held at once in _changedItems.
        // For example, a script change plus a style change gives 0x2 | 0x4 = 0x6, and then
        // EditSettings reads as unset.
        [Flags]
        public enum ComponentChangeType
        {
            None = 0x0,
            EditSettings = 0x1,
            ScriptsChanged = 0x2,
            StylesChanged = 0x4,
        }

        // Accumulates the kinds of change made since the last load or save. SetChangeType sets or
        // clears single bits, CommandSerializeOverrideAsync reports them, and both
        // onInitializeOrRefresh and OnRepositorySavedOverrideAsync reset the field to None.
        private ComponentChangeType _changedItems = ComponentChangeType.None;
        // Becomes true at the start of DeleteAsync and is exposed through IsDeleting.
        private bool _isDeleting = false;

        private Dictionary<long, List<FenteLor.rmcomponentprop>> _additionalID2Prop = null;
        // Description rows keyed by description type. A description property such as Title keeps
        // its text in one of these rows and keeps the row's ID in its own value. The field is null
        // until a row is loaded or first added by getOrAddDescription.
        private Dictionary<DescriptionType, FenteLor.rmdescription> _prop2Description = null;
        // Holds this component's own property rows, one per ComponentProperty. It is null until
        // rows are loaded or getOrAddComponentProperty creates the first one, and every reader
        // treats null as "no value stored".
        private Dictionary<ComponentProperty, FenteLor.rmcomponentprop> _prop2Value = null;
        // Script rows grouped by event type. SetEventScriptBase keeps at most one block handler
        // (flags 0) and one rule handler (flags 1) per event. Rows loaded from storage are kept
        // exactly as stored, whatever their count.
        private Dictionary<ComponentScriptEventType, List<FenteLor.rmcomponentscript>> _scriptType2Script = null;
        // Styles keyed by their lower-cased name. Both loading and AddOrUpdateStyleBase lower-case
        // the key, so every lookup ignores case.
        private Dictionary<string, WVComponentStyle> _styleName2Value = null;
        // Cache for the subclass's table of valid style names. It is filled on the first read of
        // ValidLowercaseStyleName2StyleDisplayer and is not reset anywhere in this class.
        private IReadOnlyDictionary<string, WVStyleDisplayer> _validStyleNames2StyleDisplayer = null;

        // Together these tables sort the properties this class handles by how their values are
        // stored and remapped. The static constructor fills them once, and after that they are
        // only read.
        private static readonly IEnumerable<WVDottedAddressPropertyInfo<ComponentProperty>> _dottedAddressProperties;
        private static readonly IEnumerable<WVPropertyInfo<ComponentProperty>> _basicProperties;
        private static readonly IEnumerable<WVIDPropertyInfo<ComponentProperty>> _idProperties;
        private static readonly IEnumerable<WVDynamicIDPropertyInfo<ComponentProperty>> _dynamicIdProperties;
        private static readonly HashSet<ComponentProperty> _operationProperties;

        // These accessors are handed to the base constructor so that the base class can read and
        // write the ID and name columns of the rmcomponent row without knowing the row type.
        private static readonly Func<FenteLor.rmcomponent, long> fnGetID = (o) => o.rmcomponentid;
        private static readonly Action<FenteLor.rmcomponent, long> fnSetID = (o, v) => o.rmcomponentid = v;
        private static readonly Func<FenteLor.rmcomponent, string> fnGetName = (o) => o.rmname;
        private static readonly Action<FenteLor.rmcomponent, string> fnSetName = (o, v) => o.rmname = v;

        // A lazy iterator: nothing is read until the result is enumerated. It then yields the
        // basic, static ID, dynamic ID and dotted-address entries in that order. All four kinds
        // derive from WVPropertyInfo, so they fit one sequence.
        public static IEnumerable<WVPropertyInfo<ComponentProperty>> GetAllComponentPropertyInfos()
        {
            foreach (var idPropInfo in _basicProperties)
            {
                yield return idPropInfo;
            }
            foreach (var idPropInfo in _idProperties)
            {
                yield return idPropInfo;
            }
            foreach (var idPropInfo in _dynamicIdProperties)
            {
                yield return idPropInfo;
            }
            foreach (var idPropInfo in _dottedAddressProperties)
            {
                yield return idPropInfo;
            }
        }

        // This accessor and the two that follow return the static lists themselves, typed as
        // IEnumerable, so callers see exactly the entries the static constructor built.
        public static IEnumerable<WVIDPropertyInfo<ComponentProperty>> GetAllStaticIDProperties()
        {
            return _idProperties;
        }

        public static IEnumerable<WVDottedAddressPropertyInfo<ComponentProperty>> GetAllDottedAddressProperties()
        {
            return _dottedAddressProperties;
        }

        public static IEnumerable<WVDynamicIDPropertyInfo<ComponentProperty>> GetAllDynamicIDProperties()
        {
            return _dynamicIdProperties;
        }

        // Raised by AddOrUpdateStyleBase, but only when a style name is new and raiseEvents is
        // true. Copy and create pass false and so raise nothing.
        public event EventHandler<WVStyleEventArgs> StyleAdded;
        protected void OnStyleAdded(WVStyleBase style)
        {
            StyleAdded?.Invoke(this, new WVStyleEventArgs(style));
        }

        // Raised by RemoveStyleBase after any style it actually removed, whatever that style's
        // value was.
        public event EventHandler<WVStyleEventArgs> StyleRemoved;
        protected void OnStyleRemoved(WVStyleBase style)
        {
            StyleRemoved?.Invoke(this, new WVStyleEventArgs(style));
        }

        // Raised at the end of each initializeStyles call, including loads that found no style
        // rows.
        public event EventHandler StyleCollectionRefreshed;
        protected void OnStyleCollectionRefreshed()
        {
            StyleCollectionRefreshed?.Invoke(this, new EventArgs());
        }

        // Raised through the protected OnCSSClassChanged, which subclasses call.
        public event EventHandler CSSClassChanged;

        protected void OnCSSClassChanged()
        {
            CSSClassChanged?.Invoke(this, new EventArgs());
        }

        // Each field registers a repository-item event once, when the type is initialized, and
        // keeps the returned number. The event manager properties below pass these numbers to
        // GetEventManager.
        private static class EventTypes
        {
            public static readonly int ChildComponentAttached = RegisterRepositoryItemEvent();
            public static readonly int ChildComponentDetached = RegisterRepositoryItemEvent();
            public static readonly int ChildComponentSequenceChanged = RegisterRepositoryItemEvent();
            public static readonly int DisplayNameChanged = RepositoryItem.RegisterRepositoryItemEvent();
        }

        // The semaphore is created with one slot, so it admits a single holder at a time.
        // _operationProperties is built after _idProperties because it filters that list.
        static WVComponentBase()
        {
            _nameResolutionLock = new SemaphoreSlim(1);

            // Basic properties are stored as plain strings. GetBasicPropertiesForCopy and
            // CopyBasicProperties copy them, except for the ones shouldCopyProperty excludes, such
            // as Guid, Version and DatabaseVersion, which are listed here too.
            _basicProperties = new List<WVPropertyInfo<ComponentProperty>>
            {
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.Label, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.Description, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.Column, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.Row, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.ColSpan, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.RowSpan, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.RecordTypeBP, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.RecordSelection, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.Flags, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.SearchCriteria, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.ColumnDefinition, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.CardListDefinition, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.FilterCriteria, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.MaxResults, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.ListType, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.Guid, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.FieldNameForEmail, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.Prompt, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.Parameter, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.FileName, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.Disposition, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.SelectionType, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.UserType, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.DatabaseVersion, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.OnErrorAction, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.PropertyFlags, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.Permissions, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.Version, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.DataSourceType, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.TigerBridgeExecBlockType, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.ExtensionType, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.AutoExecute, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.CustomToolbarOptionName, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.Direction, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
                new WVPropertyInfo<ComponentProperty>(ComponentProperty.XMLName, WVPropertyInfo<ComponentProperty>.PropertyValueType.Standard),
            };

            // Each entry pairs an ID property with the type property that decides its item type.
            // For example, the item type of DataSourceTBEClassOrGlobal is worked out from the
            // stored DataSourceType value through getRepositoryItemTypeForDynamicID.
            _dynamicIdProperties = new List<WVDynamicIDPropertyInfo<ComponentProperty>>
            {
                new WVDynamicIDPropertyInfo<ComponentProperty>(ComponentProperty.DataSourceTBEClassOrGlobal, ComponentProperty.DataSourceType, getRepositoryItemTypeForDynamicID),
                new WVDynamicIDPropertyInfo<ComponentProperty>(ComponentProperty.TigerBridgeExecBlockName, ComponentProperty.TigerBridgeExecBlockType, getRepositoryItemTypeForDynamicID),
                new WVDynamicIDPropertyInfo<ComponentProperty>(ComponentProperty.Extension, ComponentProperty.ExtensionType, getRepositoryItemTypeForDynamicID),
            };

            // The value of each of these properties is a database ID of the listed item type.
            // Title is typed as Description, so AddOrUpdateComponentProperty stores its text in an
            // rmdescription row and keeps only that row's ID in the value.
            _idProperties = new List<WVIDPropertyInfo<ComponentProperty>>
            {
                new WVIDPropertyInfo<ComponentProperty>(ComponentProperty.Filter, RepositoryItemType.Filter),
                new WVIDPropertyInfo<ComponentProperty>(ComponentProperty.Class, RepositoryItemType.Class),
                new WVIDPropertyInfo<ComponentProperty>(ComponentProperty.Document, RepositoryItemType.DocType),
                new WVIDPropertyInfo<ComponentProperty>(ComponentProperty.DataProvider, RepositoryItemType.DataProvider),
                new WVIDPropertyInfo<ComponentProperty>(ComponentProperty.AssociatedKeyword, RepositoryItemType.Keyword),
                new WVIDPropertyInfo<ComponentProperty>(ComponentProperty.LaunchClass, RepositoryItemType.Class),
                new WVIDPropertyInfo<ComponentProperty>(ComponentProperty.Title, RepositoryItemType.Description),
                new WVIDPropertyInfo<ComponentProperty>(ComponentProperty.DocTypeGroup, RepositoryItemType.DocumentTypeGroup),
                new WVIDPropertyInfo<ComponentProperty>(ComponentProperty.NonEmbeddedResource, RepositoryItemType.Resource),
            };

            // Collects the ID properties whose value type is Operation; these are stored in
            // rmoperationid rather than in value.
            _operationProperties = new HashSet<ComponentProperty>();
            foreach (var prop in _idProperties.Where(o => o.ValueItemType == RepositoryItemType.Operation))
            {
                _operationProperties.Add(prop.PropertyType);
            }

            // These values are dotted data addresses. RepositoryUtils.ConvertStringToDataAddress
            // turns them into field-definition IDs for dependencies, and on copy
            // RepositoryUtils.GetUpdatedDottedAddress rewrites them through the copy context.
            _dottedAddressProperties = new List<WVDottedAddressPropertyInfo<ComponentProperty>>{
                new WVDottedAddressPropertyInfo<ComponentProperty>(ComponentProperty.InitialPreview),
                new WVDottedAddressPropertyInfo<ComponentProperty>(ComponentProperty.Image2),
                new WVDottedAddressPropertyInfo<ComponentProperty>(ComponentProperty.GeneratedFormOptions),
                new WVDottedAddressPropertyInfo<ComponentProperty>(ComponentProperty.FormTemplate)
            };
        }

        // Serves as the type resolver for every dynamic ID entry. propertyType is the paired type
        // property and value is that property's stored string.
        private static RepositoryItemType getRepositoryItemTypeForDynamicID(ComponentProperty propertyType, string value)
        {
            switch (propertyType)
            {
                case ComponentProperty.TigerBridgeExecBlockType:
                case ComponentProperty.ExtensionType:
                case ComponentProperty.DataSourceType:
                    // A type value that is not numeric maps to the sentinel
                    // (RepositoryItemType)(-1). Any other property type throws.
                    if (long.TryParse(value, out long dataSourceType))
                    {
                        // The parsed number is cast to ComponentDataSourceType and converted. For
                        // example, a stored "abc" fails to parse and never reaches this line.
                        return ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToRepositoryItemType((ComponentDataSourceType)dataSourceType);
                    }
                    return (RepositoryItemType)(-1);
            }
            throw new Exception(string.Format("Cannot determine repository item type for property {0}", propertyType));
        }
        // Private, and read as a number: a missing or non-numeric value reads as 0.
        // CreateBaseComponentAsync sets it to 1 on every new component.
        private long Version
        {
            get => GetComponentPropertyAsLong(ComponentProperty.Version);
            // Like the other setters here, it hands SetDataObjectProperty the current value, the
            // new value, a writer that stores the property row, and the cached event args.
            set => SetDataObjectProperty(Version, value, v =>
            {
                AddOrUpdateComponentProperty(ComponentProperty.Version, v);
            }, BindingEventArgs.Version);
        }

        // The constructor only passes the row column and accessors to the base class. The
        // property, style and script dictionaries stay null until InitializeAsync runs
        // onInitializeOrRefresh.
        public WVComponentBase(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, FenteLor.rmcomponent.Columns.RMCOMPONENTID, string.Empty,
                  fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        #region Events Properties

        // Each of these four properties returns the base class's event manager for one registered
        // event. AttachChildComponentAsync fires the attached event, DetachChildComponentAsync the
        // detached one, MoveChildToIndexAsync the sequence event, and setting the Label property
        // the display-name event.
        public RepositoryItemWeakAsyncEventManager<WVComponentChildrenEventArgs> ChildComponentAttachedEvent
        {
            get
            {
                return GetEventManager<WVComponentChildrenEventArgs>(EventTypes.ChildComponentAttached);
            }
        }

        public RepositoryItemWeakAsyncEventManager<WVComponentChildrenEventArgs> ChildComponentDetachedEvent
        {
            get
            {
                return GetEventManager<WVComponentChildrenEventArgs>(EventTypes.ChildComponentDetached);
            }
        }

        public RepositoryItemWeakAsyncEventManager<EventArgs> ChildComponentSequenceChangedEvent
        {
            get
            {
                return GetEventManager<EventArgs>(EventTypes.ChildComponentSequenceChanged);
            }
        }
        public RepositoryItemWeakAsyncEventManager<EventArgs> DisplayNameChangedEvent
        {
            get
            {
                return GetEventManager<EventArgs>(EventTypes.DisplayNameChanged);
            }
        }

        #endregion

        #region WVComponent Properties

        // True once DeleteAsync has started on this instance.
        public bool IsDeleting
        {
            get
            {
                return _isDeleting;
            }
        }

        #region Root

        public ItemID RootComponentID
        {
            get
            {
                // A primarycomponentid of 0 marks this component as the root, so it is its own
                // root.
                return dataObject.primarycomponentid == 0 ? ID : GetDataObjectPropertyAsItemID((RepositoryItemType)PrimaryComponentType, dataObject.primarycomponentid);
            }
        }

        private ItemID PrimaryComponentID
        {
            get
            {
                // Unlike RootComponentID, this does not put the component's own ID in place of 0.
                // ReparentComponentAsync compares this value with the new parent's RootComponentID
                // to decide whether the subtree has to be re-rooted.
                return GetDataObjectPropertyAsItemID((RepositoryItemType)PrimaryComponentType, dataObject.primarycomponentid);
            }
            set
            {
                SetDataObjectProperty(dataObject.primarycomponentid, value, v =>
                {
                    dataObject.primarycomponentid = v;
                }, BindingEventArgs.PrimaryComponentID);
            }
        }

        // Types the stored primarycomponentid. The root ID, the post-save remapping of that column
        // and the lookup in GetRootComponentAsync all use it, so a subclass that overrides it
        // changes all three together.
        protected virtual RepositoryItemType PrimaryComponentType
        {
            get
            {
                return RepositoryItemType.Component;
            }
        }

        #endregion Root

        public Guid Guid
        {
            get
            {
                // A missing or invalid GUID is replaced by a new one and stored, so the getter can
                // change data on first read.
                if (!Guid.TryParse(GetComponentPropertyAsString(ComponentProperty.Guid, returnEmptyIfNull: true), out Guid result))
                {
                    result = Guid.NewGuid();
                    AddOrUpdateComponentProperty(ComponentProperty.Guid, result.ToString());
                }
                return result;
            }
            // The setter compares the string forms ignoring case, so writing the same GUID in
            // different letter case does not count as a change. Only CreateBaseComponentAsync
            // calls it in this class.
            private set
            {
                SetDataObjectProperty(GetComponentPropertyAsString(ComponentProperty.Guid, returnEmptyIfNull: true), value.ToString(), StringComparison.InvariantCultureIgnoreCase, v =>
                {
                    AddOrUpdateComponentProperty(ComponentProperty.Guid, v);
                }, BindingEventArgs.Guid);
            }
        }

        // The setter is private and only ReparentComponentAsync uses it. CreateBaseComponentAsync
        // writes the parentid column directly, before the item exists.
        public ItemID ParentID
        {
            get
            {
                return GetDataObjectPropertyAsItemID(RepositoryItemType.Component, dataObject.parentid);
            }
            private set
            {
                SetDataObjectProperty(dataObject.parentid, value, v =>
                {
                    dataObject.parentid = v;
                }, BindingEventArgs.ParentID);
            }
        }

        // The value is kept in the XMLName property, and the attribute exposes it under the name
        // "slot". Both the getter and the setter compare it as a plain string.
        [Meldanix.Common.Core.WorkView.Attributes.ComponentProperty("slot")]
        public string SlotName
        {
            get
            {
                return GetComponentPropertyAsString(ComponentProperty.XMLName, returnEmptyIfNull: true);
            }
            set
            {
                SetDataObjectProperty(GetComponentPropertyAsString(ComponentProperty.XMLName, returnEmptyIfNull: true), value.ToString(), StringComparison.InvariantCultureIgnoreCase, v =>
                {
                    AddOrUpdateComponentProperty(ComponentProperty.XMLName, v);
                }, BindingEventArgs.SlotName);
            }
        }
        // Read-only here. The type is fixed when CreateBaseComponentAsync writes rmcomponenttype,
        // and copyAndUpdateIDPropertiesFrom requires the source and the copy to share it.
        public ComponentType ComponentType
        {
            get
            {
                return (ComponentType)dataObject.rmcomponenttype;
            }
        }

        private bool CanBeReferencedByCARSRule
        {
            get
            {
                // Only grid, command and area components are checked against CARS rule targets
                // before delete.
                return ComponentType == ComponentType.Grid || ComponentType == ComponentType.Command || ComponentType == ComponentType.Area;
            }
        }

        // Stored through the Title property, which is a description property, so the text lives in
        // an rmdescription row. The setter compares case-sensitively under the current culture, so
        // a change of letter case alone counts as a change.
        [Meldanix.Common.Core.WorkView.Attributes.ComponentProperty("title")]
        public string HelpText
        {
            get
            {
                return GetComponentPropertyAsString(ComponentProperty.Title, returnEmptyIfNull: true);
            }
            set
            {
                // HelpText is read for the comparison, so the comparison uses the description
                // text, not the stored description ID.
                SetDataObjectProperty(HelpText, value, StringComparison.CurrentCulture, v =>
                {
                    AddOrUpdateComponentProperty(ComponentProperty.Title, v);
                }, BindingEventArgs.HelpText);
            }
        }

        #endregion

        // These three read separate bits of the activestatus bitmask, so more than one can be true
        // at once. New components get Active and Published, and not Draft.
        public bool IsDraft => FlagUtility.IsFlagSet(dataObject.activestatus, ComponentActiveStatusFlags.Draft);
        public bool IsActive => FlagUtility.IsFlagSet(dataObject.activestatus, ComponentActiveStatusFlags.Active);
        public bool IsPublished => FlagUtility.IsFlagSet(dataObject.activestatus, ComponentActiveStatusFlags.Published);

        // Built on first read from the subclass's GetStyleName2StyleDisplayer and then reused for
        // the life of the instance.
        public IReadOnlyDictionary<string, WVStyleDisplayer> ValidLowercaseStyleName2StyleDisplayer
        {
            get
            {
                if (_validStyleNames2StyleDisplayer == null)
                {
                    _validStyleNames2StyleDisplayer = GetStyleName2StyleDisplayer();
                }
                return _validStyleNames2StyleDisplayer;
            }
        }

        // Subclasses return their valid style names mapped to the displayer for each one.
        protected abstract SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer();

        // Created in the static constructor and shared by all instances. CreateUniqueNameAsync
        // holds it while it searches for a free name.
        private static SemaphoreSlim _nameResolutionLock;

        // Names are compared ignoring case under the current culture, so "Grid1" and "grid1"
        // conflict. A template ignoreItem returns false before any lookup.
        private static async Task<bool> isNameInUseAsync(
            Repository repository,
            IEnumerable<ItemID> primaryComponentIDs,
            RepositoryItem ignoreItem,
            string name,
            CancellationToken cancellation = default)
        {
            // Template component types may share names, so the name-in-use check is skipped for
            // them entirely.
            if (AllowDuplicateNamesForComponent(ignoreItem as WVComponentBase))
            {
                return false;
            }

            // Loaded components are checked first so renames that are not yet saved are caught.
            // The repository lookup that follows catches components that are not loaded.
            foreach (ItemID componentID in primaryComponentIDs)
            {
                // A null result means the ID resolved to no loaded component. ignoreItem is
                // compared by reference, so only the very instance being renamed is skipped.
                var component = await FromIDAsync<WVComponentBase>(repository, componentID, cancellation).ConfigureAwait(false);
                if (component != null && ignoreItem != component)
                {
                    string nameToCheck = await component.GetNameAsync().ConfigureAwait(false);
                    if (string.Equals(name, nameToCheck, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            // The repository search by name looks under the given primary components. With no
            // ignoreItem, as in CreateUniqueNameAsync, any match counts as a conflict.
            var compPrimaryIDs = await repository.TryGetItemsAsync<WVComponentBase>(name, RepositoryItemType.Component, primaryComponentIDs, cancellation).ConfigureAwait(false);
            // A single match against the item being renamed does not count as a conflict.
            return compPrimaryIDs.Length > 0 && (ignoreItem == null || compPrimaryIDs.Any(o => o.ID != ignoreItem.ID));
        }

        // The checks run in a fixed order and the first failure is returned; null means the name
        // is valid. For example, "1abc" is rejected for its leading digit before the character
        // rules or the uniqueness lookup run. name must not be null, because its Length is read.
        public static async Task<ErrorInfo<NameValidationErrors>> GetNameValidationErrorsAsync(
            Repository repository,
            IEnumerable<ItemID> primaryComponentID,
            RepositoryItem ignoreItem,
            string name,
            CancellationToken cancellation = default)
        {
            // IsNameReserved returns false for every input, so this branch is not taken.
            if (IsNameReserved(name))
            {
                return new ErrorInfo<NameValidationErrors>(NameValidationErrors.ReservedName,
                    Localization.Strings.GetString("STR_OS_NAME_RESERVED", name));
            }
            // An empty name passes this check; only a leading digit is rejected.
            if (name.Length > 0 && Char.IsDigit(name[0]))
            {
                return new ErrorInfo<NameValidationErrors>(NameValidationErrors.InvalidName,
                    Localization.Strings.GetString("STR_OS_NAME_CANNOT_START_WITH_NUM"));
            }
            // Template component types are exempt from the name character rules.
            if (!WorkViewUtilities.IsValidTextForWorkviewObjectName(name) && !AllowSpecialCharactersInComponentName(ignoreItem as WVComponentBase))
            {
                return new ErrorInfo<NameValidationErrors>(NameValidationErrors.InvalidName,
                    Localization.Strings.GetString("STR_WF_INVALID_NAME"));
            }
            if (await isNameInUseAsync(repository, primaryComponentID, ignoreItem, name, cancellation).ConfigureAwait(false))
            {
                return new ErrorInfo<NameValidationErrors>(NameValidationErrors.NameInUse,
                    Localization.Strings.GetString("STR_OS_THE_NAME_IS_ALREADY_IN_USE", name));
            }
            return null;
        }
        // A typed lookup through the repository. Callers treat a null result as "no such
        // component".
        public static Task<T> FromIDAsync<T>(
            Meldanix.Common.Core.Repository.IRepository repository,
            Meldanix.Common.Core.Configuration.ItemID id,
            CancellationToken cancellation = default
        ) where T : WVComponentBase
        {
            return repository.TryGetRepositoryItemAsync<T>(id, cancellation);
        }

        // A null ignoreItem gives false, so new components and checks with no item to ignore
        // follow the normal character rules.
        private static bool AllowSpecialCharactersInComponentName(WVComponentBase ignoreItem)
        {
            if (ignoreItem != null && AllowSpecialCharactersInComponentName(ignoreItem.ComponentType))
            {
                return true;
            }
            return false;
        }

        private static bool AllowSpecialCharactersInComponentName(ComponentType componentType)
        {
            switch (componentType)
            {
                case ComponentType.CreateTemplate:
                case ComponentType.EditTemplate:
                case ComponentType.ViewTemplate:
                    return true;
                default:
                    return false;
            }
        }

        // The same three template types as the special-character rule. Without an item to ignore,
        // duplicates are not allowed.
        private static bool AllowDuplicateNamesForComponent(WVComponentBase ignoreItem)
        {
            if (ignoreItem != null)
            {
                var componentType = ignoreItem.ComponentType;
                switch (componentType)
                {
                    case ComponentType.CreateTemplate:
                    case ComponentType.EditTemplate:
                    case ComponentType.ViewTemplate:
                        return true;
                    default:
                        break;
                }
            }
            return false;
        }

        // A Label that is not blank takes priority. A label of only spaces is treated as absent,
        // and the base display name is used instead.
        public override Task<string> GetDisplayNameAsync()
        {
            string title = GetComponentPropertyAsString(ComponentProperty.Label, returnEmptyIfNull: true);
            if (!string.IsNullOrWhiteSpace(title))
            {
                return Task.FromResult(title);
            }

            return base.GetDisplayNameAsync();
        }

        // Returns the script texts of rule handlers, which are the CARS rule IDs.
        public IEnumerable<string> GetComponentRuleIds()
        {
            // The result starts empty and is built with deferred Concat calls, so the Where
            // filters run only when the caller enumerates it. With no scripts loaded it stays
            // empty. Only handlers whose flags equal exactly 1 count.
            IEnumerable<string> ruleIds = new List<string>();

            if (_scriptType2Script != null)
            {
                foreach (var script in _scriptType2Script)
                {
                    // Each event type's list contributes the script text of its rule handlers, in
                    // list order.
                    ruleIds = ruleIds.Concat(script.Value.Where(x => x.flags == 1).Select(x => x.scripttext));
                }
            }
            return ruleIds;
        }

        #region Copy/Paste

        // Copies this subtree. CARS rules referenced by rule scripts are duplicated into the
        // in-memory config, and that config is written back only when any rule was duplicated.
        public async Task<WVComponentBase> CopyAsync(Repository repository, WVComponentBase parentComponent = null, WVComponentBase primaryComponent = null)
        {
            // A fresh context for each top-level copy. It maps source items to their copies, lists
            // the items to fix up afterwards, and records duplicated rule IDs.
            var copyContext = new WVCopyContext();
            // Null when the root's scope has no class or that class has no CARS resource. In that
            // case copyContext.CARSConfig stays unset.
            WVResource carsResource = await getCARSConfig();
            if (carsResource != null)
            {
                // The whole resource is parsed as an ExpandoObject so rules can be duplicated and
                // edited as dictionaries and then serialized back.
                var carsConfig = JsonConvert.DeserializeObject<ExpandoObject>(await carsResource.GetResourceDataAsync());
                copyContext.CARSConfig = carsConfig;
            }
            // GetOrAdd on the copy context ensures each source item is copied at most once, even
            // when reached through several paths.
            var copiedComponent = (WVComponentBase)await copyContext.GetOrAdd(this, () =>
            {
                // CopyInternalAsync starts the recursive copy. It reads primaryComponent's ID, so
                // the copy needs a primary component to be passed.
                return CopyInternalAsync(repository, parentComponent, primaryComponent, copyContext);
            });

            // Every copy must finish before ID remapping, because UpdateCopiedItemAsync looks up
            // new items by their old IDs.
            await copyContext.FinshCopyAsync().ConfigureAwait(false);

            // Fix-ups start here but are awaited only after the CARS write below, so the two run
            // side by side.
            var updateTasks = new List<Task>();
            foreach (IUpdateAfterCopy item in copyContext.ItemsToUpdate)
            {
                // Every item the copy created that implements IUpdateAfterCopy is called once,
                // after all copies exist.
                updateTasks.Add(item.UpdateCopiedItemAsync(Repository, copyContext));
            }

            // A rule ID is only recorded after the config was loaded. carsResource is non-null
            // whenever rules were duplicated, because duplication needs CARSConfig.
            if (copyContext.RuleIdsToUpdateInCARS.Count > 0)
            {
                // The operation targets of the duplicated rules are rewritten before the config is
                // serialized, so the saved JSON already holds them.
                CARSHelper.UpdateOperationTargetsForDuplicateRule(copyContext);
                string contents = JsonConvert.SerializeObject(copyContext.CARSConfig, Formatting.None);
                await carsResource.UpdateResourceDataAsync(contents);
            }

            // Waiting here makes sure child order and ID references are fixed before the copy is
            // returned.
            await Task.WhenAll(updateTasks).ConfigureAwait(false);

            return copiedComponent;
        }

        #endregion Copy/Paste

        #region Re-parenting

        // Moves this component under newParent at the given sequence. A sequence of -1 appends
        // when the parent is unchanged, and refreshes the sequence otherwise.
        public async Task ReparentComponentAsync(WVComponentBase newParent, int sequence, CancellationToken cancellation = default)
        {
            // A null newParent throws at once, before anything is detached.
            Guard.VerifyArgumentNotNull(newParent, nameof(newParent));

            // currentParent is null for a component with no parent, and then nothing is detached.
            var currentParent = await GetParentComponentAsync<WVComponentBase>().ConfigureAwait(false);
            if (currentParent != newParent)
            {
                if (currentParent != null)
                {
                    await currentParent.DetachChildComponentAsync(this).ConfigureAwait(false);
                }

                // AttachChildComponentAsync throws if the component is already a child of
                // newParent, so a failed attach stops before ParentID changes.
                await newParent.AttachChildComponentAsync(this).ConfigureAwait(false);
                // ParentID is set only after the attach succeeds, so a failed attach leaves the
                // stored parent unchanged.
                ParentID = newParent.ID;

                // Handle reparenting to an imported or copied component.
                if (PrimaryComponentID != newParent.RootComponentID)
                {
                    // Moving into a tree with a different root rewrites the root reference on this
                    // component and on all its descendants.
                    PrimaryComponentID = newParent.RootComponentID;
                    var decendents = await GetDecendantsAsync(cancellation).ConfigureAwait(false);
                    foreach (var decendentComp in decendents.OfType<WVComponentBase>())
                    {
                        decendentComp.PrimaryComponentID = newParent.RootComponentID;
                    }
                }
            }
            else if (sequence == -1)
            {
                // For an unchanged parent, -1 is resolved to the child count, which moves the
                // component to the end. For example, with 4 children it moves to index 4.
                var children = await currentParent.GetChildComponentsAsync<WVComponentBase>();
                sequence = children.Count;
            }

            // Any sequence of 0 or more moves the child to that index. For example, if the parent
            // changed and sequence is 2, it moves to index 2, while with -1 the new parent's
            // sequence is only refreshed, and the child stays wherever the attach put it.
            if (sequence > -1)
            {
                await newParent.MoveChildToIndexAsync(this, sequence).ConfigureAwait(false);
            }
            else
            {
                // Renumbers newParent's children through a recorded command instead of moving to a
                // given index.
                await Repository.ExecuteCommandAsync(new RefreshChildSequenceCommand<WVComponentBase, WVComponentBase>(newParent, RepositoryItemType.Component)).ConfigureAwait(false);
            }

            if (currentParent != newParent)
            {
                // The old parent's sequence is renumbered to close the gap left behind.
                await Repository.ExecuteCommandAsync(new RefreshChildSequenceCommand<WVComponentBase, WVComponentBase>(currentParent, RepositoryItemType.Component)).ConfigureAwait(false);
            }
        }

        #endregion Re-parenting

        // These explicit interface members adapt the typed methods to IConfigComponent by awaiting
        // them and returning the result under the interface type.
        async Task<IConfigComponent>
            IConfigComponent.GetParentComponentAsync(CancellationToken cancellation)
        {
            return await GetParentComponentAsync<WVComponentBase>(cancellation).ConfigureAwait(false);
        }

        async Task<IConfigComponent>
            IConfigComponent.GetRootComponentAsync(CancellationToken cancellation)
        {
            return await GetRootComponentAsync(cancellation).ConfigureAwait(false);
        }

        async Task<IEnumerable<IConfigComponent>> IConfigComponent.GetChildComponentsAsync(CancellationToken cancellation)
        {
            return await GetChildComponentsAsync<WVComponentBase>(cancellation).ConfigureAwait(false);
        }

        // Starts with an empty exclusion set, so no child is skipped.
        async Task<IEnumerable<IDeletableRepositoryItem>> IDeletableRepositoryItem.GetAdditionalDeleteItemsAsync(bool includeAllDescendents, CancellationToken cancellation)
        {
            return await GetAdditionalDeleteItemsAsync(includeAllDescendents, new HashSet<ItemID>(), cancellation).ConfigureAwait(false);
        }

        // Collects the direct children, or the whole subtree when includeAllDescendents is true.
        // An excluded child's subtree is also skipped.
        public virtual async Task<IEnumerable<ISimpleDeletableRepoItem>> GetAdditionalDeleteItemsAsync(bool includeAllDescendents, HashSet<ItemID> componentsToExclude, CancellationToken cancellation = default)
        {
            var additionalDeletes = new List<ISimpleDeletableRepoItem>();
            IReadOnlyList<WVComponentBase> decendants = await GetChildComponentsAsync<WVComponentBase>(cancellation).ConfigureAwait(false);
            foreach (WVComponentBase decendant in decendants)
            {
                if (!componentsToExclude.Contains(decendant.ID))
                {
                    additionalDeletes.Add(decendant);
                    if (includeAllDescendents)
                    {
                        // The result is in pre-order: each child comes right before its own
                        // subtree. For example, if A has children B (with child C) and D, the
                        // result is B, C, D.
                        additionalDeletes.AddRange(await decendant.GetAdditionalDeleteItemsAsync(true, componentsToExclude, cancellation).ConfigureAwait(false));
                    }
                }
            }
            return additionalDeletes;
        }

        // Looks up the root as a WVTemplateComponent of PrimaryComponentType. For a root
        // component, RootComponentID is its own ID, so it finds itself.
        public Task<WVTemplateComponent>
            GetRootComponentAsync(CancellationToken cancellation = default)
        {
            return Repository.TryGetRepositoryItemAsync<WVTemplateComponent>(PrimaryComponentType, RootComponentID.GetItemIDAsInt64PropertyValue());
        }

        // Resolves ParentID through FromIDAsync. Callers treat a null result as "no parent".
        public Task<T> GetParentComponentAsync<T>(CancellationToken cancellation = default) where T : WVComponentBase
        {
            return FromIDAsync<T>(Repository, ParentID, cancellation);
        }

        /// <summary>
        /// The parent components of type T whose component type is one of the given types; with no
        /// type given, every parent of type T.
        /// </summary>
        public async Task<IEnumerable<T>> GetParentsAsync<T>(CancellationToken cancellation, params ComponentType[] componentTypes) where T : WVComponentBase
        {
            // The empty RepositoryItemType array matches another overload, not this ComponentType
            // one, so the call does not recurse. With no component types the full parent list is
            // returned; otherwise, for example, passing Grid keeps only grid parents.
            var parents = await GetParentsAsync<T>(cancellation, new RepositoryItemType[0]).ConfigureAwait(false);
            return componentTypes.Length == 0 ? parents : parents.Where(o => componentTypes.Contains(o.ComponentType));
        }

        // _isDeleting is set first so handlers running during the cascade can tell that this item
        // is being deleted.
        public async Task DeleteAsync(CancellationToken cancellation = default)
        {
            _isDeleting = true;
            // Only direct children are deleted here, because each child's DeleteAsync removes its
            // own children.
            var additionalDeleteItems = await GetAdditionalDeleteItemsAsync(false, new HashSet<ItemID>(), cancellation).ConfigureAwait(false);
            foreach (var deleteItem in additionalDeleteItems)
            {
                // Children are deleted one at a time, in order, each finishing before the next
                // starts.
                await deleteItem.DeleteAsync(cancellation);
            }

            // The parent is fetched after the children are gone. Its DetachChildComponentAsync
            // throws if this component is not among its children.
            var parentComponent = await GetParentComponentAsync<WVComponentBase>().ConfigureAwait(false);
            if (parentComponent != null)
            {
                await parentComponent.DetachChildComponentAsync(this).ConfigureAwait(false);
            }

            var root = await GetRootComponentAsync().ConfigureAwait(false);
            if (root != null)
            {
                // Removes any stored properties of this component from the root's list of
                // unloaded-descendant properties, so deleted components are not reported as
                // dependencies.
                root.DetachDecendent(this);
            }

            // The delete command is recorded before the item is removed from the repository.
            await AddDeleteItemRepositoryCommandAsync(parentComponent).ConfigureAwait(false);

            // Removal comes after the delete command is recorded and before the subclass hook, so
            // PostDeleteOverrideAsync runs on an item already out of the repository.
            await Repository.RemoveRepositoryItemAsync(this).ConfigureAwait(false);

            // PostDeleteOverrideAsync is the subclass hook, and the base version does nothing.
            await PostDeleteOverrideAsync(cancellation).ConfigureAwait(false);
        }
        // Only a direct delete is checked. A component removed as part of a parent's cascade gets
        // null here. A direct delete returns whatever GetDirectDeleteErrorAsync gives, which is
        // null unless a subclass overrides it.
        public virtual async Task<MessageBoxErrorInfo> GetClientSideDeleteErrorsAsync(
            bool deletingDirectly,
            HashSet<ItemID> itemsBeingDeleted,
            CancellationToken cancellation)
        {
            MessageBoxErrorInfo errorInfo = null;
            if (deletingDirectly)
            {
                errorInfo = await GetDirectDeleteErrorAsync();
                if (errorInfo != null)
                {
                    return errorInfo;
                }
            }

            return null;
        }
        // Only grid, command and area components are checked. Any CARS rule that targets this
        // component blocks the delete, and the matching rules are returned so they can be listed.
        public async Task<MessageBoxErrorInfo> GetServerSideDeleteErrorsAsync(CancellationToken cancellation)
        {
            if (CanBeReferencedByCARSRule)
            {
                IEnumerable<WVResource> dependencies = await getCARSDependenciesPreventingDelete(cancellation);
                if (dependencies.Any())
                {
                    return new MessageBoxErrorInfo(Localization.Strings.GetString("STR_OS_UNABLE_TO_DELETE_COMPONENT"), Localization.Strings.GetString("STR_OS_COMPONENT_REFED_BY_ITEMS_REMOVE_FIRST"), dependencies);
                }
            }
            return null;
        }

        // Returns a list copy of the related children that are of type T. Children of any other
        // type are left out.
        public async Task<IReadOnlyList<T>> GetChildComponentsAsync<T>(CancellationToken cancellation = default)
            where T : WVComponentBase
        {
            var components = await Repository.RelationshipManager.GetChildrenAsync<WVComponentBase>(this, RelationshipKeys.WorkView.Component.ChildComponent, cancellation).ConfigureAwait(false);
            return components.OfType<T>().ToList();
        }

        // The componentType argument is not used here; all children of type T are returned.
        public Task<IReadOnlyList<T>> GetChildComponentsAsync<T>(ComponentType componentType, CancellationToken cancellation = default)
            where T : WVComponentBase
        {
            return GetChildComponentsAsync<T>();
        }

        // The default scope is just the root component ID. getCARSConfig looks for a Class entry,
        // so it finds one only when the root's own override adds it.
        public virtual Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation = default)
        {
            return Task.FromResult(new ScopedToIdList { RootComponentID });
        }


        // The command is recorded and the event fired only when the relationship manager reports
        // that it moved the child. A move that changes nothing records nothing.
        public async Task MoveChildToIndexAsync(WVComponentBase component, int toIndex, CancellationToken cancellation = default)
        {
            if (await Repository.RelationshipManager.MoveToIndexAsync(this, component, toIndex, RelationshipKeys.WorkView.Component.ChildComponent, cancellation).ConfigureAwait(false))
            {
                var command = new MoveChildCommand<WVComponentBase, WVComponentBase>(this, component, toIndex);
                await Repository.ExecuteCommandAsync(command);
                await this.ChildComponentSequenceChangedEvent.FireEventAsync(this, new WVComponentChildrenEventArgs(this, component)).ConfigureAwait(false);
            }
        }

        // The relationship manager's children, with no type filter and no list copy.
        public Task<IEnumerable<WVComponentBase>> GetSequencedChildrenAsync(CancellationToken cancellation = default)
        {
            return Repository.RelationshipManager.GetChildrenAsync<WVComponentBase>(this, RelationshipKeys.WorkView.Component.ChildComponent, cancellation);
        }

        // The same CARS check as GetServerSideDeleteErrorsAsync, but virtual, so a subclass can
        // replace it for direct deletes.
        public virtual async Task<MessageBoxErrorInfo> GetServerSideDirectDeleteErrorAsync(CancellationToken cancellation)
        {
            if (CanBeReferencedByCARSRule)
            {
                IEnumerable<WVResource> dependencies = await getCARSDependenciesPreventingDelete(cancellation);
                if (dependencies.Any())
                {
                    return new MessageBoxErrorInfo(Localization.Strings.GetString("STR_OS_UNABLE_TO_DELETE_COMPONENT"), Localization.Strings.GetString("STR_OS_COMPONENT_REFED_BY_ITEMS_REMOVE_FIRST"), dependencies);
                }
            }
            return null;
        }

        // Returns null, meaning no error. Subclasses override it to block a direct delete.
        public virtual Task<MessageBoxErrorInfo> GetDirectDeleteErrorAsync()
        {
            return Task.FromResult<MessageBoxErrorInfo>(null);
        }


        private static bool IsNameReserved(string name)
        {
            return false;
        }

        // A static semaphore serializes name generation across all components. Without it, two
        // creations could pick the same free name before either is added to the repository.
        protected static async Task<string> CreateUniqueNameAsync(Repository repository, ItemID primaryComponentID, string startingName, CancellationToken cancellation = default)
        {
            string uniqueName;
            try
            {
                // Waiting on the shared semaphore blocks every other name search until the finally
                // block releases it.
                await _nameResolutionLock.WaitAsync();
                // The check is tied to the single primary component that was passed, and passes no
                // item to ignore.
                Func<string, Task<bool>> isNameInUse = (string s) => isNameInUseAsync(repository, new[] { primaryComponentID }, null, s, cancellation);
                // Names are limited to 255 characters, and no ignore item is passed, so every
                // existing component under the primary counts as a conflict.
                uniqueName = await RepositoryUtils.CreateUniqueNameAsync(
                    255,
                    startingName,
                    string.Empty,
                    string.Empty,
                    isNameInUse,
                    long.MaxValue,
                    cancellation);
            }
            finally
            {
                _nameResolutionLock.Release();
            }
            return uniqueName;
        }

        // Creates, registers and attaches a component. Special characters are stripped first,
        // except for templates, so the unique-name search works on the cleaned name.
        protected static async Task<T> CreateBaseComponentAsync<T>(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, ComponentType componentType,
            string name, Guid componentGuid, IEnumerable<KeyValuePair<string, string>> initialStyleName2Values = null, IEnumerable<KeyValuePair<ComponentProperty, object>> initialProperties2Values = null, CancellationToken cancellation = default) where T : WVComponentBase
        {
            if (!AllowSpecialCharactersInComponentName(componentType))
            {
                name = WorkViewUtilities.RemoveSpecialCharacters(name);
            }

            // The name may already have been stripped of special characters. The unique-name
            // search then starts from that stripped text.
            var uniqueName = await CreateUniqueNameAsync(repository, primaryComponentID, name, cancellation).ConfigureAwait(false);

            // Create a new Component.
            var itemData = new RepositoryItemData();

            var component = new rmcomponent();
            // The IDs come from the repository before the item exists, so the property rows
            // created below can point at the component's ID.
            component.rmcomponentid = repository.AllocateNewID(RepositoryItemType.Component);
            component.flags = 0;
            // The root reference is stored as a raw number. copyChildrenAsync passes the same
            // primary for a whole subtree, so every copied component shares one root.
            component.primarycomponentid = primaryComponentID.GetItemIDAsInt64PropertyValue();
            component.rmcomponenttype = (long)componentType;
            component.rmname = uniqueName;
            // New components start active and published, not draft.
            component.activestatus = (long)(ComponentActiveStatusFlags.Active | ComponentActiveStatusFlags.Published);
            // Without a parent the parentid column keeps its default value.
            if (parentComponent != null)
            {
                component.parentid = parentComponent.ID.GetItemIDAsInt64PropertyValue();
            }
            itemData.AddDataObject(component);

            // Add Properties from the Initial Property List
            if (initialProperties2Values != null)
            {
                foreach (KeyValuePair<ComponentProperty, object> property2value in initialProperties2Values)
                {
                    var prop = new rmcomponentprop();
                    // Each initial property gets its own property ID and an rmoperationid of 0,
                    // and its value is written as the text form of the object.
                    prop.rmcomponentpropid = repository.AllocateNewID(RepositoryItemType.ComponentProperty);
                    prop.rmcomponentid = component.rmcomponentid;
                    prop.rmoperationid = 0;
                    prop.rmcomponentproperty = (long)property2value.Key;
                    // Values are stored with ToString, so a null value makes this throw.
                    prop.value = property2value.Value.ToString();
                    prop.flags = 0;

                    itemData.AddDataObject(prop);
                }
            }
            // The factory builds the typed item from the rows gathered in itemData.
            var repoComponent = await RepositoryItemFactory.CreateAsync<T>(repository, RepositoryItemType.Component, itemData).ConfigureAwait(false);

            // Add Initial Styles
            repoComponent.OnCreated();
            // Styles are added without events because the item has just been created and has no
            // listeners yet.
            if (initialStyleName2Values != null)
            {
                foreach (KeyValuePair<string, string> styleName2Value in initialStyleName2Values)
                {
                    repoComponent.AddOrUpdateStyleBase(styleName2Value.Key, styleName2Value.Value, raiseEvents: false);
                }
            }

            // The GUID and version are set after OnCreated so they sit on top of the initial
            // properties, which never copy Guid or Version.
            repoComponent.Guid = componentGuid;
            repoComponent.Version = 1;

            // The component must be in the repository before it is attached to its parent and the
            // create command is recorded.
            await repository.AddRepositoryItemAsync(repoComponent).ConfigureAwait(false);

            if (parentComponent != null)
            {
                // The parent attach comes after the repository add. It throws if the component is
                // already a child.
                await parentComponent.AttachChildComponentAsync(repoComponent).ConfigureAwait(false);
            }

            // The create command is recorded last, once the component holds its styles, GUID,
            // version and parent link.
            await repoComponent.AddCreateItemRepositoryCommandAsync().ConfigureAwait(false);
            return repoComponent;
        }

        // Gathers the basic properties that shouldCopyProperty allows and that have a non-blank
        // value, ready to use as initialProperties2Values. For example, a Label of "Orders" is
        // included, while a blank Row or any Guid is left out.
        protected Dictionary<ComponentProperty, object> GetBasicPropertiesForCopy()
        {
            var properties = new Dictionary<ComponentProperty, object>();
            foreach (var propInfo in _basicProperties.Where(o => shouldCopyProperty(o.PropertyType)))
            {
                var value = GetComponentPropertyAsString(propInfo.PropertyType, returnEmptyIfNull: true);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    properties.Add(propInfo.PropertyType, value);
                }
            }
            return properties;
        }

        // Copies the same filtered basic properties, but into this component from another one. A
        // blank source value leaves this component's existing value in place.
        protected void CopyBasicProperties(WVComponentBase fromComponent)
        {
            foreach (var propInfo in _basicProperties.Where(o => shouldCopyProperty(o.PropertyType)))
            {
                var value = fromComponent.GetComponentPropertyAsString(propInfo.PropertyType, returnEmptyIfNull: true);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    AddOrUpdateComponentProperty(propInfo.PropertyType, value);
                }
            }
        }

        // The identity and version properties, plus the dynamic data-source ID, are never copied
        // as plain values. The copy gets a new GUID and version 1, and the dynamic ID is remapped
        // after the copy.
        private bool shouldCopyProperty(ComponentProperty property)
        {
            switch (property)
            {
                case ComponentProperty.Guid:
                // copyAndUpdateIDPropertiesFrom applies this same filter to dynamic properties, so
                // DataSourceTBEClassOrGlobal is skipped there as well.
                case ComponentProperty.DataSourceTBEClassOrGlobal:
                case ComponentProperty.DatabaseVersion:
                case ComponentProperty.Version:
                    return false;
                default:
                    return true;
            }
        }

        // Returns at once when there is no target or this component has no scripts. Scripts with
        // empty text are not copied.
        private void copyScripts(WVComponentBase toComponent, WVCopyContext context)
        {
            if (toComponent == null || _scriptType2Script == null)
            {
                return;
            }

            foreach (var scriptItem in _scriptType2Script)
            {
                foreach (var script in scriptItem.Value)
                {
                    string scriptText = script.scripttext;
                    if (!string.IsNullOrEmpty(scriptText))
                    {
                        // Here the handler kind comes from the CustomAction bit, while
                        // GetEventScriptBase and ClearEventBase match flags equal to exactly 1 or
                        // 0.
                        var actionType = FlagUtility.IsFlagSet(script.flags, ComponentScriptFlags.CustomAction)
                            ? CustomActionType.Rule
                            : CustomActionType.Block;
                        if (actionType != CustomActionType.Rule)
                        {
                            toComponent.SetEventScriptBase(scriptItem.Key, actionType, scriptText);
                        }
                        else
                        {
                            // A rule script is duplicated under a new ID in the CARS config, so
                            // the copy does not share the source's rule. Block scripts are copied
                            // as text.
                            string newRuleId = CARSHelper.DuplicateRuleWithId(context.CARSConfig, scriptText);
                            toComponent.SetEventScriptBase(scriptItem.Key, actionType, newRuleId);
                            // Recording the new rule ID is what makes CopyAsync write the changed
                            // config back.
                            context.AddRuleIdForUpdate(newRuleId);
                        }
                    }
                }
            }
        }

        // Styles are written with raiseEvents false, so no style events or change flags come from
        // the copy. Stored values go through the same lower-casing and size processing again; a
        // value already stored as "100px" is not a plain number, so it keeps its text.
        private void copyStyles(WVComponentBase toComponent)
        {
            if (toComponent == null || _styleName2Value == null)
            {
                return;
            }

            foreach (var style in _styleName2Value.Values)
            {
                toComponent.AddOrUpdateStyleBase(style.StyleName, style.StyleValue, raiseEvents: false);
            }
        }

        // parentComponent here is the new copy, so children are created under it. All child copies
        // start before any is awaited, so the order in which they attach to the new parent is not
        // fixed, and UpdateCopiedItemAsync later restores it.
        private async Task copyChildrenAsync(Repository repository, WVComponentBase parentComponent, WVComponentBase primaryComponent, WVCopyContext copyContext)
        {
            var copyTasks = new List<Task<RepositoryItem>>();

            foreach (var childComponent in await GetChildComponentsAsync<WVComponentBase>().ConfigureAwait(false))
            {
                // GetOrAdd on the context copies a child only once, even if it is reached more
                // than once.
                copyTasks.Add(copyContext.GetOrAdd(childComponent, () =>
                {
                    return childComponent.CopyInternalAsync(repository, parentComponent, primaryComponent, copyContext);
                }));
            }

            // Waits for the whole layer of children. Each child's own copy has already waited for
            // its children.
            await Task.WhenAll(copyTasks).ConfigureAwait(false);
        }

        // Runs after all items are copied. It restores the source's child order, then repoints ID
        // properties at their copies.
        async Task IUpdateAfterCopy.UpdateCopiedItemAsync(Repository copiedFromRepository, WVCopyContext context)
        {
            // A component with no recorded source was not made by this copy, so nothing is fixed
            // up.
            if (context.TryGetOldItem(ID, out WVComponentBase oldItem))
            {
                bool shouldUpdateTree = false;
                // CopyChildSequenceAsync reports true when it changed the child order. Only then
                // is a refresh command recorded.
                if (await context.CopyChildSequenceAsync(RelationshipKeys.WorkView.Component.ChildComponent, this).ConfigureAwait(false))
                {
                    shouldUpdateTree = true;
                }

                if (shouldUpdateTree)
                {
                    await Repository.ExecuteCommandAsync(new RefreshChildSequenceCommand<WVComponentBase, WVComponentBase>(this, RepositoryItemType.Component)).ConfigureAwait(false);
                }

                // ID properties are copied only now, once every copy exists, so TryGetNewItem can
                // find the copies of referenced items in the same subtree.
                copyAndUpdateIDPropertiesFrom(oldItem, context);
            }
        }

        private void copyAndUpdateIDPropertiesFrom(WVComponentBase fromComponent, WVCopyContext context)
        {
            // Copying ID properties between different component types is rejected.
            if (ComponentType != fromComponent.ComponentType)
            {
                throw new Exception(string.Format("The to and from component type must be the same."));
            }

            foreach (var idPropInfo in _idProperties)
            {
                if (shouldCopyProperty(idPropInfo.PropertyType))
                {
                    // For description-typed ID properties such as Title, the text is copied
                    // instead of the ID. AddOrUpdateComponentProperty then gives the copy its own
                    // rmdescription row.
                    if (idPropInfo.ValueItemType == RepositoryItemType.Description)
                    {
                        string descriptionValue = fromComponent.GetComponentPropertyAsString(idPropInfo.PropertyType, returnEmptyIfNull: true);
                        if (!string.IsNullOrWhiteSpace(descriptionValue))
                        {
                            AddOrUpdateComponentProperty(idPropInfo.PropertyType, descriptionValue);
                        }
                    }
                    else
                    {
                        copyItemIDProperty(fromComponent, context, idPropInfo.PropertyType, idPropInfo.ValueItemType);
                    }
                }
            }

            foreach (var dynamicPropInfo in _dynamicIdProperties)
            {
                if (shouldCopyProperty(dynamicPropInfo.PropertyType))
                {
                    // The type is read from the source component. For example, a stored
                    // ExtensionType of "abc" resolves to (RepositoryItemType)(-1), which is passed
                    // on unchanged.
                    var typeValue = fromComponent.GetComponentPropertyAsString(dynamicPropInfo.TypePropertyType, returnEmptyIfNull: true);
                    var itemType = dynamicPropInfo.GetRepositoryItemType(typeValue);
                    copyItemIDProperty(fromComponent, context, dynamicPropInfo.PropertyType, itemType);
                }
            }

            foreach (var daPropInfo in _dottedAddressProperties)
            {
                if (shouldCopyProperty(daPropInfo.PropertyType))
                {
                    string daValue = fromComponent.GetComponentPropertyAsString(daPropInfo.PropertyType, returnEmptyIfNull: true);
                    // Addresses that point at copied items are rewritten through the context.
                    string newValue = RepositoryUtils.GetUpdatedDottedAddress(daValue, context);
                    // An address that resolves to blank or whitespace is not written, so the
                    // target keeps any existing value.
                    if (!string.IsNullOrWhiteSpace(newValue))
                    {
                        AddOrUpdateComponentProperty(daPropInfo.PropertyType, newValue);
                    }
                }
            }
        }

        // If the referenced item was copied as well, the copy's ID is used; otherwise the original
        // ID is kept. ItemID.None is not written at all.
        private void copyItemIDProperty(WVComponentBase fromComponent, WVCopyContext context, ComponentProperty propertyType, RepositoryItemType itemType)
        {
            var value = fromComponent.GetComponentPropertyAsItemID(propertyType, itemType);
            if (value != ItemID.None)
            {
                if (context.TryGetNewItem(value, out RepositoryItem newItem))
                {
                    // The copy's DatabaseID is stored through the long overload, so it is written
                    // as decimal text.
                    AddOrUpdateComponentProperty(propertyType, newItem.DatabaseID);
                }
                else
                {
                    AddOrUpdateComponentProperty(propertyType, value.DatabaseID);
                }
            }
        }

        // Subclasses override this to copy type-specific data. They should still call
        // ExecuteCommonCopyTasks so scripts, styles, resources and children are copied.
        protected virtual async Task<WVComponentBase> CopyInternalAsync(Repository repository,
                                                                  WVComponentBase parentComponent,
                                                                  WVComponentBase primaryComponent,
                                                                  WVCopyContext copyContext)
        {
            // The primary component passed in becomes the root of every copy in this call.
            var newPrimaryComp = primaryComponent;

            // The copy always gets a new GUID, so it never shares the source's identity.
            var newComponentGuid = Guid.NewGuid();

            // The source name is only a starting point. CreateUniqueNameAsync changes it if that
            // name is taken under the new primary.
            var name = await GetNameAsync().ConfigureAwait(false);
            var newComponent = await CreateBaseComponentAsync<WVComponentBase>(
                repository,
                parentComponent,
                newPrimaryComp.ID,
                ComponentType,
                name,
                newComponentGuid,
                initialStyleName2Values: null,
                initialProperties2Values: GetBasicPropertiesForCopy()).ConfigureAwait(false);

            // The base copy passes the new component both as the parent for children and as the
            // target for scripts and styles. A subclass can pass two different components.
            await ExecuteCommonCopyTasks(repository, newComponent, newPrimaryComp, copyContext, newComponent);

            return newComponent;
        }

        // Scripts and styles go onto toComponent, and children are created under copiedComponent.
        protected async Task ExecuteCommonCopyTasks(Repository repository, WVComponentBase copiedComponent, WVComponentBase primaryComponent, WVCopyContext copyContext, WVComponentBase toComponent)
        {
            copyScripts(toComponent, copyContext);
            copyStyles(toComponent);
            // Copies the resource this component references into the context, so the
            // NonEmbeddedResource ID can later be mapped to the copy.
            await CopyResourceAsync(repository, copyContext).ConfigureAwait(false);
            // Children are created under the new copy but keep the primary component that was
            // passed in, so the whole subtree shares one root.
            await copyChildrenAsync(repository, copiedComponent, primaryComponent, copyContext).ConfigureAwait(false);
        }

        protected async Task CopyResourceAsync(Repository repository, WVCopyContext copyContext)
        {
            // Read from this component, the source, since the method runs on the item being
            // copied.
            var resourceID = GetComponentPropertyAsItemID(ComponentProperty.NonEmbeddedResource, RepositoryItemType.Resource);
            if (resourceID != ItemID.None)
            {
                var oldComponent = await WVResource.FromIDAsync(repository, resourceID).ConfigureAwait(false);
                await oldComponent.CopyAsync(repository, copyContext).ConfigureAwait(false);
            }
        }

        // A subclass hook that runs at the end of DeleteAsync. The base does nothing.
        protected virtual Task PostDeleteOverrideAsync(CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }

        // Sets or clears one change bit. For example, setting StylesChanged while EditSettings is
        // already set gives 0x5.
        protected void SetChangeType(ComponentChangeType changeType, bool val)
        {
            _changedItems = FlagUtility.SetFlag(_changedItems, changeType, val);
            // The modification runs without being awaited, so the caller returns before it
            // completes. For an existing item, OnModifiedExistingItemOverrideAsync records an
            // update command.
            AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, "ChangeType", CancellationToken.None));
        }

        // Sealed, so every component is serialized the same way: each row type is removed and then
        // added back from the dictionaries, and anything no longer in a dictionary drops out. Only
        // this component's rows are re-added from _prop2Value. Rows of other components kept in
        // _additionalID2Prop are not, which is why GetDependenciesOverrideAsync recovers their
        // references from that map.
        protected sealed override async Task<bool> CommandSerializeOverrideAsync(ClientRepositoryCommandData command, CancellationToken cancellation)
        {
            // Set Change Type
            command.SetProperty(EditSettingsChangeTypePropName, FlagUtility.IsFlagSet(_changedItems, ComponentChangeType.EditSettings));
            command.SetProperty(ScriptsChangeTypePropName, FlagUtility.IsFlagSet(_changedItems, ComponentChangeType.ScriptsChanged));
            command.SetProperty(StylesChangeTypePropName, FlagUtility.IsFlagSet(_changedItems, ComponentChangeType.StylesChanged));

            // Add Scripts
            RemoveDataObjectsOfType<FenteLor.rmcomponentscript>();
            // Every handler in every event list is added back, rule and block alike.
            if (_scriptType2Script != null)
            {
                foreach (var scriptList in _scriptType2Script.Values)
                {
                    AddDataObjects(scriptList);
                }
            }

            // Add Styles
            RemoveDataObjectsOfType<FenteLor.rmcomponentstyles>();
            if (_styleName2Value != null)
            {
                // ToList takes a snapshot because empty-valued styles are removed from the
                // dictionary inside this loop. An empty value means the style was cleared, so it
                // is dropped rather than saved.
                foreach (var style in _styleName2Value.Values.ToList())
                {
                    if (string.IsNullOrEmpty(style.StyleValue))
                    {
                        _styleName2Value.Remove(style.StyleName);
                    }
                    else
                    {
                        AddDataObject(style.GetDataObject());
                    }
                }
            }

            // Add Properties / Descriptions
            RemoveDataObjectsOfType<FenteLor.rmcomponentprop>();
            // One row per property. Description properties carry their description ID here, and
            // their text goes out with the description rows below.
            if (_prop2Value != null)
            {
                AddDataObjects(_prop2Value.Values);
            }

            // Description rows are rebuilt the same way, so a description survives only while it
            // is held in _prop2Description.
            RemoveDataObjectsOfType<FenteLor.rmdescription>();
            if (_prop2Description != null)
            {
                AddDataObjects(_prop2Description.Values);
            }

            // This runs last so the command picks up the freshly rebuilt data-object set.
            await command.AddDataObjectsAsync(this);

            return true;
        }

        // A subclass hook that runs after properties, styles and scripts are loaded and before the
        // change flags are reset.
        protected virtual void OnInitializeOrRefresh()
        {
        }

        // Booleans are stored as 1 or 0 through the long overload. For example, true is stored as
        // "1", which GetComponentPropertyAsBool reads back as true.
        protected void AddOrUpdateComponentProperty(ComponentProperty property, bool value)
        {
            AddOrUpdateComponentProperty(property, Convert.ToInt64(value));
        }

        protected void AddOrUpdateComponentProperty(ComponentProperty property, long value)
        {
            AddOrUpdateComponentProperty(property, value.ToString());
        }

        // The value is routed by kind. Operation properties store a numeric value in
        // rmoperationid, and a non-numeric value makes Convert.ToInt64 throw. Description
        // properties store the text in an rmdescription and keep that description's ID in value.
        // All other properties store the string as is.
        protected void AddOrUpdateComponentProperty(ComponentProperty property, string value)
        {
            var propObj = getOrAddComponentProperty(property);
            if (propObj != null)
            {
                if (IsOperationPropertyType(property))
                {
                    propObj.rmoperationid = Convert.ToInt64(value);
                }
                else if (IsDescriptionPropertyType(property))
                {
                    var descriptionType = WorkViewUtilities.GetDescriptionTypeFromComponentProperty(property);
                    // The description row is updated in place, and the property keeps only its ID.
                    // For example, a Title of "Help" puts "Help" in the rmdescription row, and the
                    // property's value becomes that row's ID, say "57".
                    var description = getOrAddDescription(descriptionType);
                    description.rmlongdescription = value;
                    propObj.value = description.rmdescriptionid.ToString();
                }
                else
                {
                    propObj.value = value;
                }
            }

            // A label change also renames the display name and the CARS rule labels. Both run
            // without awaiting, so their failures are not seen by the caller.
            if (property == ComponentProperty.Label)
            {
                AsyncUtils.RunAndDontWait(() => DisplayNameChangedEvent.FireEventAsync(this, new EventArgs()));
                // The returned task is not awaited, so this method returns before the CARS labels
                // are updated.
                updateCARSLabel();
            }
        }

        private async Task<WVResource> getCARSConfig(CancellationToken cancellation = default)
        {
            WVComponentBase rootComponent = await GetRootComponentAsync();
            ScopedToIdList scopedTo;
            if (rootComponent != null)
            {
                scopedTo = await rootComponent.GetScopedToAsync();
            }
            else
            {
                scopedTo = await GetScopedToAsync();
            }

            // The CARS config is the first CARS resource of the class that the root component is
            // scoped to. With no class scope there is no config.
            ItemID classID = scopedTo.FirstOrDefault(o => o.Type == RepositoryItemType.Class);
            if (classID != null)
            {
                // Fetches the class the root is scoped to.
                var wvClass = await Repository.TryGetRepositoryItemAsync<WVClass>(RepositoryItemType.Class, classID.DatabaseID);
                var resources = await wvClass.GetResourcesAsync(cancellation);
                // Only the first of the class's resources that is marked as a CARS resource is
                // used.
                return resources.FirstOrDefault(resource => resource.IsCARSResource);
            }
            return null;
        }

        // Returns at once when the component has no scripts. Otherwise every event type with a
        // rule handler has its rule label updated in the CARS config.
        private async Task updateCARSLabel()
        {
            if (_scriptType2Script == null)
            {
                return;
            }

            WVResource carsConfig = await getCARSConfig();
            if (carsConfig != null)
            {
                foreach (var scriptItem in _scriptType2Script)
                {
                    // The text of the rule handler is the rule ID. Event types with only a block
                    // handler give an empty string and are skipped.
                    string ruleId = GetEventScriptBase(scriptItem.Key, true);
                    if (StringUtils.IsNotNullOrEmpty(ruleId))
                    {
                        await CARSHelper.UpdateRuleLabel(carsConfig, this, ruleId, scriptItem.Key);
                    }
                }
            }
        }

        // Builds the context string for the rule builder from the root's class. As a side effect
        // it sets WvClass and Component on the config resource. With no class in scope it returns
        // an empty string and leaves the resource unchanged.
        private async Task<string> getCARSContextStringForRuleBuilder(WVResource carsConfig, CancellationToken cancellation)
        {
            WVComponentBase rootComponent = await GetRootComponentAsync();
            var scopedTo = await rootComponent.GetScopedToAsync();
            ItemID classID = scopedTo.FirstOrDefault(o => o.Type == RepositoryItemType.Class);
            string contextString = "";
            if (classID != null)
            {
                WVClass wvClass = await Repository.TryGetRepositoryItemAsync<WVClass>(RepositoryItemType.Class, classID.DatabaseID);
                // These properties are set before CARSHelper reads the context and before
                // CopyAndUpdateCARSResourceForFindResultsWindow copies the resource.
                carsConfig.WvClass = wvClass;
                carsConfig.Component = rootComponent;
                contextString = await CARSHelper.GetContextStringFromClass(wvClass, RootComponentID, cancellation);
            }
            return contextString;
        }

        // Finds CARS rules whose operations target this component's DatabaseID, given either as a
        // list of IDs or as a single string. Each rule is reported at most once. The context
        // string is built lazily, only when the first match is found.
        private async Task<IEnumerable<WVResource>> getCARSDependenciesPreventingDelete(CancellationToken cancellation)
        {
            var dependencies = new List<WVResource>();
            WVResource carsConfig = await getCARSConfig();
            if (carsConfig != null)
            {
                IDictionary<string, object> rules = JsonConvert.DeserializeObject<ExpandoObject>(await carsConfig.GetResourceDataAsync(cancellation));
                string contextString = "";
                // Each top-level JSON property is one rule.
                foreach (var rule in rules)
                {
                    var ruleProperties = rule.Value as IDictionary<string, object>;
                    // Each rule must have "id" and "operations", and each operation must have
                    // "properties"; missing keys make this throw.
                    string ruleId = ruleProperties["id"].ToString();
                    // Deserializing into an ExpandoObject turns JSON arrays into List<object>, and
                    // the casts here rely on that.
                    var operations = (List<object>)ruleProperties["operations"];
                    foreach (object operation in operations)
                    {
                        var operationProperties = (operation as IDictionary<string, object>)["properties"] as IDictionary<string, object>;
                        if (operationProperties.ContainsKey("target"))
                        {
                            object target = operationProperties["target"];
                            var targetList = target as List<object>;
                            if (targetList != null && targetList.Count > 0)
                            {
                                // Convert.ToInt64 accepts both numbers and numeric strings in the
                                // list. For example, a target of [12, "34"] matches a component
                                // whose DatabaseID is 34.
                                if (!targetList.Any(id => Convert.ToInt64(id) == DatabaseID))
                                {
                                    // A list that does not contain this component moves on to the
                                    // rule's next operation.
                                    continue;
                                }
                                if (!StringUtils.IsNotNullOrEmpty(contextString))
                                {
                                    contextString = await getCARSContextStringForRuleBuilder(carsConfig, cancellation);
                                }
                                dependencies.Add(CARSHelper.CopyAndUpdateCARSResourceForFindResultsWindow(carsConfig, contextString, ruleId));
                                // Stops checking this rule's operations after the first match, so
                                // each rule is added only once.
                                break;
                            }

                            var targetText = target as string;
                            // A single string target is parsed and compared in the same way.
                            if (targetText != null && Convert.ToInt64(targetText) == DatabaseID)
                            {
                                if (!StringUtils.IsNotNullOrEmpty(contextString))
                                {
                                    contextString = await getCARSContextStringForRuleBuilder(carsConfig, cancellation);
                                }
                                dependencies.Add(CARSHelper.CopyAndUpdateCARSResourceForFindResultsWindow(carsConfig, contextString, ruleId));
                                break;
                            }
                        }
                    }
                }
            }
            return dependencies;
        }

        // Order matters: properties, styles and scripts are loaded before the subclass hook runs,
        // so the hook sees current data. The change flags are cleared last because loading from
        // storage is not an edit.
        private void onInitializeOrRefresh()
        {
            initializeProperties();
            initializeStyles();
            initializeScripts();
            OnInitializeOrRefresh();
            // A refresh discards any pending change-type marks.
            _changedItems = ComponentChangeType.None;
        }

        private void initializeProperties()
        {
            lock (dgx)
            {
                // When rows exist, both dictionaries are replaced rather than merged, so entries
                // held only in the old dictionaries are dropped.
                var props = this.GetDataObjects<rmcomponentprop>();
                if (props.Any())
                {
                    _prop2Value = new Dictionary<ComponentProperty, rmcomponentprop>();
                    _additionalID2Prop = new Dictionary<long, List<rmcomponentprop>>();
                    foreach (var prop in props)
                    {
                        // Rows for this component go into _prop2Value keyed by property, and a
                        // duplicate property makes Add throw. Rows for other component IDs are
                        // kept per component for dependency tracking.
                        if (prop.rmcomponentid == ID.DatabaseID)
                        {
                            _prop2Value.Add((ComponentProperty)prop.rmcomponentproperty, prop);
                        }
                        else
                        {
                            if (!_additionalID2Prop.TryGetValue(prop.rmcomponentid, out List<rmcomponentprop> list))
                            {
                                list = new List<rmcomponentprop>();
                                _additionalID2Prop.Add(prop.rmcomponentid, list);
                            }
                            list.Add(prop);
                        }
                    }

                    // Reset to null when empty, so code that checks for null treats "no foreign
                    // rows" the same way.
                    if (_additionalID2Prop.Count == 0)
                    {
                        _additionalID2Prop = null;
                    }
                }
                // Description rows are loaded under the same lock as the property rows.
                var descs = this.GetDataObjects<rmdescription>();
                if (descs.Any())
                {
                    _prop2Description = new Dictionary<DescriptionType, rmdescription>();
                    foreach (var desc in descs)
                    {
                        // Descriptions are keyed by type, so two rows of the same description type
                        // make Add throw.
                        _prop2Description.Add((DescriptionType)desc.descriptiontype, desc);
                    }
                }
            }
        }

        private void initializeStyles()
        {
            var styles = this.GetDataObjects<FenteLor.rmcomponentstyles>();
            var hasStyles = styles.Any();

            if (hasStyles)
            {
                // A new dictionary is built for each load that finds style rows.
                _styleName2Value = new Dictionary<string, WVComponentStyle>();
                lock (dgx)
                {
                    foreach (var style in styles)
                    {
                        // Style keys are lower-cased so lookups ignore case. When rows differ only
                        // in case, the first one wins and the rest are skipped.
                        string key = style.rmname.ToLowerInvariant();
                        if (!_styleName2Value.ContainsKey(key))
                        {
                            _styleName2Value.Add(key, new WVComponentStyle(style));
                        }
                    }
                }
            }
            // Raised even when no styles were loaded, so listeners rebuild after every refresh.
            OnStyleCollectionRefreshed();
        }

        // Groups script rows by event type, keeping every row in stored order. The dictionary is
        // created only when rows exist.
        private void initializeScripts()
        {
            var scripts = this.GetDataObjects<FenteLor.rmcomponentscript>();
            if (scripts.Any())
            {
                lock (dgx)
                {
                    _scriptType2Script = new Dictionary<ComponentScriptEventType, List<FenteLor.rmcomponentscript>>();
                    foreach (var script in scripts)
                    {
                        ComponentScriptEventType type = (ComponentScriptEventType)script.eventtype;
                        if (!_scriptType2Script.ContainsKey(type))
                        {
                            var list = new List<FenteLor.rmcomponentscript>();
                            _scriptType2Script.Add(type, list);
                        }
                        // Rows with the same event type go into one list, so both a block handler
                        // and a rule handler can share an event.
                        _scriptType2Script[type].Add(script);
                    }
                }
            }
        }

        // Appends "px" only for the listed size-like names, through
        // WorkViewUtilities.AppendStringIfValueIsLong. Any other style name passes through
        // unchanged.
        private string processStyleValue(string styleName, string styleValue)
        {
            if (string.Equals(styleName, "height", StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(styleName, "width", StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(styleName, "border-spacing", StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, "font-size", StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, "border-width", StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, "cellpadding", StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, "cellspacing", StringComparison.CurrentCultureIgnoreCase))
            {
                return WorkViewUtilities.AppendStringIfValueIsLong(styleValue, "px");
            }
            return styleValue;
        }

        // Returns false when no styles exist. Otherwise it lower-cases the name and looks it up
        // under the dgx lock, so lookups ignore case.
        private bool getStyleByName(string styleName, out WVComponentStyle style)
        {
            if (_styleName2Value == null)
            {
                style = null;
                return false;
            }

            styleName = styleName.ToLowerInvariant();
            lock (dgx)
            {
                return _styleName2Value.TryGetValue(styleName, out style);
            }
        }

        // For description properties the default returns the description text. Pass
        // getActualDescriptionText false to get the raw stored description ID instead.
        protected string GetComponentPropertyAsString(ComponentProperty property, bool returnEmptyIfNull = true, bool getActualDescriptionText = true)
        {
            if (_prop2Value == null)
            {
                return returnEmptyIfNull ? string.Empty : null;
            }

            if (_prop2Value.TryGetValue(property, out rmcomponentprop propObj))
            {
                // Operation properties are read from rmoperationid, not from value.
                if (IsOperationPropertyType(property))
                {
                    return Convert.ToString(propObj.rmoperationid);
                }
                else if (getActualDescriptionText && IsDescriptionPropertyType(property))
                {
                    var descriptionType = WorkViewUtilities.GetDescriptionTypeFromComponentProperty(property);
                    return GetDescriptionAsString(descriptionType, returnEmptyIfNull);
                }

                // Plain and item-ID properties return the raw stored text.
                return propObj.value;
            }

            return returnEmptyIfNull ? string.Empty : null;
        }

        // The form the image and label components call: a missing value reads as empty rather
        // than null when suppressException is set.
        protected string GetComponentPropertyAsString(ComponentProperty property, bool suppressException)
        {
            return GetComponentPropertyAsString(property, returnEmptyIfNull: suppressException, getActualDescriptionText: true);
        }

        // Returns a description's text by type, with the same empty-or-null choice as the property
        // reader.
        protected string GetDescriptionAsString(DescriptionType descriptionType, bool returnEmptyIfNull = true)
        {
            if (_prop2Description == null)
            {
                return returnEmptyIfNull ? string.Empty : null;
            }

            if (_prop2Description.TryGetValue(descriptionType, out rmdescription description))
            {
                return description.rmlongdescription;
            }

            return returnEmptyIfNull ? string.Empty : null;
        }

        // Parses the raw stored value, which is the ID for description properties, and wraps it
        // with the given item type. A missing or non-numeric value is parsed as 0.
        protected ItemID GetComponentPropertyAsItemID(ComponentProperty property, RepositoryItemType itemType)
        {
            long value = GetComponentPropertyAsLong(property);
            return GetDataObjectPropertyAsItemID(itemType, value);
        }

        protected RepositoryItemType GetComponentPropertyAsRepositoryItemType(ComponentProperty property)
        {
            long dataSourceType = GetComponentPropertyAsLong(property);
            // Zero, meaning unset or unparsable, maps to the sentinel (RepositoryItemType)(-1) and
            // is not converted.
            if (dataSourceType == 0)
            {
                return (RepositoryItemType)(-1);
            }

            return ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToRepositoryItemType((ComponentDataSourceType)dataSourceType);
        }

        protected bool GetComponentPropertyAsBool(ComponentProperty property)
        {
            // Only the exact value 1 counts as true. Missing, non-numeric or any other number
            // counts as false.
            long.TryParse(GetComponentPropertyAsString(property, returnEmptyIfNull: false), out long value);
            return value == 1;
        }

        protected long GetComponentPropertyAsLong(ComponentProperty property)
        {
            // Parsing uses the raw stored value, so description properties give their ID, not
            // their text. Missing or non-numeric values give 0.
            long.TryParse(GetComponentPropertyAsString(property, returnEmptyIfNull: false, getActualDescriptionText: false), out long value);
            return value;
        }

        // The public flag helpers each map to one storage property: UI flags to PropertyFlags,
        // behavior flags to Flags, and permission flags to Permissions.
        protected bool GetComponentFlagValue(ComponentUIFlags flag)
        {
            return GetComponentFlagValue(flag, ComponentProperty.PropertyFlags);
        }

        protected void AddOrUpdateComponentFlag(ComponentUIFlags flag, bool value)
        {
            AddOrUpdateComponentFlag(flag, ComponentProperty.PropertyFlags, value);
        }

        protected bool GetComponentBehaviorFlagValue<T>(T flag) where T : struct, IConvertible
        {
            return GetComponentFlagValue(flag, ComponentProperty.Flags);
        }

        protected void AddOrUpdateComponentBehaviorFlagValue<T>(T flag, bool value) where T : struct, IConvertible
        {
            AddOrUpdateComponentFlag(flag, ComponentProperty.Flags, value);
        }

        protected bool GetComponentPermissionFlagValue(ComponentPermissionFlags flag)
        {
            return GetComponentFlagValue(flag, ComponentProperty.Permissions);
        }

        protected void AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags flag, bool value)
        {
            AddOrUpdateComponentFlag(flag, ComponentProperty.Permissions, value);
        }

        // A missing property or missing dictionary reads as false.
        private bool GetComponentFlagValue<T>(T flag, ComponentProperty componentProperty) where T : struct, IConvertible
        {
            if (_prop2Value == null)
            {
                return false;
            }

            // A stored value that is not numeric makes Convert.ToInt64 throw.
            return _prop2Value.TryGetValue(componentProperty, out rmcomponentprop propObj) &&
                FlagUtility.IsFlagSet(Convert.ToInt64(propObj.value), flag);
        }

        private void AddOrUpdateComponentFlag<T>(T flag, ComponentProperty componentProperty, bool value) where T : struct, IConvertible
        {
            var propObj = getOrAddComponentProperty(componentProperty);
            if (propObj != null)
            {
                long flagValue = 0;
                // A missing or non-numeric value starts from 0, so setting one flag then clears
                // any garbage that was stored.
                long.TryParse(propObj.value, out flagValue);
                // For example, a stored "5" with flag value 2 set becomes "7", and clearing flag
                // value 1 from "5" gives "4".
                FlagUtility.SetFlag(ref flagValue, flag, value);
                propObj.value = flagValue.ToString();
            }
        }

        // A newly created row is tied to this component's DatabaseID and gets a freshly allocated
        // property ID. Its value stays null until the caller sets it.
        private FenteLor.rmcomponentprop getOrAddComponentProperty(ComponentProperty property)
        {
            if (_prop2Value == null)
            {
                _prop2Value = new Dictionary<ComponentProperty, rmcomponentprop>();
            }
            Func<ComponentProperty, FenteLor.rmcomponentprop> fnGenValue = c =>
            {
                return new FenteLor.rmcomponentprop
                {
                    rmcomponentproperty = (long)property,
                    rmcomponentpropid = Repository.AllocateNewID(RepositoryItemType.ComponentProperty),
                    rmcomponentid = DatabaseID,
                    flags = 0,
                };
            };
            return GetOrAdd(_prop2Value, property, fnGenValue);
        }

        // A new description row gets an allocated ID and its type. Its text stays unset until the
        // caller fills it in.
        private rmdescription getOrAddDescription(DescriptionType descriptionType)
        {
            if (_prop2Description == null)
            {
                _prop2Description = new Dictionary<DescriptionType, rmdescription>();
            }
            Func<DescriptionType, FenteLor.rmdescription> fnGenValue = c =>
                {
                    return new FenteLor.rmdescription
                    {
                        rmdescriptionid = Repository.AllocateNewID(RepositoryItemType.Description),
                        descriptiontype = (long)descriptionType
                    };
                };
            return GetOrAdd(_prop2Description, descriptionType, fnGenValue);
        }


        // Lookup and insert happen under the dgx lock, so concurrent callers never add the same
        // key twice.
        private TVal GetOrAdd<TKey, TVal>(Dictionary<TKey, TVal> dictionary, TKey key, Func<TKey, TVal> fnGenValue)
        {
            TVal retVal;
            lock (dgx)
            {
                if (!dictionary.TryGetValue(key, out retVal))
                {
                    retVal = fnGenValue(key);
                    dictionary.Add(key, retVal);
                }
            }
            return retVal;
        }

        // fnUpdateValue runs under the lock and returns the value to keep for the key. The
        // dictionary entry itself is not replaced, so an updater must change the value in place.
        private TVal AddOrUpdate<TKey, TVal>(Dictionary<TKey, TVal> dictionary, TKey key, Func<TKey, TVal> fnCreate, Func<TKey, TVal, TVal> fnUpdateValue)
        {
            TVal retVal;
            lock (dgx)
            {
                if (!dictionary.TryGetValue(key, out retVal))
                {
                    retVal = fnCreate(key);
                    dictionary.Add(key, retVal);
                }
                else
                {
                    // The updater's return value is returned to the caller. SetEventScriptBase's
                    // updater changes the list in place and returns that same list.
                    retVal = fnUpdateValue(key, retVal);
                }
            }
            return retVal;
        }

        #region Override Methods

        // Component data is loaded into the dictionaries before base initialization runs.
        protected internal override Task InitializeAsync(CancellationToken cancellation)
        {
            onInitializeOrRefresh();
            return base.InitializeAsync(cancellation);
        }

        // A refresh reloads every dictionary from the current rows.
        protected override Task OnRepositoryItemRefreshedOverrideAsync()
        {
            onInitializeOrRefresh();
            return Task.CompletedTask;
        }

        // Each modification of an existing item records an update command.
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation = default)
        {
            return AddUpdateItemRepositoryCommandAsync();
        }


        protected override void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // When a component becomes dirty, every template component under the root is marked
            // dirty too. This runs without awaiting.
            if (eventArgs.PropertyName == "IsDirty" && IsDirty)
            {
                AsyncUtils.RunAndDontWait(async () =>
                {
                    var rootManaged = await GetRootComponentAsync();
                    if (rootManaged != null)
                    {
                        await rootManaged.MarkAllTemplatesComponentsDirtyAsync();
                    }
                });
            }

            // The base notification runs after the template-dirty work is scheduled, not after it
            // finishes.
            base.OnPropertyChanged(eventArgs);
        }

        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            #region Derived or managed properties
            {
                // After a save, remap the stored primary-component ID and every ID-bearing
                // property from its pre-save value to the ID the save assigned, so references stay
                // valid once new items get database IDs.
                dataObject.primarycomponentid = await postSaveCtx.GetUpdatedDatabaseIDAsync((RepositoryItemType)PrimaryComponentType, dataObject.primarycomponentid);
                if (_prop2Value != null)
                {
                    #region Dotted Address
                    foreach (var dottedAddressProp in _dottedAddressProperties)
                    {
                        if (_prop2Value.TryGetValue(dottedAddressProp.PropertyType, out var prop))
                        {
                            // Dotted addresses are rewritten by the base class's
                            // GetUpdatedDataAddressAsync.
                            prop.value = await GetUpdatedDataAddressAsync(prop.value).ConfigureAwait(false);
                        }
                    }
                    #endregion
                    #region item ID
                    foreach (var intPropInfo in _idProperties)
                    {
                        if (_prop2Value.TryGetValue(intPropInfo.PropertyType, out var prop))
                        {
                            long fromValue;
                            // Only numeric values are remapped, and a non-numeric value is left as
                            // it is. For example, a pre-save Filter ID of 17 becomes whatever ID
                            // the save assigned to that filter.
                            if (long.TryParse(prop.value, out fromValue))
                            {
                                prop.value = Convert.ToString(await postSaveCtx.GetUpdatedDatabaseIDAsync(intPropInfo.ValueItemType, fromValue).ConfigureAwait(false));
                            }
                        }
                    }
                    #endregion
                    #region Dynamic ID
                    foreach (var dynamicProp in _dynamicIdProperties)
                    {
                        // The target item type is read from the paired type property for each
                        // entry. A missing or zero type yields (RepositoryItemType)(-1), and that
                        // value is passed to the ID remapping unchanged.
                        var itemType = GetComponentPropertyAsRepositoryItemType(dynamicProp.TypePropertyType);
                        if (_prop2Value.TryGetValue(dynamicProp.PropertyType, out var prop))
                        {
                            long fromValue;
                            if (long.TryParse(prop.value, out fromValue))
                            {
                                prop.value = Convert.ToString(await postSaveCtx.GetUpdatedDatabaseIDAsync(itemType, fromValue).ConfigureAwait(false));
                            }
                        }
                    }
                    #endregion
                }
            }
            #endregion

            // Change flags are cleared only after the save completes, so the next serialization
            // reports only edits made after this save.
            _changedItems = ComponentChangeType.None;
        }

        // The HashSet removes duplicates, so an item referenced by several properties appears
        // once.
        protected override async Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation = default)
        {
            var dependencies = new HashSet<ItemID>();

            // Identification Properties
            foreach (var idProperty in _idProperties)
            {
                // A subclass can leave out single properties through
                // IgnorePropertyDependencyAsync.
                if (await IgnorePropertyDependencyAsync(idProperty.PropertyType))
                {
                    continue;
                }
                var id = GetComponentPropertyAsItemID(idProperty.PropertyType, idProperty.ValueItemType);
                if (id != ItemID.None)
                {
                    dependencies.Add(id);
                }
            }

            // Dotted Address Properties
            foreach (var daProperty in _dottedAddressProperties)
            {
                if (await IgnorePropertyDependencyAsync(daProperty.PropertyType))
                {
                    continue;
                }
                var dottedAddress = GetComponentPropertyAsString(daProperty.PropertyType);
                // Each data ID in the address becomes a field-definition dependency.
                foreach (var dataID in RepositoryUtils.ConvertStringToDataAddress(dottedAddress, false))
                {
                    dependencies.Add(new ItemID(RepositoryItemType.DataDictionaryFieldDefinition, dataID));
                }
            }

            // Dynamic ID Properties
            foreach (var dynamicIdPropInfo in _dynamicIdProperties)
            {
                // The item type is read before the ignore check, from the paired type property.
                var dynamicRepositoryItemType = GetComponentPropertyAsRepositoryItemType(dynamicIdPropInfo.TypePropertyType);
                if (await IgnorePropertyDependencyAsync(dynamicIdPropInfo.PropertyType))
                    continue;

                var id = GetComponentPropertyAsItemID(dynamicIdPropInfo.PropertyType, dynamicRepositoryItemType);
                if (id != ItemID.None)
                {
                    dependencies.Add(id);
                }
            }

            // Properties belonging to descendants that are not loaded are added here. Without
            // them, those references would drop out of the dependency list.
            await getIDsReferencedByUnloadedDecendentsAsync(dependencies, cancellation).ConfigureAwait(false);
            return dependencies;
        }

        // The default ignores nothing.
        protected virtual Task<bool> IgnorePropertyDependencyAsync(ComponentProperty property, CancellationToken cancellation = default)
        {
            return Task.FromResult(false);
        }

        // _additionalID2Prop holds rmcomponentprop rows whose rmcomponentid is another
        // component's, grouped by that component's database ID. It is null when there are none.
        private async Task getIDsReferencedByUnloadedDecendentsAsync(HashSet<ItemID> currentList, CancellationToken cancellation = default)
        {
            if (_additionalID2Prop == null)
            {
                return;
            }
            // Load the ids of any items referenced by a component that doesn't exists. Because 
            // we're not saving them to the database, we need to preserve these references. If a component doesn't
            // exist, it wasn't loaded with the rest of the tree, and thus we don't have access to them.
            foreach (var decendentPropertyCollection in _additionalID2Prop)
            {
                // However, if a component is in the subtree, we should use the ids listed in the
                // component itself, as its internal collection may represent unsaved changes.
                var decendentComponent = await FromIDAsync<WVComponentBase>(Repository, new ItemID(RepositoryItemType.Component, decendentPropertyCollection.Key), cancellation).ConfigureAwait(false);
                // Only components that cannot be loaded contribute raw rows. Loaded ones report
                // their own, possibly unsaved, values instead.
                if (decendentComponent == null)
                {
                    GetReferencedItemIDs(decendentPropertyCollection.Value, currentList);
                }
            }
        }


        // Rebuilds ItemIDs from raw rows without a live component. A dynamic ID counts only when
        // both its value row and its type row are present in the same collection. A static ID
        // property with a non-numeric value makes Convert.ToInt64 throw.
        private void GetReferencedItemIDs(IEnumerable<FenteLor.rmcomponentprop> properties, HashSet<ItemID> currentList)
        {
            List<FenteLor.rmcomponentprop> dynamicIDs = new List<FenteLor.rmcomponentprop>();
            List<FenteLor.rmcomponentprop> dynamicTypes = new List<FenteLor.rmcomponentprop>();

            foreach (var prop in properties)
            {
                // Identification Properties
                var propertyEnum = (ComponentProperty)prop.rmcomponentproperty;
                // Each row is matched against the tables by a linear search. A row that is not an
                // ID, address, dynamic ID or dynamic type property is ignored.
                var idProperty = _idProperties.FirstOrDefault(o => o.PropertyType == propertyEnum);
                if (idProperty != null)
                {
                    currentList.Add(new ItemID(idProperty.ValueItemType, Convert.ToInt64(prop.value)));
                    continue;
                }
                // Dotted Address Properties
                var dottedAddressProperty = _dottedAddressProperties.FirstOrDefault(o => o.PropertyType == propertyEnum);
                if (dottedAddressProperty != null)
                {
                    foreach (var dataID in RepositoryUtils.ConvertStringToDataAddress(prop.value, false))
                    {
                        currentList.Add(new ItemID(RepositoryItemType.DataDictionaryFieldDefinition, dataID));
                    }
                    continue;
                }
                // Dynamic ID Properties
                if (_dynamicIdProperties.FirstOrDefault(o => o.PropertyType == propertyEnum) != null)
                {
                    dynamicIDs.Add(prop);
                }
                else if (_dynamicIdProperties.FirstOrDefault(o => o.TypePropertyType == propertyEnum) != null)
                {
                    dynamicTypes.Add(prop);
                }
            }

            // A second pass is needed because the ID row and its type row can arrive in either
            // order.
            foreach (var dynamicProperty in _dynamicIdProperties)
            {
                // Picks the first ID row and the first type row for each dynamic entry, comparing
                // the stored number with the enum value.
                var dynamicID = dynamicIDs.FirstOrDefault(o => o.rmcomponentproperty == (int)dynamicProperty.PropertyType);
                var dynamicType = dynamicTypes.FirstOrDefault(o => o.rmcomponentproperty == (int)dynamicProperty.TypePropertyType);
                if (dynamicID != null && dynamicType != null && long.TryParse(dynamicID.value, out long dynamicIDValue))
                {
                    // The item type is resolved from the type row's text. For example, "abc" gives
                    // (RepositoryItemType)(-1).
                    var itemType = dynamicProperty.GetRepositoryItemType(dynamicType.value);
                    currentList.Add(new ItemID(itemType, dynamicIDValue));
                }
            }
        }

        // A lookup in the set built from the ID table in the static constructor.
        protected bool IsOperationPropertyType(ComponentProperty propertyType)
        {
            return _operationProperties.Contains(propertyType);
        }

        // True only for ID properties typed as Description. In the current table that is Title.
        protected bool IsDescriptionPropertyType(ComponentProperty propertyType)
        {
            var idPropInfo = _idProperties.FirstOrDefault(o => o.PropertyType == propertyType);
            return idPropInfo != null && idPropInfo.ValueItemType == RepositoryItemType.Description;
        }

        // Returns the live key collection, so event types added later show up to a caller that
        // enumerates it afterwards. With no scripts the result is empty.
        protected Task<IEnumerable<ComponentScriptEventType>> GetConfiguredEventsBaseAsync(CancellationToken cancellation = default)
        {
            if (_scriptType2Script == null)
            {
                return Task.FromResult(Enumerable.Empty<ComponentScriptEventType>());
            }
            return Task.FromResult(_scriptType2Script.Keys.AsEnumerable());
        }

        // Removes one handler of the given kind. When that leaves the event with no handlers, the
        // event entry is dropped too. Scripts are marked changed only when something was removed.
        protected void ClearEventBase(ComponentScriptEventType eventType, bool isCustomActionRule)
        {
            if (_scriptType2Script == null)
            {
                return;
            }

            // get the existing scripts for this type
            if (!_scriptType2Script.TryGetValue(eventType, out List<FenteLor.rmcomponentscript> scripts))
            {
                return;
            }

            // find the item with the specified type
            var existing = scripts.Find(x => x.flags == (isCustomActionRule ? 1 : 0));
            // Rule handlers are matched by flags equal to 1 and block handlers by 0.
            if (existing != null)
            {
                scripts.Remove(existing);
                if (scripts.Count == 0)
                {
                    _scriptType2Script.Remove(eventType);
                }
                SetChangeType(ComponentChangeType.ScriptsChanged, true);
            }
        }

        // Throws when no scripts exist at all or none exist for the requested event type, rather
        // than returning an empty list.
        public List<CustomActionType> GetCustomActionTypesBase(ComponentScriptEventType type)
        {
            if (_scriptType2Script == null)
            {
                throw new Exception("Custom Action collection has not been set up.");
            }

            var retList = new List<CustomActionType>();
            if (_scriptType2Script.TryGetValue(type, out var scripts))
            {
                // One entry per stored handler, in list order. For example, a block followed by a
                // rule gives [Block, Rule].
                foreach (var script in scripts)
                {
                    if (FlagUtility.IsFlagSet(script.flags, ComponentScriptFlags.CustomAction))
                    {
                        retList.Add(CustomActionType.Rule);
                    }
                    else
                    {
                        retList.Add(CustomActionType.Block);
                    }
                }
                return retList;
            }
            else
            {
                throw new Exception(string.Format("Custom Action could not be found for event type '{0}'.", type));
            }

        }

        // Returns an empty string when there are no scripts, the event type is missing, or it has
        // no handler of that kind.
        protected string GetEventScriptBase(ComponentScriptEventType type, bool isCustomActionRule)
        {
            if (_scriptType2Script == null)
            {
                return string.Empty;
            }

            // get the event type from the dictionary, which will be a list
            if (_scriptType2Script.TryGetValue(type, out var scripts))
            {
                // The first handler of that kind wins if more than one was loaded.
                var script = scripts.FirstOrDefault(x => x.flags == (isCustomActionRule ? 1 : 0));
                if (script == null)
                {
                    return string.Empty;
                }
                return script.scripttext;
            }

            return string.Empty;
        }

        // Creates or replaces the handler of the given kind for the event, and marks scripts as
        // changed before the dictionary is updated.
        protected void SetEventScriptBase(ComponentScriptEventType eventType, CustomActionType handlerType, string value)
        {
            if (_scriptType2Script == null)
            {
                _scriptType2Script = new Dictionary<ComponentScriptEventType, List<FenteLor.rmcomponentscript>>();
            }
            SetChangeType(ComponentChangeType.ScriptsChanged, true);

            // The first handler for an event type creates a new list holding just that one
            // handler.
            Func<ComponentScriptEventType, List<FenteLor.rmcomponentscript>> fnCreate = (s) =>
            {
                var scripts = new List<FenteLor.rmcomponentscript>();
                var newScript = new FenteLor.rmcomponentscript
                {
                    rmcomponentscriptid = Repository.AllocateNewID(RepositoryItemType.ComponentScript),
                    rmcomponentid = DatabaseID,
                    eventtype = (long)eventType,
                    flags = handlerType == CustomActionType.Rule ? 1 : 0,
                    scripttext = value
                };
                scripts.Add(newScript);
                return scripts;
            };

            // Replaces the text of an existing handler of that kind, or else adds one. For
            // example, an event with only a block handler ends up with both a block and a rule
            // after a rule is set.
            Func<ComponentScriptEventType, List<FenteLor.rmcomponentscript>, List<FenteLor.rmcomponentscript>> fnUpdateValue = (s, scripts) =>
                {
                    long handlerFlag = handlerType == CustomActionType.Rule ? 1 : 0;
                    var existingScript = scripts.Find(x => x.flags == handlerFlag);
                    if (existingScript == null)
                    {
                        var newScript = new FenteLor.rmcomponentscript
                        {
                            rmcomponentscriptid = Repository.AllocateNewID(RepositoryItemType.ComponentScript),
                            rmcomponentid = DatabaseID,
                            eventtype = (long)eventType,
                            flags = handlerType == CustomActionType.Rule ? 1 : 0,
                            scripttext = value
                        };
                        scripts.Add(newScript);
                    }
                    else
                    {
                        existingScript.scripttext = value;
                    }
                    return scripts;
                };
            AddOrUpdate(_scriptType2Script, eventType, fnCreate, fnUpdateValue);
        }

        protected string GetScriptKeyBase(ComponentScriptEventType scriptType)
        {
            // The key combines the item type, the database ID and the event number. For example,
            // Component_42_3.
            return string.Format("{0}_{1}_{2}", RepositoryItemType.ToString(), DatabaseID, (long)scriptType);
        }

        protected IEnumerable<WVStyleBase> GetStylesBase()
        {
            if (_styleName2Value == null)
            {
                return Enumerable.Empty<WVStyleBase>();
            }

            IEnumerable<WVStyleBase> retVal;
            lock (dgx)
            {
                // This returns the live value collection, not a copy, so changes made after the
                // lock is released are visible to the caller.
                retVal = _styleName2Value.Values;
            }

            return retVal;
        }

        // Case-insensitive, since getStyleByName lower-cases the name.
        protected string GetStyleValueBase(string styleName, bool returnEmptyIfNull = true)
        {
            if (getStyleByName(styleName, out var style))
            {
                return style.StyleValue;
            }

            return returnEmptyIfNull ? string.Empty : null;
        }

        // Returns false when no styles exist or the name is not found. The key is lower-cased
        // first.
        protected bool RemoveStyleBase(string styleName)
        {
            if (_styleName2Value == null)
            {
                return false;
            }

            styleName = styleName.ToLowerInvariant();
            bool removed = false;
            WVComponentStyle style;
            lock (dgx)
            {
                if (_styleName2Value.TryGetValue(styleName, out style))
                {
                    removed = _styleName2Value.Remove(styleName);
                }
            }

            if (removed)
            {
                // The dirty and change notification fires only if the removed style had a
                // non-empty value.
                SetDataObjectProperty(style.StyleValue, string.Empty, StringComparison.InvariantCultureIgnoreCase, v =>
                {
                    SetChangeType(ComponentChangeType.StylesChanged, true);
                }, new PropertyChangedEventArgs(WorkViewUtilities.GetPropertyNameForStyleName(styleName)));
                // Raised for every actual removal, even when the dirty notification above did not
                // fire.
                OnStyleRemoved(style);
            }

            return removed;
        }

        // A null value is stored as empty. An empty-valued style stays in the dictionary until the
        // next serialization drops it. For example, setting "Width" to "" keeps the entry with an
        // empty value.
        protected WVComponentStyle AddOrUpdateStyleBase(string styleName, string styleValue, bool raiseEvents = true)
        {
            if (_styleName2Value == null)
            {
                _styleName2Value = new Dictionary<string, WVComponentStyle>();
            }

            styleName = styleName.ToLowerInvariant();
            // Names and values are lower-cased. Plain numeric sizes get "px" appended, so a width
            // of 100 is stored as "100px".
            styleValue = (processStyleValue(styleName, styleValue ?? string.Empty)).ToLowerInvariant();

            bool isNewStyle = false;
            var oldStyleValue = string.Empty;
            WVComponentStyle style;
            lock (dgx)
            {
                if (!_styleName2Value.TryGetValue(styleName, out style))
                {
                    // A new style row is tied to this component's DatabaseID.
                    style = new WVComponentStyle(Repository, DatabaseID, styleName, styleValue);
                    _styleName2Value.Add(styleName, style);
                    isNewStyle = true;
                }
                else
                {
                    // The old value is kept so that SetDataObjectProperty can compare it with the
                    // new one.
                    oldStyleValue = style.StyleValue;
                    style.StyleValue = styleValue;
                }
            }

            if (raiseEvents)
            {
                // Notification and change marking happen only when raiseEvents is true. Callers
                // that pass false, such as copy and create, rely on the create command instead.
                SetDataObjectProperty(oldStyleValue, styleValue, StringComparison.InvariantCultureIgnoreCase, v =>
                {
                    SetChangeType(ComponentChangeType.StylesChanged, true);
                }, new PropertyChangedEventArgs(WorkViewUtilities.GetPropertyNameForStyleName(styleName)));

                if (isNewStyle)
                {
                    OnStyleAdded(style);
                }
            }
            return style;
        }

        #endregion Override Methods

        #region Support Child Methods
        // The repository check compares references, so a component from another repository
        // instance is rejected before any relation is added.
        internal async Task AttachChildComponentAsync(WVComponentBase component)
        {
            // A mismatch throws an ArgumentException that names both components.
            if (component.Repository != Repository)
            {
                throw new ArgumentException($"Component {component.ToString()} is not in the same repository as Component {ToString()}");
            }

            // Attaching a child that is already attached throws instead of adding it twice.
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, component, RelationshipKeys.WorkView.Component.ChildComponent).ConfigureAwait(false))
            {
                throw new Exception(string.Format("Cannot insert duplicate Component {0} in Component {1} ", component.Name, this.Name));
            }
            // The attached event fires only after the relation exists, so handlers already see the
            // new child.
            await ChildComponentAttachedEvent.FireEventAsync(this, new WVComponentChildrenEventArgs(this, component)).ConfigureAwait(false);
        }

        // The internal counterpart of AttachChildComponentAsync, used by DeleteAsync and
        // ReparentComponentAsync.
        internal async Task DetachChildComponentAsync(WVComponentBase component)
        {
            // Detaching a component that is not a child throws.
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, component, RelationshipKeys.WorkView.Component.ChildComponent).ConfigureAwait(false))
            {
                throw new Exception(string.Format("Component {0} does not contain the Component {1}", this.Name, component.Name));
            }
            // The detached event fires after the relation is gone.
            await ChildComponentDetachedEvent.FireEventAsync(this, new WVComponentChildrenEventArgs(this, component)).ConfigureAwait(false);
        }

        // Removes the entry for that component's DatabaseID. Nothing changes when no such entry or
        // map exists.
        internal void DetachDecendent(WVComponentBase component)
        {
            if (_additionalID2Prop != null)
            {
                _additionalID2Prop.Remove(component.DatabaseID);
            }
        }

        #endregion
    }
}
