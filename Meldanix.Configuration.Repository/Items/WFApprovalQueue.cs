/*
 * An approval-type workflow queue item for a configuration repository. Besides the base queue
 * behaviour, it holds six item references in a WFApprovalQueueData object attached to the item:
 * one approval process and five destination queues. CreateAsync builds the item data with the
 * approval flag, creates the item through the factory, registers it with the repository and then
 * raises OnCreated. Copying into another life cycle takes two phases: CopyAsync creates the new
 * queue and records old-to-new pairs in the CopyContext, and OnPostCopy later uses those pairs to
 * remap the queue references. After a save the stored IDs are refreshed, and the same references
 * feed dependency lists, validation, diff children and config report children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Commands.WFApprovals;
using Meldanix.Configuration.Repository.Diff;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Types;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Configuration repository approval queue item.
    /// </summary>
    public class WFApprovalQueue : WFQueue, IConfigReportItem
    {
        /// <summary>
        /// Adds no fields of its own. All approval-specific values live in the data object reached
        /// through GetApprovalQueueData.
        /// </summary>
        public WFApprovalQueue(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
        {
        }

        /// <summary>
        /// The order matters. The factory creates the item first, the repository then registers it,
        /// and OnCreated runs last, so handlers see an item that is already in the repository. Only
        /// lifeCycle is checked for null here; name and the coordinates go to the item data builder
        /// unchecked.
        /// </summary>
        internal static async Task<WFApprovalQueue> CreateAsync(Repository repository, WFLifeCycle lifeCycle, string name,
            double xLocation, double yLocation, CancellationToken cancellation)
        {
            if (lifeCycle is null)
            {
                throw new ArgumentNullException(nameof(lifeCycle), "Life Cycle cannot be null for a Queue");
            }

            // The flags approvalQueue true and ruleQueue false tell the shared new-queue builder
            // which kind of queue data to produce.
            RepositoryItemData itemData = BuildItemDataForNewQueue(repository: repository,
                lifeCycle: lifeCycle,
                name: name,
                approvalQueue: true,
                ruleQueue: false,
                xLocation: xLocation,
                yLocation: yLocation);

            WFApprovalQueue approvalQueue = await RepositoryItemFactory.CreateAsync<WFApprovalQueue>(
                repository,
                RepositoryItemType.Queue,
                itemData,
                cancellation);

            await repository.AddRepositoryItemAsync(approvalQueue);
            approvalQueue.OnCreated();
            return approvalQueue;
        }

        /// <summary>
        /// Retrieves the approval process associated with the queue.
        /// </summary>
        public ItemID ApprovalProcessID
        {
            get
            {
                // Reading goes through GetApprovalQueueData, so even a getter can attach an empty
                // data object to an item that had none.
                WFApprovalQueueData data = GetApprovalQueueData();
                // The raw stored value is turned into an ItemID typed as ApprovalProcess. The five
                // queue properties below resolve theirs as Queue instead.
                return GetDataObjectPropertyAsItemID(RepositoryItemType.ApprovalProcess, data.ApprovalProcessID);
            }
            set
            {
                var data = GetApprovalQueueData();
                // SetDataObjectProperty receives the current value, the new ID, a lambda that
                // writes into the data instance fetched on the line above, and the event args used
                // for the change notification.
                SetDataObjectProperty(data.ApprovalProcessID, value, v => data.ApprovalProcessID = v, BindingEventArgs.ApprovalProcessID);
            }
        }

        /// <summary>
        /// Retrieves the queue that the approval workflow file will be routed to if the file is approved.
        /// </summary>
        public ItemID ApprovedQueueID
        {
            get
            {
                WFApprovalQueueData data = GetApprovalQueueData();
                // This property and the other four destination queue properties follow the same
                // pattern: read the data object, then resolve the stored value as a Queue item.
                return GetDataObjectPropertyAsItemID(RepositoryItemType.Queue, data.ApprovedQueueID);
            }
            set
            {
                var data = GetApprovalQueueData();
                // The BindingEventArgs entry passed here names this property in the change
                // notification. Each setter uses its own matching entry.
                SetDataObjectProperty(data.ApprovedQueueID, value, v => data.ApprovedQueueID = v, BindingEventArgs.ApprovedQueueID);
            }
        }

        /// <summary>
        /// Retrieves the queue that the approval workflow file will be routed to if the file is rejected.
        /// </summary>
        public ItemID RejectedQueueID
        {
            get
            {
                WFApprovalQueueData data = GetApprovalQueueData();
                return GetDataObjectPropertyAsItemID(RepositoryItemType.Queue, data.RejectedQueueID);
            }
            set
            {
                var data = GetApprovalQueueData();
                SetDataObjectProperty(data.RejectedQueueID, value, v => data.RejectedQueueID = v, BindingEventArgs.RejectedQueueID);
            }
        }

        /// <summary>
        /// Retrieves the queue that the approval workflow file will be routed to if workflow errors out, can't resolve context users, etc.
        /// </summary>
        public ItemID ErrorQueueID
        {
            get
            {
                WFApprovalQueueData data = GetApprovalQueueData();
                return GetDataObjectPropertyAsItemID(RepositoryItemType.Queue, data.ErrorQueueID);
            }
            set
            {
                var data = GetApprovalQueueData();
                SetDataObjectProperty(data.ErrorQueueID, value, v => data.ErrorQueueID = v, BindingEventArgs.ErrorQueueID);
            }
        }

        /// <summary>
        /// Gets the queue with which an item begins the review process.
        /// </summary>
        public ItemID DefaultDestinationQueueID
        {
            get
            {
                WFApprovalQueueData data = GetApprovalQueueData();
                return GetDataObjectPropertyAsItemID(RepositoryItemType.Queue, data.DefaultDestinationQueueID);
            }
            set
            {
                var data = GetApprovalQueueData();
                SetDataObjectProperty(data.DefaultDestinationQueueID, value, v => data.DefaultDestinationQueueID = v, BindingEventArgs.DefaultDestinationQueueID);
            }
        }

        /// <summary>
        /// Gets the destination queue when an item is automatically approved.
        /// </summary>
        public ItemID AutoApprovedQueueID
        {
            get
            {
                WFApprovalQueueData data = GetApprovalQueueData();
                return GetDataObjectPropertyAsItemID(RepositoryItemType.Queue, data.AutoApprovedQueueID);
            }
            set
            {
                var data = GetApprovalQueueData();
                SetDataObjectProperty(data.AutoApprovedQueueID, value, v => data.AutoApprovedQueueID = v, BindingEventArgs.AutoApprovedQueueID);
            }
        }

        /// <summary>
        /// Returns the approval data object attached to this item. If none is attached yet, it
        /// creates an empty one and adds it. Every property getter and setter goes through here, so
        /// a queue loaded without the object gains one on first access, and its references start at
        /// the defaults of a new WFApprovalQueueData.
        /// </summary>
        private WFApprovalQueueData GetApprovalQueueData()
        {
            var data = GetObject<WFApprovalQueueData>();

            if (data is null)
            {
                data = new WFApprovalQueueData();
                AddObject(data);
            }

            return data;
        }

        /// <summary>
        /// Creates a copy of this queue that will be a part of a different life cycle.
        /// </summary>
        /// <param name="toLifeCycle">The life cycle to create the queue in.</param>
        /// <param name="name">The name of the new queue.</param>
        /// <param name="context">The copy context.</param>
        /// <returns>The copied queue instance.</returns>
        internal override async Task<WFQueue> CopyAsync(WFLifeCycle toLifeCycle, string name, CopyContext context)
        {
            // All three arguments must be non-null. The guards run before anything is created or
            // added to the context.
            Guard.VerifyArgumentNotNull(toLifeCycle, nameof(toLifeCycle));
            Guard.VerifyArgumentNotNull(name, nameof(name));
            Guard.VerifyArgumentNotNull(context, nameof(context));

            // If this queue was already copied in this context, the existing copy is returned. A
            // queue reached more than once during one copy is therefore created only once.
            if (context.TryGetNewItem(this, out WFApprovalQueue existingQueue))
            {
                return existingQueue;
            }

            // The new queue is made by executing an add command in the repository at this queue's
            // X and Y. Every call in this method uses CancellationToken.None, so the copy cannot
            // be cancelled partway through.
            var addCommand = new AddApprovalQueueCommand(toLifeCycle, name, X, Y);
            await this.Repository.ExecuteCommandAsync(addCommand, CancellationToken.None);

            // The old-to-new pair is recorded before the child lists are handled. Later
            // TryGetNewItem lookups, including those in OnPostCopy, depend on this mapping being
            // present.
            await context.AddAsync(this, addCommand.Queue, CancellationToken.None);

            // For system and user work, the context only pairs each source list with the matching
            // list of the new queue.
            WFTaskList systemWork = await GetSystemWorkAsync(CancellationToken.None).ConfigureAwait(false);
            if (systemWork is not null)
            {
                await context.AddAsync(systemWork, await addCommand.Queue.GetSystemWorkAsync(CancellationToken.None).ConfigureAwait(false), CancellationToken.None);
            }
            WFTaskList userWork = await GetUserWorkAsync(CancellationToken.None).ConfigureAwait(false);
            if (userWork is not null)
            {
                await context.AddAsync(userWork, await addCommand.Queue.GetUserWorkAsync(CancellationToken.None).ConfigureAwait(false), CancellationToken.None);
            }

            WFTaskList preAssign = await GetPreAssignmentWorkAsync(CancellationToken.None).ConfigureAwait(false);
            if (preAssign is not null)
            {
                // The new queue's pre-assignment list is filled from the source list with
                // SetFromAsync and then paired with it in the context.
                WFTaskList addPreAssign = await addCommand.Queue.GetPreAssignmentWorkAsync(CancellationToken.None).ConfigureAwait(false);
                await addPreAssign.SetFromAsync(preAssign).ConfigureAwait(false);
                await context.AddAsync(preAssign, addPreAssign, CancellationToken.None);
            }
            WFTaskList postAssign = await GetPostAssignmentWorkAsync(CancellationToken.None).ConfigureAwait(false);
            if (postAssign is not null)
            {
                // The post-assignment list is handled the same way as the pre-assignment list:
                // fill the new queue's list from the source, then record the pair.
                WFTaskList addPreAssign = await addCommand.Queue.GetPostAssignmentWorkAsync(CancellationToken.None).ConfigureAwait(false);
                await addPreAssign.SetFromAsync(postAssign).ConfigureAwait(false);
                await context.AddAsync(postAssign, addPreAssign, CancellationToken.None);
            }

            WFApprovalQueue newQueue = addCommand.Queue;
            // The base SetFromAsync runs on the new queue before the six references are assigned
            // below.
            await SetFromAsync(newQueue, CancellationToken.None).ConfigureAwait(false);

            // The references are copied unchanged, so at this point they still point at items in
            // the source life cycle. For example, if ApprovedQueueID points to queue A and A is
            // later copied to A2, OnPostCopy rewrites it to A2.
            newQueue.ApprovalProcessID = ApprovalProcessID;
            newQueue.ApprovedQueueID = ApprovedQueueID;
            newQueue.RejectedQueueID = RejectedQueueID;
            newQueue.DefaultDestinationQueueID = DefaultDestinationQueueID;
            newQueue.AutoApprovedQueueID = AutoApprovedQueueID;
            newQueue.ErrorQueueID = ErrorQueueID;

            return newQueue;
        }

        /// <summary>
        /// Runs after copying. Each of the five destination queue references whose target has a
        /// copy in the context is replaced with that copy's ID. References whose target was not
        /// copied keep their original value, and ApprovalProcessID is not remapped here.
        /// </summary>
        internal override void OnPostCopy(CopyContext context)
        {
            // The same nextQueue variable is reused for each lookup. It is read only when
            // TryGetNewItem returns true.
            if (context.TryGetNewItem(ApprovedQueueID, out WFQueue nextQueue))
            {
                this.ApprovedQueueID = nextQueue.ID;
            }

            if (context.TryGetNewItem(RejectedQueueID, out nextQueue))
            {
                this.RejectedQueueID = nextQueue.ID;
            }

            if (context.TryGetNewItem(DefaultDestinationQueueID, out nextQueue))
            {
                DefaultDestinationQueueID = nextQueue.ID;
            }

            if (context.TryGetNewItem(AutoApprovedQueueID, out nextQueue))
            {
                this.AutoApprovedQueueID = nextQueue.ID;
            }

            if (context.TryGetNewItem(ErrorQueueID, out nextQueue))
            {
                this.ErrorQueueID = nextQueue.ID;
            }
        }

        /// <summary>
        /// The base initialization runs first. Only an item whose ID is not yet saved gets its pre-
        /// and post-assignment task lists created here; saved items are left unchanged.
        /// </summary>
        protected internal override async Task InitializeAsync(CancellationToken cancellation)
        {
            await base.InitializeAsync(cancellation);
            if (!ID.IsSaved)
            {
                var repository = Repository;

                // A true value means a pre-assignment child list already exists. A new list is
                // created only when none exists, so repeated initialization does not add a second
                // list, which GetPreAssignmentWorkAsync would ignore anyway because it takes the
                // first.
                bool fetchPre = (await this.Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this,
                   RelationshipKeys.Workflow.Queue.PreAssignmentWork, cancellation).ConfigureAwait(false)).HasItems();
                if (!fetchPre)
                {
                    // The life cycle is looked up so the new task list is created in the same life
                    // cycle as this queue.
                    WFLifeCycle lifeCycle = await GetLifeCycleAsync();
                    var tasklist = await WFTaskList.CreateWamPreAssignmentWorkAsync(repository, lifeCycle, cancellation);

                    // The list is attached under the PreAssignmentWork key, which is the same key
                    // that GetPreAssignmentWorkAsync reads.
                    await repository.RelationshipManager.AddChildAsync(this, tasklist, RelationshipKeys.Workflow.Queue.PreAssignmentWork, cancellation).ConfigureAwait(false);
                }

                bool fetchPost = (await this.Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this,
                   RelationshipKeys.Workflow.Queue.PostAssignmentWork, cancellation).ConfigureAwait(false)).HasItems();
                if (!fetchPost)
                {
                    WFLifeCycle lifeCycle = await GetLifeCycleAsync();
                    // Same as the pre-assignment branch, but it creates a post-assignment list and
                    // attaches it under the PostAssignmentWork key.
                    var tasklist = await WFTaskList.CreateWamPostAssignmentWorkAsync(repository, lifeCycle, cancellation);

                    await repository.RelationshipManager.AddChildAsync(this, tasklist, RelationshipKeys.Workflow.Queue.PostAssignmentWork, cancellation).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// After a repository save, each stored reference is replaced with the result of
        /// GetUpdatedDatabaseIDAsync for its item type: ApprovalProcess for one reference and Queue
        /// for the other five. The base handler runs first.
        /// </summary>
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            await base.OnRepositorySavedOverrideAsync(postSaveCtx);

            // The data object is read directly here rather than through the properties, so the raw
            // stored values are passed for updating.
            var data = GetApprovalQueueData();
            data.ApprovalProcessID = await GetUpdatedDatabaseIDAsync(RepositoryItemType.ApprovalProcess, data.ApprovalProcessID);
            data.ApprovedQueueID = await GetUpdatedDatabaseIDAsync(RepositoryItemType.Queue, data.ApprovedQueueID);
            data.RejectedQueueID = await GetUpdatedDatabaseIDAsync(RepositoryItemType.Queue, data.RejectedQueueID);
            data.DefaultDestinationQueueID = await GetUpdatedDatabaseIDAsync(RepositoryItemType.Queue, data.DefaultDestinationQueueID);
            data.AutoApprovedQueueID = await GetUpdatedDatabaseIDAsync(RepositoryItemType.Queue, data.AutoApprovedQueueID);
            data.ErrorQueueID = await GetUpdatedDatabaseIDAsync(RepositoryItemType.Queue, data.ErrorQueueID);
            // The configversion field on the base data object is set to zero after all six
            // references have been rewritten.
            dataObject.configversion = 0L;
        }

        /// <summary>
        /// Collects every reference that is not ItemID.None. The HashSet removes duplicates: if the
        /// approved and rejected queues are both queue Q, Q is listed once. Each property read goes
        /// back through GetApprovalQueueData.
        /// </summary>
        protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            var dependencies = new HashSet<ItemID>();

            if (ApprovalProcessID != ItemID.None)
            {
                dependencies.Add(ApprovalProcessID);
            }

            if (ApprovedQueueID != ItemID.None)
            {
                dependencies.Add(ApprovedQueueID);
            }

            if (RejectedQueueID != ItemID.None)
            {
                dependencies.Add(RejectedQueueID);
            }

            if (DefaultDestinationQueueID != ItemID.None)
            {
                dependencies.Add(DefaultDestinationQueueID);
            }

            if (AutoApprovedQueueID != ItemID.None)
            {
                dependencies.Add(AutoApprovedQueueID);
            }

            if (ErrorQueueID != ItemID.None)
            {
                dependencies.Add(ErrorQueueID);
            }

            return Task.FromResult<IEnumerable<ItemID>>(dependencies);
        }

        /// <summary>
        /// Builds the diff children in this order: system work, pre-assignment work,
        /// post-assignment work, adhoc tasks, timers, transitions, then events. The pre- and
        /// post-assignment lists use approval-specific group keys, while the other children use the
        /// general Queue keys.
        /// </summary>
        protected internal override async Task<IEnumerable<DiffRepositoryChildItem>> GetDiffChildrenAsync(CancellationToken cancellation)
        {
            var result = new List<DiffRepositoryChildItem>();
            WFTaskList systemWork = await GetSystemWorkAsync(cancellation);
            // A task list that does not exist is left out. Collections with no items add nothing.
            if (systemWork is not null)
            {
                result.Add(new DiffRepositoryChildItem(systemWork, DiffGroupKey.Queue_SystemWork));
            }

            WFTaskList preAssingnment = await GetPreAssignmentWorkAsync(cancellation);
            if (preAssingnment is not null)
            {
                result.Add(new DiffRepositoryChildItem(preAssingnment, DiffGroupKey.ApprovalQueue_PreAssignmentWork));
            }

            WFTaskList postAssingnment = await GetPostAssignmentWorkAsync(cancellation);
            if (postAssingnment is not null)
            {
                result.Add(new DiffRepositoryChildItem(postAssingnment, DiffGroupKey.ApprovalQueue_PostAssignmentWork));
            }

            var adhocTasks = await GetAdhocTasksAsync(cancellation);
            foreach (var task in adhocTasks)
            {
                result.Add(new DiffRepositoryChildItem(task, DiffGroupKey.Queue_AdhocTask));
            }
            var timers = await GetTimersAsync(cancellation);
            foreach (var timer in timers)
            {
                result.Add(new DiffRepositoryChildItem(timer, DiffGroupKey.Queue_Timer));
            }

            var transitions = await GetTransitionsAsync(cancellation);
            foreach (var trans in transitions)
            {
                result.Add(new DiffRepositoryChildItem(trans, DiffGroupKey.Queue_Transition));
            }

            IEnumerable<WFEvent> evnts = await GetWorkflowEventsAsync(cancellation);
            foreach (WFEvent evnt in evnts)
            {
                result.Add(new DiffRepositoryChildItem(evnt, DiffGroupKey.Queue_Event));
            }

            return result;
        }

        /// <summary>
        /// Runs the base validation and then adds one Error issue for each reference whose item the
        /// repository does not report as present. The cast assumes the base returns a
        /// ValidationResultImpl and throws InvalidCastException otherwise.
        /// </summary>
        protected override async Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            IValidationResult result = await base.ValidateOverrideAsync(settings, cancellation).ConfigureAwait(false);
            ValidationResultImpl resultImpl = (ValidationResultImpl)result;

            // The last argument names the field in the issue. For example, a missing approval
            // process yields an issue tagged ApprovalProcess.
            if (!await Repository.HasRepositoryItemAsync(ApprovalProcessID, cancellation))
            {
                resultImpl.AddIssue(new ValidationIssueImpl(ValidationCategories.QueueConfigurationIssue,
                Strings.GetString("STR_RC_APPRPROC_NOT_CONFIG"), ValidationIssueSeverity.Error, "ApprovalProcess"));
            }
            if (!await Repository.HasRepositoryItemAsync(ApprovedQueueID, cancellation))
            {
                resultImpl.AddIssue(new ValidationIssueImpl(ValidationCategories.QueueConfigurationIssue,
                Strings.GetString("STR_RC_APPREDQUEUE_NOT_CONFIG"), ValidationIssueSeverity.Error, "ApprovedQueue"));
            }
            if (!await Repository.HasRepositoryItemAsync(RejectedQueueID, cancellation))
            {
                resultImpl.AddIssue(new ValidationIssueImpl(ValidationCategories.QueueConfigurationIssue,
                Strings.GetString("STR_RC_REJECTEDQUEUE_NOT_CONFIG"), ValidationIssueSeverity.Error, "RejectedQueue"));
            }
            if (!await Repository.HasRepositoryItemAsync(DefaultDestinationQueueID, cancellation))
            {
                resultImpl.AddIssue(new ValidationIssueImpl(ValidationCategories.QueueConfigurationIssue,
                Strings.GetString("STR_RC_DEFQUEUE_NOT_CONFIG"), ValidationIssueSeverity.Error, "DefaultDestinationQueue"));
            }
            if (!await Repository.HasRepositoryItemAsync(AutoApprovedQueueID, cancellation))
            {
                resultImpl.AddIssue(new ValidationIssueImpl(ValidationCategories.QueueConfigurationIssue,
                Strings.GetString("STR_RC_AUTOAPPREDQUEUE_NOT_CONFIG"), ValidationIssueSeverity.Error, "AutoApprovedQueue"));
            }
            if (!await Repository.HasRepositoryItemAsync(ErrorQueueID, cancellation))
            {
                resultImpl.AddIssue(new ValidationIssueImpl(ValidationCategories.QueueConfigurationIssue,
                Strings.GetString("STR_RC_ERRQUEUE_NOT_CONFIG"), ValidationIssueSeverity.Error, "ErrorQueue"));
            }

            // Issues were added to resultImpl, which is the same object as result, so the returned
            // value includes them.
            return result;
        }

        /// <inheritdoc/>
        string IConfigReportItem.ItemType
        {
            // The report label comes from the localized string table, not from the type name.
            get { return Strings.GetString("STR_RC_APPROVAL_QUEUE"); }
        }

        /// <inheritdoc/>
        protected override async Task<IEnumerable<IConfigReportItem>> GetConfigReportChildItemsAsync(CancellationToken cancellation)
        {
            // Task lists appear in the report only when they exist and contain at least one task.
            // Adhoc tasks, timers, events and transitions are added one by one. Events come before
            // transitions here, while the diff list puts transitions first.
            var children = new List<IConfigReportItem>();

            var systemWork = (await GetSystemWorkAsync(cancellation).ConfigureAwait(false));
            // The null check runs first, so GetTasksAsync is only called on a list that exists.
            if (systemWork is not null && (await systemWork.GetTasksAsync(cancellation).ConfigureAwait(false)).Any())
            {
                children.Add(systemWork);
            }

            var userWork = (await GetUserWorkAsync(cancellation).ConfigureAwait(false));
            if (userWork is not null && (await userWork.GetTasksAsync(cancellation).ConfigureAwait(false)).Any())
            {
                children.Add(userWork);
            }

            var preAssignmentWork = (await GetPreAssignmentWorkAsync(cancellation).ConfigureAwait(false));
            if (preAssignmentWork is not null && (await preAssignmentWork.GetTasksAsync(cancellation).ConfigureAwait(false)).Any())
            {
                children.Add(preAssignmentWork);
            }

            var postAssignmentWork = (await GetPostAssignmentWorkAsync(cancellation).ConfigureAwait(false));
            if (postAssignmentWork is not null && (await postAssignmentWork.GetTasksAsync(cancellation).ConfigureAwait(false)).Any())
            {
                children.Add(postAssignmentWork);
            }

            var adhocTasks = await GetAdhocTasksAsync(cancellation).ConfigureAwait(false);
            foreach (var task in adhocTasks)
                children.Add(task);

            var timers = await GetTimersAsync(cancellation).ConfigureAwait(false);
            foreach (var timer in timers)
                children.Add(timer);

            var events = await GetWorkflowEventsAsync(cancellation).ConfigureAwait(false);
            foreach (var evt in events)
                children.Add(evt);

            var transitions = await GetTransitionsAsync(cancellation).ConfigureAwait(false);
            foreach (var xtion in transitions)
                children.Add(xtion);

            return children;
        }

        /// <summary>
        /// Retrieves the pre-assignment work task list for the queue.
        /// </summary>
        /// <param name="cancellation">Cancels the asynchronous call.</param>
        public async Task<WFTaskList> GetPreAssignmentWorkAsync(CancellationToken cancellation)
        {
            // Returns the first child list under the PreAssignmentWork key, or null when the queue
            // has none.
            WFTaskList result = (await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this,
                RelationshipKeys.Workflow.Queue.PreAssignmentWork, cancellation).ConfigureAwait(false)).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// Retrieves the post-assignment work task list for the queue.
        /// </summary>
        /// <param name="cancellation">Cancels the asynchronous call.</param>
        public async Task<WFTaskList> GetPostAssignmentWorkAsync(CancellationToken cancellation)
        {
            // Returns the first child list under the PostAssignmentWork key, or null when the
            // queue has none.
            WFTaskList result = (await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this,
                RelationshipKeys.Workflow.Queue.PostAssignmentWork, cancellation).ConfigureAwait(false)).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// Provides static event arguments that map to the public property fields and can be used to bind the storage
        /// of repository item Ids.
        /// </summary>
        public new class BindingEventArgs : WFQueue.BindingEventArgs
        {
            /// <summary>
            /// A PropertyChangedEventArgs that represents the <see cref="WFApprovalQueue.ApprovalProcessID"/> property.
            /// </summary>
            public static readonly PropertyChangedEventArgs ApprovalProcessID = PropertyHelper.CreateEventArg<WFApprovalQueue, ItemID>(o => o.ApprovalProcessID);

            /// <summary>
            /// A PropertyChangedEventArgs that represents the <see cref="WFApprovalQueue.ApprovedQueueID"/> property.
            /// </summary>
            public static readonly PropertyChangedEventArgs ApprovedQueueID = PropertyHelper.CreateEventArg<WFApprovalQueue, ItemID>(o => o.ApprovedQueueID);

            /// <summary>
            /// A PropertyChangedEventArgs that represents the <see cref="WFApprovalQueue.RejectedQueueID"/> property.
            /// </summary>
            public static readonly PropertyChangedEventArgs RejectedQueueID = PropertyHelper.CreateEventArg<WFApprovalQueue, ItemID>(o => o.RejectedQueueID);

            /// <summary>
            /// A PropertyChangedEventArgs that represents the <see cref="WFApprovalQueue.ErrorQueueID"/> property.
            /// </summary>
            public static readonly PropertyChangedEventArgs ErrorQueueID = PropertyHelper.CreateEventArg<WFApprovalQueue, ItemID>(o => o.ErrorQueueID);

            /// <summary>
            /// A PropertyChangedEventArgs that represents the <see cref="WFApprovalQueue.DefaultDestinationQueueID"/> property.
            /// </summary>
            public static readonly PropertyChangedEventArgs DefaultDestinationQueueID = PropertyHelper.CreateEventArg<WFApprovalQueue, ItemID>(o => o.DefaultDestinationQueueID);

            /// <summary>
            /// A PropertyChangedEventArgs that represents the <see cref="WFApprovalQueue.AutoApprovedQueueID"/> property.
            /// </summary>
            public static readonly PropertyChangedEventArgs AutoApprovedQueueID = PropertyHelper.CreateEventArg<WFApprovalQueue, ItemID>(o => o.AutoApprovedQueueID);
        }
    }
}
