using System;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Common;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// Configuration Repository class for Filter Components.
    /// </summary>
    public class WVFilterComponent : WVComponentBase, IConfigDataPresenterFilterComponent
    {
        /// <summary>
        /// Filter Creation Settings.
        /// </summary>
        public class FilterCreationSettings : IComponentCreator
        {
            /// <summary>
            /// The component type that is serialized as the top level element for component serialization.
            /// </summary>
            public static readonly ComponentType TopLevelComponent = ComponentType.Filter;
            /// <summary>
            /// The settings create this dictionary once and keep it. StyleName2Values hands out
            /// this same instance.
            /// </summary>
            private Dictionary<string, string> _styleName2Values;

            /// <summary>
            /// Get the server assigned name for the wv filter component which must be unique
            /// for each wv component you create in a repository.
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Get or set the label that displays at the top of the data presenter filter.
            /// </summary>
            public string Label { get; set; }
            /// <summary>
            /// Get or set whether or not to show label for the Filter.
            /// </summary>
            public bool ShowLabel { get; set; }
            /// <summary>
            /// Get or set whether or not filters created from this component should constrain to the property specified by <see cref="SourceAttributeID"/>.
            /// </summary>
            public bool ConstrainToParent { get; set; }
            /// <summary>
            /// Get or set whether or not to allow creating new items. Determined by the class for the filter mapped to the view class.
            /// </summary>
            public bool AllowCreate { get; set; }
            /// <summary>
            /// Get or set whether or not to allow deletion of items. Determined by the class for the filter mapped to the view class.
            /// </summary>
            public bool AllowDelete { get; set; }
            /// <summary>
            /// Get or set whether or not to auto save the current object before adding a new object.
            /// </summary>
            public bool AutoSave { get; set; }
            /// <summary>
            /// Get or set whether or not to auto load on creation.
            /// </summary>
            public bool AutoLoad { get; set; }
            /// <summary>
            /// CSS class to attach to the input filter.
            /// </summary>
            public string CSSClass { get; set; }
            /// <summary>
            /// Get or set ID of the Filter that relationship items can be added from.
            /// </summary>
            public ItemID AddToListFilterID { get; set; }
            /// <summary>
            /// Get or set ID of the attribute that feeds info to the target attribute, have to be in same class, can be zero.
            /// </summary>
            public ItemID SourceAttributeID { get; set; }
            /// <summary>
            /// Get or set ID of the attribute on the target class of relationship currently added on, used when adding related with Add To List enable, have to be set if AddToListID is not zero.
            /// </summary>
            public ItemID LinkedAttributeID { get; set; }
            /// <summary>
            /// Gets the id of the Filter that is the data source for this component.
            /// </summary>
            public ItemID FilterID { get; set; }
            /// <summary>
            /// Get the style name to style value dictionary.
            /// </summary>
            public Dictionary<string, string> StyleName2Values => _styleName2Values;

            /// <summary>
            /// Initializes a new instance of the <see cref="FilterCreationSettings"/> class.
            /// </summary>
            private FilterCreationSettings(ItemID filterId)
            {
                // These defaults apply to every settings object. Callers can change or add entries
                // through StyleName2Values before creating the component.
                _styleName2Values = new Dictionary<string, string>();
                _styleName2Values.Add(StyleNames.Width, "100%");
                _styleName2Values.Add(StyleNames.Height, "250px");
                FilterID = filterId;
            }

            /// <summary>
            /// Creates a new instance of <see cref="FilterCreationSettings"/> with the default settings provided for the given Filter.
            /// </summary>
            /// <param name="filter">The Filter to get default creation settings for.</param>
            /// <param name="constrainToParentAttribute">The attribute to constrain the filter to. Optional. Providing this will set ConstrainToParent in the settings.</param>
            /// <returns>A newly created instance of <see cref="FilterCreationSettings"/>.</returns>
            public static async Task<FilterCreationSettings> GetDefaultCreationSettingsAsync(WVFilter filter, WVAttribute constrainToParentAttribute = null)
            {
                // A null filter is rejected before any awaited call.
                Guard.VerifyArgumentNotNull(filter);

                // The name and label come from the filter. AllowCreate and AllowDelete copy the
                // filter's own settings. ShowLabel, AutoLoad and AutoSave always start as true.
                FilterCreationSettings filterSettings = new FilterCreationSettings(filter.ID)
                {
                    Name = await filter.GetNameAsync(),
                    Label = await filter.GetDisplayNameAsync(),
                    ShowLabel = true,
                    AllowCreate = await filter.GetAllowCreateAsync(),
                    AllowDelete = await filter.GetAllowDeleteAsync(),
                    AutoLoad = true,
                    AutoSave = true
                };

                // With no attribute, ConstrainToParent is false and SourceAttributeID keeps its
                // default.
                if (constrainToParentAttribute == null)
                {
                    filterSettings.ConstrainToParent = false;
                }
                else
                {
                    filterSettings.ConstrainToParent = true;
                    filterSettings.SourceAttributeID = constrainToParentAttribute.ID;
                }

                return filterSettings;
            }

            /// <summary>
            /// Creates a new <see cref="WVFilterComponent"/>.
            /// </summary>
            /// <param name="parentComponent">The parent component of the new component. Optional.</param>
            /// <param name="repository">Repository<see cref="Repository" /> object to do the necessary work through.</param>
            /// <param name="primaryComponentID">ID of the top level component this new component should go under.</param>
            /// <param name="cancellation">Cancellation token that can be used to cancel the async operation.</param>
            /// <param name="componentGuid">Guid of the component being created.</param>
            /// <returns>An awaitable task that will produce a newly created <see cref="WVFilterComponent"/> object.</returns>
            public Task<WVFilterComponent> CreateFilterComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation = default)
                => CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);

            /// <summary>
            /// Creates a new component, and returns it as a WVComponentBase base class type.
            /// </summary>
            /// <param name="repository">Repository<see cref="Repository" /> object to do the necessary work through.</param>
            /// <param name="parentComponent">The parent component of the new component. Optional.</param>
            /// <param name="primaryComponentID">ID of the top level component this new component should go under.</param>
            /// <param name="componentGuid">Guid of the component being created.</param>
            /// <param name="cancellation">Cancellation token that can be used to cancel the async operation.</param>
            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation)
                => await CreateFilterComponentAsync(repository, parentComponent, primaryComponentID, componentGuid, cancellation).ConfigureAwait(false);
        }

        /// <summary>
        /// The <see cref="BindingEventArgs"/> class helps defines
        /// <see cref="System.ComponentModel.PropertyChangedEventArgs"/> for each bindable property.
        /// This is used by the View Layer.
        /// </summary>
        public new class BindingEventArgs : WVComponentBase.BindingEventArgs
        {
            /// <summary>Initializes a new instance of the <see cref="BindingEventArgs"/> class.</summary>
            public BindingEventArgs() { }

            /// <summary>Hold the event for when the Width property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs Width = PropertyHelper.CreateEventArg<WVFilterComponent, string>(o => o.Width);
            /// <summary>Hold the event for when the Height property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs Height = PropertyHelper.CreateEventArg<WVFilterComponent, string>(o => o.Height);
            /// <summary>Hold the event for when the CSSClass property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs CSSClass = PropertyHelper.CreateEventArg<WVFilterComponent, string>(o => o.CSSClass);
            /// <summary>Hold the event for when the Label property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs Label = PropertyHelper.CreateEventArg<WVFilterComponent, string>(o => o.Label);
            /// <summary>Hold the event for when the BackgroundColor property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs BackgroundColor = PropertyHelper.CreateEventArg<WVFilterComponent, string>(o => o.BackgroundColor);
            /// <summary>Hold the event for when the ShowLabel property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs ShowLabel = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.ShowLabel);
            /// <summary>Hold the event for when the AllowAddToList property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowAddToList = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowAddToList);
            /// <summary>Hold the event for when the LinkedAttributeID property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs LinkedAttributeID = PropertyHelper.CreateEventArg<WVFilterComponent, ItemID>(o => o.LinkedAttributeID);
            /// <summary>Hold the event for when the SourceAttributeID property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs SourceAttributeID = PropertyHelper.CreateEventArg<WVFilterComponent, ItemID>(o => o.SourceAttributeID);
            /// <summary>Hold the event for when the AllowCreate property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowCreate = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowCreate);
            /// <summary>Hold the event for when the AllowDelete property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowDelete = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowDelete);
            /// <summary>Hold the event for when the AllowEdit property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowEdit = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowEdit);
            /// <summary>Hold the event for when the AllowExportToExcel property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowExportToExcel = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowExportToExcel);
            /// <summary>Hold the event for when the AllowFullScreen property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowFullScreen = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowFullScreen);
            /// <summary>Hold the event for when the AllowOpenInNewWindow property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowOpenInNewWindow = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowOpenInNewWindow);
            /// <summary>Hold the event for when the AllowPrint property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowPrint = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowPrint);
            /// <summary>Hold the event for when the AllowRefresh property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowRefresh = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowRefresh);
            /// <summary>Hold the event for when the AllowRetrieveAllResults property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowRetrieveAllResults = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowRetrieveAllResults);
            /// <summary>Hold the event for when the AllowToggleFiltering property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowToggleFiltering = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowToggleFiltering);
            /// <summary>Hold the event for when the AllowUserOverrides property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowUserOverrides = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowUserOverrides);
            /// <summary>Hold the event for when the AutoSaveCurrentObjectBeforeAddingNewObject property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AutoSaveCurrentObjectBeforeAddingNewObject = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AutoSaveCurrentObjectBeforeAddingNewObject);
            /// <summary>Hold the event for when the AutoLoadFilter property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AutoLoadFilter = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AutoLoadFilter);
            /// <summary>Hold the event for when the ConstrainToParent property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs ConstrainToParent = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.ConstrainToParent);
            /// <summary>Hold the event for when the IsSameClassAssociation property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs IsFilterSameClassAssociation = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.IsSameClassAssociation);
            /// <summary>Hold the event for when the EditModeOnByDefault property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs EditModeOnByDefault = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.EditModeOnByDefault);
            /// <summary>Hold the event for when the Resizable property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs Resizable = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.Resizable);
            /// <summary>Hold the event for when the AllowSelectAll property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowSelectAll = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowSelectAll);
            /// <summary>Hold the event for when the ShowRowNumbers property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs ShowRowNumbers = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.ShowRowNumbers);
            /// <summary>Hold the event for when the DataSourceType property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs DataSourceType = PropertyHelper.CreateEventArg<WVFilterComponent, RepositoryItemType>(o => o.DataSourceType);
            /// <summary>Hold the event for when the DataSourceID property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs DataSourceID = PropertyHelper.CreateEventArg<WVFilterComponent, ItemID>(o => o.DataSourceID);
            /// <summary>Hold the event for when the ValueDataSourceType property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs ValueDataSourceType = PropertyHelper.CreateEventArg<WVFilterComponent, RepositoryItemType>(o => o.ValueDataSourceType);
            /// <summary>Hold the event for when the ValueDataSourceID property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs ValueDataSourceID = PropertyHelper.CreateEventArg<WVFilterComponent, ItemID>(o => o.ValueDataSourceID);
            /// <summary>Hold the event for when the AllowDetach property changes.</summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs AllowDetach = PropertyHelper.CreateEventArg<WVFilterComponent, bool>(o => o.AllowDetach);
        }

        /// <summary>
        /// The component type that is serialized as the top level element for component serialization.
        /// </summary>
        public const ComponentType TopLevelComponentType = ComponentType.Filter;

        /// <summary>
        /// String constant to be populated to ConfigurationChangedEventArgs's ChangeType when edit settings(label, style and style class) changes
        /// </summary>
        public const string EditSettingsChangeType = "WVViewItemFilter_EditSettingsChangeType";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="repository"><see cref="Repository" /> object that this WVComponent is associated with.</param>
        /// <param name="itemType"><see cref="RepositoryItemType"/> enum value indicating what type of repository item this is.</param>
        /// <param name="itemData"><see cref="RepositoryItemData"/> object that caches all data to/from instances of this class.</param>
        public WVFilterComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the value for this component's WorkView component "label" property that holds
        /// the label text of the filter.
        /// </summary>
        [ComponentProperty(ComponentUtil.LabelPropertyName)]
        public string Label
        {
            get => GetComponentPropertyAsString(ComponentProperty.Label);
            set => SetDataObjectProperty(Label, value, StringComparison.CurrentCulture, v => AddOrUpdateComponentProperty(ComponentProperty.Label, v), BindingEventArgs.Label);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component "Class" property that indicates any class to tag this by.
        /// </summary>
        [ComponentProperty(WVPropertyUtil.CSSClassPropertyName)]
        public string CSSClass
        {
            get => GetComponentPropertyAsString(ComponentProperty.CSSClass);
            set
            {
                // OnCSSClassChanged runs only when SetDataObjectProperty reports that the value
                // was updated.
                if (SetDataObjectProperty(CSSClass, value, StringComparison.CurrentCulture, v => AddOrUpdateComponentProperty(ComponentProperty.CSSClass, v), BindingEventArgs.CSSClass))
                {
                    OnCSSClassChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component "Allow-Addtolist" property that indicates
        /// this filter should appear in the "add to" area of the TaskPane. Only available if component flags has "AddToList"
        /// </summary>
        [ComponentProperty(ComponentUtil.AllowAddToListPropertyName, true)]
        public bool AllowAddToList
        {
            // AllowAddToList is set to true by CreateAsync only when an add-to-list filter ID is
            // given.
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AddToList);
            set => SetDataObjectProperty(AllowAddToList, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AddToList, v), BindingEventArgs.AllowAddToList);
        }

        /// <summary>
        /// Gets or sets the value of this component's WorkView component
        /// "Allow-detach" property that indicates whether user is allowed to detach viewer instance or not.
        /// </summary>
        [ComponentProperty(ComponentUtil.AllowDetachPropertyName, true)]
        public bool AllowDetach
        {
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowDetach);
            set => SetDataObjectProperty(AllowDetach, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowDetach, v), BindingEventArgs.AllowDetach);
        }

        /// <summary>
        /// Gets or sets the value for this component's "show row numbers" property that indicates
        /// the data presenter should show row numbers.
        /// </summary>
        public bool ShowRowNumbers
        {
            // ShowRowNumbers is a UI flag, not a permission flag.
            get => GetComponentFlagValue(ComponentUIFlags.ShowRowNumbers);
            set => SetDataObjectProperty(ShowRowNumbers, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.ShowRowNumbers, v), BindingEventArgs.ShowRowNumbers);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component
        /// "Allow-select-all" property that indicates the user can select all items.
        /// </summary>
        public bool AllowSelectAll
        {
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowSelectAll);
            set => SetDataObjectProperty(AllowSelectAll, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowSelectAll, v), BindingEventArgs.AllowSelectAll);
        }

        /// <summary>
        /// Gets or sets the value for this component's "Filter edit mode setting on start" setting.
        /// </summary>
        public bool EditModeOnByDefault
        {
            get => GetComponentFlagValue(ComponentUIFlags.EditModeOnByDefault);
            set => SetDataObjectProperty(EditModeOnByDefault, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.EditModeOnByDefault, v), BindingEventArgs.EditModeOnByDefault);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component
        /// "Resizable" property that indicates whether or not to let the
        /// user resize the data presenter.
        /// </summary>
        public bool Resizable
        {
            // The flag name is spelled Resizeable, unlike the property name.
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.Resizeable);
            set => SetDataObjectProperty(Resizable, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.Resizeable, v), BindingEventArgs.Resizable);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component
        /// "Constrain to parent" property that forces the hidden filter to actually exist in the parent database/filter.
        /// </summary>
        public bool ConstrainToParent
        {
            get => GetComponentFlagValue(ComponentUIFlags.ConstrainToParent);
            set => SetDataObjectProperty(ConstrainToParent, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.ConstrainToParent, v), BindingEventArgs.ConstrainToParent);
        }

        /// <summary>
        /// Gets or sets the value for whether or not this component is being constrained to a filter of the same class.
        /// This is a hack/optimization so we don't have to do a filter lookup every time we want to check if this component
        /// constrains to the same class.
        /// </summary>
        public bool IsSameClassAssociation
        {
            // This is kept in the data presenter behaviour flags, not in the UI or permission
            // flags.
            get => GetComponentBehaviorFlagValue(ComponentDataPresenterBehaviors.IsSameClassAssociation);
            set => SetDataObjectProperty(IsSameClassAssociation, value, (v) => AddOrUpdateComponentBehaviorFlagValue(ComponentDataPresenterBehaviors.IsSameClassAssociation, v), BindingEventArgs.IsFilterSameClassAssociation);
        }

        /// <summary>
        /// Gets or sets a value that indicates whether or not to auto-load the filter.
        /// </summary>
        public bool AutoLoadFilter
        {
            get => GetComponentFlagValue(ComponentUIFlags.AutoLoad);
            set => SetDataObjectProperty(AutoLoadFilter, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.AutoLoad, v), BindingEventArgs.AutoLoadFilter);
        }

        /// <summary>
        /// Gets or sets the value that indicates whether or not to autosave before adding new objects.
        /// </summary>
        public bool AutoSaveCurrentObjectBeforeAddingNewObject
        {
            get => GetComponentFlagValue(ComponentUIFlags.AutoSaveCurrentObjectBeforeAddingNewObject);
            set => SetDataObjectProperty(AutoSaveCurrentObjectBeforeAddingNewObject, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.AutoSaveCurrentObjectBeforeAddingNewObject, v), BindingEventArgs.AutoSaveCurrentObjectBeforeAddingNewObject);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component
        /// "allow-overrides" property that indicates that the user can override
        /// certain settings from the administration module.
        /// </summary>
        [ComponentProperty(ComponentUtil.AllowUserOverridesPropertyName, true)]
        public bool AllowUserOverrides
        {
            // AllowUserOverrides is stored in the AllowUserConfigurationOfService permission flag.
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowUserConfigurationOfService);
            set => SetDataObjectProperty(AllowUserOverrides, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowUserConfigurationOfService, v), BindingEventArgs.AllowUserOverrides);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component "Allow-filtering" property that
        /// indicates that the user can filter the Data Presenter results.
        /// </summary>
        [ComponentProperty(ComponentUtil.AllowToggleFilteringPropertyName, true)]
        public bool AllowToggleFiltering
        {
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowToggleFiltering);
            set => SetDataObjectProperty(AllowToggleFiltering, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowToggleFiltering, v), BindingEventArgs.AllowToggleFiltering);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component
        /// "Allow-retrieveall" property that indicates that the user can retrieve all results.
        /// </summary>
        [ComponentProperty(ComponentUtil.AllowRetrieveAllResultsPropertyName, true)]
        public bool AllowRetrieveAllResults
        {
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowRetrieveAllResults);
            set => SetDataObjectProperty(AllowRetrieveAllResults, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowRetrieveAllResults, v), BindingEventArgs.AllowRetrieveAllResults);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component
        /// "Allow-refresh" property that indicates that the user can refresh results.
        /// </summary>
        [ComponentProperty(ComponentUtil.AllowRefreshPropertyName, true)]
        public bool AllowRefresh
        {
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowRefresh);
            set => SetDataObjectProperty(AllowRefresh, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowRefresh, v), BindingEventArgs.AllowRefresh);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component
        /// "Allow-print" property that indicates that the user can print.
        /// </summary>
        [ComponentProperty(ComponentUtil.AllowPrintPropertyName, true)]
        public bool AllowPrint
        {
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowPrint);
            set => SetDataObjectProperty(AllowPrint, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowPrint, v), BindingEventArgs.AllowPrint);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component
        /// "Allow-new-window" property that indicates the user can open the query in a new window.
        /// </summary>
        [ComponentProperty(ComponentUtil.AllowOpenInNewWindowPropertyName, true)]
        public bool AllowOpenInNewWindow
        {
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowOpenInNewWindow);
            set => SetDataObjectProperty(AllowOpenInNewWindow, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowOpenInNewWindow, v), BindingEventArgs.AllowOpenInNewWindow);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component
        /// "Allow-fullscreen" property that indicates that the user can open the viewer in full screen mode.
        /// </summary>
        [ComponentProperty(ComponentUtil.AllowFullScreenPropertyName, true)]
        public bool AllowFullScreen
        {
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowFullScreen);
            set => SetDataObjectProperty(AllowFullScreen, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowFullScreen, v), BindingEventArgs.AllowFullScreen);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component
        /// "Allow-export" property that indicates the user can export data presenter results to excel.
        /// </summary>
        [ComponentProperty(ComponentUtil.AllowExportToExcelPropertyName, true)]
        public bool AllowExportToExcel
        {
            // AllowExportToExcel is stored in the AllowExport permission flag.
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowExport);
            set => SetDataObjectProperty(AllowExportToExcel, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowExport, v), BindingEventArgs.AllowExportToExcel);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component
        /// "Allow-edit" property that indicates that the user is allowed to edit items.
        /// </summary>
        [ComponentProperty(ComponentUtil.AllowEditPropertyName, true)]
        public bool AllowEdit
        {
            // AllowEdit is stored in the AllowSave permission flag.
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowSave);
            set => SetDataObjectProperty(AllowEdit, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowSave, v), BindingEventArgs.AllowEdit);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component
        /// "Allow-delete" property that indicates that the user is allowed to delete items.
        /// </summary>
        [ComponentProperty(ComponentUtil.AllowDeletePropertyName, true)]
        public bool AllowDelete
        {
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowDelete);
            set => SetDataObjectProperty(AllowDelete, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowDelete, v), BindingEventArgs.AllowDelete);
        }

        /// <summary>
        /// Gets or sets the value for this component's WorkView component
        /// "Allow-create" property that indicates that the user is allowed to create items.
        /// </summary>
        [ComponentProperty(ComponentUtil.AllowCreatePropertyName, true)]
        public bool AllowCreate
        {
            // AllowCreate is stored in the AllowNew permission flag.
            get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowNew);
            set => SetDataObjectProperty(AllowCreate, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowNew, v), BindingEventArgs.AllowCreate);
        }

        /// <summary>
        /// Gets or sets the value of the source attribute ID for this filter.
        /// </summary>
        public ItemID SourceAttributeID
        {
            get => GetComponentPropertyAsItemID(ComponentProperty.Origin, RepositoryItemType.DataPresenterAttribute);
            // The old value is compared as the raw stored long, not as the ItemID the getter
            // returns.
            set => SetDataObjectProperty(GetComponentPropertyAsLong(ComponentProperty.Origin), value, v => AddOrUpdateComponentProperty(ComponentProperty.Origin, v), BindingEventArgs.SourceAttributeID);
        }

        /// <summary>
        /// Gets or sets the value of the linked attribute ID for this filter.
        /// </summary>
        public ItemID LinkedAttributeID
        {
            get => GetComponentPropertyAsItemID(ComponentProperty.LinkedAttributeID, RepositoryItemType.DataPresenterAttribute);
            // The old value is compared as the raw stored long, the same way SourceAttributeID is.
            set => SetDataObjectProperty(GetComponentPropertyAsLong(ComponentProperty.LinkedAttributeID), value, v => AddOrUpdateComponentProperty(ComponentProperty.LinkedAttributeID, v), BindingEventArgs.LinkedAttributeID);
        }

        /// <summary>
        /// Get or sets the value that represents the data source type of the data source for this component.
        /// </summary>
        public RepositoryItemType DataSourceType
        {
            // The value is stored as a long. It is cast to ComponentDataSourceType before being
            // turned into a RepositoryItemType.
            get => ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToRepositoryItemType((ComponentDataSourceType)GetComponentPropertyAsLong(ComponentProperty.DataSourceType));
            // The setter is private, so outside code cannot change the source type. CreateAsync
            // fixes it to Filter through the initial properties.
            private set
            {
                var wvSourceType = ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToComponentDataSourceType(value);
                SetDataObjectProperty(GetComponentPropertyAsLong(ComponentProperty.DataSourceType), Convert.ToInt64(wvSourceType), v => AddOrUpdateComponentProperty(ComponentProperty.DataSourceType, v), BindingEventArgs.DataSourceType);
            }
        }

        /// <summary>
        /// Get or sets the value of the set/filter object ID for this filter.
        /// </summary>
        public ItemID DataSourceID
        {
            get => GetComponentPropertyAsItemID(ComponentProperty.DataSourceID, DataSourceType);
            // The current ID is turned into its Int64 property form so it can be compared with the
            // stored value.
            set => SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(DataSourceID), value, v => AddOrUpdateComponentProperty(ComponentProperty.DataSourceID, v), BindingEventArgs.DataSourceID);
        }

        /// <summary>
        /// Get or sets the value that represents the value data source type of the value data source for this component.
        /// </summary>
        public RepositoryItemType ValueDataSourceType
        {
            // The value is stored as a long, the same way DataSourceType is, and is converted back
            // on every read.
            get => ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToRepositoryItemType((ComponentDataSourceType)GetComponentPropertyAsLong(ComponentProperty.ValueDataSourceType));
            set
            {
                var wvSourceType = ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToComponentDataSourceType(value);
                SetDataObjectProperty(GetComponentPropertyAsLong(ComponentProperty.ValueDataSourceType), Convert.ToInt64(wvSourceType), v => AddOrUpdateComponentProperty(ComponentProperty.ValueDataSourceType, v), BindingEventArgs.ValueDataSourceType);
            }
        }

        /// <summary>
        /// Get or sets the value of the object ID of the value of data source for this component.
        /// </summary>
        public ItemID ValueDataSourceID
        {
            get => GetComponentPropertyAsItemID(ComponentProperty.ValueDataSourceID, ValueDataSourceType);
            // The current ID is read through ValueDataSourceType, so the comparison depends on the
            // type stored at that moment.
            set => SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(ValueDataSourceID), value, v => AddOrUpdateComponentProperty(ComponentProperty.ValueDataSourceID, v), BindingEventArgs.ValueDataSourceID);
        }

        /// <summary>
        /// Gets or sets the Width style value for this component.
        /// </summary>
        public string Width
        {
            // Width is stored as a style entry, not as a component property.
            get => GetStyleValueBase(StyleNames.Width);
            set => AddOrUpdateStyleBase(StyleNames.Width, value);
        }

        /// <summary>
        /// Gets or sets the Height style value for this component.
        /// </summary>
        public string Height
        {
            // Height is stored as a style entry, the same way Width is.
            get => GetStyleValueBase(StyleNames.Height);
            set => AddOrUpdateStyleBase(StyleNames.Height, value);
        }

        /// <summary>
        /// Gets or sets the Background Color style value for this component.
        /// </summary>
        public string BackgroundColor
        {
            // BackgroundColor is stored as a style entry, the same way Width is.
            get => GetStyleValueBase(StyleNames.BackgroundColor);
            set => AddOrUpdateStyleBase(StyleNames.BackgroundColor, value);
        }

        /// <summary>
        /// Returns whether the label for this filter is visible
        /// </summary>
        [ComponentProperty(ComponentUtil.ShowLabelPropertyName)]
        public bool ShowLabel
        {
            get => GetComponentFlagValue(ComponentUIFlags.ShowLabel);
            set => SetDataObjectProperty(ShowLabel, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.ShowLabel, v), BindingEventArgs.ShowLabel);
        }

        /// <summary>
        /// Gets RepositoryItem object.
        /// </summary>
        public RepositoryItem Item => this;

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        ///   Asynchronously returns this component's <see cref="WVFilterColumnComponent"/> child components.
        /// </summary>
        /// <param name="cancellation">Cancellation token that can be used to cancel the async operation.</param>
        public async Task<IEnumerable<WVFilterColumnComponent>> GetFilterColumnsAsync(CancellationToken cancellation = default(CancellationToken))
        {
            var collection = await GetFilterColumnCollectionAsync(cancellation).ConfigureAwait(false);
            return await collection.GetChildComponentsAsync<WVFilterColumnComponent>(cancellation).ConfigureAwait(false);
        }

        /// <summary>
        ///   Asynchronously returns this component's <see cref="WVFilterColumnCollectionComponent"/> child component.
        /// </summary>
        /// <param name="cancellation">Cancellation token that can be used to cancel the async operation.</param>
        public async Task<WVFilterColumnCollectionComponent> GetFilterColumnCollectionAsync(CancellationToken cancellation = default(CancellationToken))
        {
            // This is null when no column collection child exists.
            var collection = await GetChildComponentsAsync<WVFilterColumnCollectionComponent>(ComponentType.FilterColumnCollection, default(CancellationToken)).ConfigureAwait(false);

            // Should only ever be one child named this, but just to be safe.
            return collection.FirstOrDefault();
        }

        async Task<IReadOnlyList<IConfigDataPresenterFilterColumnComponent>> IConfigDataPresenterFilterComponent.GetFilterColumnsAsync(CancellationToken cancellation)
        {
            // The result is turned into a list to meet the IReadOnlyList return type of the
            // interface.
            return (await GetFilterColumnsAsync(cancellation).ConfigureAwait(false)).ToList();
        }

        /// <inheritdoc cref="IConfigDataPresenterFilterComponent.GetScriptKeyBase(ComponentScriptEventType)" />
        public string GetScriptKey(ComponentScriptEventType scriptType)
        {
            return GetScriptKeyBase(scriptType);
        }

        /// <summary>
        /// Creates a new <see cref="WVFilterComponent"/>.
        /// </summary>
        /// <param name="repository">Repository<see cref="Repository" /> object to do the necessary work through.</param>
        /// <param name="parentComponent">The parent component of the new component. Optional.</param>
        /// <param name="primaryComponentID">ID of the top level component this new component should go under.</param>
        /// <param name="cancellation">Cancellation token that can be used to cancel the async operation.</param>
        /// <param name="componentGuid">Guid of the component being created.</param>
        /// <param name="settings">Filter creation settings object.</param>
        /// <returns>An awaitable task that will produce a newly created <see cref="WVFilterComponent"/> object.</returns>
        public static async Task<WVFilterComponent> CreateAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, FilterCreationSettings settings, CancellationToken cancellation = default(CancellationToken))
        {
            // These properties are written while the base component is created, before any setter
            // below runs. The setters of DataSourceID and ValueDataSourceID rely on the source
            // types already being present.
            var initialCompProps = new List<KeyValuePair<ComponentProperty, object>>
            {
                new KeyValuePair<ComponentProperty, object>(ComponentProperty.DataSourceType, (long)DataSourceTypes.Filter),
                new KeyValuePair<ComponentProperty, object>(ComponentProperty.StyleFlags, (long)StyleFlags.UsesStyle2)
            };

            // The style dictionary from the settings, which by default holds Width 100% and Height
            // 250px, is applied while the base component is created.
            var newComponent = await CreateBaseComponentAsync<WVFilterComponent>(repository, parentComponent, primaryComponentID, ComponentType.Filter, settings.Name, componentGuid, settings.StyleName2Values, initialCompProps, cancellation);

            // A null or empty class is never written, so the component keeps whatever the base
            // creation left.
            if (!string.IsNullOrEmpty(settings.CSSClass))
            {
                newComponent.CSSClass = settings.CSSClass;
            }

            // DataSourceType was already set to Filter through initialCompProps. That is why the
            // DataSourceID getter resolves the stored ID as a filter here.
            newComponent.DataSourceID = settings.FilterID;
            newComponent.ShowLabel = settings.ShowLabel;
            newComponent.Label = settings.Label;
            newComponent.AutoLoadFilter = settings.AutoLoad;
            newComponent.AutoSaveCurrentObjectBeforeAddingNewObject = settings.AutoSave;
            newComponent.ConstrainToParent = settings.ConstrainToParent;
            // The source attribute is copied only when constraining to the parent. Otherwise it
            // stays unset, unless the add-to-list branch below writes it.
            if (settings.ConstrainToParent)
            {
                newComponent.SourceAttributeID = settings.SourceAttributeID;
            }
            // Every new filter component gets this behaviour flag set to true, whatever the
            // settings say.
            newComponent.AddOrUpdateComponentBehaviorFlagValue(ComponentDataPresenterBehaviors.SupportsK2DImageViewerPopulate, true);

            // Add-to-list is turned on only when an ID is given and it is not ItemID.None. The
            // null test comes first so that a missing ID never reaches the comparison. When the
            // branch runs, it writes SourceAttributeID again, so that value is stored even when
            // ConstrainToParent is false.
            if ((settings.AddToListFilterID != null) && (settings.AddToListFilterID != ItemID.None))
            {
                newComponent.AllowAddToList = true;
                newComponent.ValueDataSourceID = settings.AddToListFilterID;
                // The type is written after the ID. The ValueDataSourceID getter reads the ID
                // through ValueDataSourceType, so the ID only reads back with the right type once
                // this line has run.
                newComponent.ValueDataSourceType = settings.AddToListFilterID.Type;
                newComponent.LinkedAttributeID = settings.LinkedAttributeID;
                // This overwrites any SourceAttributeID written by the ConstrainToParent branch
                // above. Both write the same settings value, so the result is the same.
                newComponent.SourceAttributeID = settings.SourceAttributeID;
            }

            // The column collection is created after the filter exists, with the new filter as its
            // parent and a fresh Guid. The returned collection is not kept.
            await WVFilterColumnCollectionComponent.FilterColumnCollectionCreationSettings.GetDefaultCreationSettings().CreateFilterColumnCollectionComponentAsync(repository, newComponent, primaryComponentID, Guid.NewGuid(), cancellation);

            return newComponent;
        }

        /// <inheritdoc cref="ICSSClass.GetStyles" />
        public IEnumerable<WVStyleBase> GetStyles()
        {
            return GetStylesBase();
        }

        /// <summary>
        /// Get the value for a given style name
        /// </summary>
        /// <param name="styleName">style name whose value you want</param>
        /// <param name="returnEmptyIfNull">Whether to return empty string or null if style is not set, default is to return non-null value</param>
        /// <returns>Value of the style if it exists</returns>
        public string GetStyleValue(string styleName, bool returnEmptyIfNull = true)
        {
            return GetStyleValueBase(styleName, returnEmptyIfNull);
        }

        /// <inheritdoc cref="ICSSClass.AddOrUpdateStyle" />
        public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue)
        {
            return AddOrUpdateStyleBase(styleName, styleValue);
        }

        /// <inheritdoc cref="ICSSClass.RemoveStyle" />
        public bool RemoveStyle(string styleName)
        {
            return RemoveStyleBase(styleName);
        }

        /// <inheritdoc cref="ICSSClass.GetWVClassRulesScopeToAsync" />
        /// <remarks>
        /// <para>For most components, CSS classes are scoped at the page level.</para>
        /// <para>For filters, CSS classes are scoped at the View level.</para>
        /// </remarks>
        public async Task<WVClass> GetWVClassRulesScopeToAsync(CancellationToken cancellation = default(CancellationToken))
        {
            // The class scope is taken from the root component, not from this filter.
            var page = await GetRootComponentAsync(cancellation);
            return await page.GetWVClassRulesScopeToAsync(cancellation);
        }

        /// <inheritdoc cref="IScriptEventSource.GetSupportedEventTypesAsync" />
        public Task<IEnumerable<ComponentScriptEventType>> GetSupportedEventTypesAsync(CancellationToken cancellation = default(CancellationToken))
        {
            // A new list is built on every call, so callers may change it without affecting later
            // calls.
            return Task.FromResult((IEnumerable<ComponentScriptEventType>)new List<ComponentScriptEventType>
            {
                ComponentScriptEventType.OnClick,
                ComponentScriptEventType.OnPopulate,
                ComponentScriptEventType.OnCustomButtonClick,
                ComponentScriptEventType.OnSave,
            });
        }

        /// <inheritdoc cref="IScriptEventSource.GetConfiguredEventsAsync" />
        public Task<IEnumerable<ComponentScriptEventType>> GetConfiguredEventsAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return GetConfiguredEventsBaseAsync(cancellation);
        }

        /// <inheritdoc cref="IScriptEventSource.ClearEvent" />
        public void ClearEvent(ComponentScriptEventType eventType, bool isCustomActionRule)
        {
            ClearEventBase(eventType, isCustomActionRule);
        }

        /// <inheritdoc cref="IScriptEventSource.GetCustomActionTypes" />
        public List<CustomActionType> GetCustomActionTypes(ComponentScriptEventType eventType)
        {
            return GetCustomActionTypesBase(eventType);
        }

        /// <inheritdoc cref="IScriptEventSource.GetEventScript" />
        public string GetEventScript(ComponentScriptEventType type, bool isCustomActionRule)
        {
            return GetEventScriptBase(type, isCustomActionRule);
        }

        /// <inheritdoc cref="IScriptEventSource.SetEventScript" />
        public void SetEventScript(ComponentScriptEventType eventType, CustomActionType handlerType, string value)
        {
            SetEventScriptBase(eventType, handlerType, value);
        }
        #endregion Public Methods

        #region Static Methods

        /// <summary>
        /// Gets value whether or not to allow the Constrain To Parent for the filter.
        /// </summary>
        /// <param name="repository">The associated repository.</param>
        /// <param name="filterID">The ID for the filter used for the filter component.</param>
        /// <param name="viewClass">The view's class.</param>
        public static async Task<bool> GetAllowConstrainToParentAsync(Repository repository, ItemID filterID, WVClass viewClass)
        {
            // A null or None filter ID, or a null view class, returns false without touching the
            // repository.
            if (filterID != null && filterID != ItemID.None && viewClass != null)
            {
                var filter = await WVFilter.FromIDAsync(repository, filterID, CancellationToken.None);
                var rels = await WVClass.GetRelationshipsToClassFromFilterAsync(filter, viewClass, default(CancellationToken));
                // One relationship from the filter to the view class is enough to allow
                // constraining to the parent.
                return (rels.Count >= 1);
            }

            return false;
        }
        #endregion Static Methods

        #region Protected Methods

        /// <inheritdoc cref="WVComponentBase.GetStyleName2StyleDisplayer" />
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // The sorted dictionary orders these displayers by style name. The font weight combo
            // offers Inherit, shown with an empty display text, and Bold.
            return new SortedDictionary<string, WVStyleDisplayer>
            {
                { StyleNames.Width, new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { StyleNames.Height, new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { StyleNames.BackgroundColor, new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { StyleNames.DataPresenterHeaderFontWeight, new WVStyleDisplayer.WVComboboxStyleDisplayer(
                    new List<NameDisplayObjectPair>
                    {
                        new NameDisplayObjectPair(CSSFontWeight.Inherit.GetFontWeightValue(), string.Empty),
                        new NameDisplayObjectPair(CSSFontWeight.Bold.GetFontWeightValue())
                    })
                },
                { StyleNames.DataPresenterHeaderBackgroundColor, new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { StyleNames.DataPresenterHeaderFontColor, new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { StyleNames.DataPresenterHeaderFontSize, new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { StyleNames.DataPresenterHeaderFontFamily, new WVStyleDisplayer.WVTextFieldStyleDisplayer() }
            };
        }

        /// <inheritdoc cref="WVComponentBase.OnRepositorySavedOverrideAsync" />
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            await base.OnRepositorySavedOverrideAsync(postSaveCtx).ConfigureAwait(false);
        }

        /// <inheritdoc cref="RepositoryItem.OnInitializeOrRefresh" />
        protected override void OnInitializeOrRefresh()
        {
            base.OnInitializeOrRefresh();
        }
        #endregion Protected Methods
    }
}
