/*
 * Defines a list (datagrid) component in a WorkView layout and the settings object used to create
 * one from a filter. ListCreationSettings.GetDefaultCreationSettingsAsync reads name, label and
 * create/delete permissions from a WVFilter. CreateListComponentAsync then passes those settings
 * to the static CreateAsync, which creates the base component with a filter data source and
 * aggregate-list mode and then assigns the remaining properties one at a time. Most public
 * properties read from and write to one stored component property, permission flag, UI flag,
 * behavior flag or style entry held by the base class. Their setters go through
 * SetDataObjectProperty together with a matching BindingEventArgs field. The style and
 * script-event members pass straight through to the base-class implementations.
 */
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Logging;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// Being a RepositoryItem through WVComponentBase, this class can expose itself through
    /// IConfigDataPresenterListComponent, as the Item property shows.
    /// </summary>
    public class WVListComponent : WVComponentBase, IConfigDataPresenterListComponent
    {
        ///***********Binding infrastructure******************
        public new class BindingEventArgs : WVComponentBase.BindingEventArgs
        {
            /// <summary>
            /// Each static field below is a PropertyChangedEventArgs built by PropertyHelper from a
            /// property expression. Setters pass the matching field to SetDataObjectProperty so
            /// that one instance per property is reused instead of being allocated on every change.
            /// </summary>
            public BindingEventArgs() { }
            public static readonly PropertyChangedEventArgs Width = PropertyHelper.CreateEventArg<WVFilterComponent, string>(o => o.Width);
            public static readonly PropertyChangedEventArgs Height = PropertyHelper.CreateEventArg<WVFilterComponent, string>(o => o.Height);
            public static readonly PropertyChangedEventArgs CSSClass = PropertyHelper.CreateEventArg<WVFilterComponent, string>(o => o.CSSClass);
            public static readonly PropertyChangedEventArgs Label = PropertyHelper.CreateEventArg<WVFilterComponent, string>(o => o.Label);
            public static readonly PropertyChangedEventArgs BackgroundColor = PropertyHelper.CreateEventArg<WVFilterComponent, string>(o => o.BackgroundColor);
            public static readonly PropertyChangedEventArgs ShowLabel = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.ShowLabel);
            public static readonly PropertyChangedEventArgs AllowAddToList = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowAddToList);
            public static readonly PropertyChangedEventArgs LinkedAttributeID = PropertyHelper.CreateEventArg<WVFilterComponent, ItemID>(o => o.LinkedAttributeID);
            public static readonly PropertyChangedEventArgs SourceAttributeID = PropertyHelper.CreateEventArg<WVFilterComponent, ItemID>(o => o.SourceAttributeID);
            public static readonly PropertyChangedEventArgs AllowCreate = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowCreate);
            public static readonly PropertyChangedEventArgs AllowDelete= PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowDelete);
            public static readonly PropertyChangedEventArgs AllowRefresh = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowRefresh);
            public static readonly PropertyChangedEventArgs AutoSaveCurrentObjectBeforeAddingNewObject = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AutoSaveCurrentObjectBeforeAddingNewObject);
            public static readonly PropertyChangedEventArgs ConstrainToParent = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.ConstrainToParent);
            public static readonly PropertyChangedEventArgs Resizable = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.Resizable);
            public static readonly PropertyChangedEventArgs DataSourceType = PropertyHelper.CreateEventArg<WVFilterComponent, RepositoryItemType>(o => o.DataSourceType);
            public static readonly PropertyChangedEventArgs DataSourceID = PropertyHelper.CreateEventArg<WVFilterComponent, ItemID>(o => o.DataSourceID);
            public static readonly PropertyChangedEventArgs ValueDataSourceType = PropertyHelper.CreateEventArg<WVFilterComponent, RepositoryItemType>(o => o.ValueDataSourceType);
            public static readonly PropertyChangedEventArgs ValueDataSourceID = PropertyHelper.CreateEventArg<WVFilterComponent, ItemID>(o => o.ValueDataSourceID);
            public static readonly PropertyChangedEventArgs AllowDetach = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowDetach);
            /// <summary>
            /// The field name differs from the property it is built from, so setters refer to it as
            /// BindingEventArgs.IsFilterSameClassAssociation.
            /// </summary>
            public static readonly PropertyChangedEventArgs IsFilterSameClassAssociation = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.IsSameClassAssociation);
        }

        //********END***Binding infrastructure******************

        public class ListCreationSettings : IComponentCreator
        {
            /// <summary>
            /// Style name to value map that CreateAsync passes to CreateBaseComponentAsync. The
            /// getter hands out this same mutable dictionary, so callers can add or change entries
            /// before creation.
            /// </summary>
            private Dictionary<string, string> _styleName2Values;
            /// <summary>
            /// Same value as the outer TopLevelComponentType constant; CreateAsync uses the outer
            /// constant.
            /// </summary>
            public static readonly ComponentType TopLevelComponent = ComponentType.Datagrid;
            public string Name { get; set; }
            public string Label { get; set; }
            public bool ShowLabel { get; set; }
            public bool ConstrainToParent { get; set; }
            public bool AllowCreate { get; set; }
            public bool AllowDelete { get; set; }
            public bool AutoSave { get; set; }
            public string CSSClass { get; set; }
            public ItemID AddToListFilterID { get; set; }
            public ItemID SourceAttributeID { get; set; }
            public ItemID LinkedAttributeID { get; set; }
            public ItemID FilterID { get; set; }
            public Dictionary<string, string> StyleName2Values
            {
                get
                {
                    return _styleName2Values;
                }
            }

            /// <summary>
            /// The constructor is private, so instances come only from
            /// GetDefaultCreationSettingsAsync. Every instance starts with width and height at
            /// 250px and no background-color entry.
            /// </summary>
            private ListCreationSettings(ItemID filterId)
            {
                FilterID = filterId;
                _styleName2Values = new Dictionary<string, string>();
                //If the styles are changed here, make sure to change it in GetStyleName2StyleDisplayer
                _styleName2Values.Add("width", "250px");
                _styleName2Values.Add("height", "250px");
            }

            /// <summary>
            /// Reads the filter's name, display name and create/delete permissions, and fixes
            /// ShowLabel and AutoSave to true. CSSClass stays null, so CreateAsync skips its CSS
            /// branch. Passing a parent attribute turns on ConstrainToParent and records that
            /// attribute as the source link.
            /// </summary>
            public static async Task<ListCreationSettings> GetDefaultCreationSettingsAsync(WVFilter filter, WVAttribute constraintToParentAttribute = null)
            {
                // Rejects a null filter before any awaited call dereferences it.
                Guard.VerifyArgumentNotNull<WVFilter>(filter, null);
                ListCreationSettings listSettings = new ListCreationSettings(filter.ID);
                listSettings.Name = await filter.GetNameAsync();
                listSettings.Label = await filter.GetDisplayNameAsync();
                listSettings.ShowLabel = true;
                listSettings.AllowCreate = await filter.GetAllowCreateAsync();
                listSettings.AllowDelete = await filter.GetAllowDeleteAsync();
                listSettings.AutoSave = true;
                // With no parent attribute, SourceAttributeID stays unset and CreateAsync does not
                // write it for the constrain case.
                if (constraintToParentAttribute == null)
                {
                    listSettings.ConstrainToParent = false;
                }
                else
                {
                    listSettings.ConstrainToParent = true;
                    listSettings.SourceAttributeID = constraintToParentAttribute.ID;
                }
                return listSettings;
            }
            /// <summary>
            /// Typed entry point: uses this settings object in a direct call to
            /// WVListComponent.CreateAsync.
            /// </summary>
            public Task<Meldanix.Configuration.Repository.Items.WorkView.Components.WVListComponent> CreateListComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation = default)
            {
                return WVListComponent.CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);
            }

            /// <summary>
            /// Explicit IComponentCreator implementation. Code that sees only the interface still
            /// gets a list component, returned as its WVComponentBase.
            /// </summary>
            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation)
            {
                return await CreateListComponentAsync(repository, parentComponent, primaryComponentID, componentGuid, cancellation).ConfigureAwait(false);
            }
        }

        //If the styles are changed here, make sure to change it in ListCreationSettings constructor
        protected override SortedDictionary<string, Helpers.WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // Lists the editable styles and the editor used for each. Width and height get text
            // fields and background-color gets a color selector. The sorted dictionary orders them
            // by key: background-color, height, width.
            return new SortedDictionary<string, Helpers.WVStyleDisplayer>
            {
                { "width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "height", new WVStyleDisplayer.WVTextFieldStyleDisplayer()},
                { "background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer()}
            };
        }

        /// <summary>
        /// Component type passed to CreateBaseComponentAsync for every list this class creates.
        /// </summary>
        public const ComponentType TopLevelComponentType = ComponentType.Datagrid;

        /// <summary>
        /// Wraps stored item data; all state lives in the base class stores, not in fields of this
        /// class.
        /// </summary>
        public WVListComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {

        }

        #region WVComponentProperties
        /// <summary>
        /// Stored as the FilterConstrainedToCurrentClass behavior flag rather than as a component
        /// property.
        /// </summary>
        public bool IsSameClassAssociation
        {
            get
            {
                return GetComponentBehaviorFlagValue(ComponentDataPresenterBehaviors.FilterConstrainedToCurrentClass);
            }
            set
            {
                SetDataObjectProperty(IsSameClassAssociation, value, v => AddOrUpdateComponentBehaviorFlagValue(ComponentDataPresenterBehaviors.FilterConstrainedToCurrentClass, v),
                    BindingEventArgs.IsFilterSameClassAssociation);
            }
        }


        /// <summary>
        /// The string given to ComponentProperty is the external key for this property; the value
        /// itself is stored under ComponentProperty.Label.
        /// </summary>
        [ComponentProperty("label")]
        public string Label
        {
            get
            {
                return GetComponentPropertyAsString(ComponentProperty.Label);
            }
            set
            {
                SetDataObjectProperty(Label, value, StringComparison.CurrentCulture, v => AddOrUpdateComponentProperty(ComponentProperty.Label, v), BindingEventArgs.Label);
            }
        }

        [ComponentProperty("class")]
        public string CSSClass
        {
            get
            {
                return GetComponentPropertyAsString(ComponentProperty.CssClass);
            }
            set
            {
                // SetDataObjectProperty returns true here only when it reports a change, so
                // OnCSSClassChanged is not raised for an assignment of the same value under
                // CurrentCulture comparison.
                if (SetDataObjectProperty(CSSClass, value, StringComparison.CurrentCulture, v => AddOrUpdateComponentProperty(ComponentProperty.CssClass, v),
                    BindingEventArgs.CSSClass))
                {
                    OnCSSClassChanged();
                }
            }
        }

        /// <summary>
        /// Backed by the AllowAdd permission flag. CreateAsync turns it on only when an add-to-list
        /// filter is supplied.
        /// </summary>
        [ComponentProperty("allow-Addtolist", true)]
        public bool AllowAddToList
        {
            get
            {
                return GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowAdd);
            }
            set
            {
                SetDataObjectProperty(AllowAddToList, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowAdd, v), BindingEventArgs.AllowAddToList);
            }
        }
        /// <summary>
        /// gets or sets allow detach property of the list component.
        /// </summary>
        [ComponentProperty("allow-detach", true)]
        public bool AllowDetach
        {
            get
            {
                return GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowDetach);
            }
            set
            {
                SetDataObjectProperty(AllowDetach, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowDetach, v), BindingEventArgs.AllowDetach);
            }
        }
        /// <summary>
        /// Resizable, ConstrainToParent and AutoSaveCurrentObjectBeforeAddingNewObject carry no
        /// ComponentProperty attribute. The first reads a permission flag; the other two read UI
        /// flags.
        /// </summary>
        public bool Resizable
        {
            get
            {
                return GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowResize);
            }
            set
            {
                SetDataObjectProperty(Resizable, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowResize, v), BindingEventArgs.Resizable);
            }
        }
        /// <summary>
        /// Backed by the IsConstrainedByFilter UI flag; SourceAttributeID supplies the link
        /// attribute it works with.
        /// </summary>
        public bool ConstrainToParent
        {
            get
            {
                return GetComponentFlagValue(ComponentUIFlags.IsConstrainedByFilter);
            }
            set
            {
                SetDataObjectProperty(ConstrainToParent, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.IsConstrainedByFilter, v), BindingEventArgs.ConstrainToParent);
            }
        }
        public bool AutoSaveCurrentObjectBeforeAddingNewObject
        {
            get
            {
                return GetComponentFlagValue(ComponentUIFlags.AutoSaveCurrentObjectBeforeAddingNewObject);
            }
            set
            {
                SetDataObjectProperty(AutoSaveCurrentObjectBeforeAddingNewObject, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.AutoSaveCurrentObjectBeforeAddingNewObject, v), BindingEventArgs.AutoSaveCurrentObjectBeforeAddingNewObject);
            }
        }

        [ComponentProperty("allow-refresh", true)]
        public bool AllowRefresh
        {
            get
            {
                return GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowRefresh);
            }
            set
            {
                SetDataObjectProperty(AllowRefresh, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowRefresh, v), BindingEventArgs.AllowRefresh);
            }
        }


        [ComponentProperty("allow-delete", true)]
        public bool AllowDelete
        {
            get
            {
                return GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowDelete);
            }
            set
            {
                SetDataObjectProperty(AllowDelete, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowDelete, v), BindingEventArgs.AllowDelete);
            }
        }

        [ComponentProperty("allow-create", true)]
        public bool AllowCreate
        {
            get
            {
                return GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowCreate);
            }
            set
            {
                SetDataObjectProperty(AllowCreate, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowCreate, v), BindingEventArgs.AllowCreate);
            }
        }
        /// <summary>
        /// The getter types the stored number as an Attribute ItemID. The setter compares against
        /// the raw stored long before writing the new value.
        /// </summary>
        public ItemID SourceAttributeID
        {
            get { return GetComponentPropertyAsItemID(ComponentProperty.BaseLinkAttribute, RepositoryItemType.Attribute); }
            set { SetDataObjectProperty(GetComponentPropertyAsLong(ComponentProperty.BaseLinkAttribute), value, v => AddOrUpdateComponentProperty(ComponentProperty.BaseLinkAttribute, v), BindingEventArgs.SourceAttributeID); }
        }

        public ItemID LinkedAttributeID
        {
            get { return GetComponentPropertyAsItemID(ComponentProperty.LinkedAttribute, RepositoryItemType.Attribute); }
            set { SetDataObjectProperty(GetComponentPropertyAsLong(ComponentProperty.LinkedAttribute), value, v => AddOrUpdateComponentProperty(ComponentProperty.LinkedAttribute, v), BindingEventArgs.LinkedAttributeID); }
        }

        /// <summary>
        /// Stored as a long holding a ComponentDataSourceType. The getter casts it back and
        /// converts it to a RepositoryItemType, so the two converter directions must stay inverse
        /// for a value to round-trip.
        /// </summary>
        public RepositoryItemType DataSourceType
        {
            get
            {
                return ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToRepositoryItemType((ComponentDataSourceType)GetComponentPropertyAsLong(ComponentProperty.DatasourceType));
            }
            // The setter is private because CreateAsync fixes the data source type to WVFilter
            // through the creation property list, not through this setter.
            private set
            {
                ComponentDataSourceType newPropertyValue = ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToComponentDataSourceType(value);
                // Convert.ToInt64 stores the enum's numeric value, which is the form the getter
                // casts back from.
                SetDataObjectProperty(GetComponentPropertyAsLong(ComponentProperty.DatasourceType), Convert.ToInt64(newPropertyValue), v => AddOrUpdateComponentProperty(ComponentProperty.DatasourceType, v), BindingEventArgs.DataSourceType);
            }
        }
        /// <summary>
        /// The ID is typed using the current DataSourceType. The type therefore has to be stored
        /// before this ID reads back correctly, which CreateAsync ensures by passing DatasourceType
        /// at creation.
        /// </summary>
        public ItemID DataSourceID
        {
            get { return GetComponentPropertyAsItemID(ComponentProperty.DatasourceID, DataSourceType); }
            // The old value for comparison is the current ID converted through
            // Utility.GetItemIDAsInt64PropertyValue, matching the Int64 form in which IDs are
            // stored.
            set { SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(DataSourceID), value, v => AddOrUpdateComponentProperty(ComponentProperty.DatasourceID, v), BindingEventArgs.DataSourceID); }
        }

        public RepositoryItemType ValueDataSourceType
        {
            get
            {
                return ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToRepositoryItemType((ComponentDataSourceType)GetComponentPropertyAsLong(ComponentProperty.ValueDatasourceType));
            }
            // Unlike DataSourceType, this setter is public, because the value source type follows
            // whatever filter the caller chooses for add-to-list.
            set
            {
                ComponentDataSourceType newPropertyValue = ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToComponentDataSourceType(value);
                SetDataObjectProperty(GetComponentPropertyAsLong(ComponentProperty.ValueDatasourceType), Convert.ToInt64(newPropertyValue), v => AddOrUpdateComponentProperty(ComponentProperty.ValueDatasourceType, v), BindingEventArgs.ValueDataSourceType);
            }
        }

        /// <summary>
        /// Typed by ValueDataSourceType in the same way that DataSourceID is typed by
        /// DataSourceType.
        /// </summary>
        public ItemID ValueDataSourceID
        {
            get { return GetComponentPropertyAsItemID(ComponentProperty.ValueDatasourceID, ValueDataSourceType); }
            set { SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(ValueDataSourceID), value, v => AddOrUpdateComponentProperty(ComponentProperty.ValueDatasourceID, v), BindingEventArgs.ValueDataSourceID); }
        }


        #endregion

        #region WVStyleProperties

        /// <summary>
        /// Width, Height and BackgroundColor are style entries keyed by the same CSS names listed
        /// in GetStyleName2StyleDisplayer, not component properties.
        /// </summary>
        public string Width
        {
            get
            {
                return GetStyleValueBase("width");
            }
            set
            {
                AddOrUpdateStyleBase("width", value);
            }
        }

        public string Height
        {
            get
            {
                return GetStyleValueBase("height");
            }
            set
            {
                AddOrUpdateStyleBase("height", value);
            }
        }
        public string BackgroundColor
        {
            get
            {
                return GetStyleValueBase("background-color");
            }
            set
            {
                AddOrUpdateStyleBase("background-color", value);
            }
        }
        /// <summary>
        /// Stored as the ShowLabel UI flag. It lives in this region although it is a flag, not a
        /// style.
        /// </summary>
        [ComponentProperty("show-label")]
        public bool ShowLabel
        {
            get
            {
                return GetComponentFlagValue(ComponentUIFlags.ShowLabel);
            }
            set
            {
                SetDataObjectProperty(ShowLabel, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.ShowLabel, v), BindingEventArgs.ShowLabel);
            }

        }

        #endregion

        /// <summary>
        /// Returns the component itself so interface consumers can treat it as a repository item.
        /// </summary>
        public RepositoryItem Item
        {
            get { return this; }
        }
        /// <summary>
        /// Creates the base datagrid, then applies settings one property at a time. Example: under
        /// a Region or Column parent the default 250px width becomes 100%, while height stays
        /// 250px. Each later assignment goes through its property setter, so the usual change
        /// handling applies to each one.
        /// </summary>
        public static async Task<WVListComponent> CreateAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, WVListComponent.ListCreationSettings settings, CancellationToken cancellation = default(CancellationToken))
        {
            // These values are written while the base component is created, so DataSourceType is
            // already WVFilter when DataSourceID is typed below.
            List<KeyValuePair<ComponentProperty, object>> propertiesToSet = new List<KeyValuePair<ComponentProperty, object>>();
            propertiesToSet.Add(new KeyValuePair<ComponentProperty, object>(ComponentProperty.DatasourceType, (long)ComponentDataSourceType.WVFilter));//Assumption is list will be created only from the filter on the same workspace
            propertiesToSet.Add(new KeyValuePair<ComponentProperty, object>(ComponentProperty.Mode, (long)ComponentPropertyDataPresenterDataMode.AggregateList));
            // Name, GUID and the default style map come from the settings; the parent and primary
            // component place it in the layout.
            WVListComponent list = await CreateBaseComponentAsync<WVListComponent>(repository, parentComponent, primaryComponentID, TopLevelComponentType, settings.Name, componentGuid, settings.StyleName2Values, propertiesToSet, cancellation: cancellation);
            // Skips CSS when the settings leave it null or empty, as the default settings do.
            if (!string.IsNullOrEmpty(settings.CSSClass))
            {
                list.CSSClass = settings.CSSClass;
            }
            // Inside a Region or Column the list fills the container width; other parent types
            // keep the width from the settings styles.
            switch (parentComponent.ComponentType)
            {
                case ComponentType.Region:
                case ComponentType.Column:
                    list.Width = "100%";
                    break;
            }

            // The settings' filter becomes the list's data source, typed as a filter because of
            // the creation properties above.
            list.DataSourceID = settings.FilterID;
            list.ShowLabel = settings.ShowLabel;
            list.Label = settings.Label;
            list.AutoSaveCurrentObjectBeforeAddingNewObject = settings.AutoSave;
            // The flag is always written; the source attribute is written only when the flag is
            // on.
            list.ConstrainToParent = settings.ConstrainToParent;
            if (settings.ConstrainToParent)
            {
                list.SourceAttributeID = settings.SourceAttributeID;
            }
            // Treats both null and ItemID.None as no add-to-list filter, leaving AllowAddToList
            // and the value source untouched.
            if ((settings.AddToListFilterID != null) && (settings.AddToListFilterID != ItemID.None))
            {
                list.AllowAddToList = true;
                list.ValueDataSourceID = settings.AddToListFilterID;
                // The value source type comes from the add-to-list filter ID's own type.
                list.ValueDataSourceType = settings.AddToListFilterID.Type;
                list.LinkedAttributeID = settings.LinkedAttributeID;
                list.SourceAttributeID = settings.SourceAttributeID;
            }

            return list;
        }

        /// <summary>
        /// Returns false for a null filter or view class. It returns true when the filter's class
        /// is one of the view class's related-from classes, or appears in
        /// GetExtendedClassesAsync(true) for any of them. Example: related-from class A with class
        /// B in A's extended list, and a filter on B, gives true.
        /// </summary>
        public static async Task<bool> IsFilterClassRelatedFromViewClassAsync(WVFilter filter, WVClass viewClass)
        {
            if (filter == null || viewClass == null)
            {
                return false;
            }

            WVClass filterClass = filter.Class;
            // The direct match is checked first, so the awaited extended-class lookups run only
            // when it fails.
            if (viewClass.RelatedFromClasses.Any(r => r.ID == filterClass.ID))
            {
                return true;
            }
            // Classes are checked in order and the method stops at the first match.
            foreach (WVClass c in viewClass.RelatedFromClasses)
            {
                if ((await c.GetExtendedClassesAsync(true)).Any(r => r.ID == filterClass.ID))
                {
                    return true;
                }
            }

            return false;
        }

        #region IDesignStyleable
        /// <summary>
        /// Each IDesignStyleable member below calls the matching *Base method of WVComponentBase
        /// unchanged.
        /// </summary>
        public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue)
        {
            return AddOrUpdateStyleBase(styleName, styleValue);
        }

        public IEnumerable<WVStyleBase> GetStyles()
        {
            return GetStylesBase();
        }

        public string GetStyleValue(string styleName, bool returnEmptyIfNull = true)
        {
            return GetStyleValueBase(styleName, returnEmptyIfNull);
        }

        public bool RemoveStyle(string styleName)
        {
            return RemoveStyleBase(styleName);
        }
        #endregion

        #region IScriptEventSource
        /// <summary>
        /// Each IScriptEventSource member calls the matching base method, except that rule scope
        /// and supported events are decided here.
        /// </summary>
        public string GetScriptKey(ComponentScriptEventType scriptType)
        {
            return GetScriptKeyBase(scriptType);
        }

        /// <summary>
        /// Rule scope is taken from the root component of the tree this list belongs to, not from
        /// the list itself.
        /// </summary>
        public async Task<WVClass> GetWVClassRulesScopeToAsync(CancellationToken cancellation = default)
        {
            return await (await GetRootComponentAsync(cancellation)).GetWVClassRulesScopeToAsync(cancellation);
        }

        /// <summary>
        /// Only Refresh is offered, and a new list is built on each call, so callers may modify the
        /// result.
        /// </summary>
        public Task<IEnumerable<ComponentScriptEventType>> GetSupportedEventTypesAsync(CancellationToken cancellation = default)
        {
            return Task.FromResult<IEnumerable<ComponentScriptEventType>>(new List<ComponentScriptEventType>() { ComponentScriptEventType.Refresh });
        }

        public Task<IEnumerable<ComponentScriptEventType>> GetConfiguredEventsAsync(CancellationToken cancellation = default)
        {
            return GetConfiguredEventsBaseAsync(cancellation);
        }

        /// <summary>
        /// The isCustomActionRule argument is passed on to the base method together with the event
        /// type.
        /// </summary>
        public void ClearEvent(ComponentScriptEventType eventType, bool isCustomActionRule)
        {
            ClearEventBase(eventType, isCustomActionRule);
        }

        public List<CustomActionType> GetCustomActionTypes(ComponentScriptEventType eventType)
        {
            return GetCustomActionTypesBase(eventType);
        }

        public string GetEventScript(ComponentScriptEventType type, bool isCustomActionRule)
        {
            return GetEventScriptBase(type, isCustomActionRule);
        }

        /// <summary>
        /// The handler type is passed on with the script text to SetEventScriptBase.
        /// </summary>
        public void SetEventScript(ComponentScriptEventType eventType, CustomActionType handlerType, string value)
        {
            SetEventScriptBase(eventType, handlerType, value);
        }
        #endregion
    }
}
