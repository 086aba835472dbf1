using Schema = FenteLor;
using Meldanix.Common.Core;
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core
{
    internal class Filter : BasicDataObjectContainer<Schema.rmfilter>, IFilter
    {
        #region Private Member Variables & Properties
        private readonly IDataObjectHelper _dataObjectHelper;
        /// <summary>
        /// Each list is volatile and loaded under its own lock with a double check, so concurrent
        /// first reads query the provider only once.
        /// </summary>
        private volatile ICoreObjectList<IFilterViewAttribute> _viewAttributes;
        private volatile ICoreObjectList<IFilterConstraint> _fixedConstraints;
        private volatile ICoreObjectList<IFilterEntryAttribute> _filterEntryAttributes;
        private volatile ICoreObjectList<IFilterSort> _filterSorts;
        private object _viewAttributeLock = new object();
        private object _fixedConstraintsLock = new object();
        private object _filterEntryAttributesLock = new object();
        private object _filterSortsLock = new object();
        #endregion

        #region Constructors
        /// <summary>
        /// Base constructor for creation of Filter.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="dataObject"></param>
        /// <param name="dataObjectHelper"></param>
        /// <param name="pullCachedItems">If False, some extra filter properties will not be pulled
        /// from the database on instantiation</param>
        public Filter(string dataSourceName, Schema.rmfilter dataObject, IDataObjectHelper dataObjectHelper,
            bool pullCachedItems = true) : base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

            DataSourceName = dataSourceName;
            _dataObjectHelper = dataObjectHelper;

            // If we just want the base filter information, do not pull in item. These items will make it so that the
            // filter will pull from the database to get these items if they were not already specified
            if (!pullCachedItems)
            {
                _viewAttributes = new CoreObjectList<IFilterViewAttribute>();
                _fixedConstraints = new CoreObjectList<IFilterConstraint>();
                _filterEntryAttributes = new CoreObjectList<IFilterEntryAttribute>();
                _filterSorts = new CoreObjectList<IFilterSort>();
            }
        }

        public Filter(string dataSourceName, IDataObjectHelper dataObjectHelper) :
            this(dataSourceName, new Schema.rmfilter(), dataObjectHelper, true)
        {
        }
        #endregion

        #region Private Helper Methods

        private IProviderAccess ProviderAccess => _dataObjectHelper.ProviderAccess;

        private IClassProvider ClassProvider => ProviderAccess.ClassProvider;
        #endregion

        #region IFilter Implementation
        public string DataSourceName { get; private set; }

        /// <summary>
        /// The database ClassID of the filter.
        /// </summary>
        [DatabaseColumn("classid")]
        public long ClassID
        {
            get => DataObject.classid;
            set => DataObject.classid = value;
        }

        /// <summary>
        /// The database FilterDescription of the filter. 
        /// </summary>
        [DatabaseColumn("rmdescription")]
        public string Description
        {
            get => DataObject.rmdescription;
            set => DataObject.rmdescription = value;
        }

        /// <summary>
        /// The database UserNumber of the filter. 
        /// </summary>
        [DatabaseColumn("usernum")]
        public long UserNum
        {
            get => DataObject.usernum;
            set => DataObject.usernum = value;
        }

        /// <summary>
        /// The database FilterFlags of the filter.
        /// </summary>
        [DatabaseColumn("flags")]
        public FilterFlags Flags
        {
            get => (FilterFlags)(int)DataObject.flags;
            // Flags go through int, so only the low 32 bits survive a round trip.
            set => DataObject.flags = (long)(int)value;
        }

        /// <summary>
        /// The database FilterUsageFlags of the filter.
        /// </summary>
        [DatabaseColumn("rmusageflags")]
        public FilterUsageFlags UsageFlags
        {
            get => (FilterUsageFlags)(int)DataObject.rmusageflags;
            set => DataObject.rmusageflags = (long)(int)value;
        }

        /// <summary>
        /// The database HSCatalogNum of the filter.
        /// </summary>
        [DatabaseColumn("hscatalognum")]
        public long CatalogNum
        {
            get => DataObject.hscatalognum;
            set => DataObject.hscatalognum = value;
        }

        /// <summary>
        /// Whether like constraints are grouped for the filter.
        /// </summary>
        [DatabaseColumn("bgrouplikeconstraints", -1)]
        public bool GroupLikeConstraints
        {
            // Any nonzero stored value counts as true; writes store only 0 or 1.
            get => DataObject.bgrouplikeconstraints != 0;
            set => DataObject.bgrouplikeconstraints = Convert.ToInt64(value);
        }

        /// <summary>
        /// The database "OpenAsClass" value for the filter.
        /// </summary>
        [DatabaseColumn("openasclass")]
        public long OpenAsClass
        {
            get => DataObject.openasclass;
            set => DataObject.openasclass = value;
        }

        [DatabaseColumn("forcedistinct", -1)]
        public bool UseDistinct
        {
            get => Convert.ToBoolean(DataObject.forcedistinct);
            set => DataObject.forcedistinct = Convert.ToInt64(value);
        }

        /// <summary>
        /// Class that the filter is based on.
        /// </summary>
        public IClass Class
        {
            // Resolves the class through the provider on each read; each Is...Filter property
            // below does this again.
            get => ClassProvider.FromID(DataSourceName, ClassID);
            set
            {
                Guard.VerifyArgumentNotNull(value);
                ClassID = value.ID;
            }
        }

        /// <summary>
        /// Whether or not the filter's class is an association class.
        /// </summary>
        public bool IsAssociation => Class.IsAssociation;

        /// <summary>
        /// Whether or not the class being acted on is an ODBC external Object
        /// </summary>
        public bool IsOdbcExternalFilter
        {
            get
            {
                return Class.IsODBCExternal;
            }
        }

        /// <summary>
        /// Whether or not the class being acted on is an EIS sourced Object
        /// </summary>
        public bool IsEISSourcedFilter
        {
            get
            {
                return Class.Flags.IsFlagSet(ClassFlags.EISSourced);
            }
        }

        /// <summary>
        /// Whether or not the class being acted on is a 'Linked' external Class.
        /// </summary>
        public bool IsLinkedExternalFilter
        {
            get
            {
                return Class.IsLinkedExternal;
            }
        }

        /// <summary>
        /// Whether or not the class being acted on is a Unity Script sourced Object
        /// </summary>
        public bool IsUnityScriptSourcedFilter
        {
            get
            {
                return Class.Flags.IsFlagSet(ClassFlags.UnityScriptSourced);
            }
        }

        /// <summary>
        /// Whether or not the class being acted on is a WCF sourced Object
        /// </summary>
        public bool IsWCFSourcedFilter
        {
            get
            {
                return Class.IsWCFExternal;
            }
        }

        /// <summary>
        /// Whether or not the class being acted on is a LOB sourced Object
        /// </summary>
        public bool IsLOBSourcedFilter
        {
            get
            {
                return Class.IsLOBExternal;
            }
        }

        public bool IsUserDefined
        {
            // A positive user number marks a user-defined filter; zero or negative numbers do not.
            get { return DataObject.usernum > 0; }
        }

        /// <summary>
        /// Determines whether the filter requires full-text searching
        /// for its query.
        /// </summary>
        public bool IncludeFullTextSearching
        {
            get
            {
                if (Flags.IsFlagSet(FilterFlags.FullTextSearchFilter))
                {
                    // The flag alone is not enough; full-text search is also reported as off when
                    // the data source lacks the license. The setter changes only the flag.
                    if (_dataObjectHelper.LegacyWorkView.LicenseManager_IsProductLicensed(
                        DataSourceName, Meldanix.ServerProductCode.FullTextSearch))
                    {
                        return true;
                    }
                }

                return false;
            }

            set
            {
                Flags = Flags.SetFlag(FilterFlags.FullTextSearchFilter, value);
            }
        }

        /// <summary>
        /// Indicates if filter is database backed or is in memory.
        /// </summary>
        public bool IsDataBaseBackedFilter
        {
            // IDs up to 1000, including 0 for a new filter, count as in-memory filters.
            get { return ID > 1000; }
        }

        public string NameLocalized
        {
            get
            {
                var li = _dataObjectHelper.LocalizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.Filter, ID);
                if (li != null)
                {
                    return li.TranslatedValue;
                }
                else
                {
                    // Falls back to the stored name when there is no translation for this filter
                    // ID.
                    return Name;
                }
            }
        }

        /// <summary>
        /// Column information for this filter.
        /// </summary>
        public virtual ICoreObjectList<IFilterViewAttribute> ViewAttributes
        {
            get
            {
                if (_viewAttributes == null)
                {
                    lock (_viewAttributeLock)
                    {
                        if (_viewAttributes == null)
                        {
                            // Loaded by ID, so a filter whose ID changes after first access keeps
                            // its earlier list.
                            _viewAttributes = ProviderAccess.FilterViewAttributeProvider.GetFilterViewAttributes(DataSourceName, ID);
                        }
                    }
                }

                return _viewAttributes;
            }
            set => _viewAttributes = value;
        }

        /// <summary>
        /// Constraint values and relational operators.
        /// </summary>
        public virtual ICoreObjectList<IFilterConstraint> FixedConstraints
        {
            get
            {
                if (_fixedConstraints == null)
                {
                    lock (_fixedConstraintsLock)
                    {
                        if (_fixedConstraints == null)
                        {
                            _fixedConstraints = ProviderAccess.FilterConstraintProvider.GetFilterConstraints(DataSourceName, ID);
                        }
                    }
                }

                return _fixedConstraints;
            }
            set => _fixedConstraints = value;
        }

        /// <summary>
        /// Query-by-example constraint values and relational operators.
        /// </summary>
        public virtual ICoreObjectList<IFilterEntryAttribute> EntryAttributes
        {
            get
            {
                if (_filterEntryAttributes == null)
                {
                    lock (_filterEntryAttributesLock)
                    {
                        if (_filterEntryAttributes == null)
                        {
                            _filterEntryAttributes = ProviderAccess.FilterEntryAttributeProvider.GetFilterEntryAttributes(DataSourceName, ID);
                        }
                    }
                }

                return _filterEntryAttributes;
            }
            set => _filterEntryAttributes = value;
        }

        /// <summary>
        /// Fixed query sort records.
        /// </summary>
        public virtual ICoreObjectList<IFilterSort> FixedSorts
        {
            get
            {
                if (_filterSorts == null)
                {
                    lock (_filterSortsLock)
                    {
                        if (_filterSorts == null)
                        {
                            _filterSorts = ProviderAccess.FilterSortProvider.GetFilterSorts(DataSourceName, ID);
                        }
                    }
                }

                return _filterSorts;
            }
            set => _filterSorts = value;
        }

        /// <summary>
        /// This filters unity scripts
        /// </summary>
        public ICoreObjectList<IUnityScript> UnityScripts
        {
            get
            {
                // Not cached; every read asks the provider again.
                return ProviderAccess.UnityScriptProvider.GetUnityScripts(DataSourceName, ObjectType.Filter, ID);
            }
        }

        /// <summary>
        /// The column is marked with 1, which appears to select the workflow inbox bit of
        /// rmusageflags.
        /// </summary>
        [DatabaseColumn("rmusageflags", 1)]
        public bool IsExposedToWFInBox
        {
            get { return UsageFlags.IsFlagSet(FilterUsageFlags.WorkflowInbox); }
        }

        /// <summary>
        /// The database ID of the Filter.
        /// </summary>
        [DatabaseColumn("filterid")]
        public long ID
        {
            get => DataObject.filterid;
            set => DataObject.filterid = value;
        }

        /// <summary>
        /// The database Name of the filter.
        /// </summary>
        [DatabaseColumn("rmfiltername")]
        public string Name
        {
            get => DataObject.rmfiltername;
            set => DataObject.rmfiltername = value;
        }

        /// <summary>
        /// Whether or not the filter has maximum results defined.
        /// </summary>
        public bool EnableMaximumResults
        {
            get
            {
                return (Flags.IsFlagSet(FilterFlags.EnableMaximumResults));
            }
        }

        public long ResolveMaxResults(long defaultMaxResults)
        {
            if (Flags.IsFlagSet(FilterFlags.EnableMaximumResults))
            {
                long maxResults = DataObject.maxresults;
                // A caller default of exactly 1 always wins, so a one-row request is never raised
                // to the filter's limit. A stored limit of zero or less is ignored.
                if (defaultMaxResults != 1 && maxResults > 0)
                {
                    return maxResults;
                }
            }
            return defaultMaxResults;
        }

        /// <summary>
        /// Determines if the Filter has any rows of restriction on the given class, by either having it as the filter's base Class,
        /// or extension from the Class.
        /// </summary>
        /// <param name="dependentClass"></param>
        /// <returns></returns>
        public bool IsFilterDependentOnClass(IClass dependentClass)
        {
            // Dependent if we are looking at the same class
            if (this.ClassID == dependentClass.ID)
                return true;

            // Dependent if our class extends the specified class
            if (dependentClass.IsExtendedBy.Find(this.ClassID) != null)
                return true;

            // Dependent if the specified class extends our class
            if (dependentClass.CanExtend(this.ClassID))
                return true;

            return false;
        }

        /// <summary>
        /// Returns a list of filter Entrys for this filter.  Typically designed to return all the filter Entry attributes
        /// defined for this filter.  Optionally limited to only those filter Entry attributes with text attributes (attributes
        /// of type char &gt; 0 &lt;= 256, memo and character LOB.
        /// </summary>
        /// <param name="includeTextAttributes">True includes filter Entry attributes with text attributes.
        /// False exludes filter Entry attributes with text attributes.</param>
        /// <returns></returns>
        public ICoreObjectList<IFilterEntryAttribute> GetEntryAttributes(bool includeTextAttributes)
        {
            if (includeTextAttributes)
            {
                return this.EntryAttributes;
            }

            CoreObjectList<IFilterEntryAttribute> list = new CoreObjectList<IFilterEntryAttribute>();

            foreach (IFilterEntryAttribute fea in EntryAttributes)
            {
                // by default, don't add any FEA's that are text values.
                bool isTextAttribute = true;
                AttributeType type = fea.LastAttribute.Type;
                // Char up to 256 characters is kept; longer Char, Memo and LOBInternal are left
                // out.
                switch (type)
                {
                    case AttributeType.Char:
                    case AttributeType.Memo:
                    case AttributeType.LOBInternal:
                        // we have some type of text attribute.

                        // some Char attributes are still legitimate (up to 256 characters)
                        if (type == AttributeType.Char && fea.LastAttribute.DataLen <= 256)
                            isTextAttribute = false;

                        // otherwise, don't add them.
                        break;
                    default:
                        // something other than a text attribute, so default works.
                        isTextAttribute = false;
                        break;
                }

                // if we're a non-text attribute, add it to the list
                if (!isTextAttribute)
                {
                    list.Add(fea);
                }
            }

            return list;
        }

        /// <summary>
        /// Creates an in-memory IFilterViewAttribute for the filter.
        /// </summary>
        /// <param name="dataAddress"></param>
        /// <param name="columnHeading"></param>
        public void AddViewAttribute(string dataAddress, string columnHeading)
        {
            // Changes a copy and then assigns it, so readers holding the old list never see it
            // change.
            CoreObjectList<IFilterViewAttribute> list = new CoreObjectList<IFilterViewAttribute>(this.ViewAttributes);

            var fva = new FilterViewAttribute(DataSourceName, _dataObjectHelper)
            {
                FilterID = this.ID,
                DataAddress = dataAddress,
                HeadingName = columnHeading
            };
            list.Add(fva);

            // Assigning the list also counts as loaded, so a filter that was never loaded will not
            // later read its stored columns.
            ViewAttributes = list;
        }
        #endregion
    }
}
