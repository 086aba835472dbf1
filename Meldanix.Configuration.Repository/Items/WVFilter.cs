/*
 * Represents one WorkView filter as a repository item: a single rmfilter row plus child rows for
 * display columns, fixed constraints, user-prompt constraints, sort columns and document-type
 * associations. Scalar properties read and write columns or bit flags of the rmfilter row and
 * raise the matching BindingEventArgs entry. Child rows are wrapped into lazily built, cached
 * lists. The Set*Async methods rebuild those lists and record which lists changed in a bit set
 * that is later written into the serialized command. Static methods find, create, duplicate and
 * delete filters, linking each one to its class and to any WSDL or LOB info.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView;
using AttributeType = Meldanix.WorkView.AttributeType;
using ObjectType = Meldanix.WorkView.ObjectType;
using DocTypeAssociationType = Meldanix.WorkView.AssociationType;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;

namespace Meldanix.Configuration.Repository.Items
{
    using static Meldanix.Workflow.Shared.FlagUtility;
    /// <summary>
    /// Workview filters.
    /// </summary>
    [RepositoryItem(RepositoryItemType.WorkViewFilter)]
    [RepositoryItemScopedTo(RepositoryItemType.EpmApplication)]
    public class WVFilter : RepositoryItem<rmfilter>
        , ISupportWorkViewEvents, IWVApplicationScope, IWVFilter
    {
        #region Binding Events

        /// <summary>
        /// Holds one PropertyChangedEventArgs per bindable property. Each is built from a lambda
        /// that selects the WVFilter property it reports, so the setters and Set*Async methods
        /// raise notifications whose PropertyName matches that property.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            #region Properties
            public static readonly PropertyChangedEventArgs Description = PropertyHelper.CreateEventArg<WVFilter, string>(o => o.Description);
            public static readonly PropertyChangedEventArgs ReturnDistinctRows = PropertyHelper.CreateEventArg<WVFilter, bool>(o => o.ReturnDistinctRows);
            public static readonly PropertyChangedEventArgs GroupLikeConstraints = PropertyHelper.CreateEventArg<WVFilter, bool>(o => o.GroupLikeConstraints);
            public static readonly PropertyChangedEventArgs AbilityToSelectMultipleRows = PropertyHelper.CreateEventArg<WVFilter, bool>(o => o.AbilityToSelectMultipleRows);
            public static readonly PropertyChangedEventArgs ShowEntireTextValues = PropertyHelper.CreateEventArg<WVFilter, bool>(o => o.ShowEntireTextValues);
            public static readonly PropertyChangedEventArgs ShowDeletedValues = PropertyHelper.CreateEventArg<WVFilter, bool>(o => o.ShowDeletedValues);
            public static readonly PropertyChangedEventArgs DisplayAsDashboard = PropertyHelper.CreateEventArg<WVFilter, bool>(o => o.DisplayAsDashboard);
            public static readonly PropertyChangedEventArgs EnableTextSearch = PropertyHelper.CreateEventArg<WVFilter, bool>(o => o.EnableTextSearch);
            public static readonly PropertyChangedEventArgs ExposeToWFInbox = PropertyHelper.CreateEventArg<WVFilter, bool>(o => o.ExposeToWFInbox);

            /// <summary>
            /// Typed as ItemID because the property exposes a class reference. The row itself
            /// stores a bare long in openasclass.
            /// </summary>
            public static readonly PropertyChangedEventArgs DisplayAsClassID = PropertyHelper.CreateEventArg<WVFilter, ItemID>(o => o.DisplayAsClassID);

            /// <summary>
            /// These five entries cover the child collections. They are raised by the Set*Async
            /// methods rather than by property setters.
            /// </summary>
            public static readonly PropertyChangedEventArgs DisplayColumns = PropertyHelper.CreateEventArg<WVFilter, IEnumerable<WVFilterDisplayColumn>>(o => o.DisplayColumns);
            public static readonly PropertyChangedEventArgs FixedConstraints = PropertyHelper.CreateEventArg<WVFilter, IEnumerable<WVFilterFixedConstraint>>(o => o.FixedConstraints);
            public static readonly PropertyChangedEventArgs UserPromptConstraints = PropertyHelper.CreateEventArg<WVFilter, IEnumerable<WVFilterUserPromptConstraint>>(o => o.UserPromptConstraints);
            public static readonly PropertyChangedEventArgs SortColumns = PropertyHelper.CreateEventArg<WVFilter, IEnumerable<WVFilterSortColumn>>(o => o.SortColumns);
            public static readonly PropertyChangedEventArgs DocumentTypeConstraints = PropertyHelper.CreateEventArg<WVFilter, IEnumerable<WVFilterDocTypeAssociation>>(o => o.DocumentTypeConstraints);
            public static readonly PropertyChangedEventArgs FilterUserFriendlyName = PropertyHelper.CreateEventArg<WVFilter, string>(o => o.FilterUserFriendlyName);
            public static readonly PropertyChangedEventArgs CatalogNum = PropertyHelper.CreateEventArg<WVFilter, ItemID>(o => o.CatalogNum);
            public static readonly PropertyChangedEventArgs EnableMaximumResults = PropertyHelper.CreateEventArg<WVFilter, bool>(o => o.EnableMaximumResults);
            public static readonly PropertyChangedEventArgs MaximumResults = PropertyHelper.CreateEventArg<WVFilter, long>(o => o.MaximumResults);
            #endregion

        }
        #endregion

        /// <summary>
        /// Caches of wrapped child rows, each built on first read under a lock on dgx. A null value
        /// means "rebuild on next read". They are cleared by the Set*Async methods, by
        /// RefreshDataObjectImpl and by OnRepositorySavedOverrideAsync.
        /// </summary>
        private List<WVFilterDisplayColumn> _displayColumnList;
        private List<WVFilterFixedConstraint> _fixedConstraintList;
        private List<WVFilterUserPromptConstraint> _userPromptConstraintList;
        private List<WVFilterSortColumn> _sortColumnList;
        private List<WVFilterDocTypeAssociation> _documentTypeConstraintList;
        /// <summary>
        /// Records which child collections have been replaced since the last refresh or save.
        /// CommandSerializeOverrideAsync turns each bit into a "*_Changed" command property.
        /// </summary>
        private FilterChangeType _changedItems = FilterChangeType.None;

        /// <summary>
        /// Has one distinct bit per child collection, so any combination can be held at once. For
        /// example, changing display columns and sort columns gives 0x01 | 0x10 = 0x11.
        /// </summary>
        [Flags]
        private enum FilterChangeType
        {
            None = 0,
            DisplayColumns = 0x01,
            FixedConstraints = 0x02,
            DocumentTypeConstaints = 0x04,
            UserPromptContraints = 0x08,
            SortColumns = 0x10,
        }

        #region constructor/deconstructor
        /// <summary>
        /// Marked obsolete with error set to true, so direct calls fail to compile. The base class
        /// receives the rmfilter ID and name columns plus the static ID/name accessor delegates
        /// defined at the end of the class.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVFilter(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, rmfilter.Columns.FILTERID, rmfilter.Columns.RMFILTERNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }
        #endregion

        #region Properites
        /// <summary>
        /// Unlike the other boolean flags, this one lives in rmusageflags rather than flags.
        /// GetFiltersForInBox selects filters by this value.
        /// </summary>
        public bool ExposeToWFInbox
        {
            get { return FlagUtility.IsFlagSet(dataObject.rmusageflags, FilterUsageFlags.ShowInQueueConfiguration); }
            set
            {
                SetDataObjectFlagsProperty(dataObject.rmusageflags, FilterUsageFlags.ShowInQueueConfiguration,
                    value, v => { dataObject.rmusageflags = v; }, BindingEventArgs.ExposeToWFInbox);
            }
        }

        /// <summary>
        /// Reads hscatalognum as a reference to a DisplayList item.
        /// </summary>
        public ItemID CatalogNum
        {
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.DisplayList, dataObject.hscatalognum); }
            set { SetDataObjectProperty(dataObject.hscatalognum, value, v => { dataObject.hscatalognum = v; }, BindingEventArgs.CatalogNum); }
        }

        /// <summary>
        /// Changes are compared with StringComparison.CurrentCulture, so the property is only
        /// updated when the new string differs under that comparison.
        /// </summary>
        public string FilterUserFriendlyName
        {
            get { return dataObject.friendlyname; }
            set
            {
                SetDataObjectProperty(dataObject.friendlyname, value, StringComparison.CurrentCulture, v => { dataObject.friendlyname = v; }, BindingEventArgs.FilterUserFriendlyName);
            }
        }

        public long MaximumResults
        {
            get { return dataObject.maxresults; }
            set
            {
                SetDataObjectProperty(dataObject.maxresults, value, v => { dataObject.maxresults = v; }, BindingEventArgs.MaximumResults);
            }
        }

        /// <summary>
        /// Uses 0 in openasclass to mean "no class". Reading 0 gives ItemID.None. Writing
        /// ItemID.None stores 0, and any other value stores its DatabaseID.
        /// </summary>
        public ItemID DisplayAsClassID
        {
            get
            {
                if (dataObject.openasclass == 0L)
                {
                    return ItemID.None;
                }
                return new ItemID(RepositoryItemType.WorkViewClass, dataObject.openasclass);
            }
            set
            {
                SetDataObjectProperty(dataObject.openasclass,
                    value == ItemID.None ? 0 : value.DatabaseID, v => { dataObject.openasclass = v; }, BindingEventArgs.DisplayAsClassID);
            }
        }

        /// <summary>
        /// Reading this forces the sort-column list to load if it is not already cached.
        /// </summary>
        public bool HasSortAttributes
        {
            get { return SortColumns.Count() > 0; }
        }

        /// <summary>
        /// Returns the first child linked under the filter's WsdlInfo relationship key, or null if
        /// there is none. CreateAsync and DuplicateAsync add that link.
        /// </summary>
        public WVWSDLInfo WSDLInfo
        {
            get { return Repository.RelationshipManager.GetChildren<WVWSDLInfo>(this, RelationshipKeys.WorkView.Filter.WsdlInfo).FirstOrDefault(); }
        }

        /// <summary>
        /// Returns the first child linked under the LobInfo key, or null. It is read by
        /// DuplicateAsync and DeleteAsync.
        /// </summary>
        public WVLOBInfo LOBInfo
        {
            get { return Repository.RelationshipManager.GetChildren<WVLOBInfo>(this, RelationshipKeys.WorkView.Filter.LobInfo).FirstOrDefault(); }
        }

        /// <summary>
        /// Uses double-checked locking. The unlocked null test skips the lock once the list is
        /// cached. The second test inside the lock stops two threads that both saw null from
        /// building the list twice. Rows are ordered by sequenceid, so the order matches what
        /// SetDisplayColumnsAsync wrote.
        /// </summary>
        public IEnumerable<WVFilterDisplayColumn> DisplayColumns
        {
            get
            {
                if (_displayColumnList == null)
                {
                    lock (dgx)
                    {
                        if (_displayColumnList == null)
                        {
                            var displayColumns = new List<WVFilterDisplayColumn>();

                            foreach (var obj in GetDataObjects<rmfilterviewattribute>().OrderBy(o => o.sequenceid))
                            {
                                displayColumns.Add(new WVFilterDisplayColumn(Repository, obj));
                            }
                            // The field is assigned only after the list is complete, so a reader
                            // that skips the lock never sees a half-filled list.
                            _displayColumnList = displayColumns;
                        }
                    }
                }
                return _displayColumnList;
            }
        }

        public IEnumerable<WVFilterFixedConstraint> FixedConstraints
        {
            get
            {
                if (_fixedConstraintList == null)
                {
                    lock (dgx)
                    {
                        if (_fixedConstraintList == null)
                        {
                            var fixedConstraints = new List<WVFilterFixedConstraint>();
                            // Enumerable.OrderBy is stable, so the second OrderBy makes sequenceid
                            // the primary key and filterconstraintid the tie-breaker. For example,
                            // rows (seq 2, id 7), (seq 1, id 9), (seq 2, id 3) come out as ids 9,
                            // 3, 7.
                            foreach (var obj in GetDataObjects<rmfilterconstraint>().OrderBy(o => o.filterconstraintid).OrderBy(o => o.sequenceid))
                            {
                                fixedConstraints.Add(new WVFilterFixedConstraint(Repository, obj));
                            }
                            _fixedConstraintList = fixedConstraints;
                        }
                    }
                }
                return _fixedConstraintList;
            }
        }

        /// <summary>
        /// Builds the prompt-constraint list from rmfilterentryattribute rows in sequenceid order,
        /// using the same locking pattern as DisplayColumns.
        /// </summary>
        public IEnumerable<WVFilterUserPromptConstraint> UserPromptConstraints
        {
            get
            {
                if (_userPromptConstraintList == null)
                {
                    lock (dgx)
                    {
                        if (_userPromptConstraintList == null)
                        {
                            var userPromptConstraints = new List<WVFilterUserPromptConstraint>();
                            foreach (var obj in GetDataObjects<rmfilterentryattribute>().OrderBy(o => o.sequenceid))
                            {
                                userPromptConstraints.Add(new WVFilterUserPromptConstraint(Repository, obj));
                            }
                            _userPromptConstraintList = userPromptConstraints;
                        }
                    }
                }
                return _userPromptConstraintList;
            }
        }

        /// <summary>
        /// Builds the sort list from rmfiltersort rows in sequenceid order. HasSortAttributes and
        /// GetDependenciesOverrideAsync both read it.
        /// </summary>
        public IEnumerable<WVFilterSortColumn> SortColumns
        {
            get
            {
                if (_sortColumnList == null)
                {
                    lock (dgx)
                    {
                        if (_sortColumnList == null)
                        {
                            var sortColumns = new List<WVFilterSortColumn>();
                            foreach (var obj in GetDataObjects<rmfiltersort>().OrderBy(o => o.sequenceid))
                            {
                                sortColumns.Add(new WVFilterSortColumn(Repository, obj));
                            }
                            _sortColumnList = sortColumns;
                        }
                    }
                }
                return _sortColumnList;
            }
        }

        /// <summary>
        /// Wraps rmdoctypeassociation rows. These rows are tied to the filter through rmobjectkey
        /// rather than a filterid column.
        /// </summary>
        public IEnumerable<WVFilterDocTypeAssociation> DocumentTypeConstraints
        {
            get
            {
                if (_documentTypeConstraintList == null)
                {
                    lock (dgx)
                    {
                        if (_documentTypeConstraintList == null)
                        {
                            var associations = new List<WVFilterDocTypeAssociation>();
                            foreach (var obj in GetDataObjects<rmdoctypeassociation>().OrderBy(o => o.sequenceid))
                            {
                                associations.Add(new WVFilterDocTypeAssociation(Repository, obj));
                            }
                            _documentTypeConstraintList = associations;
                        }
                    }
                }

                return _documentTypeConstraintList;
            }
        }

        /// <summary>
        /// Reads the owning class from the classid column. OnRepositorySavedOverrideAsync rewrites
        /// that column after a save.
        /// </summary>
        public ItemID ClassID
        {
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.WorkViewClass, dataObject.classid); }
        }

        /// <summary>
        /// Blocks the caller until GetClassAsync completes. Every read performs its own lookup.
        /// </summary>
        public WVClass Class
        {
            get { return AsyncUtils.RunSynchronously(() => GetClassAsync(CancellationToken.None)); }
        }

        public Task<WVClass> GetClassAsync(CancellationToken cancellation)
        {
            return WVClass.FromIDAsync(Repository, ClassID, cancellation);
        }

        /// <summary>
        /// Returns true only when all of these hold: the class is found, the class is not external,
        /// the filter has at least one display column, and the data type reached at the end of the
        /// first column's data address is Date or DateTime. Any other case returns false.
        /// </summary>
        public async Task<bool> GetCanBeUsedAsCalendarFilterAsync(CancellationToken cancellation)
        {
            WVClass cls = await GetClassAsync(cancellation);
            if (cls == null)
            {
                return false;
            }

            if (cls.IsExternalClass)
            {
                return false;
            }

            // Takes the first column in sequenceid order, which is the column listed first in the
            // filter's display.
            WVFilterDisplayColumn col = DisplayColumns.FirstOrDefault();
            if (col == null)
            {
                return false;
            }

            AttributeType attribType = await cls.GetLastAttributeDataTypeAsync(col.DataAddress, cancellation);
            return attribType == AttributeType.Date || attribType == AttributeType.DateTime;
        }

        /// <summary>
        /// Set by CreateAsync when the class is WCF external. There is no setter.
        /// </summary>
        public bool IsWCFExternal
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.flags, FilterFlags.WebserviceExternalFilter);
            }
        }

        /// <summary>
        /// Set by CreateAsync when the class is LOB broker external. DuplicateAsync reads it to
        /// decide whether to clone LOB info.
        /// </summary>
        public bool IsLOBExternal
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.flags, FilterFlags.HSLOBExternalFilter);
            }
        }

        public string Description
        {
            get { return dataObject.rmdescription; }
            set
            {
                SetDataObjectProperty(dataObject.rmdescription, value, StringComparison.CurrentCulture, v => { dataObject.rmdescription = v; }, BindingEventArgs.Description);
            }
        }

        /// <summary>
        /// Boolean flag properties like this one share the flags column. SetDataObjectFlagsProperty
        /// is given the current value, the bit and the new state, and the lambda writes the
        /// combined value back.
        /// </summary>
        public bool AbilityToSelectMultipleRows
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, FilterFlags.AllowMultiSelect); }
            set
            {
                SetDataObjectFlagsProperty(dataObject.flags, FilterFlags.AllowMultiSelect, value, v => { dataObject.flags = v; }, BindingEventArgs.AbilityToSelectMultipleRows);
            }
        }

        /// <summary>
        /// Stored as an integer in which only exactly 1 reads as true. The setter writes 1 or 0.
        /// </summary>
        public bool ReturnDistinctRows
        {
            get { return dataObject.forcedistinct == 1; }
            set
            { SetDataObjectProperty(dataObject.forcedistinct, value ? 1 : 0, v => { dataObject.forcedistinct = v; }, BindingEventArgs.ReturnDistinctRows); }
        }

        public bool ShowEntireTextValues
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, FilterFlags.WrapTextValue); }
            set
            {
                SetDataObjectFlagsProperty(dataObject.flags, FilterFlags.WrapTextValue,
                    value, v => { dataObject.flags = v; }, BindingEventArgs.ShowEntireTextValues);
            }
        }

        /// <summary>
        /// CreateAsync initialises bgrouplikeconstraints to 1, so new filters start with this set
        /// to true.
        /// </summary>
        public bool GroupLikeConstraints
        {
            get { return dataObject.bgrouplikeconstraints == 1; }
            set
            { SetDataObjectProperty(dataObject.bgrouplikeconstraints, value ? 1 : 0, v => { dataObject.bgrouplikeconstraints = v; }, BindingEventArgs.GroupLikeConstraints); }
        }

        public bool ShowDeletedValues
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, FilterFlags.ShowDeletedAttributeValues); }
            set
            {
                SetDataObjectFlagsProperty(dataObject.flags, FilterFlags.ShowDeletedAttributeValues,
                    value, v => { dataObject.flags = v; }, BindingEventArgs.ShowDeletedValues);
            }
        }

        public bool EnableMaximumResults
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, FilterFlags.EnableMaxResults); }
            set
            {
                SetDataObjectFlagsProperty(dataObject.flags, FilterFlags.EnableMaxResults,
                    value, v => { dataObject.flags = v; }, BindingEventArgs.EnableMaximumResults);
            }
        }

        public bool DisplayAsDashboard
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, FilterFlags.UseWidgetDisplay); }
            set
            {
                SetDataObjectFlagsProperty(dataObject.flags, FilterFlags.UseWidgetDisplay,
                    value, v => { dataObject.flags = v; }, BindingEventArgs.DisplayAsDashboard);
            }
        }

        public bool EnableTextSearch
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, FilterFlags.AutoTextSearch); }
            set
            {
                SetDataObjectFlagsProperty(dataObject.flags, FilterFlags.AutoTextSearch,
                    value, v => { dataObject.flags = v; }, BindingEventArgs.EnableTextSearch);
            }
        }

        /// <summary>
        /// Queries all sub-filter items whose FilterID equals this filter's ID. DeleteAsync removes
        /// each of them.
        /// </summary>
        public Task<RepositoryItemList<WVFilterBarSubFilter>> GetFilterBarSubFiltersAsync()
        {
            return Repository.GetAllItemsAsync<WVFilterBarSubFilter>(
                RepositoryItemType.WorkViewFilterBarSubFilter, x => x.FilterID == ID);
        }

        /// <summary>
        /// Returns filter-bar items owned by this filter in the same way. DeleteAsync also removes
        /// these.
        /// </summary>
        public Task<RepositoryItemList<WVFilterBarItem>> GetFilterBarItemsAsync()
        {
            return Repository.GetAllItemsAsync<WVFilterBarItem>(
                RepositoryItemType.WorkViewFilterBarItem, x => x.FilterID == ID);
        }

        #region ISupportWorkViewEvents
        public IEnumerable<WorkViewSupportedEventType> SupportedEventTypes
        {
            get { return _supportedEvents; }
        }

        /// <summary>
        /// Shared by all instances. It declares the two inbox events, opening and closing, both
        /// sourced from WorkView and differing only in their last flag.
        /// </summary>
        private static readonly WorkViewSupportedEventType[] _supportedEvents = new[]
        {
            new WorkViewSupportedEventType(EventType.InboxOpening, WorkflowEventSource.WorkView, true, true),
            new WorkViewSupportedEventType(EventType.InboxClosing, WorkflowEventSource.WorkView, true, false)
        };

        /// <summary>
        /// Returns the workflow events that are linked as parents of this filter.
        /// </summary>
        public Task<IEnumerable<WFEvent>> GetWorkflowEventsAsync(CancellationToken cancellation)
        {
            return GetParentsAsync<WFEvent>(cancellation, RepositoryItemType.WFEvent);
        }

        /// <summary>
        /// Lazily yields one hook per rmunityscript row. It resolves the project from the row's
        /// projectid and silently skips rows whose project is not found. A status of 1 means
        /// active, and scripttype is cast straight to UnityScriptType.
        /// </summary>
        public IEnumerable<WVUnityScriptHookInfo> UnityScriptEvents {
            get {
                foreach (rmunityscript info in GetDataObjects<rmunityscript>()) {
                    UnityProject project = UnityProject.FromID( Repository, new ItemID( RepositoryItemType.UnityProject, info.projectid ) );

                    if (project != null) {
                        yield return new WVUnityScriptHookInfo( project, info.status == 1, (UnityScriptType)info.scripttype );
                    }
                }
            }
        }

        public WorkflowEventSource WorkflowEventSource
        {
            get { return WorkflowEventSource.WorkView; }
        }

        public Task SetUnityScriptEventActiveStatusAsync(UnityScriptType scriptType, bool setActive, CancellationToken cancellation) {
            return RepositoryUtils.SetWVEventSourceScriptHookActiveStatusAsync( this, scriptType, setActive, cancellation );
        }
        /// <summary>
        /// Selects the hook row by project ID only and removes it from the item data before the
        /// shared helper processes the script type.
        /// </summary>
        public Task DeleteUnityScriptEventAsync(UnityScriptType scriptType, long projectId, CancellationToken cancellation) {
            rmunityscript hook = GetDataObjects<rmunityscript>().Where( x => x.projectid == projectId ).FirstOrDefault();

            RepositoryItemData.RemoveDataObject( hook );

            return RepositoryUtils.DeleteUnityScriptEventHook( this, scriptType, cancellation );
        }

        #endregion

        /// <summary>
        /// A filter counts as orphaned when it has no EpmApplication parent at all.
        /// </summary>
        public bool IsOrphaned()
        {
            return !GetParents(RepositoryItemType.EpmApplication).Any();
        }
        #endregion

        /// <summary>
        /// Gets the IDs of the applications which this filter is scoped to.
        /// </summary>
        public IEnumerable<ItemID> ApplicationIDs
        {
            // Blocks on GetApplicationIDsAsync, which takes its application IDs from the filter's
            // class.
            get { return AsyncUtils.RunSynchronously(() => GetApplicationIDsAsync( CancellationToken.None )); }
        }

        /// <summary>
        /// Returns an empty sequence when the class cannot be found. Otherwise it copies the
        /// class's application IDs into a new list, so callers get a materialised result.
        /// </summary>
        public async Task<IEnumerable<ItemID>> GetApplicationIDsAsync( CancellationToken cancellation ) {
            WVClass filterClass = await GetClassAsync( cancellation );
            if (filterClass == null) {
                return Enumerable.Empty<ItemID>();
            }

            List<ItemID> ret = new List<ItemID>();

            foreach (ItemID id in await filterClass.GetApplicationIDsAsync(cancellation)) {
                ret.Add( id );
            }

            return ret;
        }

        /// <summary>
        /// Gets the applications which this filter is scoped to.
        /// </summary>
        public IEnumerable<WVApplication> Applications
        {
            // Yields nothing when the class is missing. Otherwise it passes through the class's
            // Applications in order.
            get
            {
                if (Class == null)
                {
                    yield break;
                }

                foreach (var app in Class.Applications)
                {
                    yield return app;
                }
            }
        }

        /// <summary>
        /// Return whether the filter is scoped to the given application.
        /// </summary>
        public bool IsScopedTo(ItemID applicationId)
        {
            // Returns false when the class is missing. Otherwise it checks the class's application
            // IDs.
            return Class != null && Class.ApplicationIDs.Contains(applicationId);
        }

        /// <summary>
        /// Returns an object that helps to identify what applications the item is scoped to.
        /// </summary>
        public async Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            // Wraps the same IDs that GetApplicationIDsAsync returns.
            return new ScopedToIdList(
                await GetApplicationIDsAsync(cancellation));
        }

        #region Static methods
        public static Task<WVFilter> TryFindByIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            return repository.TryGetRepositoryItemAsync<WVFilter>(id, cancellation);
        }

        public static bool TryFindByName(Repository repository, string name, out WVFilter filter)
        {
            // Returns the first WorkViewFilter with this name. The out value is whatever
            // TryGetFirstItem supplies when it returns false.
            return repository.TryGetFirstItem(name, RepositoryItemType.WorkViewFilter, out filter);
        }

        public static Task<WVFilter> TryFindByNameAsync(Repository repository, string name, CancellationToken cancellation)
        {
            return repository.TryGetFirstItemAsync<WVFilter>(name, RepositoryItemType.WorkViewFilter, cancellation);
        }

        /// <summary>
        /// Get all workview filters.
        /// </summary>
        public static Task<RepositoryItemList<WVFilter>> GetFiltersAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WVFilter>(RepositoryItemType.WorkViewFilter);
        }

        /// <summary>
        /// Get all workview filters to be used in the Workflow Administrator.
        /// </summary>
        public static Task<RepositoryItemList<WVFilter>> GetWorkflowFiltersAsync(Repository repository)
        {
            // Runs the same query as GetFiltersAsync, so every filter is returned.
            return repository.GetAllItemsAsync<WVFilter>(RepositoryItemType.WorkViewFilter);
        }

        /// <summary>
        /// Loads all filters, then keeps only those with ExposeToWFInbox set, preserving their
        /// order. It returns an empty list if none qualify.
        /// </summary>
        public static async Task<RepositoryItemList<WVFilter>> GetFiltersForInBox(Repository repository)
        {
            RepositoryItemList<WVFilter> allFilters = await GetWorkflowFiltersAsync(repository);
            RepositoryItemList<WVFilter> filtersForInBox = new RepositoryItemList<WVFilter>();
            foreach (WVFilter allFilter in allFilters)
            {
                if (allFilter.ExposeToWFInbox)
                {
                    filtersForInBox.Add(allFilter);
                }
            }
            return filtersForInBox;
        }

        public static WVFilter FromID(Repository repository, ItemID id)
        {
            // Blocks on FromIDAsync with no cancellation.
            return AsyncUtils.RunSynchronously(() => FromIDAsync(repository, id, CancellationToken.None));
        }
        public static Task<WVFilter> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            return repository.TryGetRepositoryItemAsync<WVFilter>(id, cancellation);
        }

        /// <summary>
        /// Returns null instead of throwing when no filter has the given name.
        /// </summary>
        public static WVFilter FromName(Repository repository, string name)
        {
            WVFilter filter;
            if (repository.TryGetFirstItem(name, RepositoryItemType.WorkViewFilter, out filter))
            {
                return filter;
            }
            return null;
        }

        /// <summary>
        /// Builds the rmfilter row first: a newly allocated ID, the name, the class's DatabaseID,
        /// and like-constraint grouping on. The factory then turns the row into an item. External
        /// flags and info children are attached next. Only after that is the filter added to the
        /// repository, linked under the class, recorded as a create command and announced to the
        /// class.
        /// </summary>
        public static async Task<WVFilter> CreateAsync(WVClass cls, string name, CancellationToken cancellation)
        {
            var repository = cls.Repository;
            var dataObject = new rmfilter
            {
                filterid = repository.AllocateNewID(RepositoryItemType.WorkViewFilter),
                rmfiltername = name,
                classid = cls.DatabaseID,
                bgrouplikeconstraints = 1,
            };

            var itemData = new RepositoryItemData();
            itemData.AddDataObject(dataObject);

            var filter = await RepositoryItemFactory.CreateAsync<WVFilter>(repository, RepositoryItemType.WorkViewFilter, itemData, cancellation);
            filter.OnCreated();

            if (cls.IsWCFExternal)
            {
                // Writes the flag directly on the data object, bypassing the ExposeToWFInbox-style
                // setters, so no binding event is raised for it.
                filter.dataObject.flags = FlagUtility.SetFlag(filter.dataObject.flags, FilterFlags.WebserviceExternalFilter, true);
                // Reads the class through the new filter, which works because classid was set on
                // the row above. The new WSDL info is built from the class's info.
                WVWSDLInfo classWSDLInfo = filter.Class.WSDLInfo;
                WVWSDLInfo wsdlInfo = await WVWSDLInfo.CreateAsync(
                    filter.Repository,
                    classWSDLInfo,
                    ObjectType.Filter,
                    filter.ID.DatabaseID,
                    cancellation );
                // Copies the service location from the class's WSDL info onto the new info before
                // linking it as the filter's WsdlInfo child.
                wsdlInfo.ServiceLocation = classWSDLInfo.ServiceLocation;
                wsdlInfo.ServiceLocationID = classWSDLInfo.ServiceLocationID;
                await filter.Repository.RelationshipManager.AddChildAsync(filter, wsdlInfo, RelationshipKeys.WorkView.Filter.WsdlInfo, cancellation);
            }
            if (cls.IsLOBBrokerExternal)
            {
                // For LOB broker classes, the filter gets its own newly created LOB info, keyed to
                // the filter's database ID and linked under LobInfo.
                filter.dataObject.flags = FlagUtility.SetFlag(filter.dataObject.flags, FilterFlags.HSLOBExternalFilter, true);
                WVLOBInfo oldlobinfo = filter.Class.LOBInfo;
                WVLOBInfo lobInfo = await WVLOBInfo.CreateAsync(
                    filter.Repository,
                    ObjectType.Filter,
                    filter.ID.DatabaseID,
                    cancellation );
                await filter.Repository.RelationshipManager.AddChildAsync(filter, lobInfo, RelationshipKeys.WorkView.Filter.LobInfo, cancellation);
            }
            // Adds the filter to the repository before linking it under the class's Filter key and
            // queueing the create command.
            await repository.AddRepositoryItemAsync(filter);
            await repository.RelationshipManager.AddChildAsync(cls, filter, RelationshipKeys.WorkView.Class.Filter, CancellationToken.None);

            await filter.AddCreateItemRepositoryCommandAsync(null);

            // Tells the class its filter set has changed, after the filter is fully linked.
            cls.OnFiltersChanged();

            return filter;
        }

        /// <summary>
        /// Defaults the target to the filter's own class. Any other target must appear among this
        /// class's extended classes, otherwise the method throws. The copy gets a name unique
        /// within the target's filters, a new ID, and cloned child rows.
        /// </summary>
        public async Task<WVFilter> DuplicateAsync( CancellationToken cancellation, WVClass duplicateToClass = null )
        {
            if (duplicateToClass == null)
            {
                duplicateToClass = Class;
            }
            else if (!ReferenceEquals(duplicateToClass, Class))
            {
                // A target that is the same object as Class skips this check. A different object
                // with the same ID is still checked against the extended-class list.
                var extendedClasses = await Class.GetExtendedClassesAsync(false);
                if (!extendedClasses.Any(x => x.ID == duplicateToClass.ID))
                {
                    throw new Exception("The target class must be an extension of the filter's class.");
                }
            }
            var repository = Repository;
            var newName = CreateUniqueName(repository, duplicateToClass, Name);
            // Clones the whole item data, rmfilter row and child rows together, so the source
            // filter's rows are left untouched.
            var dataObject = RepositoryItemData.Clone();
            long newFilterID = repository.AllocateNewID(RepositoryItemType.WorkViewFilter);

            var rmFilter = dataObject.GetDataObject<rmfilter>();
            rmFilter.filterid = newFilterID;
            rmFilter.rmfiltername = newName;
            rmFilter.classid = duplicateToClass.DatabaseID;

            // Each child row's own ID is reset to 0 and its owner key is pointed at the new filter
            // ID, so no copied row keeps the source filter's row IDs.
            dataObject.GetDataObjects<rmfilterentryattribute>().Action(o =>
            {
                o.filterentryid = 0;
                o.filterid = newFilterID;
            });

            dataObject.GetDataObjects<rmfilterconstraint>().Action(o =>
            {
                o.filterconstraintid = 0;
                o.filterid = newFilterID;
            });

            dataObject.GetDataObjects<rmfiltersort>().Action(o =>
            {
                o.filtersortid = 0;
                o.filterid = newFilterID;
            });

            dataObject.GetDataObjects<rmfilterviewattribute>().Action(o =>
            {
                o.filterviewattributeid = 0;
                o.filterid = newFilterID;
            });

            // Document-type associations carry their owner in rmobjectkey, not filterid, so that
            // column is the one retargeted.
            dataObject.GetDataObjects<rmdoctypeassociation>().Action(o =>
            {
                o.doctypeassocid = 0;
                o.rmobjectkey = newFilterID;
            });

            var filter = await RepositoryItemFactory.CreateAsync<WVFilter>(repository, RepositoryItemType.WorkViewFilter, dataObject, cancellation);
            // Marks every non-empty child list as changed. CommandSerializeOverrideAsync then
            // reports the copied rows as changed. Empty lists leave their bits clear.
            if ((filter.FixedConstraints != null) && (filter.FixedConstraints.Count() > 0))
            {
                filter._changedItems = (FilterChangeType)FlagUtility.SetFlag(filter._changedItems, FilterChangeType.FixedConstraints, true);
            }
            if ((filter.DisplayColumns != null) && (filter.DisplayColumns.Count() > 0))
            {
                filter._changedItems = (FilterChangeType)FlagUtility.SetFlag(filter._changedItems, FilterChangeType.DisplayColumns, true);
            }
            if ((filter.DocumentTypeConstraints != null) && (filter.DocumentTypeConstraints.Count() > 0))
            {
                filter._changedItems = (FilterChangeType)FlagUtility.SetFlag(filter._changedItems, FilterChangeType.DocumentTypeConstaints, true);
            }
            if ((filter.SortColumns != null) && (filter.SortColumns.Count() > 0))
            {
                filter._changedItems = (FilterChangeType)FlagUtility.SetFlag(filter._changedItems, FilterChangeType.SortColumns, true);
            }
            if ((filter.UserPromptConstraints != null) && (filter.UserPromptConstraints.Count() > 0))
            {
                filter._changedItems = (FilterChangeType)FlagUtility.SetFlag(filter._changedItems, FilterChangeType.UserPromptContraints, true);
            }
            // Clones LOB info only when the source is LOB external and actually has LOB info. The
            // clone is keyed to newFilterID.
            if (IsLOBExternal && LOBInfo != null)
            {
                WVLOBInfo duplicatedLOBInfo = await WVLOBInfo.CloneExistingInfoAsync( LOBInfo, repository, newFilterID, cancellation );
                // The LOB and WSDL copies are linked under the Filter relationship keys, as in
                // CreateAsync, which the WSDLInfo and LOBInfo properties read.
                await filter.Repository.RelationshipManager.AddChildAsync( filter, duplicatedLOBInfo, RelationshipKeys.WorkView.Filter.LobInfo, cancellation );
            }
            if(IsWCFExternal && WSDLInfo != null)
            {
                WVWSDLInfo duplicatedWsdlInfo = await WVWSDLInfo.CloneExistingInfoAsync(WSDLInfo, repository, newFilterID, cancellation);
                await filter.Repository.RelationshipManager.AddChildAsync(filter, duplicatedWsdlInfo, RelationshipKeys.WorkView.Filter.WsdlInfo, cancellation);
            }
            // The remaining steps follow CreateAsync's order, but the class that is linked and
            // notified is duplicateToClass.
            filter.OnCreated();

            await repository.AddRepositoryItemAsync(filter);
            await repository.RelationshipManager.AddChildAsync(duplicateToClass, filter, RelationshipKeys.WorkView.Class.Filter, cancellation);

            await filter.AddCreateItemRepositoryCommandAsync(null);
            duplicateToClass.OnFiltersChanged();

            return filter;
        }

        /// <summary>
        /// Tries the starting name first, then the name with numbers 1 through 10000 appended,
        /// giving at most 10001 attempts. Names are compared with the HashSet's default ordinal,
        /// case-sensitive comparer. For example, if "Open" is taken, the next attempt is "Open"
        /// with 1 appended.
        /// </summary>
        private static string CreateUniqueName(Repository repository, WVClass cls, string startingName)
        {
            var filterNames = new HashSet<string>(cls.Filters.Select(o => o.Name));
            for (int i = 0; i <= 10000; i++)
            {
                string attemptedName;
                if (i == 0)
                {
                    attemptedName = startingName;
                }
                else
                {
                    attemptedName = RepositoryUtils.AppendNumberInBracketsToString(startingName, 255, i);
                }
                if (!filterNames.Contains(attemptedName))
                {
                    return attemptedName;
                }
            }
            // Reached only when all 10001 candidates are already in use.
            throw new Exception("Failed to generate a unique name");
        }

        /// <summary>
        /// Clears references before removing the filter. It detaches the filter from every calendar
        /// view, resets any application default that points at it, removes filter-bar sub-filters
        /// and items, and deletes WSDL and LOB info through commands. Only then is the filter
        /// removed.
        /// </summary>
        public static async Task DeleteAsync(WVFilter filter, bool addDeleteItemRepositoryCommand = true)
        {
            var repository = filter.Repository;
            foreach (WVCalendarView cal in await WVCalendarView.GetCalendarsAsync(repository))
            {
                await cal.RemoveFilterAsync(filter);
            }

            foreach (WVApplication app in await WVApplication.GetApplicationsAsync(repository, CancellationToken.None))
            {
                // Applications whose default filter is this one are reset to ItemID.None, not
                // removed.
                if (app.DefaultFilterID == filter.ID)
                {
                    app.DefaultFilterID = ItemID.None;
                }
            }

            foreach (WVFilterBarSubFilter subFilter in await filter.GetFilterBarSubFiltersAsync())
            {
                await repository.RemoveRepositoryItemAsync(subFilter);
            }

            foreach (WVFilterBarItem subFilter in await filter.GetFilterBarItemsAsync())
            {
                await repository.RemoveRepositoryItemAsync(subFilter);
            }
            if (filter.WSDLInfo != null)
            {
                DeleteWSDLInfoCommand deleteWsdlCommand = new DeleteWSDLInfoCommand(filter.WSDLInfo);
                await filter.Repository.ExecuteCommandAsync(deleteWsdlCommand, CancellationToken.None);
            }
            if (filter.LOBInfo != null)
            {
                DeleteLOBInfoCommand deleteLobCommand = new DeleteLOBInfoCommand(filter.LOBInfo);
                await filter.Repository.ExecuteCommandAsync(deleteLobCommand, CancellationToken.None);
            }
            await repository.RemoveRepositoryItemAsync(filter);

            // When false, the filter is removed without notifying its class or queueing a delete
            // command.
            if (addDeleteItemRepositoryCommand)
            {
                // Looks up the class after removal, using the classid still held on the filter's
                // row.
                WVClass cls = await filter.GetClassAsync(CancellationToken.None);
                if (cls != null)
                {
                    cls.OnFiltersChanged();
                }

                await filter.AddDeleteItemRepositoryCommandAsync(filter.Class);
            }
        }
        #endregion

        /// <summary>
        /// Drops every cached child list and all change bits after the base class refreshes the
        /// row, so the next read rebuilds the lists from the refreshed data.
        /// </summary>
        protected internal override void RefreshDataObjectImpl(RepositoryItemData itemData)
        {
            base.RefreshDataObjectImpl(itemData);

            _displayColumnList = null;
            _fixedConstraintList = null;
            _userPromptConstraintList = null;
            _sortColumnList = null;
            _documentTypeConstraintList = null;
            _changedItems = FilterChangeType.None;
        }

        /// <summary>
        /// After a save, clears caches and change bits. It then replaces each stored class or
        /// display-list reference with the ID returned by GetUpdatedDatabaseIDAsync for that item
        /// type, so classid, openasclass and hscatalognum track the referenced items' post-save
        /// IDs.
        /// </summary>
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            _displayColumnList = null;
            _fixedConstraintList = null;
            _userPromptConstraintList = null;
            _sortColumnList = null;
            _documentTypeConstraintList = null;
            _changedItems = FilterChangeType.None;

            dataObject.classid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WorkViewClass, dataObject.classid);
            dataObject.openasclass = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WorkViewClass, dataObject.openasclass);
            dataObject.hscatalognum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.DisplayList, dataObject.hscatalognum);
        }

        /// <summary>
        /// Any change to an existing filter queues an update command with no extra argument.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return AddUpdateItemRepositoryCommandAsync(null);
        }

        /// <summary>
        /// Adds the filter's data objects, then writes one boolean per child collection from
        /// _changedItems. The property names must stay as written, including
        /// "DocumentTypeConstaints_Changed", because they are string keys in the command.
        /// </summary>
        protected override async Task<bool> CommandSerializeOverrideAsync(ClientRepositoryCommandData command, CancellationToken cancellation)
        {
            await command.AddDataObjectsAsync(this);

            command.SetProperty( "DisplayColumns_Changed", FlagUtility.IsFlagSet( _changedItems, FilterChangeType.DisplayColumns ) );
            command.SetProperty( "FixedConstraints_Changed", FlagUtility.IsFlagSet( _changedItems, FilterChangeType.FixedConstraints ) );
            command.SetProperty( "DocumentTypeConstaints_Changed", FlagUtility.IsFlagSet( _changedItems, FilterChangeType.DocumentTypeConstaints ) );
            command.SetProperty( "UserPromptConstraints_Changed", FlagUtility.IsFlagSet( _changedItems, FilterChangeType.UserPromptContraints ) );
            command.SetProperty( "SortColumns_Changed", FlagUtility.IsFlagSet( _changedItems, FilterChangeType.SortColumns ) );

            return true;
        }

        /// <summary>
        /// Replaces every rmfilterviewattribute row with the given columns. Each column is stamped
        /// with this filter's DatabaseID and a sequenceid equal to its array index, so three
        /// columns get 0, 1 and 2. An empty array removes all columns and still marks the
        /// collection changed.
        /// </summary>
        public Task SetDisplayColumnsAsync(WVFilterDisplayColumn[] displayColumnList, CancellationToken cancellation)
        {
            RemoveDataObjectsOfType<rmfilterviewattribute>();

            for (int i = 0; i < displayColumnList.Length; i++)
            {
                var displayColumn = displayColumnList[i];
                displayColumn.dataObject.filterid = DatabaseID;
                displayColumn.dataObject.sequenceid = i;
            }

            AddDataObjects(displayColumnList.Select(o => o.dataObject));

            // Clearing the cache inside the lock keeps a concurrent getter from publishing a list
            // built from the old rows.
            lock (dgx)
            {
                _displayColumnList = null;
            }

            _changedItems = (FilterChangeType)FlagUtility.SetFlag(_changedItems, FilterChangeType.DisplayColumns, true);
            return OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.DisplayColumns.PropertyName, cancellation);
        }

        /// <summary>
        /// Unlike the other setters, sequence numbers here start at 1. Three constraints get 1, 2
        /// and 3, which FixedConstraints then sorts by.
        /// </summary>
        public Task SetFixedConstraintsAsync(WVFilterFixedConstraint[] fixedConstraintList, CancellationToken cancellation)
        {
            RemoveDataObjectsOfType<rmfilterconstraint>();
            EnumerableUtils.Action(fixedConstraintList, o => o.DataObject.filterid = DatabaseID);

            long sequenceID = 1;
            foreach (var fixedConstraint in fixedConstraintList)
            {
                fixedConstraint.DataObject.sequenceid = sequenceID;
                ++sequenceID;
            }

            AddDataObjects(fixedConstraintList.Select(o => o.DataObject));

            lock (dgx)
            {
                _fixedConstraintList = null;
            }

            _changedItems = (FilterChangeType)FlagUtility.SetFlag(_changedItems, FilterChangeType.FixedConstraints, true);
            return OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.FixedConstraints.PropertyName, cancellation);
        }

        /// <summary>
        /// Behaves like SetDisplayColumnsAsync, with 0-based sequence numbers, but for
        /// rmfilterentryattribute rows.
        /// </summary>
        public Task SetUserPromptConstraintsAsync(WVFilterUserPromptConstraint[] userPropertyConstrainList, CancellationToken cancellation)
        {
            RemoveDataObjectsOfType<rmfilterentryattribute>();

            for (int i = 0; i < userPropertyConstrainList.Length; i++)
            {
                var userPromptConstraint = userPropertyConstrainList[i];
                userPromptConstraint.dataObject.filterid = DatabaseID;
                userPromptConstraint.dataObject.sequenceid = i;
            }

            AddDataObjects(userPropertyConstrainList.Select(o => o.dataObject));

            lock (dgx)
            {
                _userPromptConstraintList = null;
            }

            _changedItems = (FilterChangeType)FlagUtility.SetFlag(_changedItems, FilterChangeType.UserPromptContraints, true);
            return OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.UserPromptConstraints.PropertyName, cancellation);
        }

        /// <summary>
        /// Replaces the rmfiltersort rows in the same way, with 0-based sequence numbers taken from
        /// array order.
        /// </summary>
        public Task SetSortColumnsAsync(WVFilterSortColumn[] sortColumnList, CancellationToken cancellation)
        {
            RemoveDataObjectsOfType<rmfiltersort>();

            for (int i = 0; i < sortColumnList.Length; i++)
            {
                var sortColumn = sortColumnList[i];
                sortColumn.dataObject.filterid = DatabaseID;
                sortColumn.dataObject.sequenceid = i;
            }

            AddDataObjects(sortColumnList.Select(o => o.dataObject));

            lock (dgx)
            {
                _sortColumnList = null;
            }

            _changedItems = (FilterChangeType)FlagUtility.SetFlag(_changedItems, FilterChangeType.SortColumns, true);
            return OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.SortColumns.PropertyName, cancellation);
        }

        /// <summary>
        /// Forces each association's type to WorkView and its rmobjectkey to this filter before
        /// adding the rows. Sequence numbers start at 0.
        /// </summary>
        public Task SetDocumentTypeConstraintsAsync(WVFilterDocTypeAssociation[] dtaList, CancellationToken cancellation)
        {
            RemoveDataObjectsOfType<rmdoctypeassociation>();

            for (int i = 0; i < dtaList.Length; ++i)
            {
                var docTypeAssociation = dtaList[i];
                docTypeAssociation.dataObject.associationtype = (int)DocTypeAssociationType.WorkView;
                docTypeAssociation.dataObject.rmobjectkey = DatabaseID;
                docTypeAssociation.dataObject.sequenceid = i;
            }

            AddDataObjects(dtaList.Select(o => o.dataObject));

            lock (dgx)
            {
                _documentTypeConstraintList = null;
            }

            _changedItems = (FilterChangeType)FlagUtility.SetFlag(_changedItems, FilterChangeType.DocumentTypeConstaints, true);
            return OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.DocumentTypeConstraints.PropertyName, cancellation);
        }

        /// <summary>
        /// Returns an empty list when the class is missing. Otherwise it lists the class and any
        /// DisplayAsClassID class, then one DocumentType and one KeywordTypeMap ID per association.
        /// Last comes every attribute reached by the data addresses of display, fixed, prompt and
        /// sort entries.
        /// </summary>
        protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            List<ItemID> dependencies = new List<ItemID>();

            if (Class != null)
            {
                dependencies.Add(Class.ID);

                if( DisplayAsClassID != ItemID.None)
                {
                    dependencies.Add( DisplayAsClassID );
                }

                // Attribute IDs are gathered in a HashSet, so an attribute used by both a column
                // and a sort adds once. Class and document-type entries go straight into the list
                // and can repeat.
                HashSet<ItemID> dependentAttributes = new HashSet<ItemID>();

                foreach (var column in DisplayColumns)
                {
                    WVClass.AttributeInfo[] columnInfo;
                    // Entries whose data address does not resolve are skipped, as are path steps
                    // that have no attribute.
                    if (column != null && Class.GetAttributesForDataAddress(column.DataAddress, out columnInfo))
                    {
                        dependentAttributes.AddRange(columnInfo.Where(o => o.Attribute != null).Select(o => o.Attribute.ID));
                    }
                }

                foreach (var constraint in FixedConstraints)
                {
                    WVClass.AttributeInfo[] constraintInfo;
                    if (constraint != null && Class.GetAttributesForDataAddress(constraint.DataAddress, out constraintInfo))
                    {
                        dependentAttributes.AddRange(constraintInfo.Where(o => o.Attribute != null).Select(o => o.Attribute.ID));
                    }
                }

                foreach (var dta in DocumentTypeConstraints)
                {
                    if (dta != null)
                    {
                        dependencies.Add(new ItemID(RepositoryItemType.DocumentType, dta.DocumentTypeID));
                        dependencies.Add(new ItemID(RepositoryItemType.KeywordTypeMap, dta.KeywordTypeMapID));
                    }
                }

                foreach (var constraint in UserPromptConstraints)
                {
                    WVClass.AttributeInfo[] constraintInfo;
                    if (constraint != null && Class.GetAttributesForDataAddress(constraint.DataAddress, out constraintInfo))
                    {
                        dependentAttributes.AddRange(constraintInfo.Where(o => o.Attribute != null).Select(o => o.Attribute.ID));
                    }
                }

                foreach (var sortColumn in SortColumns)
                {
                    WVClass.AttributeInfo[] sortColumnInfo;
                    if (sortColumn != null && Class.GetAttributesForDataAddress(sortColumn.DataAddress, out sortColumnInfo))
                    {
                        dependentAttributes.AddRange(sortColumnInfo.Where(o => o.Attribute != null).Select(o => o.Attribute.ID));
                    }
                }

                dependencies.AddRange(dependentAttributes);
            }
            return Task.FromResult<IEnumerable<ItemID>>(dependencies);
        }

        /// <summary>
        /// Returns false when the class is external or extends an external class, and true
        /// otherwise.
        /// </summary>
        public async Task<bool> GetAllowCreateAsync()
        {
            WVClass filterClass = await GetClassAsync(CancellationToken.None);
            if (filterClass.IsExternalClass || filterClass.GetExternalClassThisExtends() != null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only an external class blocks deletion. A class that merely extends an external one
        /// still allows it.
        /// </summary>
        public async Task<bool> GetAllowDeleteAsync()
        {
            WVClass filterClass = await GetClassAsync(CancellationToken.None);
            if (filterClass.IsExternalClass)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// These accessors are handed to the base constructor so it can read and write the ID and
        /// name columns of rmfilter.
        /// </summary>
        static readonly Func<rmfilter, long> fnGetID = o => o.filterid;
        static readonly Action<rmfilter, long> fnSetID = (o, v) => { o.filterid = v; };
        static readonly Func<rmfilter, string> fnGetName = o => o.rmfiltername;
        static readonly Action<rmfilter, string> fnSetName = (o, v) => { o.rmfiltername = v; };
    }
}
