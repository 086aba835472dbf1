/*
 * Represents one capture process of a scan queue as a repository item over a scanprocessxsq row.
 * Simple properties read and write that row, and status steps are child items reached through the
 * repository's RelationshipManager. The import-mode options are read from the first Import status
 * step but written to every Import step through ImportStatusStep wrappers. Send-to user groups
 * live in two in-memory collections. They are filled from the processdetails XML after
 * initialization and written back into it whenever the item is serialized into a command. Static
 * helpers create, default-populate, delete and look up processes, and validation walks the routes
 * built from the steps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Logging;
using FenteLor;
using Guard = Meldanix.Common.Guard;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Routing;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Configuration.Repository.Items;

[RepositoryItem(RepositoryItemType.ScanProcess)]
[RepositoryItemDataObject(typeof(scanprocessxsq), "revisionnum", RepositoryItemType.ScanProcess)]
public class ScanProcess : RepositoryItem<scanprocessxsq>, ILockable
{
    /// <summary>
    /// Each id is obtained once, when this nested class is first used, and the same id backs the
    /// matching event manager on every ScanProcess instance.
    /// </summary>
    private static class EventTypes
    {
        public static readonly int StatusStepAttached = RegisterRepositoryItemEvent();
        public static readonly int StatusStepDetached = RegisterRepositoryItemEvent();
    }

    /// <summary>
    /// Cached PropertyChangedEventArgs, built once from property expressions; the ScanQueueID and
    /// ProcessName setters pass the shared instances to SetDataObjectProperty.
    /// </summary>
    public class BindingEventArgs : RepositoryItemBindingEventArgs
    {
        public static readonly PropertyChangedEventArgs ScanQueueID =
            PropertyHelper.CreateEventArg<ScanProcess, long>(o => o.ScanQueueID);

        public static readonly PropertyChangedEventArgs ProcessName =
            PropertyHelper.CreateEventArg<ScanProcess, string>(o => o.ProcessName);

        public static readonly PropertyChangedEventArgs AllowedSendToStepGroups =
            PropertyHelper.CreateEventArg<ScanProcess, ObservableCollection<UserGroup>>(o =>
                o.AllowedSendToStepGroups);

        public static readonly PropertyChangedEventArgs AllowedSendToProcessGroups =
            PropertyHelper.CreateEventArg<ScanProcess, ObservableCollection<UserGroup>>(o =>
                o.AllowedSendToProcessGroups);
    }

    /// <summary>
    /// Send-to groups are held only in memory here. CommandSerializeOverrideAsync stores their
    /// database IDs in ProcessDetailsXML and setDetailsFromXMLAsync rebuilds them, so a change
    /// reaches storage only through a serialized command.
    /// </summary>
    private readonly ObservableCollection<UserGroup> _allowedSendToStepGroups = new();
    private readonly ObservableCollection<UserGroup> _allowedSendToProcessGroups = new();
    /// <summary>
    /// Cache for DocumentTypes. Null means not yet loaded and is retried on the next read; an empty
    /// sequence is cached when no scan queue is found. UpdateDocumentTypeList overwrites it.
    /// </summary>
    private IEnumerable<DocumentType> _documentTypes;

    /// <summary>
    /// Marked obsolete with error set to true, so a direct call fails to compile;
    /// CreateScanProcessAsync builds instances through RepositoryItemFactory.CreateAsync. The base
    /// receives the key column and the name column.
    /// </summary>
    [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
    public ScanProcess(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
        : base(repository, itemType, itemData, scanprocessxsq.Columns.SCANPROCESSXSQNUM,
            scanprocessxsq.Columns.PROCESSNAME)
    {
    }

    #region Properties

    public long ProcessID => dataObject.scanprocessxsqnum;

    public long ScanQueueID
    {
        get => dataObject.scanqueuenum;
        set => SetDataObjectProperty(dataObject.scanqueuenum, value, v => dataObject.scanqueuenum = v,
            BindingEventArgs.ScanQueueID);
    }

    public long RevisionID => dataObject.revisionnum;

    public string ProcessName
    {
        get => dataObject.processname;
        set
        {
            // Name is assigned after the row column so the base item's name follows the process
            // name, while GetDisplayNameAsync still builds its text from ProcessName.
            SetDataObjectProperty(dataObject.processname, value, StringComparison.CurrentCulture,
                v => dataObject.processname = v, BindingEventArgs.ProcessName);
            Name = value;
        }
    }

    /// <summary>
    /// For an active process, appends the localized STR_OS_ACTIVE text in parentheses, e.g.
    /// ProcessName Intake becomes "Intake (" plus that text plus ")"; an inactive process shows the
    /// bare name. The value is computed synchronously and wrapped with Task.FromResult.
    /// </summary>
    public override Task<string> GetDisplayNameAsync()
    {
        var displayName = Active
            ? string.Format("{0} ({1})", ProcessName, Strings.GetString("STR_OS_ACTIVE"))
            : ProcessName;

        return Task.FromResult(displayName);
    }

    public bool Active
    {
        // Stored as an integer column: 1 reads as true and any other value as false.
        get => dataObject.active == 1;
        set
        {
            // Activating first clears the flag on every process the repository lists with the same
            // ScanQueueID, this one included, and only then writes 1 to this row. Reversing these
            // two steps would let the loop clear the flag just set. Deactivating touches no other
            // process, and the lookup blocks on GetScanProcessesAsync.
            if (value)
                AsyncUtils.RunSynchronously(() => GetScanProcessesAsync(Repository)).Where(sp => sp.ScanQueueID == ScanQueueID)
                    .SafeForEach(process => process.Active = false);
            dataObject.active = value ? 1 : 0;
        }
    }

    public string ProcessDetailsXML
    {
        get => dataObject.processdetails;
        // Written only by CommandSerializeOverrideAsync; setDetailsFromXMLAsync reads it during
        // post-initialization.
        private set => dataObject.processdetails = value;
    }

    public ObservableCollection<UserGroup> AllowedSendToStepGroups => _allowedSendToStepGroups;

    public ObservableCollection<UserGroup> AllowedSendToProcessGroups => _allowedSendToProcessGroups;

    #region Import Step User Options

    public DocumentType SelectedDocumentType
    {
        get
        {
            // Reads the first Import step only and returns null when there is no Import step or
            // its MiscSettings lacks the PreIndexDocumentTypeID key.
            var step = StatusSteps.Where(step => step.Action == BatchDocumentAction.Import).FirstOrDefault();
            var dictionaryHasPreIndexDocumentType = step?.MiscSettings.ContainsKey("PreIndexDocumentTypeID") == true;
            if (dictionaryHasPreIndexDocumentType)
            {
                var dtID = (long)step.MiscSettings["PreIndexDocumentTypeID"];

                // The lookup task is wrapped in NotifyTaskCompletion and its Result is read right
                // away.
                var task = new NotifyTaskCompletion<DocumentType>(GetSelectedDocumentTypeAsync(dtID));

                return task?.Result;
            }

            return null;
        }
        set
        {
            // Applies one document type to three kinds of steps: SelectedDocumentType on each
            // Import step, and DefaultDocumentType on each IndexAsync and Validate step. A step
            // whose wrapper is not of the expected type is skipped. An exception on one step is
            // logged, so the remaining steps are still updated.
            foreach (var importStep in StatusSteps.Where(step => step.Action == BatchDocumentAction.Import))
                try
                {
                    if (StatusStep.BuildSpecificStatusStep(importStep) is ImportStatusStep importStatusStep)
                        importStatusStep.SelectedDocumentType = value;
                }
                catch (Exception exception)
                {
                    ErrorViewerWriter.Write(exception, null, LogLevel.Error);
                }

            foreach (var step in StatusSteps.Where(step => step.Action == BatchDocumentAction.IndexAsync))
                try
                {
                    if (StatusStep.BuildSpecificStatusStep(step) is IndexStatusStep indexStatusStep)
                        indexStatusStep.DefaultDocumentType = value;
                }
                catch (Exception exception)
                {
                    ErrorViewerWriter.Write(exception, null, LogLevel.Error);
                }

            foreach (var step in StatusSteps.Where(step => step.Action == BatchDocumentAction.Validate))
                try
                {
                    if (StatusStep.BuildSpecificStatusStep(step) is VerificationStatusStep verificationStatusStep)
                        verificationStatusStep.DefaultDocumentType = value;
                }
                catch (Exception exception)
                {
                    ErrorViewerWriter.Write(exception, null, LogLevel.Error);
                }
        }
    }

    /// <summary>
    /// Searches the list from GetDocumentTypesAsync, which starts with the placeholder entry built
    /// with itemtypenum 0. Single throws when no entry or more than one has the ID, and it also
    /// throws when that list is null.
    /// </summary>
    private async Task<DocumentType> GetSelectedDocumentTypeAsync(long docTypeID)
    {
        var documentTypes = await GetDocumentTypesAsync();
        return documentTypes.Single(dt => dt.ID.DatabaseID == docTypeID);
    }

    public bool IsDefaultPreindexSet
    {
        get
        {
            var step = StatusSteps.Where(step => step.Action == BatchDocumentAction.Import).FirstOrDefault();
            // Like the other import-mode flags, the getter checks the first Import step's
            // ActionSettings for one code, here 11, which DefaultIndexScanMode also uses. The
            // setter writes every Import step.
            return step?.ActionSettings.Contains(11) == true;
        }
        set
        {
            foreach (var importStep in StatusSteps.Where(step => step.Action == BatchDocumentAction.Import))
                try
                {
                    if (StatusStep.BuildSpecificStatusStep(importStep) is ImportStatusStep importStepBusiness)
                    {
                        // After the step's flag changes, notices for PreventPreIndexScanMode and
                        // SelectedDocumentType are raised on the step wrapper so anything bound to
                        // it rereads them.
                        importStepBusiness.IsDefaultPreindexSet = value;
                        importStepBusiness.OnPropertyChanged("PreventPreIndexScanMode");
                        importStepBusiness.OnPropertyChanged("SelectedDocumentType");
                    }
                }
                catch (Exception exception)
                {
                    ErrorViewerWriter.Write(exception, null, LogLevel.Error);
                }
        }
    }

    public bool IsDefaultNoIndexSet
    {
        get
        {
            var step = StatusSteps.Where(step => step.Action == BatchDocumentAction.Import).FirstOrDefault();
            // Checks for code 65, the value DefaultIndexScanMode maps to this flag.
            return step?.ActionSettings.Contains(65) == true;
        }
        set
        {
            foreach (var importStep in StatusSteps.Where(step => step.Action == BatchDocumentAction.Import))
                try
                {
                    if (StatusStep.BuildSpecificStatusStep(importStep) is ImportStatusStep importStepBusiness)
                    {
                        importStepBusiness.IsDefaultNoIndexSet = value;
                        // Enabling the flag also selects DocumentTypes' first element, which is
                        // the placeholder that GetDocumentTypesAsync puts ahead of the assigned
                        // types. When no scan queue is found, DocumentTypes is empty and ElementAt
                        // throws. The catch below logs that after the flag has already been set.
                        if (importStepBusiness.IsDefaultNoIndexSet)
                        {
                            importStepBusiness.SelectedDocumentType = DocumentTypes.ElementAt(0);
                            importStepBusiness.OnPropertyChanged("SelectedDocumentType");
                        }

                        importStepBusiness.OnPropertyChanged("PreventNoIndexScanMode");
                    }
                }
                catch (Exception exception)
                {
                    ErrorViewerWriter.Write(exception, null, LogLevel.Error);
                }
        }
    }

    public bool IsDefaultFullIndexSet
    {
        get
        {
            var step = StatusSteps.Where(step => step.Action == BatchDocumentAction.Import).FirstOrDefault();
            // Checks for code 66, the value DefaultIndexScanMode maps to this flag.
            return step?.ActionSettings.Contains(66) == true;
        }
        set
        {
            foreach (var importStep in StatusSteps.Where(step => step.Action == BatchDocumentAction.Import))
                try
                {
                    if (StatusStep.BuildSpecificStatusStep(importStep) is ImportStatusStep importStepBusiness)
                    {
                        importStepBusiness.IsDefaultFullIndexSet = value;
                        importStepBusiness.OnPropertyChanged("SelectedDocumentType");
                    }
                }
                catch (Exception exception)
                {
                    ErrorViewerWriter.Write(exception, null, LogLevel.Error);
                }
        }
    }

    public bool PreventNoIndexScanMode
    {
        get
        {
            var step = StatusSteps.Where(step => step.Action == BatchDocumentAction.Import).FirstOrDefault();
            // The three Prevent flags use codes 67, 68 and 69 in the first Import step's
            // ActionSettings and feed AllowedIndexScanModes.
            return step?.ActionSettings.Contains(67) == true;
        }
        set
        {
            foreach (var importStep in StatusSteps.Where(step => step.Action == BatchDocumentAction.Import))
                try
                {
                    if (StatusStep.BuildSpecificStatusStep(importStep) is ImportStatusStep importStepBusiness)
                    {
                        importStepBusiness.PreventNoIndexScanMode = value;
                        // The notice is raised on this item rather than on the step, because
                        // AllowedIndexScanModes is computed here from the three Prevent flags; the
                        // other two Prevent setters do the same.
                        OnPropertyChanged("AllowedIndexScanModes");
                    }
                }
                catch (Exception exception)
                {
                    ErrorViewerWriter.Write(exception, null, LogLevel.Error);
                }
        }
    }

    public bool PreventPreIndexScanMode
    {
        get
        {
            var step = StatusSteps.Where(step => step.Action == BatchDocumentAction.Import).FirstOrDefault();
            return step?.ActionSettings.Contains(68) == true;
        }
        set
        {
            foreach (var importStep in StatusSteps.Where(step => step.Action == BatchDocumentAction.Import))
                try
                {
                    if (StatusStep.BuildSpecificStatusStep(importStep) is ImportStatusStep importStepBusiness)
                    {
                        importStepBusiness.PreventPreIndexScanMode = value;
                        OnPropertyChanged("AllowedIndexScanModes");
                    }
                }
                catch (Exception exception)
                {
                    ErrorViewerWriter.Write(exception, null, LogLevel.Error);
                }
        }
    }

    public bool PreventFullIndexScanMode
    {
        get
        {
            var step = StatusSteps.Where(step => step.Action == BatchDocumentAction.Import).FirstOrDefault();
            return step?.ActionSettings.Contains(69) == true;
        }
        set
        {
            foreach (var importStep in StatusSteps.Where(step => step.Action == BatchDocumentAction.Import))
                try
                {
                    if (StatusStep.BuildSpecificStatusStep(importStep) is ImportStatusStep importStepBusiness)
                    {
                        importStepBusiness.PreventFullIndexScanMode = value;
                        OnPropertyChanged("AllowedIndexScanModes");
                    }
                }
                catch (Exception exception)
                {
                    ErrorViewerWriter.Write(exception, null, LogLevel.Error);
                }
        }
    }

    /// <summary>
    /// Returns one of 11, 65 or 66 with fixed precedence. It returns 11 whenever
    /// IsDefaultPreindexSet holds. Otherwise it returns 66 when IsDefaultFullIndexSet holds, or
    /// when a document type is selected and IsDefaultNoIndexSet is off. Otherwise it returns 65.
    /// For example, no flags plus a selected type gives 66, and no flags and no selected type gives
    /// 65.
    /// </summary>
    public long DefaultIndexScanMode
    {
        get
        {
            if (IsDefaultPreindexSet) return 11;
            if (IsDefaultFullIndexSet || (SelectedDocumentType != null && !IsDefaultNoIndexSet)) return 66;
            return 65;
        }
        set
        {
            // Each flag turns true only for its own code, so 65, 11 or 66 turns one flag on and
            // the other two off. Any other value turns all three off, after which the getter falls
            // back to 66 or 65. The no-index setter runs first, so 65 also selects the placeholder
            // document type before the other flags are cleared.
            IsDefaultNoIndexSet = value == 65;
            IsDefaultPreindexSet = value == 11;
            IsDefaultFullIndexSet = value == 66;
            OnPropertyChanged("DefaultIndexScanMode");
        }
    }

    /// <summary>
    /// Depends on ScanQueue, a blocking lookup by ScanQueueID, finding the queue. Returns null when
    /// the queue reports no assigned types. Otherwise the result is a placeholder DocumentType
    /// named by STR_OS_NONE_WITH_BRACKETS, followed by the assigned types. Concat defers, so the
    /// assigned types are enumerated again on each read of the result.
    /// </summary>
    public async Task<IEnumerable<DocumentType>> GetDocumentTypesAsync()
    {
        var assignedDocTypes =
            await ScanQueue.GetAssignedDocumentTypesAsync(CancellationToken.None);
        if (assignedDocTypes != null)
        {
            var noTypeRepoItemData = new RepositoryItemData();
            noTypeRepoItemData.AddDataObject(new doctype
            {
                itemtypenum = 0,
                itemtypename = Strings.GetString("STR_OS_NONE_WITH_BRACKETS")
            });
            // The placeholder is constructed here with its own RepositoryItemData. This method
            // does not add it to the repository, and each call yields a new instance.
            var noTypeOption =
                new DocumentType(ScanQueue.Repository, RepositoryItemType.DocumentType, noTypeRepoItemData);
            var returnValue = new List<DocumentType>
            {
                noTypeOption
            }.Concat(assignedDocTypes);

            return returnValue;
        }

        return null;
    }

    #endregion

    /// <summary>
    /// Blocks the caller on GetHasStatusStepsAsync without cancellation; that call asks whether any
    /// child exists rather than loading the steps.
    /// </summary>
    public bool HasStatusSteps
    {
        get { return AsyncUtils.RunSynchronously(() => GetHasStatusStepsAsync(CancellationToken.None)); }
    }

    public Task<bool> GetHasStatusStepsAsync(CancellationToken cancellation)
    {
        return Repository.RelationshipManager.HasAnyChildrenAsync(this,
            RelationshipKeys.Scanning.ScanProcess.StatusStep, cancellation);
    }

    /// <summary>
    /// Synchronous counterpart of GetStatusStepsAsync over the same relationship key; nothing is
    /// cached here, so each read asks the RelationshipManager again.
    /// </summary>
    public IEnumerable<StatusStep> StatusSteps
    {
        get
        {
            return Repository.RelationshipManager.GetChildren<StatusStep>(this,
                RelationshipKeys.Scanning.ScanProcess.StatusStep);
        }
    }

    public Task<IEnumerable<StatusStep>> GetStatusStepsAsync(CancellationToken cancellation)
    {
        return Repository.RelationshipManager.GetChildrenAsync<StatusStep>(this,
            RelationshipKeys.Scanning.ScanProcess.StatusStep, cancellation);
    }

    /// <summary>
    /// Blocks on the async version, which returns null when the scan queue is not found.
    /// </summary>
    public IEnumerable<UserGroup> UserGroupsWithAccess =>
        AsyncUtils.RunSynchronously(() => GetUserGroupsWithAccessAsync(CancellationToken.None));

    public async Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation)
    {
        var sq = await GetScanQueueAsync(cancellation);
        if (sq != null)
            return await sq.GetUserGroupsWithAccessAsync(cancellation);

        return null;
    }

    /// <summary>
    /// Not cached: every read blocks on a fresh lookup by ScanQueueID, and DocumentTypes and
    /// GetDocumentTypesAsync use it.
    /// </summary>
    public ScanQueue ScanQueue => AsyncUtils.RunSynchronously(() => GetScanQueueAsync(CancellationToken.None));

    public IEnumerable<DocumentType> DocumentTypes
    {
        get
        {
            // Only a null cache triggers a load. If GetDocumentTypesAsync produced null, the cache
            // stays null and the next read loads again.
            if (_documentTypes == null)
                if (ScanQueue != null)
                {
                    var task = new NotifyTaskCompletion<IEnumerable<DocumentType>>(GetDocumentTypesAsync());
                    _documentTypes = task.Result;
                }
                else
                {
                    _documentTypes = Enumerable.Empty<DocumentType>();
                }

            return _documentTypes;
        }
    }

    /// <summary>
    /// Lists the codes still allowed, in the order 65, 11, 66, dropping each one whose Prevent flag
    /// is set. With only PreventPreIndexScanMode set, the result is [65, 66]. A new list is built
    /// on every read.
    /// </summary>
    public List<long> AllowedIndexScanModes
    {
        get
        {
            var scanModes = new List<long>();

            if (!PreventNoIndexScanMode) scanModes.Add(65);
            if (!PreventPreIndexScanMode) scanModes.Add(11);
            if (!PreventFullIndexScanMode) scanModes.Add(66);
            return scanModes;
        }
    }

    /// <summary>
    /// Resolves the queue from the ScanQueueID column; callers in this class check the result for
    /// null.
    /// </summary>
    public Task<ScanQueue> GetScanQueueAsync(CancellationToken cancellation)
    {
        return ScanQueue.FromIDAsync(Repository, new ItemID(RepositoryItemType.ScanQueue, ScanQueueID), cancellation);
    }

    public bool IsCheckedOutByCurrentUser
    {
        get { return Repository.LockManager.IsLocked(this); }
    }

    /// <summary>
    /// True when some status step has the DispatchInProcess action. HasStatusSteps is checked
    /// first, so a process without steps is answered by the existence query alone.
    /// </summary>
    public bool HasICAP
    {
        get
        {
            if (HasStatusSteps)
                if (StatusSteps.Any(step => step.Action == BatchDocumentAction.DispatchInProcess))
                    return true;

            return false;
        }
    }

    /// <summary>
    /// Same pattern as HasICAP, for the DispatchInCommit action.
    /// </summary>
    public bool HasICEOB
    {
        get
        {
            if (HasStatusSteps)
                if (StatusSteps.Any(step => step.Action == BatchDocumentAction.DispatchInCommit))
                    return true;

            return false;
        }
    }

    /// <summary>
    /// AttachStatusStepAsync fires this only after the relationship has been added.
    /// </summary>
    public RepositoryItemWeakAsyncEventManager<StatusStepEventArgs> StatusStepAttachedEvent =>
        GetEventManager<StatusStepEventArgs>(EventTypes.StatusStepAttached);

    public RepositoryItemWeakAsyncEventManager<StatusStepEventArgs> StatusStepDetachedEvent =>
        GetEventManager<StatusStepEventArgs>(EventTypes.StatusStepDetached);
    #endregion Properties

    /// <summary>
    /// Each of these four methods rejects a null group through Guard, changes one collection, then
    /// calls OnModifiedExistingItemOverrideAsync, which queues an update command. Add does not
    /// check for an existing entry, so the same group can appear twice, and its ID is then
    /// serialized twice.
    /// </summary>
    public void AddUserGroupToSendToStep(UserGroup userGroup)
    {
        Guard.VerifyArgumentNotNull(userGroup, "User Group");
        _allowedSendToStepGroups.Add(userGroup);
        OnModifiedExistingItemOverrideAsync(ChangeType.Unknown, nameof(AllowedSendToStepGroups), CancellationToken.None);
    }

    /// <summary>
    /// Removing a group that is not in the collection changes nothing, but an update command is
    /// still queued.
    /// </summary>
    public void RemoveUserGroupFromSendToStep(UserGroup userGroup)
    {
        Guard.VerifyArgumentNotNull(userGroup, "User Group");
        _allowedSendToStepGroups.Remove(userGroup);
        OnModifiedExistingItemOverrideAsync(ChangeType.Unknown, nameof(AllowedSendToStepGroups), CancellationToken.None);
    }

    public void AddUserGroupToSendToProcess(UserGroup userGroup)
    {
        Guard.VerifyArgumentNotNull(userGroup, "User Group");
        _allowedSendToProcessGroups.Add(userGroup);
        OnModifiedExistingItemOverrideAsync(ChangeType.Unknown, nameof(AllowedSendToProcessGroups),
            CancellationToken.None);
    }

    public void RemoveUserGroupFromSendToProcess(UserGroup userGroup)
    {
        Guard.VerifyArgumentNotNull(userGroup, "User Group");
        _allowedSendToProcessGroups.Remove(userGroup);
        OnModifiedExistingItemOverrideAsync(ChangeType.Unknown, nameof(AllowedSendToProcessGroups),
            CancellationToken.None);
    }

    /// <summary>
    /// Rebuilds the cached document-type list from the scan queue's assigned types.
    /// </summary>
    public void AddDocumentTypeToProcess(DocumentType documentType)
    {
        UpdateDocumentTypeList();
    }

    /// <summary>
    /// Removes the type from every status step first and, if it was the selected type, resets the
    /// import options.
    /// </summary>
    public void RemoveDocumentTypeFromProcess(DocumentType documentType, bool isSelectedDocumentType)
    {
        if (StatusSteps != null)
            foreach (var step in StatusSteps)
                step.RemoveDocumentTypeFromStep(documentType);

        if (isSelectedDocumentType)
        {
            // Order matters. The selected type is cleared on all steps, no-index mode is allowed
            // again and the competing defaults are turned off before IsDefaultNoIndexSet is set.
            // That setter then selects the first entry of the still-old DocumentTypes cache, which
            // UpdateDocumentTypeList refreshes afterwards.
            SelectedDocumentType = null;
            PreventNoIndexScanMode = false;
            IsDefaultFullIndexSet = false;
            IsDefaultPreindexSet = false;

            IsDefaultNoIndexSet = true;
        }

        UpdateDocumentTypeList();
    }

    private void UpdateDocumentTypeList()
    {
        var task = new NotifyTaskCompletion<IEnumerable<DocumentType>>(GetDocumentTypesAsync());
        _documentTypes = task.Result;
    }

    public void SetClassificationTrainingInIndexing(bool on)
    {
        return;
    }

    /// <summary>
    /// Returns null when the repository holds no ScanProcess under the ID.
    /// </summary>
    public static ScanProcess FromID(Repository repository, ItemID id)
    {
        if (repository.TryGetRepositoryItem(id, out ScanProcess result))
            return result;

        return null;
    }

    public static Task<ScanProcess> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
    {
        return repository.TryGetRepositoryItemAsync<ScanProcess>(id, cancellation);
    }

    /// <summary>
    /// Returns every scan process in the repository, whatever its queue; the Active setter filters
    /// the result by ScanQueueID.
    /// </summary>
    public static Task<RepositoryItemList<ScanProcess>> GetScanProcessesAsync(Repository repository)
    {
        return repository.GetAllItemsAsync<ScanProcess>(RepositoryItemType.ScanProcess);
    }

    /// <summary>
    /// Builds the row with a freshly allocated ID and writes the active column directly, so, unlike
    /// the Active setter, this does not deactivate the queue's other processes. The item is created
    /// through the factory, marked created, added to the repository and given a create command
    /// before it is attached to its queue. When no queue has scanQueueID, the process is returned
    /// unattached.
    /// </summary>
    public static async Task<ScanProcess> CreateScanProcessAsync(Repository repository, long scanQueueID, string name,
        bool activate, CancellationToken cancellation)
    {
        var newScanProcessData = new RepositoryItemData();
        newScanProcessData.AddDataObject(new scanprocessxsq
        {
            scanprocessxsqnum = repository.AllocateNewID(RepositoryItemType.ScanProcess),
            scanqueuenum = scanQueueID,
            processname = name,
            active = activate ? 1 : 0
        });

        var newScanProcess = await RepositoryItemFactory
            .CreateAsync<ScanProcess>(repository, RepositoryItemType.ScanProcess, newScanProcessData, cancellation);
        newScanProcess.OnCreated();
        await repository.AddRepositoryItemAsync(newScanProcess);
        await newScanProcess.AddCreateItemRepositoryCommandAsync();

        var scanQueueToAttachTo =
            await ScanQueue.FromIDAsync(repository, new ItemID(RepositoryItemType.ScanQueue, scanQueueID),
                cancellation);
        if (scanQueueToAttachTo != null)
            await scanQueueToAttachTo.AttachScanProcessAsync(newScanProcess, cancellation);

        return newScanProcess;
    }

    public static async Task<ScanProcess> CreateDefaultScanProcessAsync(Repository repository, long scanQueueID,
        string name, bool activate, CancellationToken cancellation)
    {
        // The process is created inactive and activated only after its default steps exist. Going
        // through the Active setter means activating also deactivates the queue's other processes.
        var defaultScanProcess = await CreateScanProcessAsync(repository, scanQueueID, name, false, cancellation);
        await defaultScanProcess.AttachDefaultStatusStepsWithEvaluatorsAsync();
        defaultScanProcess.Active = activate;
        return defaultScanProcess;
    }

    /// <summary>
    /// Throws before changing anything when the process is active or DoesScanProcessHaveObnoNiaSets
    /// returns true. Otherwise it deletes each status step, detaches the process from its queue,
    /// removes it from the repository and queues a delete command, in that order.
    /// </summary>
    public static async Task DeleteScanProcessAsync(ScanProcess processToRemove)
    {
        if (processToRemove.Active)
            throw new Exception("cannot delete an active scan process");

        if (processToRemove.DoesScanProcessHaveObnoNiaSets())
            throw new Exception(string.Format("Capture Process {0} cannot be deleted because it contains uncommitted batches", processToRemove.Name));

        var repository = processToRemove.Repository;

        var statusSteps = await processToRemove.GetStatusStepsAsync(CancellationToken.None);
        foreach (var statusStep in statusSteps)
            await StatusStep.DeleteStatusStepAsync(statusStep);

        var scanQueue = await processToRemove.GetScanQueueAsync(CancellationToken.None);

        scanQueue.DetachScanProcess(processToRemove);
        await repository.RemoveRepositoryItemAsync(processToRemove);
        await processToRemove.AddDeleteItemRepositoryCommandAsync();
    }

    /// <summary>
    /// A false result from TryAddChildAsync is reported as the step already being present; the
    /// attached event fires only after a successful add.
    /// </summary>
    public async Task AttachStatusStepAsync(StatusStep statusStep)
    {
        if (!await Repository.RelationshipManager.TryAddChildAsync(this, statusStep,
                RelationshipKeys.Scanning.ScanProcess.StatusStep, CancellationToken.None))
            throw new Exception(string.Format("Capture Process {0} already contains Status Step {1}", Name,
                statusStep.Name));

        await StatusStepAttachedEvent.FireEventAsync(this, new StatusStepEventArgs(this, statusStep));
    }

    /// <summary>
    /// A false result from RemoveChildAsync is reported as the step not being a child; the detached
    /// event fires only after the removal.
    /// </summary>
    internal async Task DetachStatusStepAsync(StatusStep statusStep)
    {
        if (!await Repository.RelationshipManager.RemoveChildAsync(this, statusStep,
                RelationshipKeys.Scanning.ScanProcess.StatusStep, CancellationToken.None))
            throw new Exception(string.Format("Capture Process {0} does not contain status step {1}", Name,
                statusStep.Name));
        await StatusStepDetachedEvent.FireEventAsync(this, new StatusStepEventArgs(this, statusStep));
    }

    /// <summary>
    /// Lays out three steps in one column at x 10 and y 10, 80 and 150, each 70 below the previous.
    /// They are an Import step flagged as import default, an IndexAsync step named from
    /// BatchStatus.NotIndexed, and an automated CommitDocuments step named from
    /// BatchStatus.Verified. Evaluators then link Import to IndexAsync and IndexAsync to
    /// CommitDocuments.
    /// </summary>
    protected async Task AttachDefaultStatusStepsWithEvaluatorsAsync()
    {
        var xLocation = 10.0;
        var yLocation = 10.0;

        // The null-forgiving cast below assumes CreateAsync returns an ImportStatusStep for the
        // Import action; if it does not, the assignment throws NullReferenceException.
        var defaultImportStep = await StatusStep.CreateAsync(this, Strings.GetString("STR_RC_IMPORT"),
                BatchDocumentAction.Import, xLocation, yLocation)
            .ConfigureAwait(false);

        (defaultImportStep as ImportStatusStep)!.IsImportDefaultSet = true;
        await AttachStatusStepAsync(defaultImportStep).ConfigureAwait(false);
        yLocation = yLocation + 70;

        var awaitingIndexStep = await StatusStep.CreateAsync(this,
                BatchStatusConverter.GetStatusString(BatchStatus.NotIndexed),
                BatchDocumentAction.IndexAsync, xLocation, yLocation)
            .ConfigureAwait(false);
        await AttachStatusStepAsync(awaitingIndexStep).ConfigureAwait(false);

        await defaultImportStep.AddEvaluatorToStatusStepAsync(awaitingIndexStep);
        yLocation = yLocation + 70;

        var awaitingCommitStep = await StatusStep.CreateAsync(this, BatchStatusConverter.GetStatusString(BatchStatus.Verified),
                BatchDocumentAction.CommitDocuments, xLocation, yLocation)
            .ConfigureAwait(false);
        awaitingCommitStep.IsAutomateSet = true;
        await AttachStatusStepAsync(awaitingCommitStep).ConfigureAwait(false);

        // Only this second evaluator is set to EvaluatorType.Operation with ValueID 0; the first
        // keeps whatever AddEvaluatorToStatusStepAsync gives it.
        var evaluator = await awaitingIndexStep.AddEvaluatorToStatusStepAsync(awaitingCommitStep);
        evaluator.EvaluatorType = EvaluatorType.Operation;
        evaluator.ValueID = 0;
    }

    public bool DoesScanProcessHaveUncommittedDocSets()
    {
        return Repository.ServerMethods.ScanProcess.DoesScanProcessHaveUncommittedDocSets(ProcessID);
    }

    /// <summary>
    /// Both queries are answered by the server for ProcessID; DeleteScanProcessAsync refuses
    /// deletion when this one returns true.
    /// </summary>
    public bool DoesScanProcessHaveObnoNiaSets()
    {
        return Repository.ServerMethods.ScanProcess.DoesScanProcessHaveObnoNiaSets(ProcessID);
    }

    /// <summary>
    /// True when this item or any descendant is dirty; the descendant walk runs only when this item
    /// itself is clean.
    /// </summary>
    public bool DoesScanProcessContainChanges()
    {
        return IsDirty || GetDecendants().Where(o => o.IsDirty).HasItems();
    }

    /// <summary>
    /// Passes an empty string as the lock's second argument; status receives the LockManager's
    /// result whether or not the lock is taken.
    /// </summary>
    public bool TryCheckOut(out LockStatus status)
    {
        return Repository.LockManager.TryLock(this, string.Empty, out status);
    }

    /// <summary>
    /// Throws InvalidOperationException when LockManager reports no lock, so calling this without a
    /// successful TryCheckOut fails instead of reaching Unlock.
    /// </summary>
    public void CheckIn()
    {
        if (!Repository.LockManager.IsLocked(this))
            throw new InvalidOperationException("Scan process is not checked out by current user");

        Repository.LockManager.Unlock(this);
    }

    /// <summary>
    /// A successful server publish sets Active through its setter, which also clears the flag on
    /// the queue's other processes in this repository; a failed publish leaves every flag
    /// unchanged.
    /// </summary>
    public bool Publish()
    {
        var result = Repository.ServerMethods.ScanProcess.PublishScanProcess(DatabaseID, ScanQueueID);
        if (result)
            Active = true;
        return result;
    }

    /// <summary>
    /// The clone is a new inactive process in the same queue with an empty name, attached to that
    /// queue by CreateScanProcessAsync. Group references are added straight into its collections.
    /// Steps are copied in a first pass that records original-to-copy pairs, and evaluators are
    /// copied in a second pass once every copied step exists.
    /// </summary>
    public async Task<ScanProcess> CloneAsync(CancellationToken cancellation)
    {
        var originalAndCopiedStatusStepPairings = new Dictionary<StatusStep, StatusStep>();

        var scanProcessClone = await CreateScanProcessAsync(Repository, ScanQueueID, string.Empty, false, cancellation);

        if (AllowedSendToProcessGroups.Count > 0)
            scanProcessClone.AllowedSendToProcessGroups.AddRange(AllowedSendToProcessGroups);


        if (AllowedSendToStepGroups.Count > 0)
            scanProcessClone.AllowedSendToStepGroups.AddRange(AllowedSendToStepGroups);


        foreach (var statusStep in StatusSteps)
        {
            // Each copy is created for scanProcessClone and attached to it. The pairing recorded
            // here is what the evaluator pass uses to redirect both ends of each evaluator.
            var clonedStatusStep = await statusStep.CreateStepCopyForSpecifiedScanProcessAsync(scanProcessClone, cancellation);
            originalAndCopiedStatusStepPairings.Add(statusStep, clonedStatusStep);
            await scanProcessClone.AttachStatusStepAsync(clonedStatusStep);
        }


        var originalSteps = await GetStatusStepsAsync(cancellation);
        foreach (var originalStep in originalSteps) // Each original step
        foreach (var clonedStep in await originalStep.GetEvaluatorsAsync(cancellation))
        {
            // The loop variable clonedStep holds an evaluator read from the original step, and its
            // ToStatusStep is the target looked up below.
            StatusStep copiedSourceStep = null;
            originalAndCopiedStatusStepPairings.TryGetValue(originalStep, out copiedSourceStep);
            StatusStep copiedTargetStep = null;
            originalAndCopiedStatusStepPairings.TryGetValue(clonedStep.ToStatusStep, out copiedTargetStep);
            // An evaluator is copied only when both its source and its target were paired; one
            // whose ToStatusStep is missing from the map is skipped. The copy takes the copied
            // steps' and the clone's database IDs and is attached to both copied steps.
            if (copiedSourceStep != null && copiedTargetStep != null)
            {
                var evaluatorCopy =
                    await Evaluator.CopyEvaluatorAsync(clonedStep, copiedSourceStep.DatabaseID,
                        copiedTargetStep.DatabaseID, scanProcessClone.DatabaseID);
                await copiedSourceStep.AttachEvaluatorAsync(evaluatorCopy);
                await copiedTargetStep.AttachEvaluatorAsync(evaluatorCopy);
            }

            copiedSourceStep = null;
            copiedTargetStep = null;
        }

        return scanProcessClone;
    }

    /// <inheritdoc />
    protected internal override async Task PostInitializeAsync(CancellationToken cancellation)
    {
        // Groups are restored from ProcessDetailsXML before the base post-initialization runs.
        await setDetailsFromXMLAsync();
        await base.PostInitializeAsync(cancellation);
    }

    /// <inheritdoc />
    protected override async Task<bool> CommandSerializeOverrideAsync(ClientRepositoryCommandData command,
        CancellationToken cancellation)
    {
        // The XML is rebuilt from the current collections and stored in the row before
        // AddDataObjectsAsync, so the command carries the groups as they are at that moment. Each
        // group contributes its database ID, in collection order, duplicates included.
        var processDetails = new ScanQueueProcessDetails
        {
            StepGroupIDs = AllowedSendToStepGroups.Select(g => g.ID.DatabaseID).ToList(),
            ProcessGroupIDs = AllowedSendToProcessGroups.Select(g => g.ID.DatabaseID).ToList()
        };
        ProcessDetailsXML = Common.XmlSerializerUtility.Serialize(processDetails);
        await command.AddDataObjectsAsync(this);
        return true;
    }

    /// <inheritdoc/>
    protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName,
        CancellationToken cancellation)
    {
        // Every modification, whatever its change type or property name, queues an update command
        // for this item.
        return AddUpdateItemRepositoryCommandAsync();
    }

    /// <inheritdoc />
    protected override async Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings,
        CancellationToken cancellation)
    {
        // Checks for source steps (an Error when none), target steps, source-step codes 2 and 1,
        // at least one route, a status change ahead of indexing, and step names shared with active
        // processes of other queues. Only the first and last checks add Errors; the rest add
        // Warnings.
        var result = new ValidationResultImpl();
        var routeContainer = await RouteContainer.CreateAsync(this, CancellationToken.None);
        if (!routeContainer.SourceSteps.Any())
            result.AddIssue(ValidationCategories.ScanProcessConfigurationIssue,
                Strings.GetString("STR_OS_PROCESS_NO_IMPORT_STEPS"), ValidationIssueSeverity.Error);

        if (!routeContainer.TargetSteps.Any())
            result.AddIssue(ValidationCategories.ScanProcessConfigurationIssue,
                Strings.GetString("STR_OS_PROCESS_NO_COMMIT_EXPORT_STEPS"), ValidationIssueSeverity.Warning);

        // At least one source step must carry code 2 in ActionSettings, and the next check does
        // the same for code 1; each missing code adds its own warning.
        if (!routeContainer.SourceSteps.Any(s => s.ActionSettings.Contains(2)))
            result.AddIssue(ValidationCategories.ScanProcessConfigurationIssue,
                Strings.GetString("STR_OS_PROCESS_NO_SWEEP_STEP"), ValidationIssueSeverity.Warning);

        if (!routeContainer.SourceSteps.Any(s => s.ActionSettings.Contains(1)))
            result.AddIssue(ValidationCategories.ScanProcessConfigurationIssue,
                Strings.GetString("STR_OS_PROCESS_NO_SCAN_STEP"), ValidationIssueSeverity.Warning);

        // The casts hand the container's collections to RouteBuilder as process nodes and edges;
        // the walk below treats each route's items as ordered.
        var processConfigurationRoutes = RouteBuilder.BuildRoutes((IEnumerable<IProcessNode>)routeContainer.SourceSteps, (IReadOnlyCollection<IProcessNode>)routeContainer.TargetSteps,
                (IReadOnlyCollection<IProcessNode>)routeContainer.StatusSteps,
                (IReadOnlyCollection<IProcessEdge>)routeContainer.Evaluators);

        if (!processConfigurationRoutes.Any())
            result.AddIssue(ValidationCategories.ScanProcessConfigurationIssue,
                Strings.GetString("STR_OS_PROCESS_NO_ROUTE_COMMIT_EXPORT"), ValidationIssueSeverity.Warning);
        else
        {
            // Runs only when some step changes batch status. Each route's items are walked in
            // order. A ChangeBatchStatus step that sets a document status other than NotIndexed
            // adds one warning and ends all checking, while reaching an IndexAsync step ends that
            // route. So Import, ChangeBatchStatus, IndexAsync warns, but Import, IndexAsync,
            // ChangeBatchStatus does not.
            if (StatusSteps.Any(match => match.Action == BatchDocumentAction.ChangeBatchStatus))
                foreach (var route in processConfigurationRoutes)
                {
                    var isIndexStepSet = false;
                    foreach (var step in route.Items)
                        if (step is StatusStep)
                        {
                            if ((step as StatusStep).Action == BatchDocumentAction.ChangeBatchStatus)
                            {
                                var changeBatchStatus =
                                    new CustomProcessStatusStep(step as StatusStep);
                                if (changeBatchStatus.IsChangeDocumentStatusSet &&
                                    changeBatchStatus.SelectedDocumentStatus != DocumentStatus.NotIndexed)
                                {
                                    result.AddIssue(ValidationCategories.ScanProcessConfigurationIssue,
                                        Strings.GetString("STR_OS_STATUS_CHNGD_INDEX"),
                                        ValidationIssueSeverity.Warning);
                                    isIndexStepSet = true;
                                    break;
                                }
                            }

                            if ((step as StatusStep).Action == BatchDocumentAction.IndexAsync)
                                break;
                        }

                    if (isIndexStepSet)
                        break;
                }
        }

        // Collects step names only from active processes in other queues, so processes in this
        // queue are never compared. List.Contains below uses ordinal, case-sensitive equality, so
        // Review and review do not clash.
        var distinctStepNames = new List<string>();

        var otherScanQueues = await ScanQueue.GetScanQueuesAsync(Repository, cancellation)
            .ConfigureAwait(false);
        foreach (var otherScanQueue in otherScanQueues)
            if (otherScanQueue != null && otherScanQueue.ID.DatabaseID != ScanQueueID)
                foreach (var otherScanProcess in (await otherScanQueue.GetScanProcessesAsync(cancellation)
                             .ConfigureAwait(false)).Where(sp => sp.Active))
                    if (otherScanProcess.ID != ID &&
                        otherScanProcess != null && await otherScanProcess.GetHasStatusStepsAsync(cancellation)
                            .ConfigureAwait(false))
                        distinctStepNames.AddRange((await otherScanProcess.GetStatusStepsAsync(cancellation)
                            .ConfigureAwait(false)).Select(ss => ss.Name));

        var localSteps = await GetStatusStepsAsync(cancellation).ConfigureAwait(false);
        // Each local step whose name matches adds its own Error. For example, a step named Review
        // here and an active process in another queue with a Review step produce one error for
        // that step.
        foreach (var step in localSteps)
            if (distinctStepNames.Contains(step.Name))
                result.AddIssue(ValidationCategories.ScanProcessConfigurationIssue,
                    Strings.GetString("STR_UC_STATUS_STEP_NAME_DUPLICATE", step.Name),
                    ValidationIssueSeverity.Error);

        return result;
    }

    /// <summary>
    /// Does nothing for null or empty XML. IDs with no matching user group are skipped, groups
    /// already present are not added again, and existing entries remain. Any exception, including
    /// one from deserialization, is logged and ends the load, keeping the groups added before it.
    /// </summary>
    private async Task setDetailsFromXMLAsync()
    {
        if (!string.IsNullOrEmpty(ProcessDetailsXML))
            try
            {
                var processDetails = Common.XmlSerializerUtility.Deserialize<ScanQueueProcessDetails>(ProcessDetailsXML);
                var allUserGroups = await UserGroup.GetUserGroupsAsync(Repository, CancellationToken.None);
                foreach (var id in processDetails.StepGroupIDs)
                {
                    var userGroup = allUserGroups.FirstOrDefault(g => g.ID.DatabaseID == id);

                    if (userGroup != null && !_allowedSendToStepGroups.Contains(userGroup))
                        _allowedSendToStepGroups.Add(userGroup);
                }

                foreach (var id in processDetails.ProcessGroupIDs)
                {
                    var userGroup = allUserGroups.FirstOrDefault(g => g.ID.DatabaseID == id);

                    if (userGroup != null && !_allowedSendToProcessGroups.Contains(userGroup))
                        _allowedSendToProcessGroups.Add(userGroup);
                }
            }
            catch (Exception exception)
            {
                ErrorViewerWriter.Write(exception, null, LogLevel.Error);
            }
    }
}
