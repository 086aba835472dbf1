using System;
using System.Collections.Generic;
using System.Data.Common;
using Meldanix.Data;
using Meldanix.WorkView.Shared.Models;

namespace Meldanix.WorkView
{
    /// <summary>
    /// A runnable query built from a filter. Constraints, sorts and view attributes may be added or
    /// removed before running. Execute, ExecuteForCount and ExecuteCursor all use the current
    /// state, so set up the query before calling them. ClearConstraints lets the same instance be
    /// reused for another request.
    /// </summary>
    public interface IFilterQuery
    {
        #region Public Properties
        /// <summary>
        /// Returns the session associated with this instance of the IFilterQuery.
        /// </summary>
        ISession Session { get; }

        /// <summary>
        /// Gets the ID of the object that this wrapper is applied against.
        /// </summary>
        long BaseObjectID { get; }

        /// <summary>
        /// Gets the ID of the class that this wrapper is applied against.
        /// </summary>
        long BaseClassID { get; }

        /// <summary>
        /// True if the user wants to cache result set for objects.
        /// </summary>
        bool IsCacheable { get; set; }
        /// <summary>
        /// Gets or sets the value of IFilter.
        /// </summary>
        /// <returns>
        /// The value of IFilter.
        /// </returns>
        IFilter Filter { get; set; }
        /// <summary>
        /// Gets Class for this filter query.
        /// </summary>
        /// <returns>
        /// The IClass for the filter query.
        /// </returns>
        IClass Class { get; }
        /// <summary>
        /// Gets or sets BaseObject.
        /// </summary>
        /// <returns>
        /// The value of IObject that represents the base object of 
        /// this filter query.
        /// </returns>
        SimpleObject BaseObject { get; }
        /// <summary>
        /// Gets the ICoreObjectList of IConstraint.
        /// </summary>
        /// <returns>
        /// An ICoreObjectList of IConstraint.
        /// </returns>
        ICoreObjectList<IFilterConstraint> Constraints { get; }
        /// <summary>
        /// Gets the list of IFilterSort associated with this filter query.
        /// </summary>
        ICoreObjectList<IFilterSort> Sorts { get; }
        /// <summary>
        /// Constraint models keyed by dotted address, so several constraints on one address are
        /// kept together.
        /// </summary>
        Dictionary<string, List<ConstraintModel>> DottedAddressConstraints { get; }
        /// <summary>
        /// Gets or sets TransientRequiredAddresses.
        /// </summary>
        /// <returns>
        /// The value of IList of string.
        /// </returns>
        IList<string> TransientRequiredAddresses { get; set; }

        /// <summary>
        /// Gets or sets the value of ISameClassAssociationFilterQueryInformation.
        /// </summary>
        /// <returns>
        /// The value of ISameClassAssociationFilterQueryInformation.
        /// </returns>
        ISameClassAssociationFilterQueryInformation SameClassAssociationInformation { get; set; }

        /// <summary>
        /// Gets the ICoreObjectList of IFilterViewAttribute.
        /// </summary>
        /// <returns>
        /// An ICoreObjectList of IFilterViewAttribute.
        /// </returns>
        ICoreObjectList<IFilterViewAttribute> ViewAttributes { get; }

        /// <summary>
        /// Gets or sets the value of ObjectStatus.
        /// </summary>
        /// <returns>
        /// The value of ObjectStatus.
        /// </returns>
        ObjectStatus ActiveStatusMatch { get; set; }
        /// <summary>
        /// Per-execution override for the filter's UseDistinct.
        /// </summary>
        bool UseDistinct { get; set; }
        /// <summary>
        /// When true, formatted text values are included in the results.
        /// </summary>
        bool IncludeFormattedText { get; set; }
        #endregion // Public Properties

        #region Public Methods
        /// <summary>
        /// Called to add a filter view attribute to the filter.
        /// 
        /// AddViewAttribute adds a IFilterViewAttribute to the underlying rmfilter that this
        /// IFilterQuery represents. It "adds" rows to rmfilterviewattribute.
        /// </summary>
        /// <param name="dottedAddress">Dotted address.</param>
        /// <param name="heading">Header.</param>
        /// <param name="isDisplayAttribute">represents a field that is part of the
        /// result of a query, as opposed to just a field that is NOT requested
        /// as part of the result of a query.</param>
        /// <exception cref="InvalidOperationException">Invalid Dotted Address.</exception>
        /// <exception cref="insufficientResourcesException">Insufficient resources.</exception>
        /// <exception cref="ApplicationException">Internal error.</exception>
        /// <returns>The added filter view attribute.</returns>
        [Obsolete("This method is deprecated, please use AddViewAttribute(IDottedAddress dottedAddress, string heading, bool isDisplayAttribute = true) instead.")]
        IFilterViewAttribute AddViewAttribute(
            string dottedAddress,
            string heading,
            bool isDisplayAttribute = true);

        /// <summary>
        /// Called to add a filter view attribute to the filter.
        /// 
        /// AddViewAttribute adds a IFilterViewAttribute to the underlying rmfilter that this
        /// IFilterQuery represents. It "adds" rows to rmfilterviewattribute.
        /// </summary>
        /// <param name="dottedAddress">Dotted address.</param>
        /// <param name="heading">Header.</param>
        /// <param name="isDisplayAttribute">represents a field that is part of the
        /// result of a query, as opposed to just a field that is NOT requested
        /// as part of the result of a query.</param>
        /// <exception cref="InvalidOperationException">Invalid Dotted Address.</exception>
        /// <exception cref="insufficientResourcesException">Insufficient resources.</exception>
        /// <exception cref="ApplicationException">Internal error.</exception>
        /// <returns>The added filter view attribute.</returns>
        IFilterViewAttribute AddViewAttribute(
            IDottedAddress dottedAddress,
            string heading,
            bool isDisplayAttribute = true);

        /// <summary>
        /// Clears all of the constraints that have been added to the query.
        /// This allows the query to be used for another request.
        /// </summary>
        void ClearConstraints();

        /// <summary>
        /// Adds a search constraint to the query.  The constraint is simple
        /// as to not allow any complex comparisons.  If more complex constraints are needed
        /// see the CreateConstraintFromXML method.
        /// </summary>
        /// <remarks>
        /// This overload only works for non-string attributes.  Overloads are available in the
        /// API which work with string attributes.
        /// </remarks>
        /// <param name="dottedAddress">Attribute plus any parent attributes being searched.</param>
        /// <param name="op">Operator to use in the query.</param>
        /// <param name="value">The criteria value used for the constraint.</param>
        /// <param name="connector">And or Or.  If using a truth table query
        /// the truth table will supersede the connector.  If null and not a truth table,
        /// And will be used as the default.</param>
        /// <param name="grouping">How the constraints are grouped.  If a truth
        /// table exists this will be ignored.</param>
        /// <exception cref="ApplicationException">Application Exceptions.</exception>
        /// <example>AddConstraint( "Indexer.Value", wvOperator.Equals, 16 )</example>
        IFilterConstraint AddConstraint(
            string dottedAddress,
            wvOperator op,
            object value,
            wvConnector connector = wvConnector.AndConnector,
            wvGrouping grouping = wvGrouping.NoParens);

        /// <summary>
        /// Adds a constraint to the list of constraints that will be processed with conjunctive normal form against a table of connectors (AND/OR)
        /// </summary>
        /// <param name="constraintPropsList">The properties objects that represent the constraint truth table to be applied.</param>
        void AddConstraints(IList<IFilterQueryConstraintProps> constraintPropsList);

        /// <summary>
        /// Adds a constraint to the list of constraints that will be processed with conjunctive normal form against a table of connectors (AND/OR)
        /// </summary>
        /// <param name="props">The properties object that represents the constraint to be applied.</param>
        IFilterConstraint AddConstraint(IFilterQueryConstraintProps props);

        /// <summary>
        /// Adds IFilterConstraint.
        /// </summary>
        /// <param name="constraint">IFilterConstraint object.</param>
        void AddConstraint(IFilterConstraint constraint);
        
        /// <summary>
        /// Passes in an array of values to be used for search on a set of search
        /// terms.
        /// 
        /// For Example...
        /// of={"X","Z"}
        /// would process the array like...
        /// attr='X' OR attr='Z'
        /// </summary>
        /// <param name="dottedAddress">Attribute plus any parent attributes being searched.</param>
        /// <param name="op">The operator the user wants to use in the query.</param>
        /// <param name="valueArray">Set of Specified values to search against.</param>
        /// <param name="finalConnector">AND or OR.</param>
        ICoreObjectList<IFilterConstraint> AddConstraint(
            string dottedAddress,
            wvOperator op,
            Array valueArray,
            wvConnector finalConnector = wvConnector.AndConnector);

        /// <summary>
        /// Creates a new IFilterConstraint using the IDocTypeAssociation(TypeKey) and the IObject  for the criteria that
        /// is dumped into the query.  Provides the querying criteria used by a DTA.
        /// </summary>
        /// <remarks>
        /// Docfolders group documents by doctypes.  It might be useful to query documents 
        /// for a particular object on the server by doctype.  You can iterate the 
        /// Associations of the objects class and add each of the IDocTypeAssociation constraints
        /// for a given object to the query.
        /// </remarks>
        /// <param name="docTypeAssociation">The DTA you are interested in querying against.  Type key for this DTA.</param>
        /// <param name="docID">The object id of the object you want to query documents for.</param>
        ICoreObjectList<IFilterConstraint> AddDTAConstraintForDocument(IDocTypeAssociation docTypeAssociation, long docID);

        /// <summary>
        /// Date constraint whose value is given as a string. The same connector and grouping
        /// defaults as AddConstraint apply.
        /// </summary>
        void AddDateConstraint(
            string dottedAddress,
            wvOperator op,
            string value,
            wvConnector connector = wvConnector.AndConnector,
            wvGrouping grouping = wvGrouping.NoParens);

        /// <summary>
        /// Returns false when the constraint was not part of this query.
        /// </summary>
        bool RemoveConstraint(IFilterConstraint filterConstraint);

        /// <summary>
        /// Adds a sort that will be applied both ascending and descending(passed via param)
        /// This maps to 'BY' in webquery and enables an orderby clause to be applied to the query.
        /// </summary>
        /// <param name="dottedAddress">The DottedAddress: mandatory.</param>
        /// <param name="sortType">The sorttype of either ascending or descending; ascending when not given.</param>
        /// <exception cref="ArgumentNullException">Thrown if DottedAddress is empty or null.</exception>
        /// <exception cref="ObjectNotFoundException">Thrown if the dotted address is invalid.</exception>
        IFilterSort AddSort(string dottedAddress, SortType sortType = SortType.ASC);

        /// <summary>
        /// Removes runtime sorts and fixed sorts alike, so the results come back in an unspecified
        /// order.
        /// </summary>
        void RemoveAllSorts();

        /// <summary>
        /// This overload works with a request model.  It handles both Basic and Summary requests.
        /// </summary>
        /// <param name="props">Your Summary Props or Basic Props</param>        
        IQueryResults ExecuteForSummary(string props);

        /// <summary>
        /// Creates EQL constraints for the related class and object.  Then it inserts those constraints into the filter query.
        /// After this call, execution should be called to get results.
        /// </summary>
        /// <param name="classID">Related class id.</param>
        /// <param name="objectID">Related object id.</param>
        /// <param name="baseObjectMode">Search mode produced.  The default of which is NoConstraint.</param>
        /// <param name="suppressException">Suppress the exception due to a duplicate association.</param>
        /// <param name="sourceAttributeId">If a value is supplied, the attribute is used to tell WV how to query.</param>
        void ConstrainToRelatedObject(long classID, long objectID, FilterExecution_BaseObjectMode? baseObjectMode = null, bool suppressException = false, long sourceAttributeId = 0L);

        /// <summary>
        /// Forces the query to run as if the filter was a same class association.  Will result in a Perpetuity query execution.
        /// </summary>
        /// <param name="classId">Class associated with the filter.</param>
        void ForceQueryToRunAsSameClassAssociation(long classId);

        /// <summary>
        /// Used to return data for in place editing control.
        /// </summary>
        /// <param name="dottedAddress">The underlying attribute address to search for lookahead results.  The attribute must be a text attribute</param>
        /// <param name="requestedMaxResults">The requested maximum number of results.  If null, the configured default value will be returned. See
        ///   [Maximum Number of Search Results for Browse and Lookahead].</param>
        LookaheadConstraintResultListModel GetFormattedLookaheadResults(string dottedAddress, long? requestedMaxResults = null);

        /// <summary>
        /// Generates the SQL statement for this filter query.
        /// </summary>
        string GenerateSQL(long maxResults = -1, bool bypassSecurityAttributes = false);

        /// <summary>
        /// A maxResults of -1 means no explicit limit is passed, so the configured default applies.
        /// The legacy flag chooses the older result shape.
        /// </summary>
        IQueryResults Execute(long maxResults = -1, bool useLegacyQueryResults = false);

        /// <summary>
        /// Gets only a count representing the size of the FilterQuery execution without returning all of the data
        /// </summary>
        /// <returns>The count of results returned with this filter query execution</returns>
        long ExecuteForCount();

        /// <summary>
        /// Returns a DbDataReader result set of the query.
        /// </summary>
        IQueryResultsCursor ExecuteCursor();

        /// <summary>
        /// Gets a dictionary between an attribute's named dotted address as the 'key' and heading (The name of the attribute view column on the result set) as the 'value'.
        /// 
        /// This method is useful in checking that a specified attribute we are querying results for from Entry constraints is participating in the 'view' of the result set.
        /// 
        /// If it is not, any objects/entities returned from a call to IFilterQuery's Execute method will not know about the column.  Passing in the heading of a view attribute into 
        /// this method provides the name of the attribute.
        /// </summary>
        Dictionary<string, string> GetFilterHeadingMap();

        /// <summary>
        /// Ensures that the object id is resolved for results whose columns hold composite key representations of object ids.
        /// </summary>
        void EnsureObjectIdIsResolvedForCompositeKeyResults();
        #endregion // Public Methods
    }
}
