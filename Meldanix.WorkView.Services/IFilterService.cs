/*
 * Creates, inserts, updates and deletes filters and their parts: constraints, entry attributes,
 * sorts, view attributes, sub-filters and sub-filter constraints. Part instances are built from a
 * data source name, a filter ID and a dotted address. They are stored through session-taking
 * insert methods, which have plural forms for lists. Other members find a filter by name in a
 * given context or by partial name, and turn query results into an IN clause value.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// The members of FilterService that its callers use.
    /// </summary>
    public interface IFilterService
    {
        /// <summary>
        /// Unlike CreateAndInsertFilter, this takes a session and a full-text flag, and the filter
        /// it makes is user-defined.
        /// </summary>
        IFilter CreateAndInsertUserDefinedFilter( ISession session, string name, long classId, bool fullTextSearchEnabled );
        /// <summary>
        /// The object ID and name are added as view attributes unless false is passed.
        /// </summary>
        IFilter CreateFilterInstance( string dataSourceName, long classID, bool includeObjectIdAndNameAsViewAttributes = true );
        IFilter CreateAndInsertFilter( string dataSourceName, string name, long classId );
        void InsertFilter( ISession session, IFilter filter );
        void UpdateFilter( ISession session, IFilter filter );
        /// <summary>
        /// Takes the filter's view attributes, entry attributes, constraints and sorts with it, all
        /// as property objects.
        /// </summary>
        void UpdateFilter( ISession session, IFilter filter, IEnumerable<IFilterViewAttributeProperties> viewAttributes, IEnumerable<IFilterEntryAttributeProperties> entryAttributes, IEnumerable<IFilterConstraintProperties> filterConstraints, IEnumerable<IFilterSortProperties> filterSorts );
        void DeleteFilter( ISession session, IFilter filter );
        /// <summary>
        /// Takes the whole filter and removes its sub-filter items, as a separate call from
        /// DeleteFilter.
        /// </summary>
        void DeleteSubFilterItems( ISession session, IFilter filter );
        IFilterConstraint CreateFilterConstraintInstance( string dataSourceName, long filterID, string dottedAddress );
        /// <summary>
        /// Insert and update take the Properties interface, while delete takes the full
        /// IFilterConstraint. Entry attributes, sorts and view attributes follow the same split.
        /// </summary>
        void InsertFilterConstraint( ISession session, IFilterConstraintProperties filterConstraint );
        void InsertFilterConstraints( ISession session, IEnumerable<IFilterConstraintProperties> filterConstraints );
        void UpdateFilterConstraint( ISession session, IFilterConstraintProperties filterConstraint );
        void DeleteFilterConstraint( ISession session, IFilterConstraint filterConstraint );
        void InsertFilterEntryAttribute( ISession session, IFilterEntryAttributeProperties filterEntryAttribute );
        void InsertFilterEntryAttributes( ISession session, IEnumerable<IFilterEntryAttributeProperties> filterEntryAttributes );
        void UpdateFilterEntryAttribute( ISession session, IFilterEntryAttributeProperties filterEntryAttribute );
        void DeleteFilterEntryAttribute( ISession session, IFilterEntryAttribute filterEntryAttribute );
        /// <summary>
        /// useSequenceID defaults to 0 when omitted.
        /// </summary>
        IFilterSort CreateFilterSortInstance( string dataSourceName, long filterID, string dottedAddress, SortType sortType, long useSequenceID = 0 );
        void InsertFilterSort( ISession session, IFilterSortProperties filterSort );
        void InsertFilterSorts( ISession session, IEnumerable<IFilterSortProperties> filterSorts );
        void UpdateFilterSort( ISession session, IFilterSortProperties filterSort );
        void DeleteFilterSort( ISession session, IFilterSort filterSort );
        IFilterViewAttribute CreateFilterViewAttributeInstance( string dataSourceName, long filterID, string dottedAddress );
        /// <summary>
        /// Same as the overload above, but takes the filter itself instead of its ID.
        /// </summary>
        IFilterViewAttribute CreateFilterViewAttributeInstance( string dataSourceName, IFilter filter, string dottedAddress );
        void InsertFilterViewAttribute( ISession session, IFilterViewAttributeProperties filterViewAttribute );
        void InsertFilterViewAttributes( ISession session, IEnumerable<IFilterViewAttributeProperties> filterViewAttributes );
        void UpdateFilterViewAttribute( ISession session, IFilterViewAttributeProperties filterViewAttribute );
        void DeleteFilterViewAttribute( ISession session, IFilterViewAttribute filterViewAttribute );
        /// <summary>
        /// objectContext and applicationContext are optional and default to null.
        /// </summary>
        IFilter ResolveFilterFromContextAndFilterName( ISession session, string filterName, object objectContext = null, IApplication applicationContext = null );
        /// <summary>
        /// Searches a list the caller supplies, with no session or data source.
        /// </summary>
        ICoreObjectList<IFilter> GetFiltersFromPartialName( ICoreObjectList<IFilter> sourceList, string partialName );
        /// <summary>
        /// Sub-filters and their constraints are passed as whole objects to insert, update and
        /// delete, with no Properties split.
        /// </summary>
        void InsertSubFilter( ISession session, ISubFilter subFilter );
        void UpdateSubFilter( ISession session, ISubFilter subfilter );
        void DeleteSubFilter( ISession session, ISubFilter subFilter );
        void InsertSubFilterConstraint( ISession session, ISubFilterConstraint subFilterConstraint );
        void UpdateSubFilterConstraint( ISession session, ISubFilterConstraint subfilterConstraint );
        void DeleteSubFilterConstraint( ISession session, ISubFilterConstraint subFilterConstraint );
        /// <summary>
        /// Takes query results and returns one string for use as an IN clause value.
        /// </summary>
        string CreateInClauseValueFromQueryResults( ISession session, IQueryResults qr );
    }
}
