using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using System;
using System.Linq;
using Meldanix.Logging;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.ResultObjects;

namespace Meldanix.WorkView.Core
{
    internal class OutlookSynchronizationManager : IOutlookSynchronizationManager
    {
        private ISession _session;
        private readonly IProviderAccess _providerAccess;
        private readonly IServiceAccess _serviceAccess;
        private readonly IMacroStringManagerFactory _macroStringManagerFactory;
        private readonly ICoreAbsStrings _coreAbsStrings;
        private readonly IWorkViewUtility _workViewUtility;
        private readonly IObjectSyncService _objectSyncService;
        private readonly IObjectSyncProvider _objectSyncProvider;

        public OutlookSynchronizationManager(
            IProviderAccess providerAccess,
            IServiceAccess serviceAccess, 
            IMacroStringManagerFactory macroStringManagerFactory, 
            ICoreAbsStrings coreAbsStrings, IWorkViewUtility workViewUtility, 
            IObjectSyncService objectSyncService,
            IObjectSyncProvider objectSyncProvider,
            ISession session)
        {
            _session = session;
            _providerAccess = providerAccess;
            _serviceAccess = serviceAccess;
            _macroStringManagerFactory = macroStringManagerFactory;
            _coreAbsStrings = coreAbsStrings;
            _workViewUtility = workViewUtility;
            _objectSyncService = objectSyncService;
            _objectSyncProvider = objectSyncProvider;
        }

        private IObjectService ObjectService => _serviceAccess.ObjectService;

        private IObjectProvider ObjectProvider => _providerAccess.ObjectProvider;

        public void FinalizeContactSynchronization(long objectID, string entryID, DateTime lastModificationTime)
        {
            var objectSync = _objectSyncProvider.GetObjectSyncByObjectID(_session.DataSourceName, objectID);
            if (objectSync == null)
            {
                objectSync = _objectSyncService.CreateObjectSyncInstance(_session.DataSourceName);
            }

            objectSync.ObjectID = objectID;
            objectSync.SyncObjectID = entryID;
            objectSync.SyncLastModified = lastModificationTime.ToString();
            if (objectSync.ID > 0)
            {
                _objectSyncService.UpdateObjectSync(objectSync);
            }
            else
            {
                _objectSyncService.InsertObjectSync(_session.DataSourceName, objectSync);
            }
        }

        private ICoreObjectList<IAttributeKeyType> GetContactAttributeKeyTypes(IClass cls)
        {
            var docTypeAssoc = cls.GetContactDocTypeAssociation();
            if (docTypeAssoc == null)
            {
                throw new Exception(_coreAbsStrings.GetString("STR_RC_WV_OUTLOOKFAILEDTOLOCATEDOCTYPEASSOC"));
            }
            return _providerAccess.AttributeKeyTypeProvider.GetAttributeKeyTypesForKeyTypeMap(
                _session.DataSourceName, docTypeAssoc.KeyMapID);
        }

        private IQueryResults GetMatchingContactObjects(IClass cls, IOutlookContactInfo contact, int maxResults)
        {
            var filterQueryProperties = new Core.FilterQuery.CreateClassFilterQueryProps(_session, cls);
            var filterQuery = _serviceAccess.FilterQueryService.CreateFilterQuery(filterQueryProperties);

            var attributeKeyType =
                GetContactAttributeKeyTypes(cls).FirstOrDefault(attributeKeytype => attributeKeytype.KeyTypeNum == -44);
            if (attributeKeyType == null)
            {
                throw new ApplicationException("Please map Email1Address in order to locate an existing Object for synchronization.");
            }
            filterQuery.AddConstraint(new Core.FilterQuery.FilterQueryConstraintProps(
                attributeKeyType.DataAddress, wvOperator.Equal, contact.GetProperty(((ContactField)attributeKeyType.KeyTypeNum).ToString()).ToString()));

            if (filterQuery.Constraints.Count == 0)
            {
                throw new InvalidOperationException("No key mappings defined for the specified Class.");
            }

            return filterQuery.Execute(maxResults: maxResults);
        }

        public IQueryResults GetMatchingContactObjects(IClass cls, IOutlookContactInfo contact)
        {
            return this.GetMatchingContactObjects(cls, contact, -1);
        }

        public IOutlookSynchronizationResult SynchronizeContact(IClass cls, IOutlookContactInfo contact, bool create)
        {
            var sync = new OutlookSynchronizationResult();
            // let's see if the object already exists...
            IObject obj = null;
            if (create)
            {
                // the empty object is created at import time, once rights and key types have been checked
            }
            // only retrieve the object if an _objectID was found within the contact object
            else if (contact.ContainsProperty("WVObjectID") && contact.GetProperty("WVObjectID") != null)
            {
                // grab the ObjectID from the contact
                long objectID = Convert.ToInt64(contact.GetProperty("WVObjectID"));

                // grab this object if the class is known
                if (cls != null)
                {
                    obj = ObjectProvider.GetObject(_session, cls, objectID, GetObjectFlags.Attributes);
                }
                else
                // otherwise, perform fallback operation
                {
                    // don't handle the potential InvalidObjectException: the exception is thrown if the object 
                    // is not in the database at all, and that is what we want
                    try
                    {
                        obj = ObjectProvider.GetObject(_session, objectID, GetObjectFlags.Attributes);
                    }
                    catch (InvalidObjectException)
                    {
                        sync.Success = false;
                        sync.Purged = true;
                        return sync;
                    }
                }

                // check to see if the object was retrieved
                if (obj.ID <= 0)
                {
                    // at this point, the object _must be found_; if it is not found, then no biggie - the account 
                    // may belong to another database that uses the same mail server/mail store.
                    throw new InvalidOperationException("The specified Object does not belong to the class with which synchronization is occurring.");
                }
                else
                {
                    // ensure the object's Class is known
                    cls = obj.Class;
                }

                // the object should not be archived
                if (obj.ActiveStatus == ObjectStatus.Archived)
                {
                    obj = null;
                }
            }

            // let's ponder a few options...
            OutlookSynchronizationAction action = OutlookSynchronizationAction.NoAction;
            OutlookSynchronizationConflictType conflictType = OutlookSynchronizationConflictType.Unknown;

            // see if we haven't already located an Object...
            if (obj == null && !create)
            {
                // find a matching contact object...
                IQueryResults results = null;
                try
                {
                    // execute, only allowing for two results to be returned...
                    results = this.GetMatchingContactObjects(cls, contact, 2);
                }
                catch (Exception x)
                {
                    sync.Exception = x;
                    return sync;
                }

                // see if the number of results is 0...
                if (results.Count == 0)
                {
                    conflictType = OutlookSynchronizationConflictType.NotFound;
                    action = OutlookSynchronizationAction.Conflict;
                }
                else
                    // find out if there is one result - the recommendation is to synchronize...
                    if (results.Count == 1)
                {
                    foreach (IViewData viewData in results)
                    {
                        // set the contact object for import
                        obj = viewData.GetObject(GetObjectFlags.Attributes);
                    }
                }
                else
                        // there is more than one result - report a conflict...
                        if (results.Count > 1)
                {
                    conflictType = OutlookSynchronizationConflictType.Selection;
                    action = OutlookSynchronizationAction.Conflict;
                }
            }

            // check to see if there also wasn't a NotFound conflict
            if (obj != null)
            {
                sync.Class = obj.Class;
            }
            else
            {
                // we could not find any previous history for this object - 
                // therefore, we assume this is a NEW object...
                sync.Class = cls;
            }

            // make sure the user has rights to view/edit this object...
            AccessRight rights;
            if (obj != null)
            {
                rights = _workViewUtility.GetUsersObjectRights(_session, sync.Class, obj);
            }
            else
            {
                rights = sync.Class.GetRights(_session);
            }

            if ((rights & (AccessRight.View | AccessRight.Create)) !=
                (AccessRight.View | AccessRight.Create))
            {
                sync.Exception =
                    new Exception(_coreAbsStrings.GetString("STR_RC_WV_OUTLOOKCONTACTSYNCINSUFFICIENTRIGHTS"));
                return sync;
            }

            // see if the action is not a conflict
            if (action != OutlookSynchronizationAction.Conflict)
            {
                if (create)
                {
                    action = OutlookSynchronizationAction.Import;
                }
                else
                {
                    // get the Outlook.LastModificationTime
                    long outlookLmtTicks = 0;
                    if (contact.ContainsProperty("WVRevisionDate") && contact.GetProperty("WVRevisionDate") != null)
                    {
                        outlookLmtTicks = Convert.ToInt64(contact.GetProperty("WVRevisionDate"));
                    }

                    // do the following comparison if this contact is not new...
                    IObjectSync objectSync = _objectSyncProvider.GetObjectSyncByObjectID(
                        _session.DataSourceName, obj.ID);

                    // let's see if there is an objectsync for this object...
                    if (objectSync == null || string.IsNullOrEmpty(objectSync.SyncObjectID))
                    {
                        conflictType = OutlookSynchronizationConflictType.BidirectionalAssociationMissing;
                        action = OutlookSynchronizationAction.Conflict;
                    }
                    else
                    {
                        bool objLmtMatch = false;
                        if (outlookLmtTicks == obj.RevisionDate.Ticks)
                        {
                            objLmtMatch = true;
                        }

                        bool objSyncLmtMatch = false;
                        // compare the versions (times)...
                        if (!string.IsNullOrEmpty(objectSync.SyncLastModified))
                        {
                            var lastMod = Convert.ToDateTime(objectSync.SyncLastModified);
                            var contactMod = Convert.ToDateTime(contact.GetProperty(
                                ContactField.LastModificationTime.ToString()));

                            if (lastMod == contactMod)
                            {
                                objSyncLmtMatch = true;
                            }
                        }

                        if (objLmtMatch && objSyncLmtMatch)
                        {
                            action = OutlookSynchronizationAction.NoAction;
                        }
                        else if (objSyncLmtMatch)
                        {
                            action = OutlookSynchronizationAction.Export;
                        }
                        else if (objLmtMatch)
                        {
                            action = OutlookSynchronizationAction.Import;
                        }
                        else
                        {
                            conflictType = OutlookSynchronizationConflictType.Unknown;
                            action = OutlookSynchronizationAction.Conflict;
                        }
                    }
                }
            }

            // see what we've got
            sync.Action = action;
            switch (action)
            {
                case OutlookSynchronizationAction.NoAction:
                    // no action is necessary...
                    sync.Success = true;
                    break;
                case OutlookSynchronizationAction.Import:
                    string errorMessage = string.Empty;
                    // grab the key types that we'll be using for this class...
                    ICoreObjectList<IAttributeKeyType> keyTypes = null;
                    try
                    {
                        keyTypes = this.GetContactAttributeKeyTypes(cls);
                    }
                    catch (Exception x)
                    {
                        sync.Exception = x;
                        return sync;
                    }

                    if (create)
                    {
                        // create an empty object; it is filled from the contact below
                        try
                        {
                            var createResult = ObjectService.CreateObject(_session, cls, null, StoreObjectOptions.GetData, 0, 0);
                            obj = createResult.GetObject(_session);
                            string createError = createResult.ErrorMessage;
                            if (!string.IsNullOrEmpty(createError))
                            {
                                sync.Exception = new Exception(createError);
                                return sync;
                            }
                        }
                        catch (Exception x)
                        {
                            sync.Exception = x;
                            return sync;
                        }
                    }

                    // go on through - import this contact
                    try
                    {
                        errorMessage = this.UpdateObject(obj, cls, keyTypes, contact, create);
                    }
                    catch (Exception x)
                    {
                        sync.Exception = x;
                        sync.Success = false;
                        return sync;
                    }

                    if (errorMessage.Length > 0)
                    {
                        sync.Success = false;
                        sync.Exception = new Exception(errorMessage);
                    }
                    else
                    {
                        // good deal, we need the new ObjectID for synchronization later
                        sync.Success = true;
                        sync.ObjectID = obj.ID;
                    }
                    break;
                case OutlookSynchronizationAction.Export:
                    sync.ObjectID = obj.ID;
                    // we don't do anything - this entry will be set for export later...
                    sync.Success = true;
                    break;
                case OutlookSynchronizationAction.Conflict:
                    // we indicate that this entry has conflicted and will have to be resolved...
                    sync.AddConflict(new SynchronizationConflict(conflictType, contact, obj));
                    sync.Success = true;
                    break;
            }

            return sync;
        }

        /// <inheritdoc />
        private string UpdateObject(IObject obj, IClass cls, ICoreObjectList<IAttributeKeyType> keyTypes,
            IOutlookContactInfo contact, bool objectIsNew = false)
        {
            // go and create an attribute value collection for the contact property values...
            IAttributeValueList values = new AttributeValueList();
            foreach (IAttributeKeyType keyType in keyTypes)
            {
                // locate this attribute on the Office class by its DataAddress
                IAttribute attr = cls.Attributes.Find(Convert.ToInt64(keyType.DataAddress));
                if (attr == null)
                {
                    ErrorViewerWriter.Write(-1,
                        $"Failed to locate Attribute '{keyType.DataAddress}' for Class '{cls.Name}'.");
                    continue;
                }

                IAttributeValue val = null;
               
                // create a value that can be inserted
                if (contact.ContainsProperty(((ContactField)keyType.KeyTypeNum).ToString()))
                {
                    try
                    {
                        val = AttributeValue.CreateAttributeValue(_session, attr,
                            _workViewUtility.ResolveStringValue(_session, contact.GetProperty(((ContactField)keyType.KeyTypeNum).ToString()).ToString(), false));
                    }
                    catch (InvalidAttributeValueException iave)
                    {
                        ErrorViewerWriter.Write(iave);
                        throw;
                    }
                }
                else 
                {
                    // if we haven't filled in a value above, then we need to use a value that may
                    // be supplied for the key type if this is a new object...
                    if (!string.IsNullOrWhiteSpace(keyType.UseValue) && objectIsNew)
                    {
                        val = AttributeValue.CreateAttributeValue(_session, attr, 
                                _workViewUtility.ResolveStringValue(_session, keyType.UseValue, false));
                    }
                }

                if (val != null)
                {
                    values.Add(val);
                }
            }

            // flag to indicate error
            var error = string.Empty;

            if (obj == null)
            {
                // create the object
                error = _serviceAccess.ObjectService.CreateObject(
                    _session, cls, values,
                    StoreObjectOptions.IgnoreMissingSystemAttributes |
                    StoreObjectOptions.ReturnPartialResultsOnError |
                    StoreObjectOptions.GetData, 0, 0)
                    .ErrorMessage;
            }
            else
            {
                // update the object
                error = _serviceAccess.ObjectService.UpdateObject(
                    _session, cls, obj, values,
                    StoreObjectOptions.IgnoreMissingSystemAttributes |
                    StoreObjectOptions.ReturnPartialResultsOnError |
                    StoreObjectOptions.GetData)
                    .ErrorMessage;
            }

            return error;
        }

        public IOutlookSynchronizationResult VerifyContactSynchronization(long objectID, long revisionDate, IOutlookContactInfo verifiedContactValues)
        {
            OutlookSynchronizationResult result = new OutlookSynchronizationResult();

            // grab this object
            IObject obj = ObjectProvider.GetObject(_session, objectID, GetObjectFlags.Attributes);
            if (obj != null)
            {
                // add it's Class as part of the result
                result.Class = obj.Class;
            }

            // grab the key type information
            ICoreObjectList<IAttributeKeyType> keyTypes = null;
            try
            {
                keyTypes = this.GetContactAttributeKeyTypes(obj.Class);
            }
            catch (Exception x)
            {
                result.Exception = x;
                return result;
            }

            // verify the object still matches the last modification date in the contact (revision) that we have
            if (obj.RevisionDate.Ticks != revisionDate)
            {
                result.AddConflict(new SynchronizationConflict(OutlookSynchronizationConflictType.Unknown, verifiedContactValues, obj));
                result.Action = OutlookSynchronizationAction.Conflict;
                result.Success = true;
                return result;
            }

            // attempt to update the object...
            try
            {
                string updateError = this.UpdateObject(obj, obj.Class, keyTypes, verifiedContactValues);
                if (!string.IsNullOrEmpty(updateError))
                {
                    result.Success = false;
                    result.Exception = new Exception(updateError);
                    return result;
                }
                result.Action = OutlookSynchronizationAction.Export;
                result.ObjectID = obj.ID;
                result.Success = true;
            }
            catch (Exception x)
            {
                result.Success = false;
                result.Exception = x;
                return result;
            }

            // return result
            return result;
        }
    }
}
