using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Diff;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Schema = FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	/// <actionorrule>WFActionOrRule</actionorrule>
	/// <summary>
	/// A task is primarily used to perform a task type in OnBase.  Common implementations of this class are the <see cref="WFAction" /> and the <see cref="WFRule" /> classes.
	/// </summary>
	/// <seealso cref="WFAction" />
	/// <seealso cref="WFRule" />
	/// <seealso cref="T:Meldanix.Common.Core.Repository.Items.IDataObjectRepositoryItem{T}" />
	/// <seealso cref="T:Meldanix.Common.Core.Repository.Items.ISerializableRepositoryItem" />
	/// <seealso cref="T:Meldanix.Configuration.Repository.Items.Interfaces.IActionOrRule" />
	/// <seealso cref="T:Meldanix.Configuration.Repository.Items.Interfaces.ITaskItem" />
	[RepositoryItemScopedTo(Common.Core.Repository.RepositoryItemType.WFLifeCycle)]
	[RepositoryItemScopedTo(Common.Core.Repository.RepositoryItemType.WFTaskList)]
	[RepositoryItemScopedTo(Common.Core.Repository.RepositoryItemType.WFSystemTask)]
	[RepositoryItemScopedTo(Common.Core.Repository.RepositoryItemType.WFApiTask)]
	[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Interfaces.IActionOrRule", Justification = "Repetition is intentional.")]
	// SDK Documented - when changing any names or parameters of public methods, properties, or types
	// - update SDK documentation and usages (e.g. task type config services, sample apls, etc).
	public abstract partial class WFActionOrRule<Tdataobject> : RepositoryItem<Tdataobject>, Interfaces.IActionOrRule, Interfaces.ITaskItem, Interfaces.ILifeCycleScope where Tdataobject : Meldanix.Data.DataObject, new()
	{
		#region Private Members

		private static HashSet<Guid> _unsupportedCoreTaskTypes = new HashSet<Guid>();

		private EventHandler? _configurationBeforeChangedEventHandler;
		private EventHandler<TaskConfigurationChangedEventArgs>? _configurationChangedEventHandler;
		private ITaskConfiguration? _configuration;

		/// <summary>
		/// Guards the lazy load of the task configuration.
		/// </summary>
		private readonly object SyncRoot = new object();
		private bool? _isUnity = null;

		#endregion

		#region Constructors

		static WFActionOrRule()
		{
			_unsupportedCoreTaskTypes.Add(WorkflowUtils.GetActionTypeID(ActionType.ADO_Action));
			_unsupportedCoreTaskTypes.Add(WorkflowUtils.GetActionTypeID(ActionType.DA_Connect1));
			_unsupportedCoreTaskTypes.Add(WorkflowUtils.GetActionTypeID(ActionType.DA_Execut1));
			_unsupportedCoreTaskTypes.Add(WorkflowUtils.GetActionTypeID(ActionType.DA_Discon1));
		}

		protected WFActionOrRule(
			Repository repository,
			Meldanix.Common.Core.Repository.RepositoryItemType itemType,
			RepositoryItemData itemData,
			string idColumnName,
			string nameColumnName,
			Func<Tdataobject, long> fnGetID,
			Action<Tdataobject, long> fnSetID,
			Func<Tdataobject, string> fnGetName,
			Action<Tdataobject, string> fnSetName) : base(repository, itemType, itemData, idColumnName, nameColumnName, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}

		#endregion

		#region Instance Properties

		/// <summary>
		/// The identifier of the task type which defines task behavior.
		/// </summary>
		public abstract System.Guid TaskTypeID { get; }

		/// <summary>
		/// Gets life cycle
		/// </summary>
		/// <returns>Returns a WFLifeCycle, or null if there is no scope</returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Interfaces.IActionOrRule", Justification = "Repetition is intentional.")]
		public WFLifeCycle LifeCycle => WFLifeCycle.FromID(Repository, LifeCycleID);

		/// <summary>
		/// Gets the life cycle asynchronously.
		/// </summary>
		/// <returns>Returns a task that, when resolved, returns the WFLifeCycle, or null if there is no scope</returns>
		public Task<WFLifeCycle?> GetLifeCycleAsync(CancellationToken cancellation = default)
		{
			return WFLifeCycle.FromIDAsync(Repository, LifeCycleID, cancellation);
		}

		/// <summary>
		/// Synchronously returns a task that when completed indicates whether this task is used in multiple logical gate locations. 
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Interfaces.IActionOrRule", Justification = "Repetition is intentional.")]
		public NotifyTaskCompletion<bool> IsUsedInMultipleLocationsAsync => new NotifyTaskCompletion<bool>(GetIsUsedInMultipleLocationsAsync(CancellationToken.None));

		/// <summary>
		/// The identifier of a life cycle.
		/// </summary>
		public abstract Common.Core.Configuration.ItemID LifeCycleID { get; }

		/// <summary>
		/// Gets the scoped-to items for the task
		/// </summary>
		/// <returns></returns>
		public abstract Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation);

		/// <summary>
		/// Gets the repository item under which the task is scoped.
		/// </summary>
		/// <returns>Returns a task that, when resolved, returns null if not scoped under a repository item.</returns>
		public abstract Task<RepositoryItem?> GetScopedUnderAsync(CancellationToken cancellation = default);

		/// <summary>
		/// Specifies whether the execution of the task is logged to the Meldanix/OnBase/WorkflowTask AuditPath key of the registry.
		/// </summary>
		public abstract bool LogExecution { get; set; }

		/// <summary>
		/// Retrieves the version number of the repository at the time this configuration was saved
		/// </summary>
		public abstract long ConfiguredWithVersion { get; }

		/// <summary>
		/// Gets the ID of scoped API task on which the task exists
		/// </summary>
		public abstract ItemID ApiTaskID { get; }

		/// <summary>
		/// Sets the specified task type ID. The task type ID defines the behavior of the task.
		/// </summary>
		/// <param name="id">The new task type ID of the task.</param>
		/// <param name="path">
		/// The repository path which contains the task.  This is used to generate a new task configuration.
		/// </param>
		public abstract Task SetTaskTypeIDAsync(System.Guid id, RepositoryPath? path = null);

		/// <summary>
		/// Sets the specified task type ID, optionally creating a new task configuration.
		/// </summary>
		protected abstract Task SetTaskTypeIDAsync(System.Guid id, RepositoryPath? path = null, bool createNewTaskConfiguration = true);

		public bool IsUnity
		{
			get
			{
				// The cached answer avoids a blocking repository lookup. Only the first call runs
				// IsUnityAsync synchronously.
				if (_isUnity != null)
				{
					return _isUnity.Value;
				}

				return AsyncUtils.RunSynchronously(() => IsUnityAsync());
			}
		}

		public async Task<bool> IsUnityAsync(CancellationToken cancellation = default)
		{
			if (_isUnity == null)
			{
				bool isUnity = await RepositoryUtils.IsUnityAsync(this);
				_isUnity = isUnity;
			}

			// The value is set just above, so GetValueOrDefault returns the cached result.
			return _isUnity.GetValueOrDefault();
		}

		/// <summary>
		/// Specifies the type of work item on which this task operates.  This is typically for WFActions, for WFRules use GetContentTypeAsync() otherwise always returns WorkItemType.Undefined.
		/// </summary>
		/// <exception cref="System.NotSupportedException">May throw an exception if content type is not supported for a specific task</exception>
		public WorkItemType ContentType => AsyncUtils.RunSynchronously(() => GetContentTypeAsync());

		/// <summary>
		/// Gets the content type. If content type is FDF or PDF, returns PDF. If content type is txt, returns ASCII8. If content type is rtf, returns Rich Text Format Document.  For all other cases the same value as ContentType is returned.
		/// </summary>
		/// <exception cref="System.NotSupportedException">May throw an exception if content type is not supported for a specific task</exception>
		public virtual Task<WorkItemType> GetContentTypeAsync()
		{
			return Task.FromResult(WorkItemType.Undefined);
		}

		/// <summary>
		/// Gets the content type. If content type is FDF or PDF, returns FDF or PDF, respectively.  If content type is txt, returns Text.  If content type is rtf, returns RTF.  For all other cases the same value as ContentType is returned.
		/// </summary>
		/// <exception cref="System.NotSupportedException">May throw an exception if content type is not supported for a specific task</exception>
		public virtual Task<WorkItemType> GetContentTypeAsyncDoNotConvertLegacyAsync()
		{
			return Task.FromResult(WorkItemType.Undefined);
		}

		/// <summary>
		/// Only a task that has been saved has a last-saved state to return to.
		/// </summary>
		public override bool SupportsRevertToLastSaved => ID.IsSaved;

		public override bool SupportCreatedAndLastModifiedInfo => true;

		public abstract TaskItemType TaskItemType { get; }

		#endregion

		#region Instance Methods

		/// <summary>
		/// Builds the read-only context of a task at the end of the given path: the life cycle,
		/// queue, approval queue and approval process the path passes through, and the life
		/// cycle's content types. A null path gives no context.
		/// </summary>
		public static async Task<ConfigurationContext?> CreateConfigurationContextAsync(RepositoryPath? path, CancellationToken cancellation)
		{
			if (path == null)
			{
				return null;
			}

			var context = new ConfigurationContext(path);
			foreach (IRepositoryItem item in path)
			{
				cancellation.ThrowIfCancellationRequested();
				switch (item)
				{
					case WFLifeCycle lifeCycle:
						context.LifeCycleID = lifeCycle.ID;
						context.IsUnity = lifeCycle.IsUnity;
						context.ContentTypes = new[] { lifeCycle.ContentType };
						var creators = await lifeCycle.GetContentTypeCreatorItemsAsync(cancellation).ConfigureAwait(false);
						context.ContentTypeItems = creators.Select(creator => creator.ID).ToList();
						break;
					case WFApprovalQueue approvalQueue:
						context.ApprovalQueueID = approvalQueue.ID;
						break;
					case WFQueue queue:
						context.QueueID = queue.ID;
						break;
					case WFApprovalProcess approvalProcess:
						context.ApprovalProcessID = approvalProcess.ID;
						break;
				}
			}
			context.IsReadOnly = true;
			return context;
		}

		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Interfaces.IActionOrRule", Justification = "Repetition is intentional.")]
		private async Task<bool> GetIsUsedInMultipleLocationsAsync(CancellationToken cancellation)
		{
			// More than one parent means the same task is reached from several places. Skip(1)
			// plus HasItems tests for a count of at least 2 without counting the whole sequence.
			return (await GetParentsAsync<RepositoryItem>(cancellation).ConfigureAwait(false)).Skip(1).HasItems();
		}

		/// <summary>
		/// Gets the configuration.
		/// </summary>
		/// <returns>Returns a task that, when resolved, returns the current task configuration.</returns>
		public Task<ITaskConfiguration> GetConfigurationAsync(CancellationToken cancellation = default)
		{
			// This is a double-checked lazy load. The first caller builds the configuration from
			// the stored "Configuration" element, and CreateTaskConfigurationAsync assigns
			// _configuration through ReplaceTaskConfigurationAsync. Later callers only refresh the
			// read-only flag.
			if (_configuration == null)
			{
				lock (SyncRoot)
				{
					if (_configuration == null)
					{
						// Passing false reuses the stored element and does not create a default
						// configuration or raise a modification.
						return CreateTaskConfigurationAsync(false);
					}
				}
			}

			return UpdateReadOnlyConfigurationStatusAsync();
		}

		public async Task<PropertyBagType> GetPropertyBagTypeAsync(CancellationToken cancellation)
		{
			return (await GetConfigurationAsync(cancellation).ConfigureAwait(false)).GetWFPropertyBagType();
		}

		public void SetPropertyBagType(PropertyBagType value)
		{
			// Setting the bag type needs a configuration that is already loaded. This method does
			// not load it.
			if (_configuration == null)
			{
				throw new Exception("Unable to set property bag type - the action/rule configuration is not available");
			}
			else
			{
				_configuration.SetWFPropertyBagType(value);
			}
		}

		public static bool IsTaskTypeSupportedInCore(Guid id)
		{
			// Only the four core-unsupported action types gathered in the static constructor
			// return false. Every other ID is allowed.
			return _unsupportedCoreTaskTypes.Contains(id) == false;
		}

		/// <summary>
		/// Sets the read-only state of the configuration
		/// </summary>
		public void SetReadOnly(bool readOnly)
		{
			if (_configuration is TaskConfigurationImpl taskConfigImpl)
			{
				taskConfigImpl.IsReadOnly = readOnly;
			}
		}

		private async Task<ITaskConfiguration> UpdateReadOnlyConfigurationStatusAsync()
		{
			// Only tasks scoped under another action or rule get a read-only state. It is editable
			// exactly while its life cycle is held in the lock manager. Tasks of any other scope
			// keep whatever IsReadOnly value they already have.
			if (ScopeType == WFScopeType.WFActionOrRule)
			{
				bool readOnly = true;
				WFLifeCycle? lifeCycle = await this.GetLifeCycleAsync();
				if (lifeCycle != null && Repository.LockManager.IsLocked(lifeCycle))
				{
					readOnly = false;
				}
				SetReadOnly(readOnly);
			}

			// This is reached only after a configuration was assigned, either earlier or by the
			// branch above, so the null-forgiving operator rests on that order.
			return _configuration!;
		}

		/// <summary>
		/// Gets a list of identifiers of items that this item depends on
		/// </summary>
		protected override async Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
		{
			// A set is used so that an ID referenced by several settings, relations or the
			// task-type service is reported once.
			HashSet<ItemID> list = new HashSet<ItemID>();

			// get dependencies from configuration
			ITaskConfiguration? config = await GetConfigurationAsync(cancellation).ConfigureAwait(false);

			if (config != null)
			{
				foreach (KeyValuePair<string, object> keyValuePair in config)
				{
					if (keyValuePair.Value is ItemID)
					{
						list.Add((ItemID)keyValuePair.Value);
					}
					else if (keyValuePair.Value is ItemID[])
					{
						list.AddRange((ItemID[])keyValuePair.Value);
					}
					else if (keyValuePair.Value is ItemIDOrNameWrapper && ((ItemIDOrNameWrapper)keyValuePair.Value).FieldType == Meldanix.Workflow.FieldType.ID)
					{
						list.Add(((ItemIDOrNameWrapper)keyValuePair.Value).WrappedItemID);
					}
					else if (keyValuePair.Value is ItemIDOrNameWrapper[])
					{
						foreach (ItemIDOrNameWrapper wrapper in (ItemIDOrNameWrapper[])keyValuePair.Value)
						{
							if (wrapper.FieldType == Meldanix.Workflow.FieldType.ID)
							{
								list.Add(wrapper.WrappedItemID);
							}
						}
					}
				}

				// Related Configuration dependencies
				IRelatedDocumentTaskConfiguration? relatedDocConfig = config.RelatedConfiguration as IRelatedDocumentTaskConfiguration;
				if (relatedDocConfig != null)
				{
					switch (relatedDocConfig.RelatedType)
					{
						case RelatedDocumentConfigurationType.FindByDocumentType:
							if (relatedDocConfig.DocumentTypeID != null)
							{
								list.Add(relatedDocConfig.DocumentTypeID);
							}
							list.AddRange(relatedDocConfig.CommonKeywordTypes.Select(o => o.KeywordTypeID));
							break;
						case RelatedDocumentConfigurationType.FindByFolderType:
							if (relatedDocConfig.FolderTypeID != null)
							{
								list.Add(relatedDocConfig.FolderTypeID);
							}
							break;
					}
				}
				else
				{
					IPortfolioTaskConfiguration? portfolioConfig = config.RelatedConfiguration as IPortfolioTaskConfiguration;
					if (portfolioConfig != null)
					{
						switch (portfolioConfig.RelatedType)
						{
							case RelatedPortfolioConfigurationType.Type:
								if (portfolioConfig.PortfolioTypeID != null)
								{
									list.Add(portfolioConfig.PortfolioTypeID);

									// A portfolio type brings in each of its relations and
									// whatever those relations depend on. The type may be absent
									// from the repository, in which case only its ID is listed.
									if (await Repository.TryGetRepositoryItemAsync<RepositoryItem>(portfolioConfig.PortfolioTypeID, cancellation: CancellationToken.None).ConfigureAwait(false) is PortfolioType portfolioType)
									{
										HashSet<PortfolioRelation> relations = new HashSet<PortfolioRelation>();
										relations.AddRange(await portfolioType.GetRelationsAsync(cancellation).ConfigureAwait(false));

										foreach (PortfolioRelation relation in relations)
										{
											list.Add(relation.ID);

											list.AddRange(await relation.GetPortfolioDependenciesAsync(cancellation).ConfigureAwait(false));
										}
									}
								}
								break;
							case RelatedPortfolioConfigurationType.Relation:
								if (portfolioConfig.PortfolioRelationID != null)
								{
									list.Add(portfolioConfig.PortfolioRelationID);

									if (await Repository.TryGetRepositoryItemAsync<RepositoryItem>(portfolioConfig.PortfolioRelationID, cancellation: CancellationToken.None).ConfigureAwait(false) is PortfolioRelation relation)
									{
										list.AddRange(await relation.GetPortfolioDependenciesAsync(cancellation).ConfigureAwait(false));
									}
								}
								break;
							// Ad-hoc relations are not repository items, so only their own
							// dependencies are added, not an ID for the relation itself.
							case RelatedPortfolioConfigurationType.AdHocRelation:
								PortfolioRelation? adHocRelation = (PortfolioRelation?)portfolioConfig.AdHocPortfolioRelation;
								if (adHocRelation != null)
								{
									list.AddRange(await adHocRelation.GetPortfolioDependenciesAsync(cancellation).ConfigureAwait(false));
								}
								break;
						}
					}
				}
			}

			// now get dependencies from task service
			if (Repository.WorkflowGlobals.TaskManagerService.TryGetServiceForTaskType<ITaskTypeDependencyService>(TaskTypeID, out ITaskTypeDependencyService? dependencyService))
			{
				list.AddRange(await dependencyService.GetDependenciesAsync(Repository, config, cancellation).ConfigureAwait(false));
			}

			return list;
		}

		/// <summary>
		/// Creates new, uncommitted PortfolioRelation object suitable for configuring task configurations with different content types.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Interfaces.IActionOrRule", Justification = "Repetition is intentional.")]
		public Task<PortfolioRelation> CreatePortfolioRelationAsync(WorkItemType sourceContentType, WorkItemType destContentType, CancellationToken cancellation)
		{
			return PortfolioRelation.CreateAsync(Repository, string.Empty, sourceContentType, destContentType, this, cancellation);
		}

		/// <summary>
		/// Creates a copy of this task - a new life cycle is not created; use WFLifeCycle.CopyAsync to create a life cycle containing copies of the tasks.
		/// </summary>
		/// <param name="targetScope">Specifies the item in the repository where the copy should be scoped to</param>
		/// <param name="copyLifeCycleScopedItems">Whether to copy additional items scoped to the same life cycle, at the same level, as this task.</param>
		/// <param name="context">Provides additional information about this copy operation, including previously copied
		/// target items so as not to re-create those items when copying a life cycle.</param>
		/// <returns>Returns a copy of this task.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Interfaces.IActionOrRule", Justification = "Repetition is intentional.")]
		public async Task<Interfaces.IActionOrRule> CopyAsync(TargetScope targetScope, bool copyLifeCycleScopedItems, CopyContext context)
		{
			// This is an action when the instance is a WFAction. Everything else searches rule
			// names.
			string? name = await this.CreateUniqueNameAsync(this.Repository, targetScope.Item, this is WFAction);
			return await CopyAsync(targetScope, name!, copyLifeCycleScopedItems, context);
		}

		/// <summary>
		/// Performs the copy operation
		/// </summary>
		/// <param name="targetScope"></param>
		/// <param name="name">The name to give the new item</param>
		/// <param name="copyLifeCycleScopedItems">Whether to copy additional items scoped to the same life cycle, at the same level, as this task.</param>
		/// <param name="context"></param>
		protected abstract Task<Interfaces.IActionOrRule> CopyAsync(TargetScope targetScope, string name, bool copyLifeCycleScopedItems, CopyContext context);

		/// <summary>
		/// Invoked before the task configuration changes.
		/// </summary>
		protected abstract void Configuration_BeforeChanged(object sender, EventArgs args);

		/// <summary>
		/// Invoked after the task configuration has changed.
		/// </summary>
		protected abstract void Configuration_Changed(object sender, TaskConfigurationChangedEventArgs args);

		protected async Task<IPortfolioTaskConfiguration?> ConvertToPortfolioTaskConfigurationAsync(IRelatedTaskConfiguration? relatedConfig, CancellationToken cancellation = default)
		{
			// Anything that is not the concrete related-document implementation is returned as a
			// portfolio configuration when it already is one. Otherwise null is returned.
			if (!(relatedConfig is RelatedDocumentTaskConfigurationImpl sourceConfig))
			{
				return relatedConfig as IPortfolioTaskConfiguration; // if already portfolio config, return it
			}

			// for related document configurations, convert to a portfolio task configuration with an ad-hoc portfolio relation
			PortfolioRelation? adHocRelation = null;
			List<PortfolioRelationMapping>? mappingList = null;

			switch (sourceConfig.RelatedType)
			{
				case RelatedDocumentConfigurationType.FindByDocumentHandle:
					adHocRelation = await CreatePortfolioRelationAsync(WorkItemType.Document, WorkItemType.Document, cancellation);
					// A source item ID of 0 ties the ad-hoc relation to the current item rather
					// than to a stored source type.
					adHocRelation.SourceItemID = 0;
					adHocRelation.RelationshipType = PortfolioRelationType.DocumentHandle;
					break;
				case RelatedDocumentConfigurationType.FindByDocumentType:
					adHocRelation = await CreatePortfolioRelationAsync(WorkItemType.Document, WorkItemType.Document, cancellation);
					adHocRelation.SourceItemID = 0;
					adHocRelation.RelationshipType = PortfolioRelationType.SpecifiedType;
					if (sourceConfig.DocumentTypeID != null)
					{
						adHocRelation.DestinationItemTypeID = sourceConfig.DocumentTypeID.DatabaseID;
						mappingList = new List<PortfolioRelationMapping>();
						foreach (ICommonKeywordType commonKeywordType in sourceConfig.CommonKeywordTypes)
						{
							PortfolioRelationMapping mapping = new PortfolioRelationMapping(Repository);
							mapping.SourceMappingType = PortfolioRelationMappingType.KeywordType;
							// Each common keyword is mapped from itself to itself, so a related
							// document matches when it carries the same keyword type. Searching
							// values independently becomes MatchAnyValue.
							mapping.SourceMappingID = commonKeywordType.KeywordTypeID.DatabaseID;
							mapping.DestinationMappingType = PortfolioRelationMappingType.KeywordType;
							mapping.DestinationMappingID = commonKeywordType.KeywordTypeID.DatabaseID;
							mapping.MatchAnyValue = commonKeywordType.SearchMultipleValuesIndependently;
							mappingList.Add(mapping);

						}
					}
					adHocRelation.RequireAllCommonValuesOnPrimaryItem = sourceConfig.RequireAllCommonKeywords;
					break;
				case RelatedDocumentConfigurationType.FindByFolderType:
					adHocRelation = await CreatePortfolioRelationAsync(WorkItemType.Document, WorkItemType.Document, cancellation);
					adHocRelation.SourceItemID = 0;
					adHocRelation.RelationshipType = PortfolioRelationType.FolderOrFileCabinet;
					if (sourceConfig.FolderTypeID != null)
					{
						adHocRelation.DestinationItemTypeID = sourceConfig.FolderTypeID.DatabaseID;
					}
					break;
				// No relation is built here. The result is a portfolio configuration with its
				// default related type, and only LockRelated is copied.
				case RelatedDocumentConfigurationType.FindByAssociatedPrimaryDocument:
					// This case has been filtered out already by the user interface.
					break;
			}

			// convert this config to a portfolio configuration with an ad hoc portfolio relation
			PortfolioTaskConfigurationImpl newConfig = new PortfolioTaskConfigurationImpl();
			if (adHocRelation != null)
			{
				newConfig.RelatedType = RelatedPortfolioConfigurationType.AdHocRelation;
				newConfig.AdHocPortfolioRelation = adHocRelation;

				if (mappingList != null)
				{
					// Mapping is required for the portfolio relation to be configured.  Can only be done after the ad hoc relation
					// is assigned to the task configuration.
					await adHocRelation.SetMappingsForActionOrRuleRelationAsync(mappingList, cancellation).ConfigureAwait(false);
				}
			}

			newConfig.LockRelated = sourceConfig.LockRelated;

			return newConfig;
		}

		/// <summary>
		/// Updates IDs contained in the task configuration to reference newly copied items when applicable.
		/// </summary>
		protected async Task UpdateCopiedTaskConfigurationAsync(CopyContext context)
		{
			ITaskConfiguration configuration = await GetConfigurationAsync().ConfigureAwait(false);

			// A snapshot is iterated because configuration.Set is called inside the loop and would
			// otherwise change the collection being enumerated.
			foreach (KeyValuePair<string, object?> item in configuration.ToArray())
			{
				if (item.Value is ItemID id)
				{
					// get the repository item for this id.  There is currently nothing that we copy that can be referenced by an id stored directly in a task configuration.
					// The portfolio relation id is stored directly in config for ad hoc portfolio relations but we take care of copying those.
					RepositoryItem? ri = await this.Repository.TryGetRepositoryItemAsync<RepositoryItem>(id).ConfigureAwait(false);

					// if not a managed repository item, we have nothing more to do
					if (ri != null)
					{
						// Items that are not life-cycle scoped are shared and left as they are.
						// The one exception is a reference to a life cycle that was itself copied,
						// which is redirected to the copy.
						if (ri is not ILifeCycleScope lifeCycleScope)
						{
							// not life cycle scoped so no copy necessary, but need to update id to indicate the copy
							if (ri is WFLifeCycle && context.TryGetNewItem(id, out RepositoryItem? newWFLifeCyle))
							{
								configuration.Set(item.Key, newWFLifeCyle.ID);
							}

							continue;
						}

						// get the life cycle for the thing we are referencing
						WFLifeCycle? refLifeCycle = await lifeCycleScope.GetLifeCycleAsync().ConfigureAwait(false);

						// if the item we are referencing has no scope or is already scoped to our life cycle, then we don't need to copy because it will refer to the original item, which is just fine
						if (refLifeCycle != null && refLifeCycle != await GetLifeCycleAsync())
						{
							// the referencing item is life cycle scoped and scoped to a different life cycle so this item will have to be copied or re-created otherwise it would refer to the life cycle scoped items of the life cycle we are copying from
							if (!context.TryGetNewItem(id, out RepositoryItem? newItem))
							{
								// Life cycles and queues are never copied from here. A reference
								// to one is updated only if the copy context already holds a new
								// version of it.
								switch (ri.RepositoryItemType)
								{
									case RepositoryItemType.WFLifeCycle:
									case RepositoryItemType.WFQueue:
										break;
									default:
										// The item is copied into this task's life cycle and
										// recorded in the context, so later references to the same
										// ID reuse the copy.
										newItem = (RepositoryItem?)await ((ILifeCycleScope)ri).CopyAsync(this.LifeCycle!, context).ConfigureAwait(false);
										break;
								}
							}

							if (newItem != null)
							{
								// update id to point to the new copy
								configuration.Set(item.Key, newItem.ID);
							}
						}
					}
				}
			}
		}

		protected async Task<IValidationResult> ValidateTaskConfigurationCoreAsync(IValidateSettings settings, CancellationToken cancellation)
		{
			ValidationResultImpl result = new ValidationResultImpl();

			// Issues are mutually exclusive. An unsupported type reports only that it is
			// unsupported, an obsolete type reports only that it is obsolete, and detailed
			// validation runs only for supported, current types.
			if (Repository.WorkflowGlobals.TaskManagerService.IsTaskTypeIDSupported(TaskTypeID))
			{
				if (!Repository.WorkflowGlobals.TaskManagerService.IsTaskTypeObsolete(TaskTypeID))
				{
					// do additional config validation
					await ValidateTaskConfigurationOverrideAsync(settings, cancellation, result);
				}
				else
				{
					if (TaskItemType == TaskItemType.Rule)
					{
						result.AddIssue(ValidationIssues.RuleTypeIsObsoleteIssue.Value);
					}
					else
					{
						result.AddIssue(ValidationIssues.ActionTypeIsObsoleteIssue.Value);
					}
				}
			}
			else
			{
				if (TaskItemType == TaskItemType.Rule)
				{
					result.AddIssue(ValidationIssues.RuleTypeNotSupportedIssue.Value);
				}
				else
				{
					result.AddIssue(ValidationIssues.ActionTypeNotSupportedIssue.Value);
				}
			}
			return result;
		}

		private async Task ValidateTaskConfigurationOverrideAsync(IValidateSettings settings, CancellationToken cancellation, IValidationResult result)
		{
			// if this task type requires a license and the repository does not have the appropriate license, add an issue
			if (Repository.WorkflowGlobals.TaskManagerService.TryGetServiceForTaskType<ITaskTypeLicenseService>(this.TaskTypeID, out ITaskTypeLicenseService? licenseService) &&
							!licenseService.IsLicensed((ILicenseService)this.Repository))
			{
				result.AddIssue(new ValidationIssues.TaskTypeNotLicensedConfigurationIssue());
			}

			if (Repository.WorkflowGlobals.TaskManagerService.TryGetServiceForTaskType(this.TaskTypeID, out ITaskTypeValidationService? validationService))
			{
				// get list of relevant paths
				List<ConfigurationContext> contextList = new List<ConfigurationContext>();
				// One context is built per parent path, so task-type validation sees every place
				// where the task is used.
				foreach (RepositoryPath path in (IEnumerable<RepositoryPath>)await RepositoryPath
					.GetAllPathsAsync(this, null, RepositoryPathFollow.Parents))
				{
					ConfigurationContext? context = await CreateConfigurationContextAsync(path, cancellation).ConfigureAwait(false);

					if (context != null)
					{
						contextList.Add(context);
					}
				}

				ITaskConfiguration configuration = await this.GetConfigurationAsync(cancellation).ConfigureAwait(false);

				ValidationArgs args = new ValidationArgs(
					this.Repository, this.ID, await this.GetNameAsync(), configuration, contextList);

				IEnumerable<SuspendedTaskType> unhandledTypes = await validationService.GetSuspendedTaskTypesAsync(args, cancellation);

				foreach (SuspendedTaskType suspendedTaskType in unhandledTypes)
				{
					WorkflowClientType clients = GetUnsupportedSuspendedTaskClients(settings.TargetWorkflowClients, suspendedTaskType);

					if (await this.IsUnityAsync(cancellation))
					{
						// For a Unity task the two thick-client flags are cleared after the
						// mapping, so only Web and Unity can still raise a suspended-task issue.
						// For example, clients of ClassicTC | Web become Web.
						clients &= ~WorkflowClientType.ClassicTC;
						clients &= ~WorkflowClientType.CoreBasedTC;
					}

					if (clients != WorkflowClientType.None)
					{
						result.AddIssue(new ValidationIssues.SuspendedTaskTypeNotSupportedIssue(suspendedTaskType, clients));
					}
				}

				IValidationResult? validationResult = await validationService.ValidateAsync(args, cancellation).ConfigureAwait(false);

				// Issues tied to no context apply everywhere the task is used, so they are
				// repeated for each path context.
				foreach (KeyValuePair<IConfigurationContext, List<IValidationIssue>> issueGroup in validationResult.ToDictionary(new long[0]))
				{
					if (issueGroup.Key.IsNullContext)
					{
						foreach (ConfigurationContext context in contextList)
						{
							result.AddIssueRange(context, issueGroup.Value);
						}
					}
					else
					{
						result.AddIssueRange(issueGroup.Key, issueGroup.Value);
					}
				}
			}

			// validate related configuration
			await ValidateRelatedTaskConfigurationAsync(settings, cancellation, result).ConfigureAwait(false);
		}

		private async Task ValidateRelatedTaskConfigurationAsync(IValidateSettings settings, CancellationToken cancellation, IValidationResult result)
		{
			ITaskConfiguration taskConfig = await this.GetConfigurationAsync(cancellation).ConfigureAwait(false);

			if (taskConfig.RelatedConfiguration is IRelatedDocumentTaskConfiguration docRelConfig)
			{
				switch (docRelConfig.RelatedType)
				{
					case RelatedDocumentConfigurationType.NotConfigured:
						result.AddIssue(ValidationIssues.RelatedDocumentSettingsNotConfiguredIssue.Instance);
						break;
					case RelatedDocumentConfigurationType.FindByDocumentType:
						IRepositoryItem? docType = null;
						if (docRelConfig.DocumentTypeID != null)
						{
							docType = await this.Repository.TryGetRepositoryItemAsync<RepositoryItem>(docRelConfig.DocumentTypeID, cancellation);
						}

						if (docType is null)
						{
							result.AddIssue(ValidationIssues.RelatedDocumentNoDocTypeConfiguredIssue.Instance);
						}

						// A missing keyword list and an empty one are reported the same way.
						if (docRelConfig.CommonKeywordTypes is null || !docRelConfig.CommonKeywordTypes.HasItems())
						{
							result.AddIssue(ValidationIssues.RelatedDocumentNoCommonKeywordsConfiguredIssue.Instance);
						}

						break;
					case RelatedDocumentConfigurationType.FindByFolderType:
						IRepositoryItem? folderType = null;
						if (docRelConfig.FolderTypeID != null)
						{
							folderType = await this.Repository.TryGetRepositoryItemAsync<RepositoryItem>(docRelConfig.FolderTypeID, cancellation);
						}

						if (folderType is null)
						{
							result.AddIssue(ValidationIssues.RelatedDocumentNoFolderTypeConfiguredIssue.Instance);
						}
						break;
				}
			}
			else if (taskConfig.RelatedConfiguration is IPortfolioTaskConfiguration portRelConfig)
			{
				switch (portRelConfig.RelatedType)
				{
					case RelatedPortfolioConfigurationType.NotConfigured:
						result.AddIssue(ValidationIssues.TaskRelatedSettingsNotConfiguredIssue.Instance);
						break;
					case RelatedPortfolioConfigurationType.Type:
						IRepositoryItem? portType = null;
						if (portRelConfig.PortfolioTypeID != null)
						{
							portType = await this.Repository.TryGetRepositoryItemAsync<RepositoryItem>(portRelConfig.PortfolioTypeID, cancellation);
						}

						if (portType is null)
						{
							result.AddIssue(ValidationIssues.TaskRelatedPortfolioTypeNotConfiguredIssue.Instance);
							break;
						}

						// Without a task-type service the supported content types are unknown, so
						// no content warning is raised.
						if (!this.Repository.WorkflowGlobals.TaskManagerService.TryGetTaskTypeService(TaskTypeID, out ITaskTypeService? taskTypeService))
						{
							break;
						}

						bool addIssue = false;

						// When the task type accepts any content type, the relation check is
						// skipped. Otherwise a single relation that finds an unsupported content
						// type is enough for one warning.
						if (!taskTypeService.SupportedWorkItemContentTypes.Select(o => o.ContentType).Contains(WorkItemType.Any))
						{
							foreach (var rel in await ((PortfolioType)portType).GetRelationsAsync(cancellation))
							{
								if (!taskTypeService.SupportedWorkItemContentTypes.Select(o => o.ContentType).Contains(rel.DestinationContentType))
								{
									addIssue = true;
									break;
								}
							}
						}

						if (addIssue)
						{
							string message = TaskItemType == TaskItemType.Action ?
								Strings.GetString("STR_PORTFOLIOTYPE_FINDS_ITEMS_NOTSUP_ACTION") :
								Strings.GetString("STR_PORTFOLIOTYPE_FINDS_ITEMS_NOTSUP_RULE");

							result.AddIssue(new ValidationIssueImpl(ValidationCategories.TaskConfigurationIssue, message, ValidationIssueSeverity.Warn, "RelatedPortfolioType"));
						}

						break;
					case RelatedPortfolioConfigurationType.Relation:
						IRepositoryItem? portRel = null;
						if (portRelConfig.PortfolioRelationID != null)
						{
							portRel = await this.Repository.TryGetRepositoryItemAsync<RepositoryItem>(portRelConfig.PortfolioRelationID, cancellation);
						}

						if (portRel is null)
						{
							result.AddIssue(ValidationIssues.TaskRelatedPortfolioRelationNotConfiguredIssue.Instance);
							break;
						}

						// The warning is skipped when the service is missing, when it supports any
						// content, or when it supports the relation's destination type.
						if (!this.Repository.WorkflowGlobals.TaskManagerService.TryGetTaskTypeService(TaskTypeID, out ITaskTypeService? taskTypeService2) ||
							taskTypeService2.SupportedWorkItemContentTypes.Select(o => o.ContentType).Contains(WorkItemType.Any) ||
							taskTypeService2.SupportedWorkItemContentTypes.Select(o => o.ContentType).Contains(((PortfolioRelation)portRel).DestinationContentType))
						{
							break;
						}

						string message2 = TaskItemType == TaskItemType.Action ?
									Strings.GetString("STR_PORTFOLIOREL_FINDS_ITEMS_NOTSUP_ACTION") :
									Strings.GetString("STR_PORTFOLIOREL_FINDS_ITEMS_NOTSUP_RULE");

						result.AddIssue(new ValidationIssueImpl(ValidationCategories.TaskConfigurationIssue, message2, ValidationIssueSeverity.Warn, "RelatedPortfolioRelation"));
						break;
					case RelatedPortfolioConfigurationType.AdHocRelation:
						if (portRelConfig.AdHocPortfolioRelation == null)
						{
							result.AddIssue(ValidationIssues.TaskRelatedAdHocPortfolioNotConfigured.Instance);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Constructs the task configuration
		/// </summary>
		/// <param name="newConfig">Indicates whether a new configuration object should be created or just the Element gathered onto of an existing one</param>
		/// <param name="path"></param>
		/// <param name="newConfigurationElement"></param>
		/// <returns></returns>
		protected async Task<ITaskConfiguration> CreateTaskConfigurationAsync(
			bool newConfig,
			RepositoryPath? path = null,
			Element? newConfigurationElement = null)
		{
			ITaskConfiguration config;

			if (newConfig)
			{
				if (newConfigurationElement == null)
				{
					config = new TaskConfigurationImpl();
				}
				else
				{
					config = new TaskConfigurationImpl(
						newConfigurationElement, element => AsyncUtils.RunSynchronously(() => PortfolioRelation.CreateFromElementAsync(this.Repository, (Element)element, CancellationToken.None)));
				}
			}
			else
			{
				Element? element = GetElement("Configuration");
				config = new TaskConfigurationImpl(
					element, element => AsyncUtils.RunSynchronously(() => PortfolioRelation.CreateFromElementAsync(this.Repository, (Element)element, CancellationToken.None)));
			}

			// Replacing first makes the new configuration the one GetConfigurationAsync returns,
			// which the default-setting steps below rely on.
			await this.ReplaceTaskConfigurationAsync(config, CancellationToken.None);

			if (newConfig)
			{
				ITaskConfiguration? thisConfiguration = null;

				// When there is no type-specific element, or the task has no life cycle, the
				// configuration just assigned is fetched back. It is the one that the defaults and
				// the property-bag rule below will modify.
				if (newConfigurationElement == null || this.LifeCycleID == Common.Core.Configuration.ItemID.None)
				{
					// if the task was not created from an actual task type configuration (that can be configured in the Studio UI) or if the task
					//   is not associated with a life cycle, then use the generic CoreServices task type config if it uses property bags
					thisConfiguration = await this.GetConfigurationAsync().ConfigureAwait(false);
				}

				if (newConfigurationElement == null)
				{
					Guid taskTypeId = this.TaskTypeID;

					if (this.Repository.WorkflowGlobals.TaskManagerService.TryGetServiceForTaskType<ITaskTypeConfigurationService2>(taskTypeId, out ITaskTypeConfigurationService2? taskTypeService))
					{
						if (taskTypeService.SupportsPropertyBags)
						{
							// use rule bag unless this is an action in a life cycle (this is only relevant if a task type supports both action and rule usage - such as web actions)
							((TaskConfigurationImpl)thisConfiguration!).WFPropertyBagType = this.Repository.WorkflowGlobals.GetDefaultPropertyBagType();
						}

						ConfigurationContext? context = await CreateConfigurationContextAsync(path, cancellation: CancellationToken.None).ConfigureAwait(false);

						// Defaults are applied only when the task type exposes
						// ITaskTypeConfigurationService2. Other task types keep an empty
						// configuration.
						await taskTypeService.SetDefaultConfigurationAsync(new ConfigurationArgs(
							this.Repository,
							thisConfiguration,
							await this.GetLifeCycleAsync(),
							// Determines if the item is unity (only relevant for TC)
							await this.IsUnityAsync(),
							context));
					}
				}

				// for life cycleless tasks, make configuration type based on classic thread var by read-time logic (0 = classic bag)
				//  -- do not set IsPropertyBagScoped, since we are not storing in queue (IsPropertyBagScoped false is set when loading from classic thread var -- which we don't set here)
				if (this.LifeCycleID == ItemID.None && thisConfiguration!.GetWFPropertyBagType() == PropertyBagType.CoreStateQueue)
				{
					thisConfiguration.Set("WFPropBagType", 0L);
					thisConfiguration.Remove("IsPropertyBagScoped");
				}

				// Only new configurations mark the item modified. Loading an existing element must
				// leave the item unchanged.
				await OnModifiedAsync(RepositoryItem.ChangeType.Unknown, "Configuration", CancellationToken.None);
			}

			return config;
		}

		public async Task ReplaceTaskConfigurationAsync(ITaskConfiguration config, CancellationToken cancellation)
		{
			// The handlers must come off the old configuration before the field is replaced.
			// Otherwise edits made through a stale configuration object would still reach
			// Configuration_BeforeChanged and Configuration_Changed.
			if (_configuration != null)
			{
				_configuration.BeforeChanged -= _configurationBeforeChangedEventHandler;
				_configuration.Changed -= _configurationChangedEventHandler;
			}
			_configuration = config;
			// The element is rebuilt from the new configuration at once, so the stored
			// "Configuration" element and _configuration never disagree after a replace.
			Element element = ((TaskConfigurationImpl)_configuration).ToElement();
			RemoveElement("Configuration");
			AddElement("Configuration", element);

			// These handlers are only set by CommonConstruct. Before that runs they are null, and
			// subscribing null adds nothing.
			_configuration!.BeforeChanged += _configurationBeforeChangedEventHandler;
			_configuration.Changed += _configurationChangedEventHandler;

			// This repeats the read-only rule from UpdateReadOnlyConfigurationStatusAsync, so that
			// a newly assigned configuration starts in the correct state without waiting for the
			// next GetConfigurationAsync call.
			if (ScopeType == WFScopeType.WFActionOrRule)
			{
				// Always mark the configuration as ReadOnly when it is globally scoped
				bool readOnly = true;

				WFLifeCycle? lifeCycle = await this.GetLifeCycleAsync(cancellation);

				// Global Task Configuration is editable when the Life Cycle it belongs to is locked
				if (lifeCycle != null && Repository.LockManager.IsLocked(lifeCycle))
				{
					readOnly = false;
				}
				SetReadOnly(readOnly);
			}
		}

		protected async Task SetNewAdHocPortfolioRelationIDAsync(Element taskConfigurationElement)
		{
			ITaskConfiguration taskConfiguration = await this.GetConfigurationAsync().ConfigureAwait(false);

			if (taskConfiguration.RelatedConfiguration is IPortfolioTaskConfiguration)
			{
				// Compact ("pc"/"r") and expanded ("PortfolioConfiguration"/"PortfolioRelation")
				// element layouts are both handled. Each gets a freshly allocated relation ID, and
				// every mapping is repointed to it, so the copy never shares the source relation's
				// ID.
				if (taskConfigurationElement["pc"] is Element newPortfolioRel)
				{
					if (newPortfolioRel["r"] is Element adHocPortRel)
					{
						long newPortRelId = this.Repository.AllocateNewID(Common.Core.Repository.RepositoryItemType.PortfolioRelation);
						adHocPortRel["portfoliorelnum"] = newPortRelId;

						foreach (Element relMap in (ElementList)adHocPortRel["Mappings"])
						{
							relMap["RelationID"] = newPortRelId;
						}
					}
				}
				else if (taskConfigurationElement["PortfolioConfiguration"] is Element compiledPc)
				{
					if (compiledPc["PortfolioRelation"] is Element compiledPr)
					{
						long newPortRelId = this.Repository.AllocateNewID(Common.Core.Repository.RepositoryItemType.PortfolioRelation);
						compiledPr["portfoliorelnum"] = newPortRelId;

						foreach (Element map in (ElementList)compiledPr["Mappings"])
						{
							map["RelationID"] = newPortRelId;
						}
					}
				}
			}
		}

		private async Task<IEnumerable<ConfigReportSetting>> GetRelatedConfigReportSettingItemsAsync()
		{
			ITaskConfiguration config = await GetConfigurationAsync().ConfigureAwait(false);

			if (config.RelatedConfiguration is IRelatedDocumentTaskConfiguration)
			{
				return await GetRelatedDocumentConfigReportSettingItemsAsync((IRelatedDocumentTaskConfiguration)config.RelatedConfiguration, CancellationToken.None).ConfigureAwait(false);
			}
			else if (config.RelatedConfiguration is IPortfolioTaskConfiguration)
			{
				return await GetRelatedPortfolioConfigReportSettingItemsAsync((IPortfolioTaskConfiguration)config.RelatedConfiguration, CancellationToken.None).ConfigureAwait(false);
			}
			else
			{
				return Enumerable.Empty<ConfigReportSetting>();
			}
		}

		private async Task<IEnumerable<ConfigReportSetting>> GetRelatedDocumentConfigReportSettingItemsAsync(IRelatedDocumentTaskConfiguration config, CancellationToken cancellation)
		{
			ConfigReportSettingSection section = new ConfigReportSettingSection(Strings.GetString("STR_RELATED_CONFIGURATION"));
			bool canRequireAllCommonKWsPresent = false;

			switch (config.RelatedType)
			{
				case RelatedDocumentConfigurationType.FindByDocumentHandle:
					section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_FIND_BY"), Strings.GetString("STR_RC_DOCUMENTHANDLE")));
					break;

				case RelatedDocumentConfigurationType.FindByDocumentType:
					canRequireAllCommonKWsPresent = true;
					section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_FIND_BY"), Strings.GetString("STR_RC_DOCUMENTTYPE")));
					RepositoryItem docType = await this.Repository.TryGetRepositoryItemAsync<RepositoryItem>(config.DocumentTypeID, cancellation);
					if (docType != null)
					{
						section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOCUMENTTYPE"), docType.Name));
					}
					if (config.CommonKeywordTypes.Any())
					{
						ConfigReportSettingTable commonKeywordsTable = new ConfigReportSettingTable(Strings.GetString("STR_RC_COMMON_KEYWORDS"), new[] { Strings.GetString("STR_RC_KEYWORD_TYPE"), Strings.GetString("STR_SEARCH_MULTIPLE_VALUES_INDEPENDENTLY") });
						foreach (var ckt in config.CommonKeywordTypes)
						{
							RepositoryItem? ri = await this.Repository.TryGetRepositoryItemAsync<RepositoryItem>(ckt.KeywordTypeID, cancellation);
							if (ri != null)
							{
								commonKeywordsTable.AddRow(new[] { ri.Name, ckt.SearchMultipleValuesIndependently ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO") });
							}
						}

						section.Items.Add(commonKeywordsTable);
					}
					break;
				case RelatedDocumentConfigurationType.FindByFolderType:
					canRequireAllCommonKWsPresent = true;
					section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_FIND_BY"), Strings.GetString("STR_RC_FOLDERTYPE")));
					RepositoryItem folderType = await this.Repository.TryGetRepositoryItemAsync<RepositoryItem>(config.FolderTypeID, cancellation);
					if (folderType != null)
					{
						section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FOLDERTYPE"), folderType.Name));
					}
					break;
				case RelatedDocumentConfigurationType.FindByAssociatedPrimaryDocument:
					section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_FIND_BY"), Strings.GetString("STR_RC_ASSOCIATED_PRIMARY_DOCUMENT")));
					break;
			}

			if (canRequireAllCommonKWsPresent)
			{
				section.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_REQUIRE_ALL_COMMON_KWS_ON_PRIMARY"), config.RequireAllCommonKeywords));
			}

			section.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_LOCK_RELATED_DOCUMENT"), config.LockRelated));

			return new[] { section };
		}

		private async Task<IEnumerable<ConfigReportSetting>> GetRelatedPortfolioConfigReportSettingItemsAsync(IPortfolioTaskConfiguration config, CancellationToken cancellation)
		{
			ConfigReportSettingSection section = new ConfigReportSettingSection(Strings.GetString("STR_RELATED_CONFIGURATION"));
			PortfolioType? portfolioType = null;
			List<PortfolioRelation> relationList = new List<PortfolioRelation>();

			switch (config.RelatedType)
			{
				case RelatedPortfolioConfigurationType.Type:
					section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_FIND_BY"), Strings.GetString("STR_PORTFOLIO_TYPE")));
					portfolioType = await this.Repository.TryGetRepositoryItemAsync<PortfolioType>(config.PortfolioTypeID, cancellation);
					if (portfolioType != null)
					{
						section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_PORTFOLIO_TYPE"), portfolioType.Name));
						relationList.AddRange(await portfolioType.GetRelationsAsync(cancellation));
					}
					break;
				case RelatedPortfolioConfigurationType.Relation:
					section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_FIND_BY"), Strings.GetString("STR_PORTFOLIO_RELATION")));
					PortfolioRelation? portfolioRelation = await this.Repository.TryGetRepositoryItemAsync<PortfolioRelation>(config.PortfolioRelationID, cancellation);
					if (portfolioRelation != null)
					{
						section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_PORTFOLIO_RELATION"), portfolioRelation.Name));
						relationList.Add(portfolioRelation);
					}

					break;
				case RelatedPortfolioConfigurationType.AdHocRelation:
					section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_FIND_BY"), Strings.GetString("STR_ADHOC_PORTFOLIO_RELATION")));

					if (config.AdHocPortfolioRelation != null)
					{
						relationList.Add((PortfolioRelation)config.AdHocPortfolioRelation);
					}
					break;
			}

			if (this.Repository.WorkflowGlobals.TaskManagerService != null && relationList.Any())
			{
				ConfigReportSettingSection taskListRelationsSection = section;
				// Relations get their own subsection, titled with the type name, only when a
				// portfolio type yields more than one relation.
				if (portfolioType != null && relationList.Count > 1)
				{
					taskListRelationsSection = new ConfigReportSettingSection(portfolioType.Name);
					section.Items.Add(taskListRelationsSection);
				}

				foreach (PortfolioRelation portfolioRelation in relationList)
				{
					if (this.Repository.WorkflowGlobals.TaskManagerService.TryGetPortfolioRelationSummaryText(portfolioRelation, out string summaryText))
					{
						taskListRelationsSection.Items.Add(new ConfigReportSettingNameValuePair(portfolioRelation.Name, summaryText));
					}
				}
			}

			section.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_LOCK_RELATED_ITEM"), config.LockRelated));

			return new[] { section };
		}

		internal async Task<IEnumerable<ConfigReportSetting>> GetTaskConfigReportSettingItemsAsync(RepositoryPath path, ConfigReportOptions options)
		{
			List<ConfigReportSetting> settingsList = new List<ConfigReportSetting>(20);

			ITaskTypeService? taskTypeService = null;
			// An unknown task type yields an empty report list.
			this.Repository.WorkflowGlobals.TaskManagerService.TryGetTaskTypeService(this.TaskTypeID, out taskTypeService);

			if (taskTypeService != null)
			{
				string taskTypeName = taskTypeService.Name;
				ITaskConfiguration configuration = await this.GetConfigurationAsync().ConfigureAwait(false);

				// When related configuration supplies the task's information, the type name shown
				// in the report is wrapped in the related-format string.
				if (configuration.RelatedConfiguration != null &&
					this.Repository.WorkflowGlobals.TaskManagerService != null &&
					this.Repository.WorkflowGlobals.TaskManagerService.TryGetTaskTypeService(this.TaskTypeID, out ITaskTypeService taskService) &&
					taskService.RelatedConfigurationMode == TaskTypeRelatedConfigurationInfoMode.InformationProvidedByRelatedConfiguration)
				{
					taskTypeName = Strings.GetString("STR_PARAM_BRACKET_RELATED_BRACKET", taskTypeService.Name);
				}

				// Action/Rule Type
				settingsList.Add(new ConfigReportSettingNameValuePair((taskTypeService.IsAction == true) ? Strings.GetString("STR_RC_ACTION_TYPE") : Strings.GetString("STR_RC_RULE_TYPE"), (taskTypeName)));

				// if the item is scoped under a disabled task list, the report does not need to include configuration in the open Studio it is being shown in
				// -- only show the disabled property below
				if (!IsDisabled || IsDisabled && options.IncludeDisabledItemsConfiguration)
				{
					settingsList.Add(new ConfigReportSettingCustomPlaceholder("ActionRule_Image_Config"));

					if (options.IncludeOverviewItemDocumentation)
					{
						string overview = await this.GetDocumentationAsync(DocumentationType.Overview).ConfigureAwait(false);
						if (!string.IsNullOrWhiteSpace(overview))
						{
							settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_OVERVIEW"), overview));
						}
					}

					if (options.IncludeDetailsItemDocumentation)
					{
						string details = await this.GetDocumentationAsync(DocumentationType.Details).ConfigureAwait(false);
						if (!string.IsNullOrWhiteSpace(details))
						{
							settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_DETAILS"), details));
						}
					}

					// Action/Rule Configuration
					if (this.Repository.WorkflowGlobals.TaskManagerService.TryGetServiceForTaskType(this.TaskTypeID, out ITaskTypeConfigurationReportService? configReportService))
					{
						IConfigurationContext? context = await CreateConfigurationContextAsync(
													path,
													cancellation: CancellationToken.None).ConfigureAwait(false);

						ConfigurationArgs args = new ConfigurationArgs(
							this.Repository,
							configuration,
							await this.GetLifeCycleAsync(),
							await this.IsUnityAsync(),
							context);

						ConfigReportSettingSection taskSettingSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_CONFIGURATION"));

						foreach (var taskConfigReportStr in await configReportService.GetSettingItemsAsync(args))
						{
							taskSettingSection.Items.Add(taskConfigReportStr);
						}
						settingsList.Add(taskSettingSection);
					}

					// Related Configuration
					if (taskTypeService.RelatedConfigurationMode != TaskTypeRelatedConfigurationInfoMode.None)
					{
						settingsList.AddRange(await this.GetRelatedConfigReportSettingItemsAsync().ConfigureAwait(false));
					}

					// if supported, identify property bag type
					if (this.Repository.WorkflowGlobals.TaskManagerService.TryGetServiceForTaskType(TaskTypeID,
						out ITaskTypeConfigurationService2? taskConfigService) && taskConfigService.SupportsPropertyBags)
					{
						PropertyBagType propertyBagType = configuration.GetWFPropertyBagType();

						settingsList.Add(new ConfigReportSettingEnumNameValue<PropertyBagType>(
							Strings.GetString("STR_RC_PROPERTY_BAG"), propertyBagType,
							new[]
							{
								new KeyValuePair<PropertyBagType, string>(PropertyBagType.CoreSession, Strings.GetString("STR_OS_USE_SESSION_PROPERTY_BAG")),
								new KeyValuePair<PropertyBagType, string>(PropertyBagType.CoreScopedSession, Strings.GetString("STR_OS_USE_SCOPED_PROPERTY_BAG")),
								new KeyValuePair<PropertyBagType, string>(PropertyBagType.CoreStateQueue, Strings.GetString("STR_OS_USE_PERSIST_PROPERTY_BAG"))
							}));
					}
				}

				// Disabled
				settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_DISABLED"), IsDisabled));

				// Log Execution
				settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_LOG_EXECUTION"), LogExecution));
			}

			return settingsList;
		}

		/// <summary>
		/// Gets the clients that cannot support the suspended task type
		/// </summary>
		private WorkflowClientType GetUnsupportedSuspendedTaskClients(WorkflowClientType clients, SuspendedTaskType suspendedTaskType)
		{
			WorkflowClientType clientsNotSupported = WorkflowClientType.None;
			switch (suspendedTaskType)
			{
				case SuspendedTaskType.BlueTask:
				case SuspendedTaskType.ClassicKeywordPage:
				case SuspendedTaskType.CoreKeywordSearch:
				case SuspendedTaskType.DialogFromName:
				case SuspendedTaskType.DocumentEdit:
				case SuspendedTaskType.DocumentVersioning:
				case SuspendedTaskType.FullTextRedaction:
				case SuspendedTaskType.KeywordSearchFromName:
				case SuspendedTaskType.KeywordSearchResults:
					// No clients that don't support this
					break;
				case SuspendedTaskType.EformProcessing:
				case SuspendedTaskType.EformSession:
					// The mask keeps only clients the caller asked about, so a client missing from
					// settings.TargetWorkflowClients is never reported even when it cannot run the
					// suspended task. The same rule holds for every branch of this switch.
					clientsNotSupported = clients & (WorkflowClientType.ClassicTC | WorkflowClientType.CoreBasedTC); // all but web
					break;
				case SuspendedTaskType.EReviewDialog:
				case SuspendedTaskType.EReviewStandalone:
				case SuspendedTaskType.EReviewView:
					clientsNotSupported = clients & WorkflowClientType.Web;
					break;
				case SuspendedTaskType.EqueryResults:
				case SuspendedTaskType.PortfolioFolder:
					clientsNotSupported = clients & WorkflowClientType.Web;
					break;
				case SuspendedTaskType.FromNameView:
					clientsNotSupported = clients & (WorkflowClientType.ClassicTC | WorkflowClientType.CoreBasedTC | WorkflowClientType.Web);
					break;
				case SuspendedTaskType.FormNameView:
				case SuspendedTaskType.PortfolioLink:
					clientsNotSupported = clients & (WorkflowClientType.ClassicTC | WorkflowClientType.Web | WorkflowClientType.Unity);
					break;
				case SuspendedTaskType.QuickIndex:
				case SuspendedTaskType.ThumbnailSearch:
					clientsNotSupported = clients & (WorkflowClientType.ClassicTC | WorkflowClientType.Web);
					break;
				case SuspendedTaskType.QuickIndexAskDialog:
				case SuspendedTaskType.QuickIndexAskDialog2:
				case SuspendedTaskType.QuickIndexGotoDoc:
				case SuspendedTaskType.QuickIndexInitialFind:
					clientsNotSupported = clients & WorkflowClientType.ClassicTC;
					break;
				case SuspendedTaskType.QuickIndexSchemaQuery:
					clientsNotSupported = clients & (WorkflowClientType.ClassicTC | WorkflowClientType.CoreBasedTC | WorkflowClientType.Web);
					break;
				case SuspendedTaskType.SmartLinkDocView:
					clientsNotSupported = clients & (WorkflowClientType.ClassicTC | WorkflowClientType.CoreBasedTC);
					break;
				case SuspendedTaskType.WebWorkflow:
				case SuspendedTaskType.WebWorkflow_GlobalIndex:
					clientsNotSupported = clients & (WorkflowClientType.ClassicTC | WorkflowClientType.Web | WorkflowClientType.Unity);
					break;
				case SuspendedTaskType.WebWorkflow_GlobalSearch:
					clientsNotSupported = clients & (WorkflowClientType.ClassicTC | WorkflowClientType.CoreBasedTC | WorkflowClientType.Web);
					break;
				case SuspendedTaskType.WebWorkflow_GlobalSearchStatus:
					clientsNotSupported = clients & (WorkflowClientType.ClassicTC | WorkflowClientType.Web | WorkflowClientType.Unity);
					break;
				case SuspendedTaskType.WebWorkflow_ObjectBrowser:
				case SuspendedTaskType.WebWorkflow_QueueList:
					clientsNotSupported = clients & (WorkflowClientType.ClassicTC | WorkflowClientType.CoreBasedTC | WorkflowClientType.Web);
					break;
				default:
					break;
			}
			return clientsNotSupported;
		}

		/// <summary>
		/// Called after the object is constructed.
		/// </summary>
		internal protected override Task InitializeAsync(CancellationToken cancellation)
		{
			// Handlers must be in place before the base initialization, in case any configuration
			// is loaded during it.
			CommonConstruct();
			return base.InitializeAsync(cancellation);
		}

		/// <summary>
		/// Finishes construction of the task, initializing local members.
		/// </summary>
		public void CommonConstruct()
		{
			// Dropping _configuration here forces the next GetConfigurationAsync to rebuild it
			// from the data object's element. That is required after RefreshDataObjectAsync swaps
			// in new item data.
			if (_configuration != null)
			{
				// stop watching the old configuration
				_configuration.BeforeChanged -= _configurationBeforeChangedEventHandler;
				_configuration.Changed -= _configurationChangedEventHandler;
				_configuration = null;
			}

			// Delegates are created once and kept in fields so that the same instances can later
			// be unsubscribed. A fresh method-group conversion would not match in the -= calls.
			_configurationBeforeChangedEventHandler = Configuration_BeforeChanged;
			_configurationChangedEventHandler = Configuration_Changed;
		}

		/// <summary>
		/// Creates a unique name for a task from a starting name by adding the word Copy and then appending a number within brackets if needed.
		/// </summary>
		/// <param name="repository">Used to find if similarly named tasks exist</param>
		/// <param name="scopedTo">Dictates whether similarly named tasks are applicable</param>
		/// <param name="isAction">Indicates whether the task is an action or a rule</param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Interfaces.IActionOrRule", Justification = "Repetition is intentional.")]
		public async Task<string?> CreateUniqueNameAsync(Repository repository, RepositoryItem? scopedTo, bool isAction, CancellationToken cancellation = default)
		{
			string name = await GetNameAsync();
			return await CreateUniqueNameAsync(repository, scopedTo, name, isAction, cancellation);
		}


		/// <summary>
		/// Creates a unique name from a starting name by appending Copy, with a number if the name already exists
		/// </summary>
		/// <param name="repository">Used to find if similarly named tasks exist</param>
		/// <param name="scopedTo">Dictates whether similarly named tasks are applicable</param>
		/// <param name="startingName">The starting name to check and modify as needed</param>
		/// <param name="isAction">Indicates whether the task is an action or a rule</param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Interfaces.IActionOrRule", Justification = "Repetition is intentional.")]
		public static async Task<string?> CreateUniqueNameAsync(Repository repository, RepositoryItem? scopedTo, string startingName, bool isAction, CancellationToken cancellation = default)
		{
			int attempt = 0;
			// Attempt 0 tries the starting name as given, and attempts 1 through 10000 add a
			// bracketed number. If all 10001 names are taken, an exception is thrown.
			while (attempt <= 10000) // just limit to 10000 attempts
			{
				string newName;
				if (attempt == 0)
				{
					newName = startingName;
				}
				else
				{
					// The 50 passed here is handed to AppendNumberInBracketsToString along with
					// the attempt number.
					newName = RepositoryUtils.AppendNumberInBracketsToString(startingName, 50, attempt);
				}

				// Only a life cycle narrows the lookup. Any other scope searches without a
				// life-cycle filter and relies on the scope comparison below.
				RepositoryItem[] items = await repository.TryGetItemsAsync<RepositoryItem>(newName, isAction ? RepositoryItemType.WFAction : RepositoryItemType.WFRule, (scopedTo as WFLifeCycle)?.ID, cancellation);
				if (items.Length == 0)
				{
					return newName;
				}

				// All that we need to determine whether a unique name was found
				// is by looking for a item containing our same scope.
				bool isUnique = false;
				foreach (RepositoryItem item in items)
				{
					// A name counts as taken only when an existing item has exactly the same
					// scope, and a null scope matches a null scope. Items without IScopedUnder
					// never block a name.
					if (item is IScopedUnder)
					{
						RepositoryItem? scope = await ((IScopedUnder)item).GetScopedUnderAsync(cancellation);

						isUnique = scopedTo == scope;
						if (isUnique)
						{
							break;
						}
					}
				}

				if (!isUnique)
				{
					return newName;
				}

				attempt++;
			}

			// couldn't generate a unique name
			throw new Exception("Failed to generate a unique name");
		}

		#endregion

		#region Overridden Instance Methods

		internal protected override async Task OnBeforeSerializeAsync(CancellationToken cancellation)
		{
			await base.OnBeforeSerializeAsync(cancellation);
			// update the configuration element from the underlying configuration's current state
			if (_configuration != null)
			{
				Element configElement = ((TaskConfigurationImpl)_configuration).ToElement();
				RemoveElement("Configuration");
				AddElement("Configuration", configElement);
			}
		}

		/// <summary>
		/// Invoked when the repository item needs to update its DataObject with updated values from another DataObject (after a call to RefreshRepositoryItemAsync)
		/// </summary>
		internal override async Task RefreshDataObjectAsync(RepositoryItemData itemData)
		{
			await base.RefreshDataObjectAsync(itemData);
			CommonConstruct();
		}

		protected override void OnRevertingToLastSaved(RepositoryItemData lastSavedDataObject)
		{
			base.OnRevertingToLastSaved(lastSavedDataObject);
			// revert the configuration from the data object's element
			if (_configuration != null)
			{
				// stop watching the old configuration
				_configuration.BeforeChanged -= _configurationBeforeChangedEventHandler;
				_configuration.Changed -= _configurationChangedEventHandler;
				_configuration = null;
			}
		}

		protected override Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
		{
			// refresh the configuration element to pick up changes such as new item names, internal IDs, etc.
			if (_configuration != null)
			{
				Element configElement = ((TaskConfigurationImpl)_configuration).ToElement();
				RemoveElement("Configuration");
				AddElement("Configuration", configElement);
			}

			return Task.CompletedTask;
		}

		protected override void OnRevertedToLastSaved()
		{
			base.OnRevertedToLastSaved();

			// Reverting can change IsDisabled without going through its setter, so listeners are
			// told explicitly.
			OnIsDisabledChanged();
		}

		protected override async Task<DiffResultType> DiffCompareImplAsync(RepositoryItem[] pathToThisItem, RepositoryPath otherItemPath)
		{
			// The cast assumes the other path targets an action or rule. Any other type throws
			// InvalidCastException.
			Interfaces.IActionOrRule otherItem = (Interfaces.IActionOrRule)otherItemPath.TargetRepositoryItem;

			if (this.TaskTypeID != otherItem.TaskTypeID)
			{
				// Different action/rule types.
				return DiffResultType.NotEqual;
			}

			// Configurations are compared through their report output, so any difference that
			// shows in the report counts as a configuration difference.
			bool pathDiff = !await ConfigReportSettingListComparer.CompareAsync(RepositoryPath.CreatePath(pathToThisItem, this), otherItemPath).ConfigureAwait(false);

			// Action/Rule type is the same, but the report is different => configuration difference
			if (pathDiff)
			{
				return DiffResultType.EqualWithConfigurationDifferences;
			}

			return DiffResultType.Equal;
		}

		public Task<WFApiTask> GetApiTaskAsync(CancellationToken cancellation)
		{
			return RepositoryUtils.GetApiTaskAsync(this, cancellation);
		}

		#endregion

		#region Nested Types

		public class BindingEventArgs : RepositoryItemBindingEventArgs
		{
			public static readonly PropertyChangedEventArgs IsUsedInMultipleLocationsAsync = PropertyHelper.CreateEventArg<WFActionOrRule<Tdataobject>, NotifyTaskCompletion<bool>>(o => o.IsUsedInMultipleLocationsAsync);
		}

		#endregion
		#region Events

		public event EventHandler? IsDisabledChanged;

		protected void OnIsDisabledChanged()
		{
			IsDisabledChanged?.Invoke(this, EventArgs.Empty);
		}

		public event EventHandler? TaskTypeIDChanged;

		protected void OnTaskTypeIDChanged()
		{
			TaskTypeIDChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion

		/// <summary>
		/// Whether the task is disabled.
		/// </summary>
		public abstract bool IsDisabled { get; set; }

		public WFScopeType ScopeType
		{
			get
			{
				WFScopeType scopeType = WFScopeType.None;
				Schema.action? action = dataObject as Schema.action;
				if (action != null)
				{
					// In the stored scope column, 0 means unscoped, -1 means State and -2 means
					// Workflow. Any other value, positive or below -2, is read as a reference to
					// another action or rule, which gives WFActionOrRule scope.
					if (action.scope == 0)
					{
						scopeType = WFScopeType.None;
					}
					else if (action.scope == -1)
					{
						scopeType = WFScopeType.State;
					}
					else if (action.scope == -2)
					{
						scopeType = WFScopeType.Workflow;
					}
					else
					{
						scopeType = WFScopeType.WFActionOrRule;
					}
				}
				else
				{
					// A data object that is neither an action row nor a rule row keeps the default
					// of None.
					Schema.ruletable? rule = dataObject as Schema.ruletable;
					if (rule != null)
					{
						if (rule.scope == 0)
						{
							scopeType = WFScopeType.None;
						}
						else if (rule.scope == -1)
						{
							scopeType = WFScopeType.State;
						}
						else if (rule.scope == -2)
						{
							scopeType = WFScopeType.Workflow;
						}
						else
						{
							scopeType = WFScopeType.WFActionOrRule;
						}
					}
				}

				return scopeType;
			}
		}

		public async Task<bool> IsOrphanedAsync()
		{
			// A task scoped under another action or rule whose life cycle cannot be found is
			// orphaned.
			if (await this.GetLifeCycleAsync(CancellationToken.None) == null && this.ScopeType == WFScopeType.WFActionOrRule)
			{
				return true;
			}

			// At this point the action or rule is scoped to a life life cycle or it's scoped under an item.
			IRepositoryItem? rootRepositoryItem = (await RepositoryPath.GetShortestPathAsync(this)).RootRepositoryItem;
			if (rootRepositoryItem != null)
			{
				if (rootRepositoryItem.RepositoryItemType == RepositoryItemType.WFTaskList)
				{
					// Under a normal (not system) task list root it is orphaned, as that list has no
					// parent; a system task list keeps it attached.
					return !((WFTaskList)rootRepositoryItem).IsSystemTask;
				}
				else if (rootRepositoryItem.RepositoryItemType == RepositoryItemType.WFLifeCycle)
				{
					// Actions/rules reached from a life cycle are not orphaned.
					return false;
				}
			}

			return true;
		}

		#region ILifeCycleScope members
		Task<ILifeCycleScope?> ILifeCycleScope.CopyAsync(WFLifeCycle toLifeCycle, CopyContext context)
		{
			// A task cannot be copied on its own into another life cycle. Copying must go through
			// the task's CopyAsync instead.
			throw new Exception(string.Format("Unable to duplicate {0} so that it is scoped to life cycle {1}", this, toLifeCycle));
		}

		Task<ILifeCycleScope?> ILifeCycleScope.CopyAsync(WFLifeCycle toLifeCycle, string name, CopyContext context)
		{
			throw new Exception(string.Format("Unable to duplicate {0} so that it is scoped to life cycle {1}", this, toLifeCycle));
		}
		#endregion
	}
}
