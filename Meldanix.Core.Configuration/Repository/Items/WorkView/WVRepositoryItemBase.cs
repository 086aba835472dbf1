using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Scheduler;
using Meldanix.Core.Workview;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.WorkView;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    using ObjectType = Meldanix.WorkView.ObjectType;
    /// <summary>
    /// Handles the common configuration item operations for WorkView repository item types
    /// </summary>
    internal class WVRepositoryItemBase : RepositoryItemBase
    {
        /// <summary>
        /// Creates a new <c>WVRepositoryItemBase</c> object using the specified repository item attribute parameters.
        /// </summary>
        /// <param name="attrib">Used to initialize the repository item base attributes.</param>
        public WVRepositoryItemBase(RepositoryItemAttribute attrib) : base(attrib) { }

        /// <summary>
        /// This is a master cache of user/group rights for WorkView objects.
        /// This dictionary is built using the first call to getSecurityForType.
        /// This dictionary is cleared by the static ClearRepositorySecurityEntries method.
        /// 
        /// Key: the object type id.
        /// Value: the list of rmusergobject objects for a given object type.
        /// </summary>
        private static Dictionary<long, List<rmusergobject>> _mapObjecTypeToUserGroupList = null;

        private static readonly object _masterMapLock = new object();

        /// <summary>
        /// Clears the cached security items. Intended primarily to be called by repository items in their ClearRepositoryData method.
        /// </summary>
        internal static void ClearRepositorySecurityEntries()
        {
            // Setting the field to null rather than clearing it makes the next
            // getSecurityMasterMaps call reload every user/group row from WorkView. Lists handed
            // out earlier stay detached from the new cache.
            _mapObjecTypeToUserGroupList = null;
        }

        /// <summary>
        /// Adds the specified user/group security entry to the security cache
        /// </summary>
        /// <param name="dataAccess">the data access object to use to query WorkView</param>
        /// <param name="entry">the entry to add to the cache</param>
        internal static void AddSecurityEntryToCache(WVRepositoryDataAccess dataAccess, rmusergobject entry)
        {
            if (entry != null)
            {
                // The entry goes only into the cache; nothing is written to the database here. The
                // caller must persist it separately, or the cache and database will disagree.
                getSecurityForType(dataAccess, entry.rmobjecttype).Add(entry);
            }
        }

        /// <summary>
        /// Deletes the security entries of a given WorkView object type for a particular entity,
        /// both from the database and from the security cache.
        /// </summary>
        /// <param name="dataAccess">the data access object to use to query WorkView</param>
        /// <param name="objectType">the WorkView ItemType id for the given entity</param>
        /// <param name="itemid">the primary key of the entity whose security rows are deleted</param>
        internal static void DeleteSecurityEntries(
            IWVRepositoryDataAccess dataAccess,
            long objectType,
            long itemid)
        {
            // The type list is fetched first so each deleted row can also be removed from the
            // cached master list. This keeps the cache matching the database after the delete.
            List<rmusergobject> masterList = getSecurityForType(dataAccess, objectType);

            // GetSecurityForObject returns a new list, so removing items from masterList inside
            // this loop does not disturb the enumeration.
            List<rmusergobject> list = GetSecurityForObject(dataAccess, objectType, itemid);
            foreach (var item in list)
            {
                dataAccess.DeleteWVConfigurationObject(item);
                // Removal uses reference equality on the cached instance. This works because
                // GetSecurityForObject returns the same objects held in the master list.
                masterList.Remove(item);
            }
        }

        /// <summary>
        /// Retrieves Workview Object Securities for a particular WorkView Object Type
        /// </summary>
        /// <param name="dataAccess">the data access object to use to query WorkView</param>
        /// <param name="objectType">the WorkView ItemType id for the given entity</param>
        private static List<rmusergobject> getSecurityForType(IWVRepositoryDataAccess dataAccess, long objectType)
        {
            Dictionary<long, List<rmusergobject>> masterMaps = getSecurityMasterMaps(dataAccess);

            List<rmusergobject> retVal = null;
            // An unknown type gets an empty list that is stored in the map. Later Adds to that
            // list then become part of the cache without a second lookup.
            if (!masterMaps.TryGetValue(objectType, out retVal))
            {
                retVal = new List<rmusergobject>();
                masterMaps.Add(objectType, retVal);
            }
            return retVal;
        }

        /// <summary>
        /// Use the data access object to query workview for security for all types assuming that the master map
        /// has not yet been initialized.
        /// 
        /// If the master map has already been initialized, just returns the master map.
        /// </summary>
        /// <param name="dataAccess">the data access object to use to query WorkView</param>
        private static Dictionary<long, List<rmusergobject>> getSecurityMasterMaps(IWVRepositoryDataAccess dataAccess)
        {
            // The cache is filled lazily, one time, with every row of every type. The map is
            // built under a lock and published only once it is complete.
            lock (_masterMapLock)
            {
            if (_mapObjecTypeToUserGroupList == null)
            {
                var newMap = new Dictionary<long, List<rmusergobject>>();
                // Ordering by type lets the loop below group rows by watching for a change in
                // type. If the order were dropped, a type could reappear after another type, and
                // Dictionary.Add would throw on the duplicate key.
                IList<Order> orderings = new List<Order>() { Order.AscendingBy.Column(rmusergobject.Columns.RMOBJECTTYPE).End, Order.AscendingBy.Column(rmusergobject.Columns.RMOBJECTKEY).End };
                IEnumerable<rmusergobject> enu = dataAccess.GetAllUserGroupObjects(orderings);
                // -1 is the starting value so that the first row always opens a new group. This
                // assumes no stored type equals -1.
                long lastType = -1;
                List<rmusergobject> currentList = null;
                foreach (var item in enu)
                {
                    if (item.rmobjecttype != lastType)
                    {
                        lastType = item.rmobjecttype;
                        currentList = new List<rmusergobject>();
                        newMap.Add(lastType, currentList);
                    }
                    currentList.Add(item);
                }
                _mapObjecTypeToUserGroupList = newMap;
            }
            return _mapObjecTypeToUserGroupList;
            }
        }

        /// <summary>
        /// Updates the specified user/group uses securities entry for a given object type, or if it doesn't exist, adds it.
        /// </summary>
        /// <param name="dataAccess">the data access object to use to query WorkView</param>
        /// <param name="objectType">the rmobjecttype field used to identify the object type for the user group u.</param>
        /// <param name="itemid">the the primary key for the item we are setting security for</param>
        /// <param name="userGroupNum">the FenteLor.rmusergobject.usergroupnum identifying the user group to add/update.</param>
        /// <param name="rights">the new rights to set; callers that name none set 0, as a missing Rights property does</param>
	    internal static void UpdateOrAddSecurityEntry(WVRepositoryDataAccess dataAccess, long objectType, long itemid, long userGroupNum, long rights = 0)
        {
            bool foundEntry = false;
            //Find the existing entry
            List<rmusergobject> list = GetSecurityForObject(dataAccess, objectType, itemid);
            // Every matching entry for the group is updated. If the same group appears twice for
            // the item, all of its rows get the new rights.
            foreach (var item in list)
            {
                if (item.usergroupnum == userGroupNum)
                {
                    foundEntry = true;
                    // The write is skipped when the rights are unchanged, to avoid a needless
                    // database update.
                    if (item.rights != rights)
                    {
                        item.rights = rights;
                        dataAccess.UpdateWVConfigurationObject(item, null, null);
                    }
                }
            }

            if (!foundEntry)
            {
                // add a new object
                var newUserGObj = new rmusergobject();
                newUserGObj.usergroupnum = userGroupNum;
                newUserGObj.rmobjectkey = itemid;
                newUserGObj.rmobjecttype = objectType;
                newUserGObj.rights = rights;
                // The new row gets a WorkView-generated ID for the rmusergobject table. This
                // happens before the create, so the cached entry carries the same key as the
                // stored row.
                newUserGObj.usergobjectid = dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmusergobject>().TableName);
                dataAccess.CreateWVConfigurationObject(newUserGObj);
                // The new row is added to the cache only after the create succeeds. If the create
                // throws, the cache is left as it was.
                getSecurityForType(dataAccess, objectType).Add(newUserGObj);
            }
        }

        /// <summary>
        /// Returns the list of securities objects for a given WorkView object type for a particular entity.
        /// 
        /// Should not need to be called by other items.
        /// </summary>
        /// <param name="dataAccess">the data access object to use to query WorkView</param>
        /// <param name="objectType">the rmobjecttype field used to identify the object type for the user group u.</param>
        /// <param name="id">the primary key of the object we want the security rows for</param>
	    internal static List<rmusergobject> GetSecurityForObject(IWVRepositoryDataAccess dataAccess, long objectType, long id)
        {
            List<rmusergobject> types = getSecurityForType(dataAccess, objectType);
            List<rmusergobject> retList = new List<rmusergobject>();

            // This is a linear scan of every row cached for the type. It returns an empty list
            // when the object has no security rows.
            foreach (var item in types)
            {
                if (item.rmobjectkey == id)
                {
                    retList.Add(item);
                }
            }
            return retList;
        }

        /// <summary>
        /// Sets the security permissions of the WorkView object passed in to the value supplied in the data object.
        /// If the security row does not exist in the database it is created.
        /// If the security row already exists, it is updated.
        /// </summary>
        /// <param name="context">the save context used to persist the repository items to the database</param>
        /// <param name="commandData">the repository item data containing the IDs for the users group that will be updated</param>
        /// <param name="objectType">the workview object type (0-50)</param>
        /// <param name="propertyItemType">the type of the object we are making changes to (ie a table id, a queue id, etc.)</param>
        /// <param name="propertyName">the name of the id property in the command data (ID when not given)</param>
        protected void AddUserGroupToItem(SaveContext context, RepositoryCommandData commandData, long objectType, RepositoryItemType propertyItemType, string propertyName = "ID")
        {
            // A missing Rights property defaults to 0.
            long rights = commandData.GetProperty("Rights", (long)0);
            long userGroupNum = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0,
                        commandData.GetProperty("UserGroupID", (long)0));
            // 0 means the UserGroupID property was missing or resolved to no ID. In that case the
            // group falls back to the "UserGroup" property.
            if (userGroupNum == 0)
            {
                // for backwards compatibility, when UserGroupID property is not set, set user group num by name in property "UserGroup"
                userGroupNum = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0, commandData.GetProperty("UserGroup", (long)0));
            }

            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            // The object ID is read from the named property and mapped through
            // AllocateIDIfRequired. This way an imported ID resolves to the ID allocated in this
            // save.
            long id = context.AllocateIDIfRequired(propertyItemType, 0, commandData.GetProperty(propertyName, (long)0));
            WVRepositoryItemBase.UpdateOrAddSecurityEntry(dataAccess, objectType, id, userGroupNum, rights);
        }

        /// <summary>
        /// Sets the security permissions of the WorkView object passed in to the value supplied in the data object.
        /// If the security row does not exist in the database it is created.
        /// If the security row already exists, it is updated.
        /// </summary>
        /// <param name="context">the save context used to persist the repository items to the database</param>
        /// <param name="commandData">the repository item data containing the IDs for the users group that will be updated</param>
        /// <param name="objectType">the workview object type (0-50)</param>
        /// <param name="id">the primary key of the workview object we will update</param>
        protected void AddUserGroupToItem(SaveContext context, RepositoryCommandData commandData, long objectType, long id)
        {
            long rights = commandData.GetProperty("Rights", (long)0);
            long userGroupNum = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0,
                    commandData.GetProperty("UserGroupID", (long)0));
            if (userGroupNum == 0)
            {
                // for backwards compatibility, when UserGroupID property is not set, set user group num by name in property "UserGroup"
                userGroupNum = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0,
                    commandData.GetProperty("UserGroup", (long)0));
            }

            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            WVRepositoryItemBase.UpdateOrAddSecurityEntry(dataAccess, objectType, id, userGroupNum, rights);
        }

        /// <summary>
        /// Removes the security permissions of the WorkView object passed in to the value supplied in the data object.
        /// If the security row does not exist in the database nothing happens.
        /// </summary>
        /// <param name="context">the save context used to persist the repository items to the database</param>
        /// <param name="commandData">the repository item data containing the IDs for the users group that will be updated</param>
        /// <param name="objectType">the workview object type (0-50)</param>
        /// <param name="id">the primary key of the workview object we will update</param>
        protected void RemoveUserGroupFromItem(SaveContext context, RepositoryCommandData commandData, long objectType,
            long id)
        {
            // Rights is read here but never used; removal matches only on user group.
            long rights = commandData.GetProperty("Rights", (long)0);
            long userGroupNum = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0,
                    commandData.GetProperty("UserGroupID", (long)0));
            if (userGroupNum == 0)
            {
                // for backwards compatibility, when UserGroupID property is not set, set user group num by name in property "UserGroup"
                userGroupNum = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0,
                    commandData.GetProperty("UserGroup", (long)0));
            }

            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            List<rmusergobject> masterList = getSecurityForType(dataAccess, objectType);

            List<rmusergobject> list = GetSecurityForObject(dataAccess, objectType, id);
            foreach (var item in list)
            {
                if (item.usergroupnum == userGroupNum)
                {
                    dataAccess.DeleteWVConfigurationObject(item);
                    masterList.Remove(item);
                    // Only the first matching row is removed. A second row for the same group on
                    // the same item would remain.
                    break;
                }
            }
        }

        /// <summary>
        /// Removes the security permissions of the WorkView object passed in to the value supplied in the data object.
        /// If the security row does not exist in the database, nothing is changed.
        /// </summary>
        /// <param name="context">the save context used to persist the repository items to the database</param>
        /// <param name="commandData">the repository item data containing the IDs for the users group that will be updated</param>
        /// <param name="objectType">the workview object type (0-50)</param>
        /// <param name="propertyItemType">the type of the object we are making changes to (ie a table id, a queue id, etc.)</param>
        /// <param name="propertyName">the name of the id property in the command data (ID when not given)</param>
        protected void RemoveUserGroupFromItem(SaveContext context, RepositoryCommandData commandData, long objectType,
            RepositoryItemType propertyItemType, string propertyName = "ID")
        {
            // Rights is read here but never used; removal matches only on user group.
            long rights = commandData.GetProperty("Rights", (long)0);
            long userGroupNum = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0,
                    commandData.GetProperty("UserGroupID", (long)0));
            if (userGroupNum == 0)
            {
                // for backwards compatibility, when UserGroupID property is not set, set user group num by name in property "UserGroup"
                userGroupNum = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0,
                    commandData.GetProperty("UserGroup", (long)0));
            }

            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            long id = context.AllocateIDIfRequired(propertyItemType, 0, commandData.GetProperty(propertyName, (long)0));
            List<rmusergobject> masterList = getSecurityForType(dataAccess, objectType);
            List<rmusergobject> list = GetSecurityForObject(dataAccess, objectType, id);
            foreach (var item in list)
            {
                if (item.usergroupnum == userGroupNum)
                {
                    dataAccess.DeleteWVConfigurationObject(item);
                    masterList.Remove(item);
                    break;
                }
            }
        }

        /// <summary>
        /// Sets a flag on the object type passed in to allow the Unity script to run, or to have it not run.
        /// </summary>
        /// <param name="objectType">The WorkView object type.</param>
        /// <param name="context">the save context used to persist the repository items to the database</param>
        /// <param name="commandData">Contains information about the WorkView object, the script event to set the status for, and the status to set (true or false)</param>
        protected void SetUnityScriptEventActiveStatus(ObjectType objectType, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            long id = commandData.GetProperty("ID", 0L);
            // A missing ScriptType casts 0 to UnityScriptType.
            UnityScriptType scriptType = (UnityScriptType)commandData.GetProperty("ScriptType", 0L);

            // A missing SetActive property means the script event is deactivated.
            bool setActive = commandData.GetProperty("SetActive", false);

            wvDataAccess.SetUnityScriptHookActiveStatus(objectType, id, scriptType, setActive);
        }

        /// <summary>
        /// Deletes the unity script event
        /// </summary>
        /// <param name="objectType">The WorkView object type.</param>
        /// <param name="context">the save context used to persist the repository items to the database</param>
        /// <param name="commandData">Contains information about the WorkView object and the script event to delete</param>
        protected void DeleteUnityScriptEvent(ObjectType objectType, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            long id = commandData.GetProperty("ID", 0L);
            UnityScriptType scriptType = (UnityScriptType)commandData.GetProperty("ScriptType", 0L);

            wvDataAccess.DeleteUnityScriptEvent(objectType, id, scriptType);
        }

        /// <summary>
        /// Checks the session, evaluating the user's group and the system's license.
        /// If throwException is True, an exception is thrown if the session fails the privilege/license check.
        /// </summary>
        /// <param name="session">The session to check the user's privileges in.</param>
        /// <param name="commandType">The RepositoryCommandType enum value (AddItem, UpdateItem, etc) to check.</param>
        /// <param name="commandData">The RepositoryCommandData object to pull the item id commands of.</param>
        /// <param name="throwException">If true, and the session fails the privileges/license test, throws a detailed exception.</param>
        /// <exception cref="Meldanix.Core.Configuration.Repository.Exceptions.NotEnoughPermissionException">
        /// The NotEnoughPermissionException is thrown when throwException is true and if the session fails the privileges/license test.
        /// </exception>
        /// <returns>true if the user/session has permissions to manage the configuration item.</returns>
        public override bool ValidateLicensesAndPrivileges(Session session,
            RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            // The license check runs first. An unlicensed system fails even for administrators,
            // and the privilege lookup is skipped.
            bool retVal = LegacyWorkView.IsWorkViewLicensed(session.DataSourceName);
            if (retVal)
            {
                retVal = (session.User.IsManagerOrAdministrator || User.AccessPermissions(session, ClientPrivilege.WorkView_ManageWorkView));
            }

            if (!retVal && throwException)
            {
                throw new NotEnoughPermissionException();
            }
            return retVal;
        }

        /// <summary>
        /// Handles the child work view items that have a sequence number.
        /// Ensures that the sequence number is sequential.
        /// We are calling this method when we know that items were moved around.
        /// We do not need to call this method if we know that the list has not changed.
        /// This means that all data in the list has not changed; all the items have the same parents and the sequence number was not changed.
        /// </summary>
        /// <typeparam name="T">The work view type used.</typeparam>
        /// <param name="dataAccess">The data access object to be used.</param>
        /// <param name="fnSetSeqNum">A function that sets the sequence to the data being modified.</param>
        /// <param name="parentID">The parentID to use to get the list to loop through.</param>
        /// <param name="parentIDColumnName">The column being used for the parentID; this column will be used in a where search.</param>
        protected static void RefreshChildSeqNums<T>(IWVRepositoryDataAccess dataAccess, Action<T, long> fnSetSeqNum,
            long parentID, DatabaseColumn parentIDColumnName) where T : DataObject, new()
        {
            // Parent IDs of zero or below are treated as absent, so no children are renumbered.
            if (parentID <= 0) return;  // bail now if parentID is invalid rather than resequence nulls or negative parentIDs.
            var dList = dataAccess.GetSeqNumOrderedChildren<T>(parentIDColumnName, parentID);
            // The SEQNUM column name comes from rmcomponent but is applied to any T. This relies
            // on every T using the same column name.
            refreshChildSequence(dataAccess, dList, fnSetSeqNum, (string)rmcomponent.Columns.SEQNUM);
        }

        /// <summary>
        /// Handles the child work view items that have a sequenceID.
        /// Ensures that the sequence id is sequential.
        /// We are calling this method when we know that items were moved around.
        /// We do not need to call this method if we know that the list has not changed.
        /// This means that all data in the list has not changed; all the items have the same parents and the sequence number was not changed.
        /// </summary>
        /// <typeparam name="T">The work view type used.</typeparam>
        /// <param name="dataAccess">The data access object to be used.</param>
        /// <param name="fnSetSequenceID">A function that sets the sequence id to the data being modified.</param>
        /// <param name="parentID">The parentID to use to get the list to loop through.</param>
        /// <param name="parentIDColumnName">The column being used for the parentID; this column will be used in a where search.</param>
        protected static void RefreshChildSequenceIDs<T>(IWVRepositoryDataAccess dataAccess, Action<T, long> fnSetSequenceID,
            long parentID, DatabaseColumn parentIDColumnName) where T : DataObject, new()
        {
            if (parentID <= 0) return;  // bail now if parentID is invalid rather than resequence nulls or negative parentIDs.
            var dList = dataAccess.GetSequenceIDOrderedChildren<T>(parentIDColumnName, parentID);
            // The SEQUENCEID column name comes from rmapplicationclasses but is applied to any T.
            refreshChildSequence(dataAccess, dList, fnSetSequenceID, (string)rmapplicationclasses.Columns.SEQUENCEID);
        }

        /// <summary>
        /// Handles the work view child sequences (updates all child sequence nums).
        /// </summary>
        /// <typeparam name="T">The dataobject to refresh.</typeparam>
        /// <param name="dataAccess">The data access object.</param>
        /// <param name="dList">The list of child objects.</param>
        /// <param name="fnSet">The function to set the correct sequence num.</param>
        /// <param name="sequenceColumnName">The name of the sequence column to update.</param>
        protected static void refreshChildSequence<T>(IWVRepositoryDataAccess dataAccess, IList<T> dList, Action<T, long> fnSet, string sequenceColumnName) where T : DataObject, new()
        {
            // Sequence numbers are rewritten as 1..n in the order the list arrives. For example,
            // stored values 2, 5, 9 become 1, 2, 3. Every item is updated, even when its value
            // already matches.
            for (int i = 0; i < dList.Count; i++)
            {
                T item = dList[i];
                fnSet(item, (i + 1));
                // Only the sequence column is written, so other fields of the child row are left
                // untouched.
                dataAccess.UpdateWVConfigurationObject(item, new string[] { sequenceColumnName });
            }
        }

    }

}
