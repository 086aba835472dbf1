/*
 * Builds lookup maps from the association tables of a data source, each mapping one id to the ids
 * linked to it. Every public Build method validates the data source name, opens a new database
 * context and runs one of the prebuilt queries held in the fields. It then passes the rows, with a
 * projection lambda, to fillAssociationMap or FillAssociationMapWithTuples, which group the
 * projected pairs by key and drop duplicate values. The resource map builds a two-level dictionary
 * inline instead. Most queries sort by the grouping column, so consecutive rows share a key and
 * the helpers only look up the dictionary when the key changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.WorkView.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
public class AssociationMapDataAccess : DataAccessBase, IAssociationMapDataAccess
{

    /// <summary>
    /// Ordered by application id, then sequence id, so each application's class list comes out in
    /// sequence order.
    /// </summary>
    private IQuery _getAllAppClasses = Select.From<rmapplicationclasses>().OrderAscendingBy.Column(rmapplicationclasses.Columns.RMAPPLICATIONID).OrderAscendingBy.Column(rmapplicationclasses.Columns.SEQUENCEID).EndQuery;

    private IQuery _getAllAppFilterBars = Select.From<rmapplicationfilterbars>().OrderAscendingBy.Column(rmapplicationfilterbars.Columns.RMAPPLICATIONID).OrderAscendingBy.Column(rmapplicationfilterbars.Columns.SEQUENCEID).EndQuery;

    /// <summary>
    /// Ordered by sequence id only, so rows for one class need not be adjacent; grouping still
    /// works because fillAssociationMap fetches the existing list again whenever the key changes.
    /// </summary>
    private IQuery _getAllClassAttributes = Select.From<rmclassattributes>().OrderAscendingBy.Column(rmclassattributes.Columns.SEQUENCEID).EndQuery;


    /// <summary>
    /// Reads the same table as _getAllAppClasses but orders by class id first, for the
    /// class-to-application map.
    /// </summary>
    private IQuery _getAllApplicationClasses = Select.From<rmapplicationclasses>().OrderAscendingBy.Column(rmapplicationclasses.Columns.CLASSID).OrderAscendingBy.Column(rmapplicationclasses.Columns.SEQUENCEID).EndQuery;

    /// <summary>
    /// Ordered by parent type and parent resource id; BuildResourceXResourceMap looks up both
    /// dictionary levels on every row, so correctness does not depend on this order.
    /// </summary>
    private IQuery _getAllResXRes = Select.From<rmresourcexresource>().OrderAscendingBy.Column(rmresourcexresource.Columns.PARENTTYPE).OrderAscendingBy.Column(rmresourcexresource.Columns.PARENTRESOURCEID).EndQuery;

    private IQuery _getAllCalendarFilters = Select.From<rmcalendarxfilter>().OrderAscendingBy.Column(rmcalendarxfilter.Columns.CALENDARVIEWID).OrderAscendingBy.Column(rmcalendarxfilter.Columns.SEQUENCEID).EndQuery;
    
    private IQuery _getAllObjectHeaderFooters = Select.From<rmobjheadfoot>().OrderAscendingBy.Column(rmobjheadfoot.Columns.SEQUENCEID).EndQuery;

    /// <summary>
    /// Ordered by header/footer id only, so this query does not fix the order of cells within one
    /// list.
    /// </summary>
    private IQuery _getAllObjectHeaderFooterCells = Select.From<rmobjheadfootcell>().OrderAscendingBy.Column(rmobjheadfootcell.Columns.OBJHEADFOOTID).EndQuery;
    
    /// <summary>
    /// Constructs a <see cref="AssociationMapDataAccess" /> instance.
    /// </summary>
    public AssociationMapDataAccess()
    {
            
    }

        #region IAssociationMapDataAccess Implementation

        /// <summary>
        /// Maps each application id to its class ids in sequence order; an empty table yields an
        /// empty dictionary.
        /// </summary>
        public IDictionary<long, List<long>> BuildClassesByApplicationIDMap(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            IEnumerable<AggregateDataObject> queryResults = databaseContext.Execute(_getAllAppClasses);

            return fillAssociationMap(queryResults, ado =>
            {
                rmapplicationclasses dataObj = ado.GetDataObject<rmapplicationclasses>();
                return new KeyValuePair<long, long>(dataObj.rmapplicationid, dataObj.classid);
            });
        }

        /// <summary>
        /// Same pattern as BuildClassesByApplicationIDMap, keyed by application id with filter bar
        /// ids as the values.
        /// </summary>
        public IDictionary<long, List<long>> BuildFilterBarsByApplicationIDMap(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            IEnumerable<AggregateDataObject> queryResults = databaseContext.Execute(_getAllAppFilterBars);

            return fillAssociationMap(queryResults, ado =>
            {
                rmapplicationfilterbars dataObj = ado.GetDataObject<rmapplicationfilterbars>();
                return new KeyValuePair<long, long>(dataObj.rmapplicationid, dataObj.filterbarid);
            });
        }

        /// <summary>
        /// Keys are class ids and values are attribute ids; because the query sorts by sequence id
        /// alone, one class's rows may be interleaved with other classes' rows.
        /// </summary>
        public IDictionary<long, List<long>> BuildAttributesByClassIDMap(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            IEnumerable<AggregateDataObject> queryResults = databaseContext.Execute(_getAllClassAttributes);

            return fillAssociationMap(queryResults, ado =>
            {
                rmclassattributes dataObj = ado.GetDataObject<rmclassattributes>();
                return new KeyValuePair<long, long>(dataObj.classid, dataObj.attributeid);
            });
        }
        
        /// <summary>
        /// Inverse of BuildClassesByApplicationIDMap: each class id maps to the application ids
        /// that contain it, in sequence order within each class.
        /// </summary>
        public IDictionary<long, List<long>> BuildApplicationsByClassIDMap(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            IEnumerable<AggregateDataObject> queryResults = databaseContext.Execute(_getAllApplicationClasses);

            return fillAssociationMap(queryResults, ado =>
            {
                rmapplicationclasses dataObj = ado.GetDataObject<rmapplicationclasses>();
                return new KeyValuePair<long, long>(dataObj.classid, dataObj.rmapplicationid);
            });
        }

        /// <summary>
        /// Groups rows into lists of id pairs: makeComplexPair returns the grouping key with a pair
        /// as its value. A pair is added to its key's list only when no equal pair is already
        /// there, with equality from KeyValuePair's default comparison of both Key and Value. Keys
        /// that reappear after a different key reuse the list already stored in the dictionary,
        /// exactly as in fillAssociationMap.
        /// </summary>
        internal Dictionary<long,List<KeyValuePair<long,long>>> FillAssociationMapWithTuples(IEnumerable<AggregateDataObject> sourceResults, Func<AggregateDataObject,KeyValuePair<long,KeyValuePair<long,long>>> makeComplexPair)
        {
            Dictionary<long, List<KeyValuePair<long, long>>> toReturn = new Dictionary<long, List<KeyValuePair<long, long>>>();

            // -2 marks that no key has been seen yet, so the first row opens a list.
            long currentKey = -2;
            List<KeyValuePair<long, long>> currentList = null;
            foreach(AggregateDataObject dataObj in sourceResults)
            {
                KeyValuePair<long, KeyValuePair<long, long>> dataPair = makeComplexPair(dataObj);
                long key = dataPair.Key;
                KeyValuePair<long,long> pair = dataPair.Value;

                if (key != currentKey)
                {
                    if (!toReturn.TryGetValue(key, out currentList))
                    {
                        currentList = new List<KeyValuePair<long, long>>();
                        toReturn.Add(key, currentList);
                    }

                    currentKey = key;
                }

                if (!currentList.Contains(pair))
                    currentList.Add(pair);
            }

            return toReturn;
        }

        /// <summary>
        /// Builds a map of parent type to parent resource id to child resource ids, adding each
        /// child id only once per parent. For example, rows (1,10,100), (1,10,100), (1,10,101) and
        /// (2,10,100) give {1:{10:[100,101]}, 2:{10:[100]}}.
        /// </summary>
        public IDictionary<long, IDictionary<long, List<long>>> BuildResourceXResourceMap(string dataSourceName)
        {
            Dictionary<long, IDictionary<long, List<long>>> toReturn = new Dictionary<long, IDictionary<long, List<long>>>();

            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            IEnumerable<AggregateDataObject> queryResults = databaseContext.Execute(_getAllResXRes);
            
            foreach(AggregateDataObject ado in queryResults)
            {
                rmresourcexresource dataObj = ado.GetDataObject<rmresourcexresource>();
                IDictionary<long, List<long>> innerDict;
                if(!toReturn.TryGetValue(dataObj.parenttype, out innerDict))
                {
                    innerDict = new Dictionary<long, List<long>>();
                    toReturn.Add(dataObj.parenttype, innerDict);
                }

                List<long> innerList;
                if(!innerDict.TryGetValue(dataObj.parentresourceid, out innerList))
                {
                    innerList = new List<long>();
                    innerDict.Add(dataObj.parentresourceid, innerList);
                }

                if(!innerList.Contains(dataObj.resourceid))
                {
                    innerList.Add(dataObj.resourceid);
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Maps each calendar view id to (calendar view filter id, filter id) pairs in sequence
        /// order, through FillAssociationMapWithTuples.
        /// </summary>
        public IDictionary<long,List<KeyValuePair<long,long>>> BuildCalendarFilterMap(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            IEnumerable<AggregateDataObject> queryResults = databaseContext.Execute(_getAllCalendarFilters);

            return FillAssociationMapWithTuples(queryResults, ado =>
            {
                rmcalendarxfilter dataObj = ado.GetDataObject<rmcalendarxfilter>();
                KeyValuePair<long, long> complexKey = new KeyValuePair<long, long>(dataObj.calendarviewfilterid, dataObj.filterid);
                return new KeyValuePair<long,KeyValuePair<long,long>>(dataObj.calendarviewid,complexKey);
            });

        }

        public IDictionary<long, List<long>> BuildObjectHeaderFootersByClassIDMap(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            IEnumerable<AggregateDataObject> queryResults = databaseContext.Execute(_getAllObjectHeaderFooters);
            
            return fillAssociationMap(queryResults, ado =>
            {
                rmobjheadfoot dataObj = ado.GetDataObject<rmobjheadfoot>();
                return new KeyValuePair<long, long>(dataObj.classid, dataObj.objheadfootid);
            });
        }
        
        public IDictionary<long, List<long>> BuildObjectHeaderFooterCellsByObjectHeaderFooterIDMapCacheKey(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            IEnumerable<AggregateDataObject> queryResults = databaseContext.Execute(_getAllObjectHeaderFooterCells);

            return fillAssociationMap(queryResults, ado =>
            {
                rmobjheadfootcell dataObj = ado.GetDataObject<rmobjheadfootcell>();
                return new KeyValuePair<long, long>(dataObj.objheadfootid, dataObj.objheadfootcellid);
            });
        }
        #endregion

        #region helper methods

        /// <summary>
        /// Groups projected (key, value) pairs into one list per key and skips values already in
        /// that key's list. It keeps the list for the current key and only touches the dictionary
        /// when the key changes, which is cheap for rows sorted by key but still correct otherwise.
        /// Example: pairs (5,10), (5,10), (5,11), (7,3), (5,12) give {5:[10,11,12], 7:[3]}; the
        /// last row switches back to key 5, and TryGetValue returns the existing list.
        /// </summary>
        private Dictionary<long, List<long>> fillAssociationMap(IEnumerable<AggregateDataObject> sourceResults, Func<AggregateDataObject,KeyValuePair<long,long>> extractKeyPair)
        {
            Dictionary<long, List<long>> associationMap = new Dictionary<long, List<long>>();
            long currentListKey = -2;
            List<long> currentValueList = null;
            foreach (AggregateDataObject dataObj in sourceResults)
            {
                KeyValuePair<long, long> extractPair = extractKeyPair(dataObj);
                long listKey = extractPair.Key;
                long valueKey = extractPair.Value;

                if (listKey != currentListKey)
                {
                    // Reuses the stored list when a key reappears after another key; without this
                    // lookup, Add would throw on the repeated key.
                    if (!associationMap.TryGetValue(listKey, out currentValueList))
                    {
                        currentValueList = new List<long>();
                        associationMap.Add(listKey, currentValueList);
                    }

                    currentListKey = listKey;
                }

                if (!currentValueList.Contains(valueKey))
                {
                    currentValueList.Add(valueKey);
                }
            }

            return associationMap;
        }

        #endregion
    }
}
