/*
 * Represents a capture queue as a repository item backed by one scanqueue data row. It exposes the
 * row's columns, and single bits of several flag words, as bindable properties; every setter goes
 * through SetDataObjectProperty with a shared change argument from the nested BindingEventArgs.
 * Links to capture processes, document types and user groups live in the repository's relationship
 * manager. The attach and detach methods change that link first, then queue the matching
 * repository command, then raise an event. Creation and deletion run fixed sequences of repository
 * calls, and PostInitializeAsync loads the disk groups so that SelectedDiskGroup matches the
 * stored disk group number.
 */
using Meldanix.Common;
using Meldanix.Common.Acquisition;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Commands.CaptureProcessDesigner;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using FenteLor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using static Meldanix.Configuration.Repository.Items.Helpers.PropertyHelper;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Represents a capture queue
	/// </summary>
	[RepositoryItem(RepositoryItemType.ScanQueue)]
	public class ScanQueue : RepositoryItem<scanqueue>, IUserGroupAccess
	{
		/// <summary>
		/// These static accessors are handed to the base constructor so the generic base can read
		/// and write the row's ID (queuenum) and name (queuename) without knowing the row type.
		/// </summary>
		private static readonly Func<scanqueue, long> fnGetID = o => o.queuenum;
		private static readonly Action<scanqueue, long> fnSetID = (o, v) => o.queuenum = v;
		private static readonly Func<scanqueue, string> fnGetName = o => o.queuename;
		private static readonly Action<scanqueue, string> fnSetName = (o, v) => o.queuename = v;

		/// <summary>
		/// Cached disk group matching dataObject.diskgroupnum; it is filled only by
		/// PostInitializeAsync or by the SelectedDiskGroup setter.
		/// </summary>
		private DiskGroup _selectedDiskGroup;
		/// <summary>
		/// Starts at 1 and lives only in this object; it is not stored in the data row.
		/// </summary>
		private int _keywordCount = 1;
		/// <summary>
		/// Stays empty unless PostInitializeAsync sees a disk group number greater than zero.
		/// </summary>
		private IEnumerable<DiskGroup> _allDiskGroups = Enumerable.Empty<DiskGroup>();

		/// <summary>
		/// Because the Obsolete error flag is true, a direct `new ScanQueue(...)` in source fails
		/// to compile; CreateScanQueueAsync builds instances through
		/// RepositoryItemFactory.CreateAsync instead.
		/// </summary>
		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public ScanQueue(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
		    : base(repository, itemType, itemData, (string)scanqueue.Columns.QUEUENUM, (string)scanqueue.Columns.QUEUENAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}

		/// <summary>
		/// The raw flag words are exposed so that BindingEventArgs can name them as the changed
		/// property when a single bit is toggled through the bool properties below.
		/// </summary>
		public long RawScanFlags1 => dataObject.scanflags;

		public long RawScanFlags3 => dataObject.scanflags3;

		public long RawScanFlags4 => dataObject.scanflags4;

		public long RawScanFlags5 => dataObject.scanflags5;

		public long RawScanFlags7 => dataObject.scanflags7;

		/// <summary>
		/// True when the CustomCaptureProcess bit is set in scanflags7. CreateScanQueueAsync sets
		/// this bit on every queue it creates, and ValidateOverrideAsync checks active processes
		/// only when it is true.
		/// </summary>
		public bool CustomScanProcess => FlagUtility.IsFlagSet(RawScanFlags7, ScanFlags7.CustomCaptureProcess);

		public string ScanQueueName
		{
			get
			{
				return dataObject.queuename;
			}
			set
			{
				// Name is assigned unconditionally. The row's queuename goes through
				// SetDataObjectProperty with a current-culture, case-insensitive comparison, so a
				// case-only rename such as "Intake" to "INTAKE" is compared as equal for the row.
				Name = value;
				SetDataObjectProperty(dataObject.queuename, value, StringComparison.CurrentCultureIgnoreCase, v => dataObject.queuename = v, BindingEventArgs.ScanQueueName);
			}
		}

		public long DiskGroupNum
		{
			get { return dataObject.diskgroupnum; }
			set
			{
				// No range check is made here; the SelectedDiskGroup setter also writes through
				// this property.
				SetDataObjectProperty(dataObject.diskgroupnum, value, v => dataObject.diskgroupnum = v, BindingEventArgs.DiskGroupNum);
			}
		}

		public bool IsLogKeywordModifications
		{
			get { return FlagUtility.IsFlagSet(dataObject.scanflags5, ScanFlags5.LogRevisionOnBatchCommit); }
			set
			{
				// The current bit is compared with the new value. The callback rewrites the whole
				// scanflags5 word through SetFlag, so other bits in the word are kept, and the
				// notification names the raw word ScanFlags5 rather than this bool property.
				SetDataObjectProperty(FlagUtility.IsFlagSet(dataObject.scanflags5, ScanFlags5.LogRevisionOnBatchCommit), value, v =>
					dataObject.scanflags5 = FlagUtility.SetFlag(dataObject.scanflags5, ScanFlags5.LogRevisionOnBatchCommit, v), BindingEventArgs.ScanFlags5);
			}
		}

		public bool IsAutoSaveRotateSet
		{
			get { return FlagUtility.IsFlagSet(dataObject.scanflags, ScanFlags1.Rotate); }
			set
			{
				// Same pattern on scanflags. The rotate, auto-commit and workflow-on-commit
				// properties all raise ScanFlags1, so a listener cannot tell from the argument
				// alone which bit changed.
				SetDataObjectProperty(FlagUtility.IsFlagSet(dataObject.scanflags, ScanFlags1.Rotate), value, v =>
					dataObject.scanflags = FlagUtility.SetFlag(dataObject.scanflags, ScanFlags1.Rotate, v), BindingEventArgs.ScanFlags1);
			}
		}

		public bool IsAutoCommitSet
		{
			get { return FlagUtility.IsFlagSet(dataObject.scanflags, ScanFlags1.AutoCommit); }
			set
			{
				SetDataObjectProperty(FlagUtility.IsFlagSet(dataObject.scanflags, ScanFlags1.AutoCommit), value, v =>
					dataObject.scanflags = FlagUtility.SetFlag(dataObject.scanflags, ScanFlags1.AutoCommit, v), BindingEventArgs.ScanFlags1);
			}
		}

		public bool IsDelayMigrationSet
		{
			get { return FlagUtility.IsFlagSet(dataObject.scanflags3, ScanFlags3.DelayMigrationCommit); }
			set
			{
				// Same bit-toggle pattern on scanflags3, raising ScanFlags3.
				SetDataObjectProperty(FlagUtility.IsFlagSet(dataObject.scanflags3, ScanFlags3.DelayMigrationCommit), value, v =>
					dataObject.scanflags3 = FlagUtility.SetFlag(dataObject.scanflags3, ScanFlags3.DelayMigrationCommit, v), BindingEventArgs.ScanFlags3);
			}
		}

		public bool IsThumbnailCommitSet
		{
			get { return FlagUtility.IsFlagSet(dataObject.scanflags4, ScanFlags4.AutoCommitThumbnails); }
			set
			{
				// Same bit-toggle pattern on scanflags4, raising ScanFlags4.
				SetDataObjectProperty(FlagUtility.IsFlagSet(dataObject.scanflags4, ScanFlags4.AutoCommitThumbnails), value, v =>
					dataObject.scanflags4 = FlagUtility.SetFlag(dataObject.scanflags4, ScanFlags4.AutoCommitThumbnails, v), BindingEventArgs.ScanFlags4);
			}
		}

		public bool IsInitiateWorkflowOnCommitSet
		{
			get { return FlagUtility.IsFlagSet(dataObject.scanflags, ScanFlags1.InitiateWorkflowOnCommit); }
			set
			{
				SetDataObjectProperty(FlagUtility.IsFlagSet(dataObject.scanflags, ScanFlags1.InitiateWorkflowOnCommit), value, v =>
					dataObject.scanflags = FlagUtility.SetFlag(dataObject.scanflags, ScanFlags1.InitiateWorkflowOnCommit, v), BindingEventArgs.ScanFlags1);
			}
		}

		/// <summary>
		/// A plain field with no change notification and no repository command, unlike the
		/// row-backed properties.
		/// </summary>
		public int KeywordCount
		{
			get { return _keywordCount; }
			set
			{
				_keywordCount = value;
			}
		}

		/// <summary>
		/// Backed by the row's maxqitems column.
		/// </summary>
		public long UncommittedCount
		{
			get { return dataObject.maxqitems; }
			set
			{
				SetDataObjectProperty(dataObject.maxqitems, value, v => dataObject.maxqitems = v, BindingEventArgs.UncommittedCount);
			}
		}

		public string AutoNameString
		{
			get { return dataObject.autonamestring; }
			set
			{
				// Uses a case-sensitive current-culture comparison, unlike ScanQueueName, so a
				// change only in letter case counts as a change. New queues start with the pattern
				// "%D - %U".
				SetDataObjectProperty(dataObject.autonamestring, value, StringComparison.CurrentCulture, v => dataObject.autonamestring = v, BindingEventArgs.AutoNameString);
			}
		}

		/// <summary>
		/// Asks the relationship manager whether any child exists under the queue-to-process key
		/// without loading the children.
		/// </summary>
		public Task<bool> GetHasScanProcessesAsync(CancellationToken cancellation)
		{
			return Repository.RelationshipManager.HasAnyChildrenAsync(this, RelationshipKeys.Scanning.ScanQueue.ScanProcess, cancellation);
		}

		/// <summary>
		/// Synchronous read of the process children; attach, detach, ActiveProcessStatusSteps and
		/// the delete check all go through it.
		/// </summary>
		public IEnumerable<ScanProcess> ScanProcesses
		{
			get { return Repository.RelationshipManager.GetChildren<ScanProcess>(this, RelationshipKeys.Scanning.ScanQueue.ScanProcess); }
		}

		public Task<IEnumerable<ScanProcess>> GetScanProcessesAsync(CancellationToken cancellation)
		{
			return Repository.RelationshipManager.GetChildrenAsync<ScanProcess>(this, RelationshipKeys.Scanning.ScanQueue.ScanProcess, cancellation);
		}

		public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation)
		{
			return Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.Scanning.ScanQueue.UserGroup, cancellation);
		}

		/// <summary>
		/// Helper routine that determines which Keyword Types should be assigned
		/// for display based on current scan queue configuration.
		/// </summary>
		public async Task<IEnumerable<KeywordType>> GetAssignedKeywordTypes()
		{
			// Runs with CancellationToken.None, so the caller cannot cancel the lookup.
			IEnumerable<DocumentType> docTypes = await GetAssignedDocumentTypesAsync(CancellationToken.None);

			if (EnumerableUtils.HasItems(docTypes))
			{
				// Keyword types are keyed by DatabaseID so each is kept once, and the first
				// instance seen wins. Example: doc type A has types 5 and 7, and doc type B's
				// record type holds 7 and 9; the result then has three entries, 5, 7 and 9.
				Dictionary<long, KeywordType> uniqueKeywordTypeIDs = new Dictionary<long, KeywordType>();

				foreach (DocumentType docTypeToScan in docTypes)
				{
					// get keywords directly associated with the doc type
					foreach (KeywordType keyType in docTypeToScan.AssignedKeywordTypes)
					{
						if (!uniqueKeywordTypeIDs.ContainsKey(keyType.DatabaseID))
						{
							uniqueKeywordTypeIDs.Add(keyType.DatabaseID, keyType);
						}
					}

					// get keywords from the list of keyword sets/records associated with the doc type
					foreach (KeywordRecordType keywordRecordType in docTypeToScan.KeywordRecordTypes)
					{
						// Keyword types reached through the record types are merged into the same
						// dictionary as the direct ones.
						foreach (KeywordType keyType in keywordRecordType.keywordTypes)
						{
							if (!uniqueKeywordTypeIDs.ContainsKey(keyType.DatabaseID))
							{
								uniqueKeywordTypeIDs.Add(keyType.DatabaseID, keyType);
							}
						}
					}
				}

				return uniqueKeywordTypeIDs.Values;
			}

			// With no assigned document types the result is an empty sequence, never null.
			return Enumerable.Empty<KeywordType>();
		}

		public Task<IEnumerable<DocumentType>> GetAssignedDocumentTypesAsync(CancellationToken cancellation)
		{
			return Repository.RelationshipManager.GetChildrenAsync<DocumentType>(this, RelationshipKeys.Scanning.ScanQueue.DocumentType, cancellation);
		}

		public Task<RepositoryItemList<DocumentType>> GetAllDocumentTypesAsync()
		{
			return Repository.GetAllItemsAsync<DocumentType>(RepositoryItemType.DocumentType);
		}

		public IEnumerable<StatusStep> ActiveProcessStatusSteps
		{
			get
			{
				// With no active process this returns an empty sequence. With more than one,
				// SingleOrDefault throws InvalidOperationException, which is the state
				// ValidateOverrideAsync reports as multiple active processes.
				ScanProcess activeProcess = ScanProcesses.Where(sp => sp.Active).SingleOrDefault();
				if (activeProcess != null)
				{
					return activeProcess.StatusSteps;
				}

				return Enumerable.Empty<StatusStep>();
			}
		}

		public Task<RepositoryItemList<DiskGroup>> GetAllDiskGroupsAsync()
		{
			return Repository.GetAllItemsAsync<DiskGroup>(RepositoryItemType.DiskGroup);
		}

		public DiskGroup SelectedDiskGroup
		{
			get
			{
				return _selectedDiskGroup;
			}
			set
			{
				_selectedDiskGroup = value;
				// Copies the group's database ID into DiskGroupNum so the row and the cached group
				// agree and a change notification is raised.
				DiskGroupNum = _selectedDiskGroup.ID.DatabaseID;
			}
		}

		public IEnumerable<DiskGroup> AllDiskGroups
		{
			get
			{
				return _allDiskGroups;
			}
		}

		#region event types

		/// <summary>
		/// Each ID is registered once, when this nested class is first initialized; GetEventManager
		/// uses these IDs to find the per-event manager.
		/// </summary>
		private static class EventTypes
		{
			public static readonly int ScanQueueAttached = RepositoryItem.RegisterRepositoryItemEvent();
			public static readonly int ScanQueueDetached = RepositoryItem.RegisterRepositoryItemEvent();
		}

		#endregion

		public RepositoryItemWeakAsyncEventManager<ScanQueueEventArgs> ScanQueueAttachedEvent => GetEventManager<ScanQueueEventArgs>(EventTypes.ScanQueueAttached);

		public RepositoryItemWeakAsyncEventManager<ScanQueueEventArgs> ScanQueueDetachedEvent => GetEventManager<ScanQueueEventArgs>(EventTypes.ScanQueueDetached);

		public static async Task<ScanQueue> CreateScanQueueAsync(Repository repository, string scanQueueName, long diskGroupNum, CancellationToken cancellation)
		{
			RepositoryItemData data = new RepositoryItemData();
			// The new row gets a freshly allocated queue number and starts with only the
			// CustomCaptureProcess bit set in scanflags7.
			data.AddDataObject(new scanqueue
			{
				queuenum = repository.AllocateNewID(RepositoryItemType.ScanQueue),
				queuename = scanQueueName,
				diskgroupnum = diskGroupNum,
				autonamestring = "%D - %U",
				scanflags7 = (long)ScanFlags7.CustomCaptureProcess
			});

			// The order is: create the item through the factory, call OnCreated, add it to the
			// repository, then queue its create command. The default process comes after all of
			// these.
			ScanQueue newScanQueue = await RepositoryItemFactory.CreateAsync<ScanQueue>(repository, RepositoryItemType.ScanQueue, data, cancellation);
			newScanQueue.OnCreated();

			await repository.AddRepositoryItemAsync(newScanQueue);
			await newScanQueue.AddCreateItemRepositoryCommandAsync();

			// create default process
			await ScanProcess.CreateDefaultScanProcessAsync(repository, newScanQueue.DatabaseID, scanQueueName + " 1", true, cancellation);

			return newScanQueue;
		}

		public async Task AttachDocumentTypeScanQueueAsync(DocumentType documentType)
		{
			// If the link already exists, this throws before any process, command or event is
			// touched.
			if (!await Repository.RelationshipManager.TryAddChildAsync(this, documentType, RelationshipKeys.Scanning.ScanQueue.DocumentType))
			{
				throw new Exception(string.Format("Scan Queue {0} already contains Document Type {1}", Name, documentType.Name));
			}

			// Every process of the queue also receives the document type; the add command is then
			// queued and the attached event fires.
			foreach (ScanProcess scanProcess in ScanProcesses)
			{
				scanProcess.AddDocumentTypeToProcess(documentType);
			}

			await AddAddDocumentTypeToScanQueueRepositoryCommandAsync(documentType, CancellationToken.None).ConfigureAwait(false);
			await ScanQueueAttachedEvent.FireEventAsync(this, new ScanQueueEventArgs(this, documentType));
		}

		public async Task DetachDocumentTypeScanQueueAsync(DocumentType documentType)
		{
			// Build a dictionary of all the processes and their selected document type id
			Dictionary<long, long> selectedDocumentTypes = new Dictionary<long, long>();
			// Each process's selected document type is recorded before the link is removed, so the
			// comparison below uses the selection as it stood before the detach. Dictionary.Add
			// throws if two processes share a database ID.
			foreach (ScanProcess scanProcess in ScanProcesses)
			{
				selectedDocumentTypes.Add(scanProcess.DatabaseID, scanProcess.SelectedDocumentType.DatabaseID);
			}

			if (!await Repository.RelationshipManager.RemoveChildAsync(this, documentType, RelationshipKeys.Scanning.ScanQueue.DocumentType))
			{
				throw new Exception(string.Format("Scan Queue {0} cannot remove Document Type {1}", Name, documentType.Name));
			}

			foreach (ScanProcess scanProcess in ScanProcesses)
			{
				// Example: if process 12 had document type 40 selected and type 40 is being
				// detached, this flag is true for process 12 only.
				bool isSelectedDocType = (documentType.DatabaseID == selectedDocumentTypes[scanProcess.DatabaseID]);
				scanProcess.RemoveDocumentTypeFromProcess(documentType, isSelectedDocType);
			}

			await AddRemoveDocumentTypeFromScanQueueRepositoryCommandAsync(documentType, CancellationToken.None).ConfigureAwait(false);
			await ScanQueueDetachedEvent.FireEventAsync(this, new ScanQueueEventArgs(this, documentType));
		}

		internal static async Task DeleteAsync(ScanQueue scanQueue)
		{
			Repository repository = scanQueue.Repository;

			// Every descendant that is not itself a ScanQueue is removed from the repository
			// first. The queue is removed after them, and its delete command is queued last.
			RepositoryItem[] descendants = (await scanQueue.GetDecendantsAsync(CancellationToken.None))
				.Where(d => d.GetType() != typeof(ScanQueue))
				.ToArray();

			foreach (RepositoryItem item in descendants)
			{
				await repository.RemoveRepositoryItemAsync(item, CancellationToken.None);
			}

			await repository.RemoveRepositoryItemAsync(scanQueue, CancellationToken.None);
			// add cmd to delete item

			await scanQueue.AddDeleteItemRepositoryCommandAsync();
		}

		/// <summary>
		/// Deletes a Scan Queue from the Repository
		/// </summary>
		public static async Task DeleteScanQueueAsync(ScanQueue queueToRemove)
		{
			// The check runs before anything is changed, so a refused delete leaves the queue
			// intact.
			if (queueToRemove.ScanProcesses.Any(sp => sp.DoesScanProcessHaveObnoNiaSets()))
			{
				throw new Exception(string.Format("Capture Queue {0} cannot be deleted because it contains uncommitted batches", queueToRemove.ScanQueueName));
			}

			Repository repository = queueToRemove.Repository;

			// The teardown order is: detach user groups, detach document types (which also updates
			// the processes and queues commands), deactivate and delete each process, remove the
			// queue, then queue its delete command.
			IEnumerable<UserGroup> allUserGroups = await queueToRemove.GetUserGroupsWithAccessAsync(CancellationToken.None);
			foreach (UserGroup usrGroup in allUserGroups)
			{
				await queueToRemove.DetachUserGroupAsync(usrGroup, CancellationToken.None);
			}

			IEnumerable<DocumentType> assignedDocumentTypes = await queueToRemove.GetAssignedDocumentTypesAsync(CancellationToken.None);
			foreach (DocumentType docType in assignedDocumentTypes)
			{
				await queueToRemove.DetachDocumentTypeScanQueueAsync(docType);
			}

			IEnumerable<ScanProcess> queueProcesses = await queueToRemove.GetScanProcessesAsync(CancellationToken.None);
			foreach (ScanProcess process in queueProcesses)
			{
				// Each process is marked inactive before ScanProcess.DeleteScanProcessAsync is
				// called on it.
				process.Active = false;
				await ScanProcess.DeleteScanProcessAsync(process);
			}

			await repository.RemoveRepositoryItemAsync(queueToRemove);
			// add cmd to delete item
			await queueToRemove.AddDeleteItemRepositoryCommandAsync();

		}

		/// <summary>
		/// Any change to an existing queue queues an update command; changeType and propertyName
		/// are not looked at.
		/// </summary>
		protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
		{
			return AddUpdateItemRepositoryCommandAsync(this);
		}

		protected internal async override Task PostInitializeAsync(CancellationToken cancellation)
		{
			// get disk groups when the Scan Queue DataObject is finally interpreted from repo or from rclient
			if (dataObject != null && dataObject.diskgroupnum > 0)
			{
				_allDiskGroups = await GetAllDiskGroupsAsync();
				_selectedDiskGroup = _allDiskGroups.FirstOrDefault(dg => dg.DatabaseID == dataObject.diskgroupnum);
			}

			await base.PostInitializeAsync(cancellation);
		}

		/// <summary>
		/// Defers unchanged to the base serialization.
		/// </summary>
		protected override Task<bool> CommandSerializeOverrideAsync(ClientRepositoryCommandData command, CancellationToken cancellation)
		{
			return base.CommandSerializeOverrideAsync(command, cancellation);
		}

		public static Task<RepositoryItemList<ScanQueue>> GetScanQueuesAsync(Repository repository)
		{
			return repository.GetAllItemsAsync<ScanQueue>(RepositoryItemType.ScanQueue);
		}

		public static Task<RepositoryItemList<ScanQueue>> GetScanQueuesAsync(Repository repository, CancellationToken cancellation)
		{
			return repository.GetAllItemsAsync<ScanQueue>(RepositoryItemType.ScanQueue, cancellation);
		}

		/// <summary>
		/// Returns null rather than throwing when the repository holds no queue with this ID.
		/// </summary>
		public static ScanQueue FromID(Repository repository, ItemID id)
		{
			ScanQueue item;
			if (repository.TryGetRepositoryItem<ScanQueue>(id, out item))
			{
				return item;
			}

			return null;
		}

		public static Task<ScanQueue> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
		{
			return repository.TryGetRepositoryItemAsync<ScanQueue>(id, cancellation);
		}

		/// <summary>
		/// Returns the first queue the repository matches by name, or null.
		/// </summary>
		public static ScanQueue FromName(Repository repository, string name)
		{
			ScanQueue item;
			if (repository.TryGetFirstItem<ScanQueue>(name, RepositoryItemType.ScanQueue, out item))
			{
				return item;
			}

			return null;
		}

		/// <summary>
		/// Returns the first matching step for the sequences defined for the queue.
		/// </summary>
		/// <param name="action">The batch document action type.</param>
		public BatchDocumentStepSettings GetDefaultStepSettings(BatchDocumentAction action)
		{
			// The default steps are read from the item data. The first step whose action type
			// equals the action's int value is used, or null if there is none.
			IEnumerable<DefaultScanQueueStepInfo> defaultSteps = this.RepositoryItemData.GetObject<List<DefaultScanQueueStepInfo>>();
			var foundStep = defaultSteps?.FirstOrDefault(step => step.BatchDocumentActionType == (int)action);

			// The settings are deep-cloned, so setting Action, or any edit by the caller, does not
			// change the stored step.
			BatchDocumentStepSettings settings = foundStep?.Settings?.DeepClone();
			if (settings != null)
			{
				settings.Action = action;
			}

			return settings;
		}

		public override async Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation)
		{
			IEnumerable<IRepositoryItem> result = Enumerable.Empty<IRepositoryItem>();
			// Relationship types other than the two handled below yield an empty sequence.
			switch (relationshipType)
			{
				case RepositoryItemRelationshipType.IndexSequence:
					// Uses FirstOrDefault, so several active processes do not throw here, unlike
					// ActiveProcessStatusSteps.
					ScanProcess process = (await GetScanProcessesAsync(cancellation)).Where(sp => sp.Active).FirstOrDefault();
					if (process != null)
					{
						result = await process.GetStatusStepsAsync(cancellation);
					}
					break;
				case RepositoryItemRelationshipType.CaptureProcess:
					result = await GetScanProcessesAsync(cancellation);
					break;
			}

			return result;
		}

		#region Process

		/// <summary>
		/// Only the relationship is added; unlike the document type and user group attach methods,
		/// no repository command is queued and no event is raised.
		/// </summary>
		public async Task AttachScanProcessAsync(ScanProcess scanProcess, CancellationToken cancellation)
		{
			if (!await Repository.RelationshipManager.TryAddChildAsync(this, scanProcess, RelationshipKeys.Scanning.ScanQueue.ScanProcess, cancellation))
			{
				throw new Exception(string.Format("Scan Queue {0} already contains Capture Process {1}", Name, scanProcess.Name));
			}
		}

		/// <summary>
		/// Synchronous removal that throws if the process was not a child of this queue.
		/// </summary>
		public void DetachScanProcess(ScanProcess scanProcess)
		{
			if (!Repository.RelationshipManager.RemoveChild(this, scanProcess, RelationshipKeys.Scanning.ScanQueue.ScanProcess))
			{
				throw new Exception(string.Format("Scan Queue {0} does not contain Capture Process {1}", Name, scanProcess.Name));
			}
		}

		#endregion

		protected override async Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
		{
			ValidationResultImpl result = new ValidationResultImpl();

			if (this.CustomScanProcess)
			{
				// Active processes are counted only for queues using a custom capture process.
				// Both zero and more than one are reported as configuration issues, so exactly one
				// active process passes.
				int activeProcessCount = (await this.GetScanProcessesAsync(cancellation)).Where(process => process.Active).Count();

				if (activeProcessCount == 0)
				{
					result.AddIssue(ValidationCategories.ScanProcessConfigurationIssue, Strings.GetString("STR_OS_SCAN_QUEUE_NO_ACTIVE_PROCESS"));
				}
				else if (activeProcessCount > 1)
				{
					result.AddIssue(ValidationCategories.ScanProcessConfigurationIssue, Strings.GetString("STR_OS_SCAN_QUEUE_MULTIPLE_ACTIVE_PROCESSES"));
				}
			}

			return result;
		}

		#region Commands

		protected Task AddAddDocumentTypeToScanQueueRepositoryCommandAsync(DocumentType documentType, CancellationToken cancellation)
		{
			// Each command carries this queue's item type, the queue and the document type.
			return Repository.AddCommandAsync(new AddDocumentTypeToScanQueueRepositoryCommand(RepositoryItemType, this, documentType), cancellation);
		}

		protected Task AddRemoveDocumentTypeFromScanQueueRepositoryCommandAsync(DocumentType documentType, CancellationToken cancellation)
		{
			return Repository.AddCommandAsync(new RemoveDocumentTypeFromScanQueueRepositoryCommand(RepositoryItemType, this, documentType), cancellation);
		}

		#endregion		
		/// <summary>
		/// The order is: relationship, then command, then the synchronous UserGroupAttached event.
		/// A duplicate link throws before the command or event.
		/// </summary>
		public async Task AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
		{
			if (!await Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.Scanning.ScanQueue.UserGroup, CancellationToken.None))
			{
				throw new Exception(string.Format("Scan Queue {0} already contains User Group {1}", Name, userGroup.Name));
			}

			await AddAddUserGroupToItemRepositoryCommandAsync(userGroup, CancellationToken.None).ConfigureAwait(false);
			OnUserGroupAttached(userGroup);
		}

		/// <summary>
		/// This is a plain .NET event raised synchronously, unlike the weak async managers used for
		/// the document type events.
		/// </summary>
		public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;

		protected void OnUserGroupAttached(UserGroup userGroup)
		{
			UserGroupAttached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
		}

		/// <summary>
		/// Mirrors AttachUserGroupAsync; a failed removal throws before the RemoveUserGroupCommand
		/// is queued or the event is raised.
		/// </summary>
		public async Task DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
		{
			if (!await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.Scanning.ScanQueue.UserGroup, CancellationToken.None))
			{
				throw new Exception(string.Format("Scan Queue {0} cannot remove User Group {1}", Name, userGroup.Name));
			}

			await Repository.AddCommandAsync(new RemoveUserGroupCommand(RepositoryItemType, this, userGroup), cancellation);

			OnUserGroupDetached(userGroup);
		}

		public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;

		protected void OnUserGroupDetached(UserGroup userGroup)
		{
			UserGroupDetached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
		}
		#region BindingEventArgs

		/// <summary>
		/// The static change arguments are built once from property expressions and shared by all
		/// queues. The raw flag entries serve every bool property stored in that flag word.
		/// </summary>
		public class BindingEventArgs : RepositoryItemBindingEventArgs
		{			
			public BindingEventArgs()
			{
			}
			
			public static readonly PropertyChangedEventArgs AutoNameString = CreateEventArg<ScanQueue, string>(o => o.AutoNameString);
			public static readonly PropertyChangedEventArgs ScanFlags1 = CreateEventArg<ScanQueue, long>(o => o.RawScanFlags1);
			public static readonly PropertyChangedEventArgs ScanFlags3 = CreateEventArg<ScanQueue, long>(o => o.RawScanFlags3);
			public static readonly PropertyChangedEventArgs ScanFlags4 = CreateEventArg<ScanQueue, long>(o => o.RawScanFlags4);
			public static readonly PropertyChangedEventArgs ScanFlags5 = CreateEventArg<ScanQueue, long>(o => o.RawScanFlags5);
			public static readonly PropertyChangedEventArgs ScanQueueName = CreateEventArg<ScanQueue, string>(sq => sq.ScanQueueName);
			public static readonly PropertyChangedEventArgs DiskGroupNum = CreateEventArg<ScanQueue, long>(sq => sq.DiskGroupNum);
			public static readonly PropertyChangedEventArgs UncommittedCount = CreateEventArg<ScanQueue, long>(sq => sq.UncommittedCount);
		}

		#endregion
	}
}
