/*
 * Holds the state of one filter query, which is its session, class, filter, base object, view
 * attributes, constraints and sorts, while derived classes supply execution, SQL and constraint
 * building. Every constructor chains to the one that sets the session, helpers and logging helper,
 * and the props-based constructors then call InitializeContext. InitializeContext needs the
 * session and helper to be set already; it copies the filter's fixed constraints, sorts and view
 * attributes into this query's own lists and groups the constraints into parenthesised runs.
 * Callers can then add or remove view attributes, constraints and sorts before a derived Execute
 * reads these lists.
 */
namespace Meldanix.WorkView.Core.FilterQuery
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using MeldanixConvert = Meldanix.Common.Utility.Convert;

    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Data;
    using Meldanix.Data.Database;
    using Meldanix.Data.Legacy;
    using Meldanix.Logging;
    using FenteLor;
    using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
    using Meldanix.WorkView.FilterQuery;
    using Meldanix.WorkView.Services;
    using Meldanix.WorkView.Shared.Models;
    using Meldanix.WorkView.Fake;
    using Guard = Meldanix.Common.Guard;
    using AttributeType = Meldanix.WorkView.AttributeType;

    internal abstract class FilterQuery : IFilterQuery
    {
        /// <summary>
        /// Fields
        /// </summary>
        private ISession _session;
        private IClass _class;
        private IFilter _filter;
        /// <summary>
        /// Diagnostics helper for query logging, created per session in the base constructor.
        /// </summary>
        protected ISessionDiagnosticsHelper LoggingHelper;
        /// <summary>
        /// Dotted-address constraint models handed in through InitializeContext and exposed through
        /// DottedAddressConstraints.
        /// </summary>
        private Dictionary<string, List<ConstraintModel>> _dottedAddressConstraints;
        internal CoreObjectList<IFilterViewAttribute> _viewAttributes = new CoreObjectList<IFilterViewAttribute>();
        internal CoreObjectList<IFilterConstraint> _constraints = new CoreObjectList<IFilterConstraint>();
        internal CoreObjectList<IFilterSort> _sorts = new CoreObjectList<IFilterSort>();
        /// <summary>
        /// Starts as a default instance; InitializeContext replaces it with the one passed in, and
        /// IncludeFormattedText recreates it if it has been set to null.
        /// </summary>
        protected IQueryConstructionProps queryConstructionProps = new QueryConstructionProps();

        protected ObjectStatus _activeStatusMatch;
        /// <summary>
        /// Copied from the props in InitializeContext for derived classes to read.
        /// </summary>
        protected bool suppressDefaultSort;
        protected IClassFilterQueryValidator classFilterQueryValidator;
        protected readonly IDataObjectHelperPrivate _dataObjectHelper;
        private readonly ICoreAbsStrings _coreAbsStrings;
        protected ILegacyWorkView _legacyWorkView;
        /// <summary>
        /// Explicit DISTINCT override; while null, UseDistinct falls back to the filter's own
        /// setting.
        /// </summary>
        private bool? _useDistinct;
        /// <summary>
        /// Heading map cache filled on the first call to GetFilterHeadingMap.
        /// </summary>
        private Dictionary<string, string> _map;

        /// <summary>
        /// Constructors
        /// </summary>
        public FilterQuery(IDataObjectHelperPrivate dataObjectHelper, ICreateFilterQueryProps props, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : this(dataObjectHelper, props.Session, props.Filter.Class, coreAbsStrings, legacyWorkView)
        {
            // The chained constructor has set Class from props.Filter.Class, and InitializeContext
            // sets it again from the filter.
            this.InitializeContext(
                props.Filter,
                props.BaseClassId,
                props.BaseObjectId,
                props.ActiveStatusMatch,
                props.SuppressDefaultSort,
                props.DottedAddressConstraints,
                props.QueryConstructionProps);
        }

        public FilterQuery(IDataObjectHelperPrivate dataObjectHelper, ICreateClassFilterQueryProps props, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : this(dataObjectHelper, props.Session, props.Class, coreAbsStrings, legacyWorkView)
        {
            // Loads the class filter for the class, then appends one view attribute for each
            // requested data address.
            IFilter filter = dataObjectHelper.ProviderAccess.FilterProvider.GetClassFilter(Session.DataSourceName, dataObjectHelper, this.Class.ID);

            if (props.DataAddresses != null)
            {
                foreach (var da in props.DataAddresses)
                {
                    // The filter's list is copied, extended by one and assigned back on every
                    // pass, so the addresses end up after the existing view attributes in their
                    // given order.
                    var viewAttributeList = new CoreObjectList<IFilterViewAttribute>(filter.ViewAttributes);

                    IFilterViewAttribute viewAttribute = dataObjectHelper.ServiceAccess.FilterService.CreateFilterViewAttributeInstance(props.Session.DataSourceName, filter, da);

                    viewAttributeList.Add(viewAttribute);
                    filter.ViewAttributes = viewAttributeList;
                }
            }

            this.InitializeContext(
                filter,
                props.BaseClassId,
                props.BaseObjectId,
                props.ActiveStatusMatch,
                props.SuppressDefaultSort,
                props.DottedAddressConstraints,
                props.QueryConstructionProps);
        }

        public FilterQuery(IDataObjectHelperPrivate dataObjectHelper, ISession session, IClass cls, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : this(dataObjectHelper, session, coreAbsStrings, legacyWorkView)
        {
            _class = cls;
        }

        public FilterQuery(IDataObjectHelperPrivate dataObjectHelper, ISession session, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
        {
            this.Session = session;
            _dataObjectHelper = dataObjectHelper;
            _coreAbsStrings = coreAbsStrings;
            _legacyWorkView = legacyWorkView;
            // Runs after the Session setter, so _session is already set when the logging helper is
            // created.
            LoggingHelper = legacyWorkView.GetSessionDiagnosticsHelper(_session, SessionLoggingType.Query);
        }

        protected IDataObjectHelperPrivate DataObjectHelper
        {
            get { return this._dataObjectHelper; }
        }

        protected ILegacyWorkView LegacyWorkView
        {
            get { return this._legacyWorkView; }
        }

        protected ITransientResolverFactory TransientResolverFactory
        {
            get { return this.DataObjectHelper.TransientResolverFactory; }
        }

        /// <summary>
        /// Properties
        /// </summary>
        public ISession Session
        {
            get { return _session; }
            // A null value throws, so no constructed query keeps a null session.
            protected set
            {
                _session = value;
                if (_session == null)
                {
                    throw new Exception("Invalid Session.");
                }
            }
        }

        public IFilter Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        public IClass Class
        {
            get { return _class; }

            // Provide setter access to derived objects.
            internal set { _class = value; }
        }

        public SimpleObject BaseObject { get; private set; }

        public ICoreObjectList<IFilterViewAttribute> ViewAttributes
        {
            get { return this._viewAttributes; }
        }

        public ICoreObjectList<IFilterConstraint> Constraints
        {
            get { return this._constraints; }
        }

        public ICoreObjectList<IFilterSort> Sorts
        {
            get { return this._sorts; }
        }

        public ISameClassAssociationFilterQueryInformation SameClassAssociationInformation { get; set; }

        /// <summary>
        /// Returns 0 when no base object was set, and BaseClassID does the same.
        /// </summary>
        public long BaseObjectID
        {
            get
            {
                if (BaseObject != null)
                {
                    return BaseObject.ID;
                }

                return 0;
            }
        }

        public Dictionary<string, List<ConstraintModel>> DottedAddressConstraints
        {
            get
            {
                return _dottedAddressConstraints;
            }
            internal set
            {
                _dottedAddressConstraints = value;
            }
        }

        public long BaseClassID
        {
            get
            {
                if (BaseObject != null)
                {
                    return BaseObject.ClassId;
                }

                return 0;
            }
        }

        public bool IsCacheable { get; set; }

        public bool UseDistinct
        {
            get
            {
                // An explicit value wins; otherwise DISTINCT follows the filter, and false is used
                // when there is no filter.
                if (_useDistinct.HasValue)
                {
                    return _useDistinct.Value;
                }
                else
                {
                    return _filter != null && _filter.UseDistinct;
                }
            }

            set
            {
                _useDistinct = value;
            }
        }

        /// <summary>
        /// If this property is set, the filter query execution will include the generation of the PlainText column in the query.
        /// This has the potential to impact query performance for filters with lots of view attributes of certain attribute types.
        /// </summary>
        public bool IncludeFormattedText
        {
            get
            {
                // True only for PlainText; when there are no props, or for any other mode, false
                // is returned.
                return this.queryConstructionProps != null && this.queryConstructionProps.FormattedTextStyle == FormattedTextQueryMode.PlainText;
            }
            set
            {
                if (this.queryConstructionProps == null)
                {
                    this.queryConstructionProps = new QueryConstructionProps();
                }

                // Setting false stores NoText, which replaces any other mode set before.
                this.queryConstructionProps.FormattedTextStyle = value ? FormattedTextQueryMode.PlainText : FormattedTextQueryMode.NoText;
            }
        }

        public IList<string> TransientRequiredAddresses { get; set; }

        public ObjectStatus ActiveStatusMatch
        {
            get { return _activeStatusMatch; }
            set { this._activeStatusMatch = value; }
        }

        /// <summary>
        /// Methods
        /// </summary>
        public abstract IQueryResults Execute(long maxResults = -1, bool useLegacyQueryResults = false);

        public abstract IQueryResultsCursor ExecuteCursor();

        public abstract long ExecuteForCount();

        public abstract IFilterConstraint AddConstraint(string dottedAddress, wvOperator op, object value, wvConnector connector = wvConnector.AndConnector, wvGrouping grouping = wvGrouping.NoParens);

        public abstract ICoreObjectList<IFilterConstraint> AddConstraint(string dottedAddress, wvOperator op, Array valueArray, wvConnector finalConnector = wvConnector.AndConnector);

        public abstract ICoreObjectList<IFilterConstraint> AddDTAConstraintForDocument(IDocTypeAssociation docTypeAssociation, long docID);

        public abstract void AddDateConstraint(string dottedAddress, wvOperator op, string value, wvConnector connector = wvConnector.AndConnector, wvGrouping grouping = wvGrouping.NoParens);

        protected abstract GenericDataObjectList ExecuteBaseQuery(long maxResults = -1);

        public abstract void ConstrainToRelatedObject(long classID, long objectID, FilterExecution_BaseObjectMode? baseObjectMode = null, bool suppressException = false, long sourceAttributeId = 0);

        public abstract void ForceQueryToRunAsSameClassAssociation(long classId);

        public abstract LookaheadConstraintResultListModel GetFormattedLookaheadResults(string dottedAddress, long? requestedMaxResults = null);

        public IFilterViewAttribute AddViewAttribute(string dottedAddress, string heading, bool isDisplayAttribute = true)
        {
            // Turns the string into a dotted address relative to this query's class, then goes
            // through the virtual overload.
            return this.AddViewAttribute(this._dataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(this.Session, this.Class, dottedAddress), heading, isDisplayAttribute);
        }

        public virtual IFilterViewAttribute AddViewAttribute(IDottedAddress dottedAddress, string heading, bool isDisplayAttribute = true)
        {
            // Builds the view attribute for the current filter with its sequence set one past the
            // current count. For example, with 3 view attributes the new one gets SequenceID 4.
            IFilterViewAttribute fva = new FilterViewAttribute(_session.DataSourceName, _dataObjectHelper)
            {
                FilterID = _filter.ID,
                DataAddress = dottedAddress.NumericDottedAddress,
                HeadingName = heading,
                Flags = FilterViewAttributeFlags.None,
                SequenceID = ViewAttributes.Count + 1
            };

            _viewAttributes.Add(fva);

            return fva;
        }

        public void ClearConstraints()
        {
            // Replaces the list instead of clearing it, so a list returned earlier by Constraints
            // keeps its old contents.
            _constraints = new CoreObjectList<IFilterConstraint>();
        }

        public virtual void AddConstraints(IList<IFilterQueryConstraintProps> constraintPropsList)
        {
            Guard.VerifyArgumentNotNull(constraintPropsList, "constraintPropsList");
            foreach (IFilterQueryConstraintProps fcp in constraintPropsList)
            {
                // use internal add method to prevent unnecessary conversions
                this.AddConstraint(fcp);
            }
        }

        public virtual void AddConstraints(ICoreObjectList<IFilterConstraint> constraints)
        {
            Guard.VerifyArgumentNotNull(constraints, "constraints");
            // Adds the given constraint objects to the list as they are, without building new
            // ones.
            this._constraints.AddRange(constraints);
        }

        public virtual IFilterConstraint AddConstraint(IFilterQueryConstraintProps props)
        {
            Guard.VerifyArgumentNotNull(props, "props");
            // The string address is resolved against this query's class before the constraint is
            // built.
            return this.AddConstraint(this._dataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(this.Session, this.Class, props.DottedAddress), props);
        }

        public virtual void AddConstraint(IFilterConstraint constraint)
        {
            Guard.VerifyArgumentNotNull(constraint, "constraint");
            this._constraints.Add(constraint);
        }

        internal virtual IFilterConstraint AddConstraint(IDottedAddress dottedAddress, IFilterQueryConstraintProps props)
        {
            FilterConstraint fc = new FilterConstraint(Session.DataSourceName, _dataObjectHelper)
            {
                FilterID = _filter.ID,
                DataAddress = dottedAddress.NumericDottedAddress,
                Operator = props.Operator,
                AttributeValue = props.Value,
                ConnectorFlags = props.Connector,
                GroupingFlags = props.Grouping
            };

            // Goes through the virtual single-constraint method so derived classes see every added
            // constraint.
            this.AddConstraint(fc);

            return fc;
        }

        public bool RemoveConstraint(IFilterConstraint filterConstraint)
        {
            return this._constraints.Remove(filterConstraint);
        }

        public virtual IFilterSort AddSort(string dottedAddress, SortType sortType)
        {
            // Stores bascending as 1 for ASC and 0 for any other sort type; the address is stored
            // as given, not turned into a numeric address.
            rmfiltersort sortCoreObject = new rmfiltersort
            {
                filterid = _filter.ID,
                dataaddress = dottedAddress,
                bascending = (long)((sortType == SortType.ASC) ? 1 : 0)
            };

            IFilterSort sort = new FilterSort(Session.DataSourceName, sortCoreObject, this._dataObjectHelper);

            this._sorts.Add(sort);

            return sort;
        }

        public void RemoveAllSorts()
        {
            // Replaces the list, so a list returned earlier by Sorts keeps its old contents.
            _sorts = new CoreObjectList<IFilterSort>();
        }

        public virtual IQueryResults ExecuteForSummary(string props)
        {
            return new FilterQuerySummary(_dataObjectHelper, this, props).Execute();
        }

        public virtual string GenerateSQL(long maxResults = -1, bool bypassSecurityAttributes = false)
        {
            // Base implementation returns an empty string; a derived query can override it.
            return string.Empty;
        }

        protected void InitializeContext(ISession session, long classID)
        {
            IFilter filter = _dataObjectHelper.ProviderAccess.FilterProvider.GetClassFilter(session.DataSourceName, _dataObjectHelper, classID);
            // A class filter with no base object ID: a base object is created only when
            // filter.ClassID is non-zero, with object ID 0. No dotted-address constraints and
            // default construction props are passed.
            this.InitializeContext(filter, filter.ClassID, 0, 0, false, new Dictionary<string, List<ConstraintModel>>(), new QueryConstructionProps());
        }

        protected void InitializeContext(
            IFilter filter,
            long baseClassId,
            long baseObjectId,
            ObjectStatus activeStatus,
            bool supressDefaultSort,
            Dictionary<string, List<ConstraintModel>> dottedAddressConstraints,
            IQueryConstructionProps queryConstructionProps)
        {
            this.Filter = filter;
            this.Class = filter.Class;
            this._activeStatusMatch = activeStatus;
            this.queryConstructionProps = queryConstructionProps;
            this.suppressDefaultSort = supressDefaultSort;

            // A base object is created when either ID is non-zero, so a class ID alone still
            // produces one with object ID 0.
            if (baseClassId != 0 || baseObjectId != 0)
            {
                this.BaseObject = new SimpleObject(baseClassId, baseObjectId);
            }
            else
            {
                this.BaseObject = null;
            }

            // Built after Filter is set, because the validator keeps the filter it is given.
            this.classFilterQueryValidator = new ClassFilterQueryValidator(this._dataObjectHelper, this.Session, this.Filter);

            this.DottedAddressConstraints = dottedAddressConstraints;

            // Marks scope on the filter's own fixed constraints before they are copied, so each
            // copy takes the scope set here.
            this.ResolveConstraintsScope(this.Filter.FixedConstraints);

            // Transfer filter constraints
            foreach (IFilterConstraint constraint in this.Filter.FixedConstraints)
            {
                // The scope is set on the copy explicitly after it is built from the data-object
                // copy.
                IFilterConstraint fc = new FilterConstraint(filter.DataSourceName, constraint.GetDataObjectCopy(), this._dataObjectHelper)
                {
                    // Copy so we don't worry about operating on originals
                    ConstraintScope = constraint.ConstraintScope
                };

                this.AddConstraint(fc);
            }

            #region Group constraints

            // Make all similar constraints (on the same Attributte) adjacent to each other, with no ANDs or ORs between them,
            // and add parenthesis, so the SQL is more optimal that way.
            this._constraints = this.GroupSimilarConstraintsTogether(this.Constraints);

            #endregion Group constraints

            #region Transfer filter sorts

            foreach (IFilterSort sort in this.Filter.FixedSorts)
            {
                // Fixed sorts go through AddSort, which builds new sort objects for this query.
                this.AddSort(sort.DataAddress, sort.SortDirection);
            }

            #endregion Transfer filter sorts

            #region Transver filter viewAttributes

            // The text-type check runs only for an Oracle data source when DISTINCT is in effect.
            bool isUsingDistinct = _dataObjectHelper.CoreProviderAccess.OnBaseDatabase.GetDatabaseProvider(this.Session.DataSourceName) == DatabaseProvider.Oracle && this.UseDistinct;
            foreach (IFilterViewAttribute viewAttribute in this.Filter.ViewAttributes)
            {
                // DISTINCT doesn't work with text or clob attributes in Oracle
                if (isUsingDistinct)
                {
                    if (viewAttribute.AttributeType == AttributeType.TextMultiline || viewAttribute.AttributeType == AttributeType.TextWordProcessing || viewAttribute.AttributeType == AttributeType.Framed)
                    {
                        // For a UI culture whose name does not start with "en", the localized
                        // message is also written to the error viewer before the exception is
                        // thrown.
                        if (!Thread.CurrentThread.CurrentUICulture.Name.StartsWith("en"))
                        {
                            ErrorViewerWriter.WriteMessage(_coreAbsStrings.GetString("STR_RC_ORACLE_DOES_NOT_SUPPORT_DISTINCT_WITH_TEXT_TYPES"));
                        }

                        // View attributes before the failing one have already been added to
                        // _viewAttributes when this throws.
                        throw new Exception(_coreAbsStrings.GetString("STR_RC_ORACLE_DOES_NOT_SUPPORT_DISTINCT_WITH_TEXT_TYPES"));
                    }
                }

                // Added directly with their existing sequence IDs rather than through
                // AddViewAttribute.
                _viewAttributes.Add(viewAttribute);
            }

            #endregion Transver filter viewAttributes

            if (this.Class.IsAnyFlagSet(ClassFlags.ODBCExternal))
            {
                // For ODBC external classes, the external database is set up from the class's ODBC
                // source, user name and password.
                DatabaseFactory.CreateExternalDatabase(
                    this.Class.ODBCSourceName,
                    this.Class.ODBCUserName,
                    this.Class.NormalizedODBCPassword);
            }
        }

        /// <summary>
        /// Marks the first entry Left and the last Right when there are two or more. A single entry
        /// has its grouping, scope and connector cleared, and an empty list is left as it is.
        /// </summary>
        protected void ResolveConstraintsScope(IList<IFilterQueryConstraintProps> constraintPropsList)
        {
            if (constraintPropsList.Count > 1)
            {
                constraintPropsList[0].Scope = ConstraintScope.Left;
                constraintPropsList[constraintPropsList.Count - 1].Scope = ConstraintScope.Right;
            }
            else if (constraintPropsList.Count == 1)
            {
                constraintPropsList[0].Grouping = wvGrouping.NoParens;
                constraintPropsList[0].Scope = ConstraintScope.None;
                constraintPropsList[0].Connector = wvConnector.None;
            }
        }

        /// <summary>
        /// Does the same as the props overload, but for filter constraint objects.
        /// </summary>
        protected void ResolveConstraintsScope(ICoreObjectList<IFilterConstraint> filterConstraintList)
        {
            if (filterConstraintList.Count > 1)
            {
                filterConstraintList[0].ConstraintScope = ConstraintScope.Left;
                filterConstraintList[filterConstraintList.Count - 1].ConstraintScope = ConstraintScope.Right;
            }
            else if (filterConstraintList.Count == 1)
            {
                filterConstraintList[0].GroupingFlags = wvGrouping.NoParens;
                filterConstraintList[0].ConstraintScope = ConstraintScope.None;
                filterConstraintList[0].ConnectorFlags = wvConnector.None;
            }
        }

        /// <summary>
        /// Make all similar constraints (on the same Attributte) adjacent to each other, with no ANDs or ORs between them,
        /// and add parenthesis, so the SQL is more optimal that way.
        /// </summary>
        /// <param name="constraints"></param>
        /// <returns></returns>
        protected CoreObjectList<IFilterConstraint> GroupSimilarConstraintsTogether(ICoreObjectList<IFilterConstraint> constraints)
        {
            // The original order is kept; parentheses are added only around runs of consecutive
            // constraints that share a DataAddress.
            CoreObjectList<IFilterConstraint> newConstraints = new CoreObjectList<IFilterConstraint>();
            bool addedLeftParen = false;
            IFilterConstraint firstConstraint = null;

            for (int i = 0; i < constraints.Count; i++)
            {
                IFilterConstraint current = constraints[i].Copy();

                // Grouping applies when the filter groups like constraints, or when a user-defined
                // filter has a user-entry constraint.
                if (this.Filter.GroupLikeConstraints || (this.Filter.IsUserDefined && constraints[i].IsUserEntryConstraint))
                {
                    // firstConstraint holds the previous copy. For A, A, B: at the second A the
                    // first A gets "(", and at B the second A gets ")", which gives (A A) B. A
                    // previous constraint with Right scope is never given a parenthesis here.
                    if (firstConstraint != null && current.DataAddress == firstConstraint.DataAddress && !addedLeftParen && firstConstraint.ConstraintScope != Meldanix.Data.ConstraintScope.Right)
                    {
                        firstConstraint.AddLeftParenthesis();
                        addedLeftParen = true;
                    }
                    else if (firstConstraint != null && current.DataAddress != firstConstraint.DataAddress && addedLeftParen && firstConstraint.ConstraintScope != Meldanix.Data.ConstraintScope.Right)
                    {
                        firstConstraint.AddRightParenthesis();
                        addedLeftParen = false;
                    }
                }

                firstConstraint = current;
                newConstraints.Add(current);
            }

            // A run still open at the end is closed on the last constraint.
            if (addedLeftParen)
            {
                firstConstraint.AddRightParenthesis();
            }

            return newConstraints;
        }

        public Dictionary<string, string> GetFilterHeadingMap()
        {
            // Built once from the current view attributes, so view attributes added later are not
            // in the map. Dictionary.Add throws an ArgumentException if two view attributes share
            // a DataAddress.
            if (this._map == null)
            {
                this._map = new Dictionary<string, string>();
                foreach (IFilterViewAttribute viewAttribute in this.ViewAttributes)
                {
                    this._map.Add(viewAttribute.DataAddress, viewAttribute.HeadingNameLocalized);
                }
            }

            return this._map;
        }

        /// <summary>
        /// Ensure ObjectID is included for associations with composite keys.
        /// Currently association services require the ObjectID, so this is necessary for composite keys.
        /// </summary>
        public void EnsureObjectIdIsResolvedForCompositeKeyResults()
        {
            // Classes without a composite key are left unchanged.
            if (this.Class.HasCompositeKey)
            {
                // First check to see if it was there:
                foreach (IFilterViewAttribute viewAttribute in this.ViewAttributes)
                {
                    // See if the ObjectID wasn't included from the start.
                    if (viewAttribute.DataAddress == MeldanixConvert.ConvertToInt64InvariantCulture(StockAttributeID.ObjectID).ToString())
                    {
                        return;
                    }
                }

                // Added through the string overload, so the address is resolved against this
                // query's class and the attribute goes to the end of the list.
                this.AddViewAttribute(Convert.ToString((int)StockAttributeID.ObjectID), "Object ID");
            }
        }
    }
}
