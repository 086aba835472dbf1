/*
 * Represents a workflow approval process as a repository item built on one approvalprocess row,
 * and exposes its description, delegation flags and related items. Document types, user groups,
 * approval users and notifications are held as relationships in Repository.RelationshipManager,
 * each under its own key. Keyword-type business fields and form fields share the
 * approvprocxbusfield rows and differ by businessfieldtype (0 or 1). Any change to an existing
 * item is passed to the repository as an UpdateProcessCommand, and new items are built through
 * CreateAsync, which allocates an ID and registers the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using Meldanix.Configuration.Repository.Commands.WFApprovals;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.OnBaseStudio;
using FenteLor;
using System.Linq.Expressions;
using Meldanix.Types;
#pragma warning disable 1591

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.WFApprovalProcess)]
    public class WFApprovalProcess : RepositoryItem<approvalprocess>
    {
        /// <summary>
        /// Marked Obsolete with error set to true, so a direct call will not compile and new items
        /// must come through CreateAsync. The base receives the ID and name column identifiers and
        /// the static accessor delegates declared near the end of the class.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WFApprovalProcess(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, approvalprocess.Columns.APPROVALPROCNUM, approvalprocess.Columns.APPROVALPROCNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        { }

        public string Description
        {
            get => dataObject.approvalprocdesc;
            // The setter passes the current value, the new value, a current-culture comparison, a
            // setter lambda and the Description event args to SetDataObjectProperty.
            set => SetDataObjectProperty(dataObject.approvalprocdesc, value, StringComparison.CurrentCulture, (v) => dataObject.approvalprocdesc = v, BindingEventArgs.Description);
        }

        public IEnumerable<DocumentType> DocumentTypes
        {
            get => Repository.RelationshipManager.GetChildren<DocumentType>(this, RelationshipKeys.WAM.ApprovalProcess.DocumentType);
        }

        public IEnumerable<UserGroup> UserGroups
        {
            // This key is also the one used by AttachUserGroupAsync and DetachUserGroupAsync.
            get => Repository.RelationshipManager.GetChildren<UserGroup>(this, RelationshipKeys.WAM.ApprovalProcess.UserGroup_ConfigClientRights);
        }

        public IEnumerable<RepositoryItem> ApprovalUsers
        {
            // Blocks the calling thread until GetApprovalUsersAsync finishes and passes no
            // cancellation, so async callers should call that method directly.
            get => AsyncUtils.RunSynchronously(() => GetApprovalUsersAsync(CancellationToken.None));
        }

        public Task<IEnumerable<RepositoryItem>> GetApprovalUsersAsync(CancellationToken cancellation)
        {
            // Children are typed only as RepositoryItem, so this sequence can mix item types;
            // AttachAprovalUserAsync adds them under this same key.
            return Repository.RelationshipManager.GetChildrenAsync<RepositoryItem>(this, RelationshipKeys.WAM.ApprovalProcess.ApprovalUsers, cancellation);
        }

        public IEnumerable<KeywordType> BusinessFields
        {
            get
            {
                // The iterator is lazy, so the rows are filtered again on each enumeration; type 0
                // rows hold a keyword type's database ID in businessfieldnum.
                var allBusFields = from bf in GetDataObjects<approvprocxbusfield>() where bf.businessfieldtype == 0 select bf;

                foreach (var bf in allBusFields)
                {
                    yield return KeywordType.FromID(this.Repository, new ItemID(RepositoryItemType.KeywordType, bf.businessfieldnum));
                }
            }
        }

        public IEnumerable<Tuple<long, string>> FormFields
        {
            get
            {
                // Type 1 rows become tuples where Item1 is the form type number from
                // businessfieldnum and Item2 is the field name.
                var allData = from bf in GetDataObjects<approvprocxbusfield>() where bf.businessfieldtype == 1 select bf;

                foreach (var bf in allData)
                {
                    yield return new Tuple<long, string>(bf.businessfieldnum, bf.businessfieldname);
                }
            }
        }

        public IEnumerable<NotificationInfo> Notifications
        {
            get
            {
                // Each related Notification carries an ElementList of (Interval, SeqNum) entries,
                // written by SetNotificationsAsync. The entries are flattened here and sorted by
                // SeqNum to rebuild the input order, e.g. input A/10, B/5, A/20 is stored as
                // A:(10,0),(20,2) and B:(5,1) and read back as A/10, B/5, A/20.
                var orderedNotificationInfo = new List<Tuple<Notification, long, long>>();

                foreach( IRelationshipChildItemData item in Repository.RelationshipManager.GetChildrenValues( this, RelationshipKeys.WAM.ApprovalProcess.Notifications ))
                {
                    // The casts expect the shape SetNotificationsAsync writes: a "Data" entry that
                    // holds an ElementList.
                    var list = (ElementList)((Element)item.Data)["Data"];

                    foreach( Element e in list )
                    {
                        var interval = Convert.ToInt64( e["Interval"] );
                        var seqNum = Convert.ToInt64( e["SeqNum"] );

                        orderedNotificationInfo.Add( new Tuple<Notification, long, long>( (Notification)item.Item, interval, seqNum ) );
                    }
                }

                foreach( var item in orderedNotificationInfo.OrderBy( o => o.Item3 ))
                {
                    yield return new NotificationInfo( item.Item1, item.Item2 );
                }
            }
        }

        public ItemID InitialNotificationID
        {
            get
            {
                // Only the first related notification is used, and when there is none the result
                // is ItemID.None rather than null.
                var id = (from notification in Repository.RelationshipManager.GetChildren<Notification>(this, RelationshipKeys.WAM.ApprovalProcess.InitialNotification) select notification.ID).FirstOrDefault();
                if (id == null)
                {
                    id = ItemID.None;
                }
                return id;
            }

            set
            {
                // Comparing with the current getter value means an unchanged assignment does no
                // relationship work and raises no event.
                if (InitialNotificationID != value)
                {
                    // Existing links are cleared before any add, so this setter leaves at most one
                    // initial notification. With ItemID.None, or an ID the repository cannot
                    // resolve, the relationship is left empty and no exception is thrown. An
                    // exception is thrown only when the item resolves but TryAddChild fails.
                    this.Repository.RelationshipManager.RemoveAllChildren(this, RelationshipKeys.WAM.ApprovalProcess.InitialNotification);
                    Notification notification;
                    if ((value != ItemID.None) && this.Repository.TryGetRepositoryItem(value, out notification) &&
                        (!this.Repository.RelationshipManager.TryAddChild(this, notification, RelationshipKeys.WAM.ApprovalProcess.InitialNotification)))
                    {
                        throw new Exception("Unable to add relationship");
                    }
                    // Raised after the removal even when nothing was added in its place.
                    OnPropertyChanged(BindingEventArgs.InitialNotificationID);
                }
            }
        }

        /// <summary>
        /// Pairs a notification with an interval; used both as input to SetNotificationsAsync and
        /// as the items of Notifications.
        /// </summary>
        public class NotificationInfo : IComparable<NotificationInfo>
        {
            public NotificationInfo(Notification notification, long inteval)
            {
                Notification = notification;
                Interval = inteval;
            }

            public Notification Notification { get; private set; }

            public long Interval { get; private set; }

            public int CompareTo(NotificationInfo other)
            {
                // Returns 0 only when both the Notification (compared with !=) and Interval match,
                // and -1 otherwise, whichever value is larger.
                return ((Notification != other.Notification) || (Interval != other.Interval)) ? -1 : 0;
            }
        }

        public bool DelegationEnabled
        {
            // The flag stored is DelegationDisabled, so a cleared flag, including flags equal to
            // zero, reads as delegation enabled.
            get => Meldanix.Common.FlagUtility.IsFlagSet(dataObject.flags, Meldanix.Workflow.Shared.WAM.WorkflowApprovalProcessFlags.DelegationDisabled) == false;
            set
            {
                // Turning delegation off first clears the same-level-or-later restriction, so that
                // restriction never stays set while delegation is off. Each change raises its own
                // event. Turning delegation on leaves the restriction unchanged.
                if (!value)
                {
                    this.AllowDelegationToSameLevelOrLaterOnly = false;
                }
                // The negated value is passed because the stored flag means the opposite of this
                // property.
                this.SetDataObjectFlagsProperty(dataObject.flags, Meldanix.Workflow.Shared.WAM.WorkflowApprovalProcessFlags.DelegationDisabled, !value, v => dataObject.flags = v, BindingEventArgs.DelegationEnabled);
            }
        }

        public bool AllowDelegationToSameLevelOrLaterOnly
        {
            get => Meldanix.Common.FlagUtility.IsFlagSet(dataObject.flags, Meldanix.Workflow.Shared.WAM.WorkflowApprovalProcessFlags.SameLevelOrLaterDelegationOnly);
            // Setting this to true does not turn on DelegationEnabled; the two flags are written
            // separately.
            set => this.SetDataObjectFlagsProperty(dataObject.flags, Meldanix.Workflow.Shared.WAM.WorkflowApprovalProcessFlags.SameLevelOrLaterDelegationOnly, value, v => dataObject.flags = v, BindingEventArgs.AllowDelegationToSameLevelOrLaterOnly);
        }

        /// <summary>
        /// Steps run in order: allocate a new ID, build the row, wrap it in RepositoryItemData
        /// under an empty key, construct the item through the factory, mark it created, and only
        /// then add it to the repository.
        /// </summary>
        public static async Task<WFApprovalProcess> CreateAsync(Repository repository, string name, CancellationToken cancellation)
        {
            var repositoryData = new RepositoryItemData();
            var approvalProcess = new approvalprocess
            {
                approvalprocnum = repository.AllocateNewID(RepositoryItemType.WFApprovalProcess),
                approvalprocname = name
            };
            repositoryData.AddDataObject(approvalProcess, "");

            var process = await RepositoryItemFactory.CreateAsync<WFApprovalProcess>(repository, RepositoryItemType.WFApprovalProcess, repositoryData, cancellation);

            process.OnCreated();

            await repository.AddRepositoryItemAsync(process);

            return process;
        }

        /// <summary>
        /// Get list of WorkFlow Approval Process
        /// </summary>
        public static Task<RepositoryItemList<WFApprovalProcess>> GetApprovalProcessesAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WFApprovalProcess>(RepositoryItemType.WFApprovalProcess);
        }

        /// <summary>
        /// Returns null when no item of this type has the given ID.
        /// </summary>
        public static WFApprovalProcess FromID(Repository repository, ItemID id)
        {
            WFApprovalProcess item;
            if (repository.TryGetRepositoryItem<WFApprovalProcess>(id, out item))
            {
                return item;
            }
            return null;
        }

        /// <summary>
        /// Returns the first item with this name, or null; this code does not make names unique.
        /// </summary>
        public static WFApprovalProcess FromName(Repository repository, string name)
        {
            WFApprovalProcess item;
            if (repository.TryGetFirstItem(name, RepositoryItemType.WFApprovalProcess, out item))
            {
                return item;
            }
            return null;
        }

        /// <summary>
        /// Every modification to an existing item sends an UpdateProcessCommand for the whole
        /// process, whatever changeType or propertyName it has.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return (this.Repository.ExecuteCommandAsync(new UpdateProcessCommand(this), cancellation));
        }

        internal async Task AttachUserGroupAsync(UserGroup userGroup)
        {
            // The repository check runs before any relationship work. A false result from
            // TryAddChildAsync is reported as a duplicate.
            if (Repository != userGroup.Repository)
            {
                throw new ArgumentException(string.Format("User Group {0} does not belong in the same repository as process {1}", userGroup.Name, this.Name));
            }
            else if (!await Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.WAM.ApprovalProcess.UserGroup_ConfigClientRights))
            {
                throw new ArgumentException(string.Format("Process {0} already contains User Group {1}", this.Name, userGroup.Name));
            }
        }

        internal async Task DetachUserGroupAsync(UserGroup userGroup)
        {
            // A false result from RemoveChildAsync is reported as the group not being present.
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.WAM.ApprovalProcess.UserGroup_ConfigClientRights))
            {
                throw new ArgumentException(string.Format("Process {0} does not contain User Group {1}", this.Name, userGroup.Name));
            }
        }

        internal async Task AttachDocumentTypeAsync(DocumentType documentType)
        {
            if (Repository != documentType.Repository)
            {
                throw new ArgumentException(string.Format("Document Type {0} does not belong in the same repository as process {1}", documentType.Name, this.Name));
            }
            else if (!await Repository.RelationshipManager.TryAddChildAsync(this, documentType, RelationshipKeys.WAM.ApprovalProcess.DocumentType))
            {
                throw new ArgumentException(string.Format("Process {0} already contains Document Type {1}", this.Name, documentType.Name));
            }
        }

        internal async Task DetachDocumentTypeAsync(DocumentType documentType)
        {
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, documentType, RelationshipKeys.WAM.ApprovalProcess.DocumentType))
            {
                throw new ArgumentException(string.Format("Process {0} does not contain Document Type {1}", this.Name, documentType.Name));
            }
        }

        /// <summary>
        /// Only the repository is checked here; any kind of RepositoryItem can be added as an
        /// approval user.
        /// </summary>
        internal async Task AttachAprovalUserAsync(RepositoryItem approvalUser)
        {
            if (Repository != approvalUser.Repository)
            {
                throw new ArgumentException(string.Format("Approval User {0} does not belong in the same repository as process {1}", approvalUser.Name, this.Name));
            }
            else if (!await Repository.RelationshipManager.TryAddChildAsync(this, approvalUser, RelationshipKeys.WAM.ApprovalProcess.ApprovalUsers))
            {
                throw new ArgumentException(string.Format("Process {0} already contains Approval User {1}", this.Name, approvalUser.Name));
            }
        }

        internal async Task DetachApprovalUserAsync(RepositoryItem approvalUser)
        {
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, approvalUser, RelationshipKeys.WAM.ApprovalProcess.ApprovalUsers))
            {
                throw new ArgumentException(string.Format("Process {0} does not contain Approval User {1}", this.Name, approvalUser.Name));
            }
        }

        /// <summary>
        /// Duplicates are found by comparing ItemIDs against the current type 0 rows, and the new
        /// row stores the keyword type's DatabaseID.
        /// </summary>
        internal void AttachBusinessField(KeywordType keywordType)
        {
            if (Repository != keywordType.Repository)
            {
                throw new ArgumentException(string.Format("Keyword Type {0} does not belong in the same repository as process {1}", keywordType.Name, this.Name));
            }
            else if ((from kt in this.BusinessFields where kt.ID == keywordType.ID select kt).FirstOrDefault() != null)
            {
                throw new ArgumentException(string.Format("Process {0} already contains Keyword Type {1}", this.Name, keywordType.Name));
            }

            var busField = new approvprocxbusfield
            {
                businessfieldnum = keywordType.ID.DatabaseID,
                businessfieldtype = 0
            };

            // we have to remove/re-add all rows ... ugh ...
            var currentData = new List<approvprocxbusfield>();
            // AddRange copies the rows into the list before RemoveDataObjectsOfType runs, so the
            // rebuilt set no longer depends on this lazy query over the item's current rows.
            var allBusFields = from bf in GetDataObjects<approvprocxbusfield>() select bf;

            currentData.AddRange(allBusFields);
            currentData.Add(busField);
            RemoveDataObjectsOfType<approvprocxbusfield>();

            // Every row is re-added, type 1 form fields included, with the new row at the end.
            AddDataObjects(currentData.ToArray());
        }

        internal void DetachBusinessField(KeywordType keywordType)
        {
            var allBusFields = GetDataObjects<approvprocxbusfield>();
            // Matches a type 0 row with the keyword type's DatabaseID; if several match, only the
            // first is taken.
            var deletingData = (from bf in allBusFields where bf.businessfieldtype == 0 && bf.businessfieldnum == keywordType.ID.DatabaseID select bf).FirstOrDefault();
            if (deletingData == null)
            {
                throw new ArgumentException(string.Format("Process {0} does not contain Keyword Type {1}", this.Name, keywordType.Name));
            }

            // we have to remove/re-add all rows ... ugh ...
            var currentData = new List<approvprocxbusfield>();

            // allBusFields is enumerated into the list before the rows are removed; List.Remove
            // then drops the first entry equal to deletingData and leaves any later copies.
            currentData.AddRange(allBusFields);
            currentData.Remove(deletingData);
            RemoveDataObjectsOfType<approvprocxbusfield>();

            AddDataObjects(currentData.ToArray());
        }

        internal void AttachUnityFormField(long formType, string formField)
        {
            // Form type must match and names compare case-insensitively under the invariant
            // culture, so "Amount" and "AMOUNT" in form 5 count as the same field.
            if ((from ff in this.FormFields where ff.Item1 == formType && String.Compare(ff.Item2, formField, StringComparison.InvariantCultureIgnoreCase) == 0 select ff).FirstOrDefault() != null)
            {
                throw new ArgumentException(string.Format("Process {0} already contains Unity form field {1} in form #{2}", this.Name, formField, formType));
            }

            // For type 1 rows, businessfieldnum holds the form type, not a keyword type ID.
            var dataField = new approvprocxbusfield
            {
                businessfieldnum = formType,
                businessfieldtype = 1,
                businessfieldname = formField
            };

            // we have to remove/re-add all rows ... ugh ...
            var currentData = new List<approvprocxbusfield>();
            var allBusFields = from bf in GetDataObjects<approvprocxbusfield>() select bf;

            currentData.AddRange(allBusFields);
            currentData.Add(dataField);
            RemoveDataObjectsOfType<approvprocxbusfield>();

            AddDataObjects(currentData.ToArray());
        }

        internal void DetachUnityFormField(long formType, string formField)
        {
            var allBusFields = GetDataObjects<approvprocxbusfield>();
            // Uses the same case-insensitive name match as AttachUnityFormField, so a removal
            // request can differ in case from the stored name.
            var deletingData = (from bf in allBusFields where bf.businessfieldtype == 1 && bf.businessfieldnum == formType && String.Compare(bf.businessfieldname, formField, StringComparison.InvariantCultureIgnoreCase) == 0 select bf).FirstOrDefault();
            if (deletingData == null)
            {
                throw new ArgumentException(string.Format("Process {0} does not contain Unity form field {1} in form #{2}", this.Name, formField, formType));
            }

            // we have to remove/re-add all rows ... ugh ...
            var currentData = new List<approvprocxbusfield>();

            currentData.AddRange(allBusFields);
            currentData.Remove(deletingData);
            RemoveDataObjectsOfType<approvprocxbusfield>();

            AddDataObjects(currentData.ToArray());
        }

        internal async Task SetNotificationsAsync( IEnumerable<NotificationInfo> notifications )
        {
            // All existing notification links are removed first, so the input list replaces them
            // as a whole rather than being merged.
            await Repository.RelationshipManager.RemoveAllChildrenAsync( this, RelationshipKeys.WAM.ApprovalProcess.Notifications );

            // SortedDictionary orders its keys with the default comparer, so Notification must be
            // comparable. Entries for the same notification are grouped together, and repeated
            // (notification, interval) pairs stay as separate entries.
            var orderedNotifications = new SortedDictionary<Notification, List<Tuple<long,long>>>();
            int seq = 0;

            foreach( NotificationInfo notificationInfo in notifications )
            {
                List<Tuple<long, long>> list;
                if (!orderedNotifications.TryGetValue(notificationInfo.Notification, out list))
                {
                    list = new List<Tuple<long, long>>();
                    orderedNotifications.Add(notificationInfo.Notification, list);
                }

                // seq counts across all inputs starting at 0, so each entry keeps its original
                // position even after grouping; the Notifications getter sorts on this value.
                list.Add(new Tuple<long, long>(notificationInfo.Interval, seq++));
            }

            foreach (var item in orderedNotifications )
            {
                var elemList = new ElementList("Seq");
                foreach( Tuple<long, long> notificationInfo in item.Value )
                {
                    var elem = new Element();
                    elem["Interval"] = notificationInfo.Item1;
                    elem["SeqNum"] = notificationInfo.Item2;

                    elemList.Add( elem );
                }
                var relationshipItem = new Element();
                // "Data" holds the ElementList that the Notifications getter reads back and casts.
                relationshipItem["ID"] = item.Key;
                relationshipItem["Data"] = elemList;

                // The boolean result of TryAddChildAsync is discarded, so a failed add goes
                // unreported.
                await Repository.RelationshipManager.TryAddChildAsync(this, item.Key, RelationshipKeys.WAM.ApprovalProcess.Notifications, relationshipItem);
            }
        }

        protected override Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // After each repository save, configversion on the row is reset to 0.
            dataObject.configversion = 0;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Accessor delegates handed to the base constructor so it can read and write the ID and
        /// name on approvalprocess.
        /// </summary>
        static readonly Func<approvalprocess, long> fnGetID = o => o.approvalprocnum;
        static readonly Action<approvalprocess, long> fnSetID = (o, v) => o.approvalprocnum = v;
        static readonly Func<approvalprocess, string> fnGetName = o => o.approvalprocname;
        static readonly Action<approvalprocess, string> fnSetName = (o, v) => o.approvalprocname = v;

        /// <summary>
        /// Cached PropertyChangedEventArgs built from property expressions, and passed by the
        /// setters above when they raise change notifications.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs Description = PropertyHelper.CreateEventArg<WFApprovalProcess, string>(o => o.Description);
            public static readonly PropertyChangedEventArgs InitialNotificationID = PropertyHelper.CreateEventArg<WFApprovalProcess, ItemID>(o => o.InitialNotificationID);
            public static readonly PropertyChangedEventArgs DelegationEnabled = PropertyHelper.CreateEventArg<WFApprovalProcess, bool>(o => o.DelegationEnabled);
            public static readonly PropertyChangedEventArgs AllowDelegationToSameLevelOrLaterOnly = PropertyHelper.CreateEventArg<WFApprovalProcess, bool>(o => o.AllowDelegationToSameLevelOrLaterOnly);
        }
    }
}
