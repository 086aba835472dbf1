using Meldanix.Common.WorkView;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using System;
using System.Collections.Generic;
using WVPurgeProgress = Meldanix.Common.Core.OnDemandDiagnostics.WVPurgeProgress;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// Purges stored objects in bulk and reports, as string pairs, how many were due and how many
    /// were removed. Each purge runs on a fresh database context that uses the long purge timeout.
    /// </summary>
    public class PurgeObjectDataAccess : DataAccessBase, IPurgeObjectDataAccess
    {
        /// <summary>
        /// The DB Query Timeout we set while purging.
        /// </summary>
        public static readonly int DBTimeoutOnPurging = 600; // 10 minutes

        /// <summary>
        /// The session cache key under which the purge progress is stored.
        /// </summary>
        private const long WVPurgeProgressCacheKey = 5109;

        /// <summary>
        /// Performs the actual removal. The methods here only count the rows and build the query
        /// that selects the object IDs to remove.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// Initializes a new instance of the PurgeObjectDataAccess class.
        /// </summary>
        public PurgeObjectDataAccess(ILegacyWorkView legacyWorkView)
        {
            _legacyWorkView = legacyWorkView;
        }

        /// <summary>
        /// Query to get a count of objects given a wfgenbatchnum.
        /// </summary>
        private IQuery _getQueryObjectsByBatchIDCount = Select.Columns(wfgenwvobjbatch.Columns.OBJECTID.SQLCountOf())
                                                            .From<wfgenwvobjbatch>()
                                                            .Where.Column(wfgenwvobjbatch.Columns.WFGENBATCHNUM).Equals.Value
                                                            .EndQuery;

        /// <summary>
        /// Query to get a count of objects given a class ID.
        /// </summary>
        private IQuery _getQueryObjectsByClassIDCount = Select.Columns(rmobject.Columns.OBJECTID.SQLCountOf())
                                                            .From<rmobject>()
                                                            .Where.Column(rmobject.Columns.CLASSID).Equals.Value
                                                            .EndQuery;

        /// <summary>
        /// The Query to purge a batch of objects with an Object ID, to be passed to PurgeObjects
        /// </summary>
        private IQuery _purgeBatchObjectsObjectIDQuery = Select.Columns(wfgenwvobjbatch.Columns.OBJECTID)
                                                           .From<wfgenwvobjbatch>()
                                                           .Where.Column(wfgenwvobjbatch.Columns.WFGENBATCHNUM).Equals.Value
                                                           .EndQuery;

        /// <summary>
        /// The Query to purge a class of objects with an Object ID, to be passed to PurgeObjects
        /// </summary>
        private IQuery _purgeClassObjectsObjectIDQuery = Select.Columns(rmobject.Columns.OBJECTID)
                                                           .From<rmobject>()
                                                           .Where.Column(rmobject.Columns.CLASSID).In.Values
                                                           .EndQuery;

        /// <summary>
        /// Query to get objects in an Inactive/Deleted state.
        /// </summary>
        private IQuery _queryForInactiveAndDeleted = Select.Columns(rmobject.Columns.OBJECTID)
                                                            .From<rmobject>()
                                                            .Where.BeginScope
                                                                    .Column(rmobject.Columns.ACTIVESTATUS).Equals.Value
                                                                    .And.Column(rmobject.Columns.CREATEDDATE).LessThan.Value
                                                            .EndScope
                                                            .Or.Column(rmobject.Columns.ACTIVESTATUS).Equals.Value
                                                            .EndQuery;

        /// <summary>
        /// Query to get objects in a single state created before a given date.
        /// </summary>
        private IQuery _queryNotInactiveAndDeleted = Select.Columns(rmobject.Columns.OBJECTID)
                                                            .From<rmobject>()
                                                            .Where.Column(rmobject.Columns.ACTIVESTATUS).Equals.Value
                                                            .And.Column(rmobject.Columns.CREATEDDATE).LessThan.Value
                                                            .EndQuery;

        /// <summary>
        /// Query to purge objects in an Inactive/Deleted state.
        /// </summary>
        private IQuery _queryPurgeSpecificInactiveDeletedObjects = Select.Columns(rmobject.Columns.OBJECTID)
                                                            .From<rmobject>()
                                                            .Where.BeginScope
                                                                    .Column(rmobject.Columns.ACTIVESTATUS).Equals.Value
                                                                    .Or.Column(rmobject.Columns.ACTIVESTATUS).Equals.Value
                                                            .EndScope
                                                            .And.Column(rmobject.Columns.OBJECTID).In.Values
                                                            .EndQuery;

        /// <summary>
        /// Query to purge objects in a single state.
        /// </summary>
        private IQuery _queryPurgeSpecificNotInactiveDeletedObjects = Select.Columns(rmobject.Columns.OBJECTID)
                                                            .From<rmobject>()
                                                            .Where.Column(rmobject.Columns.ACTIVESTATUS).Equals.Value
                                                            .And.Column(rmobject.Columns.OBJECTID).In.Values
                                                            .EndQuery;

        /// <summary>
        /// Query to Get classesForAnApplication.
        /// </summary>
        private static IQuery _classesForAnApplicationQuery = Select.Columns(rmapplicationclasses.Columns.CLASSID)
                                                               .From<rmapplicationclasses>()
                                                               .Where.Column(rmapplicationclasses.Columns.RMAPPLICATIONID).Equals.Value
                                                               .EndQuery;

        /// <summary>
        /// The Query to purge Object History.
        /// </summary>
        private static IQuery _queryObjectHistoryNew = Select.Distinct
                                                           .Columns(rmobject.Columns.OBJECTID)
                                                           .From<rmobject>()
                                                           .InnerJoin<rmobjecthistory>().On.Column(rmobjecthistory.Columns.OBJECTID).Equals.Column(rmobject.Columns.OBJECTID)
                                                            .Where.Column(rmobject.Columns.CLASSID).In.Values
                                                            .And.Column(rmobjecthistory.Columns.TRANSACTIONDATE).LessThan.Value
                                                            .EndQuery;

        #region "PurgeObjects Setup Method"

        /// <summary>
        /// Purges the batch objects.
        /// This method purges all objects created under a given batch id
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="batchID">The batch ID to be purged.</param>
        public void PurgeBatchObjects(string dataSourceName, long batchID)
        {
            // This context exists only for the count. The removal itself is passed the data source
            // name and runs elsewhere.
            var currentDBContext = GetNewDatabaseContext(dataSourceName, DBTimeoutOnPurging);

            var objectCount = currentDBContext.ExecuteCount(_getQueryObjectsByBatchIDCount, batchID);
            // A batch with no objects returns without calling the purge. This method reports no
            // counts.
            if (objectCount > 0)
            {
                // The single parameter fills the one Equals.Value slot in the batch object-ID
                // query.
                object[] queryParams = new object[] { batchID };
                _legacyWorkView.PurgeObjects(dataSourceName, _purgeBatchObjectsObjectIDQuery, queryParams);
            }
        }

        /// <summary>
        /// Gets the count of the class objects.
        /// This method gets the count of classId passed, to be used in Cascading purge of rmclasses
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="classID">The Class ID.</param>
        /// <param name="objectCount">The out value used to specify the count found.</param>
        public bool TryGetClassObjectCount(string dataSourceName, long classID, out long objectCount)
        {
            var currentDBContext = GetNewDatabaseContext(dataSourceName, DBTimeoutOnPurging);

            // ExecuteCount is read as nullable here. A null count is reported as zero and the
            // method returns false.
            long? objectCountResult = currentDBContext.ExecuteCount(_getQueryObjectsByClassIDCount, classID);
            if (objectCountResult.HasValue)
            {
                objectCount = objectCountResult.Value;
            }
            else
            {
                objectCount = 0;
            }

            return objectCountResult.HasValue;
        }

        /// <summary>
        /// Purges the class objects.
        /// This method purges all objects under a given class id
        /// </summary>
        /// <param name="session">current session.</param>
        /// <param name="classID">The current Class ID for which purging needs to be done.</param>
        public Dictionary<string, string> PurgeClassObjects(ISession session, long classID)
        {
            long totalWVObjectToBePurgedCount = 0;
            long wvObjectsPurgedCount = 0;
            Dictionary<string, string> resultProperties = new Dictionary<string, string>(); ;
            try
            {
                //get the object count for the class to be purged.
                TryGetClassObjectCount(session.DataSourceName, classID, out totalWVObjectToBePurgedCount);

                //purge only if more than 0 objects exist for the given class.
                if (totalWVObjectToBePurgedCount > 0)
                {
                    var classIdList = new List<long>();
                    classIdList.Add(classID);

                    // The class query filters with In.Values, so even a single class ID has to be
                    // wrapped in an InClauseList.
                    object[] queryParams = new object[] { new InClauseList(classIdList) };

                    wvObjectsPurgedCount = purgeObjects(session, classIdList, _purgeClassObjectsObjectIDQuery, queryParams, totalWVObjectToBePurgedCount);
                }
            }
            catch (Exception e)
            {
                // This always throws, so the result dictionary below is only built when the purge
                // succeeds.
                ThrowCustomException(session, e);
            }

            // The callers read these two keys. Every path in this class uses the same key names.
            resultProperties.Add("TotalWVObjectToBePurgedCount", Convert.ToString(totalWVObjectToBePurgedCount));
            resultProperties.Add("WVObjectsPurgedCount", Convert.ToString(wvObjectsPurgedCount));
            return resultProperties;
        }

        /// <summary>
        /// Purges all inactive deleted objects.
        /// </summary>
        /// <param name="session">The session passed by the manager.</param>
        /// <param name="inactive">true if inactive</param>
        /// <param name="deleted">true if deleted.</param>
        /// <param name="purgeDate">Objects with the creation date less than purgedate will be deleted. </param>
        /// <returns>returns - the number of objects to be purged and the number of objects purged.</returns>
        public Dictionary<string, string> PurgeAllInactiveDeletedObjects(ISession session, bool inactive, bool deleted, DateTime purgeDate)
        {
            long totalWVObjectToBePurgedCount = 0;
            long wvObjectsPurgedCount = 0;
            Dictionary<string, string> resultProperties = new Dictionary<string, string>();

            object[] queryParams = null;

            var currentDBContext = GetNewDatabaseContext(session.DataSourceName, DBTimeoutOnPurging);

            try
            {
                if (inactive && deleted)
                {
                    // The parameter order must match the slots in the query: inactive status, then
                    // the cutoff date, then deleted status. Deleted objects match at any creation
                    // date, and inactive objects match only when created before purgeDate.
                    queryParams = new object[] { (long)ObjectStatus.Inactive, purgeDate, (long)ObjectStatus.Deleted };

                    long? objectCount = currentDBContext.ExecuteCount(_queryForInactiveAndDeleted, queryParams);

                    if (objectCount.HasValue)
                    {
                        totalWVObjectToBePurgedCount = objectCount.Value;
                    }

                    if (totalWVObjectToBePurgedCount <= 0)
                    {
                        resultProperties.Add("TotalWVObjectToBePurgedCount", "0");
                        resultProperties.Add("WVObjectsPurgedCount", "0");
                        return resultProperties;
                    }

                    // The class list is empty because the object query already selects across all
                    // classes. The same parameters are reused so the objects purged are the ones
                    // that were counted.
                    wvObjectsPurgedCount = purgeObjects(session, (List<long>)new List<long>(), _queryForInactiveAndDeleted, queryParams, totalWVObjectToBePurgedCount);
                }
                else
                {
                    // Passivated is only a placeholder. When both flags are false, the else branch
                    // below returns zero before the status is used.
                    ObjectStatus objectStatus = ObjectStatus.Passivated;
                    // Inactive Only
                    if (inactive && !deleted)
                    {
                        objectStatus = ObjectStatus.Inactive;
                    }
                    // Deleted Only
                    else if (!inactive && deleted)
                    {
                        objectStatus = ObjectStatus.Deleted;
                        // Replacing purgeDate makes the date filter cover every deleted object.
                        // For example, when run on the 10th, the cutoff becomes the 11th at
                        // midnight, which includes objects created today.
                        purgeDate = DateTime.Today.AddDays(1); // Use tomorrow's date so every deleted object qualifies
                    }
                    else
                    {
                        resultProperties.Add("TotalWVObjectToBePurgedCount", "0");
                        resultProperties.Add("WVObjectsPurgedCount", "0");
                        return resultProperties;
                    }

                    // The status is converted to long to match the first Equals.Value slot. The
                    // date fills the LessThan slot.
                    queryParams = new object[] { Convert.ToInt64(objectStatus), purgeDate };

                    long? objectCount = currentDBContext.ExecuteCount(_queryNotInactiveAndDeleted, queryParams);

                    if (objectCount.HasValue)
                    {
                        totalWVObjectToBePurgedCount = objectCount.Value;
                    }

                    if (totalWVObjectToBePurgedCount <= 0)
                    {
                        resultProperties.Add("TotalWVObjectToBePurgedCount", "0");
                        resultProperties.Add("WVObjectsPurgedCount", "0");
                        return resultProperties;
                    }

                    wvObjectsPurgedCount = purgeObjects(session, (List<long>)new List<long>(), _queryNotInactiveAndDeleted, queryParams, totalWVObjectToBePurgedCount);

                }
            }
            catch (Exception e)
            {
                ThrowCustomException(session, e);
            }

            resultProperties.Add("TotalWVObjectToBePurgedCount", Convert.ToString(totalWVObjectToBePurgedCount));
            resultProperties.Add("WVObjectsPurgedCount", Convert.ToString(wvObjectsPurgedCount));
            return resultProperties;
        }

        /// <summary>
        /// Purges the specific inactive deleted.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="inactive">if set to <c>true</c> [inactive].</param>
        /// <param name="deleted">if set to <c>true</c> [deleted].</param>
        /// <param name="objectIDs">The object i ds.</param>
        public Dictionary<string, string> PurgeSpecificInactiveDeletedObjects(ISession session, bool inactive, bool deleted, List<long> objectIDs)
        {
            Dictionary<string, string> resultProperties = new Dictionary<string, string>();
            var currentDBContext = GetNewDatabaseContext(session.DataSourceName, DBTimeoutOnPurging);

            // if an empty list was passed in, don't count all objectIDs
            // Just assume there are zero to purge
            if (objectIDs != null && objectIDs.Count == 0)
            {
                resultProperties.Add("TotalWVObjectToBePurgedCount", "0");
                resultProperties.Add("WVObjectsPurgedCount", "0");
                return resultProperties;
            }

            long totalWVObjectToBePurgedCount = 0;
            long wvObjectsPurgedCount = 0;

            try
            {
                if (inactive && deleted)
                {
                    // The parameters follow the order of the query slots: two status values for
                    // the OR scope, then the ID list for In.Values.
                    totalWVObjectToBePurgedCount = currentDBContext.ExecuteCount(_queryPurgeSpecificInactiveDeletedObjects, Convert.ToInt64(ObjectStatus.Inactive), Convert.ToInt64(ObjectStatus.Deleted), new InClauseList(objectIDs));

                    if (totalWVObjectToBePurgedCount <= 0)
                    {
                        resultProperties.Add("TotalWVObjectToBePurgedCount", "0");
                        resultProperties.Add("WVObjectsPurgedCount", "0");
                        return resultProperties;
                    }
                    // A new InClauseList is built for the purge with the same statuses and IDs, so
                    // the purge selects the same set that was counted.
                    var queryParams = new object[] { Convert.ToInt64(ObjectStatus.Inactive), Convert.ToInt64(ObjectStatus.Deleted), new InClauseList(objectIDs) };

                    wvObjectsPurgedCount = purgeObjects(session, (List<long>)new List<long>(), _queryPurgeSpecificInactiveDeletedObjects, queryParams, totalWVObjectToBePurgedCount);
                }
                else
                {
                    // Passivated is a placeholder here too. When neither flag is set, the method
                    // returns zero counts.
                    ObjectStatus objectStatus = ObjectStatus.Passivated;
                    // Inactive Only
                    if (inactive && !deleted)
                    {
                        objectStatus = ObjectStatus.Inactive;
                    }
                    // Deleted Only
                    else if (!inactive && deleted)
                    {
                        // Unlike the purge of all objects, no date filter applies here. The
                        // caller's ID list limits the scope.
                        objectStatus = ObjectStatus.Deleted;
                    }
                    else
                    {
                        resultProperties.Add("TotalWVObjectToBePurgedCount", "0");
                        resultProperties.Add("WVObjectsPurgedCount", "0");
                        return resultProperties;
                    }

                    totalWVObjectToBePurgedCount = currentDBContext.ExecuteCount(_queryPurgeSpecificNotInactiveDeletedObjects, Convert.ToInt64(objectStatus), new InClauseList(objectIDs));

                    if (totalWVObjectToBePurgedCount <= 0)
                    {
                        resultProperties.Add("TotalWVObjectToBePurgedCount", "0");
                        resultProperties.Add("WVObjectsPurgedCount", "0");
                        return resultProperties;
                    }
                    var queryParams = new object[] { Convert.ToInt64(objectStatus), new InClauseList(objectIDs) };

                    wvObjectsPurgedCount = purgeObjects(session, (List<long>)new List<long>(), _queryPurgeSpecificNotInactiveDeletedObjects, queryParams, totalWVObjectToBePurgedCount);

                }
            }
            catch (Exception e)
            {
                ThrowCustomException(session, e);
            }

            resultProperties.Add("TotalWVObjectToBePurgedCount", Convert.ToString(totalWVObjectToBePurgedCount));
            resultProperties.Add("WVObjectsPurgedCount", Convert.ToString(wvObjectsPurgedCount));
            return resultProperties;
        }

        /// <summary>
        /// Purges the object history.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="ApplicationID">The application ID.</param>
        /// <param name="classID">The class ID.</param>
        /// <param name="transcationDate">The transcation date.</param>
        public Dictionary<string, string> PurgeObjectHistory(ISession session, long ApplicationID, long classID, DateTime transcationDate)
        {
            var resultProp = new Dictionary<string, string>();

            long objectHistoryCount = 0;
            long wvObjectsPurgedCount = 0;
            var currentDBContext = GetNewDatabaseContext(session.DataSourceName, DBTimeoutOnPurging);

            List<long> classIDs = new List<long>();

            try
            {
                //Get all classes for that ApplicationID
                if (classID == -1)
                {
                    var dataObjects = currentDBContext.Execute(_classesForAnApplicationQuery, ApplicationID);

                    foreach (var dataObject in dataObjects)
                    {
                        classIDs.Add(dataObject.GetDataObject<rmapplicationclasses>().classid);
                    }
                }
                //Get all classes for that classID
                else
                {
                    classIDs.Add(classID);
                }

                //If any rmclasses are found against the applicationID or class ID
                if (classIDs.Count > 0)
                {
                    // This service can create massive statements if classIDs has a lot of items in it.
                    // Using this w/ a InClauseList instead which does the query more intelligently and doesn't end up with a massive statement
                    long? objectHistoryCountObject = currentDBContext.ExecuteCount(_queryObjectHistoryNew, new InClauseList(classIDs), transcationDate);

                    if (objectHistoryCountObject.HasValue)
                    {
                        objectHistoryCount = objectHistoryCountObject.Value;
                    }

                    if (objectHistoryCount > 0)
                    {
                        // The count query is passed along with the class list and date, so the
                        // purge can find the same objects again.
                        wvObjectsPurgedCount = _legacyWorkView.purgeObjectHistory(session, classIDs, transcationDate, _queryObjectHistoryNew, objectHistoryCount);
                    }
                }
            }
            catch (Exception e)
            {
                ThrowCustomException(session, e);
            }

            resultProp.Add("TotalWVObjectToBePurgedCount", Convert.ToString(objectHistoryCount));
            resultProp.Add("WVObjectsPurgedCount", Convert.ToString(wvObjectsPurgedCount));

            return resultProp;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Purges the objects.
        /// </summary>
        /// <param name="session">The caller session.</param>
        /// <param name="classIDs">The class id list that need to be purged.</param>
        /// <param name="objectIDQuery">The object ID query to be executed in order to fetch all object ids to be purged.</param>
        /// <param name="queryParams">The query paramters.</param>
        /// <param name="totalCountOfObjects">Total count of objects.</param>
        private long purgeObjects(ISession session, IEnumerable<long> classIDs, IQuery objectIDQuery, object[] queryParams, long totalCountOfObjects)
        {
            // This returns the number the purge reports, which can differ from
            // totalCountOfObjects.
            return _legacyWorkView.PurgeObjects(session, classIDs, objectIDQuery, queryParams, totalCountOfObjects);
        }

        /// <summary>
        /// Throws the custom exception.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="ex">The ex.</param>
        private void ThrowCustomException(ISession session, Exception ex)
        {
            // The purge progress is read from the session cache so the error can say how far the
            // purge got before it failed.
            WVPurgeProgress objOut;
            this.SessionCache_TryGetItem<WVPurgeProgress>(session, WVPurgeProgressCacheKey, out objOut);
            // The inner exception's message is preferred. When the progress is known and the total
            // is above zero, that message is wrapped in the localized text with the purged and
            // total counts. The original exception is kept as the inner exception.
            throw new System.Exception(objOut != null && objOut.TotalWVObjectToBePurgedCount > 0 ? Localization.Strings.GetString("STR_OS_PURGE_EXCEPTION_MSG", objOut.WVObjectsPurgedCount, objOut.TotalWVObjectToBePurgedCount, ex.InnerException == null ? ex.Message : ex.InnerException.Message) : (ex.InnerException == null ? ex.Message : ex.InnerException.Message), ex);
        }

        #endregion

        /// <summary>
        /// Gets the object cached in session.
        /// </summary>
        public bool SessionCache_TryGetItem<T>(ISession session, long key, out T objout)
        {
            // The session is cast to the concrete core session to reach its cache. Any other
            // ISession implementation gives null here, and the next line fails.
            var sessionInternal = session as Meldanix.Core.Session;
            return sessionInternal.Cache.TryGetItem((Meldanix.Core.CacheKey)key, out objout);
        }
    }
}
