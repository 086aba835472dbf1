/*
 * Builds and runs a WorkView filter query for one class. The constructors take their settings from
 * one of five sources: a stored filter, a sub-filter, a filter-type document type association, a
 * saved filter data set, or a bare class. Constraints added here are resolved as they arrive,
 * which expands macros, wildcards, null markers and boolean values. Before the first Execute,
 * ExecuteForCount, ExecuteCursor or GenerateSQL, OnBeforeExecuteCore runs once. It validates and
 * re-resolves the lists, fires workflow events and Unity scripts that receive the query, and then
 * appends the security-attribute and institution constraints. Each execute path then calls
 * BuildWVDynamicQuery to turn the view attributes, constraints and sorts into a fresh ODBC or
 * standard dynamic query, runs it, and fills in external data, decrypted values and transient
 * values.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Core.FilterQuery.DynamicQuery;
using Meldanix.WorkView.Core.Guards;
using Meldanix.WorkView.Core.Services;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.FilterQuery.DynamicQuery;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Shared.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Schema = FenteLor;
using WVDynamicQuery = Meldanix.WorkView.Core.FilterQuery.DynamicQuery.DynamicQuery;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.FilterQuery
{
    /// <summary>
    /// Each internal constructor below reads a different kind of props; the base constructor
    /// receives either the whole props object or only the session, depending on the overload.
    /// </summary>
    internal class ClassFilterQuery : FilterQuery, IClassFilterQuery
    {
        /// <summary>
        /// Holds the constraints that have already been through resolveConstraint.
        /// resolveConstraint returns at once for any entry in this list, so macro expansion,
        /// wildcard rewriting and value encryption are not applied a second time to a constraint
        /// that is already resolved.
        /// </summary>
        private List<IFilterConstraint> _resolvedConstraints = new List<IFilterConstraint>();
        /// <summary>
        /// Holds the props created by ConstrainToRelatedObject. OnBeforeExecuteCore compares
        /// constraints against these entries to leave them out of the list handed to the
        /// BeforeExecuteFilterQuery Unity script.
        /// </summary>
        private List<IFilterQueryConstraintProps> _constrainToRelatedObjectConstraints = new List<IFilterQueryConstraintProps>();
        /// <summary>
        /// Set at the very end of OnBeforeExecuteCore. It makes validation, workflow events,
        /// scripts and system constraints run once per instance, however many execute or SQL calls
        /// follow.
        /// </summary>
        private bool _isOnBeforeExecuteCoreExecuted;
        /// <summary>
        /// Next ID for view attributes whose first attribute is not a stock attribute. It starts at
        /// 0 and is post-decremented, so such attributes get 0, then -1, then -2, and so on.
        /// </summary>
        private long _dynamicViewAttributeID;
        /// <summary>
        /// Loaded lazily by getConstraintsFromSecurityAttributes. While a bypassing GenerateSQL
        /// call runs, SecurityAttributeOverride temporarily replaces it with an empty list.
        /// </summary>
        private ICoreObjectList<IFilterConstraint> _constraintsFromSecurityAttributes;
        /// <summary>
        /// While this is false, BuildWVDynamicQuery leaves a view attribute at address "1" out of
        /// the select list but still marks the object ID as a display column. Only the filter data
        /// set constructor sets it to true.
        /// </summary>
        private bool _enableAddingObjectIDAsViewAttribute;
        /// <summary>
        /// BuildWVDynamicQuery replaces this with a newly built query on every call; it stays null
        /// until the first build.
        /// </summary>
        protected IDynamicQueryBase dynamicQuery;
        /// <summary>
        /// Set only by the filter data set constructor. It changes the select list ExecuteForCount
        /// builds, turns off composite-key ID resolution in lookahead results, and fills the
        /// per-heading type and value maps there.
        /// </summary>
        private bool _isFilterDataSet;
        /// <summary>
        /// Filled through the out parameter of the security attribute resolver. It is then passed
        /// to the dynamic query's Execute and ExecuteForCount.
        /// </summary>
        private bool _suppressParameterization;

        /// <summary>
        /// Builds a query from a stored filter. Apart from the level 1 log entry, this body does
        /// nothing; all other setup comes from the base constructor.
        /// </summary>
        internal ClassFilterQuery(IDataObjectHelperPrivate dataObjectHelper, ICreateFilterQueryProps props, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props, coreAbsStrings, legacyWorkView)
        {
            LoggingHelper.WriteToLog(1, () => string.Format(
                    "NewFilterQuery - Querying via Filter #{1}: {0}, Class #{3}: {2} (OpenAsClass: {4}, Distinct: {5})"
                    , props.Filter.Name, props.Filter.ID, props.Filter.Class.Name, props.Filter.ClassID, props.Filter.OpenAsClass, props.Filter.UseDistinct));
        }

        /// <summary>
        /// Builds a query from a sub-filter. Each sub-filter constraint constrains its mapped
        /// address to a macro that reads the value found at another dotted address.
        /// </summary>
        internal ClassFilterQuery(IDataObjectHelperPrivate dataObjectHelper, ICreateSubFilterQueryProps props, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props, coreAbsStrings, legacyWorkView)
        {
            LoggingHelper.WriteToLog(1, () => string.Format(
                    "NewFilterQuery - Querying via SubFilter #{1}: {0}, Class #{3}: {2} (OpenAsClass: {4}, Distinct: {5})"
                    , props.Filter.Name, props.Filter.ID, props.Filter.Class.Name, props.Filter.ClassID
                    , props.Filter.OpenAsClass, props.Filter.UseDistinct));
            ICoreObjectList<ISubFilterConstraint> subFilterConstraint = props.SubFilter.Constraints;
            IList<IFilterQueryConstraintProps> constraint = new List<IFilterQueryConstraintProps>();
            foreach (SubFilterConstraint constr in subFilterConstraint)
            {
                // The "~[...]" wrapping makes the value start with '~', so resolveConstraint hands
                // it to the macro manager. For example, a value address of 10.20 becomes the value
                // ~[10.20].
                string value = string.Format("~[{0}]", constr.ValueDottedAddress);
                constraint.Add(new FilterQueryConstraintProps(constr.MappedDottedAddress, constr.Operator, value, constr.Connector,
                                                           constr.Grouping));
                
            }
            // The list goes through the batch props path, so these constraints are scoped, built,
            // grouped and resolved like any other added constraint.
            AddConstraints(constraint);
        }

        /// <summary>
        /// Builds a query from a document type association of the filter kind, constrained by the
        /// keyword values of a single document.
        /// </summary>
        internal ClassFilterQuery(IDataObjectHelperPrivate dataObjectHelper, ICreateDocTypeAssocFilterQueryProps props, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props.Session, coreAbsStrings, legacyWorkView)
        {
            LoggingHelper.WriteToLog(1, () => string.Format(
                    "NewFilterQuery - Querying via DTA #{1}: {0}"
                    , props.DocTypeAssociation.Name, props.DocTypeAssociation.ID));
            IDocTypeAssociation docTypeAssoc = props.DocTypeAssociation;
            long docID = props.DocumentId;
            // The association must exist, must be of type Filter, and its KeyID must name a
            // filter. Each failed check throws a plain Exception before any keyword constraint is
            // added.
            if (docTypeAssoc == null)
            {
                throw new Exception("DocTypeAssociation could not be found.");
            }
            if (docTypeAssoc.Type != AssociationType.Filter)
            {
                throw new Exception("DocTypeAssoction is not a FilterAssociation type");
            }
            IFilter filter = dataObjectHelper.ProviderAccess.FilterProvider.FromID(Session, docTypeAssoc.KeyID, false);
            if (filter != null)
            {
                // The status match stays Unspecified unless the filter carries IncludeInactive; in
                // that case both active states are matched.
                ObjectStatus activeStatusMatch = ObjectStatus.Unspecified;
                if (filter.Flags.IsFlagSet(FilterFlags.IncludeInactive))
                {
                    activeStatusMatch = ObjectStatus.Both;
                }
                // The context is set from the loaded filter, with base object ID 0, an empty
                // dotted-address constraint dictionary and the inherited queryConstructionProps.
                // The keyword constraints are added only after this call.
                InitializeContext(filter, filter.ClassID, 0, activeStatusMatch, false, new Dictionary<string, List<ConstraintModel>>(), queryConstructionProps);
                IList<IFilterQueryConstraintProps> constrProps = GetFilterQueryConstraintPropsForDocument(Session, docTypeAssoc.KeyMapID, docID);
                AddConstraints(constrProps);
            }
            else
            {
                throw new Exception("DocTypeAssoction KeyID does not match with any filter");
            }
        }


        /// <summary>
        /// Turns a document's keywords into constraint props through the attribute key type map
        /// found by keyMapID. Each keyword with a null or empty value is skipped, so a document
        /// with no filled keywords adds no constraints. Each kept keyword supplies its own data
        /// address, operator and value.
        /// </summary>
        private IList<IFilterQueryConstraintProps> GetFilterQueryConstraintPropsForDocument(ISession session, long keyMapID, long documentId)
        {
            IAttributeKeyTypeMap attributeKeyTypeMap = _dataObjectHelper.ProviderAccess.AttributeKeyTypeMapProvider.GetAttributeKeyTypeMaps(session.DataSourceName).Find(keyMapID);
            List<IFilterQueryConstraintProps> cstList = new List<IFilterQueryConstraintProps>();
            foreach (IKeyTypeKeywordValue keyTypeKeywordvalue in attributeKeyTypeMap.ResolveDocumentKeywords(session, documentId, false, null))
            {
                var notEmpty = keyTypeKeywordvalue.Value.IsNotNullOrEmpty();
                if (notEmpty)
                {
                        cstList.Add(new FilterQueryConstraintProps(keyTypeKeywordvalue.DataAddress, keyTypeKeywordvalue.Operator,
                                                        keyTypeKeywordvalue.Value));
                }
            }
            return cstList;
        }

        /// <summary>
        /// Builds a query for a saved filter data set. It creates a filter instance for the saved
        /// class, copies the saved settings onto it, and then adds view attributes, fixed sorts, an
        /// optional search-term constraint and the fixed constraints.
        /// </summary>
        internal ClassFilterQuery(IDataObjectHelperPrivate dataObjectHelper, ICreateFilterDataSetFilterQueryProps props, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props.Session, coreAbsStrings, legacyWorkView)
        {
            // Both flags are set first. They let address "1" be selected as a column and make
            // ExecuteForCount and the lookahead code treat this query as a data set.
            _enableAddingObjectIDAsViewAttribute = true;
            _isFilterDataSet = true;

            string prependConstrDataAddress = string.Empty;
            bool addObjectIdToViewAttributes = false;
            List<IFilterQueryConstraintProps> savedProps = new List<IFilterQueryConstraintProps>();
            if (props.SavedFilter.ViewAttributes.HasItems())
            {
                // The first saved view attribute is the column the search term is matched against.
                // With no view attributes this stays empty, and the view attributes, sorts and
                // search constraint below are all skipped; only the fixed constraints are added.
                prependConstrDataAddress = props.SavedFilter.ViewAttributes[0].DataAddress;

                // A view attribute at address "1" is not added through AddViewAttribute below;
                // whether one exists is passed to CreateFilterInstance instead.
                addObjectIdToViewAttributes = props.SavedFilter.ViewAttributes.Any(x => x.DataAddress == "1");
            }
            IFilter filter = dataObjectHelper.ServiceAccess.FilterService.CreateFilterInstance(props.Session.DataSourceName, props.SavedFilter.ClassID, addObjectIdToViewAttributes);

            filter.ID = props.SavedFilter.ID;
            // The distinct setting comes from the data set, while the ID, flags and
            // like-constraint grouping come from the saved filter.
            filter.UseDistinct = props.DataSet.GetDistinctResults;
            filter.Flags = props.SavedFilter.Flags;
            filter.GroupLikeConstraints = props.SavedFilter.GroupLikeConstraints;

            ObjectStatus activeStatusMatch = ObjectStatus.Unspecified;
            if (filter.Flags.IsFlagSet(FilterFlags.IncludeInactive))
            {
                activeStatusMatch = ObjectStatus.Both;
            }
            // Unlike the association constructor, this takes the base class ID, base object ID and
            // dotted-address constraints from the props, and it uses a fresh
            // QueryConstructionProps.
            InitializeContext(filter, props.BaseClassId, props.BaseObjectId, activeStatusMatch, true, props.DottedAddressConstraints,
                new QueryConstructionProps());

            if (!string.IsNullOrEmpty(prependConstrDataAddress))
            {
                foreach (IFilterViewAttribute filterViewAttr in props.SavedFilter.ViewAttributes)
                {
                    if (filterViewAttr.DataAddress != "1")
                    {
                        AddViewAttribute(filterViewAttr.DataAddress, filterViewAttr.HeadingName);
                    }
                }
                foreach (IFilterSort sort in props.SavedFilter.FixedSorts)
                {
                    AddSort(sort.DataAddress, sort.SortDirection);
                }
                if (props.DataSet.PrependConstraintForCurrentValue)
                {

                    //if search term has extra '*', then process it differently
                    string searchTerm = props.SearchTerm;
                    // A term longer than one character whose first '*' is its last character
                    // becomes a parenthesized pair. For "abc*" the pair is Equal "abc*" with Or
                    // and Begin, then Equal "abc" with And and End, so either a wildcard match or
                    // an exact match of the trimmed text qualifies.
                    if (searchTerm.Length > 1 && searchTerm.IndexOf('*') == (searchTerm.Length - 1))
                    {
                        savedProps.Add(new FilterQueryConstraintProps(prependConstrDataAddress, wvOperator.Equal, searchTerm,
                            wvConnector.OrConnector, wvGrouping.Begin, false, true));

                        //remove the '*' and match again with exact value
                        searchTerm = searchTerm.Substring(0, searchTerm.Length - 1);
                        savedProps.Add(new FilterQueryConstraintProps(prependConstrDataAddress, wvOperator.Equal, searchTerm,
                            wvConnector.AndConnector, wvGrouping.End, false, true));

                    }
                    else
                    {
                        // Any other term becomes one ungrouped Equal constraint joined with And.
                        // This includes a lone "*" and a term with a '*' before its end, such as
                        // "a*b*".
                        savedProps.Add(new FilterQueryConstraintProps(prependConstrDataAddress, wvOperator.Equal, searchTerm,
                            wvConnector.AndConnector, wvGrouping.NoParens, false, true));
                    }
                }
            }
            // The fixed constraints follow the search constraints in the same list, so a single
            // AddConstraints call scopes, groups and resolves them together.
            foreach (IFilterConstraint constraint in props.SavedFilter.FixedConstraints)
            {
               savedProps.Add(new FilterQueryConstraintProps(constraint.DataAddress, constraint.Operator, constraint.AttributeValue,
                    constraint.ConnectorFlags, constraint.GroupingFlags));
                
            }


            AddConstraints(savedProps);
        }

        /// <summary>
        /// Builds a query over a class without a stored filter. The body only writes the level 1
        /// log entry.
        /// </summary>
        internal ClassFilterQuery(IDataObjectHelperPrivate dataObjectHelper, ICreateClassFilterQueryProps props,ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props, coreAbsStrings, legacyWorkView)
        {
            LoggingHelper.WriteToLog(1, () => string.Format(
                    "NewFilterQuery - Querying via Class #{1}: {0}"
                    , props.Class.Name, props.Class.ID));
        }

        /// <summary>
        /// Returns the query last built by BuildWVDynamicQuery. It is null until Execute,
        /// ExecuteForCount, ExecuteCursor or GenerateSQL has built one.
        /// </summary>
        public IDynamicQueryBase DynamicQuery
        {
            get
            {
                return dynamicQuery;
            }
        }

        protected IUnityScriptService UnityScriptService
        {
            get { return _dataObjectHelper.ServiceAccess.UnityScriptService; }
        }
        protected IDottedAddressProvider DottedAddressProvider
        {
            get { return _dataObjectHelper.ProviderAccess.DottedAddressProvider; }
        }

        /// <summary>
        /// Adds an attribute to be returned in the <see cref="IQueryResults"/> object
        /// at the end of the list of View Attributes.
        /// </summary>
        public override IFilterViewAttribute AddViewAttribute(IDottedAddress dottedAddress, string heading, bool isDisplayAttribute = true)
        {
            FilterViewAttribute filterAttribute = null;
            // SequenceID follows the current count, so the first view attribute gets 1 and each
            // later one the next number.
            long sequenceId = ViewAttributes.Count + 1;
            long attributeFlags = 0;
            // When isDisplayAttribute is false the Selectable flag is set; when it is true the
            // flags stay at 0.
            attributeFlags = attributeFlags.SetFlag(FilterViewAttributeFlags.Selectable, !isDisplayAttribute);
            filterAttribute = new FilterViewAttribute(Session.DataSourceName, DataObjectHelper, Filter)
            {
                FilterID = Filter.ID,
                DataAddress = dottedAddress.NumericDottedAddress,
                HeadingName = heading,
                Flags = (FilterViewAttributeFlags)attributeFlags,
                SequenceID = sequenceId,
            };
            // The attribute joins the list before its ID is set. The ID is the stock attribute's
            // ID when the address starts with one, and otherwise the next value of the decreasing
            // _dynamicViewAttributeID.
            _viewAttributes.Add(filterAttribute);
            IStockAttribute sAttribute = dottedAddress.GetFirstAttribute() as IStockAttribute;
            if (sAttribute != null)
            {
                filterAttribute.ID = sAttribute.ID;
            }
            else
            {
                filterAttribute.ID = _dynamicViewAttributeID--;
            }
            return filterAttribute;
        }


        /// <summary>
        /// Batch path used by the constructors and by the system constraints. It first checks for
        /// null and does nothing for an empty list. Otherwise the scope of the whole batch is
        /// resolved, each entry becomes a FilterConstraint on a dotted address built against Class,
        /// similar constraints are grouped, and the results are added one at a time through
        /// AddConstraint.
        /// </summary>
        public override void AddConstraints(IList<IFilterQueryConstraintProps> constraintPropsList)
        {
            Guard.VerifyArgumentNotNull(constraintPropsList, "constraintPropsList");
            if (constraintPropsList.Any())
            {
                
                // Scope is resolved on the whole props list first; BuildFilterConstraint then
                // copies each entry's Scope into its constraint.
                ResolveConstraintsScope(constraintPropsList);
                CoreObjectList<IFilterConstraint> newConstraints = new CoreObjectList<IFilterConstraint>();
                foreach (IFilterQueryConstraintProps constraintProps in constraintPropsList)
                {
                    FilterConstraint newConstraint = BuildFilterConstraint(DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(Session,Class ,constraintProps.DottedAddress) , constraintProps);
                    newConstraints.Add(newConstraint);
                }
                // Grouping works on all of the built constraints together, which is why the whole
                // batch is built before any constraint is added.
                ICoreObjectList<IFilterConstraint> groupedSimilarConstraints = GroupSimilarConstraintsTogether(newConstraints);
                AddConstraints(groupedSimilarConstraints);
            }
        }




 
        /// <summary>
        /// Adds already-built constraints in their given order. Each one goes through AddConstraint
        /// and is resolved there.
        /// </summary>
        public override void AddConstraints(ICoreObjectList<IFilterConstraint> constraints)
        {
            Guard.VerifyArgumentNotNull(constraints, "constraints");
            foreach (FilterConstraint cons in constraints)
            {
                AddConstraint(cons);
            }
        }

        /// <summary>
        /// Builds a constraint for an address the caller already holds, adds it, and returns the
        /// built instance.
        /// </summary>
        internal override IFilterConstraint AddConstraint(IDottedAddress dottedAddress, IFilterQueryConstraintProps props)
        {
            FilterConstraint cons = BuildFilterConstraint(dottedAddress, props);
            AddConstraint(cons);
            return cons;
        }

        /// <summary>
        /// The constraint is resolved before it is stored, because resolving can rewrite its
        /// operator, address and value. Macros can also produce extra constraints that must be
        /// stored next to it.
        /// </summary>
        public override void AddConstraint(IFilterConstraint constraint)
        {
            List<IFilterConstraint> additionalConstraints = new List<IFilterConstraint>();
            resolveConstraint(Session.DataSourceName, constraint, additionalConstraints);
            // The storage order depends on scope. A constraint scoped Both or FilterExecutionOnly
            // goes ahead of its extra constraints, and one scoped FilterDataSetOnly goes after
            // them. A constraint with any other scope is resolved but not stored.
            if (constraint.ConstraintScope == ConstraintScope.Both || constraint.ConstraintScope == ConstraintScope.FilterExecutionOnly)
            {
                _constraints.Add(constraint);
            }
            // The message is built inside the lambda, and it shows the resolved address, operator
            // and value.
            LoggingHelper.WriteToLog(3, () => "NewFilterQuery - Adding constraint: " +
                DottedAddressProvider.CreateDottedAddress(Session, Filter.Class, constraint.DataAddress).NamedDottedAddress + " " +
                constraint.Operator.ToString() + " [" + constraint.AttributeValue + "]");

            foreach (IFilterConstraint newConstraint in additionalConstraints)
            {
                _constraints.Add(newConstraint);
            }
            if (constraint.ConstraintScope == ConstraintScope.FilterDataSetOnly)
            {
                _constraints.Add(constraint);
            }
        }

        /// <summary>
        /// Builds a constraint from props on the given address but does not add it. The value is
        /// normalized by attribute type before the constraint is built.
        /// </summary>
        internal FilterConstraint BuildFilterConstraint(IDottedAddress dottedAddress, IFilterQueryConstraintProps props)
        {
            string value = props.Value;
            // Only the last attribute of the address decides the normalization. Attributes with an
            // ID of 100 or less keep the raw value.
            IAttribute a = dottedAddress.GetLastAttribute(false);
            if (a.ID > 100)
            {
                switch (a.Type)
                {
                    case AttributeType.Boolean:
                        value = WorkViewUtility.NormalizeBooleanLiteral(value);
                        break;
                    case AttributeType.Currency:
                        // The current culture's currency symbol is removed wherever it appears.
                        // With a "$" symbol, "$1,200" becomes "1,200"; a value written with any
                        // other symbol is left unchanged.
                        string cSymbol = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
                        if (value != null && value.IndexOf(cSymbol) >= 0)
                        {
                            value = value.Replace(cSymbol, "");
                        }
                        break;
                }
            }
            string dottedAddreqStr = dottedAddress.NumericDottedAddress;
            classFilterQueryValidator.IsNotRelatedODBCExternalAttribute(dottedAddreqStr);
            // Scope, the user-entry flag and the data set search flag are copied straight from the
            // props, so AddConstraint's scope ordering and the later user-entry rewriting see
            // them.
            FilterConstraint cons = new FilterConstraint(Session.DataSourceName, DataObjectHelper)
            {
                FilterID = Filter.ID,
                DataAddress = dottedAddreqStr,
                Operator = props.Operator,
                AttributeValue = value,
                ConnectorFlags = props.Connector,
                GroupingFlags = props.Grouping,
                ConstraintScope = props.Scope,
                IsUserEntryConstraint = props.IsUserEntryConstraint,
                IsFilterDataSetSearchConstraint = props.IsFilterDataSetSearchConstraint
            };
            return cons;
        }

        public override IFilterConstraint AddConstraint(string dottedAddress, wvOperator op, object value, wvConnector connector = wvConnector.AndConnector, wvGrouping grouping = wvGrouping.NoParens)
        {
            // The value is converted with ToString and passed to the props overload together with
            // the given connector and grouping.
            return AddConstraint(new FilterQueryConstraintProps(dottedAddress, op, value.ToString(), connector, grouping));
          }

        /// <summary>
        /// Expands an array into one constraint per value, grouped in parentheses. Only Equal and
        /// NotEqual are accepted; any other operator throws before any constraint is added.
        /// </summary>
        public override ICoreObjectList<IFilterConstraint> AddConstraint(string dottedAddress, wvOperator op, Array valueArray, wvConnector finalConnector = wvConnector.AndConnector)
        {
            if (op != wvOperator.Equal && op != wvOperator.NotEqual)
                throw new Exception("Array constraints only support EQUAL and NOT EQUAL operators at this time.");

            CoreObjectList<IFilterConstraint> constraints = new CoreObjectList<IFilterConstraint>();
            int count = valueArray.Length;
            int i = 1;
            // Equal values are joined with Or and NotEqual values with And inside the group. The
            // last value carries finalConnector on to whatever constraint follows the group.
            wvConnector connector = ((op == wvOperator.Equal) ? wvConnector.OrConnector : wvConnector.AndConnector);
            foreach (object value in valueArray)
            {
                wvGrouping grouping = wvGrouping.NoParens;
                // Example with Equal and the values a, b, c: a gets Or and Begin, b gets Or and
                // NoParens, and c gets finalConnector and End. A single value gets NoParens and
                // finalConnector, and an empty array adds nothing.
                if (i == 1 && count > 1)
                {
                    grouping = wvGrouping.Begin;
                }
                else if (i == count)
                {
                    if (count > 1)
                    {
                        grouping = wvGrouping.End;
                    }
                    connector = finalConnector;
                }
                // Each value goes through the props overload, and the constraint that overload
                // returns is collected for the caller.
                constraints.Add(AddConstraint(new FilterQueryConstraintProps(dottedAddress, op, value.ToString(), connector, grouping)));
                i++;
            }
            return constraints;
        }

        /// <summary>
        /// Add a constraint based on the documents's keywords also associated with the DTA.
        /// </summary>
        public override ICoreObjectList<IFilterConstraint> AddDTAConstraintForDocument(IDocTypeAssociation docTypeAssociation, long docID)
        {
            // Adds the document's non-empty keyword values as constraints through the batch
            // AddConstraints path, using the association's key map.
            CoreObjectList<IFilterConstraint> constraints = new CoreObjectList<IFilterConstraint>();
            IList<IFilterQueryConstraintProps> cstList = GetFilterQueryConstraintPropsForDocument(Session, docTypeAssociation.KeyMapID, docID);
            AddConstraints(cstList);
            return constraints;
        }

        /// <summary>
        /// Adds one constraint built directly, without props, scope or type normalization. The
        /// address is used exactly as given and is not converted to numeric form.
        /// </summary>
        public override void AddDateConstraint(string dottedAddress, wvOperator op, string value, wvConnector connector = wvConnector.AndConnector, wvGrouping grouping = wvGrouping.NoParens)
        {
            CoreObjectList<IFilterConstraint> constraints = new CoreObjectList<IFilterConstraint>();
            constraints.Add(new FilterConstraint(Session.DataSourceName, DataObjectHelper)
            {
                FilterID = Filter.ID,
                DataAddress = dottedAddress,
                Operator = op,
                AttributeValue = value,
                ConnectorFlags = connector,
                GroupingFlags = grouping
            });
            // Going through resolveAndGetFilterConstraints resolves a copy of the constraint and
            // applies the date-range split. A date-only Equal value therefore arrives as a grouped
            // pair, which is appended straight to _constraints without AddConstraint's scope
            // ordering.
            foreach (FilterConstraint constraint in resolveAndGetFilterConstraints(constraints))
            {
                _constraints.Add(constraint);
            }
        }

        public override IFilterSort AddSort(string dottedAddress, SortType sortType)
        {
            // The address is converted to numeric form first, so callers can pass named dotted
            // addresses.
            dottedAddress = WorkViewUtility.ConvertToNumericDottedAddress(DataObjectHelper.ProviderAccess, Session.DataSourceName,Class ,dottedAddress);
            // bascending is stored as 1 for SortType.ASC and as 0 for any other sort type.
            Schema.rmfiltersort sort = new Schema.rmfiltersort
            {
                filterid = Filter.ID,
                dataaddress = dottedAddress,
                bascending = sortType == SortType.ASC ? 1L : 0L,
            };
            FilterSort fSort = new FilterSort(Session.DataSourceName, sort, DataObjectHelper);
            // The sort is added to _sorts only when ValidateDistinctSort returns false, and only
            // after the relationship-attribute guard accepts the address. The FilterSort is
            // returned in either case.
            if (!classFilterQueryValidator.ValidateDistinctSort(dottedAddress, ViewAttributes))
            {
                //Ad-hoc filter related module crash on search - code added here initially to handle the cases where the query constructed for distinct ad-hoc query
                //fails to return any result due to inconsistency in sorting and select columns. Currently hot fix is added for the same.
                WVGuard.VerifyIsConstrainableRelationshipAttribute(Session.DataSourceName,dottedAddress,DataObjectHelper.ProviderAccess.AttributeProvider);
                _sorts.Add(fSort);
            }
            return fSort;
        }


        public override IQueryResults Execute(long maxResults = -1, bool useLegacyQueryResults = false)
        {
            // Preparation runs in a fixed order: transient sources are registered,
            // OnBeforeExecuteCore runs (once per instance), the filter resolves the result limit,
            // and ExecuteBaseQuery builds and runs the query.
            ITransientResolver resolver = TransientResolverFactory.CreateTransientResolver(Session, Class);
            TransientRequiredAddresses = resolver.AddInTransientSources(this);
            OnBeforeExecuteCore();

            DateTime start = DateTime.Now;
            maxResults = Filter.ResolveMaxResults(maxResults);
            GenericDataObjectList masterGObjList = ExecuteBaseQuery(maxResults);
            // When secured logging is above 0, the message includes SQL from GenerateSQL, which
            // builds the dynamic query again for the log text.
            LoggingHelper.WriteToLog(2, () => string.Format("NewFilterQuery - Query ({1} in {0}ms): {2}",
                (DateTime.Now - start).Milliseconds, masterGObjList.Count, (LoggingHelper.SecuredLoggingLevel > 0 ? GenerateSQL(maxResults) : "Completed.")));
            IQueryResults results = null;
            // Only the caller's flag decides between the legacy results wrapper and QueryResults.
            if (useLegacyQueryResults)
            {
                results = CreateLegacyQueryResults(Session, Filter, Class, masterGObjList, this);
            }
            else
            {
                results = new QueryResults(DataObjectHelper, Session, Filter, Class, masterGObjList, this);
            }
            results.BaseClassId = BaseClassID;
            results.BaseObjectId = BaseObjectID;
            // Text fields are truncated unless the filter sets DisableTextFieldTruncation.
            results.TruncateTextFields = !Filter.Flags.IsFlagSet(FilterFlags.DisableTextFieldTruncation);
            
            // The after-execute script receives the finished results object before
            // ObjectIDIsRequested is copied onto it.
            var script = Filter.UnityScripts.FindBy(UnityScriptType.AfterExecuteFilterQuery);
            if (script != null)
            {
                start = DateTime.Now;
                UnityScriptService.AfterExecuteFilterQuery(Session, script, results);
                LoggingHelper.WriteToLog(4, () => string.Format("NewFilterQuery - OnAfterExecuteFilter called ({0}ms) ", (DateTime.Now - start).Milliseconds));
            }
            // ObjectIDIsDisplayColumn was set while the select list was built, when a view
            // attribute at address "1" was found.
            results.ObjectIDIsRequested = dynamicQuery.ObjectIDIsDisplayColumn;
            return results;
        }

        /// <summary>
        /// Wraps a generic object list in LegacyQueryResults and creates a new external data
        /// manager on each call.
        /// </summary>
        protected IQueryResults CreateLegacyQueryResults(ISession session, IFilter filter, IClass wvClass, GenericDataObjectList masterGObjList, IFilterQuery query)
        {
            IExternalDataManager externalDataMgr = _dataObjectHelper.ServiceAccess.ExternalDataManagerService.CreateExternalDataManager();
            return new LegacyQueryResults(_dataObjectHelper, session, filter, wvClass,
                masterGObjList, query, externalDataMgr, _dataObjectHelper.ProviderAccess, _dataObjectHelper.ServiceAccess.CompositeKeyService);
        }

        /// <summary>
        /// Does the same as the overload above, for rows given as column-name dictionaries.
        /// </summary>
        protected IQueryResults CreateLegacyQueryResults(ISession session, IFilter filter, IClass wvClass, IList<Dictionary<string, object>> masterColumnsList, IFilterQuery query)
        {
            IExternalDataManager externalDataMgr = _dataObjectHelper.ServiceAccess.ExternalDataManagerService.CreateExternalDataManager();
            return new LegacyQueryResults(_dataObjectHelper, session, filter, wvClass,
                masterColumnsList, query, externalDataMgr, _dataObjectHelper.ProviderAccess, _dataObjectHelper.ServiceAccess.CompositeKeyService);
        }

        /// <summary>
        /// Generates the SQL statement that would be executed if Execute was called.
        /// </summary>
        public override string GenerateSQL(long maxResults = -1, bool bypassSecurityAttributes = false)
        {
            // Security constraints are left out only for the duration of this call. When the
            // once-only preparation ran inside it, the system constraints are applied again
            // afterwards, so a later Execute or count still has the security constraints.
            if (bypassSecurityAttributes)
            {
                bool wasPrepared = _isOnBeforeExecuteCoreExecuted;
                string sql;
                // The using block puts the cached security constraints back even if SQL generation
                // throws.
                using (new SecurityAttributeOverride(this))
                {
                    sql = generateSQL(maxResults);
                }
                // When preparation had already run before this call, the security constraints were
                // applied then and are not added again.
                if (!wasPrepared)
                {
                    applySystemConstraints();
                }
                return sql;
            }
            else
            {
                return generateSQL(maxResults);
            }
        }

        /// <summary>
        /// Runs the same preparation as Execute, then builds a fresh query and returns its SQL text
        /// without running it.
        /// </summary>
        private string generateSQL(long maxResults)
        {
            ITransientResolver resolver = TransientResolverFactory.CreateTransientResolver(Session, Class);
            TransientRequiredAddresses = resolver.AddInTransientSources(this);
            OnBeforeExecuteCore();

            BuildWVDynamicQuery();
            maxResults = Filter.ResolveMaxResults(maxResults);

            return dynamicQuery.GetSQL(maxResults);
        }

        public override IQueryResultsCursor ExecuteCursor()
        {
            // Returns a streaming cursor instead of a loaded list. LOB broker external, web
            // service external and Unity Script sourced classes are rejected before any
            // preparation runs.
            if (Class.IsAnyFlagSet(ClassFlags.LOBBrokerExternal))
            {
                throw new Exception("Cursored filter query is not supported for LOB external class.");
            }
            if (Class.IsAnyFlagSet(ClassFlags.WCFExternal))
            {
                throw new Exception("Cursored filter query is not supported for web service external class.");
            }
            if (Class.IsAnyFlagSet(ClassFlags.UnityScriptSourced))
            {
                throw new Exception("Cursored filter query is not supported for Unity Script class.");
            }

            DateTime start = DateTime.Now;
            ITransientResolver resolver = TransientResolverFactory.CreateTransientResolver(Session, Class);
            TransientRequiredAddresses = resolver.AddInTransientSources(this);
            OnBeforeExecuteCore();
            BuildWVDynamicQuery();
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> cursor = null;
            GenericDataObjectList odbcExternalResultsList = null;
            // ODBC external classes need an ODBCDynamicQuery; its ExecuteCursor returns a list
            // that the ODBC cursor type wraps. All other classes stream rows from the dynamic
            // query's Execute(true).
            if (Class.IsAnyFlagSet(ClassFlags.ODBCExternal))
            {
                ODBCDynamicQuery trnsodbcQuery = dynamicQuery as ODBCDynamicQuery;
                if (trnsodbcQuery != null)
                {
                    odbcExternalResultsList = trnsodbcQuery.ExecuteCursor();
                }
                else
                {
                    throw new Exception("Cursored filter query for ODBC external class is not using WVODBCDynamicQuery.");
                }
            }
            else
            {
                cursor = dynamicQuery.Execute(true);
            }
            // SQL is regenerated for the log only when the log level is at least 2 and secured
            // logging is on; otherwise the message just says "Completed.".
            if (LoggingHelper.LoggingLevel >= 2)
            {
                string sql = "Completed.";
                if (LoggingHelper.SecuredLoggingLevel > 0)
                {
                    sql = GenerateSQL();
                }
                LoggingHelper.WriteToLog(2, () => string.Format("NewFilterQuery - Cursor Query ({0}ms): {1}",
                    (DateTime.Now - start).Milliseconds, sql));
            }
            QueryResultsCursor results;
            results = Class.IsAnyFlagSet(ClassFlags.ODBCExternal) ?
                new OdbcExternalQueryResultsCursor(Session, odbcExternalResultsList, Filter, Class, BaseClassID, this, DataObjectHelper) :
                new QueryResultsCursor(Session, cursor, Filter, Class, BaseClassID, this, DataObjectHelper);

            results.ObjectIDIsRequested = dynamicQuery.ObjectIDIsDisplayColumn;
            results.BaseObjectId = BaseObjectID;
            results.TruncateTextFields = !Filter.Flags.IsFlagSet(FilterFlags.DisableTextFieldTruncation);
            // The transient addresses are handed to the cursor, since this path does not resolve
            // transient values itself as ExecuteBaseQuery does.
            results.TransientRequiredAddresses = TransientRequiredAddresses;
            return results;
        }

        /// <summary>
        /// Execute the query, building the result set.
        /// </summary>
        protected override GenericDataObjectList ExecuteBaseQuery(long maxResults = -1)
        {
            try
            {
                BuildWVDynamicQuery();
                // The SQL text is generated even when the dynamic query runs itself, because the
                // absolute-function path below runs it as a raw statement.
                string sql = dynamicQuery.GetSQL(maxResults);
                GenericDataObjectList masterGObjList = null;
                // When any attribute must be wrapped in the absolute function, the SQL text runs
                // through a legacy data operation with an empty parameter list and maxResults cast
                // to int. Otherwise the dynamic query runs itself, using the parameterization
                // setting from the security resolver.
                if (dynamicQuery.AttributesToWrapInAbsoluteFunction.Count > 0)
                {
                    // Since I can't pass the wrap flag in WVDynamicQuery as a constructor parameter (needs 2008.9 COM server),
                    // I can't simply wrap the one or two columns since it also wraps filter constraints too.
                    DynamicQueryDataAccess dynamicQueryDataAccess = new DynamicQueryDataAccess(DataObjectHelper, Session.DataSourceName);
                    Meldanix.Data.Legacy.DataOperation aligentDataOperation = dynamicQueryDataAccess.NewDataOperation();
                    Meldanix.Data.Legacy.CompiledOperation op = new Meldanix.Data.Legacy.CompiledOperation(sql, new List<Meldanix.Data.ParameterInfo>());
                    masterGObjList = aligentDataOperation.SelectGenericList(op, (int)maxResults);
                }
                else
                {
                    masterGObjList = dynamicQuery.Execute(maxResults, _suppressParameterization);
                }
                // After the query, external data is filled in for every row (range 0 to
                // long.MaxValue), then encrypted attributes are decrypted, then transient values
                // are resolved row by row. Each step works on rows already completed by the step
                // before it.
                DataObjectHelper.ServiceAccess.ExternalDataManagerService.CreateExternalDataManager().FillResultsWithMissingExternalData(Session, ViewAttributes, Filter.ID, masterGObjList, 0, long.MaxValue);
                DataObjectHelper.ServiceAccess.AttributeEncryptionService.DecryptAnyEncryptedAttributes(Session, ViewAttributes, Filter.ID, masterGObjList);

                // Transient values are resolved only when transient addresses were registered
                // earlier, as Execute does before calling this.
                if (TransientRequiredAddresses != null)
                {
                    ITransientResolver resolver = TransientResolverFactory.CreateTransientResolver(Session, Class, masterGObjList);
                    resolver.SetSourceContext(this);
                    foreach (GenericDataObject row in masterGObjList)
                    {
                        resolver.ResolveAllTransientValues(row);
                    }
                }
                return masterGObjList;
            }
            catch (Exception e)
            {
                if (LoggingHelper.LoggingLevel >= 1)
                {
                    LoggingHelper.LogException(e, 1);
                }
                throw;
            }
        }

        public override long ExecuteForCount()
        {
            try
            {
                // Unlike Execute, this path registers no transient sources; it only runs the
                // once-per-instance preparation.
                OnBeforeExecuteCore();
                bool addDefaultSort = true;
                // The flag is passed as BuildWVDynamicQuery's forCount argument. For a plain query
                // it is true: internal classes then select only address 55, and no order by is
                // added. For a filter data set or a distinct query it is false, so the full
                // view-attribute select list and the sorts are built.
                if (_isFilterDataSet || UseDistinct)
                {
                    // Ignore the sorts if we are dealing with filter data sets or distinct
                    addDefaultSort = false;
                }
                BuildWVDynamicQuery(addDefaultSort);
                return dynamicQuery.ExecuteForCount(_suppressParameterization);
            }
            catch (Exception e)
            {
                if (LoggingHelper.LoggingLevel >= 1)
                {
                    LoggingHelper.LogException(e, 1);
                }
                throw;
            }
        }

        public override void ConstrainToRelatedObject(long classID, long objectID, FilterExecution_BaseObjectMode? baseObjectMode = null, bool suppressException = false, long sourceAttributeId = 0)
        {
            // Adds constraints that tie this query to one object of another class through the
            // relationship attributes of Class. The validator decides first whether to do anything
            // at all.
            if (ClassFilterQueryValidator.ShouldConstrainToRelatedObject(classID, objectID, baseObjectMode))
            {
                LoggingHelper.WriteToLog(3, () => string.Format("NewFilterQuery - Constraining to related(parent) - Match class: {0}, Match objectID: {1}",
                    classID, objectID));
                bool bFound = false;
                CoreObjectList<IFilterConstraint> constraints = new CoreObjectList<IFilterConstraint>();
                // Every RelatedClass attribute is tested. When sourceAttributeId is non-zero, only
                // the attribute with that ID qualifies. Otherwise an attribute qualifies if it
                // points at classID or at a class that classID extends.
                foreach (IAttribute attr in Class.Attributes)
                {
                    if (attr.Type == AttributeType.RelatedClass)
                    {
                        bool sourceMatchesClass = false;
                        if (sourceAttributeId != 0)
                        {
                            if (attr.ID == sourceAttributeId)
                            {
                                sourceMatchesClass = true;
                            }
                        }
                        else if (attr.RelatedClassID == classID)
                        {
                            sourceMatchesClass = true;
                        }
                        else if ((DataObjectHelper.ProviderAccess.ClassProvider.GetClasses(Session.DataSourceName).Find(attr.RelatedClassID).IsExtendedBy.Find(classID) != null))
                        {
                            sourceMatchesClass = true;
                        }
                        if (sourceMatchesClass)
                        {
                            // Each matching attribute is constrained to equal objectID. When there
                            // are several matches they are regrouped below as alternatives.
                            constraints.Add(new FilterConstraint(Session.DataSourceName, DataObjectHelper)
                            {
                                FilterID = Filter.ID,
                                DataAddress = attr.ID.ToString(),
                                Operator = wvOperator.Equal,
                                AttributeValue = objectID.ToString(),
                                ConnectorFlags = wvConnector.AndConnector,
                                GroupingFlags = wvGrouping.NoParens
                            });
                            bFound = true;
                        }
                    }
                }
                bool throwException = false;
                // We cant find an attribute in this class to constrain to target object
                // Since we cant find the relationship, lets walk the target object up the extended file
                // chain until we get to the parent
                if (!bFound)
                {
                    IClass sourceClass = DataObjectHelper.ProviderAccess.ClassProvider.GetClasses(Session.DataSourceName).Find(classID);
                    IObject sourceObject = DataObjectHelper.ProviderAccess.ObjectProvider.GetObject(Session, sourceClass, objectID, GetObjectFlags.NoCaching);
                    if (sourceObject.ClassID != classID)
                    {
                        ConstrainToRelatedObject(sourceObject.ClassID, objectID, baseObjectMode, false);
                        throwException = true;
                        bFound = true;
                    }
                }
                // If there is still no match, an exception is thrown unless suppressException is
                // set; in that case this call leaves the query unconstrained.
                if (!bFound)
                {
                    IClass sourceClass = DataObjectHelper.ProviderAccess.ClassProvider.GetClasses(Session.DataSourceName).Find(classID);

                    if (!suppressException)
                    {
                        throw new Exception(string.Format("Failed to find a valid parent/child relationship preparing filter #{0}-{1}.  Object to constrain to is class #{2}-{3}."
                         , Filter.ID, Filter.Name, classID, sourceClass.Name));
                    }
                }
                else if (!throwException)
                {
                    List<IFilterQueryConstraintProps> constraintsToAdd = new List<IFilterQueryConstraintProps>();
                    // Regrouping example: three matches get Or Begin, Or NoParens and And End,
                    // forming one parenthesized OR. Two matches get Or Begin and And End. A single
                    // match stays And without parentheses.
                    for (int i = 0; i < constraints.Count; i++)
                    {
                        IFilterConstraint cons = constraints[i];
                        wvConnector conn = wvConnector.AndConnector;
                        wvGrouping group = wvGrouping.NoParens;
                        if (i == 0)
                        {
                            if (constraints.Count > 1)
                            {
                                conn = wvConnector.OrConnector;
                                group = wvGrouping.Begin;
                            }
                        }
                        else if (i > 0 && i == constraints.Count - 1)
                        {
                            group = wvGrouping.End;
                        }
                        else
                        {
                            conn = wvConnector.OrConnector;
                        }
                        constraintsToAdd.Add(new FilterQueryConstraintProps(cons.DataAddress, cons.Operator, cons.AttributeValue, conn, group));
                    }
                    // The props are recorded before they are added, so OnBeforeExecuteCore can
                    // recognize these constraints by address, operator, value, grouping and
                    // connector.
                    _constrainToRelatedObjectConstraints.AddRange(constraintsToAdd);
                    AddConstraints(constraintsToAdd);
                }
            }
        }

        public override void ForceQueryToRunAsSameClassAssociation(long classId)
        {
            // Rewrites the view attributes of a filter whose class has two relationship attributes
            // to classId, so that the query also selects columns through the second relationship.
            Dictionary<long, CoreObjectList<IFilterViewAttribute>> primaryAttributes = new Dictionary<long, CoreObjectList<IFilterViewAttribute>>();
            List<string> missingViewAttributes = new List<string>();
            // View attributes whose first attribute relates to classId are grouped by that
            // attribute's ID. All other view attributes are collected as numeric addresses.
            foreach (var viewAttribute in ViewAttributes)
            {
                IDottedAddress dottedAddress = DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(Session, Filter.Class, viewAttribute.DataAddress);
                IAttribute firstAttribute = dottedAddress.GetFirstAttribute();
                if (firstAttribute.RelatedClassID == classId)
                {
                    CoreObjectList<IFilterViewAttribute> viewAttributes = null;
                    if (!primaryAttributes.TryGetValue(firstAttribute.ID, out viewAttributes))
                    {
                        viewAttributes = new CoreObjectList<IFilterViewAttribute>();
                        primaryAttributes.Add(firstAttribute.ID, viewAttributes);
                    }
                    if (!viewAttributes.Contains(viewAttribute))
                    {
                        viewAttributes.Add(viewAttribute);
                    }
                }
                else
                {
                    missingViewAttributes.Add(dottedAddress.NumericDottedAddress);
                }
            }
            if (primaryAttributes.Count > 0)
            {
                // Only the one-group case is handled. The secondary attribute is the first other
                // attribute of the filter class that relates to classId. With two groups the query
                // is left unchanged, and with three or more an error message is written.
                if (primaryAttributes.Count == 1)
                {
                    SameClassAssociationFilterQueryInformation info = new SameClassAssociationFilterQueryInformation();
                    KeyValuePair<long, CoreObjectList<IFilterViewAttribute>> primaryResolver = primaryAttributes.First();
                    info.PrimaryAttributeId = primaryResolver.Key;

                    foreach (var attribute in Filter.Class.Attributes)
                    {
                        if (attribute.RelatedClassID == classId && attribute.ID != info.PrimaryAttributeId)
                        {
                            info.SecondaryAttributeId = attribute.ID;
                            break;
                        }
                    }
                    if (info.SecondaryAttributeId > 0 && info.PrimaryAttributeId != info.SecondaryAttributeId)
                    {
                        foreach (var viewAtribute in primaryResolver.Value)
                        {
                            string dataAddress = viewAtribute.DataAddress;
                            int pos = dataAddress.IndexOf('.');
                            // Each dotted view attribute in the group is copied onto the secondary
                            // attribute. With primary 300, secondary 400 and address 300.12, the
                            // address 400.12 is added with the same heading. An address without a
                            // dot is not copied.
                            if (pos > 0)
                            {
                                info.ExistingViewAttributes.Add(dataAddress);
                                dataAddress = String.Format("{0}{1}", info.SecondaryAttributeId, dataAddress.Substring(pos));
                                info.AddedViewAttributes.Add(dataAddress);
                                AddViewAttribute(dataAddress, viewAtribute.HeadingName);
                            }
                        }
                        // The secondary attribute's object ID address, for example 400.1, is added
                        // with an empty heading and recorded among the added attributes.
                        string objViewAttribute = string.Format("{0}.1", info.SecondaryAttributeId.ToString());
                        AddViewAttribute(objViewAttribute, "");
                        info.AddedViewAttributes.Add(objViewAttribute);
                        foreach (var missing in missingViewAttributes)
                        {
                            info.ExistingViewAttributes.Add(missing);
                        }
                        // The info is assigned only when a secondary attribute was found;
                        // otherwise no view attribute is added and nothing is recorded.
                        SameClassAssociationInformation = info;
                    }
                }
                else if (primaryAttributes.Count != 2)
                {
                    ErrorViewerWriter.WriteMessage("The filter configured to be a 'same class association' contains view attributes that are not supported. The only supported 'same class association' configuration is one that has two relationship attributes to the class: '{0}'.",
                        DataObjectHelper.ProviderAccess.ClassProvider.FromID(Session, classId).DisplayName);
                }
            }
        }

        /// <summary>
        /// Gets the lookahead results in model form, taking into account the max results allowed for typeahead, so
        /// this should never be a number of results and query where we couldnt return all results.
        /// </summary>
        /// <param name="requestedMaxResults">Optional parameter to request the max results you would like, otherwise we will use the system wide settings
        /// for Max results to return for typeahead search.</param>
        public override LookaheadConstraintResultListModel GetFormattedLookaheadResults(string dottedAddress, long? requestedMaxResults = null)
        {
            LookaheadConstraintResultListModel resultModel = new LookaheadConstraintResultListModel();
            bool maxResultsExceeded = false;
            long maxResults = -1;
            // A requested limit takes precedence over the system typeahead limit, and a negative
            // limit turns the check off.
            if (requestedMaxResults != null)
            {
                maxResults = (long)requestedMaxResults;
            }
            else
            {
                maxResults = DataObjectHelper.ProviderAccess.SystemPropertyProvider.GetTypeaheadMaxResults(Session.DataSourceName);
            }
            // Counting first avoids loading rows when there are too many. For example, with a
            // limit of 50 and a count of 120, HasExceededMaxResults is true, ResultCount is 120
            // and Results stays empty.
            long resultCount = ExecuteForCount();
            resultModel.ResultCount = resultCount;
            if (maxResults >= 0)
            {
                resultModel.MaxResultsAllowed = maxResults;

                //if there are more results than the max that is allowed show the error view that more results need to be entered instead of adding the results to the list.
                if (resultCount > maxResults)
                {
                    maxResultsExceeded = true;
                }
            }
            if (!maxResultsExceeded)
            {
                // Execute is called with -1, which leaves the result limit to the filter's own
                // setting.
                IQueryResults queryResultList = Execute(-1);
                resultModel.ResultCount = queryResultList.Count; //setting this once again in case there was max results in place on the filter wthere we ran the base class for count command
                if (queryResultList.FilterViewAttributes.HasItems())
                {
                    // The display column is the view attribute whose address equals dottedAddress
                    // exactly. Without one, the reported type stays Boolean, the value dateHyphen
                    // starts with.
                    IFilterViewAttribute displayViewAttr = queryResultList.FilterViewAttributes.FirstOrDefault(o => o.DataAddress == dottedAddress);
                    AttributeType dateHyphen = AttributeType.Boolean;
                    if (displayViewAttr != null)
                    {
                        dateHyphen = displayViewAttr.GetAttribute().Type;
                    }
                    resultModel.DisplayValueAttributeType = (long)dateHyphen;
                    if (_isFilterDataSet)
                    {
                        // The types are keyed by heading; when two view attributes share a
                        // heading, the first one's type is kept.
                        Dictionary<string, long> attributeTypesForMAAC = new Dictionary<string, long>();
                        for (int i = 0; i < queryResultList.FilterViewAttributes.Count; i++)
                        {
                            IFilterViewAttribute filterViewAttribute = queryResultList.FilterViewAttributes[i];
                            if (!attributeTypesForMAAC.ContainsKey(filterViewAttribute.HeadingName))
                            {
                                attributeTypesForMAAC.Add(filterViewAttribute.HeadingName, (long)filterViewAttribute.AttributeType);
                            }
                        }
                        resultModel.AttributeTypes = attributeTypesForMAAC;
                    }
                    IClass wvClass = queryResultList.WVClass;
                    // For classes with a composite key, outside filter data sets, a row with ID 0
                    // gets an ID resolved from its key before it is used.
                    bool addModelIndexAsID =
                        !_isFilterDataSet &&
                        wvClass.HasCompositeKey;
                    foreach (IViewData row in queryResultList)
                    {
                        if (addModelIndexAsID && row.ID == 0)
                        {
                            row.ResolveIDForCompositeKey();
                        }
                        LookaheadConstraintResultModel model = new LookaheadConstraintResultModel();
                        object backingValue;
                        // DisplayName and BackingValue both hold the formatted display value. A
                        // row without the field still gets a model, with neither value set.
                        if (row.TryGetFieldValueBy(dottedAddress, out backingValue))
                        {
                            string displayValue = _dataObjectHelper.WorkViewUtility.GetDisplayValue(Session.DataSourceName, dottedAddress, backingValue);
                            model.DisplayName = displayValue;
                            model.BackingValue = displayValue;
                        }
                        if (_isFilterDataSet)
                        {
                            // Every heading gets one entry: the formatted value when the row has
                            // the field and the heading differs from the display column's heading,
                            // and an empty string otherwise. For duplicate headings the first
                            // entry is kept.
                            Dictionary<string, string> viewAttributeValuesForKeyedTable = new Dictionary<string, string>();
                            for (int i = 0; i < queryResultList.FilterViewAttributes.Count; i++)
                            {
                                object attributeValueForKeyedTable;
                                IFilterViewAttribute filterViewAttribute = queryResultList.FilterViewAttributes[i];
                                if (!viewAttributeValuesForKeyedTable.ContainsKey(filterViewAttribute.HeadingName))
                                {
                                    if (row.TryGetFieldValueBy(filterViewAttribute.DataAddress, out attributeValueForKeyedTable)
                                            && filterViewAttribute.HeadingName != displayViewAttr.HeadingName)
                                    {
                                        string displayValue = _dataObjectHelper.WorkViewUtility.GetDisplayValue(filterViewAttribute.GetAttribute(), attributeValueForKeyedTable);
                                        viewAttributeValuesForKeyedTable.Add(filterViewAttribute.HeadingName, displayValue);
                                    }
                                    else
                                    {
                                        viewAttributeValuesForKeyedTable.Add(filterViewAttribute.HeadingName, string.Empty);
                                    }
                                }
                            }
                            model.MAACValues = viewAttributeValuesForKeyedTable;
                        }
                        resultModel.Results.Add(model);
                    }
                }
            }
            resultModel.HasExceededMaxResults = maxResultsExceeded;
            return resultModel;
        }

        #region Protected methods

        /// <summary>
        /// Executed before Execute or ExecuteForCount are performed in this instance.  If this is the second time we
        /// call this method we wont re then resolve all the rest of the filter query data, on the assumption we only run this method twice,
        /// once for Execute and once for ExecuteForCount.
        /// </summary>
        protected void OnBeforeExecuteCore()
        {
            // Validate the query only once
            if (!_isOnBeforeExecuteCoreExecuted)
            {
                // Validation and resolution run first, so the events and scripts below see the
                // resolved constraints.
                validateAndResolveFilterQuery();

                //grab current user constraints and buildup the constraints that can be sent into the on before Execute filter event
                var constraintsForUnityScript = new List<IFilterConstraint>();
                IUnityScript unityBeforeScript = Filter.UnityScripts.FindBy(UnityScriptType.BeforeExecuteFilterQuery);
                if (unityBeforeScript != null)
                {
                    if (Filter != null)
                    {
                        // The script's list skips as many leading constraints as the filter has
                        // fixed constraints and keeps the rest.
                        constraintsForUnityScript = Constraints.Skip(Filter.FixedConstraints.Count).ToList();
                    }
                    else
                    {
                        constraintsForUnityScript = new List<IFilterConstraint>(Constraints);
                    }
                    //remove the constraints added by ConstrainToRelatedObject so that they do not get included in the Unity Script filter event argument object
                    if (_constrainToRelatedObjectConstraints.Count > 0)
                    {
                        // The loop walks backward so that RemoveAt does not shift entries not yet
                        // checked. A constraint is removed when any recorded
                        // ConstrainToRelatedObject props matches it on all five fields.
                        for (int i = constraintsForUnityScript.Count - 1; i >= 0; i--)
                        {
                            IFilterConstraint constraint = constraintsForUnityScript.ElementAt(i);
                            if (_constrainToRelatedObjectConstraints.Any(c => c.DottedAddress == constraint.DataAddress && c.Operator == constraint.Operator
                                && c.Value == constraint.AttributeValue && c.Grouping == constraint.GroupingFlags && c.Connector == constraint.ConnectorFlags))
                            {
                                constraintsForUnityScript.RemoveAt(i);
                            }
                        }
                    }
                }
                DateTime start = DateTime.Now;
                bool classEventExists = false;
                bool filterEventExists = false;
                if (Filter != null)
                {
                    IWorkflowUtility utility = DataObjectHelper.WorkflowUtility;
                    classEventExists = utility.IsThereWFEventForItem(Session, ObjectType.Class, EventType.BeforeExecuteFilterQuery, Filter.ClassID);
                    filterEventExists = utility.IsThereWFEventForItem(Session, ObjectType.Filter, EventType.BeforeExecuteFilterQuery, Filter.ID);
                    //The only time we will have an object is if the filter is based on extending a different class
                    bool isActive = false;
                    IObject baseObject = null;
                    // The base object is loaded only when a workflow event exists and a non-zero
                    // base object ID is set. When its class ID is 0, it is loaded by ID alone and
                    // the class ID found is written back to BaseObject.
                    if ((classEventExists || filterEventExists) && BaseObject != null && BaseObject.ID != 0)
                    {
                        IObjectProvider objectProvider = DataObjectHelper.ProviderAccess.ObjectProvider;
                        if (BaseObject.ClassId == 0)
                        {
                            baseObject = objectProvider.GetObject(Session, BaseObject.ID, GetObjectFlags.NoCaching);
                            //Set the base object class id
                            BaseObject.ClassId = baseObject.ClassID;
                        }
                        else
                        {
                            baseObject = objectProvider.GetObject(Session, BaseObject.ClassId, BaseObject.ID, GetObjectFlags.NoCaching);
                        }
                        // isActive is true for any status other than Unspecified.
                        isActive = baseObject.ActiveStatus != ObjectStatus.Unspecified;
                    }
                    // Class events run before filter events, and both run before the Unity script;
                    // each one receives this query.
                    if (classEventExists)
                    {
                        utility.ExecuteSystemEventForTypeCategoryAndID(Session, ObjectType.Class, EventType.BeforeExecuteFilterQuery,
                            Filter.ClassID, baseObject, isActive, this);
                    }
                    if (filterEventExists)
                    {
                        utility.ExecuteSystemEventForTypeCategoryAndID(Session, ObjectType.Filter, EventType.BeforeExecuteFilterQuery,
                            Filter.ID, baseObject, isActive, this);
                    }
                }
                if (unityBeforeScript != null)
                {
                    UnityScriptService.BeforeExecuteFilterQuery(Session, unityBeforeScript, this, constraintsForUnityScript);

                }

                if (classEventExists || filterEventExists || unityBeforeScript != null)
                {
                    TimeSpan ts = DateTime.Now - start;
                    LoggingHelper.WriteToLog(4, () => string.Format("OnBeforeExecute ({0}ms) Executed: {1} {2} {3}",
                        ts.Milliseconds, unityBeforeScript == null ? "" : "Unity Script", classEventExists ? "Class Event" : "", filterEventExists ? "Filter Event" : ""));
                }

                // System constraints come last, after the events and scripts, so the forced And
                // and the appended security and institution constraints follow anything those
                // steps added.
                applySystemConstraints();

                // The flag is set only after every step succeeds. If any step throws, the next
                // call repeats the whole preparation.
                _isOnBeforeExecuteCoreExecuted = true;
            }
        }

        /// <summary>
        /// Builds a new query from the current view attributes, constraints and sorts and stores it
        /// in dynamicQuery. forCount switches to a count-shaped select list without any ordering.
        /// </summary>
        private void BuildWVDynamicQuery(bool forCount = false)
        {
            DynamicQueryBase query = null;
            if (Filter.IsOdbcExternalFilter)
            {
                query = new ODBCDynamicQuery(DataObjectHelper, Session, Class);
            }
            else
            {
                query = new WVDynamicQuery(DataObjectHelper, Session, Class);
                if (!UseDistinct)
                {
                    //add this only if the class is WV internal, or is a linked external class with a unique index or composite key.
                    if (!Class.IsExternal || (Class.IsAnyFlagSet(ClassFlags.LinkedExternal) && (Class.IsUniqueIndexed || Class.HasCompositeKey)))
                    {
                        // This column is added before any view-attribute column.
                        DynamicColumn newCol = new FilterColumn(DataObjectHelper, "1", Session.DataSourceName, Class.ID);
                        query.AddSelect(newCol);
                    }
                }
            }
            query.WVQueryConstructionProps = queryConstructionProps;
            query.SetDistinctClause(UseDistinct);


            //Filter for active/inactive/etc which is not necessary for external classes
            if (!Class.IsExternal)
            {
                DynamicWhereClause caseWhere = null;
                // Any adds no status clause. None keeps every status except Inactive at address
                // 55. Any other value requires address 55 to equal that status.
                if (_activeStatusMatch != ObjectStatus.Any)
                {
                    if (_activeStatusMatch == ObjectStatus.None)//Include purged records.
                    {
                        caseWhere = new FilterWhereClause(DataObjectHelper, "55", Meldanix.Data.Operator.NotEqual, Convert.ToInt64(ObjectStatus.Inactive), Meldanix.Data.Connector.And, wvGrouping.NoParens, Session.DataSourceName, 0, 0, Meldanix.Data.ConstraintScope.Both,Class.ID);
                    }
                    else
                    {
                        caseWhere = new FilterWhereClause(DataObjectHelper, "55", Meldanix.Data.Operator.Equal, Convert.ToInt64(_activeStatusMatch), Meldanix.Data.Connector.And, wvGrouping.NoParens, Session.DataSourceName, 0, 0, Meldanix.Data.ConstraintScope.Both,Class.ID);
                    }
                    query.AddWhere(caseWhere);
                }
            }
            // External classes always get the view-attribute select list, even when counting.
            if (forCount && !Class.IsExternal)
            {
                query.AddSelect(new FilterColumn(DataObjectHelper, "55", Session.DataSourceName, Class.ID));
            }
            else
            {
                foreach (IFilterViewAttribute viewAttribute in ViewAttributes)
                {
                    string indexDataAddress = viewAttribute.DataAddress;
                    bool isObjectDataAddress = indexDataAddress.Equals("1");
                    // Address "1" becomes a column only when _enableAddingObjectIDAsViewAttribute
                    // is set. Any view attribute whose path crosses a transient attribute is left
                    // out of the SQL. ObjectIDIsDisplayColumn is set for "1" in either case.
                    if (!isObjectDataAddress || _enableAddingObjectIDAsViewAttribute)
                    {
                        if (!IsViewAttributeContainsTransientAttribute(viewAttribute))
                        {
                            query.AddSelect(new FilterColumn(DataObjectHelper, indexDataAddress, viewAttribute.DataSourceName, Class.ID));
                        }
                    }
                    if (isObjectDataAddress)
                    {
                        query.ObjectIDIsDisplayColumn = true;
                    }
                }
            }
            foreach (IFilterConstraint constraint in Constraints)
            {
                FilterWhereClause where = new FilterWhereClause(Class.DataSourceName, DataObjectHelper, constraint, Class.ID);

                // Values that need conversion are rewritten to the format of their data type,
                // using the address resolved against Class.
                if (DynamicQueryUtility.IsValueConversionAccordingToMeldanixDataTypesRequired(constraint))
                {
                    where.ColumnValue = DynamicQueryUtility.ConvertValueToAppropirateMeldanixDataTypeValueFormats(DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(Session, Class, where.DataAddress), where.ColumnValue);
                }
                query.AddWhere(where);
            }
            if (!forCount)
            {
                foreach (IFilterSort sort in Sorts)
                {
                    query.AddOrderBy(new FilterOrderClause(DataObjectHelper, sort.DataAddress, sort.MeldanixDataOrder, sort.DataSourceName, Class.ID));
                }
                // The default sort is used only when there are no explicit sorts and
                // suppressDefaultSort is false.
                if (!Sorts.Any() && !suppressDefaultSort)
                {
                    DynamicOrderClause defaultSort = GetDefaultSort();
                    if (defaultSort != null)
                    {
                        query.AddOrderBy(defaultSort);
                    }
                }
            }
            dynamicQuery = query;
        }
        #endregion

        #region Private Methods - validation and resolving
        /// <summary>
        /// Checks that view attributes exist and that they fit OpenAsClass. It then resolves view
        /// attributes, constraints and sorts, rejecting stock attributes in each of the three lists
        /// for ODBC external filters.
        /// </summary>
        private void validateAndResolveFilterQuery()
        {
            classFilterQueryValidator.ValidateIfAtleastOneViewAttributePresentInAFilter(ViewAttributes);
            classFilterQueryValidator.ValidateIfAtleastOneViewAttributeIsInOpenAsClassForFilter(ViewAttributes);
            if (classFilterQueryValidator.IsODBCExternalFilterIsConfiguredWithStockAttributes(ViewAttributes.Select(x => x.DataAddress)))
            {
                throw new Exception("Stock attributes cannot be added as view attributes for ODBC external filter.");
            }

            resolveFilterViewAttributes(_viewAttributes);
            // _constraints is replaced by the resolved copies, which also include any extra
            // constraints from macros, date splits and user-entry rewriting.
            _constraints = resolveAndGetFilterConstraints(Constraints);
            if (classFilterQueryValidator.IsODBCExternalFilterIsConfiguredWithStockAttributes(Constraints.Select(x => x.DataAddress)))
            {
                throw new Exception("Stock attributes cannot be added as constraints for ODBC external filter.");
            }
            resolveAndGetFilterSorts(Sorts, ViewAttributes);
            if (classFilterQueryValidator.IsODBCExternalFilterIsConfiguredWithStockAttributes(Sorts.Select(x => x.DataAddress)))
            {
                throw new Exception("Stock attributes cannot be added as sorts for ODBC external filter.");
            }
        }

        /// <summary>
        /// Examples: "12.97" becomes "12.99" and "97" becomes "99". "197" and "12.197" are
        /// unchanged, because only a whole last segment of 97 is replaced.
        /// </summary>
        private string changeInternalNameToName(string dataAddress)
        {
            // Handle for old filters that have dotted addresses with 97 at the end
            string INTERNAL_NAME_STRING = "97";
            string NAME_STRING = "99";

            if (dataAddress.Contains("."))
            {
                if (dataAddress.EndsWith("." + INTERNAL_NAME_STRING))
                {
                    dataAddress = dataAddress.Substring(0, dataAddress.Length - INTERNAL_NAME_STRING.Length) + NAME_STRING;
                }
            }
            else if (dataAddress.Equals(INTERNAL_NAME_STRING))
            {
                dataAddress = NAME_STRING;
            }
            return dataAddress;
        }

        /// <summary>
        /// Replaces the internal name stock attribute with the name stock attribute in the view attributes and, when the
        /// filter opens as another class and no view attribute relates to that class, adds a selectable view attribute
        /// for the first relationship attribute to it.
        /// </summary>
        /// <param name="addressList"></param>
        private void resolveFilterViewAttributes(CoreObjectList<IFilterViewAttribute> addressList)
        {
            foreach (IFilterViewAttribute filterAttribute in addressList)
            {
                filterAttribute.DataAddress = changeInternalNameToName(filterAttribute.DataAddress);
            }
            long openAsClassId = Filter.OpenAsClass;
            if (openAsClassId > 0)
            {
                bool isRelatedViewAttributePresent = false;
                foreach (IFilterViewAttribute filterAttribute in addressList)
                {
                    if (filterAttribute.GetAttribute().RelatedClassID == openAsClassId)
                    {
                        isRelatedViewAttributePresent = true;
                        break;
                    }
                }
                if (!isRelatedViewAttributePresent)
                {
                    // If no class attribute relates to the open-as class, the ID stays 0 and the
                    // added view attribute gets the address "0".
                    long objectIDAddress = 0;
                    foreach (IAttribute attribute in Filter.Class.Attributes)
                    {
                        if (attribute.RelatedClassID == openAsClassId)
                        {
                            objectIDAddress = attribute.ID;
                            break;
                        }
                    }
                    FilterViewAttribute newAttr = new FilterViewAttribute(Session.DataSourceName, DataObjectHelper)
                    {
                        FilterID = Filter.ID,
                        DataAddress = objectIDAddress.ToString(),
                        HeadingName = string.Empty,
                        Flags = FilterViewAttributeFlags.Selectable
                    };
                    addressList.Add(newAttr);
                }
            }
        }

        private void resolveAndGetFilterSorts(ICoreObjectList<IFilterSort> filterSorts, ICoreObjectList<IFilterViewAttribute> filterViewttributes)
        {
            if (UseDistinct)
            {
                // Post filter the sorts for distinct the next way
                CoreObjectList<IFilterSort> constraints = new CoreObjectList<IFilterSort>();
                foreach (IFilterSort sort in filterSorts)
                {
                    bool foundInViewAttributes = classFilterQueryValidator.ValidateDistinctSort(sort.DataAddress, filterViewttributes);
                    if (!foundInViewAttributes)
                    {
                        constraints.Add(sort);
                    }
                }

                filterSorts = constraints;
            }
        }

        /// <summary>
        /// Returns an ascending order on the first view attribute that can be sorted, or null when
        /// none qualifies. Attributes whose class is the base class always qualify. Others are
        /// skipped when transient, text-like, of unknown class, or of an external class that is not
        /// linked.
        /// </summary>
        private DynamicOrderClause GetDefaultSort()
        {
            DynamicOrderClause defaultSort = null;
            foreach (IFilterViewAttribute filterViewAttribute in ViewAttributes)
            {
                IAttribute attribute = filterViewAttribute.GetAttribute();
                IClass classFromAttribute = getLastAttributesClass(attribute, filterViewAttribute.DataAddress);
                bool useAsDefaultSort = true;
                if (classFromAttribute != Class) // The base class
                {
                    if (attribute.IsTransient || IsAttributeTextFormattedTextOrLongAlpha(attribute))
                    {
                        useAsDefaultSort = false;
                    }

                    else if (classFromAttribute == null)
                    {
                        useAsDefaultSort = false;
                    }
                    else
                    {
                        useAsDefaultSort = !(classFromAttribute.IsExternal && !classFromAttribute.IsLinkedExternal);
                    }
                }

                if (useAsDefaultSort)
                {
                    defaultSort = new FilterOrderClause(DataObjectHelper, filterViewAttribute.DataAddress, Meldanix.Data.OrderType.Ascending, Session.DataSourceName, Class.ID);
                    break;
                }
            }
            return defaultSort;
        }

        /// <summary>
        /// A stock attribute with no class of its own takes its class from the last attribute of
        /// the full dotted address instead.
        /// </summary>
        private IClass getLastAttributesClass(IAttribute lastAttr, string fullDataAddress)
        {

            IClass classFromAttribute = lastAttr.Class;

            //IP 7371064 - if lastAttr refers to stock attribute, then it returns null class
            // and the LastAttribute of the WV Dotted address which is formed from dataaddress refers to an object class in QA environment.
            if (classFromAttribute==null && lastAttr.IsStockAttribute)
            {
                classFromAttribute = (DottedAddressProvider.CreateDottedAddress(Session, Class, fullDataAddress)).GetLastAttributeClass();
            } 
            return classFromAttribute;
        }

        /// <summary>
        /// Text, formatted text, long alpha and long text attributes are kept out of the default
        /// sort.
        /// </summary>
        private bool IsAttributeTextFormattedTextOrLongAlpha(IAttribute attribute)
        {
            return attribute.Type == AttributeType.Text ||
                   attribute.Type == AttributeType.FormattedText ||
                   attribute.Type == AttributeType.LongAlpha ||
                    attribute.IsLongTextAttribute;
        }

        /// <summary>
        /// Checks every attribute along the dotted address, not only the last one.
        /// </summary>
        private bool IsViewAttributeContainsTransientAttribute(IFilterViewAttribute filterViewAttribute)
        {
            foreach (IAttribute attribute in DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(Session, Class, filterViewAttribute.DataAddress))
            {
                if (attribute.IsTransient)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns resolved copies of the given constraints, each followed by any extra constraints
        /// it produced, with date-range and user-entry rewriting applied. The input constraints
        /// themselves are not modified.
        /// </summary>
        private CoreObjectList<IFilterConstraint> resolveAndGetFilterConstraints(ICoreObjectList<IFilterConstraint> constraints)
        {
            CoreObjectList<IFilterConstraint> resolvedConstraints = new CoreObjectList<IFilterConstraint>();
            int count = 0;
            foreach (FilterConstraint constraint in constraints)
            {
                // Since resolveConstraint can alter the data address (such as for Object Type) Should we pass a new constraint above?
                // Just in case others need to iterate over these constraints.
                FilterConstraint newConstraint = new FilterConstraint(Session.DataSourceName, DataObjectHelper)
                {
                    FilterID = Filter.ID,
                    DataAddress = constraint.DataAddress,
                    Operator = constraint.Operator,
                    AttributeValue = constraint.AttributeValue,
                    ConnectorFlags = constraint.ConnectorFlags,
                    GroupingFlags = constraint.GroupingFlags,
                    IsUserEntryConstraint = constraint.IsUserEntryConstraint,
                    IsFilterDataSetSearchConstraint = constraint.IsFilterDataSetSearchConstraint,
                    IsResolved = constraint.IsResolved
                };
                // Scope and paren counts are copied as well, so grouping set earlier survives the
                // copy.
                newConstraint.ConstraintScope = constraint.ConstraintScope;
                newConstraint.LeftParenCount = constraint.LeftParenCount;
                newConstraint.RightParenCount = constraint.RightParenCount;
                // When the original was already resolved, the copy is marked resolved too.
                // resolveConstraint then leaves the copy unchanged instead of expanding its macros
                // or encrypting it a second time.
                if (_resolvedConstraints.Contains(constraint))
                {
                    // Put in the newly resolved constraint
                    _resolvedConstraints.Add(newConstraint);
                }
                // Only the exact address "97" is mapped here; dotted forms are handled only for
                // view attributes, by changeInternalNameToName.
                if (constraint.DataAddress.Equals("97"))
                    newConstraint.DataAddress = "99";

                List<IFilterConstraint> newConstraints = new List<IFilterConstraint>();
                resolveConstraint(Session.DataSourceName, newConstraint, newConstraints);
                resolvedConstraints.Add(newConstraint);
                resolvedConstraints.AddRange(newConstraints);
                count++;
            }
            CoreObjectList<IFilterConstraint> allResolvedConstraints = new CoreObjectList<IFilterConstraint>();
            // Each constraint is added before the formatters run, so a constraint split into a
            // pair is directly followed by its partner. Both formatters act on the same
            // constraint, and the second one sees the first one's changes.
            foreach (var resolvedConstraint in resolvedConstraints)
            {
                allResolvedConstraints.Add(resolvedConstraint);
                tryFormatTheSpecifiedConstraintToIncludeATimeRange(resolvedConstraint, allResolvedConstraints);
                tryFormatUserEntryFilterConstraints(resolvedConstraint, allResolvedConstraints);
            }
            return allResolvedConstraints;
        }

        /// <summary>
        /// Runs at the end of OnBeforeExecuteCore, and once more after a GenerateSQL whose
        /// preparation left the security constraints out (the institution constraint is then
        /// added twice, which selects the same rows). The last existing constraint's connector
        /// is forced to And before anything is appended, so the security and institution
        /// constraints are always ANDed onto the user's conditions and never ORed onto them.
        /// </summary>
        private void applySystemConstraints()
        {
            if (Constraints.Count > 0)
            {
                // ALWAYS remove the trailing connector (ie: a) AND b)) to avoid SQL errors.
                Constraints[Constraints.Count - 1].ConnectorFlags = wvConnector.AndConnector;
            }
            // The security constraints are loaded once and then cached; during a bypassing
            // GenerateSQL the cache holds an empty list instead.
            ICoreObjectList<IFilterConstraint> securityConstraints = getConstraintsFromSecurityAttributes();
            if (securityConstraints.Count > 0)
            {
                ISessionDiagnosticsHelper diagnosticsHelper = LegacyWorkView.GetSessionDiagnosticsHelper(Session,
                    SessionLoggingType.FilterQuery);

                List<IFilterQueryConstraintProps> constraints = new List<IFilterQueryConstraintProps>();
                foreach (FilterConstraint cons in securityConstraints)
                {
                    constraints.Add(new FilterQueryConstraintProps(cons.DataAddress, cons.Operator, cons.AttributeValue,
                                                                   cons.ConnectorFlags, cons.GroupingFlags, false, cons.ConstraintScope));
                    // Each security constraint is written to the session diagnostics log when that
                    // log is on, with "(" and ")" shown for Begin and End grouping and the
                    // connector as AND or OR.
                    if (diagnosticsHelper.LoggingLevel >= 1)
                    {
                        IDottedAddress dottedAddress = DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(Session, Class, cons.DataAddress);
                        diagnosticsHelper.WriteToLog(string.Format("Adding security attribute constraint: {0}{1} {2} \"{3}\"{4} {5}",
                            ((cons.GroupingFlags & wvGrouping.Begin) == wvGrouping.Begin) ? "(" : "",
                            dottedAddress.NamedDottedAddress, cons.Operator, cons.AttributeValue,
                            ((cons.GroupingFlags & wvGrouping.End) == wvGrouping.End) ? ")" : "",
                            cons.ConnectorFlags == wvConnector.AndConnector ? "AND" : "OR"));
                    }
                }
                // All security constraints are added in one batch, so they are scoped and grouped
                // together.
                AddConstraints(constraints);
            }
            addConstraintsForInstitutionToList();
        }

        /// <summary>
        /// Does nothing unless the class is institutional level 3 and the user is not an
        /// institutional super user. Otherwise it adds a constraint that address 56 equals the
        /// user's institution ID, in its own parentheses and with scope Both.
        /// </summary>
        private void addConstraintsForInstitutionToList()
        {
            IInstitutionService instService = DataObjectHelper.ServiceAccess.InstitutionService;
            if (!instService.IsInstitutionalLevel3(Session, Class) || instService.IsInstitutionalSuperUser(Session))
            {
                return;
            }
            long instID = instService.GetUsersInstitutionID(Session);
            List<IFilterQueryConstraintProps> constraints = new List<IFilterQueryConstraintProps>();
            constraints.Add(new FilterQueryConstraintProps("56", wvOperator.Equal, instID.ToString(),
                    wvConnector.AndConnector, wvGrouping.BeginEnd, false, Meldanix.Data.ConstraintScope.Both));
            AddConstraints(constraints);
        }

        /// <summary>
        /// The resolver runs only while the cache is null, and it also sets
        /// _suppressParameterization. A null result is cached as an empty list, so the resolver is
        /// not asked again.
        /// </summary>
        private ICoreObjectList<IFilterConstraint> getConstraintsFromSecurityAttributes()
        {
            if (_constraintsFromSecurityAttributes == null)
            {
                IFilterQuerySecurityAttributeResolver resolver = DataObjectHelper.SecurityAttributeResolverFactory.CreateFilterQuerySecurityAttributeResolver(Session, Filter);
                _constraintsFromSecurityAttributes = resolver.GetConstraints(out _suppressParameterization);
                if (_constraintsFromSecurityAttributes == null)
                {
                    _constraintsFromSecurityAttributes = new CoreObjectList<IFilterConstraint>();
                }
            }
            return _constraintsFromSecurityAttributes;
        }

        #region Private Methods - ResolveConstraint

        private void resolveConstraint(string dataSourceName, IFilterConstraint constraint, IList<IFilterConstraint> additionalConstraints)
        {
            if (_resolvedConstraints.Contains(constraint))
            {
                // Already resolved
                return;
            }
            string value = constraint.AttributeValue;
            string dataAddress = constraint.DataAddress;
            // The provider type is needed only for the Oracle-only ~Empty handling further down.
            DatabaseProvider providerType = Meldanix.Data.Database.OnBaseDatabase.GetDatabaseProvider(Session.DataSourceName);

            IAttribute lastAttribute = WorkViewUtility.GetLastAttributeFromDottedAddress(DataObjectHelper.ProviderAccess, dataSourceName, dataAddress);
            // LongAlpha Equal and NotEqual become CONTAIN and NOTCONTAIN, even when the value is
            // empty.
            updateOperatorForType(constraint, lastAttribute);
            if (value != null && value.Length > 0)
            {
                string newValue = value;

                #region Macros
                bool hasMacros = false;
                IMacroStringManager macroManager = null;
                // A value starting with '~' or '%' goes to the macro manager, which may also add
                // extra constraints to additionalConstraints.
                if (newValue[0] == '~' || newValue[0] == '%')
                {
                    macroManager = _dataObjectHelper.MacroStringManagerFactory.CreateMacroStringManager(this, constraint, additionalConstraints);
                    newValue = macroManager.ResolveMacros(newValue);
                    hasMacros = true;
                }
                #endregion
                // Boolean values are only normalized; every other rewrite below, including the
                // workflow operator change, is skipped for them.
                if (lastAttribute.Type == AttributeType.Boolean)
                {
                    newValue = WorkViewUtility.NormalizeBooleanLiteral(newValue);
                }
                else
                {
                    if (hasMacros)
                    {
                        if (macroManager.ForceWildCardHandling)
                        {
                            newValue = formatWildCardsForConstraint(newValue, lastAttribute.Type, constraint);
                        }
                        // Extra constraints produced by the macro are resolved with the same list;
                        // any already in _resolvedConstraints return at once.
                        if (additionalConstraints != null && additionalConstraints.HasItems())
                        {
                            foreach (IFilterConstraint newConst in additionalConstraints)
                            {
                                resolveConstraint(dataSourceName, newConst, additionalConstraints);
                            }
                        }
                        if (lastAttribute.Type == AttributeType.Date)
                        {
                            // These checks read the original value: "~TODAY" in its first 6
                            // characters or "%D" in its first 2, ignoring case. The resolved date
                            // is written in invariant short form, anything after a space is cut,
                            // and the result is parsed again and written in the current culture's
                            // short form, so only the date remains.
                            if (string.Compare("~Today", 0, value, 0, 6, StringComparison.InvariantCultureIgnoreCase) == 0 ||
                                string.Compare("%D", 0, value, 0, 2, StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                // Handle "smart" dates (like MMM-DD-YYYY, Sql15/14/13 and ODBC) to strip the time
                                // First, chew off the time and replace with NULL (resolves to the present date at midnight)
                                // Oracle will fail if you pass the current culture in to ToString (since converting a date to a
                                // string isnt culture-specific in .net)
                                string normalizedDate = DateTime.Parse(newValue, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault).ToString("d", CultureInfo.InvariantCulture);
                                int pos = normalizedDate.IndexOf(' '); // Incase we ever need to handle time too, just send the time through:
                                if (pos > 0)
                                {
                                    normalizedDate = normalizedDate.Substring(0, pos);
                                }
                                newValue = DateTime.ParseExact(normalizedDate, "d", CultureInfo.InvariantCulture).ToString("d", CultureInfo.CurrentCulture);
                            }
                        }
                        if (constraint.Operator == wvOperator.IN || constraint.Operator == wvOperator.NOTIN)
                        {
                            // An IN or NOTIN macro that resolves to the empty list "()" becomes an
                            // ISNULL or ISNOTNULL test on address "1".
                            if (newValue == "()")
                            {
                                constraint.DataAddress = "1";
                                constraint.Operator = constraint.Operator == wvOperator.IN ? wvOperator.ISNULL : wvOperator.ISNOTNULL;
                            }
                        }
                        // These checks read the unresolved value. "~Null" on any provider, or
                        // "~Empty" on Oracle, turns Equal into ISNULL and NotEqual into ISNOTNULL.
                        if ((String.Compare("~Empty", constraint.AttributeValue, StringComparison.InvariantCultureIgnoreCase) == 0
                                && providerType == DatabaseProvider.Oracle)
                               || (String.Compare("~Null", constraint.AttributeValue, StringComparison.InvariantCultureIgnoreCase) == 0))
                        {
                            if (constraint.Operator == wvOperator.Equal)
                            {
                                constraint.Operator = wvOperator.ISNULL;
                            }
                            else if (constraint.Operator == wvOperator.NotEqual)
                            {
                                constraint.Operator = wvOperator.ISNOTNULL;
                            }
                        }
                        // When the macro yields [NullValueResult] or [NoBaseObjectID],
                        // related-class and numeric-style attributes get the fixed value
                        // -1223334445. Date and DateTime attributes get a fixed early date written
                        // with the current culture. Other types keep the marker text.
                        if (newValue == "[NullValueResult]" || newValue == "[NoBaseObjectID]")
                        {
                            switch (lastAttribute.Type)
                            {
                                case AttributeType.RelatedClass:
                                    newValue = "-1223334445";
                                    break;
                                case AttributeType.Alphanumeric:
                                case AttributeType.External:
                                case AttributeType.Numeric:
                                case AttributeType.Currency:
                                case AttributeType.Decimal:
                                    newValue = "-1223334445";
                                    break;
                                case AttributeType.DateTime:
                                case AttributeType.Date:
                                    DateTime outOfRangeDateTime = new DateTime(1753, 1, 2);
                                    newValue = outOfRangeDateTime.ToString();
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Values without macros get only wildcard handling, which may still change
                        // the operator.
                        newValue = formatWildCardsForConstraint(value, lastAttribute.Type, constraint);
                    }

                    // The check reads the original value and ignores case.
                    if (value.ToUpper().StartsWith("~WORKFLOW"))
                    {
                        // The operator for Workflow is only =/<> and needs to be translated
                        if (constraint.Operator == wvOperator.Equal)
                        {
                            constraint.Operator = wvOperator.IN;
                        }
                        else if (constraint.Operator == wvOperator.NotEqual)
                        {
                            constraint.Operator = wvOperator.NOTIN;
                        }
                    }
                }
                // A null or empty value skips all of this rewriting and keeps its value, but the
                // constraint is still marked resolved.
                constraint.AttributeValue = newValue;
            }
            _resolvedConstraints.Add(constraint);
        }

        private void updateOperatorForType(IFilterConstraint constraint, IAttribute lastAttribute)
        {
            if (lastAttribute.Type == AttributeType.LongAlpha)
            {
                if (constraint.Operator == wvOperator.Equal)
                {
                    constraint.Operator = wvOperator.CONTAIN;
                }
                else if (constraint.Operator == wvOperator.NotEqual)
                {
                    constraint.Operator = wvOperator.NOTCONTAIN;
                }
            }
        }
        /// <summary>
        /// Widens Date and DateTime constraints whose value parses as a date into a time range. A
        /// date-only value at midnight covers the whole day, from 00:00:00.000 to 23:59:59.997. A
        /// value with a time covers its minute; for example, 14:30:20 becomes 14:30:00.000 to
        /// 14:30:59.997.
        /// </summary>
        private void tryFormatTheSpecifiedConstraintToIncludeATimeRange(IFilterConstraint constraint, CoreObjectList<IFilterConstraint> constraintsToAddTo)
        {
            IAttribute lastAttribute = DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(Session, Class,
                constraint.DataAddress).GetLastAttribute(false);
            string value = constraint.AttributeValue;
            DateTime dateTimeFromFilterValue;

            if ((lastAttribute.Type == AttributeType.Date ||
                 lastAttribute.Type == AttributeType.DateTime) &&
                DateTime.TryParse(value, out dateTimeFromFilterValue))
            {
                // A value with no space but a parsed time other than midnight is left unchanged.
                if (!value.Trim().Contains(" "))
                {
                    //it is only a date
                    if (dateTimeFromFilterValue.Hour == 0 && dateTimeFromFilterValue.Minute == 0 && dateTimeFromFilterValue.Second == 0 && dateTimeFromFilterValue.Millisecond == 0)
                    {
                        DateTime lowDateTime = new DateTime(dateTimeFromFilterValue.Year, dateTimeFromFilterValue.Month, dateTimeFromFilterValue.Day, 0, 0, 0, 0);
                        DateTime highDateTime = new DateTime(dateTimeFromFilterValue.Year, dateTimeFromFilterValue.Month, dateTimeFromFilterValue.Day, 23, 59, 59, 997);
                        //Requirement needs te entire day taken into account.  Need to modify the constraint so the time is accounted for

                        splitDateConstraintInMultipleConstraints(constraint, constraintsToAddTo, lowDateTime, highDateTime);
                    }
                }
                else
                {
                    DateTime lowDateTime = new DateTime(dateTimeFromFilterValue.Year, dateTimeFromFilterValue.Month, dateTimeFromFilterValue.Day, dateTimeFromFilterValue.Hour, dateTimeFromFilterValue.Minute, 00, 0);
                    DateTime highDateTime = new DateTime(dateTimeFromFilterValue.Year, dateTimeFromFilterValue.Month, dateTimeFromFilterValue.Day, dateTimeFromFilterValue.Hour, dateTimeFromFilterValue.Minute, 59, 997);
                    splitDateConstraintInMultipleConstraints(constraint, constraintsToAddTo, lowDateTime, highDateTime);
                }
            }
        }

        private void splitDateConstraintInMultipleConstraints(IFilterConstraint constraint, CoreObjectList<IFilterConstraint> constraintsToAddTo, DateTime lowDateTime, DateTime highDateTime)
        {
            // GREATERTHAN and LESSTHANOREQUAL take the low end, while LESSTHAN and
            // GREATERTHANOREQUAL take the high end. Equal and NotEqual become a pair, and any
            // other operator keeps its value.
            if (constraint.Operator == wvOperator.GREATERTHAN || constraint.Operator == wvOperator.LESSTHANOREQUAL)
            {
                constraint.AttributeValue = lowDateTime.ToString();
            }
            else if (constraint.Operator == wvOperator.LESSTHAN || constraint.Operator == wvOperator.GREATERTHANOREQUAL)
            {
                constraint.AttributeValue = highDateTime.ToString();
            }
            else if (constraint.Operator == wvOperator.Equal)
            {
                // Equal becomes >= low And <= high. The added end constraint takes the original
                // connector, so the pair links to the next constraint just as the original did.
                FilterConstraint additionalConstraint = new FilterConstraint(Session.DataSourceName, DataObjectHelper)
                {
                    FilterID = Filter.ID,
                    DataAddress = constraint.DataAddress,
                    Operator = wvOperator.LESSTHANOREQUAL,
                    AttributeValue = highDateTime.ToString(),
                    ConnectorFlags = constraint.ConnectorFlags,
                    GroupingFlags = wvGrouping.End,
                    IsUserEntryConstraint = constraint.IsUserEntryConstraint,
                    IsFilterDataSetSearchConstraint = constraint.IsFilterDataSetSearchConstraint
                };

                constraintsToAddTo.Add(additionalConstraint);
                constraint.Operator = wvOperator.GREATERTHANOREQUAL;
                constraint.AttributeValue = lowDateTime.ToString();
                constraint.ConnectorFlags = wvConnector.AndConnector;
                groupConstraintTogether(constraint, additionalConstraint, constraintsToAddTo);
            }
            else if (constraint.Operator == wvOperator.NotEqual)
            {
                // NotEqual becomes < low Or > high; here too the original connector moves to the
                // added end constraint.
                FilterConstraint additionalConstraint = new FilterConstraint(Session.DataSourceName, DataObjectHelper)
                {
                    FilterID = Filter.ID,
                    DataAddress = constraint.DataAddress,
                    Operator = wvOperator.GREATERTHAN,
                    AttributeValue = highDateTime.ToString(),
                    ConnectorFlags = constraint.ConnectorFlags,
                    GroupingFlags = wvGrouping.End,
                    IsUserEntryConstraint = constraint.IsUserEntryConstraint,
                    IsFilterDataSetSearchConstraint = constraint.IsFilterDataSetSearchConstraint
                };
                constraintsToAddTo.Add(additionalConstraint);

                constraint.Operator = wvOperator.LESSTHAN;
                constraint.AttributeValue = lowDateTime.ToString();
                constraint.ConnectorFlags = wvConnector.OrConnector;
                groupConstraintTogether(constraint, additionalConstraint, constraintsToAddTo);
            }
        }

        private void tryFormatUserEntryFilterConstraints(IFilterConstraint constraint, CoreObjectList<IFilterConstraint> constraintsToAddTo)
        {
            // Only user-entry constraints are rewritten: a boolean "0", an empty user group value,
            // and any other empty value.
            if (constraint.IsUserEntryConstraint)
            {
                IAttribute lastAttribute = DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(Session, Class, constraint.DataAddress).GetLastAttribute(false);
                //IP 7951047 - added logic to check on the Boolean value of object (0,blank,1)
                if (lastAttribute.Type == AttributeType.Boolean && constraint.AttributeValue.Equals("0", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A boolean "0" is made to match nulls as well. Equal becomes (= 0 Or ISNULL)
                    // and NotEqual becomes (<> 0 And ISNOTNULL). Other operators keep their
                    // connector and get an added ISNULL.
                    FilterConstraint additionalConstraint = new FilterConstraint(Session.DataSourceName, DataObjectHelper)
                    {
                        FilterID = Filter.ID,
                        DataAddress = constraint.DataAddress,
                        Operator = wvOperator.ISNULL,
                        AttributeValue = string.Empty,
                        ConnectorFlags = constraint.ConnectorFlags,
                        GroupingFlags = wvGrouping.End,
                        IsUserEntryConstraint = constraint.IsUserEntryConstraint,
                        IsFilterDataSetSearchConstraint = constraint.IsFilterDataSetSearchConstraint
                    };
                    constraintsToAddTo.Add(additionalConstraint);
                    if (constraint.Operator == wvOperator.Equal)
                    {
                        constraint.ConnectorFlags = wvConnector.OrConnector;
                        additionalConstraint.Operator = wvOperator.ISNULL;
                    }
                    else if (constraint.Operator == wvOperator.NotEqual)
                    {
                        constraint.ConnectorFlags = wvConnector.AndConnector;
                        additionalConstraint.Operator = wvOperator.ISNOTNULL;
                    }
                    constraint.AttributeValue = "0";
                    groupConstraintTogether(constraint, additionalConstraint, constraintsToAddTo);
                }
                else if (lastAttribute.Type == AttributeType.UserGroup && string.IsNullOrEmpty(constraint.AttributeValue))
                {
                    // An empty user group value becomes (= empty Or ISNULL) for Equal and (<>
                    // empty Or ISNOTNULL) for NotEqual.
                    FilterConstraint additionalConstraint = new FilterConstraint(Session.DataSourceName, DataObjectHelper)
                    {
                        FilterID = Filter.ID,
                        DataAddress = constraint.DataAddress,
                        Operator = wvOperator.ISNULL,
                        AttributeValue = string.Empty,
                        ConnectorFlags = constraint.ConnectorFlags,
                        GroupingFlags = wvGrouping.End,
                        IsUserEntryConstraint = constraint.IsUserEntryConstraint,
                        IsFilterDataSetSearchConstraint = constraint.IsFilterDataSetSearchConstraint
                    };
                    constraintsToAddTo.Add(additionalConstraint);

                    if (constraint.Operator == wvOperator.Equal)
                    {
                        additionalConstraint.Operator = wvOperator.ISNULL;
                    }
                    else if (constraint.Operator == wvOperator.NotEqual)
                    {
                        additionalConstraint.Operator = wvOperator.ISNOTNULL;
                    }
                    constraint.AttributeValue = string.Empty;
                    constraint.ConnectorFlags = wvConnector.OrConnector;
                    groupConstraintTogether(constraint, additionalConstraint, constraintsToAddTo);
                }
                else if (string.IsNullOrEmpty(constraint.AttributeValue))
                {
                    // Any other empty value becomes an ISNULL or ISNOTNULL test on the same
                    // constraint, with no constraint added.
                    if (constraint.Operator == wvOperator.Equal)
                    {
                        constraint.Operator = wvOperator.ISNULL;
                    }
                    else if (constraint.Operator == wvOperator.NotEqual)
                    {
                        constraint.Operator = wvOperator.ISNOTNULL;
                    }
                }
            }
        }

        /// <summary>
        /// Puts a constraint and its added partner in parentheses. NoParens becomes Begin, matching
        /// the partner's End. An existing Begin or BeginEnd gets one more left paren, so an outer
        /// group it opened stays open. Its right parens move to the partner, so any group that
        /// closed on it now closes after the pair.
        /// </summary>
        private void groupConstraintTogether(IFilterConstraint constraint, FilterConstraint endConstraint, CoreObjectList<IFilterConstraint> constraintsToAddTo)
        {
            if (constraint.GroupingFlags == wvGrouping.Begin)
            {
                constraint.LeftParenCount++;
            }
            else if (constraint.GroupingFlags == wvGrouping.BeginEnd)
            {
                constraint.GroupingFlags = wvGrouping.Begin;
                constraint.LeftParenCount++;
            }
            else
            {
                constraint.GroupingFlags = wvGrouping.Begin;
            }
            // A FilterDataSetOnly constraint becomes Both, and the partner takes FilterDataSetOnly
            // instead.
            if (constraint.ConstraintScope == ConstraintScope.FilterDataSetOnly)
            {
                constraint.ConstraintScope = ConstraintScope.Both;
                endConstraint.ConstraintScope = ConstraintScope.FilterDataSetOnly;
            }
            endConstraint.RightParenCount += constraint.RightParenCount;
            constraint.RightParenCount = 0;
        }


        private string formatWildCardsForConstraint(string value, AttributeType attributeType, IFilterConstraint constraintToUpdate)
        {
            string newValue = value;

            // A value containing '*' or '?', an encrypted type, or a Text attribute turns Equal
            // into CONTAIN and NotEqual into NOTCONTAIN.
            if (value.Contains("*") || value.Contains("?") || attributeType.IsEncrypted() || attributeType == AttributeType.Text)
            {
                if (constraintToUpdate.Operator == wvOperator.Equal)
                {
                    constraintToUpdate.Operator = wvOperator.CONTAIN;
                }
                else if (constraintToUpdate.Operator == wvOperator.NotEqual)
                {
                    constraintToUpdate.Operator = wvOperator.NOTCONTAIN;
                }

                // this is part of the ODBC support
                if (this.Filter.IsOdbcExternalFilter)
                {
                    // ODBC external filters use '%' in place of '*', so "ab*" becomes "ab%".
                    newValue = value.Replace("*", "%");
                }
                // Text values without a leading or trailing '*' are wrapped, so "abc" becomes
                // "*abc*".
                if (attributeType == AttributeType.Text && !value.StartsWith("*") && !value.EndsWith("*"))
                {
                    newValue = "*" + value + "*";
                }

                if (attributeType.IsEncrypted() && !constraintToUpdate.IsResolved)
                {
                    // We can only encrypt the value if we are sure value is a TextConstant constraint (KeyType Lookup
                    // may come through here too, so is the IsResolved property.)
                    newValue = DataObjectHelper.ServiceAccess.AttributeEncryptionService.EncryptAttributeValue(constraintToUpdate.LastAttribute, value);
                    // The value has been encrypted, mark the constraint to stop macro manager from resolving it twice
                    // (and we dont want to re-encrypt it!)
                    constraintToUpdate.IsResolved = true;
                }
            }

            return newValue;
        }
        #endregion

        /// <summary>
        /// While alive, it replaces the cached security constraints with an empty list; on Dispose
        /// it puts the original reference back, which may be null.
        /// </summary>
        private class SecurityAttributeOverride : IDisposable
        {
            private readonly ICoreObjectList<IFilterConstraint> _originalValue;

            private readonly ClassFilterQuery _classFilterQuery;

            public SecurityAttributeOverride(ClassFilterQuery filterQuery)
            {
                Guard.VerifyArgumentNotNull(filterQuery, "filterQuery");
                _originalValue = filterQuery._constraintsFromSecurityAttributes;

                _classFilterQuery = filterQuery;
                // Because the replacement list is non-null, getConstraintsFromSecurityAttributes
                // does not call the resolver during the override and leaves
                // _suppressParameterization unchanged.
                _classFilterQuery._constraintsFromSecurityAttributes = new CoreObjectList<IFilterConstraint>();
            }

            public void Dispose()
            {
                _classFilterQuery._constraintsFromSecurityAttributes = _originalValue;
            }
        }

        #endregion
    }
}
