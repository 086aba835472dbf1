/*
 * Deletes, inserts and updates rows of the EIS gateway and message broker configuration tables,
 * and cascades each delete through child rows, blob rows and repository item timestamps. Every
 * method takes a fresh DataOperation from the base class and either filters it with a WhereClause
 * or executes one of the static prebuilt queries at the bottom of the class, which receive their
 * IN lists or single values at execution time. Larger deletes nest: a web project deletes its web
 * services, each web service deletes its operations, and deleting message types also deletes their
 * operations, mappings and blobs. Several methods wrap their steps in a scope from
 * ObtainTransactionScope and call Commit only after the last step. Step order matters because many
 * blob deletes find their targets through subqueries on rows that are deleted later.
 */
using System;
using StaticQuery = Meldanix.Data.StaticQuery;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Data
{
    /// <summary>
    /// This class has methods that modify the EISGW repository tables
    /// </summary>
    internal class EISGWRepositoryDataAccess : DataAccessBase
    {
        /// <summary>
        /// Set by the two constructors that receive a RepositoryDataAccess. The data source name or
        /// transaction scope given to the base class decides which connection the operations here
        /// use.
        /// </summary>
        private RepositoryDataAccess _repositoryDataAccess;
        /// <summary>
        /// Set only by the constructor that takes a scope; that constructor also passes the same
        /// scope to the base class.
        /// </summary>
        private TransactionScope _transactionScope;

        /// <summary>
        /// Constructor that takes an existing RepositoryDataAccess.
        /// This lets the various data access classes share the same connection
        /// and data source.
        /// </summary>
        /// <param name="repositoryDataAccess">Repository Data Access</param>
        public EISGWRepositoryDataAccess(RepositoryDataAccess repositoryDataAccess) : base(repositoryDataAccess.DataSourceName)
        {
            // The base class is built from this object's DataSourceName, so the data source is
            // shared with it.
            _repositoryDataAccess = repositoryDataAccess;
        }

        /// <summary>
        /// Constructor that takes a TransactionScope.  All operations
        /// will occur on the TransactionScope's connection and use the
        /// appropriate transaction.
        /// </summary>
        /// <param name="repositoryDataAccess">Repository Data Access</param>
        /// <param name="transactionScope">Transaction scope</param>
        public EISGWRepositoryDataAccess(RepositoryDataAccess repositoryDataAccess, TransactionScope transactionScope) :
            base(transactionScope)
        {
            // Operations run on the given transaction scope, which the base constructor receives,
            // rather than on a data source looked up by name.
            _repositoryDataAccess = repositoryDataAccess;
            _transactionScope = transactionScope;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public EISGWRepositoryDataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        /// <summary>
        /// Returns the database clock through the base class rather than the local machine time, so
        /// timestamps such as lastmodified follow the database server.
        /// </summary>
        internal DateTime GetDatabaseDateTime()
        {
            return GetDatabaseTime();
        }

        /// <summary>
        /// Adds a link row between a messaging type and a user group only when one is not already
        /// there, so repeated calls leave a single row.
        /// </summary>
        internal void InsertUserGroupToEISMessagingType(long messageTypeID, long userGroupID)
        {
            DataOperation op = base.NewDataOperation();

            WhereClause where = new WhereClause();
            where.Add(eismbmsgtypexusergroup.Columns.EISMSGTYPENUM, messageTypeID);
            where.Add(eismbmsgtypexusergroup.Columns.USERGROUPNUM, userGroupID);
            // A null result means no link row matches both keys.
            eismbmsgtypexusergroup dbobject = op.Select<eismbmsgtypexusergroup>(where);
            if (dbobject == null)
            {
                dbobject = new eismbmsgtypexusergroup();
                dbobject.eismsgtypenum = messageTypeID;
                dbobject.usergroupnum = userGroupID;

                // Only runs when the select found nothing; an existing link is left as it is.
                op.Insert(dbobject);
            }
        }

        /// <summary>
        /// Deletes the link row matching both keys; if none matches, no rows are affected.
        /// </summary>
        internal void RemoveUserGroupFromEISMessagingType(long messageTypeID, long userGroupID)
        {
            DataOperation op = base.NewDataOperation();
            WhereClause where = new WhereClause();
            where.Add(eismbmsgtypexusergroup.Columns.EISMSGTYPENUM, messageTypeID);
            where.Add(eismbmsgtypexusergroup.Columns.USERGROUPNUM, userGroupID);

            op.Delete<eismbmsgtypexusergroup>(where);
        }

        /// <summary>
        /// Works the same way as the messaging type version, but on the link table for message item
        /// types.
        /// </summary>
        internal void InsertUserGroupToEISMessageItemType(long messageDataTypeID, long userGroupID)
        {
            DataOperation op = base.NewDataOperation();

            WhereClause where = new WhereClause();
            where.Add(eismsgitemtypexusergrp.Columns.EISMSGITEMTYPENUM, messageDataTypeID);
            where.Add(eismsgitemtypexusergrp.Columns.USERGROUPNUM, userGroupID);
            // A null result means this item type and user group are not yet linked.
            eismsgitemtypexusergrp dbobject = op.Select<eismsgitemtypexusergrp>(where);
            if (dbobject == null)
            {
                dbobject = new eismsgitemtypexusergrp();
                dbobject.eismsgitemtypenum = messageDataTypeID;
                dbobject.usergroupnum = userGroupID;

                op.Insert(dbobject);
            }
        }

        /// <summary>
        /// Removes only the row that matches both the item type and the user group; rows for other
        /// groups stay.
        /// </summary>
        internal void RemoveUserGroupFromEISMessageItemType(long messageDataTypeID, long userGroupID)
        {
            DataOperation op = base.NewDataOperation();
            WhereClause where = new WhereClause();
            where.Add(eismsgitemtypexusergrp.Columns.EISMSGITEMTYPENUM, messageDataTypeID);
            where.Add(eismsgitemtypexusergrp.Columns.USERGROUPNUM, userGroupID);

            op.Delete<eismsgitemtypexusergrp>(where);
        }

        /// <summary>
        /// Looks up one row of type T by an equality filter on the named column. The insert methods
        /// above treat a null result from Select as no match.
        /// </summary>
        internal T GetGISGWDatabaseObjectByID<T>(string primaryKeyName, object id)
            where T : DataObject, new()
        {
            DataOperation op = base.NewDataOperation();

            WhereClause where = new WhereClause();
            where.Add(primaryKeyName, id);

            return op.Select<T>(where);
        }

        /// <summary>
        /// Inserts the given object as it is on a fresh DataOperation.
        /// </summary>
        internal long CreateGISGWDatabaseObject<T>(T dbobject) where T : class, IDataState, IDataLoadable
        {
            DataOperation buildOp = base.NewDataOperation();

            buildOp.Insert(dbobject);

            return 0;
        }

        /// <summary>
        /// Writes all seven message broker settings at once inside a transaction scope.
        /// </summary>
        internal long UpdateMBSettings(eismbsettings dbobject)
        {
            long id = 0;
            using (TransactionScope ts = ObtainTransactionScope())
            {
                // The arguments must stay in the same order as the Set columns of
                // _updateSettingsQuery, because each Value slot is filled by position. The
                // returned value is whatever Execute yields.
                id = _updateSettingsQuery.Execute(NewDataOperation(), dbobject.archivechecksecs,
                    dbobject.deleteprocchecksecs, dbobject.brokerchecksecs, dbobject.maxdequeuemsgsize,
                    dbobject.maxdequeuenummsgs, dbobject.deletefaultsafterndays, dbobject.lastarchivets);

                // Reached only when Execute does not throw, so a failed update is never committed.
                ts.Commit();
            }

            return id;
        }

        /// <summary>
        /// Deletes the given object through its own data state, not by a where clause.
        /// </summary>
        internal long DeleteGISGWDatabaseObject<T>(T dboject) where T : class, IDataState, IDataLoadable
        {
            DataOperation buildOp = base.NewDataOperation();

            buildOp.Delete(dboject);

            return 0;
        }

        /// <summary>
        /// Deletes every row of T whose named column equals id and returns the bool that Delete
        /// reports.
        /// </summary>
        internal bool DeleteGISGWDatabaseObjectByID<T>(string primaryKeyName, object id)
            where T : DataObject, new()
        {
            DataOperation op = base.NewDataOperation();

            WhereClause where = new WhereClause();
            where.Add(primaryKeyName, id);

            return op.Delete<T>(where);
        }

        /// <summary>
        /// Deletes a web project together with everything under it: each web service, and through
        /// them their operations, then the project timestamp, then the project row.
        /// </summary>
        internal void DeleteWebProject(long webProjectID)
        {
            DataOperation dataOp = base.NewDataOperation();
            WhereClause where = new WhereClause();
            where.Add(eisgwwebservice.Columns.WEBSERVICEPROJNUM, webProjectID);
            // Each service is deleted fully through DeleteWebService before the project row goes,
            // so no service row is left pointing at a deleted project.
            foreach (eisgwwebservice webService in dataOp.SelectList<DataObjectList<eisgwwebservice>>(where))
            {
                DeleteWebService(webService.eiswebservicenum);
            }

            // The repository timestamp is keyed by item type and id, so it is removed separately
            // from the project row.
            DeleteRepositoryItemTimestamp(RepositoryItemType.EISMonWebSvcProject, webProjectID);


            //first delete from the web project once we have deleted all the web services in the project
            where = new WhereClause();
            where.Add(eisgwwebproject.Columns.WEBSERVICEPROJNUM, webProjectID);
            // Removes the project row only after all of its web services have been deleted.
            dataOp.Delete<eisgwwebproject>(where);
        }

        /// <summary>
        /// Deletes a web service, each operation linked to it, its repository timestamp and finally
        /// the service row.
        /// </summary>
        internal void DeleteWebService(long webServiceID)
        {
            DataOperation op = base.NewDataOperation();
            WhereClause where = new WhereClause();
            where.Add(eisgwwebsvcxoperation.Columns.EISWEBSERVICENUM, webServiceID);
            // The link rows are read before any deletion because DeleteWebOperation removes them
            // while it deletes each operation.
            foreach (eisgwwebsvcxoperation webServiceOp in op.SelectList<DataObjectList<eisgwwebsvcxoperation>>(where))
            {
                DeleteWebOperation(webServiceOp.eisgwoperationnum); //joining the ws with ops with op details and deletes all the web service and its operations
            }

            // Timestamp removal uses the web service item type, so timestamps of other item types
            // with the same number are kept.
            DeleteRepositoryItemTimestamp(RepositoryItemType.EISMonWebService, webServiceID);

            where = new WhereClause();
            where.Add(eisgwwebservice.Columns.EISWEBSERVICENUM, webServiceID);
            // Runs last, once the operations and link rows that refer to this service have been
            // deleted.
            op.Delete<eisgwwebservice>(where);
        }

        /// <summary>
        /// Returns the link rows between the given web service and its operations; an empty list
        /// means none are linked.
        /// </summary>
        internal DataObjectList<eisgwwebsvcxoperation> GetOperations(long webServiceID)
        {
            DataOperation dataAccess = NewDataOperation();
            WhereClause where = new WhereClause();
            where.Add(eisgwwebsvcxoperation.Columns.EISWEBSERVICENUM, webServiceID);

            return dataAccess.SelectList<DataObjectList<eisgwwebsvcxoperation>>(where);
        }

        /// <summary>
        /// Removes only the link rows for this service; the operation rows themselves stay.
        /// </summary>
        internal void DeleteServiceFromSVCXOP(long webServiceID)
        {
            DataOperation op = base.NewDataOperation();
            WhereClause where = new WhereClause();
            where.Add(eisgwwebsvcxoperation.Columns.EISWEBSERVICENUM, webServiceID);
            op.Delete<eisgwwebsvcxoperation>(where);
        }

        /// <summary>
        /// Removes every service link row that refers to this operation, whichever service it
        /// belongs to.
        /// </summary>
        internal void DeleteWebsvcxOperation(long webOperationID)
        {
            DataOperation op = base.NewDataOperation();
            WhereClause where = new WhereClause();
            where.Add(eisgwwebsvcxoperation.Columns.EISGWOPERATIONNUM, webOperationID);
            op.Delete<eisgwwebsvcxoperation>(where);
        }

        /// <summary>
        /// Deletes a web operation and all its dependents in order: service links, op items,
        /// on-ramp options, repository timestamp and then the operation row.
        /// </summary>
        internal void DeleteWebOperation(long webOperationID)
        {
            DataOperation dataOp = base.NewDataOperation();
            DeleteWebsvcxOperation(webOperationID);
            // The single id is wrapped as a sequence so the IN-list query in DeleteOpItems can be
            // reused.
            DeleteOpItems(EnumerableUtils.AsEnumerable(webOperationID));
            DeleteOnRampOptions(webOperationID);
            DeleteRepositoryItemTimestamp(RepositoryItemType.EISMonWebOperation, webOperationID);
                

            WhereClause where = new WhereClause();
            where.Add(eisgwoperation.Columns.EISGWOPERATIONNUM, webOperationID); //finally we delete the operation too
            // Removes the operation row after every child row has been deleted through the calls
            // above.
            dataOp.Delete<eisgwoperation>(where);
        }

        /// <summary>
        /// The item type enum is cast to long to match the stored column; both type and number must
        /// match for a row to be deleted.
        /// </summary>
        internal void DeleteRepositoryItemTimestamp(RepositoryItemType itemType, long id)
        {
            WhereClause where = new WhereClause();
            where.Add(repitemtimestamp.Columns.REPITEMTYPE, (long)itemType);
            where.Add(repitemtimestamp.Columns.REPITEMNUM, id);
            // Each call builds its own DataOperation, so it can be used from any method here
            // without sharing one.
            NewDataOperation().Delete<repitemtimestamp>(where);
        }


        /// <summary>
        /// Deletes the op items and then the operation row; service links, on-ramp options and the
        /// timestamp are not touched here.
        /// </summary>
        internal void DeleteOnRampWebOperation(long webOperationID)
        {
            DataOperation dataOp = base.NewDataOperation();
            DeleteOpItems(EnumerableUtils.AsEnumerable(webOperationID));

            WhereClause where = new WhereClause();
            where.Add(eisgwoperation.Columns.EISGWOPERATIONNUM, webOperationID); //finally we delete the operation too
            dataOp.Delete<eisgwoperation>(where);
        }

        /// <summary>
        /// Deletes the op items of all listed operations with one IN-list query; the sequence is
        /// enumerated when the InClauseList is built.
        /// </summary>
        internal void DeleteOpItems(IEnumerable<long> webOperationIDList)
        {
            _deleteOpItemsForOperationList.Execute(NewDataOperation(), new InClauseList(webOperationIDList));
        }

        /// <summary>
        /// Deletes every on-ramp options row that belongs to the given operation.
        /// </summary>
        internal void DeleteOnRampOptions(long webOperationID)
        {
            DataOperation dataOp = base.NewDataOperation();

            WhereClause where = new WhereClause();
            where.Add(eisgwonrampoptions.Columns.EISGWOPERATIONNUM, webOperationID);
            dataOp.Delete<eisgwonrampoptions>(where);
        }

        /// <summary>
        /// Replaces all op items of one operation: the old rows are deleted and the given list is
        /// inserted. The items are inserted as given; this method does not set their operation
        /// number, so the caller must.
        /// </summary>
        internal void UpdateOpItems(long webOperationID, IEnumerable<eisgwopitem> dbOpItemList)
        {
            DataOperation op = base.NewDataOperation();

            //delete any existing records
            //cleaner then updating all/some of the existing records
            WhereClause where = new WhereClause();
            where.Add(eisgwopitem.Columns.EISGWOPERATIONNUM, webOperationID);
            // Deleting first means an item left out of the new list does not survive; an empty
            // list leaves the operation with no items.
            op.Delete<eisgwopitem>(where);

            //insert the new records.
            op.Insert(dbOpItemList.ToList());
        }

        /// <summary>
        /// Deletes a messaging project and, when it has any, all of its messaging types. The types
        /// are read before any transaction is opened.
        /// </summary>
        internal void DeleteEISMessagingProject(Session session, long msgProjectID)
        {
            DataOperation dataOp = base.NewDataOperation();
            //first delete the mesagign types
            WhereClause where = new WhereClause();
            where.Add(eismbmsgtype.Columns.EISMSGPROJECTNUM, msgProjectID);
            DataObjectList<eismbmsgtype> msgTypeList = dataOp.SelectList<DataObjectList<eismbmsgtype>>(where);
            // With at least one type, the type cascade and the project delete share one
            // transaction scope, so the project row is committed as deleted only together with its
            // types.
            if (msgTypeList.Count > 0)
            {
                using (TransactionScope ts = ObtainTransactionScope())
                {
                    // DeleteEISMessagingTypes opens its own scope within this one, through
                    // ObtainTransactionScope.
                    DeleteEISMessagingTypes(session, msgTypeList);

                    //finally we need to delete the messaging project itself as well
                    where = new WhereClause();
                    where.Add(eismbmsgproject.Columns.EISMSGPROJECTNUM, msgProjectID);
                    dataOp.Delete<eismbmsgproject>(where);

                    ts.Commit();
                }
            }
            else
            {
                where = new WhereClause();
                where.Add(eismbmsgproject.Columns.EISMSGPROJECTNUM, msgProjectID);
                // With no types there is nothing to cascade, so only the project row is deleted,
                // without a transaction scope.
                dataOp.Delete<eismbmsgproject>(where);
            }
        }

        /// <summary>
        /// Deletes the message instances of the listed message types from the send queue and the
        /// send archive, together with their fault rows and blob rows.
        /// </summary>
        internal void DeleteMsgInstanceForMsgType(IEnumerable<long> msgTypeIDList)
        {
            // One InClauseList is built and passed to all ten queries, so each of them filters on
            // the same message type numbers.
            InClauseList inClause = new InClauseList(msgTypeIDList);
            // Fault blobs are deleted first because their query finds the blob numbers through
            // fault rows joined to send queue rows; deleting faults or queue rows first would
            // leave those blobs behind.
            _deleteFaultBlobsFromSendQueue.Execute(NewDataOperation(), inClause);
            _deleteFaultsFromSendQueue.Execute(NewDataOperation(), inClause);

            // Request and response blobs are found through send queue columns, so they must be
            // deleted before _deleteSendQueueMessages removes those rows.
            _deleteRequestBlob.Execute(NewDataOperation(), inClause);
            _deleteResponseBlob.Execute(NewDataOperation(), inClause);
            _deleteSendQueueMessages.Execute(NewDataOperation(), inClause);

            // The archive runs through the same sequence as the send queue: fault blobs, faults,
            // request and response blobs and then the archived rows.
            _deleteFaultBlobsFromArchive.Execute(NewDataOperation(), inClause);
            _deleteFaultsFromArchive.Execute(NewDataOperation(), inClause);

            _deleteRequestBlobFromArchive.Execute(NewDataOperation(), inClause);
            _deleteResponseBlobFromArchive.Execute(NewDataOperation(), inClause);
            _deleteArchivedMessages.Execute(NewDataOperation(), inClause);
        }

        /// <summary>
        /// Deletes the given message types and everything attached to them, all inside one
        /// transaction scope. msgTypeIDList is a lazy LINQ query, so it is evaluated again each
        /// time it is used below.
        /// </summary>
        internal void DeleteEISMessagingTypes(Session session, IEnumerable<eismbmsgtype> msgTypeList)
        {
            //delete all the entries associated with this types.
            IEnumerable<long> msgTypeIDList = msgTypeList.Select(msgType => msgType.eismsgtypenum);
            using (TransactionScope ts = ObtainTransactionScope())
            {
                // Message instances and their blobs go first, while the type rows that the
                // instance queries filter on still exist.
                DeleteMsgInstanceForMsgType(msgTypeIDList);

                //WE have to delete the operation before deleting the messageType
                IEnumerable<long> operationIDList =
                    msgTypeList.Select(msgType => msgType.eisgwoperationnum);
                // Each type points at one operation through eisgwoperationnum; those operations,
                // their op items and their timestamps are deleted here.
                DeleteEISOperations(operationIDList);

                //we have to delete the mappings on the message type
                //we have to delete the mappings first which in turn need to deleted the blob for these mappings as well
                List<long> msgTypeMapList = new List<long>();
                // One DataOperation serves every mapping select in the loop below.
                DataOperation dataOp = NewDataOperation();
                foreach (eismbmsgtype msgType in msgTypeList)
                {
                    WhereClause whereMapsForEachMsgType = new WhereClause();
                    whereMapsForEachMsgType.Add(eismbmsgtypemapping.Columns.EISMSGTYPENUM,
                                                msgType.eismsgtypenum); //mapping to the message type
                    DataObjectList<eismbmsgtypemapping> msgtTypeMappingList =
                        dataOp.SelectList<DataObjectList<eismbmsgtypemapping>>(whereMapsForEachMsgType);
                    // Gathers the mapping numbers of all types so that their timestamps can be
                    // removed before the mapping rows are deleted.
                    msgTypeMapList.AddRange(msgtTypeMappingList.Select(mapping => mapping.eismbmsgtypmapnum));
                }

                foreach (long mapNum in msgTypeMapList)
                {
                    // Timestamps are deleted one mapping at a time, each with its own
                    // DataOperation.
                    DeleteRepositoryItemTimestamp(RepositoryItemType.EISMonMessageTypeMapping, mapNum);
                }
                // Must come after the mapping numbers have been collected, because this call
                // deletes the mapping rows and their blob rows.
                DeleteMappingsForMessageType(msgTypeIDList);

                //Now we have to delete the blobs on the msgtype
                var objBlobList = msgTypeList.Where(blobnum => blobnum.rawreplyxsdblobnum > 0).Select(msgType => msgType.rawreplyxsdblobnum);
                if (objBlobList.Any())
                {
                    _deleteMessageTypeBlobs.Execute(NewDataOperation(), new InClauseList(objBlobList));
                }

                // The same filter by value greater than zero is applied to each of the five blob
                // columns, and each column gets its own query.
                var xsdBlobList = msgTypeList.Where(blobnum => blobnum.xsdblobnum > 0).Select(msgType => msgType.xsdblobnum);
                if (xsdBlobList.Any())
                {
                    _deleteMessageTypeBlobs.Execute(NewDataOperation(), new InClauseList(xsdBlobList));
                }

                var xsltBlobList =
                    msgTypeList.Where(blobnum => blobnum.xsltblobnum > 0).Select(msgType => msgType.xsltblobnum);
                if (xsltBlobList.Any())
                {
                    _deleteMessageTypeBlobs.Execute(NewDataOperation(), new InClauseList(xsltBlobList));
                }

                var replyXsdBlobList = msgTypeList.Where(blobnum => blobnum.replyxsdblobnum > 0).
                                               Select(msgType => msgType.replyxsdblobnum);
                if (replyXsdBlobList.Any())
                {
                    _deleteMessageTypeBlobs.Execute(NewDataOperation(), new InClauseList(replyXsdBlobList));
                }

                var replyXsltBlobList = msgTypeList.Where(blobnum => blobnum.replyxsltblobnum > 0)
                                                .Select(msgType => msgType.replyxsltblobnum);
                if (replyXsltBlobList.Any())
                {
                    _deleteMessageTypeBlobs.Execute(NewDataOperation(), new InClauseList(replyXsltBlobList));
                }


                //also there could be a few entries found for each message type in the user group relations table.

                _deleteUserGroupRelationEntries.Execute(NewDataOperation(), new InClauseList(msgTypeIDList));

                // Each type timestamp is deleted before the type rows are removed by the next
                // query.
                foreach (var id in msgTypeIDList)
                {
                    DeleteRepositoryItemTimestamp(RepositoryItemType.EISMonMessagingType, id);
                }
                // The type rows go last, after every row found through their numbers has been
                // deleted.
                _deleteMsgTypes.Execute(NewDataOperation(), new InClauseList(msgTypeIDList));

                

                // Reached only when every step above has completed; an exception skips it.
                ts.Commit();
            }
        }

        /// <summary>
        /// Deletes the listed operations, their op items first and then their repository
        /// timestamps. The sequence is enumerated three times, so a lazy query is evaluated once on
        /// each pass.
        /// </summary>
        internal void DeleteEISOperations(IEnumerable<long> msgOperationIDList)
        {
            DeleteOpItems(msgOperationIDList);
            foreach (var id in msgOperationIDList)
            {
                DeleteRepositoryItemTimestamp(RepositoryItemType.EISMonMsgTypeOperation, id);
            }
            // The operation rows are deleted after their op items and timestamps.
            _deleteEISOperations.Execute(NewDataOperation(), new InClauseList(msgOperationIDList));
        }

        /// <summary>
        /// Deletes the mapping blobs and then the mappings of the listed message types.
        /// </summary>
        internal void DeleteMappingsForMessageType(IEnumerable<long> msgTypeIDList)
        {
            // The blob query selects MAPDATABLOBNUM from the mapping table, so it must run while
            // the mapping rows still exist.
            _deleteMappingBlobs.Execute(NewDataOperation(), new InClauseList(msgTypeIDList));
            _deleteMaps.Execute(NewDataOperation(), new InClauseList(msgTypeIDList));
        }

        /// <summary>
        /// Swaps a message type blob: the old blob is deleted when its number is above zero, then
        /// the stream is stored as a new blob, and the new number is returned. The caller must
        /// store the returned number, because the old one no longer refers to a row.
        /// </summary>
        internal long UpdateMessageTypeBlob(long existingblobnum, Stream stream)
        {
            long id = 0;
            //first lets delete the existing blob
            using (TransactionScope ts = ObtainTransactionScope())
            {
                // A number of zero or less means there is no existing blob, so only the insert
                // runs.
                if (existingblobnum > 0)
                {
                    BlobAccess<eismbblobdata>.DeleteBlob(DataSourceName, existingblobnum);
                }

                // The blob calls take the data source name rather than the DataOperation used by
                // the other methods here.
                id = BlobAccess<eismbblobdata>.InsertBlob(DataSourceName, stream);
                ts.Commit();
            }

            return id;
        }

        /// <summary>
        /// Sets the lastmodified column to the database time on one row of a message type or a
        /// message item type, chosen by destinationClass.
        /// </summary>
        internal void UpdateDateTimeMsgType(long msgTypeID, Type destinationClass)
        {
            DataOperation dataOp = base.NewDataOperation();
            WhereClause where = new WhereClause();
            // Only these two types are handled; any other Type makes the method do nothing.
            if (destinationClass == typeof(eismbmsgtype))
            {
                where.Add(eismbmsgtype.Columns.EISMSGTYPENUM, msgTypeID);
                // The update names only LASTMODIFIED, so the other columns of the new object are
                // not written; the where clause limits it to the one row.
                dataOp.Update(new eismbmsgtype {lastmodified = GetDatabaseDateTime()}, where,
                              eismbmsgtype.Columns.LASTMODIFIED);
            }
            else if (destinationClass == typeof(eismsgitemtype))
            {
                where.Add(eismsgitemtype.Columns.EISMSGITEMTYPENUM, msgTypeID);
                dataOp.Update(new eismsgitemtype {lastmodified = GetDatabaseDateTime()}, where,
                              eismsgitemtype.Columns.LASTMODIFIED);
            }
        }

        /// <summary>
        /// Deletes a message item type and everything attached to it inside one transaction scope.
        /// Which children are deleted depends on formattype: 1 takes the mapping, transform and
        /// xpath branch, 2 takes the active message item branch, and any other value runs only the
        /// shared steps.
        /// </summary>
        internal void DeleteMsgItemType(eismsgitemtype msgItemType)
        {
            DataOperation dataOp = base.NewDataOperation();
            WhereClause where = new WhereClause();
            // One where clause and one DataOperation are reused; the where clause is rebuilt for
            // each select.
            using (TransactionScope ts = ObtainTransactionScope())

            {
                //We need to delete the xsd, stylesheet blobs
                if (msgItemType.xsdblobnum > 0)
                {
                    // Config blobs are deleted one at a time by number, and only when the number
                    // is above zero.
                    _deleteMsgItemTypeCfgBlob.Execute(NewDataOperation(), msgItemType.xsdblobnum);
                }

                if (msgItemType.stylesheetblobnum > 0)
                {
                    _deleteMsgItemTypeCfgBlob.Execute(NewDataOperation(), msgItemType.stylesheetblobnum);
                }

                //We need to delete the mapping blobs if its a mapping
                if (msgItemType.formattype == 1)
                {
                    // The mapping blob query reads MAPDATABLOBNUM from the mapping rows, so it
                    // must run before _deleteMsgItemTypeMappings.
                    _deleteMsgItemTypeMappingBlobs.Execute(NewDataOperation(), msgItemType.eismsgitemtypenum);
                    where = new WhereClause();
                    where.Add(eismsgitemmapping.Columns.EISMSGITEMTYPENUM, msgItemType.eismsgitemtypenum);
                    // The mapping timestamps are removed first, while the mapping rows that give
                    // their numbers still exist.
                    foreach (eismsgitemmapping msgItemMapping in dataOp.SelectList<DataObjectList<eismsgitemmapping>>(where))
                    {
                        DeleteRepositoryItemTimestamp(RepositoryItemType.EISMonMsgItemMapping,
                            msgItemMapping.eismsgitemmapnum);
                    }
                    _deleteMsgItemTypeMappings.Execute(NewDataOperation(), msgItemType.eismsgitemtypenum);
                    // Transform blobs, then transform timestamps, then transform rows, for the
                    // same reason as the mappings.
                    _deleteMsgItemTypeTrnsfrmBlobs.Execute(NewDataOperation(), msgItemType.eismsgitemtypenum);
                    where = new WhereClause();
                    where.Add(eismsgitemtrnsfrm.Columns.EISMSGITEMTYPENUM, msgItemType.eismsgitemtypenum);
                    foreach (eismsgitemtrnsfrm trnsfrm in dataOp.SelectList<DataObjectList<eismsgitemtrnsfrm>>(where))
                    {
                        DeleteRepositoryItemTimestamp(RepositoryItemType.EISMonMsgItemTrnsfrm,
                            trnsfrm.eismsgitemtrfmnum);
                    }
                    _deleteMsgItemTypeTrnsfrms.Execute(NewDataOperation(), msgItemType.eismsgitemtypenum);
                    // Expression blobs are found through the xpath rows, so they are deleted
                    // before the xpath rows and their timestamps.
                    _deleteMsgItemTypeExpressionBlobs.Execute(NewDataOperation(), msgItemType.eismsgitemtypenum);

                    where = new WhereClause();
                    where.Add(eismsgitemxpath.Columns.EISMSGITEMTYPENUM, msgItemType.eismsgitemtypenum);
                    foreach (eismsgitemxpath xpath in dataOp.SelectList<DataObjectList<eismsgitemxpath>>(where))
                    {
                        DeleteRepositoryItemTimestamp(RepositoryItemType.EISMonMsgItemXPath, xpath.eismsgitemxpthnum);
                    }
                    _deleteMsgItemTypeXPaths.Execute(NewDataOperation(), msgItemType.eismsgitemtypenum);
                }
                else if (msgItemType.formattype == 2)
                {
                    // if its a DB FormatType message then we need to delete the blob in the msgitems and 
                    // the msgItems from the msgItems table

                    _deleteMsgItemDataBlobsFromActiveMsgItem.Execute(NewDataOperation(), msgItemType.eismsgitemtypenum);
                    // Runs after the data blob query, which finds its blob numbers in these active
                    // item rows.
                    _deleteMsgItemsFromActiveMsgItem.Execute(NewDataOperation(), msgItemType.eismsgitemtypenum);
                }

                //delete the msgitemtype relations now.
                _deleteMsgItemTypeUserGroupRelation.Execute(NewDataOperation(), msgItemType.eismsgitemtypenum);

                // Delete the response and data blobs of the archived message items
                _deletemsgItemResponseBlobsFromArchive.Execute(NewDataOperation(), msgItemType.eismsgitemtypenum);
                // Both archive blob queries read from the archive item rows, so they run before
                // those rows are deleted.
                _deletemsgItemDataBlobsFromArchive.Execute(NewDataOperation(), msgItemType.eismsgitemtypenum);
                // Also delete the msg item properties as well
                _deleteArchivedMsgItemProps.Execute(NewDataOperation(), msgItemType.eismsgitemtypenum);
                // finally delete the archived message items
                _deletemsgItemsFromArchive.Execute(NewDataOperation(), msgItemType.eismsgitemtypenum);

                // The item type timestamp and row go last, after every dependent row is gone.
                DeleteRepositoryItemTimestamp(RepositoryItemType.EISMonMsgItemType, msgItemType.eismsgitemtypenum);
                //Once done , delete the msgitemtype.
                where = new WhereClause();
                where.Add(eismsgitemtype.Columns.EISMSGITEMTYPENUM, msgItemType.eismsgitemtypenum);
                dataOp.Delete<eismsgitemtype>(where);

                // Commit is reached only when every delete above has completed.
                ts.Commit();
            }
        }

        /// <summary>
        /// Deletes serialization rules, their operations and their timestamps in one transaction
        /// scope. A null or empty input does nothing.
        /// </summary>
        internal void DeleteEISSerializationType(Session session, IEnumerable<eisserializationrule> serTypes)
        {
            // The null-conditional gives null when serTypes is null, so the check below covers
            // both null and empty input.
            IEnumerable<long> serTypeIDList = serTypes?.Select(serType => serType.eisserliznrulenum);
            if (serTypeIDList != null && serTypeIDList.Any())
            {
                using (TransactionScope ts = ObtainTransactionScope())
                {
                    //WE have to delete the operation before deleting the Serialization Type
                    IEnumerable<long> operationIDList = serTypes.Select(serType => serType.eisgwoperationnum);
                    // Each rule's operation, op items and timestamps are deleted before the rules
                    // themselves.
                    DeleteEISOperations(operationIDList);

                    foreach (var serType in serTypes)
                    {
                        DeleteRepositoryItemTimestamp(RepositoryItemType.EISMonSerializationType, serType.eisserliznrulenum);
                    }

                    // All rules are deleted with one IN-list query, after their timestamps.
                    _deleteSerializationTypes.Execute(NewDataOperation(), new InClauseList(serTypeIDList));

                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Deletes the external auth row whose number the off-ramp holds, without deleting the
        /// off-ramp itself.
        /// </summary>
        internal void DeleteOffRampEisExternalAuthentication(eisofframp offramp)
        {
            _deleteExternalAuth.Execute(NewDataOperation(), offramp.eisextrnalauthnum);
        }

        /// <summary>
        /// Deletes an off-ramp with its contract blob, its external auth row and its timestamp in
        /// one transaction scope.
        /// </summary>
        internal void DeleteEisOffRamp(eisofframp offramp)
        {
            using (TransactionScope ts = ObtainTransactionScope())
            {
                // The blob and auth deletes are skipped when their numbers are zero or less,
                // because then the off-ramp has no such row.
                if (offramp.offrampcontractblobnum > 0)
                {
                    _deleteOffRampBlob.Execute(NewDataOperation(), offramp.offrampcontractblobnum);
                }
                if (offramp.eisextrnalauthnum > 0)
                {
                    _deleteExternalAuth.Execute(NewDataOperation(), offramp.eisextrnalauthnum);
                }
                DeleteRepositoryItemTimestamp(RepositoryItemType.EISMonOffRamp, offramp.eisofframpnum);
                // The off-ramp row is deleted last, after the rows it refers to.
                _deleteOffRamp.Execute(NewDataOperation(), offramp.eisofframpnum);
                ts.Commit();
            }
        }

        #region Private members

        /// <summary>
        /// Deletes fault blobs for messages still in the send queue. The IN list holds message type
        /// numbers; fault rows with an OBBLOBNUM of 0 are left out of the subquery.
        /// </summary>
        private static IModifierQuery<eismbblobdata>
            _deleteFaultBlobsFromSendQueue = Meldanix.Data.Delete<eismbblobdata>.Where.Column(eismbblobdata.Columns.OBBLOBNUM).InQuery(
            StaticQuery.Select.Columns(eismbfault.Columns.OBBLOBNUM).From<eismbfault>().Where.Column(
                eismbfault.Columns.OBBLOBNUM).NotEquals.ConstantValue(0).And.Column(eismbfault.Columns.EISMSGNUM).InQuery
            (StaticQuery.Select.Columns(eismbsendqueue.Columns.EISMSGNUM).From<eismbsendqueue>().Where.Column(
                eismbsendqueue.Columns.EISMSGTYPENUM).In.Values)).EndQuery;

        /// <summary>
        /// Deletes fault rows whose message number is in the send queue under the given message
        /// types.
        /// </summary>
        private static IModifierQuery<eismbfault>
            _deleteFaultsFromSendQueue = Meldanix.Data.Delete<eismbfault>.Where.Column(eismbfault.Columns.EISMSGNUM).InQuery(
            StaticQuery.Select.Columns(eismbsendqueue.Columns.EISMSGNUM).From<eismbsendqueue>().Where.Column(
                eismbsendqueue.Columns.EISMSGTYPENUM).In.Values).EndQuery;

        /// <summary>
        /// Same as the send queue fault blob query, but the message numbers come from the send
        /// archive.
        /// </summary>
        private static IModifierQuery<eismbblobdata>
            _deleteFaultBlobsFromArchive = Meldanix.Data.Delete<eismbblobdata>.Where.Column(eismbblobdata.Columns.OBBLOBNUM).InQuery(
            StaticQuery.Select.Columns(eismbfault.Columns.OBBLOBNUM).From<eismbfault>().Where.Column(
                eismbfault.Columns.OBBLOBNUM).NotEquals.ConstantValue(0).And.Column(eismbfault.Columns.EISMSGNUM).InQuery
            (StaticQuery.Select.Columns(eismbsendarchive.Columns.EISMSGNUM).From<eismbsendarchive>().Where.Column(
                eismbsendarchive.Columns.EISMSGTYPENUM).In.Values)).EndQuery;

        private static IModifierQuery<eismbfault> _deleteFaultsFromArchive = Meldanix.Data.Delete<eismbfault>.Where.Column(
            eismbfault.Columns.EISMSGNUM).InQuery(
            StaticQuery.Select.Columns(eismbsendarchive.Columns.EISMSGNUM).From<eismbsendarchive>().Where.Column(
                eismbsendarchive.Columns.EISMSGTYPENUM).In.Values).EndQuery;
       
        /// <summary>
        /// Deletes message broker blobs by a direct IN list of blob numbers, not of type numbers.
        /// </summary>
        private static IModifierQuery<eismbblobdata> _deleteMessageTypeBlobs =
            Meldanix.Data.Delete<eismbblobdata>.Where.Column(eismbblobdata.Columns.OBBLOBNUM).In.Values.EndQuery;

        /// <summary>
        /// The IN list holds message type numbers; the blob numbers come from the MAPDATABLOBNUM
        /// column of their mapping rows.
        /// </summary>
        private static IModifierQuery<eismbblobdata> _deleteMappingBlobs = Meldanix.Data.Delete<eismbblobdata>.Where.Column(
            eismbblobdata.Columns.OBBLOBNUM).InQuery(
            StaticQuery.Select.Columns(eismbmsgtypemapping.Columns.MAPDATABLOBNUM).From<eismbmsgtypemapping>().Where.
                Column(eismbmsgtypemapping.Columns.EISMSGTYPENUM).In.Values).EndQuery;

        private static IModifierQuery<eismbmsgtypemapping> _deleteMaps = Meldanix.Data.Delete<eismbmsgtypemapping>.Where.Column(
            eismbmsgtypemapping.Columns.EISMSGTYPENUM).In.Values.EndQuery;

        /// <summary>
        /// The IN list holds operation numbers.
        /// </summary>
        private static IModifierQuery<eisgwoperation> _deleteEISOperations =
            Meldanix.Data.Delete<eisgwoperation>.Where.Column(eisgwoperation.Columns.EISGWOPERATIONNUM).In.Values.EndQuery;

        private static IModifierQuery<eisgwopitem> _deleteOpItemsForOperationList =
            Meldanix.Data.Delete<eisgwopitem>.Where.Column(eisgwopitem.Columns.EISGWOPERATIONNUM).In.Values.EndQuery;

        private static IModifierQuery<eismbmsgtype> _deleteMsgTypes =
            Meldanix.Data.Delete<eismbmsgtype>.Where.Column(eismbmsgtype.Columns.EISMSGTYPENUM).In.Values.EndQuery;

        /// <summary>
        /// The IN list holds message type numbers, and every queued message of those types is
        /// removed.
        /// </summary>
        private static IModifierQuery<eismbsendqueue> _deleteSendQueueMessages =
            Meldanix.Data.Delete<eismbsendqueue>.Where.Column(eismbsendqueue.Columns.EISMSGTYPENUM).In.Values.EndQuery;

        private static IModifierQuery<eismbsendarchive> _deleteArchivedMessages =
            Meldanix.Data.Delete<eismbsendarchive>.Where.Column(eismbsendarchive.Columns.EISMSGTYPENUM).In.Values.EndQuery;

        /// <summary>
        /// A REQUESTBLOBNUM of 0 is excluded, so queued messages without a request blob add nothing
        /// to the subquery.
        /// </summary>
        private static IModifierQuery<eismbblobdata> _deleteRequestBlob = Meldanix.Data.Delete<eismbblobdata>.Where.Column(
            eismbblobdata.Columns.OBBLOBNUM).InQuery(
            StaticQuery.Select.Columns(eismbsendqueue.Columns.REQUESTBLOBNUM).From<eismbsendqueue>().Where.Column(
                eismbsendqueue.Columns.REQUESTBLOBNUM).NotEquals.ConstantValue(0).And.Column(
                    eismbsendqueue.Columns.EISMSGTYPENUM).In.Values).EndQuery;

        private static IModifierQuery<eismbblobdata> _deleteResponseBlob = Meldanix.Data.Delete<eismbblobdata>.Where.Column(
            eismbblobdata.Columns.OBBLOBNUM).InQuery(
            StaticQuery.Select.Columns(eismbsendqueue.Columns.RESPONSEBLOBNUM).From<eismbsendqueue>().Where.Column(
                eismbsendqueue.Columns.RESPONSEBLOBNUM).NotEquals.ConstantValue(0).And.Column(
                    eismbsendqueue.Columns.EISMSGTYPENUM).In.Values).EndQuery;

        /// <summary>
        /// The archive counterpart of the request blob query, reading REQUESTBLOBNUM from the send
        /// archive.
        /// </summary>
        private static IModifierQuery<eismbblobdata> _deleteRequestBlobFromArchive = Meldanix.Data.Delete<eismbblobdata>.Where.Column(
            eismbblobdata.Columns.OBBLOBNUM).InQuery(
            StaticQuery.Select.Columns(eismbsendarchive.Columns.REQUESTBLOBNUM).From<eismbsendarchive>().Where.Column(
                eismbsendarchive.Columns.REQUESTBLOBNUM).NotEquals.ConstantValue(0).And.Column(
                    eismbsendarchive.Columns.EISMSGTYPENUM).In.Values).EndQuery;

        private static IModifierQuery<eismbblobdata> _deleteResponseBlobFromArchive = Meldanix.Data.Delete<eismbblobdata>.Where.Column(
            eismbblobdata.Columns.OBBLOBNUM).InQuery(
            StaticQuery.Select.Columns(eismbsendarchive.Columns.RESPONSEBLOBNUM).From<eismbsendarchive>().Where.Column(
                eismbsendarchive.Columns.RESPONSEBLOBNUM).NotEquals.ConstantValue(0).And.Column(
                    eismbsendarchive.Columns.EISMSGTYPENUM).In.Values).EndQuery;

        private static IModifierQuery<eismbmsgtypexusergroup> _deleteUserGroupRelationEntries =
            Meldanix.Data.Delete<eismbmsgtypexusergroup>.Where.Column(eismbmsgtypexusergroup.Columns.EISMSGTYPENUM).In.Values.EndQuery;

        /// <summary>
        /// Takes a single blob number through Equals.Value rather than an IN list.
        /// </summary>
        private static IModifierQuery<eismsgitemcfgblob> _deleteMsgItemTypeCfgBlob =
            Meldanix.Data.Delete<eismsgitemcfgblob>.Where.Column(eismsgitemcfgblob.Columns.OBBLOBNUM).Equals.Value.EndQuery;

        /// <summary>
        /// The single value is a message item type number; the blob numbers come from its mapping
        /// rows.
        /// </summary>
        private static IModifierQuery<eismsgitemcfgblob> _deleteMsgItemTypeMappingBlobs = Meldanix.Data.Delete<eismsgitemcfgblob>.Where.
            Column(eismsgitemcfgblob.Columns.OBBLOBNUM).InQuery(
                StaticQuery.Select.Columns(eismsgitemmapping.Columns.MAPDATABLOBNUM).From<eismsgitemmapping>().Where.
                    Column(eismsgitemmapping.Columns.EISMSGITEMTYPENUM).Equals.Value).EndQuery;

        private static IModifierQuery<eismsgitemmapping> _deleteMsgItemTypeMappings =
            Meldanix.Data.Delete<eismsgitemmapping>.Where.Column(eismsgitemmapping.Columns.EISMSGITEMTYPENUM).Equals.Value.EndQuery;

        private static IModifierQuery<eismsgitemtypexusergrp> _deleteMsgItemTypeUserGroupRelation =
            Meldanix.Data.Delete<eismsgitemtypexusergrp>.Where.Column(eismsgitemtypexusergrp.Columns.EISMSGITEMTYPENUM).Equals.Value
                                          .EndQuery;

        /// <summary>
        /// The blob numbers come from the XSLTBLOBNUM column of the transform rows for the given
        /// item type.
        /// </summary>
        private static IModifierQuery<eismsgitemcfgblob> _deleteMsgItemTypeTrnsfrmBlobs = Meldanix.Data.Delete<eismsgitemcfgblob>.Where.
            Column(eismsgitemcfgblob.Columns.OBBLOBNUM).InQuery(
                StaticQuery.Select.Columns(eismsgitemtrnsfrm.Columns.XSLTBLOBNUM).From<eismsgitemtrnsfrm>().Where.Column(
                    eismsgitemtrnsfrm.Columns.EISMSGITEMTYPENUM).Equals.Value).EndQuery;

        private static IModifierQuery<eismsgitemtrnsfrm> _deleteMsgItemTypeTrnsfrms =
            Meldanix.Data.Delete<eismsgitemtrnsfrm>.Where.Column(eismsgitemtrnsfrm.Columns.EISMSGITEMTYPENUM).Equals.Value.EndQuery;

        /// <summary>
        /// The blob numbers come from the EXPRESSIONBLOBNUM column of the xpath rows for the given
        /// item type.
        /// </summary>
        private static IModifierQuery<eismsgitemcfgblob> _deleteMsgItemTypeExpressionBlobs = Meldanix.Data.Delete<eismsgitemcfgblob>.
            Where.Column(eismsgitemcfgblob.Columns.OBBLOBNUM).InQuery(
                StaticQuery.Select.Columns(eismsgitemxpath.Columns.EXPRESSIONBLOBNUM).From<eismsgitemxpath>().Where.Column(
                    eismsgitemxpath.Columns.EISMSGITEMTYPENUM).Equals.Value).EndQuery;

        private static IModifierQuery<eismsgitemxpath> _deleteMsgItemTypeXPaths =
            Meldanix.Data.Delete<eismsgitemxpath>.Where.Column(eismsgitemxpath.Columns.EISMSGITEMTYPENUM).Equals.Value.EndQuery;


        /// <summary>
        /// Data blob numbers of 0 are excluded; only archived items of the given item type count.
        /// </summary>
        private static IModifierQuery<eismsgitemblob>
            _deletemsgItemDataBlobsFromArchive = Meldanix.Data.Delete<eismsgitemblob>.Where.Column(
            eismsgitemblob.Columns.OBBLOBNUM).InQuery(
            StaticQuery.Select.Columns(eismsgitemarchive.Columns.DATABLOBNUM).From<eismsgitemarchive>().Where.Column(
                eismsgitemarchive.Columns.DATABLOBNUM).NotEquals.ConstantValue(0).And.Column(
                    eismsgitemarchive.Columns.EISMSGITEMTYPENUM).Equals.Value).EndQuery;

        private static IModifierQuery<eismsgitemblob>
            _deletemsgItemResponseBlobsFromArchive = Meldanix.Data.Delete<eismsgitemblob>.Where.Column(
            eismsgitemblob.Columns.OBBLOBNUM).InQuery(
            StaticQuery.Select.Columns(eismsgitemarchive.Columns.RESPONSEBLOBNUM).From<eismsgitemarchive>().Where.Column
            (eismsgitemarchive.Columns.RESPONSEBLOBNUM).NotEquals.ConstantValue(0).And.Column(
                eismsgitemarchive.Columns.EISMSGITEMTYPENUM).Equals.Value).EndQuery;

        /// <summary>
        /// Removes archived items by item type; their blobs and props must already have been
        /// deleted, because those queries read these rows.
        /// </summary>
        private static IModifierQuery<eismsgitemarchive>
            _deletemsgItemsFromArchive =
                Meldanix.Data.Delete<eismsgitemarchive>.Where.Column(eismsgitemarchive.Columns.EISMSGITEMTYPENUM).Equals.Value.EndQuery;


        /// <summary>
        /// Data blob numbers of 0 are excluded; only active items of the given item type count.
        /// </summary>
        private static IModifierQuery<eismsgitemblob>
            _deleteMsgItemDataBlobsFromActiveMsgItem = Meldanix.Data.Delete<eismsgitemblob>.Where.Column(
            eismsgitemblob.Columns.OBBLOBNUM).InQuery(
            StaticQuery.Select.Columns(eismsgitem.Columns.DATABLOBNUM).From<eismsgitem>().Where.Column(
                eismsgitem.Columns.DATABLOBNUM).NotEquals.ConstantValue(0).And.Column(
                    eismsgitem.Columns.EISMSGITEMTYPENUM).Equals.Value).EndQuery;

        private static IModifierQuery<eismsgitem>
            _deleteMsgItemsFromActiveMsgItem =
                Meldanix.Data.Delete<eismsgitem>.Where.Column(eismsgitem.Columns.EISMSGITEMTYPENUM).Equals.Value.EndQuery;

        /// <summary>
        /// Properties are matched by item number, which is looked up in the archive for the given
        /// item type.
        /// </summary>
        private static IModifierQuery<eismsgitemprops> _deleteArchivedMsgItemProps = Meldanix.Data.Delete<eismsgitemprops>.Where.Column(
            eismsgitemprops.Columns.EISMSGITEMNUM).InQuery(
            StaticQuery.Select.Columns(eismsgitemarchive.Columns.EISMSGITEMNUM).From<eismsgitemarchive>().Where.Column(
                eismsgitemarchive.Columns.EISMSGITEMTYPENUM).Equals.Value).EndQuery;

        /// <summary>
        /// Sets seven settings columns with no where clause, so every row of the settings table is
        /// updated. The values are taken in the order the columns are listed here.
        /// </summary>
        private static IModifierQuery<eismbsettings> _updateSettingsQuery =
            Meldanix.Data.Update<eismbsettings>.Set.Column(eismbsettings.Columns.ARCHIVECHECKSECS).Equals.Value.Column(
                eismbsettings.Columns.DELETEPROCCHECKSECS).Equals.Value.Column(
                    eismbsettings.Columns.BROKERCHECKSECS).Equals.Value.Column(
                        eismbsettings.Columns.MAXDEQUEUEMSGSIZE).Equals.Value.Column(
                            eismbsettings.Columns.MAXDEQUEUENUMMSGS).Equals.Value.Column(
                                eismbsettings.Columns.DELETEFAULTSAFTERNDAYS).Equals.Value.Column(
                                    eismbsettings.Columns.LASTARCHIVETS).Equals.Value.EndQuery;

        /// <summary>
        /// The IN list holds serialization rule numbers.
        /// </summary>
        private static IModifierQuery<eisserializationrule> _deleteSerializationTypes = Meldanix.Data.Delete<eisserializationrule>.
            Where.Column(eisserializationrule.Columns.EISSERLIZNRULENUM).In.Values.EndQuery;

        private static IModifierQuery<eisofframp> _deleteOffRamp =
            Meldanix.Data.Delete<eisofframp>.Where.Column(eisofframp.Columns.EISOFFRAMPNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Matches OFFRAMPCFGBLOBNUM against the off-ramp's offrampcontractblobnum.
        /// </summary>
        private static IModifierQuery<eisofframpcfgblob> _deleteOffRampBlob =
            Meldanix.Data.Delete<eisofframpcfgblob>.Where.Column(eisofframpcfgblob.Columns.OFFRAMPCFGBLOBNUM).Equals.Value.EndQuery;

        private static IModifierQuery<eisexternalauth> _deleteExternalAuth =
            Meldanix.Data.Delete<eisexternalauth>.Where.Column(eisexternalauth.Columns.EISEXTRNALAUTHNUM).Equals.Value.EndQuery;

        #endregion
    }
}
