using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Unity;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.LegacyV2UIComponents.V3Adapters
{
    /// <summary>
    /// Provides an implementation of the <see cref="V3Viewmodel.IViewItemFilter"/>
    /// interface that is backed by an IDataPresenter instance
    /// </summary>
    public class ViewItemFilterAdapter : IViewItemFilter, IV3AdaptedViewItem
    {
        /// <summary>
        /// IDataPresenter instance that this object is backed by
        /// </summary>
        private IDataPresenter _dataPresenterComponent = null;

        /// <summary>
        /// IFilter Instance associated with the IDataPresenter instance
        /// </summary>
        private IFilter _filter = null;

        /// <summary>
        /// ID of the view that the IDataPresenter instance is a member of
        /// </summary>
        private long _viewID = 0;

        /// <summary>
        /// DataColumns for the filter
        /// </summary>        
        private ICoreObjectList<IViewItemFilterColumn> _editableColList = null;

        /// <summary>
        /// Constructs a new ViewItemFilterAdapter object given the required values
        /// </summary>
        /// <param name="dataPresenterComponent">IDataPresenter instance that will be 
        /// the factory interface for the filter</param>
        /// <param name="filter">IFilter instance associated with the IDataPresenter instance</param>
        /// <param name="viewID">Unique identifier of the view that the IDataPresenter instance is a member of</param>
        /// <param name="editableColList">List of individual Data Column 'columns' that will be displayed in the results
        /// grid of this filter</param>
        public ViewItemFilterAdapter(IDataPresenter dataPresenterComponent,
                                     IFilter filter, long viewID,
                                     ICoreObjectList<IViewItemFilterColumn> editableColList)
        {
            // The filter argument is checked for null but editableColList is not, so
            // EditableColList can return null to callers.
            Guard.VerifyArgumentNotNull(dataPresenterComponent, "DataPresenterComponent", null, Array.Empty<object>());
            Guard.VerifyArgumentNotNull(filter, "Filter", null, Array.Empty<object>());
            // Only presenters whose data source type is Filter are accepted, so FilterID below
            // always reads a filter identifier rather than some other kind of source.
            Guard.VerifyArgumentNotFalse(dataPresenterComponent.DataSourceType == ComponentDataSourceType.WVFilter,
                "DataPresenterComponent",
                string.Format("Filters do not support {0} as a backing datasource", dataPresenterComponent.DataSourceType));
            // A view ID of zero or less is rejected, so IViewItem.ViewID is always positive for
            // this adapter.
            Guard.VerifyArgumentGreaterThanZero(viewID, "ViewID");

            // The presenter, filter and column list are held by reference, so later changes to
            // them show through every property on each read.
            _dataPresenterComponent = dataPresenterComponent;
            _filter = filter;
            _viewID = viewID;
            _editableColList = editableColList;
        }

        /// <summary>
        /// Unique identifier of the view item
        /// </summary>
        long ICoreObjectIndexedById.ID
        {
            get { return _dataPresenterComponent.ComponentID; }
        }

        /// <summary>
        /// Name of the view item
        /// </summary>
        string IViewItem.ItemName
        {
            get { return _dataPresenterComponent.Name; }
        }

        /// <summary>
        /// Type of view item
        /// </summary>
        ItemType IViewItem.Type
        {
            get { return ItemType.Filter; }
        }

        /// <summary>
        /// Non-localized name of the view item to be displayed to the user
        /// </summary>
        string IViewItem.DisplayName
        {
            get { return _dataPresenterComponent.DisplayName; }
        }

        /// <summary>
        /// Localized name of the view item to be displayed to the user
        /// </summary>
        string IViewItem.DisplayNameLocalized
        {
            get { return _dataPresenterComponent.DisplayNameLocalized; }
        }

        /// <summary>
        ///  Localized text of the view item that is considered 'long-form'
        /// </summary>
        string IViewItem.HelpText
        {
            get { return _dataPresenterComponent.HelpTextLocalized; }
        }

        /// <summary>
        /// Numeric value of the location where the view item should be displayed
        /// in relation to other view items for this view
        /// </summary>
        long IViewItem.SequenceID
        {
            // SequenceID is taken from the presenter's tab index, so display order follows the tab
            // order set on the older component.
            get { return _dataPresenterComponent.TabIndex; }
        }

        /// <summary>
        /// Identifier of the view that the view item is associated with
        /// </summary>
        long IViewItem.ViewID
        {
            get { return _viewID; }
        }

        /// <summary>
        /// Identifier of the filter associated with the filter view item
        /// </summary>
        public long FilterID
        {
            // The data source ID of the presenter is the filter ID, which the Filter type check in
            // the constructor guarantees.
            get { return _dataPresenterComponent.DataSourceID; }
        }

        /// <summary>
        /// Whether search results presented to the user should be dependent upon a selected
        /// parent object
        /// </summary>
        public bool IsConstrainToParent
        {
            get { return _dataPresenterComponent.IsConstrainedToParent; }
        }

        /// <summary>
        /// Whether the search is automatically executed upon the display of the results 
        /// grid
        /// </summary>
        public bool IsAutoLoadResults
        {
            get { return _dataPresenterComponent.IsDataLoadedByDefault; }
        }

        /// <summary>
        /// Whether this filter view item represents an association filter by testing to see
        /// if the backing IFilter instance represents a filter that is an association filter
        /// </summary>
        public bool IsAssociation
        {
            get { return _filter.Class.IsAssociation; }
        }

        /// <summary>
        /// Whether this filter view item represents an advanced association filter by testing to see
        /// if the backing IDataPresenter instance represents a filter that is an advanced association filter
        /// </summary>
        public bool IsAdvancedAssociation
        {
            get
            {
                // Both addresses must be set and neither may be the literal "0" for an advanced
                // association; for example source "12.34" with linked "0" gives false.
                if (StringUtils.IsNotNullOrEmpty(SourceDottedAddress) 
                    && !SourceDottedAddress.Equals("0") 
                    && StringUtils.IsNotNullOrEmpty(LinkedDottedAddress) 
                    && !LinkedDottedAddress.Equals("0"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Whether filtering the results grid should be allowed by the user
        /// </summary>
        public bool IsToggleFiltering
        {
            get { return _dataPresenterComponent.AllowFiltering; }
        }

        /// <summary>
        /// Whether exporting the results grid to Excel is allowed by the user
        /// </summary>
        public bool IsExportToExcel
        {
            get { return _dataPresenterComponent.AllowExportDataToExcel; }
        }

        /// <summary>
        /// Whether printing the results grid is allowed by the user
        /// </summary>
        public bool IsPrint
        {
            get { return _dataPresenterComponent.AllowPrint; }
        }

        /// <summary>
        /// Whether refreshing the results grid by the backing datasource is allowed by the user
        /// </summary>
        public bool IsRefresh
        {
            get { return _dataPresenterComponent.AllowRefresh; }
        }

        /// <summary>
        /// Whether the creation of new objects is allowed by the user
        /// </summary>
        public bool IsCreate
        {
            get { return _dataPresenterComponent.AllowCreate; }
        }

        /// <summary>
        /// Whether adding existing objects to the associated list of records by the user
        /// will be displayed in the user interface
        /// </summary>
        public bool IsAddToList
        {
            get { return _dataPresenterComponent.AllowAddExisting; }
        }

        /// <summary>
        /// Whether removing objects from the associated list of records by the user will be
        /// displayed in the user interface
        /// NOTE: Assumes that the view item represents an associated list of records
        /// </summary>
        public bool IsRemoveFromList
        {
            // Remove-from-list and Delete split the presenter's single AllowDelete setting: this
            // one is set only for association filters, IsDelete only for others, so at most one of
            // the two is ever true.
            get { return _dataPresenterComponent.AllowDelete && IsAssociation; }
        }

        /// <summary>
        /// Whether detaching / severing the associated relationship between the parent record
        /// and the object be allowed by the user
        /// </summary>
        public bool IsDetachRelationship
        {
            get { return _dataPresenterComponent.AllowDetach; }
        }

        /// <summary>
        /// Whether displaying the object in a new window will be displayed in the user interface
        /// </summary>
        public bool IsDisplayNewWindow
        {
            get { return _dataPresenterComponent.AllowDisplayInNewWindow; }
        }

        /// <summary>
        /// Whether the user is allowed to maintain and modify overridable properties
        /// of the view item during runtime
        /// </summary>
        public bool IsUserOverrides
        {
            get { return _dataPresenterComponent.AllowUserOverrides; }
        }

        /// <summary>
        /// Whether the data grid results are expected to be displayed in bought view and 
        /// edit mode by default
        /// </summary>
        public bool IsEnableEditOnLoad
        {
            get { return _dataPresenterComponent.IsEditOnByDefault; }
        }

        /// <summary>
        /// Identifier of the filter to be used for searching for pre-existing objects
        /// to add to the user's list
        /// NOTE: Assumes that the view item represents an associated list of records
        /// </summary>
        public long AddListFilterId
        {
            get { return _dataPresenterComponent.ValueDataSourceID; }
        }

        /// <summary>
        /// Whether the editing controls will be available to the user to allow for
        /// the modification to individual object's properties when the user is in
        /// Unit Edit mode
        /// </summary>
        public bool IsInlineEdit
        {
            get { return _dataPresenterComponent.AllowEdit; }
        }

        /// <summary>
        /// Whether deletion of a non-association object is allowed by the user
        /// </summary>
        public bool IsDelete
        {
            // This is the non-association half of AllowDelete; see IsRemoveFromList.
            get { return _dataPresenterComponent.AllowDelete && !IsAssociation; }
        }

        /// <summary>
        /// Whether the maximization of the results grid of the filter results grid to the browser window's
        /// full view space will be displayed in the user interface
        /// </summary>
        public bool IsFullScreen
        {
            get { return _dataPresenterComponent.AllowFullScreen; }
        }

        /// <summary>
        /// Whether retrieving all results will be displayed in the user interface
        /// </summary>
        public bool IsRetrieveAllResults
        {
            get { return _dataPresenterComponent.AllowRetrieveAll; }
        }

        /// <summary>
        /// Whether the row numbers of the results grid are displayed
        /// </summary>
        public bool AllowToggleRowNumbers
        {
            // The presenter setting is whether row numbers are visible, and it is passed straight
            // through as the toggle option.
            get { return _dataPresenterComponent.IsRowNumbersVisible; }
        }

        /// <summary>
        /// Whether the Select All checkbox for the results grid is disabled
        /// </summary>
        public bool DisableSelectAllCheckBox
        {
            // The presenter's setting is negated, so AllowSelectAll false becomes
            // DisableSelectAllCheckBox true.
            get { return !_dataPresenterComponent.AllowSelectAll; }
        }

        /// <summary>
        /// Whether Result Auto Save should be allowed by the user
        /// </summary>
        public bool AutoSaveResults
        {
            get { return _dataPresenterComponent.IsAutoSaveParent; }
        }

        /// <summary>
        /// Whether the IV filter view item is resizable within the page
        /// </summary>
        public bool Resizable
        {
            get { return _dataPresenterComponent.AllowResizing; }
        }

        /// <summary>
        /// Whether this filter view item represents an association filter of the same class
        /// </summary>
        public bool IsSameClassAssociation
        {
            get { return _dataPresenterComponent.IsSameClassAssociation; }
        }

        /// <summary>
        /// SourceDottedAddress for advanced filters. Otherwise empty string are returned. 
        /// </summary>
        public string SourceDottedAddress
        {
            get { return _dataPresenterComponent.SourceDataAddress; }
        }

        /// <summary>
        /// LinkedDottedAddress for advanced filters. Otherwise empty string are returned. 
        /// </summary>
        public string LinkedDottedAddress
        {
            get { return _dataPresenterComponent.LinkedDataAddress; }
        }

        public FilterOption ViewItemFilterFlags
        {
            // The long returned by Flags is cast to the FilterOption enum, so every bit set there
            // has to be a FilterOption member.
            get { return (FilterOption)Flags; }
        }

        public ICoreObjectList<IViewItemFilterColumn> EditableColList
        {
            get { return _editableColList; }
        }

        /// <summary>
        /// This field persists between reads, but every read sets or clears each listed option, so
        /// the result depends only on the presenter's current values.
        /// </summary>
        private long _flags = 0L;
        /// <summary>
        /// Value containing all optional settings for this view item
        /// </summary>
        public long Flags
        {
            get
            {
                // The order of these calls does not matter, since each one touches only its own
                // option bit.
                _flags.SetFlag(FilterOption.AddToListOption, IsAddToList);
                // RejectPurgeOption and UseDetachInstead are always cleared and have no matching
                // setting on the presenter.
                _flags.SetFlag(FilterOption.RejectPurgeOption, false);

                // IsAssociation reads the class of the backing filter, so each read of Flags goes
                // through _filter.Class.
                _flags.SetFlag(FilterOption.AssociationItem, IsAssociation);
                _flags.SetFlag(FilterOption.AutoLoadResults, IsAutoLoadResults);
                _flags.SetFlag(FilterOption.AutoSaveResults, AutoSaveResults);
                _flags.SetFlag(FilterOption.ConstrainToParent, IsConstrainToParent);
                _flags.SetFlag(FilterOption.Create, IsCreate);
                _flags.SetFlag(FilterOption.EnableEditOnLoadOption, IsEnableEditOnLoad);
                _flags.SetFlag(FilterOption.Delete, IsDelete);
                _flags.SetFlag(FilterOption.DetachRelationship, IsDetachRelationship);
                _flags.SetFlag(FilterOption.DisableSelectAllCheckBox, DisableSelectAllCheckBox);
                _flags.SetFlag(FilterOption.AllowToggleRowNumbers, AllowToggleRowNumbers);
                _flags.SetFlag(FilterOption.ExportToExcel, IsExportToExcel);
                _flags.SetFlag(FilterOption.FullScreen, IsFullScreen);
                _flags.SetFlag(FilterOption.InlineEdit, IsInlineEdit);
                _flags.SetFlag(FilterOption.NewWindowOption, IsDisplayNewWindow);
                _flags.SetFlag(FilterOption.Print, IsPrint);
                _flags.SetFlag(FilterOption.Refresh, IsRefresh);
                _flags.SetFlag(FilterOption.RemoveFromList, IsRemoveFromList);
                _flags.SetFlag(FilterOption.Resizable, Resizable);
                _flags.SetFlag(FilterOption.RetrieveAll, IsRetrieveAllResults);
                _flags.SetFlag(FilterOption.ToggleFiltering, IsToggleFiltering);
                _flags.SetFlag(FilterOption.UseDetachInstead, false);
                _flags.SetFlag(FilterOption.UserOverrides, IsUserOverrides);
                return _flags;
            }
        }

        public string AdditionalCssClasses
        {
            get { return _dataPresenterComponent.CSSClass; }
        }

        public IReadOnlyDictionary<string, string> Styles
        {
            get { return _dataPresenterComponent.Styles; }
        }
    }

    /// <summary>
    /// Provides an implementation of the <see cref="V3Viewmodel.IViewItemFilterColumn"/> interface
    /// that is backed by an IDatagridColumnComponent instance
    /// </summary>
    public class ViewItemFilterColumnAdapter : IViewItemFilterColumn
    {
        /// <summary>
        /// IDatagridColumnComponent instance that this object is backed by
        /// </summary>
        private IDatagridColumnComponent _columnComponent = null;

        /// <summary>
        /// IDatagrid instance that contains the IDatagridColumnComponent instance
        /// </summary>
        /// <remarks>
        /// A reference to the parent component is needed to build the data path for 
        /// the IDatagridColumnComponent instance
        /// </remarks>
        private IDataPresenter _filterComponent = null;

        /// <summary>
        /// Constructs a new ViewItemFilterColumnAdapter given the required values
        /// </summary>
        /// <param name="columnComponent">IDatagridColumnComponent instance that will be backing this
        /// object</param>
        /// <param name="filterComponent">IDatagrid instance that contains the specified IDatagridColumnComponent
        /// instance</param>
        public ViewItemFilterColumnAdapter(IDatagridColumnComponent columnComponent, IDataPresenter filterComponent)
        {
            Guard.VerifyArgumentNotNull(columnComponent, "ColumnComponent", null, Array.Empty<object>());
            Guard.VerifyArgumentNotNull(filterComponent, "FilterComponent", null, Array.Empty<object>());

            _columnComponent = columnComponent;
            _filterComponent = filterComponent;
        }

        /// <summary>
        /// Unique identifier for the filter column
        /// </summary>
        long IViewItemFilterColumn.ID
        {
            get { return _columnComponent.ComponentID; }
        }

        /// <summary>
        /// Unique identifier of the view filter associated with this filter column
        /// </summary>
        long IViewItemFilterColumn.ViewItemID
        {
            get { return _filterComponent.ComponentID; }
        }

        /// <summary>
        /// Unique identifier of the IFilter associated with this filter column
        /// </summary>
        long IViewItemFilterColumn.FilterID
        {
            get { return _columnComponent.ValueDataSourceID; }
        }

        /// <summary>
        /// Identifier that represents path to the column's backing value through the 
        /// object hierachy
        /// </summary>
        string IViewItemFilterColumn.DataAddress
        {
            get { return _columnComponent.DataAddress; }
        }

        /// <summary>
        /// Name of the filter column
        /// </summary>
        string IViewItemFilterColumn.Name
        {
            get { return _columnComponent.Name; }
        }
        /// <summary>
        /// This field persists between reads; each read sets or clears all five column options from
        /// the column component's current values.
        /// </summary>
        private long _flags = 0L;
        /// <summary>
        /// Value of the filter column that contains all the optional settings associated
        /// with the filter column
        /// </summary>
        FilterColOption IViewItemFilterColumn.Flags
        {
            get
            {
                _flags.SetFlag(FilterColOption.ReadOnly, _columnComponent.IsReadOnly);
                _flags.SetFlag(FilterColOption.Required, _columnComponent.IsRequired);
                // The column's AllowCreate is negated, so a column that allows create has
                // DisableCreate cleared.
                _flags.SetFlag(FilterColOption.DisableCreate, !_columnComponent.AllowCreate);
                // Autocomplete is set only when the column is both a lookup and marked as
                // autocomplete.
                _flags.SetFlag(FilterColOption.Autocomplete, _columnComponent.IsLookup && _columnComponent.IsAutoComplete);
                _flags.SetFlag(FilterColOption.FilterColFlagAutocompleteP8, _columnComponent.IsMultiFieldAutoComplete);
                return (FilterColOption)_flags;
            }
        }
    }
}
