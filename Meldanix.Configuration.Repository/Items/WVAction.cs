/*
 * Represents a WorkView action stored as an rmaction data row in a repository, exposing the row's
 * columns as properties whose setters route through SetDataObjectProperty so change notifications
 * fire with cached event args. What an action does depends on ActionType: CommandText holds a
 * type-specific string that the TryGetActionConfiguration_ methods parse into item IDs, and
 * GetDependenciesOverrideAsync collects those IDs as dependencies. Relationships are resolved
 * through the repository: classes are parents, user groups are children under a relationship key,
 * and applications are gathered by walking each class. CreateAsync allocates, builds and registers
 * a new item, while DeleteAsync detaches it from one class and removes it only once no class still
 * holds it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Enums;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Repository item over an rmaction row; the attributes tag it with the WVAction item type and
    /// tie its scoping to WorkView applications, which IsScopedTo and GetScopedToAsync answer.
    /// </summary>
    [RepositoryItem(RepositoryItemType.WVAction)]
    [RepositoryItemScopedTo(RepositoryItemType.WorkViewApplication)]
    public class WVAction 
        : RepositoryItem<rmaction>
          , IUserGroupAccess
          , ISmallImage
          , ILargeImage
        , IWVApplicationScope
    {
        /// <summary>
        /// Delegates handed to the base constructor, together with the ACTIONID and RMACTIONNAME
        /// columns, so the generic base class can get and set this row's ID and name.
        /// </summary>
        private static readonly Func<rmaction, long> fnGetID = o => o.actionid;
        private static readonly Action<rmaction, long> fnSetID = (o, v) => o.actionid = v;
        private static readonly Func<rmaction, string> fnGetName = o => o.rmactionname;
        private static readonly Action<rmaction, string> fnSetName = (o, v) => o.rmactionname = v;

        /// <summary>
        /// One cached PropertyChangedEventArgs per settable property, built once from a lambda
        /// naming that property, so every setter passes the same instance rather than creating a
        /// new one on each change.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs ActionType = PropertyHelper.CreateEventArg<WVAction, WVActionType>(o => o.ActionType);
            public static readonly PropertyChangedEventArgs CommandText = PropertyHelper.CreateEventArg<WVAction, string>(o => o.CommandText);
            public static readonly PropertyChangedEventArgs IsShareable = PropertyHelper.CreateEventArg<WVAction, bool>(o => o.IsShareable);
            public static readonly PropertyChangedEventArgs SmallImageID = PropertyHelper.CreateEventArg<WVAction, long>(o => o.SmallImageID);
            public static readonly PropertyChangedEventArgs LargeImageID = PropertyHelper.CreateEventArg<WVAction, long>(o => o.LargeImageID);
            public static readonly PropertyChangedEventArgs Description = PropertyHelper.CreateEventArg<WVAction, string>(o => o.Description);
            public static readonly PropertyChangedEventArgs UnityProjectID = PropertyHelper.CreateEventArg<WVAction, ItemID>(o => o.UnityProjectID);
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any direct call in source fails to compile;
        /// items come from RepositoryItemFactory.CreateAsync, as CreateAsync below does.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVAction(Repository repository, Meldanix.Common.Core.Repository.RepositoryItemType itemType, RepositoryItemData itemData) :
            base(repository, itemType, itemData, rmaction.Columns.ACTIONID, rmaction.Columns.RMACTIONNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        /// <summary>
        /// In-memory map from action type to command text; nothing in this class copies it into
        /// CommandText or onto the rmaction row, so it is separate from the stored command text.
        /// </summary>
        private Dictionary<WVActionType, string> _commandTextByActionType = new Dictionary<WVActionType, string>();

        /// <summary>
        /// The type of this action
        /// </summary>
        public WVActionType ActionType
        {
            // Casts the stored long column straight to the enum; a stored number with no matching
            // member still casts without error and then matches no case in
            // GetDependenciesOverrideAsync.
            get { return (WVActionType)dataObject.actiontype; }
            set
            {
                // The column is a long, so the enum is widened before being compared with the old
                // value and written through the lambda.
                SetDataObjectProperty(dataObject.actiontype, (long)value,
                    v => dataObject.actiontype = v,
                    BindingEventArgs.ActionType);
            }
        }

        /// <summary>
        /// Method to set command text associated w/ action type
        /// </summary>
        public void SetCommandTextByActionType(WVActionType actionType, string CommandText)
        {
            // Adds when the type is absent and overwrites when present, so a repeated call for the
            // same type replaces the earlier text instead of throwing on a duplicate key.
            if (!_commandTextByActionType.ContainsKey(actionType))
            {
                _commandTextByActionType.Add(actionType, CommandText);
            }
            else
            {                
                _commandTextByActionType[actionType] = CommandText;
            }
        }


        /// <summary>
        /// Retrieves command test associated with input action type.  If not found, empty text is returned.
        /// </summary>
        public bool GetCommandTextByActionType(WVActionType actionType, out string cmdText)
        {
            cmdText = string.Empty;

            // TryGetValue leaves the out value null on a miss, so the reset below guarantees
            // callers get string.Empty, never null, when false is returned.
            var found = _commandTextByActionType.TryGetValue(actionType, out cmdText);
            if (!found)
            {
                cmdText = string.Empty;
            }
            return found;
        }

        /// <summary>
        /// The text of the command that this action will perform
        /// </summary>
        public string CommandText
        {
            // Raw stored command string; its format depends on ActionType and is parsed by the
            // TryGetActionConfiguration_ methods and TryGetDtaIdFromCommandText.
            get { return dataObject.cmdtext; }
            set
            {
                // The CurrentCulture comparison is what SetDataObjectProperty is given to compare
                // the old and new text before writing.
                SetDataObjectProperty(dataObject.cmdtext, value, StringComparison.CurrentCulture,
                    v => dataObject.cmdtext = v,
                    BindingEventArgs.CommandText);
            }
        }

        /// <summary>
        /// True or false depending on if this action will be available to all items in a calss
        /// </summary>
        public bool IsShareable
        {
            get
            {
                // Any nonzero stored value reads as true; the setter itself only ever writes 1 or
                // 0.
                return dataObject.bsharable != 0;
            }
            set
            {
                SetDataObjectProperty(dataObject.bsharable, value ? 1: 0,
                    v => dataObject.bsharable = v,
                    BindingEventArgs.IsShareable);
            }
        }

        /// <summary>
        /// The database id for the action's unselected small image
        /// </summary>
        public long SmallImageID
        {
            get { return dataObject.smallimagenum; }
            set
            {
                // Only when SetDataObjectProperty reports a change is the dedicated
                // SmallImageIDChanged event raised; setting the same ID again raises nothing
                // extra.
                if (SetDataObjectProperty(dataObject.smallimagenum, value,
                        v => dataObject.smallimagenum = v,
                        BindingEventArgs.SmallImageID))
                {
                    OnSmallImageIDChanged();
                }
            }
        }

        /// <summary>
        /// Raised when the <see cref="WVAction"/> <see cref="SmallImageID"/> property changes.
        /// </summary>
        public event EventHandler SmallImageIDChanged;

        /// <summary>
        /// Raises the <see cref="WVAction.SmallImageIDChanged"/> event when the <see cref="WVAction.SmallImageID"/> property changes.
        /// </summary>
        protected virtual void OnSmallImageIDChanged()
        {
            // With no subscribers the null-conditional call does nothing.
            SmallImageIDChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The database id for the action's selected large image
        /// </summary>
        public long LargeImageID
        {
            get { return dataObject.largeimagenum; }
            set
            {
                // Same pattern as SmallImageID: the separate LargeImageIDChanged event fires only
                // when the stored number actually changed.
                if (SetDataObjectProperty(dataObject.largeimagenum, value,
                        v => dataObject.largeimagenum = v,
                        BindingEventArgs.LargeImageID))
                {
                    OnLargeImageIDChanged();
                }
            }
        }

        /// <summary>
        /// Raised when the <see cref="WVAction"/> <see cref="LargeImageID"/> property changes.
        /// </summary>
        public event EventHandler LargeImageIDChanged;

        /// <summary>
        /// Raises the <see cref="WVAction.LargeImageIDChanged"/> event when the <see cref="WVAction.LargeImageID"/> property changes.
        /// </summary>
        protected virtual void OnLargeImageIDChanged()
        {
            LargeImageIDChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The description of this action
        /// </summary>
        public string Description
        {
            get { return dataObject.rmdescription; }
            set
            {
                // Uses the same CurrentCulture comparison as CommandText when deciding whether the
                // description changed.
                SetDataObjectProperty(dataObject.rmdescription, value, StringComparison.CurrentCulture,
                    v => dataObject.rmdescription = v,
                    BindingEventArgs.Description);
            }
        }

        /// <summary>
        /// Enumerates the classes this action is assigned to
        /// </summary>
        public IEnumerable<WVClass> Classes => AsyncUtils.RunSynchronously(() => GetClassesAsync(CancellationToken.None));

        /// <summary>
        /// Enumerates asynchronously the classes this action is assigned to
        /// </summary>
        /// <returns>The classes this action is assigned to</returns>
        public Task<IEnumerable<WVClass>> GetClassesAsync(CancellationToken cancellation)
        {
            // Classes are found as WVClass parents of this action; the synchronous Classes
            // property blocks on this call through AsyncUtils.RunSynchronously.
            return GetParentsAsync<WVClass>(cancellation, RepositoryItemType.WVClass);
        }

        /// <summary>
        /// Gets the related Unity Project ID
        /// </summary>
        public ItemID UnityProjectID
        {
            get
            {
                // The Unity project ID lives in a separate WVActionData object attached to the
                // item, not on the rmaction row; when no such object exists the getter returns
                // ItemID.None without creating one.
                var data = GetObject<WVActionData>();
                return data == null ? ItemID.None : GetDataObjectPropertyAsItemID(RepositoryItemType.UnityProject, data.UnityProjectID);
            }
            set
            {
                var data = GetObject<WVActionData>();
                // The setter creates and attaches WVActionData on first write, so even assigning
                // ItemID.None adds the object to the item.
                if (data == null)
                {
                    data = new WVActionData();
                    AddObject(data);
                }
                if (SetDataObjectProperty(data.UnityProjectID, value,
                    v => data.UnityProjectID = v,
                    BindingEventArgs.UnityProjectID))
                {
                    // UnityProject is computed from UnityProjectID, so its change notification is
                    // raised as well, but only when the ID really changed.
                    OnPropertyChanged(nameof(UnityProject));
                }
            }
        }

        /// <summary>
        /// Gets the UnityProject from the UnityProjectID property
        /// </summary>
        public UnityProject UnityProject => UnityProject.FromID(Repository, UnityProjectID);

        /// <summary>
        /// Creates a new action: a fresh ID is allocated before the row exists, the factory wraps
        /// the row, OnCreated runs, and only then is the item registered with the repository.
        /// </summary>
        public static async Task<WVAction> CreateAsync(Repository repository, string name, CancellationToken cancellation)
        {
            var repositoryData = new RepositoryItemData();
            repositoryData.AddDataObject(new rmaction()
            {
                actionid = repository.AllocateNewID(RepositoryItemType.WVAction),
                rmactionname = name,
            });

            // The factory is the sanctioned way to construct the item, since the constructor
            // cannot be called directly.
            var action = await RepositoryItemFactory.CreateAsync<WVAction>(repository, RepositoryItemType.WVAction, repositoryData, cancellation);

            action.OnCreated();

            // Registration comes last, so the item is already built and initialized when the
            // repository receives it.
            await repository.AddRepositoryItemAsync(action);
            return action;
        }

        /// <summary>
        /// Deletes an action from one class: the link to cls is broken first, then the remaining
        /// parent classes are counted, and the action is removed only when none remain; an action
        /// shared by two classes, deleted from one, survives under the other.
        /// </summary>
        internal static async Task DeleteAsync(WVClass cls, WVAction action)
        {
            var repository = action.Repository;

            // Break the relationship between the class and the action
            await cls.DetachActionAsync(action);

            // Get number of classes for the action
            var classes = await action.GetClassesAsync(CancellationToken.None);

            // If there are no classes parented to this action, clear out the repository items
            if (!classes.HasItems())
            {
                // Delete any screen actions the action may have
                var screenActions = (await WVScreenAction.GetScreenActionsAsync(repository)).Where(x => x.ActionID == action.ID.DatabaseID);
                foreach (var screenAction in screenActions)
                {
                    await repository.RemoveRepositoryItemAsync(screenAction);
                }

                // Delete the action and it's related data
                await repository.RemoveRepositoryItemAsync(action);
            }
        }

        public static Task<RepositoryItemList<WVAction>> GetActionsAsync(Repository repository)
        {
            // Returns every WVAction in the repository without filtering.
            return repository.GetAllItemsAsync<WVAction>(RepositoryItemType.WVAction);
        }

        public static Task<RepositoryItemList<WVAction>> GetShareableActionsAsync(Repository repository)
        {
            // Same listing, filtered by the predicate to actions whose bsharable column is
            // nonzero.
            return repository.GetAllItemsAsync<WVAction>(RepositoryItemType.WVAction, o => o.IsShareable);
        }

        public static WVAction FromID(Repository repository, ItemID id)
        {
            // Returns null rather than throwing when no item with this ID exists.
            return repository.TryGetRepositoryItem<WVAction>(id, out var item)
                ? item
                : null;
        }

        public static async Task<WVAction> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            return await repository.TryGetRepositoryItemAsync<WVAction>(id, cancellation);
        }

        /// <summary>
        /// Attaches a User Group to the Action.This is equivalent to giving the User Group access to the Action.
        /// </summary>
        /// <param name="userGroup">The User Group being added</param>
        internal async Task AttachUserGroupAsync(UserGroup userGroup)
        {
            // Rejects a user group from a different repository before any relationship is touched.
            if (Repository != userGroup.Repository)
            {
                throw new ArgumentException($"User Group {userGroup.Name} does not belong in the same repository as Action {Name}");
            }

            // A false result from TryAddChildAsync means the group is already linked, which is
            // reported as an ArgumentException; the attached event fires only on success.
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.WorkView.Action.UserGroup, CancellationToken.None))
            {
                throw new ArgumentException($"Action {Name} already contains User Group {userGroup.Name}");
            }

            OnUserGroupAttached(userGroup);
        }

        /// <summary>
        /// Detaches a User Group from the Action.  This is equivalent to removing the User Group's access to the Action.
        /// </summary>
        /// <param name="userGroup">The User Group being removed</param>
        internal async Task DetachUserGroupAsync(UserGroup userGroup)
        {
            // A false result means the group was not linked, so an ArgumentException is thrown and
            // no detached event fires.
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.WorkView.Action.UserGroup, CancellationToken.None))
            {
                throw new ArgumentException($"Action {Name} does not contain User Group {userGroup.Name}");
            }

            OnUserGroupDetached(userGroup);
        }

        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Every change except to ID or UnityProjectID is pushed through an
            // UpdateActionCommand; those two property names return a completed task without
            // running a command.
            if (
                !string.Equals(propertyName, nameof(ID), StringComparison.Ordinal)
                && !string.Equals(propertyName, nameof(UnityProjectID), StringComparison.Ordinal)
            )
            {
                return Repository.ExecuteCommandAsync(new UpdateActionCommand(this), cancellation);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds the dependency set from ActionType by parsing CommandText with the matching
        /// helper; the HashSet drops repeats, so two ModifyAttribute pairs naming the same
        /// attribute yield one dependency, and an action type not listed here yields an empty set.
        /// </summary>
        protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            var hashset = new HashSet<ItemID>();
            switch (ActionType)
            {
                case WVActionType.AddToLifeCycle:
                    if (TryGetActionConfiguration_AddToLifeCycle(out var lifeCycleID))
                    {
                        hashset.Add(lifeCycleID);
                    }
                    break;

                // Both eForm types store a document type agent ID, so they share
                // TryGetDtaIdFromCommandText; the case already guarantees the type, so the
                // type-checking wrappers are not needed.
                case WVActionType.CreateAndDisplayEForm:
                case WVActionType.CreateAndAutoSaveEForm:
                    if (TryGetDtaIdFromCommandText(out var dtaID))
                    {
                        hashset.Add(dtaID);
                    }
                    break;
                case WVActionType.ExecuteListOfActions:
                    if (TryGetActionConfiguration_ExecuteListOfActions(out var actionIdList))
                    {
                        hashset.AddRange(actionIdList);
                    }
                    break;
                case WVActionType.ExecuteWorkflowSystemTask:
                    if (TryGetActionConfiguration_ExecuteWorkflowSystemTask(out var taskListID))
                    {
                        hashset.Add(taskListID);
                    }
                    break;
                case WVActionType.ModifyAttribute:
                    if (TryGetActionConfiguration_ModifyAttribute(out var attribIdAndValue))
                    {
                        // Only the attribute IDs are dependencies; the value halves of the pairs
                        // are discarded.
                        hashset.AddRange(attribIdAndValue.Select(o => o.Item1));
                    }
                    break;
                case WVActionType.ModifyObjectClass:
                    if (TryGetActionConfiguration_ModifyObjectClass(out var classId))
                    {
                        hashset.Add(classId);
                    }
                    break;
                case WVActionType.SendNotification:
                    if (TryGetActionConfiguration_SendNotification(out var notificationId))
                    {
                        hashset.Add(notificationId);
                    }
                    break;
            }
            return Task.FromResult<IEnumerable<ItemID>>(hashset);
        }

        /// <summary>
        /// Each TryGetActionConfiguration_ method first checks ActionType and returns false with
        /// ItemID.None or an empty sequence on a mismatch, so callers can probe any action safely
        /// for its type.
        /// </summary>
        public bool TryGetActionConfiguration_AddToLifeCycle(out ItemID lifeCycleID)
        {
            if (ActionType != WVActionType.AddToLifeCycle)
            {
                lifeCycleID = ItemID.None;
                return false;
            }

            // The whole CommandText is parsed as a lifecycle ID, with no prefix removed.
            return RepositoryUtils.TryGetPropertyAsItemID(RepositoryItemType.Lifecycle, CommandText, out lifeCycleID);
        }

        public bool TryGetActionConfiguration_CreateAndAutoSaveEForm(out ItemID dtaID)
        {
            if (ActionType != WVActionType.CreateAndAutoSaveEForm)
            {
                dtaID = ItemID.None;
                return false;
            }

            return TryGetDtaIdFromCommandText(out dtaID);
        }

        public bool TryGetActionConfiguration_CreateAndDisplayEForm(out ItemID dtaID)
        {
            if (ActionType != WVActionType.CreateAndDisplayEForm)
            {
                dtaID = ItemID.None;
                return false;
            }

            return TryGetDtaIdFromCommandText(out dtaID);
        }

        public bool TryGetActionConfiguration_ExecuteListOfActions(out IEnumerable<ItemID> actionIdList)
        {
            if (ActionType != WVActionType.ExecuteListOfActions)
            {
                actionIdList = Enumerable.Empty<ItemID>();
                return false;
            }
            // Removes every occurrence of the ordinal, case-sensitive "actions:" text and splits
            // on commas; for example "actions:12,34" becomes "12,34" and then the pieces "12" and
            // "34".
            var split = CommandText.Replace("actions:", string.Empty).Split(',');
            var ret = new List<ItemID>();

            foreach (var id in split)
            {
                // Pieces that fail to parse or parse to ItemID.None are skipped silently.
                if (RepositoryUtils.TryGetPropertyAsItemID(RepositoryItemType.WVAction, id, out var actionId) && actionId != ItemID.None)
                {
                    ret.Add(actionId);
                }
            }
            actionIdList = ret;

            // Returns true whenever the type matches, even if the resulting list is empty.
            return true;
        }

        public bool TryGetActionConfiguration_ExecuteWorkflowSystemTask(out ItemID taskListID)
        {
            if (ActionType != WVActionType.ExecuteWorkflowSystemTask)
            {
                taskListID = ItemID.None;
                return false;
            }
            // As with AddToLifeCycle, the entire CommandText is parsed, here as a task list ID.
            return RepositoryUtils.TryGetPropertyAsItemID(RepositoryItemType.TaskList, CommandText, out taskListID);
        }

        public bool TryGetActionConfiguration_ModifyAttribute(out IEnumerable<Tuple<ItemID, string>> attribIdAndValue)
        {
            if (ActionType != WVActionType.ModifyAttribute)
            {
                attribIdAndValue = Enumerable.Empty<Tuple<ItemID, string>>();
                return false;
            }

            var retVal = new List<Tuple<ItemID, string>>();
            const char attribValueSeparator = ':';
            // Pairs are separated by ';' and each pair by ':'; for example "7:High;9:Low" gives
            // the pairs ("7","High") and ("9","Low").
            foreach (var s in CommandText.Split(';'))
            {
                var attribValuePair = s.Split(attribValueSeparator);
                // Only segments that split into exactly two parts are kept, so "7:a:b" with its
                // three parts and an empty segment after a trailing ';' are both skipped.
                if (attribValuePair.Length != 2)
                {
                    continue;
                }

                // A pair whose attribute part does not parse is dropped, and the method still
                // returns true.
                if (RepositoryUtils.TryGetPropertyAsItemID(RepositoryItemType.WVAttribute, attribValuePair[0], out var attribId))
                {
                    retVal.Add(new Tuple<ItemID, string>(attribId, attribValuePair[1]));
                }
            }

            attribIdAndValue = retVal;
            return true;
        }

        public bool TryGetActionConfiguration_ModifyObjectClass(out ItemID classID)
        {
            if (ActionType != WVActionType.ModifyObjectClass)
            {
                classID = ItemID.None;
                return false;
            }

            // Strips the "classID:" text wherever it occurs, so "classID:42" is parsed as "42".
            var commandTextValue = CommandText.Replace("classID:", string.Empty);
            return RepositoryUtils.TryGetPropertyAsItemID(RepositoryItemType.WVClass, commandTextValue, out classID);
        }

        public bool TryGetActionConfiguration_SendNotification(out ItemID notificationID)
        {
            if (ActionType != WVActionType.SendNotification)
            {
                notificationID = ItemID.None;
                return false;
            }

            // Same approach as ModifyObjectClass, with the "notificationID:" text removed before
            // parsing.
            var commandTextValue = CommandText.Replace("notificationID:", string.Empty);
            return RepositoryUtils.TryGetPropertyAsItemID(RepositoryItemType.WVNotification, commandTextValue, out notificationID);
        }

        public bool TryGetDtaIdFromCommandText(out ItemID dtaID)
        {
            // Unlike the wrappers, this does not check ActionType; it parses the whole CommandText
            // as a document type agent ID for any action.
            return RepositoryUtils.TryGetPropertyAsItemID(RepositoryItemType.DocumentTypeAgent, CommandText, out dtaID);
        }

        /// <summary>
        /// Enumerates asynchronously the user groups who have permission to use this Action
        /// </summary>
        /// <returns>The user groups that have permission to use this Action</returns>
        public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation)
        {
            // User groups are children under the Action.UserGroup relationship key, the same key
            // the attach and detach methods change.
            return Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.WorkView.Action.UserGroup, cancellation);
        }

        Task IUserGroupAccess.DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            // The interface path goes through a repository command instead of changing the
            // relationship here; the command receives both the action and the group.
            return Repository.ExecuteCommandAsync(new RemoveUserGroupFromActionCommand(this, userGroup), cancellation);
        }

        Task IUserGroupAccess.AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            // Likewise for attaching, a command is built and executed through the repository with
            // the caller's cancellation token.
            return Repository.ExecuteCommandAsync(new AddUserGroupToActionCommand(this, userGroup), cancellation);
        }

        /// <summary>
        /// Raised after a User Group is added to the scope of the Action
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;
        /// <summary>
        /// Called only after the relationship change has succeeded.
        /// </summary>
        protected void OnUserGroupAttached(UserGroup userGroup)
        {
            UserGroupAttached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
        }

        /// <summary>
        /// Raised after a User Group is removed from the scope of the Action
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;
        protected void OnUserGroupDetached(UserGroup userGroup)
        {
            UserGroupDetached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
        }

        public bool IsOrphaned()
        {
            // Checks for direct WorkViewApplication parents synchronously, which is a different
            // path from ApplicationIDs, where applications are found through classes.
            return !GetParents(RepositoryItemType.WorkViewApplication).Any();
        }

        /// <summary>
        /// Gets the Application IDs which this is scoped to.
        /// Actions that are not scoped to any Applications are shared.
        /// </summary>
        public IEnumerable<ItemID> ApplicationIDs => AsyncUtils.RunSynchronously(() => GetApplicationIDsAsync(CancellationToken.None));

        public async Task<IEnumerable<ItemID>> GetApplicationIDsAsync(CancellationToken cancellation)
        {
            var apps = await GetApplicationsAsync(cancellation);
            // Returns an empty list rather than null when no applications are found.
            return apps != null && apps.Any() ? apps.Select(a => a.ID) : new List<ItemID>();
        }

        public IEnumerable<WVApplication> Applications => AsyncUtils.RunSynchronously(() => GetApplicationsAsync(CancellationToken.None));

        /// <summary>
        /// Gathers applications through every parent class, skipping any whose DatabaseID is
        /// already present; class A in applications 1 and 2 plus class B in application 2 gives [1,
        /// 2] in first-seen order.
        /// </summary>
        public async Task<IEnumerable<WVApplication>> GetApplicationsAsync(CancellationToken cancellation)
        {
            var apps = new List<WVApplication>();
            foreach (var cls in await GetClassesAsync(cancellation))
            {
                foreach (var app in await cls.GetApplicationsAsync(cancellation))
                {
                    if (!apps.Any(a => a.ID.DatabaseID == app.ID.DatabaseID))
                    {
                        apps.Add(app);
                    }
                }
            }
            return apps;
        }

        public bool IsScopedTo(ItemID applicationId)
        {
            // Blocks synchronously through ApplicationIDs, and Contains relies on ItemID equality.
            return ApplicationIDs.Contains(applicationId);
        }

        /// <summary>
        /// Gets what application (or applications) this is scoped to.
        /// </summary>
        public async Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            // An action with no applications yields an empty list here, which by the summary above
            // means the action is shared.
            return new ScopedToIdList(await GetApplicationIDsAsync(cancellation));
        }
    }
}
