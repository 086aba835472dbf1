/*
 * Wraps one wfapitask database row and its wfapitaskmapping rows as a repository item for a
 * workflow API task. It exposes the row's columns and flag bits as bound properties whose setters
 * raise change notifications. CreateAsync builds a new task, and InitializeAsync then attaches its
 * on-found and on-not-found task lists as relationship children; those lists and the attached user
 * groups live in the RelationshipManager, not in the row. Before serialization the list IDs are
 * copied into the row, and after a repository save every stored reference is remapped to its
 * database ID. The same data feeds the config report, diff comparison, validation and dependency
 * list.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.Diff;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;

namespace Meldanix.Configuration.Repository.Items.Workflow
{
	[RepositoryItem(RepositoryItemType.WFApiTask)]
	public partial class WFApiTask : RepositoryItem<wfapitask>, IApiTaskScope, IWFScope, IUserGroupAccess, IItemDocumentation, IConfigReportItem, IIsDisabled, IItemConfigVersion, IScopedUnder
	{
		/// <summary>
		/// Static accessors handed to the base class so it can read and write the row's ID and name
		/// columns without knowing the wfapitask type. All instances share them.
		/// </summary>
		private static readonly Func<wfapitask, long> fnGetID = (wfapitask o) => o.apitasknum;

		private static readonly Action<wfapitask, long> fnSetID = delegate (wfapitask o, long v)
		{
			o.apitasknum = v;
		};

		private static readonly Func<wfapitask, string> fnGetName = (wfapitask o) => o.apitaskname;

		private static readonly Action<wfapitask, string> fnSetName = delegate (wfapitask o, string v)
		{
			o.apitaskname = v;
		};

		/// <summary>
		/// Obsolete with error set, so direct construction does not compile. CreateAsync below
		/// builds the item through RepositoryItemFactory.CreateAsync instead. The column names
		/// passed to the base refer to the same columns the accessors above read and write.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", error: true)]
		public WFApiTask(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, (string)(DatabaseColumn)wfapitask.Columns.APITASKNUM, (string)(DatabaseColumn)wfapitask.Columns.APITASKNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}

		/// <summary>
		/// A zero in portfoliorelnum means no relation and is returned as ItemID.None. The setter
		/// hands the ItemID to SetDataObjectProperty together with a delegate that writes the long
		/// column and the cached event args.
		/// </summary>
		public ItemID PortfolioRelationID
		{
			get
			{
				if (dataObject.portfoliorelnum != 0)
				{
					return new ItemID(RepositoryItemType.PortfolioRelation, dataObject.portfoliorelnum);
				}
				return ItemID.None;
			}
			set
			{
				SetDataObjectProperty(dataObject.portfoliorelnum, value, delegate (long v)
				{
					dataObject.portfoliorelnum = v;
				}, BindingEventArgs.PortfolioRelationID);
			}
		}

		/// <summary>
		/// Stored as a long in propbagtype and cast to and from the PropertyBagType enum, so
		/// whatever number is stored comes back unchanged as the enum value.
		/// </summary>
		public PropertyBagType PropertyBagType
		{
			get
			{
				return (PropertyBagType)dataObject.propbagtype;
			}
			set
			{
				SetDataObjectProperty(dataObject.propbagtype, (long)value, delegate (long v)
				{
					dataObject.propbagtype = v;
				}, BindingEventArgs.PropertyBagType);
			}
		}

		/// <summary>
		/// Read-only here: wfcontentype is set only in CreateAsync. ContentType decides whether the
		/// document type and keyword mappings appear in the report and in the dependencies.
		/// </summary>
		public WorkItemType ContentType => (WorkItemType)dataObject.wfcontentype;

		/// <summary>
		/// Applies the same zero-means-ItemID.None rule as PortfolioRelationID, with itemtypenum
		/// read as a document type ID.
		/// </summary>
		public ItemID CreateNewDocumentTypeID
		{
			get
			{
				if (dataObject.itemtypenum != 0)
				{
					return new ItemID(RepositoryItemType.DocType, dataObject.itemtypenum);
				}
				return ItemID.None;
			}
			set
			{
				SetDataObjectProperty(dataObject.itemtypenum, value, delegate (long v)
				{
					dataObject.itemtypenum = v;
				}, BindingEventArgs.CreateNewDocumentTypeID);
			}
		}

		/// <summary>
		/// Applies the same zero-means-ItemID.None rule, with rmapplicationid read as a WorkView
		/// application ID.
		/// </summary>
		public ItemID CreateNewWorkViewApplicationID
		{
			get
			{
				if (dataObject.rmapplicationid != 0)
				{
					return new ItemID(RepositoryItemType.WVApplication, dataObject.rmapplicationid);
				}
				return ItemID.None;
			}
			set
			{
				SetDataObjectProperty(dataObject.rmapplicationid, value, delegate (long v)
				{
					dataObject.rmapplicationid = v;
				}, BindingEventArgs.CreateNewWorkViewApplicationID);
			}
		}

		/// <summary>
		/// Unlike the other ID properties, a zero classid yields null rather than ItemID.None.
		/// ValidateOverrideAsync tests for that null to detect a WorkView application set without a
		/// class.
		/// </summary>
		public ItemID CreateNewWorkViewClassID
		{
			get
			{
				if (dataObject.classid != 0)
				{
					return new ItemID(RepositoryItemType.WVClass, dataObject.classid);
				}
				return null;
			}
			set
			{
				SetDataObjectProperty(dataObject.classid, value, delegate (long v)
				{
					dataObject.classid = v;
				}, BindingEventArgs.CreateNewWorkViewClassID);
			}
		}

		/// <summary>
		/// IsDisabled, LogExecution and CreateAsInactiveObject are separate WFApiTaskFlags bits of
		/// the one flags column. Each getter reads only its own bit, and each setter passes only
		/// that bit to SetDataObjectFlagsProperty. IsDisabledChanged fires only when that helper
		/// returns true.
		/// </summary>
		public bool IsDisabled
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.flags, WFApiTaskFlags.Disabled);
			}
			set
			{
				if (this.SetDataObjectFlagsProperty(dataObject.flags, WFApiTaskFlags.Disabled, value, delegate (long v)
				{
					dataObject.flags = v;
				}, BindingEventArgs.IsDisabled))
				{
					OnIsDisabledChanged();
				}
			}
		}

		public bool LogExecution
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.flags, WFApiTaskFlags.LogExecution);
			}
			set
			{
				this.SetDataObjectFlagsProperty(dataObject.flags, WFApiTaskFlags.LogExecution, value, delegate (long v)
				{
					dataObject.flags = v;
				}, BindingEventArgs.LogExecution);
			}
		}

		public bool CreateAsInactiveObject
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.flags, WFApiTaskFlags.CreateAsInactiveObject);
			}
			set
			{
				this.SetDataObjectFlagsProperty(dataObject.flags, WFApiTaskFlags.CreateAsInactiveObject, value, delegate (long v)
				{
					dataObject.flags = v;
				}, BindingEventArgs.CreateAsInactiveObject);
			}
		}

		/// <summary>
		/// The task acts as its own API task scope: ApiTaskID is its own ID, and GetApiTaskAsync
		/// below returns this same instance.
		/// </summary>
		ItemID IApiTaskScope.ApiTaskID => ID;

		public WFScopeType ScopeType => WFScopeType.APITask;

		public override bool SupportCreatedAndLastModifiedInfo => true;

		/// <summary>
		/// Read from the row's configversion column. Nothing in this class writes it.
		/// </summary>
		public long ConfiguredWithVersion => dataObject.configversion;

		/// <summary>
		/// Returns the first WFTaskList child under the on-found relationship key, or null when
		/// none is attached. InitializeAsync creates one for unsaved items that lack it.
		/// </summary>
		public async Task<WFTaskList> GetOnFoundTaskListAsync(CancellationToken cancellation)
		{
			return (await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.ApiTask.OnFoundTaskList, cancellation).ConfigureAwait(continueOnCapturedContext: false)).FirstOrDefault();
		}

		public async Task<WFTaskList> GetOnNotFoundTaskListAsync(CancellationToken cancellation)
		{
			return (await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.ApiTask.OnNotFoundTaskList, cancellation).ConfigureAwait(continueOnCapturedContext: false)).FirstOrDefault();
		}

		Task<WFApiTask> IApiTaskScope.GetApiTaskAsync(CancellationToken cancellation)
		{
			return Task.FromResult(this);
		}

		/// <summary>
		/// Builds mapping objects from the item's wfapitaskmapping rows, keeping only rows whose
		/// type is among mappingTypes; with no arguments the params array is empty, so the result
		/// is empty. Each type fills a different target: property name, keyword type number or
		/// WorkView attribute address. A row whose type passes the filter but has no case in the
		/// switch is skipped.
		/// </summary>
		public ApiTaskMappingList GetMappings(params ApiTaskMappingType[] mappingTypes)
		{
			ApiTaskMappingList apiTaskMappingList = new ApiTaskMappingList();
			foreach (wfapitaskmapping item in GetDataObjects<wfapitaskmapping>())
			{
				if (!mappingTypes.Contains((ApiTaskMappingType)item.mappingtype))
				{
					continue;
				}
				switch ((ApiTaskMappingType)item.mappingtype)
				{
				case ApiTaskMappingType.JsonToWFProperty:
					apiTaskMappingList.Add(new ApiTaskMapping(item.jsonpath, item.wfpropertyname));
					break;
				case ApiTaskMappingType.JsonToKeyword:
					apiTaskMappingList.Add(new ApiTaskMapping((ApiTaskMappingType)item.mappingtype, item.jsonpath, item.keytypenum));
					break;
				case ApiTaskMappingType.JsonToWorkViewAttribute:
					apiTaskMappingList.Add(new ApiTaskMapping((ApiTaskMappingType)item.mappingtype, item.jsonpath, item.wvattribdottedaddress));
					break;
				}
			}
			return apiTaskMappingList;
		}

		/// <summary>
		/// Replaces every mapping of the given types with withMappings and leaves rows of other
		/// types untouched. For example, with one JsonToKeyword row, one JsonToWFProperty row,
		/// mappingTypes {JsonToWFProperty} and two new property mappings, the result holds the
		/// keyword row plus the two new rows. Entries of withMappings are added whether or not
		/// their type is in mappingTypes.
		/// </summary>
		public async Task ReplaceMappingsAsync(ApiTaskMappingList withMappings, params ApiTaskMappingType[] mappingTypes)
		{
			// OnBeforeModified runs before any row changes and OnModifiedAsync runs after them, so
			// the whole replacement is bracketed as one modification.
			OnBeforeModified(string.Empty);
			List<wfapitaskmapping> list = new List<wfapitaskmapping>();
			foreach (wfapitaskmapping existingMapping in GetDataObjects<wfapitaskmapping>())
			{
				if (!mappingTypes.Contains((ApiTaskMappingType)existingMapping.mappingtype))
				{
					list.Add(existingMapping);
				}
			}
			// New rows take the task's current apitasknum. OnRepositorySavedOverrideAsync later
			// passes that value through the database ID update.
			for (int i = 0; i < withMappings.Count; i++)
			{
				ApiTaskMapping apiTaskMapping = withMappings[i];
				wfapitaskmapping newMapping = new wfapitaskmapping
				{
					apitasknum = dataObject.apitasknum,
					jsonpath = apiTaskMapping.JsonPath,
					mappingtype = (long)apiTaskMapping.MappingType
				};
				switch (apiTaskMapping.MappingType)
				{
				case ApiTaskMappingType.JsonToWFProperty:
					newMapping.wfpropertyname = apiTaskMapping.PropertyName;
					break;
				case ApiTaskMappingType.JsonToKeyword:
					newMapping.keytypenum = apiTaskMapping.KeywordTypeID;
					break;
				case ApiTaskMappingType.JsonToWorkViewAttribute:
					newMapping.wvattribdottedaddress = apiTaskMapping.Attribute;
					break;
				}
				list.Add(newMapping);
			}
			// All mapping rows are dropped and the rebuilt list is re-added in one step. As a
			// result, kept rows come first and new rows follow in withMappings order.
			RemoveDataObjectsOfType<wfapitaskmapping>();
			AddDataObjects(list);
			await OnModifiedAsync(ChangeType.Unknown, string.Empty, CancellationToken.None);
		}

		/// <summary>
		/// Builds the wfapitask row with a newly allocated ID, zero for every reference and flag
		/// not passed in, and one mapping row per entry in mappings. It then creates the item
		/// through the factory and adds it to the repository. Each mapping row stores only the JSON
		/// path and property name, with mappingtype 0.
		/// </summary>
		internal static async Task<WFApiTask> CreateAsync(Repository repository, string name, WorkItemType contentType, ItemID portfolioRelationID, ApiTaskMappingList mappings, PropertyBagType propertyBagType, CancellationToken cancellation)
		{
			RepositoryItemData itemData = new RepositoryItemData();
			wfapitask wfapitask = new wfapitask
			{
				apitasknum = repository.AllocateNewID(RepositoryItemType.WFApiTask),
				apitaskname = name,
				onfoundtasklistnum = 0L,
				onnotfoundtasklistnum = 0L,
				wfcontentype = (long)contentType,
				portfoliorelnum = portfolioRelationID.DatabaseID,
				propbagtype = (long)propertyBagType,
				itemtypenum = 0L,
				rmapplicationid = 0L,
				classid = 0L,
				flags = 0L
			};
			itemData.AddDataObject(wfapitask);
			for (int i = 0; i < mappings.Count; i++)
			{
				ApiTaskMapping apiTaskMapping = mappings[i];
				wfapitaskmapping dataObject = new wfapitaskmapping
				{
					apitasknum = wfapitask.apitasknum,
					jsonpath = apiTaskMapping.JsonPath,
					wfpropertyname = apiTaskMapping.PropertyName,
					mappingtype = 0L,
					flags = 0L
				};
				itemData.AddDataObject(dataObject);
			}
			WFApiTask apiTask = await RepositoryItemFactory.CreateAsync<WFApiTask>(repository, RepositoryItemType.WFApiTask, itemData, cancellation).ConfigureAwait(continueOnCapturedContext: false);
			await repository.AddRepositoryItemAsync(apiTask).ConfigureAwait(continueOnCapturedContext: false);
			// OnCreated is raised only after the item has been added to the repository.
			apiTask.OnCreated();
			return apiTask;
		}

		/// <summary>
		/// Only for an item not yet saved, ensures both task lists exist: a list already attached
		/// under its key is kept, and a missing one is created and attached. Saved items are left
		/// as loaded, and base initialization runs after the children are attached.
		/// </summary>
		protected internal override async Task InitializeAsync(CancellationToken cancellation)
		{
			if (!ID.IsSaved)
			{
				Repository repository = Repository;
				if (!(await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.ApiTask.OnFoundTaskList, cancellation)).HasItems())
				{
					WFTaskList onFoundTaskList = await WFTaskList.CreateApiTaskOnFoundTaskListAsync(repository, this, cancellation);
					await repository.RelationshipManager.AddChildAsync(this, onFoundTaskList, RelationshipKeys.Workflow.ApiTask.OnFoundTaskList, cancellation);
				}
				if (!(await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.ApiTask.OnNotFoundTaskList, cancellation)).HasItems())
				{
					WFTaskList onNotFoundTaskList = await WFTaskList.CreateApiTaskOnNotFoundTaskListAsync(repository, this, cancellation);
					await repository.RelationshipManager.AddChildAsync(this, onNotFoundTaskList, RelationshipKeys.Workflow.ApiTask.OnNotFoundTaskList, cancellation);
				}
			}
			await base.InitializeAsync(cancellation);
		}

		/// <summary>
		/// Base handling runs first. Then every ID the row refers to is passed through
		/// GetUpdatedDatabaseIDAsync with its item type, so a reference to an item saved in the
		/// same pass moves to its database ID. Mapping rows get the same treatment for their owning
		/// apitasknum and keytypenum. Finally each attached task list updates its own IDs with the
		/// same save context.
		/// </summary>
		protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
		{
			await base.OnRepositorySavedOverrideAsync(postSaveCtx);
			dataObject.onfoundtasklistnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFTaskList, dataObject.onfoundtasklistnum);
			dataObject.onnotfoundtasklistnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFTaskList, dataObject.onnotfoundtasklistnum);
			dataObject.portfoliorelnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.PortfolioRelation, dataObject.portfoliorelnum);
			dataObject.itemtypenum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.DocType, dataObject.itemtypenum);
			dataObject.rmapplicationid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVApplication, dataObject.rmapplicationid);
			dataObject.classid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVClass, dataObject.classid);
			foreach (wfapitaskmapping dbMapping in GetDataObjects<wfapitaskmapping>())
			{
				dbMapping.apitasknum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFApiTask, dbMapping.apitasknum);
				dbMapping.keytypenum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.KeywordType, dbMapping.keytypenum);
			}
			WFTaskList onFoundTaskList = await GetOnFoundTaskListAsync(CancellationToken.None);
			if (onFoundTaskList != null)
			{
				await onFoundTaskList.UpdateDatabaseIDsAsync(postSaveCtx);
			}
			WFTaskList onNotFoundTaskList = await GetOnNotFoundTaskListAsync(CancellationToken.None);
			if (onNotFoundTaskList != null)
			{
				await onNotFoundTaskList.UpdateDatabaseIDsAsync(postSaveCtx);
			}
		}

		/// <summary>
		/// Every modification of an already existing item is pushed through an UpdateApiTaskCommand
		/// run by the repository.
		/// </summary>
		protected override async Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
		{
			await Repository.ExecuteCommandAsync(new UpdateApiTaskCommand(this), cancellation).ConfigureAwait(continueOnCapturedContext: false);
		}

		/// <summary>
		/// Returns true when an item of type WFApiTask other than ignoreItem has this name, so
		/// giving an item its own name is not a conflict. With ignoreItem null, every match counts.
		/// Example: if the only match has ignoreItem's ID, the result is false.
		/// </summary>
		public static async Task<bool> IsNameInUseAsync(Repository repository, RepositoryItem ignoreItem, string name, CancellationToken cancellation)
		{
			RepositoryItem[] items = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.WFApiTask, cancellation);
			if (items.Length != 0)
			{
				return (from o in items
					where ignoreItem == null || o.ID != ignoreItem.ID
					select o).Any();
			}
			return false;
		}

		/// <summary>
		/// Copies the attached task lists' DatabaseIDs into onfoundtasklistnum and
		/// onnotfoundtasklistnum so the serialized row points at them. When a list is missing, that
		/// column keeps its previous value.
		/// </summary>
		protected internal override async Task OnBeforeSerializeAsync(CancellationToken cancellation)
		{
			await base.OnBeforeSerializeAsync(cancellation);
			WFTaskList onFoundTaskList = await GetOnFoundTaskListAsync(cancellation);
			if (onFoundTaskList != null)
			{
				dataObject.onfoundtasklistnum = onFoundTaskList.DatabaseID;
			}
			WFTaskList onNotFoundTaskList = await GetOnNotFoundTaskListAsync(cancellation);
			if (onNotFoundTaskList != null)
			{
				dataObject.onnotfoundtasklistnum = onNotFoundTaskList.DatabaseID;
			}
		}

		/// <summary>
		/// The API task reports no scoped-to items; the returned list is always empty.
		/// </summary>
		public Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
		{
			return Task.FromResult(new ScopedToIdList());
		}

		/// <summary>
		/// Collects the descendants into an array before removing anything. It then removes only
		/// the WFTask, WFRule and WFTaskList descendants, and finally the task itself. The token
		/// bounds only the descendant lookup; removals use CancellationToken.None, so the token
		/// cannot stop them partway.
		/// </summary>
		internal static async Task DeleteApiTaskAsync(WFApiTask apiTask, CancellationToken cancellation)
		{
			Repository repository = apiTask.Repository;
			RepositoryItemType[] removeItemTypes = new RepositoryItemType[] { RepositoryItemType.WFTask, RepositoryItemType.WFRule, RepositoryItemType.WFTaskList };
			RepositoryItem[] descendants = (await apiTask.GetDecendantsAsync(cancellation)).ToArray();
			foreach (RepositoryItem item in descendants.Where((RepositoryItem o) => removeItemTypes.Contains(o.RepositoryItemType)))
			{
				await repository.RemoveRepositoryItemAsync(item, CancellationToken.None);
			}
			await repository.RemoveRepositoryItemAsync(apiTask, CancellationToken.None);
		}

		/// <summary>
		/// UserGroupAttached and UserGroupDetached are raised by the internal AttachUserGroupAsync
		/// and DetachUserGroupAsync below after a successful change.
		/// </summary>
		public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;

		protected void OnUserGroupAttached(UserGroup usergroup)
		{
			this.UserGroupAttached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(usergroup));
		}

		public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;

		protected void OnUserGroupDetached(UserGroup usergroup)
		{
			this.UserGroupDetached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(usergroup));
		}

		public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation)
		{
			return Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.Workflow.ApiTask.UserGroups, cancellation);
		}

		/// <summary>
		/// The interface entry points run repository commands rather than editing the relationship
		/// here.
		/// </summary>
		Task IUserGroupAccess.AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
		{
			return Repository.ExecuteCommandAsync(new AddUserGroupToApiTaskCommand(this, userGroup), cancellation);
		}

		Task IUserGroupAccess.DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
		{
			return Repository.ExecuteCommandAsync(new RemoveUserGroupFromApiTaskCommand(this, userGroup), cancellation);
		}

		/// <summary>
		/// Throws ArgumentException for a group from another repository, and for a group already
		/// attached, which is when TryAddChildAsync returns false. UserGroupAttached fires only
		/// after a successful add.
		/// </summary>
		internal async Task AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
		{
			if (Repository != userGroup.Repository)
			{
				throw new ArgumentException("User Group " + userGroup.Name + " does not belong in the same repository as Life cycle " + base.Name);
			}
			if (!(await Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.Workflow.ApiTask.UserGroups, cancellation)))
			{
				throw new ArgumentException("API Task " + base.Name + " already contains User Group " + userGroup.Name);
			}
			OnUserGroupAttached(userGroup);
		}

		/// <summary>
		/// Throws ArgumentException when RemoveChildAsync reports the group was not attached, so
		/// UserGroupDetached fires only for an actual removal.
		/// </summary>
		internal async Task DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
		{
			if (!(await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.Workflow.ApiTask.UserGroups, cancellation)))
			{
				throw new ArgumentException("API Task " + base.Name + " does not contain User Group " + userGroup.Name);
			}
			OnUserGroupDetached(userGroup);
		}

		string IConfigReportItem.ItemType => RepositoryItemType.ToLocalizedString();

		/// <summary>
		/// Assembles the report in a fixed order: optional documentation, target content, portfolio
		/// relation, property mappings table, document type with its keyword table, optional user
		/// groups, the two flag check boxes and the property bag choice. Each documentation entry
		/// is added only when its option is on and its text is not blank.
		/// </summary>
		async Task<IEnumerable<ConfigReportSetting>> IConfigReportItem.GetSettingItemsAsync(RepositoryPath path, ConfigReportOptions options)
		{
			ConfigReportSettingTable map;
			List<ConfigReportSetting> settingsList = new List<ConfigReportSetting>();
			if (options.IncludeOverviewItemDocumentation)
			{
				string overview = await GetDocumentationAsync(DocumentationType.Overview).ConfigureAwait(continueOnCapturedContext: false);
				if (!string.IsNullOrWhiteSpace(overview))
				{
					settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_OVERVIEW"), overview));
				}
			}
			if (options.IncludeDetailsItemDocumentation)
			{
				string details = await GetDocumentationAsync(DocumentationType.Details).ConfigureAwait(continueOnCapturedContext: false);
				if (!string.IsNullOrWhiteSpace(details))
				{
					settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_DETAILS"), details));
				}
			}
			settingsList.Add(new ConfigReportSettingEnumNameValue<WorkItemType>(Strings.GetString("STR_OS_TARGET_CONTENT"), ContentType, new KeyValuePair<WorkItemType, string>(WorkItemType.Document, Strings.GetString("STR_RC_DOCUMENTS")), new KeyValuePair<WorkItemType, string>(WorkItemType.ManagedFolder, Strings.GetString("STR_OS_MANAGED_FOLDERS")), new KeyValuePair<WorkItemType, string>(WorkItemType.WVObject, Strings.GetString("STR_OS_WORKVIEW_OBJECTS")), new KeyValuePair<WorkItemType, string>(WorkItemType.MedicalChart, Strings.GetString("STR_RC_MEDICAL_RECORDS_CHARTS")), new KeyValuePair<WorkItemType, string>(WorkItemType.MessageItem, Strings.GetString("STR_RC_MESSAGEITEMS"))));
			// A relation that cannot be resolved adds no row. A resolved relation with a null name
			// is shown as an empty string.
			PortfolioRelation portfolioRelation = await Repository.TryGetRepositoryItemAsync<PortfolioRelation>(PortfolioRelationID);
			if (portfolioRelation != null)
			{
				settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_PORTFOLIO_RELATION"), await portfolioRelation.GetNameAsync() ?? string.Empty));
			}
			map = new ConfigReportSettingTable(Strings.GetString("STR_OS_MAPPINGS"), Strings.GetString("STR_OS_JSON_PATH"), Strings.GetString("STR_OS_PROPERTY"));
			foreach (ApiTaskMapping item in GetMappings(ApiTaskMappingType.JsonToWFProperty))
			{
				map.AddRow(item.JsonPath, item.PropertyName);
			}
			settingsList.Add(map);
			// The document type row and keyword mapping table appear only for document content
			// with a document type set. A document type or keyword type that cannot be resolved
			// still gets its row, with an empty name.
			if (ContentType == WorkItemType.Document && CreateNewDocumentTypeID != ItemID.None)
			{
				DocumentType documentType = await Repository.TryGetRepositoryItemAsync<DocumentType>(CreateNewDocumentTypeID);
				string documentTypeName = documentType != null ? await documentType.GetNameAsync() : null;
				settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOCUMENT_TYPE"), documentTypeName ?? string.Empty));
				ConfigReportSettingTable docMappingsTable = new ConfigReportSettingTable(Strings.GetString("STR_OS_MAPPINGS"), Strings.GetString("STR_OS_JSON_PATH"), Strings.GetString("STR_OS_KEYWORD"));
				foreach (ApiTaskMapping mapping in GetMappings(ApiTaskMappingType.JsonToKeyword))
				{
					KeywordType keywordType = await Repository.TryGetRepositoryItemAsync<KeywordType>(new ItemID(RepositoryItemType.KeywordType, mapping.KeywordTypeID));
					string keywordTypeName = keywordType != null ? await keywordType.GetNameAsync() : null;
					docMappingsTable.AddRow(mapping.JsonPath, keywordTypeName ?? string.Empty);
				}
				settingsList.Add(docMappingsTable);
			}
			if (options.IncludeUserGroupAssignments)
			{
				IEnumerable<UserGroup> userGroups = await GetUserGroupsWithAccessAsync(CancellationToken.None);
				if (userGroups.Any())
				{
					settingsList.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_USERGROUPS"), userGroups.Select((UserGroup o) => o.DisplayName)));
				}
			}
			settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_DISABLED"), IsDisabled));
			settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_LOG_EXECUTION"), LogExecution));
			settingsList.Add(new ConfigReportSettingEnumNameValue<PropertyBagType>(Strings.GetString("STR_RC_PROPERTY_BAG"), PropertyBagType, new KeyValuePair<PropertyBagType, string>(PropertyBagType.Session, Strings.GetString("STR_OS_USE_SESSION_PROPERTY_BAG")), new KeyValuePair<PropertyBagType, string>(PropertyBagType.ScopedSession, Strings.GetString("STR_OS_USE_SCOPED_PROPERTY_BAG")), new KeyValuePair<PropertyBagType, string>(PropertyBagType.PersistantSession, Strings.GetString("STR_OS_USE_PERSIST_PROPERTY_BAG"))));
			return settingsList;
		}

		/// <summary>
		/// Report children are the on-found list followed by the on-not-found list, each only if
		/// attached.
		/// </summary>
		async Task<IEnumerable<IConfigReportItem>> IConfigReportItem.GetChildReportItemsAsync(CancellationToken cancellation)
		{
			List<IConfigReportItem> list = new List<IConfigReportItem>();
			WFTaskList onFoundTaskList = await GetOnFoundTaskListAsync(cancellation);
			if (onFoundTaskList != null)
			{
				list.Add(onFoundTaskList);
			}
			WFTaskList onNotFoundTaskList = await GetOnNotFoundTaskListAsync(cancellation);
			if (onNotFoundTaskList != null)
			{
				list.Add(onNotFoundTaskList);
			}
			return list;
		}

		/// <summary>
		/// Items with different display names, compared ignoring case under the current culture,
		/// are NotEqual outright. Otherwise their config report settings are compared, and any
		/// difference yields EqualWithConfigurationDifferences.
		/// </summary>
		protected override async Task<DiffResultType> DiffCompareImplAsync(RepositoryItem[] pathToThisItem, RepositoryPath otherItemPath)
		{
			string displayName = base.DisplayName;
			string otherDisplayName = await otherItemPath.TargetRepositoryItem.GetDisplayNameAsync();
			if (!string.Equals(displayName, otherDisplayName, StringComparison.CurrentCultureIgnoreCase))
			{
				return DiffResultType.NotEqual;
			}
			if (!(await ConfigReportSettingListComparer.CompareAsync(RepositoryPath.CreatePath(pathToThisItem, this), otherItemPath).ConfigureAwait(continueOnCapturedContext: false)))
			{
				return DiffResultType.EqualWithConfigurationDifferences;
			}
			return DiffResultType.Equal;
		}

		/// <summary>
		/// Returns the same two lists as diff children, each tagged with its own DiffGroupKey.
		/// </summary>
		protected internal override async Task<IEnumerable<DiffRepositoryChildItem>> GetDiffChildrenAsync(CancellationToken cancellation)
		{
			List<DiffRepositoryChildItem> list = new List<DiffRepositoryChildItem>();
			WFTaskList onFoundTaskList = await GetOnFoundTaskListAsync(cancellation);
			if (onFoundTaskList != null)
			{
				list.Add(new DiffRepositoryChildItem(onFoundTaskList, DiffGroupKey.ApiTask_OnFound));
			}
			WFTaskList onNotFoundTaskList = await GetOnNotFoundTaskListAsync(cancellation);
			if (onNotFoundTaskList != null)
			{
				list.Add(new DiffRepositoryChildItem(onNotFoundTaskList, DiffGroupKey.ApiTask_OnNotFound));
			}
			return list;
		}

		/// <summary>
		/// A disabled task reports only the disabled issue and skips the other checks. An enabled
		/// task gets an issue when no user group has access. It also gets a critical issue on
		/// ClassID when a WorkView application is set but CreateNewWorkViewClassID is null.
		/// </summary>
		protected override async Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
		{
			ValidationResultImpl result = new ValidationResultImpl();
			if (IsDisabled)
			{
				result.AddIssue(ValidationIssues.WFApiTaskIsDisabledIssue.Value);
			}
			else
			{
				if (!(await GetUserGroupsWithAccessAsync(cancellation).ConfigureAwait(continueOnCapturedContext: false)).HasItems())
				{
					result.AddIssue(ValidationIssues.WFApiTaskNoUserGroupAccess.Value);
				}
				if (CreateNewWorkViewApplicationID != null && CreateNewWorkViewApplicationID != ItemID.None && CreateNewWorkViewClassID == null)
				{
					result.AddIssue(ValidationCategories.WFApiTaskConfigurationIssue, Strings.GetString("STR_OS_WVCLASS_REQUIRED"), ValidationIssueSeverity.Critical, "ClassID");
				}
			}
			return result;
		}

		/// <summary>
		/// Lists the portfolio relation when set, and the document type only for document content.
		/// For example, ManagedFolder content with a leftover document type ID gives no document
		/// type dependency.
		/// </summary>
		protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
		{
			List<ItemID> list = new List<ItemID>();
			if (PortfolioRelationID != ItemID.None)
			{
				list.Add(PortfolioRelationID);
			}
			if (ContentType == WorkItemType.Document && CreateNewDocumentTypeID != ItemID.None)
			{
				list.Add(CreateNewDocumentTypeID);
			}
			return Task.FromResult((IEnumerable<ItemID>)list);
		}

		/// <summary>
		/// The task acts as its own scoped-under item.
		/// </summary>
		Task<RepositoryItem> IScopedUnder.GetScopedUnderAsync(CancellationToken cancellation)
		{
			return Task.FromResult((RepositoryItem)this);
		}

		/// <summary>
		/// Descendants come from the repository's cached descendant lookup, filtered to
		/// RepositoryItem instances.
		/// </summary>
		protected override async Task<IEnumerable<RepositoryItem>> GetDecendantsOverrideAsync(CancellationToken cancellation)
		{
			return (await Repository.GetCachedDescendantsAsync(this, cancellation).ConfigureAwait(continueOnCapturedContext: false)).OfType<RepositoryItem>();
		}

		/// <summary>
		/// Raised by the IsDisabled setter only when SetDataObjectFlagsProperty returns true.
		/// </summary>
		public event EventHandler IsDisabledChanged;

		protected void OnIsDisabledChanged()
		{
			this.IsDisabledChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
