/*
 * Wraps a queue's load-balancing data element. It keeps a cached set of member database IDs that
 * mirrors the element's "LBMemberIDs" list, and it also holds role IDs under "RoleIDs", an
 * assignee keyword type, and per-institution entries under "InstConfiguration" that carry default
 * recipients. The member type is not stored with the IDs; it comes from the queue's
 * LoadBalanceMemberType each time the IDs are read or checked. Changes edit the element in place,
 * raise PropertyChanged or a specific event, and usually call the queue's
 * HandleLoadBalancingChangedAsync. SetFromAsync copies members, roles, default recipients and the
 * keyword type from another instance, and subclasses extend it with their own settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Types;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.LoadBalancer;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class LoadBalanceBase : INotifyPropertyChanged
    {
        private readonly WFQueue _queue;
        protected readonly Element _dataObject;
        /// <summary>
        /// Captured once in the constructor, so later changes to the queue's load balance type are
        /// not reflected here.
        /// </summary>
        private readonly LoadBalanceType _loadBalanceType;
        /// <summary>
        /// Holds database IDs only; whenever it changes, UpdateElementWithMemberIdList must write
        /// it back to the element.
        /// </summary>
        private HashSet<long> _memberIdList;

        #region construction
        public LoadBalanceBase(WFQueue queue, Element dataObject)
        {
            _queue = queue;
            _dataObject = dataObject;
            _loadBalanceType = queue.LoadBalanceType;

            _memberIdList = GetMemberIdsFromElement();
            // Only the event is forwarded here; the cached ID set is not reloaded.
            _queue.LoadBalanceMemberTypeChanged += (s, a) => this.OnLoadBalanceMembersChanged();
        }
        #endregion
        #region public properties

        public WFQueue Queue { get { return _queue; } }
        public LoadBalanceType LoadBalanceType { get { return _loadBalanceType; } }

        /// <summary>
        /// Builds a fresh list from the cached IDs on each get. For example, with member type
        /// WFRole and IDs {4, 9}, it returns (Role,4) and (Role,9). An unrecognised member type
        /// gives an empty list of type None.
        /// </summary>
        public WFLoadBalanceMemberList LoadBalanceMembers
        {
            get
            {
                RepositoryItemType lbMemberType;
                switch (_queue.LoadBalanceMemberType)
                {
                    case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.WFAppUser: lbMemberType = RepositoryItemType.AppUser; break;
                    case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.WFUserGroup: lbMemberType = RepositoryItemType.UserGroup; break;
                    case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.WFRole: lbMemberType = RepositoryItemType.Role; break;
                    default: lbMemberType = RepositoryItemType.None; break;
                }
                if (lbMemberType == RepositoryItemType.None)
                    return new WFLoadBalanceMemberList(_queue.Repository, RepositoryItemType.None);

                WFLoadBalanceMemberList list = new WFLoadBalanceMemberList(_queue.Repository, lbMemberType);
                foreach (long mid in _memberIdList)
                {
                    list.Add(new ItemID(lbMemberType, mid));
                }

                return list;
            }
        }


        /// <summary>
        /// Both the type and the database ID must match. For example, (UserGroup,5) returns false
        /// on a queue that balances app users, even when 5 is in the set.
        /// </summary>
        public bool ContainsLoadBalanceMember(ItemID id)
        {
            switch (_queue.LoadBalanceMemberType)
            {
                case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.WFAppUser: if (id.Type != RepositoryItemType.AppUser) return false; break;
                case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.WFUserGroup: if (id.Type != RepositoryItemType.UserGroup) return false; break;
                case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.WFRole: if (id.Type != RepositoryItemType.Role) return false; break;
                default: return false;
            }

            return _memberIdList.Contains(id.DatabaseID);
        }

        /// <summary>
        /// Blocks the caller until the asynchronous lookup completes; GetRolesAsync is the
        /// non-blocking form.
        /// </summary>
        public IEnumerable<Role> Roles
        {
            get
            {
                return AsyncUtils.RunSynchronously(() => Utility.GetRepositoryItemsForIDsAsync<Role>(_queue.Repository, RepositoryItemType.Role, (ElementList)_dataObject["RoleIDs"]));
            }
        }

        public Task<IEnumerable<Role>> GetRolesAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return Utility.GetRepositoryItemsForIDsAsync<Role>(_queue.Repository, RepositoryItemType.Role, (ElementList)_dataObject["RoleIDs"]);
        }

        /// <summary>
        /// The getter reads the element on every call, so it always shows the stored value.
        /// </summary>
        public ItemID AssigneeKeywordTypeID
        {
            get
            {
                return Utility.GetPropertyAsItemID(RepositoryItemType.KeywordType, this._dataObject, "AssigneeKeywordTypeID");
            }
            set
            {
                if (this.AssigneeKeywordTypeID != value)
                {
                    // ItemID.None is stored as the string "0".
                    this._dataObject["AssigneeKeywordTypeID"] = (value == ItemID.None) ? "0" : Utility.GetItemIDAsPropertyValue(value);
                    OnPropertyChanged("AssigneeKeywordTypeID");
                    this.OnAssigneeKeywordTypeIDChanged();
                    // The queue notification is started without waiting, so the setter returns
                    // before the queue has handled the change.
                    AsyncUtils.RunAndDontWait(() => this._queue.HandleLoadBalancingChangedAsync(CancellationToken.None));
                }
            }
        }

        /// <summary>
        /// Even this read adds an institution entry when none exists, through
        /// GetInstitutionElement.
        /// </summary>
        public ItemID GetDefaultRecipientID(ItemID institutionID)
        {
            Element institutionElement = this.GetInstitutionElement(institutionID);
            return Utility.GetPropertyAsItemID(_queue.LoadBalanceMemberRepositoryItemType, institutionElement, "DefaultRecipientID");
        }

        public Task SetDefaultRecipientIDAsync(ItemID institutionID, ItemID recipientID, CancellationToken cancellation)
        {
            Element institutionElement = this.GetInstitutionElement(institutionID);
            institutionElement["DefaultRecipientID"] = (recipientID == ItemID.None) ? "0" : Utility.GetItemIDAsPropertyValue(recipientID);
            OnDefaultRecipientIDChanged();
            return this._queue.HandleLoadBalancingChangedAsync(cancellation);
        }

        /// <summary>
        /// Stores a numeric 0 rather than the "0" string used by the setters. It raises no events
        /// and does not notify the queue.
        /// </summary>
        public void ClearDefaultRecipients()
        {
            foreach (ItemID institutionID in GetConfiguredLBInstitutions())
                this.GetInstitutionElement(institutionID)["DefaultRecipientID"] = 0;
        }

        #endregion

        #region Update Methods
        /// <summary>
        /// Reloads the cached ID set; this is needed when the element's "LBMemberIDs" list has been
        /// replaced from outside this class.
        /// </summary>
        public void UpdateLoadBalancingMembersFromElement()
        {
            this._memberIdList = GetMemberIdsFromElement();
        }
        /// <summary>
        /// Returns the live data element itself, so edits made by the caller change this object's
        /// state.
        /// </summary>
        public Element ToElement()
        {
            return this._dataObject;
        }
        #endregion

        #region Add/Remove/Update Members, Roles, and configured institutions

        public Task AddLoadBalanceMemberAsync(RepositoryItem memberItem, bool raisePropChangedEvents, CancellationToken cancellation)
        {
            return this.AddLoadBalanceMembersAsync(new RepositoryItem[] { memberItem }, raisePropChangedEvents, cancellation);
        }

        /// <summary>
        /// All items are type-checked before any change, so a mismatch throws without adding
        /// anything. Each item is cast to RepositoryItem.
        /// </summary>
        public Task AddLoadBalanceMembersAsync(IRepositoryItem[] memberList, bool raisePropChangedEvents, CancellationToken cancellation)
        {
            foreach (IRepositoryItem member in memberList)
                if (((RepositoryItem)member).RepositoryItemType != _queue.LoadBalanceMemberRepositoryItemType)
                    throw new Exception("You cannot add a load balance member that does not match the queue members type");

            bool addedMember = false;
            foreach (RepositoryItem item in memberList)
            {
                // The set ignores duplicates, and the element is rewritten only when at least one
                // new ID was added.
                if (!_memberIdList.Contains(item.DatabaseID))
                {
                    this._memberIdList.Add(item.DatabaseID);
                    addedMember = true;
                }
            }

            if (addedMember)
                UpdateElementWithMemberIdList(_memberIdList);

            // Events and the queue notification follow the flag alone, so they fire even when
            // nothing was added. With the flag off, the queue is not notified at all.
            if (raisePropChangedEvents)
            {
                OnPropertyChanged("LoadBalanceMembers");
                this.OnLoadBalanceMembersChanged();
                return this._queue.HandleLoadBalancingChangedAsync(cancellation);
            }

            return System.Threading.Tasks.Task.CompletedTask;
        }

        public Task RemoveLoadBalanceMemberAsync(RepositoryItem memberItem, bool raisePropChangeEvents, CancellationToken cancellation)
        {
            return this.RemoveLoadBalanceMembersAsync(new RepositoryItem[] { (RepositoryItem)memberItem }, raisePropChangeEvents, cancellation);
        }

        /// <summary>
        /// Virtual, so subclasses can run their own cleanup after this removal.
        /// </summary>
        public virtual async Task RemoveLoadBalanceMembersAsync(RepositoryItem[] memberList, bool raisePropChangeEvents, CancellationToken cancellation)
        {
            bool removedMember = false;
            foreach (RepositoryItem member in memberList)
            {
                if (this._memberIdList.Contains(member.DatabaseID))
                {
                    this._memberIdList.Remove(member.DatabaseID);
                    removedMember = true;
                    // Resets any institution default recipient that matches the removed member.
                    ClearSpecificDefaultRecipient(member.ID);
                }
            }

            if (removedMember)
                UpdateElementWithMemberIdList(_memberIdList);

            if (raisePropChangeEvents)
            {
                OnPropertyChanged("LoadBalanceMembers");
                this.OnLoadBalanceMembersChanged();
                await this._queue.HandleLoadBalancingChangedAsync(cancellation);
            }
        }

        public Task AddRoleAsync(Role role, CancellationToken cancellation)
        {
            return this.Internal_AddRoleAsync(role, true, cancellation);
        }

        /// <summary>
        /// RemoveIDFromElementList reports whether the ID was present; when it was not, nothing
        /// else happens.
        /// </summary>
        public async Task RemoveRoleAsync(Role role, bool removeLBUsers, CancellationToken cancellation = default(CancellationToken))
        {
            if (Utility.RemoveIDFromElementList(GetElementList("RoleIDs", true), role.ID))
            {
                OnPropertyChanged("Roles");
                OnRolesChanged();

                if (removeLBUsers)
                {
                    // The role's ID has already been removed from "RoleIDs" at this point, so the
                    // check below looks only at the remaining roles.
                    foreach (User user in await role.GetAssignedUsersAsync(cancellation))
                    {
                        if (!await this.IsUserAssignedViaOtherRolesAsync(user.ID, role.ID))
                        {
                            // Goes through the virtual removal, so subclass cleanup runs too. Each
                            // call raises events and notifies the queue, and the queue is notified
                            // once more after the loop.
                            await this.RemoveLoadBalanceMemberAsync(user, true, cancellation);
                        }
                    }
                }

                await this._queue.HandleLoadBalancingChangedAsync(cancellation);
            }
        }

        public IEnumerable<ItemID> GetConfiguredLBInstitutions()
        {
            return LoadBalanceBase.GetConfiguredLBInstitutions(_dataObject);
        }
        /// <summary>
        /// Each entry's "InstitutionID" is read as an Institution ItemID. A missing list gives an
        /// empty result.
        /// </summary>
        public static IEnumerable<ItemID> GetConfiguredLBInstitutions(Element loadBalancedElement)
        {
            List<ItemID> list = new List<ItemID>();
            Meldanix.Types.ElementList lbList = loadBalancedElement["InstConfiguration"] as Meldanix.Types.ElementList;
            if (lbList != null)
            {
                foreach (Meldanix.Types.Element e in lbList)
                {
                    list.Add(Utility.GetPropertyAsItemID(RepositoryItemType.Institution, e, "InstitutionID"));
                }
            }

            return list;
        }

        public Element GetInstitutionElement(ItemID institutionID)
        {
            return GetInstitutionElement(_dataObject, institutionID);
        }
        /// <summary>
        /// Finds or creates an institution's entry, creating "InstConfiguration" first if it is
        /// absent. A null or None ID maps to database ID 0. The first matching entry wins. For
        /// example, with entries 3 and 7, asking for 5 appends a new entry with InstitutionID 5.
        /// </summary>
        public static Element GetInstitutionElement(Element loadBalancedElement, ItemID institutionID)
        {
            long databaseID = (institutionID == null || institutionID == ItemID.None) ? 0 : institutionID.DatabaseID;

            Meldanix.Types.ElementList instList = loadBalancedElement["InstConfiguration"] as Meldanix.Types.ElementList;
            if (instList == null)
            {
                instList = new Meldanix.Types.ElementList("Institution");
                loadBalancedElement["InstConfiguration"] = instList;
            }

            Meldanix.Types.Element foundElement = null;
            foreach (Meldanix.Types.Element e in instList)
            {
                long instId = Convert.ToInt64(e["InstitutionID"]);
                if (databaseID == instId)
                {
                    foundElement = e;
                    break;
                }
            }

            if (foundElement == null)
            {
                foundElement = new Meldanix.Types.Element("Institution");
                foundElement["InstitutionID"] = databaseID;
                instList.Add(foundElement);
            }

            return foundElement;
        }

        /// <summary>
        /// Copies in a fixed order: members (raising events), then roles without expanding their
        /// users, then default recipients, then the keyword type. Assigning the keyword type
        /// through its setter raises its events and starts a queue notification.
        /// </summary>
        protected internal virtual async Task SetFromAsync(LoadBalanceBase from, CancellationToken cancellation = default(CancellationToken))
        {
            // set load balance members
            await this.AddLoadBalanceMembersAsync((await from.LoadBalanceMembers.GetMembersAsRepositoryItemsAsync(cancellation)).ToArray<IRepositoryItem>(), true, cancellation).ConfigureAwait(false);

            // set roles
            foreach (Role fromRole in await from.GetRolesAsync(cancellation))
                await this.Internal_AddRoleAsync(fromRole, false, cancellation);

            // set default recipient
            foreach (ItemID item in from.GetConfiguredLBInstitutions())
            {
                // This call creates the target entry when it is missing, so the target gains every
                // institution the source has configured.
                Element toElement = this.GetInstitutionElement(item);
                Element fromElement = from.GetInstitutionElement(item);

                // The raw stored value is copied as it is, with no conversion.
                toElement["DefaultRecipientID"] = fromElement["DefaultRecipientID"];
            }
            // set keyword type
            this.AssigneeKeywordTypeID = from.AssigneeKeywordTypeID;
        }

        /// <summary>
        /// Sets a default recipient to 0 in each institution where the stored value reads equal to
        /// the given ID. No events are raised.
        /// </summary>
        private void ClearSpecificDefaultRecipient(ItemID defaultRecipientID)
        {
            foreach(ItemID item in GetConfiguredLBInstitutions())
            {
                Element institutionElement = this.GetInstitutionElement(item);
                if(Utility.GetPropertyAsItemID(RepositoryItemType.Institution, institutionElement, "DefaultRecipientID") == defaultRecipientID)
                {
                    institutionElement["DefaultRecipientID"] = 0;
                }
            }
        }

        /// <summary>
        /// When `create` is false, this can return null.
        /// </summary>
        private ElementList GetElementList(string name, bool create)
        {
            ElementList list = (ElementList)this._dataObject[name];
            if (list == null && create == true)
            {
                list = new ElementList("ID");
                this._dataObject[name] = list;
            }
            return list;
        }

        /// <summary>
        /// Does nothing if the role is already listed. When `addMembersOfRole` is set, it adds each
        /// assigned user who belongs to at least one user group with access to the queue.
        /// </summary>
        private async Task Internal_AddRoleAsync(Role role, bool addMembersOfRole, CancellationToken cancellation = default(CancellationToken))
        {
            ElementList roleList = GetElementList("RoleIDs", true);
            if (!Utility.IsIDInElementList(roleList, role.ID))
            {
                Utility.AddIDToElementList(roleList, role.ID);
                this.OnPropertyChanged("Roles");
                OnRolesChanged();
                if (addMembersOfRole)
                {
                    foreach (User user in await role.GetAssignedUsersAsync(cancellation))
                    {
                        // Only add as a member if the user has been assigned to the queue (usergroup on the queue) and is also
                        // a member of the role dropping assignment to the queue.
                        foreach (UserGroup group in await this._queue.GetUserGroupsWithAccessAsync(cancellation))
                        {
                            if (await group.ContainsUserAsync(user, cancellation))
                            {
                                await this.AddLoadBalanceMemberAsync(user, true, cancellation);
                                // Stops checking further groups once one contains the user. Each
                                // add raises events and notifies the queue, and the queue is
                                // notified once more at the end.
                                break;
                            }
                        }
                    }
                }

                await this._queue.HandleLoadBalancingChangedAsync(cancellation);
            }
        }

        /// <summary>
        /// Returns true when any configured role other than `roleID` lists the user. The break
        /// leaves only the inner loop, so the remaining roles are still scanned.
        /// </summary>
        private async Task<bool> IsUserAssignedViaOtherRolesAsync(ItemID userID, ItemID roleID)
        {
            bool isOtherRoleMember = false;
            IEnumerable<Role> wfRoles = await this.GetRolesAsync();
            foreach (Role wfRole in wfRoles)
            {
                if (wfRole.ID != roleID)
                {
                    foreach (User currUser in await wfRole.GetAssignedUsersAsync())
                    {
                        if (currUser.ID == userID)
                        {
                            isOtherRoleMember = true;
                            break;
                        }
                    }
                }
            }

            return isOtherRoleMember;
        }

        /// <summary>
        /// The stored IDs are read only when the queue's member type is app user, user group or
        /// role. Otherwise the set is empty, even if the element holds IDs. Duplicate IDs collapse
        /// into one.
        /// </summary>
        public HashSet<long> GetMemberIdsFromElement()
        {
            HashSet<long> returnList;
            RepositoryItemType lbMemberType = RepositoryItemType.None;
            switch (_queue.LoadBalanceMemberType)
            {
                case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.WFAppUser: lbMemberType = RepositoryItemType.AppUser; break;
                case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.WFUserGroup: lbMemberType = RepositoryItemType.UserGroup; break;
                case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.WFRole: lbMemberType = RepositoryItemType.Role; break;
            }
            if (lbMemberType == RepositoryItemType.None)
                returnList = new HashSet<long>();
            else
            {
                returnList = new HashSet<long>();

                Meldanix.Types.ElementList lbList = (Meldanix.Types.ElementList)_dataObject["LBMemberIDs"];
                if (lbList != null)
                {
                    foreach (Meldanix.Types.Element e in lbList)
                    {
                        returnList.Add(Convert.ToInt64(e["ID"]));
                    }
                }
            }


            return returnList;
        }

        /// <summary>
        /// Rebuilds and replaces the whole "LBMemberIDs" list, in the order the given sequence
        /// enumerates.
        /// </summary>
        public void UpdateElementWithMemberIdList(IEnumerable<long> memberIdList)
        {
            //Write LB Members to XML
            Meldanix.Types.ElementList lbMemberList = new Meldanix.Types.ElementList("ID");
            foreach (long memberId in memberIdList)
            {
                Meldanix.Types.Element elem = new Meldanix.Types.Element("ID");
                elem["ID"] = memberId;
                lbMemberList.AddFast(elem);
            }

            this._dataObject["LBMemberIDs"] = lbMemberList;
        }
        #endregion
    
        #region Events

        public event EventHandler LoadBalanceMembersChanged;
        /// <summary>
        /// Virtual, so subclasses can react to member changes.
        /// </summary>
        protected virtual void OnLoadBalanceMembersChanged()
        {
            if (LoadBalanceMembersChanged != null)
                LoadBalanceMembersChanged(this, EventArgs.Empty);
        }

        public event EventHandler RolesChanged;
        protected void OnRolesChanged()
        {
            if (RolesChanged != null)
                RolesChanged(this, new EventArgs());
        }

        public event EventHandler DefaultRecipientIDChanged;
        protected void OnDefaultRecipientIDChanged()
        {
            if (DefaultRecipientIDChanged != null)
                DefaultRecipientIDChanged(this, new EventArgs());
        }

        public event EventHandler AssigneeKeywordTypeIDChanged;
        protected void OnAssigneeKeywordTypeIDChanged()
        {
            if (AssigneeKeywordTypeIDChanged != null)
                AssigneeKeywordTypeIDChanged(this, new EventArgs());
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        #endregion
    }
}
