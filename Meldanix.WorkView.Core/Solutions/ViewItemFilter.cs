/*
 * Exposes a filter placed on a screen by joining the shared view item record with its
 * rmviewitemfilter extension record. Most options are single FilterOption bits in the extension
 * record's flags. GetFlag and SetFlag read and write them through ViewItemFilterFlags, so each
 * setter rewrites the whole flags value. The two association checks read the source and linked
 * dotted addresses, and IsSameClassAssociation also resolves them through providers reached from
 * the injected data object helper. The inline-edit column list is loaded on first read under a
 * lock and kept for the object's life, while the sort column lives only in memory.
 */
using System;
using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.WorkView.Core.Extensions;
using Meldanix.WorkView.Providers;
using Meldanix.Providers;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// Instances of the ViewItemFilter class correspond to configured filters
    /// </summary>
    public class ViewItemFilter
                                : ViewItem<rmviewitemfilter>,
                                  IV2ViewItemFilter
    {
        /// <summary>
        /// Provider lookups go through this helper each time one is needed; a null helper is not
        /// caught here and only fails on the first such lookup.
        /// </summary>
        private readonly IDataObjectHelper _dataObjectHelper;
        /// <summary>
        /// Marked volatile so the unlocked null check in EditableColList sees a reference that
        /// another thread assigned inside the lock.
        /// </summary>
        private volatile CoreObjectList<IViewItemFilterColumn> _editableColList;

        /// <summary>
        /// Serializes only the one-time load of the editable column list; no other member takes it.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Kept in this object, not in the record, so each new instance starts at 1 and the value
        /// is never written to a data object.
        /// </summary>
        private int _sortColumn = 1;

        #region Class Constructors
        /// <summary>
        /// Initializes a new instance of the ViewItemFilter class
        /// </summary>
        /// <param name="dataSourceName">The string data source name</param>
        /// <param name="viewItem">The data object which contains the underlying view item record</param>
        /// <param name="filterDataObject">The data object which contains the underlying filter view item record</param>
        /// <param name="dataObjectHelper">Dependency injected data object helper</param>
        public ViewItemFilter(
            string dataSourceName,
            rmviewitem viewItem,
            IV2StyleProvider styleProvider,
            ILocalizedConfigItemProvider localizedConfigItemProvider,
            IDataObjectHelper dataObjectHelper,
            rmviewitemfilter filterDataObject)
            : base(dataSourceName, viewItem, styleProvider, localizedConfigItemProvider, filterDataObject)
        {
            // Only stored here; each provider is fetched from it when a member needs one.
            _dataObjectHelper = dataObjectHelper;
        }
        #endregion Class Constructors

        #region Private Members

        /// <summary>
        /// Each of these re-reads ProviderAccess on every call; none is cached in this class.
        /// </summary>
        private IFilterProvider FilterProvider => _dataObjectHelper.ProviderAccess.FilterProvider;
        private IClassProvider ClassProvider => _dataObjectHelper.ProviderAccess.ClassProvider;
        private IDottedAddressProvider DottedAddressProvider => _dataObjectHelper.ProviderAccess.DottedAddressProvider;
        private IV2ViewItemFilterColumnProvider FilterColumnProvider => _dataObjectHelper.ProviderAccess.V2FilterColumnProvider;


        #endregion Private Members

        #region IViewItemFilter Members

        ///<inheritdoc/>
        public Meldanix.ICoreObjectList<IViewItemFilterColumn> EditableColList
        {
            get
            {
                // Once the list is loaded, reads skip the lock entirely.
                if (_editableColList == null)
                {
                    lock (_lock)
                    {
                        // Checked again inside the lock so that two threads passing the first
                        // check together load the list only once.
                        if (_editableColList == null)
                        {
                            // IsInlineEdit is sampled only at first load; changing the flag
                            // afterwards does not rebuild the cached list.
                            if (IsInlineEdit)
                            {
                                // Gets every filter column of the data source, then narrows them
                                // with FindByViewItem_BaseType on this view item's ID.
                                _editableColList = FilterColumnProvider.GetFilterColumns(DataSourceName).FindByViewItem_BaseType(ID);
                            }
                            else
                            {
                                // Filters without inline edit get an empty list, never null, so
                                // callers can enumerate it without a null check.
                                _editableColList = new CoreObjectList<IViewItemFilterColumn>();
                            }
                        }
                    }
                }
                // Returns the cached list itself, so every caller shares one instance.
                return _editableColList;
            }
        }

        #endregion


        #region IV2ViewItemFilter Members
        #region Properties

        /// <inheritdoc/>
        public override long ExtendedViewItemPrimaryID
        {
            // The extension record's own key, kept apart from its viewitemid, which
            // SetExtendedViewItemId fills.
            get { return ExtendedViewItemDataObject.viewitemfilterid; }
            set { ExtendedViewItemDataObject.viewitemfilterid = value; }
        }

        /// <inheritdoc/>
        public long FilterID
        {
            // Also used by IsSameClassAssociation to look up the filter whose class anchors both
            // dotted addresses.
            get { return ExtendedViewItemDataObject.filterid; }
            set { ExtendedViewItemDataObject.filterid = value; }
        }

        /// <inheritdoc/>
        public long AddListFilterId
        {
            get { return ExtendedViewItemDataObject.addlistfilterid; }
            set { ExtendedViewItemDataObject.addlistfilterid = value; }
        }

        /// <inheritdoc/>
        public FilterOption ViewItemFilterFlags
        {
            // The cast does no checking, so stored bits with no named FilterOption still come
            // through the getter.
            get { return (FilterOption)ExtendedViewItemDataObject.flags; }
            set { ExtendedViewItemDataObject.flags = (long)value; }
        }

        /// <inheritdoc/>
        public bool IsConstrainToParent
        {
            // Like the other Is* pairs, this reads or changes one FilterOption bit through the
            // private flag helpers at the end of the class.
            get { return this.GetFlag(FilterOption.ConstrainToParent); }
            set { this.SetFlag(value, FilterOption.ConstrainToParent); }
        }

        /// <inheritdoc/>
        public bool IsAssociation
        {
            get { return this.GetFlag(FilterOption.Association); }
            set { this.SetFlag(value, FilterOption.Association); }
        }

        /// <inheritdoc/>
        public bool IsAdvancedAssociation
        {
            get
            { 
                // Both addresses must be non-empty and not the literal "0"; for example, a linked
                // address of "0" gives false even when the source address is set.
                if (SourceDottedAddress.IsNotNullOrEmpty()
                    && !SourceDottedAddress.Equals("0")
                    && LinkedDottedAddress.IsNotNullOrEmpty()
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

        /// <inheritdoc/>
        public bool IsCreate
        {
            get { return this.GetFlag(FilterOption.Create); }
            set { this.SetFlag(value, FilterOption.Create); }
        }

        /// <inheritdoc/>
        public bool IsDelete
        {
            get { return this.GetFlag(FilterOption.Delete); }
            set { this.SetFlag(value, FilterOption.Delete); }
        }

        /// <inheritdoc/>
        public bool IsFullScreen
        {
            get { return this.GetFlag(FilterOption.FullScreen); }
            set { this.SetFlag(value, FilterOption.FullScreen); }
        }

        /// <inheritdoc/>
        public bool IsRetrieveAllResults
        {
            get { return this.GetFlag(FilterOption.AllResults); }
            set { this.SetFlag(value, FilterOption.AllResults); }
        }

        /// <inheritdoc/>
        public bool IsAutoLoadResults
        {
            get { return this.GetFlag(FilterOption.AutoLoad); }
            set { this.SetFlag(value, FilterOption.AutoLoad); }
        }

        /// <inheritdoc/>
        public bool IsToggleFiltering
        {
            get { return this.GetFlag(FilterOption.ToggleFilter); }
            set { this.SetFlag(value, FilterOption.ToggleFilter); }
        }

        /// <inheritdoc/>
        public bool IsToggleGrouping
        {
            get { return this.GetFlag(FilterOption.ToggleGrouping); }
            set { this.SetFlag(value, FilterOption.ToggleGrouping); }
        }

        /// <inheritdoc/>
        public bool IsExportToExcel
        {
            get { return this.GetFlag(FilterOption.ExportToExcel); }
            set { this.SetFlag(value, FilterOption.ExportToExcel); }
        }

        /// <inheritdoc/>
        public bool IsPrint
        {
            get { return this.GetFlag(FilterOption.Print); }
            set { this.SetFlag(value, FilterOption.Print); }
        }

        /// <inheritdoc/>
        public bool IsRefresh
        {
            get { return this.GetFlag(FilterOption.Refresh); }
            set { this.SetFlag(value, FilterOption.Refresh); }
        }

        /// <inheritdoc/>
        public bool IsDisplayNewWindow
        {
            get { return this.GetFlag(FilterOption.DisplayNewWindow); }
            set { this.SetFlag(value, FilterOption.DisplayNewWindow); }
        }

        /// <inheritdoc/>
        public bool IsUserOverrides
        {
            get { return this.GetFlag(FilterOption.UserOverride); }
            set { this.SetFlag(value, FilterOption.UserOverride); }
        }

        /// <inheritdoc/>
        public bool IsEnableEditOnLoad
        {
            get { return this.GetFlag(FilterOption.EnableEditOnLoad); }
            set { this.SetFlag(value, FilterOption.EnableEditOnLoad); }
        }

        /// <inheritdoc/>
        public bool IsAddToList
        {
            get { return this.GetFlag(FilterOption.AddToList); }
            set { this.SetFlag(value, FilterOption.AddToList); }
        }

        /// <inheritdoc/>
        public bool IsRemoveFromList
        {
            get { return this.GetFlag(FilterOption.RemoveFromList); }
            set { this.SetFlag(value, FilterOption.RemoveFromList); }
        }

        /// <inheritdoc/>
        public bool IsDetachRelationship
        {
            // Fixed at false; no flag bit backs this option and there is no setter.
            get { return false; }
        }

        /// <inheritdoc/>
        public bool IsInlineEdit
        {
            // Also decides, at the first read of EditableColList, whether columns are loaded at
            // all.
            get { return this.GetFlag(FilterOption.InlineEdit); }
            set { this.SetFlag(value, FilterOption.InlineEdit); }
        }

        /// <inheritdoc/>
        public bool AllowToggleRowNumbers
        {
            get { return this.GetFlag(FilterOption.ShowRowNumberToggle); }
            set { this.SetFlag(value, FilterOption.ShowRowNumberToggle); }
        }

        /// <inheritdoc/>
        public bool DisableSelectAllCheckBox
        {
            get { return this.GetFlag(FilterOption.DisableSelectAllCheckBox); }
            set { this.SetFlag(value, FilterOption.DisableSelectAllCheckBox); }
        }

        /// <inheritdoc/>
        public bool IsAutoSave
        {
            get { return this.GetFlag(FilterOption.AutoSave); }
            set { this.SetFlag(value, FilterOption.AutoSave); }
        }

        /// <inheritdoc/>
        public bool Resizable
        {
            get { return this.GetFlag(FilterOption.Resizable); }
            set { this.SetFlag(value, FilterOption.Resizable); }
        }

        /// <inheritdoc/>
        public bool IsSameClassAssociation
        {
            get 
            {
                // Unlike IsAdvancedAssociation, an address of "0" passes this check and goes on to
                // be parsed.
                if(SourceDottedAddress.IsNotNullOrEmpty() && LinkedDottedAddress.IsNotNullOrEmpty())
                {
                    // Every read repeats these lookups: first the filter by FilterID, then both
                    // addresses built against that filter's class; nothing is cached.
                    IClass baseClass = FilterProvider.FromID(DataSourceName, FilterID, false).Class;
                    IDottedAddress sourceDottedAddress = DottedAddressProvider.CreateDottedAddress(DataSourceName, baseClass, SourceDottedAddress);
                    IDottedAddress linkedDottedAddress = DottedAddressProvider.CreateDottedAddress(DataSourceName, baseClass, LinkedDottedAddress);

                    // If either address does not resolve, the result is false rather than an
                    // error.
                    if (sourceDottedAddress.IsValid && linkedDottedAddress.IsValid)
                    {
                        // Only the first attribute of each address is used, taking the class it
                        // relates to.
                        IClass sourceClass = ClassProvider.FromID(DataSourceName, sourceDottedAddress.GetFirstAttribute().RelatedClassID);
                        IClass linkedClass = ClassProvider.FromID(DataSourceName, linkedDottedAddress.GetFirstAttribute().RelatedClassID);

                        // Classes are compared by their BaseClass value, so two different classes
                        // with one base class count as a match; a missing class gives false.
                        if (sourceClass != null && linkedClass != null && sourceClass.BaseClass == linkedClass.BaseClass)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <inheritdoc/>
        public int SortColumn
        {
            // No range check; any int is accepted and kept only in memory.
            get { return _sortColumn; }
            set { _sortColumn = value; }
        }

        /// <inheritdoc/>
        public SortType SortOrder
        {
            get
            {
                // Descending only when the bit is set; a cleared bit, as with zero flags, means
                // ascending.
                if (this.GetFlag(FilterOption.DescendingOrder))
                {
                    return SortType.DESC;
                }
                else
                {
                    return SortType.ASC;
                }
            }
            set
            {
                // Any value other than DESC clears the bit, so reading back afterwards gives ASC.
                bool b = (value == SortType.DESC);
                this.SetFlag(b, FilterOption.DescendingOrder);
            }
        }

        /// <inheritdoc/>
        public string LinkedDottedAddress
        {
            // Stored as raw strings; the association checks above test and parse them.
            get { return ExtendedViewItemDataObject.linkedaddress; }
            set { ExtendedViewItemDataObject.linkedaddress = value; }
        }

        /// <inheritdoc/>
        public string SourceDottedAddress
        {
            get { return ExtendedViewItemDataObject.sourceaddress; }
            set { ExtendedViewItemDataObject.sourceaddress = value; }
        }

        #endregion Properties

        #region Methods	
        #endregion Methods
        #endregion IV2ViewItemFilter Members

        #region Protected Members
        /// <summary>
        /// Sets the ViewItemID on the underyling extended view item data object.
        /// This is required because the primary view item table (RMViewItem) and this table, while both keyed on the view item ID """c
        /// not set identical on the database level.  This mimics the original implementation, that was driven by poor class and data object design.
        /// </summary>
        /// <param name="viewItemId">The new view item ID</param>
        protected override void SetExtendedViewItemId(long viewItemId)
        {
            // Called from the ViewItem<T>.ID setter, keeping this record's viewitemid equal to the
            // base view item's ID.
            ExtendedViewItemDataObject.viewitemid = viewItemId;
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Sets or clears the option in the flags value and writes the result back through
        /// ViewItemFilterFlags.
        /// </summary>
        private void SetFlag(bool setting, FilterOption option)
        {
            // Reads the current flags, changes the one bit and writes the whole value back through
            // the property.
            ViewItemFilterFlags = FlagUtility.SetFlag(ViewItemFilterFlags, option, setting);
        }

        private bool GetFlag(FilterOption option)
        {
            // Tests one bit of the current flags through the same property the setter writes.
            return FlagUtility.IsFlagSet(ViewItemFilterFlags, option); ;
        }
        #endregion
    }
}
