/*
 * Keeps the state of one filter's query for one session: the sorts and constraints last applied,
 * the query results, the pagination position, the full list of result IDs and three public flags.
 * Instances are stored in a CacheMap held in session state under FilterCacheKeys.FilterQueryKey
 * and keyed by the filter GUID. writeToCache is what puts an instance there, retrieveFromCache
 * looks it up, and either removeFromCache takes it out again. constraintsHaveChangedSinceLastCache
 * compares incoming sorts and constraints with the stored ones to tell whether the cached results
 * still fit the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts;
using Meldanix.Common.Core;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    class FilterQueryResultsCache
    {
        private Dictionary<string, SortType> _sorts;
        private List<JSONFilterConstraint> _constraints;
        private IQueryResults _queryResults;
        private PaginationDetails _paginationDetails;
        private List<string> _fullIDList;
        private string _filterGUID;
        private ISession _session;

        public bool hasInteractedWithFilter = false;
        public bool filterIsStale = false;
        public bool needInMemorySort = false;

        public FilterQueryResultsCache(ISession session, string filterGUID)
        {
            _filterGUID = filterGUID;
            _session = session;
            _sorts = new Dictionary<string, SortType>();
            _constraints = new List<JSONFilterConstraint>();
            // Pagination starts with zero items, so numberOfPages reports 1 and the current page
            // is 1 until a count is set.
            _paginationDetails = new PaginationDetails(0);
            _fullIDList = new List<string>();
        }
        
        public Dictionary<string, SortType> Sorts
        {
            get
            {
                return _sorts;
            }
            set
            {
                _sorts = value;
            }
        }
        public List<JSONFilterConstraint> Constraints
        {
            get
            {
                return _constraints;
            }
            set
            {
                _constraints = value;
            }
        }
        public IQueryResults results
        {
            get
            {
                return _queryResults;
            }
            set
            {
                _queryResults = value;
            }
        }
        public PaginationDetails paginationDetails
        {
            get
            {
                return _paginationDetails;
            }
            set
            {
                _paginationDetails = value;
            }
        }
        public List<string> fullIDList
        {
            get
            {
                return _fullIDList;
            }
            set
            {
                _fullIDList = value;
            }
        }
        /// <summary>
        /// Returns null when the session has no filter map yet or the map holds nothing under
        /// filterGuid, so callers must check before use.
        /// </summary>
        public static FilterQueryResultsCache retrieveFromCache(ISession session, string filterGuid)
        {
            FilterQueryResultsCache returnObject = null;
            Meldanix.Core.CacheMap cacheMap = null;

            if (ServiceProvider.GetRequiredService<ISessionStateService>().TryGetItem(session, FilterCacheKeys.FilterQueryKey, out cacheMap))
            {
                cacheMap.TryGetValue(filterGuid, out returnObject);
            }

            return returnObject;
        }

        /// <summary>
        /// Unlike the instance overload, this reads the map directly from the concrete Session's
        /// Cache with the key cast to CacheKey. It returns false when the map is absent or the GUID
        /// is not in it.
        /// </summary>
        public static bool removeFromCache(Meldanix.Core.Session session, string filterGuid)
        {
            bool returnValue = false;
            Meldanix.Core.CacheMap cacheMap = null;

            if (session.Cache.TryGetItem((Meldanix.Core.CacheKey)FilterCacheKeys.FilterQueryKey, out cacheMap))
            {
                Object queryThatWasDeleted;
                returnValue = cacheMap.TryRemove(filterGuid, out queryThatWasDeleted);
            }
            return returnValue;
        }
        /// <summary>
        /// Removes this instance's own entry through its stored session and GUID, and returns false
        /// when either the map or the entry is missing.
        /// </summary>
        public bool removeFromCache()
        {
            bool removed = false;
            var stateService = ServiceProvider.GetRequiredService<ISessionStateService>();
            Meldanix.Core.CacheMap cacheMap;
            if (stateService.TryGetItem(_session, FilterCacheKeys.FilterQueryKey, out cacheMap))
            {
                object queryThatWasDeleted;
                removed = cacheMap.TryRemove(_filterGUID, out queryThatWasDeleted);
            }
            return removed;
        }

        public void writeToCache()
        {
            var stateService = ServiceProvider.GetRequiredService<ISessionStateService>();
            Meldanix.Core.CacheMap cacheMap;
            // When the session already has a map, the instance is added to it and the method
            // returns. Only on first use is a new map created, filled and registered with the
            // session.
            if (stateService.TryGetItem(_session, FilterCacheKeys.FilterQueryKey, out cacheMap))
            {
                cacheMap.TryAdd(_filterGUID, this);
                return;
            }

            cacheMap = new Meldanix.Core.CacheMap();
            cacheMap.TryAdd(_filterGUID, this);
            stateService.AddItem(_session, FilterCacheKeys.FilterQueryKey, cacheMap);
        }
        /// <summary>
        /// Returns true when the incoming sorts or constraints differ from the cached ones. Null
        /// arguments count as empty, and null cached properties are replaced here with empty
        /// collections, so calling this can modify the cache.
        /// </summary>
        public bool constraintsHaveChangedSinceLastCache(Dictionary<string, SortType> sorts, List<JSONFilterConstraint> constraints)
        {
            bool constraintsChanged = false;
            if (sorts == null ) {
                sorts = new Dictionary<string, SortType>();
            }
            if (Sorts == null)
            {
                Sorts = new Dictionary<string, SortType>();
            }
            if (constraints == null)
            {
                constraints = new List<JSONFilterConstraint>();
            }
            if (Constraints == null)
            {
                Constraints = new List<JSONFilterConstraint>();
            }
        
            //easy check first
            if (Sorts.Count != sorts.Count)
            {
                constraintsChanged = true;
            }
            else
            {
                // With equal counts, both dictionaries are sorted by key and compared pair by
                // pair, key and value, so insertion order does not matter. For example, cached
                // {Name: ascending} against incoming {Name: descending} has a count of 1 on each
                // side but unequal pairs, so the result is true.
                constraintsChanged = !Sorts.OrderBy(pair => pair.Key).SequenceEqual(sorts.OrderBy(pair => pair.Key));
            }
            // Constraints count as changed when the counts differ or when any cached constraint is
            // missing from the incoming list under JSONFilterConstraint's default equality.
            bool constraintsChangedOnlyAdditiveOrRemove = Constraints.Count != constraints.Count;
            constraintsChangedOnlyAdditiveOrRemove |= Constraints.Except(constraints).ToList().Count != 0;
          
             constraintsChanged |= constraintsChangedOnlyAdditiveOrRemove;
            return constraintsChanged;
            
        }
        /// <summary>
        /// True as soon as results has been given a non-null value.
        /// </summary>
        public bool hasResults()
        {
            return _queryResults != null;
        }
    }
}
