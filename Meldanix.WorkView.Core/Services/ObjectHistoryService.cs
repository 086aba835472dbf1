/*
 * Records attribute-level change history for a stored object, and reads that history back.
 * SaveChangeHistory compares old and new attribute values and builds one history row per changed,
 * tracked attribute. Long or encrypted values go into separate memo rows first, and the history
 * row stores only a "memoID:n" reference to them. All rows from one call share one timestamp and
 * one generated key. Each row is written through the audit helper, whose log shows readable values
 * in place of memo references. The read methods pass straight through to the history data access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Core;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Services
{
    internal class ObjectHistoryService : IObjectHistoryService
    {
        /// <summary>
        /// Besides being passed into each history row, this data access is handed to every
        /// ObjectHistoryAudit, which uses it for the actual insert.
        /// </summary>
        private readonly IProviderAccess _providerAccess;
        private readonly IObjectHistoryDataAccess _objectHistoryDataAccess;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly ICoreAbsStrings _coreAbsStrings;
        private readonly IDataAccessFacade _dataAccessFacade;
        private readonly IAuditHelper _auditHelper;

        /// <summary>
        /// These providers are looked up through the shared accessors on every use rather than
        /// cached in fields.
        /// </summary>
        private IClassProvider ClassProvider => _providerAccess.ClassProvider;
        private ISystemPropertyProvider SystemPropertyProvider => _providerAccess.SystemPropertyProvider;
        private IObjectProvider ObjectProvider => _providerAccess.ObjectProvider;
        /// <summary>
        /// Used only when a memo for an EncryptedAlphanumeric attribute is stored.
        /// </summary>
        private IAttributeEncryptionService EncryptionService => _dataObjectHelper.ServiceAccess.AttributeEncryptionService;

        public ObjectHistoryService(IProviderAccess providerAccess, IObjectHistoryDataAccess objectHistoryDataAccess,
            IDataAccessFacade dataAccessFacade, IDataObjectHelper dataObjectHelper, ICoreAbsStrings coreAbsStrings,
            IAuditHelper auditHelper)
        {
            Guard.VerifyArgumentNotNull(providerAccess, nameof(providerAccess));
            Guard.VerifyArgumentNotNull(objectHistoryDataAccess, nameof(objectHistoryDataAccess));
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            Guard.VerifyArgumentNotNull(coreAbsStrings, nameof(coreAbsStrings));
            Guard.VerifyArgumentNotNull(dataAccessFacade, nameof(dataAccessFacade));
            Guard.VerifyArgumentNotNull(auditHelper, nameof(auditHelper));

            _providerAccess = providerAccess;
            _objectHistoryDataAccess = objectHistoryDataAccess;
            _dataObjectHelper = dataObjectHelper;
            _coreAbsStrings = coreAbsStrings;
            _dataAccessFacade = dataAccessFacade;
            _auditHelper = auditHelper;
        }

        /// <summary>
        /// When forNotificationReferenceOnly is true, class and attribute tracking flags are
        /// ignored and nothing is persisted. The returned rows then only describe the change for
        /// the caller.
        /// </summary>
        public ICoreObjectList<IObjectHistory> SaveChangeHistory(ISession session,
            IAttributeValueList oldAttributesValues, IAttributeValueList newAttributesValues, IObject wvObject,
            bool forNotificationReferenceOnly = false)
        {
            var objectHistoryReadableValues = new List<ObjectHistoryWithReadableValues>();
            var wvClass = ClassProvider.FromID(session.DataSourceName, wvObject.ClassID);
            // A class with TrackChanges of zero yields an empty list unless the call is for
            // notification only.
            if ((wvClass.TrackChanges > 0) | forNotificationReferenceOnly)
            {
                var expandRelatedAttrsInHistory = true;
                // Related-object expansion is on by default and can only be switched off by this
                // data-source system property.
                var systemProp =
                    SystemPropertyProvider.GetSystemProperties(session.DataSourceName).Find("expandRelatedAttrsInHistory");
                if (systemProp != null)
                {
                    expandRelatedAttrsInHistory = Convert.ToBoolean(systemProp.Value);
                }
                // Taken once so every row from this save carries the same transaction date.
                var now = DateTime.Now;
                // With no old values, such as when an object is first created, each tracked
                // attribute is compared against a blank value.
                if (oldAttributesValues == null)
                {
                    oldAttributesValues = new AttributeValueList();
                }
                var classAttributes = wvClass.Attributes;
                foreach (var newAttributeValue in newAttributesValues)
                {
                    var attribute = newAttributeValue.Attribute;
                    if ((attribute.TrackChanges > 0) | forNotificationReferenceOnly)
                    {
                        var oldValue = string.Empty;
                        var newValue = string.Empty;
                        var isMemoCopied = false;
                        var oldMemoStr = string.Empty;
                        var newMemoStr = string.Empty;
                        // An attribute missing from the old list gets a blank value, so a newly
                        // set attribute still counts as a change.
                        var oldAttributeValue = oldAttributesValues.FindBy(attribute.Alias);
                        var newAttributeValueTemporary = newAttributeValue;
                        if (oldAttributeValue == null)
                        {
                            oldAttributeValue =
                                AttributeValue.CreateAttributeValue(session, attribute, string.Empty, 0, null);
                            oldAttributeValue.Value = string.Empty;
                        }
                        if (newAttributeValueTemporary == null)
                        {
                            newAttributeValueTemporary =
                                AttributeValue.CreateAttributeValue(session, attribute, string.Empty, 0, null);
                            newAttributeValueTemporary.Value = string.Empty;
                        }
                        // Equal values produce no history row.
                        if (oldAttributeValue.CompareTo(newAttributeValueTemporary) != 0)
                        {
                            var attributeType = attribute.Type;
                            // Item attributes hold an object ID. With expansion on, each non-blank
                            // side is turned into "id - name"; for example, ID 42 of an object
                            // named Pump becomes "42 - Pump". A blank or zero side stays an empty
                            // string.
                            if (expandRelatedAttrsInHistory && (attributeType == AttributeType.Item))
                            {
                                var relationshipValue1 = oldAttributeValue as AttributeValueRelationship;
                                if (relationshipValue1 == null)
                                {
                                    // Both sides must be relationship values; any other value type
                                    // stops the whole save with an exception.
                                    throw new Exception("Error casting IAttributeValue to AttributeValueRelationship.");
                                }
                                // The related class is looked up once and used for both the old
                                // and the new object.
                                var relatedClass = ClassProvider.FromID(session, attribute.RelatedClassID);
                                if (!relationshipValue1.IsBlank && (relationshipValue1.ActualValue != 0L))
                                {
                                    var objectIDValue = relationshipValue1.ActualValue;
                                    IObject wVObject = null;
                                    if (objectIDValue != null)
                                    {
                                        wVObject = ObjectProvider.GetObject(session, relatedClass, (long)objectIDValue,
                                            GetObjectFlags.Attributes);
                                    }
                                    if (wVObject == null)
                                    {
                                        // A referenced object that can no longer be loaded aborts
                                        // the save instead of writing a partial value.
                                        throw new Exception("Failed to find Object with Id: " + objectIDValue);
                                    }
                                    oldValue = $"{objectIDValue} - {wVObject.Name}";
                                }
                                var relationshipValue2 = newAttributeValueTemporary as AttributeValueRelationship;
                                if (relationshipValue2 == null)
                                {
                                    throw new Exception("Error casting IAttributeValue to AttributeValueRelationship.");
                                }
                                if (!relationshipValue2.IsBlank && (relationshipValue2.ActualValue != 0L))
                                {
                                    var objectIDValue = relationshipValue2.ActualValue;
                                    IObject wVObject = null;
                                    if (objectIDValue != null)
                                    {
                                        wVObject = ObjectProvider.GetObject(session, relatedClass, (long)objectIDValue,
                                            GetObjectFlags.Attributes);
                                    }
                                    if (wVObject == null)
                                    {
                                        throw new Exception("Failed to find Object with Id: " + objectIDValue);
                                    }
                                    newValue = $"{objectIDValue} - {wVObject.Name}";
                                }
                            }
                            else if ((attributeType == AttributeType.Filename) || ((attributeType == AttributeType.Text) && (attribute.DataLen > 256)) ||
                                     (attributeType == AttributeType.XML) || (attributeType == AttributeType.EncryptedAlphanumeric))
                            {
                                // When the class does not track memo changes, the attribute is
                                // skipped entirely and no row is created for it.
                                if ((wvClass.TrackMemoChanges == 0) && !forNotificationReferenceOnly)
                                {
                                    // keep the text blank
                                    oldValue = string.Empty;
                                    newValue = string.Empty;
                                    continue;
                                }
                                else if ((wvClass.TrackMemoChanges == 0) & forNotificationReferenceOnly)
                                {
                                    // For notifications on a class without memo tracking, the raw
                                    // values are reported as they are.
                                    oldValue = oldAttributeValue.Value;
                                    newValue = newAttributeValueTemporary.Value;
                                }
                                else
                                {
                                    // are the values we need in the attribute values themselves?  
                                    // For things like sql attrs, the value may need to be retrieved dynamically
                                    oldValue = oldAttributeValue.Value;

                                    newValue = newAttributeValueTemporary.Value;

                                    // Only a real save copies memo text into history memo rows.
                                    // Notification calls keep the raw values.
                                    if (!forNotificationReferenceOnly)
                                    {
                                        isMemoCopied = true;
                                        long oldMemoId = 0;
                                        // A blank side inserts no memo row and is recorded as
                                        // "memoID:0".
                                        if (!oldAttributeValue.IsBlank)
                                        {
                                            (oldMemoStr, oldMemoId) = createAndInsertHistMemo(session.DataSourceName, attribute, oldValue);
                                        }
                                        oldValue = "memoID:" + oldMemoId;

                                        long newMemoId = 0;
                                        if (!newAttributeValueTemporary.IsBlank)
                                        {
                                            (newMemoStr, newMemoId) = createAndInsertHistMemo(session.DataSourceName, attribute, newValue);
                                        }
                                        newValue = "memoID:" + newMemoId;
                                    }
                                }
                            }
                            else
                            {
                                oldValue = oldAttributeValue.Value;
                                newValue = newAttributeValueTemporary.Value;
                            }
                            var history = CreateObjectHistory(session, wvObject.ID, wvObject.ClassID, attribute.ID, oldValue, newValue, now);
                            // The audit log gets the memo text as actually stored, which for
                            // encrypted attributes is the ciphertext. Non-memo rows use the same
                            // strings as the history row.
                            objectHistoryReadableValues.Add(new ObjectHistoryWithReadableValues(history, isMemoCopied ? oldMemoStr : oldValue, isMemoCopied ? newMemoStr : newValue));
                        }
                    }
                }
                // Rows are only persisted for a real save with at least one change. Rows built for
                // notification keep no assigned key.
                if (objectHistoryReadableValues.Count > 0 && !forNotificationReferenceOnly)
                {
                    ResolveTransactionIdAndInsert(session.DataSourceName, objectHistoryReadableValues);
                }
            }

            return new CoreObjectList<IObjectHistory>(objectHistoryReadableValues.Select(o => o.ObjectHistory));
        }
        
        /// <summary>
        /// Stores one value as its own history memo row and returns the stored text together with
        /// the memo ID that the history row refers to.
        /// </summary>
        private (string memoLine, long memoId) createAndInsertHistMemo(string dataSourceName, IAttribute attribute, string value)
        {
            var historyMemo = new FenteLor.rmhistmemo();
            historyMemo.memo = value;
            var history = new HistMemo(dataSourceName, historyMemo);
            // Each memo gets a fresh key from the key table for the history memo table.
            history.ID = KeyGenerator.GenerateKey<rmkey>(dataSourceName, TableDefinitionManager.GetTableDefinition<rmhistmemo>().TableName);
            var histMemo = history.GetDataObjectCopy();
            // Only the copy that gets inserted is encrypted, and empty text is left unencrypted.
            if (attribute.Type == AttributeType.EncryptedAlphanumeric && !string.IsNullOrEmpty(history.Memo))
            {
                histMemo.memo = EncryptionService.EncryptAttributeValue(attribute, history.Memo);
            }
            _dataAccessFacade.HistMemoDataAccess.Insert(dataSourceName, histMemo);
            return (histMemo.memo, histMemo.memoid);
        }

        /// <summary>
        /// Each history row from one save receives the same key, which groups them as a single
        /// transaction. Each row is then saved through the audit helper, in list order.
        /// </summary>
        private void ResolveTransactionIdAndInsert(string dataSourceName, IEnumerable<ObjectHistoryWithReadableValues> objectHistoryInfos)
        {
            // Generate only 1 object id and set it to all of the ones in the list (so they are all part of the same transaction)
            var objectHistoryId = KeyGenerator.GenerateKey<rmkey>(dataSourceName, TableDefinitionManager.GetTableDefinition<rmobjecthistory>().TableName);
            foreach (var objectHistory in objectHistoryInfos)
            {
                objectHistory.ObjectHistory.ID = objectHistoryId;
                // The audit wrapper lets the helper perform the insert and log the readable values
                // in one step.
                var objectHistoryAudit = new ObjectHistoryAudit(objectHistory, _objectHistoryDataAccess);
                _auditHelper.Save(objectHistoryAudit);
            }
        }

        private IObjectHistory CreateObjectHistory(ISession session, long objectId, long classId, long attributeId,
            string startValue, string endValue, DateTime dateTime)
        {
            // ID is not set here. ResolveTransactionIdAndInsert assigns it just before insertion.
            var historyObject = new rmobjecthistory();
            historyObject.username = session.User.Name;
            historyObject.objectid = objectId;
            historyObject.attributeid = attributeId;
            historyObject.transactiondate = dateTime;
            historyObject.startvalue = startValue;
            historyObject.endvalue = endValue;
            // The class ID is only recorded for negative object IDs and is zero otherwise. For
            // example, objectId -5 with classId 12 stores 12, while objectId 42 stores 0.
            historyObject.classid = (objectId < 0) ? classId : 0;
            var history = new ObjectHistory(session.DataSourceName, historyObject, _dataObjectHelper,
                _coreAbsStrings);
            return history;
        }

        /// <summary>
        /// Reads the history of one object scoped to a class, and passes the arguments through
        /// unchanged.
        /// </summary>
        public ICoreObjectList<IObjectHistory> GetHistoryFor(string dataSourceName, long objectId, long classId)
        {
            return _objectHistoryDataAccess.GetHistoryFor(dataSourceName, objectId, classId);
        }

        /// <summary>
        /// Reads the history of an object by ID alone.
        /// </summary>
        public ICoreObjectList<IObjectHistory> GetHistoryFor(string dataSourceName, long objectId)
        {
            return _objectHistoryDataAccess.GetHistoryFor(dataSourceName, objectId);
        }

        /// <summary>
        /// Pairs a history row with the values to show in the audit log. These differ from the
        /// row's own start and end values only for memo attributes, where the row holds "memoID:n".
        /// </summary>
        private class ObjectHistoryWithReadableValues
        {
            public IObjectHistory ObjectHistory { get; }
            public string StartValue { get; }
            public string EndValue { get; }

            public ObjectHistoryWithReadableValues(IObjectHistory objectHistory, string startValue, string endValue)
            {
                ObjectHistory = objectHistory;
                StartValue = startValue;
                EndValue = endValue;
            }
        }

        /// <summary>
        /// Adapts one history row to the audit helper, so inserting and logging happen through a
        /// single object.
        /// </summary>
        private class ObjectHistoryAudit : IAuditable
        {
            private readonly ObjectHistoryWithReadableValues _history;
            private readonly IObjectHistoryDataAccess _dataAccess;

            public ObjectHistoryAudit(ObjectHistoryWithReadableValues history, IObjectHistoryDataAccess dataAccess)
            {
                _history = history;
                _dataAccess = dataAccess;
            }

            /// <summary>
            /// The insert writes the history row itself, not the readable values.
            /// </summary>
            void IAuditable.InsertData()
            {
                _dataAccess.Insert(_history.ObjectHistory);
            }

            ///<inheritdoc cref="IAuditLogData"/>
            public IEnumerable<KeyValuePair<string, object>> GetLogData()
            {
                var dataObject = _history.ObjectHistory.GetDataObjectCopy();
                foreach (var column in dataObject.ColumnValues)
                {
                    switch (column.ColumnName)
                    {
                        case "startvalue":
                            yield return new KeyValuePair<string, object>(column.ColumnName, _history.StartValue);
                            break;
                        case "endvalue":
                            yield return new KeyValuePair<string, object>(column.ColumnName, _history.EndValue);
                            break;
                        // All other columns are logged with the row's stored values.
                        default:
                            yield return new KeyValuePair<string, object>(column.ColumnName, column.Value);
                            break;
                    }
                }
            }
        }
    }
}
