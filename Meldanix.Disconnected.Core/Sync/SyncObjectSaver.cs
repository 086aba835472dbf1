/*
 * Persists objects received during sync into the current OnBaseDataContext, holding back those
 * that still need resolving. Store writes KeySetValues straight to the database through reusable
 * commands on one held connection. Other objects are either persisted now, queued, or both,
 * depending on whether they carry a remote ID and need resolving. Save drains the stored-object
 * queue and submits, then retries the unresolved queue until it empties or stops progressing,
 * submits again and closes the held connection. Each persist goes through a compiled delegate,
 * cached per DisconnectedType, that calls the generic PersistUnchanged on the context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq.Expressions;
using System.Reflection;

using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Sync
{
    internal class SyncObjectSaver
    {
        /// <summary>
        /// The generic PersistUnchanged definition is looked up once here; InvokePersistMethod
        /// closes it over each concrete object type.
        /// </summary>
        private static readonly System.Reflection.MethodInfo _persistMethodInfo = typeof(OnBaseDataContext).GetMethod("PersistUnchanged");
        /// <summary>
        /// Compiled persist delegates keyed by DisconnectedType, static and so shared by every
        /// saver instance.
        /// </summary>
        private static readonly Dictionary<string, Func<OnBaseDataContext, object, bool>> _genericPersistMethodInfoDictionary
            = new Dictionary<string, Func<OnBaseDataContext, object, bool>>();

        /// <summary>
        /// Objects for Save's first pass. Each is persisted, and any that still needs resolving is
        /// also passed on to the unstored queue.
        /// </summary>
        private readonly Queue<DisconnectedObject> _resolutionQueueForStoredObjects
            = new Queue<DisconnectedObject>();
        /// <summary>
        /// Objects waiting for Resolve to succeed before their final persist. Any left when Save
        /// stops stay queued in this instance.
        /// </summary>
        private readonly Queue<DisconnectedObject> _resolutionQueueForUnstoredObjects
            = new Queue<DisconnectedObject>();

        /// <summary>
        /// Taken from the data context on the first KeySetValue write and kept open for the
        /// commands below until Save closes it.
        /// </summary>
        private DbConnection _sustainedConnection;
        /// <summary>
        /// These commands are built lazily on the held connection and cleared whenever that
        /// connection is replaced or reopened.
        /// </summary>
        private DbCommand _insertKeySetValueCommand;
        private DbCommand _selectKeySetValueCommand;
        private DbCommand _updateKeySetValueCommand;

        /// <summary>
        /// The first submit commits the stored objects before the unstored ones are resolved and
        /// persisted, and the second submit commits those. The connection is closed only at the
        /// end. After that, the next KeySetValue reopens it and rebuilds the commands, because
        /// InsertKeySetValue checks for a null or closed connection.
        /// </summary>
        internal void Save()
        {
            SaveStoredObjects();
            OnBaseDataContext.Current.SubmitChanges();
            SaveUnstoredObjects();
            OnBaseDataContext.Current.SubmitChanges();
            if (_sustainedConnection != null)
            {
                _sustainedConnection.Close();
                _sustainedConnection = null;
            }
        }

        private void SaveStoredObjects()
        {
            // Each object is persisted as it is now. One that still needs resolving is also
            // queued, so Save's second pass persists it again once Resolve succeeds.
            while (_resolutionQueueForStoredObjects.HasItems())
            {
                DisconnectedObject syncObject = _resolutionQueueForStoredObjects.Dequeue();
                if (syncObject.NeedsResolving)
                {
                    _resolutionQueueForUnstoredObjects.Enqueue(syncObject);
                }
                StoreDirectly(syncObject);
            }
        }

        private void SaveUnstoredObjects()
        {
            // A failed Resolve puts an object at the back of the queue. The loop stops when the
            // queue is empty or when every queued object has failed since the last success.
            int failedInARow = 0;
            while (_resolutionQueueForUnstoredObjects.HasItems())
            {
                DisconnectedObject syncObject = _resolutionQueueForUnstoredObjects.Dequeue();
                // Objects with a remote ID get their local ID mapped before every Resolve attempt,
                // including retries.
                if (syncObject is IWithRemoteID)
                {
                    (syncObject as IWithRemoteID).ResolveLocalID();
                }
                if (!syncObject.Resolve())
                {
                    _resolutionQueueForUnstoredObjects.Enqueue(syncObject);
                    // Example: with queue [A, B] and both failing, A is requeued and failedInARow
                    // is 1, below the count of 2. B then fails and 2 >= 2, so the loop stops with
                    // both still queued.
                    if (++failedInARow >= _resolutionQueueForUnstoredObjects.Count)
                    {
                        break;
                    }
                    continue;
                }
                // A success resets the counter, giving every remaining object another full round
                // of attempts.
                failedInARow = 0;
                StoreDirectly(syncObject);
            }
        }

        /// <summary>
        /// Both flags are read once up front, so exactly one of the four branches below runs.
        /// </summary>
        internal void Store(DisconnectedObject syncObj)
        {
            // special case (mostly because we map the parent to the children and will double add things) we'll let KeySetValues persists and flushes out to the db
            if (syncObj is KeySetValue)
            {
                // KeySetValues skip the data context and both queues and are written to the
                // database immediately.
                InsertKeySetValue((KeySetValue)syncObj);
                return;
            }

            IWithRemoteID syncObjWithRemoteID = syncObj as IWithRemoteID;
            bool objIsWithRemoteID = syncObjWithRemoteID != null;
            bool objNeedsResolving = syncObj.NeedsResolving;

            // if it has a remote id and it still needs to be resolved
            // defer persisting
            if (objIsWithRemoteID && objNeedsResolving)
            {
                // The object is queued for Save's second pass and also persisted now, once its
                // local ID is mapped, so it is persisted twice.
                _resolutionQueueForUnstoredObjects.Enqueue(syncObj);
                syncObjWithRemoteID.ResolveLocalID();
                StoreDirectly(syncObj);
            }

            // if it has a remote id and it has already been resolved
            // persist after modifying the remote id
            if (objIsWithRemoteID && !objNeedsResolving)
            {
                syncObjWithRemoteID.ResolveLocalID();
                StoreDirectly(syncObj);
            }

            // if it doesn't have a remote id, but it needs to be resolved
            // defer persisting until the next save cycle
            if (!objIsWithRemoteID && objNeedsResolving)
            {
                // Nothing is persisted here; the object reaches the context only if a later
                // Resolve in Save succeeds.
                _resolutionQueueForUnstoredObjects.Enqueue(syncObj);
            }

            // if it doesn't have a remote id, and it doesn't need to be resolved
            // just go ahead and persist it
            if (!objIsWithRemoteID && !objNeedsResolving)
            {
                StoreDirectly(syncObj);
            }
        }

        /// <summary>
        /// Only TargetInvocationException is swallowed; any other exception from the delegate
        /// propagates to Store or Save.
        /// </summary>
        private static void StoreDirectly(DisconnectedObject syncObj)
        {
            try
            {
                InvokePersistMethod(OnBaseDataContext.Current, syncObj);
            }
            catch (TargetInvocationException)
            {
                //This is currently necessary, because it is possible to have entities saved incorrectly on the db end, and this will allow us
                //to catch and discard these errors while still being able to roll back the context.
            }
        }

        private void InsertKeySetValue(KeySetValue keySetValue)
        {
            // Reuses the data context's connection and opens it if needed. A new or reopened
            // connection makes the cached commands unusable, so they are cleared and rebuilt on
            // it.
            if (_sustainedConnection == null || _sustainedConnection.State == ConnectionState.Closed)
            {
                _sustainedConnection = OnBaseDataContext.Current.Connection;
                if (_sustainedConnection.State != ConnectionState.Open)
                {
                    _sustainedConnection.Open();
                }
                _selectKeySetValueCommand = null;
                _insertKeySetValueCommand = null;
                _updateKeySetValueCommand = null;
            }

            #region check for KeySet
            // Counts rows matching all five key columns. The command is built once per connection;
            // later calls only change parameter values.
            if (_selectKeySetValueCommand == null)
            {
                _selectKeySetValueCommand = _sustainedConnection.CreateCommand();
                _selectKeySetValueCommand.CommandText = "select count(1) from KeySetValue where LocalID = @LocalID and KeySetID = @KeySetID and PrimaryKeyValue = @PrimaryKeyValue and KeywordTypeName = @KeywordTypeName and KeywordTypeID = @KeywordTypeID";
                DbParameter localParam = _selectKeySetValueCommand.CreateParameter();
                localParam.DbType = DbType.Int64;
                localParam.Direction = ParameterDirection.Input;
                localParam.ParameterName = "@LocalID";
                _selectKeySetValueCommand.Parameters.Add(localParam);
                DbParameter keySetIDParam = _selectKeySetValueCommand.CreateParameter();
                keySetIDParam.DbType = DbType.Int64;
                keySetIDParam.Direction = ParameterDirection.Input;
                keySetIDParam.ParameterName = "@KeySetID";
                _selectKeySetValueCommand.Parameters.Add(keySetIDParam);
                DbParameter primaryKeyValueParam = _selectKeySetValueCommand.CreateParameter();
                primaryKeyValueParam.DbType = DbType.String;
                primaryKeyValueParam.Direction = ParameterDirection.Input;
                primaryKeyValueParam.ParameterName = "@PrimaryKeyValue";
                _selectKeySetValueCommand.Parameters.Add(primaryKeyValueParam);
                DbParameter keywordTypeNameParam = _selectKeySetValueCommand.CreateParameter();
                keywordTypeNameParam.DbType = DbType.String;
                keywordTypeNameParam.Direction = ParameterDirection.Input;
                keywordTypeNameParam.ParameterName = "@KeywordTypeName";
                _selectKeySetValueCommand.Parameters.Add(keywordTypeNameParam);
                DbParameter keywordTypeIDParam = _selectKeySetValueCommand.CreateParameter();
                keywordTypeIDParam.DbType = DbType.Int64;
                keywordTypeIDParam.Direction = ParameterDirection.Input;
                keywordTypeIDParam.ParameterName = "@KeywordTypeID";
                _selectKeySetValueCommand.Parameters.Add(keywordTypeIDParam);
            }
            // The primary key value and keyword type name are bound in their encrypted form, so
            // matching compares against the stored encrypted text.
            _selectKeySetValueCommand.Parameters["@LocalID"].Value = keySetValue.LocalID;
            _selectKeySetValueCommand.Parameters["@KeySetID"].Value = keySetValue.KeySetID;
            _selectKeySetValueCommand.Parameters["@PrimaryKeyValue"].Value = keySetValue.EncryptedPrimaryKeyValue;
            _selectKeySetValueCommand.Parameters["@KeywordTypeName"].Value = keySetValue.EncryptedKeywordTypeName;
            _selectKeySetValueCommand.Parameters["@KeywordTypeID"].Value = keySetValue.KeywordTypeID;
            // The scalar is unboxed as int, so the provider must return the count as Int32.
            int keySetCount = (int)_selectKeySetValueCommand.ExecuteScalar();
            #endregion

            // Any match updates the row; no match inserts one. For example, the same LocalID,
            // KeySetID, keys and keyword type ID with a new Value updates, while a different
            // KeySetID inserts.
            if (keySetCount > 0)
            {
                #region update
                // Built once per connection, like the select. It sets the five key columns to the
                // very values the where clause matched on.
                if (_updateKeySetValueCommand == null)
                {
                    _updateKeySetValueCommand = _sustainedConnection.CreateCommand();
                    _updateKeySetValueCommand.CommandText = "update KeySetValue set LocalID = @LocalID, KeySetID = @KeySetID, PrimaryKeyValue = @PrimaryKeyValue, KeywordTypeName = @KeywordTypeName, KeywordTypeID = @KeywordTypeID, Value = @Value where LocalID = @LocalID and KeySetID = @KeySetID and PrimaryKeyValue = @PrimaryKeyValue and KeywordTypeName = @KeywordTypeName and KeywordTypeID = @KeywordTypeID";
                    DbParameter localParam = _updateKeySetValueCommand.CreateParameter();
                    localParam.DbType = DbType.Int64;
                    localParam.Direction = ParameterDirection.Input;
                    localParam.ParameterName = "@LocalID";
                    _updateKeySetValueCommand.Parameters.Add(localParam);
                    DbParameter keySetIDParam = _updateKeySetValueCommand.CreateParameter();
                    keySetIDParam.DbType = DbType.Int64;
                    keySetIDParam.Direction = ParameterDirection.Input;
                    keySetIDParam.ParameterName = "@KeySetID";
                    _updateKeySetValueCommand.Parameters.Add(keySetIDParam);
                    DbParameter primaryKeyValueParam = _updateKeySetValueCommand.CreateParameter();
                    primaryKeyValueParam.DbType = DbType.String;
                    primaryKeyValueParam.Direction = ParameterDirection.Input;
                    primaryKeyValueParam.ParameterName = "@PrimaryKeyValue";
                    _updateKeySetValueCommand.Parameters.Add(primaryKeyValueParam);
                    DbParameter keywordTypeNameParam = _updateKeySetValueCommand.CreateParameter();
                    keywordTypeNameParam.DbType = DbType.String;
                    keywordTypeNameParam.Direction = ParameterDirection.Input;
                    keywordTypeNameParam.ParameterName = "@KeywordTypeName";
                    _updateKeySetValueCommand.Parameters.Add(keywordTypeNameParam);
                    DbParameter keywordTypeIDParam = _updateKeySetValueCommand.CreateParameter();
                    keywordTypeIDParam.DbType = DbType.Int64;
                    keywordTypeIDParam.Direction = ParameterDirection.Input;
                    keywordTypeIDParam.ParameterName = "@KeywordTypeID";
                    _updateKeySetValueCommand.Parameters.Add(keywordTypeIDParam);
                    DbParameter valueParam = _updateKeySetValueCommand.CreateParameter();
                    valueParam.DbType = DbType.String;
                    valueParam.Direction = ParameterDirection.Input;
                    valueParam.ParameterName = "@Value";
                    _updateKeySetValueCommand.Parameters.Add(valueParam);
                }
                _updateKeySetValueCommand.Parameters["@LocalID"].Value = keySetValue.LocalID;
                _updateKeySetValueCommand.Parameters["@KeySetID"].Value = keySetValue.KeySetID;
                _updateKeySetValueCommand.Parameters["@PrimaryKeyValue"].Value = keySetValue.EncryptedPrimaryKeyValue;
                _updateKeySetValueCommand.Parameters["@KeywordTypeName"].Value = keySetValue.EncryptedKeywordTypeName;
                _updateKeySetValueCommand.Parameters["@KeywordTypeID"].Value = keySetValue.KeywordTypeID;
                // Value is the only column whose content can change here, because the other five
                // are pinned to the same parameters in the where clause.
                _updateKeySetValueCommand.Parameters["@Value"].Value = keySetValue.EncryptedValue;
                _updateKeySetValueCommand.ExecuteNonQuery();
                #endregion
            }
            else
            {
                #region insert
                // Built once per connection; writes all six columns, including the encrypted
                // Value.
                if (_insertKeySetValueCommand == null)
                {
                    _insertKeySetValueCommand = _sustainedConnection.CreateCommand();
                    _insertKeySetValueCommand.CommandText = "insert into KeySetValue (LocalID, KeySetID, PrimaryKeyValue, KeywordTypeName, KeywordTypeID, Value) values (@LocalID, @KeySetID, @PrimaryKeyValue, @KeywordTypeName, @KeywordTypeID, @Value)";
                    DbParameter localParam = _insertKeySetValueCommand.CreateParameter();
                    localParam.DbType = DbType.Int64;
                    localParam.Direction = ParameterDirection.Input;
                    localParam.ParameterName = "@LocalID";
                    _insertKeySetValueCommand.Parameters.Add(localParam);
                    DbParameter keySetIDParam = _insertKeySetValueCommand.CreateParameter();
                    keySetIDParam.DbType = DbType.Int64;
                    keySetIDParam.Direction = ParameterDirection.Input;
                    keySetIDParam.ParameterName = "@KeySetID";
                    _insertKeySetValueCommand.Parameters.Add(keySetIDParam);
                    DbParameter primaryKeyValueParam = _insertKeySetValueCommand.CreateParameter();
                    primaryKeyValueParam.DbType = DbType.String;
                    primaryKeyValueParam.Direction = ParameterDirection.Input;
                    primaryKeyValueParam.ParameterName = "@PrimaryKeyValue";
                    _insertKeySetValueCommand.Parameters.Add(primaryKeyValueParam);
                    DbParameter keywordTypeNameParam = _insertKeySetValueCommand.CreateParameter();
                    keywordTypeNameParam.DbType = DbType.String;
                    keywordTypeNameParam.Direction = ParameterDirection.Input;
                    keywordTypeNameParam.ParameterName = "@KeywordTypeName";
                    _insertKeySetValueCommand.Parameters.Add(keywordTypeNameParam);
                    DbParameter keywordTypeIDParam = _insertKeySetValueCommand.CreateParameter();
                    keywordTypeIDParam.DbType = DbType.Int64;
                    keywordTypeIDParam.Direction = ParameterDirection.Input;
                    keywordTypeIDParam.ParameterName = "@KeywordTypeID";
                    _insertKeySetValueCommand.Parameters.Add(keywordTypeIDParam);
                    DbParameter valueParam = _insertKeySetValueCommand.CreateParameter();
                    valueParam.DbType = DbType.String;
                    valueParam.Direction = ParameterDirection.Input;
                    valueParam.ParameterName = "@Value";
                    _insertKeySetValueCommand.Parameters.Add(valueParam);
                }
                _insertKeySetValueCommand.Parameters["@LocalID"].Value = keySetValue.LocalID;
                _insertKeySetValueCommand.Parameters["@KeySetID"].Value = keySetValue.KeySetID;
                _insertKeySetValueCommand.Parameters["@PrimaryKeyValue"].Value = keySetValue.EncryptedPrimaryKeyValue;
                _insertKeySetValueCommand.Parameters["@KeywordTypeName"].Value = keySetValue.EncryptedKeywordTypeName;
                _insertKeySetValueCommand.Parameters["@KeywordTypeID"].Value = keySetValue.KeywordTypeID;
                _insertKeySetValueCommand.Parameters["@Value"].Value = keySetValue.EncryptedValue;
                _insertKeySetValueCommand.ExecuteNonQuery();
                #endregion
            }
        }

        /// <summary>
        /// On the first object of a DisconnectedType, it compiles (instance, argument) =&gt;
        /// (bool)instance.PersistUnchanged&lt;T&gt;((T)argument), with T the object's runtime type,
        /// and caches it under that type name. Later objects of the same DisconnectedType reuse it.
        /// Because the delegate casts to the first runtime type seen, each DisconnectedType must
        /// map to a single CLR type.
        /// </summary>
        private static void InvokePersistMethod(OnBaseDataContext context, DisconnectedObject disconnectedObject)
        {
            Func<OnBaseDataContext, object, bool> persistMethod;
            if (!_genericPersistMethodInfoDictionary.TryGetValue(disconnectedObject.DisconnectedType, out persistMethod))
            {
                Type objectType = disconnectedObject.GetType();
                ParameterExpression instanceExpression = Expression.Parameter(typeof(OnBaseDataContext), "instance");
                ParameterExpression argumentExpression = Expression.Parameter(typeof(object), "argument");
                MethodInfo persistMethodInfo = null;
                persistMethodInfo = _persistMethodInfo.MakeGenericMethod(objectType);
                // Expression.Convert wraps the call result as bool to fit the Func signature.
                persistMethod = Expression.Lambda<Func<OnBaseDataContext, object, bool>>(Expression.Convert(Expression.Call(instanceExpression, persistMethodInfo, Expression.Convert(argumentExpression, objectType)), typeof(bool)), instanceExpression, argumentExpression).Compile();
                _genericPersistMethodInfoDictionary[disconnectedObject.DisconnectedType] = persistMethod;
            }
            // The returned bool is discarded.
            persistMethod(context, disconnectedObject);
        }
    }
}
