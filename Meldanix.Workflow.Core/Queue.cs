/*
 * Models one workflow queue stored as an lcstate row, and runs the work that happens when items
 * enter, leave, are counted, assigned or reassigned. Simple settings are bit flags read from the
 * row's queuetype, flags and flags2 columns on every access. Collections such as task lists,
 * transitions, timers, properties and filters are loaded on first use under one shared lock and
 * then cached. Adding an item runs OnEntry on this queue, then OnExit and assignment cleanup on
 * the previous queue. It then load balances, persists, writes the exit and entry logs, and runs
 * either approval handling or the load-balancing and system-work task lists. The
 * MatchKeywordToUserName load-balance type is handled here through a keyword whose value is a user
 * name; assignment lookup and reassignment for other types are delegated to abstract members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.ChangeControl.Shared;
using Meldanix.Common.Core;
using Meldanix.Core;
using static Meldanix.Core.DocumentStorageProperties;
using Meldanix.Core.ReportServices;
using Meldanix.Data.Legacy;
using Meldanix.Expressions;
using Meldanix.Expressions.Extensions;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Logging.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Unity.Scripts.Engine;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.Events;
using Meldanix.Workflow.Core.LoadBalancer;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.Security;
using Meldanix.Workflow.Core.TaskExecution;
using Meldanix.Workflow.Core.TaskExecution.SuspendedTasks;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WorkItemQuery;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using DocumentList = Meldanix.Core.DocumentList;
using DocumentQuery = Meldanix.Core.DocumentQuery;
using KeywordDataType = Meldanix.Keywords.KeywordDataType;
using UserGroup = Meldanix.Core.UserGroup;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.WorkItemQuery.TableInfo;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// Abstract base for concrete queue kinds. Subclasses supply the main table description,
	/// assignment storage, the query strategy and related-item retrieval, while this class holds
	/// the row-derived settings and the shared entry, exit, logging and load-balancing logic.
	/// </summary>
	internal abstract class Queue : WFCoreDataObjectContainer<lcstate>, IQueue, ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized
	{
		/// <summary>
		/// Names under which watermark limits are stored in the queue's property set. The watermark
		/// methods below look the same names up as string literals, so renaming a property means
		/// changing both places.
		/// </summary>
		private static class QueuePropertyNames
		{
			public const string HighWaterMark = "QueueHighWaterMark";

			public const string LowWaterMark = "QueueLowWaterMark";
		}

		/// <summary>
		/// Every collaborator (providers, data access, services, caches) is reached through this
		/// facade, which the constructor requires to be non-null.
		/// </summary>
		private readonly IQueueFacade _queueFacade;

		/// <summary>
		/// Taken from the constructor without validation and exposed only through Sequence.
		/// </summary>
		private readonly long _seqnum;

		/// <summary>
		/// This field and the next two are filled together by LoadTaskLists. A null value can mean
		/// either "not loaded yet" or "no task list with the row's ID", so the getters may call
		/// LoadTaskLists again; it returns at once after the first run.
		/// </summary>
		private ITaskList _systemWorkTaskList;

		private ITaskList _userWorkTaskList;

		private ITaskList _loadBalancingWorkTaskList;

		/// <summary>
		/// Both lazies use PublicationOnly, so concurrent first callers may each run the factory,
		/// but only one result is kept and every caller sees that one.
		/// </summary>
		private readonly Lazy<ILifeCycle> _lifeCycle;

		private readonly Lazy<Meldanix.Workflow.LoadBalancer.LoadBalanceType> _loadBalanceType;

		/// <summary>
		/// Nullable so that a real filter ID of 0 can be cached and told apart from "not read yet".
		/// </summary>
		private long? _defaultFilterID;

		/// <summary>
		/// Cached queue properties. Null means not loaded. SetProperty and DeleteProperty set it to
		/// null and reload it after each write.
		/// </summary>
		protected IConfigurationProperties _properties;

		private ICoreObjectList<ITransition> _transitions;

		private ICoreObjectList<IDocumentType> _securityKeywordDocumentTypes;

		private ICoreObjectList<ITaskList> _allAdhocAndWebTaskLists;

		/// <summary>
		/// Set once LoadTaskLists has run, even if some of the three lookups found nothing, so
		/// missing lists are not searched for again.
		/// </summary>
		private bool _loadedDefaultTaskLists;

		private Lazy<long> _relatedItemsKeyID;

		private ICoreObjectList<ITimer> _timers;

		/// <summary>
		/// Built once from this queue's settings and shared. GetRelatedWorkItems makes a copy with
		/// its own filter query instead of changing this instance.
		/// </summary>
		private IRelatedItemQueryOptions _relatedItemCommonQueryOptions;

		private IQueueLoadBalanceConfiguration _loadBalanceConfiguration;

		/// <summary>
		/// One lock guards every lazy load in the class. Getters that already hold it call
		/// LoadTaskLists, which takes it again; C# lock is reentrant on the same thread, so this
		/// nesting does not deadlock.
		/// </summary>
		protected readonly object _lock = new object();

		public abstract WorkflowMainTableInfo MainTableInfo { get; }

		/// <summary>
		/// The constructor only validates arguments and wires up lazy factories. The life cycle,
		/// load-balance type and related-items key are resolved on first access, not here. The
		/// load-balance configuration is the one object created at once.
		/// </summary>
		internal Queue(string dataSourceName, lcstate dataObject, long seqnum, IQueueFacade queueFacade)
			: base(dataSourceName, dataObject)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(dataObject, "dataObject");
			Guard.DoNotVerify(seqnum);
			Guard.VerifyArgumentNotNull(queueFacade, "queueFacade");
			_queueFacade = queueFacade;
			// The life cycle is looked up by the row's scope column, the same value that
			// LifeCycleID returns.
			_lifeCycle = new Lazy<ILifeCycle>(() => _queueFacade.LifeCycleProvider.GetLifeCycle(DataSourceName, dataObject.scope), System.Threading.LazyThreadSafetyMode.PublicationOnly);
			_loadBalanceType = new Lazy<Meldanix.Workflow.LoadBalancer.LoadBalanceType>(() => Meldanix.Common.Core.WorkflowUtils.GetQueueLoadBalanceType(dataObject.queuetype), System.Threading.LazyThreadSafetyMode.PublicationOnly);
			// Related-items key: the row's foldertypenum when it is positive, otherwise the life
			// cycle's RelatedItemsTypeID, otherwise 0. With foldertypenum 0 and a life cycle whose
			// RelatedItemsTypeID is 12, the result is 12. With foldertypenum 7, the result is 7
			// and the life cycle is never consulted.
			_relatedItemsKeyID = new Lazy<long>(delegate
			{
				// Negative column values are treated the same as 0 and lead to the life-cycle
				// fallback.
				long folderTypeID = ((dataObject.foldertypenum > 0) ? dataObject.foldertypenum : 0L);
				if (folderTypeID <= 0)
				{
					if (LifeCycle != null)
					{
						return LifeCycle.RelatedItemsTypeID;
					}
					return 0L;
				}
				return folderTypeID;
			}, System.Threading.LazyThreadSafetyMode.PublicationOnly);
			_seqnum = seqnum;
			// The load-balance configuration gets this queue plus the facade's data-access, user,
			// group and role providers. GetLoadBalanceMembers and the MatchKeywordToUserName code
			// read member lists and the default recipient from it.
			_loadBalanceConfiguration = new QueueLoadBalanceConfiguration(this, queueFacade.QueueLoadBalanceDataAccess, queueFacade.SystemPropertiesProvider, queueFacade.CachedUserInfoProvider, queueFacade.CachedUserGroupInfoProvider, queueFacade.RoleProvider);
		}

		/// <summary>
		/// The abstract members below cover assignment storage and lookup for every load-balance
		/// type except MatchKeywordToUserName. GetAssignmentNames, GetAssignmentIDs and
		/// ReassignWorkItem handle that type in this class and forward all other types here.
		/// </summary>
		protected abstract List<string> GetAssignmentNamesInternal(ISession session, IWorkItem workItem);

		public abstract ICoreObjectList<IUserInfo> GetUsersAssignedToWorkItem(ISession session, IWorkItem workItem);

		public abstract ICoreObjectList<IUserGroupInfo> GetUserGroupsAssignedToWorkItem(ISession session, IWorkItem workItem);

		public abstract ICoreObjectList<IRole> GetRolesAssignedToWorkItem(ISession session, IWorkItem workItem);

		public abstract IQueueQueryStrategy CreateQueueQueryStrategy(ISession session, QueueQuerySettings settings);

		public abstract IQueueQueryStrategy CreateQueueQueryStrategy(ISession session, QueueQuerySettings settings, IEnumerable<long> queueIds);

		public abstract bool IsWorkItemLoadBalancedToUserOrGroupOrRole(ISession session, IWorkItem workItem, long assigneeID);

		public abstract bool RemoveWorkItemRulesBasedLoadBalancingAssignment(ISession session, IWorkItem workItem, long assigneeID);

		public abstract bool RemoveAllWorkItemRulesBasedLoadBalancingAssignments(ISession session, IWorkItem workItem, bool forceRemove);

		public abstract void SetRuleBasedLoadBalancingAssignments(ISession session, IWorkItem workItem, IEnumerable<long> assignmentIDs);

		protected abstract IEnumerable<long> GetAssignmentIDsInternal(ISession session, IWorkItem workItem);

		protected abstract void ReassignWorkItemInternal(ISession session, IWorkItem workItem, long existingID, long newID, ReassignType reassignType);

		protected abstract TaskExecutionResult RebalanceWorkItemInternal(ISession session, IWorkItem workItem, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes);

		/// <summary>
		/// Subclass hook used by TryGetAllIndividualUsersAssignedToWorkItem. It is reached only
		/// after that method has checked that the item is in this queue and that the load-balance
		/// type and member type are acceptable.
		/// </summary>
		protected abstract bool TryGetAllIndividualUsersAssignedToWorkItemOverride(IWorkItem workItem, out ICoreObjectList<IUserInfo> users);

		public abstract IReadOnlyDictionary<long, IEnumerable<IWorkItem>> GetRelatedWorkItems(ISession session, IWorkItem primaryItem, IDocumentQuery documentQuery, IEnumerable<long> portfolioRelationIds, bool applyTemplate);

		public abstract IReadOnlyDictionary<long, IEnumerable<IWorkItem>> GetRelatedWorkItems(ISession session, IWorkItem primaryItem, bool createSecureQueryIfRelationByDocType, IEnumerable<long> portfolioRelationIds, bool applyTemplate);

		public abstract IReadOnlyDictionary<long, IEnumerable<IWorkItem>> GetRelatedWorkItems(ISession session, IWorkItem primaryItem, IDocumentQuery documentQuery, long containerKeyID, IEnumerable<long> portfolioRelationIds, IFolderTemplate folderTemplate);

		public abstract IWorkItemInQueue GetWorkItem(ISession session, IWorkItem workItem);

		/// <summary>
		/// ID and Name come straight from the row's statenum and statename columns. ToString and
		/// many trace messages print them as "[ID] Name".
		/// </summary>
		public long ID => base.dataObject.statenum;

		public string Name => base.dataObject.statename;

		/// <summary>
		/// Looked up through the localization provider on every read and not cached. Falls back to
		/// the row name when no translation exists.
		/// </summary>
		public string NameLocalized
		{
			get
			{
				ILocalizedConfigItem localizedName = _queueFacade.LocalizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.WorkflowQueues, ID);
				if (localizedName != null)
				{
					return localizedName.TranslatedValue;
				}
				return Name;
			}
		}

		public long LifeCycleID => base.dataObject.scope;

		public ILifeCycle LifeCycle => _lifeCycle.Value;

		/// <summary>
		/// Like the other flag properties, this tests a bit in the row on every access, so it
		/// always matches the row this object was built from.
		/// </summary>
		public bool IsAutoFeed => FlagUtility.IsFlagSet(base.dataObject.queuetype, DatabaseFlags.QueueTypeFlags.QUETYPE_AUTOFEED);

		public bool IsLoadBalanced => Meldanix.Common.Core.WorkflowUtils.IsQueueLoadBalanced(base.dataObject.queuetype);

		public bool IsApprovalQueue => FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_APPROVAL);

		/// <summary>
		/// Read once under double-checked locking and cached for the life of this object. Document
		/// queues take the value from the row's cqnum column; other queue kinds ask WFDataAccess
		/// for the queue's default filter.
		/// </summary>
		public long DefaultFilterID
		{
			get
			{
				if (!_defaultFilterID.HasValue)
				{
					lock (_lock)
					{
						if (!_defaultFilterID.HasValue)
						{
							// WorkItemType is resolved through the life cycle, so this first read
							// may also trigger the life-cycle lookup.
							if (WorkItemType == WorkItemType.Document)
							{
								_defaultFilterID = base.dataObject.cqnum;
							}
							else
							{
								WFDataAccess wFDataAccess = new WFDataAccess(DataSourceName);
								_defaultFilterID = wFDataAccess.GetQueueDefaultFilter(ID);
							}
						}
					}
				}
				long? defaultFilterID = _defaultFilterID;
				return defaultFilterID.Value;
			}
		}

		public bool UseAssignedFiltersForInbox => FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_USE_ASSIGNED_INBOX_FILTERS);

		/// <summary>
		/// Returns Unknown when the life cycle cannot be resolved, and writes an error trace line
		/// on every such access.
		/// </summary>
		public WorkItemType WorkItemType
		{
			get
			{
				if (LifeCycle == null)
				{
					_queueFacade.WorkflowTraceProvider.GetWorkflowTrace().Write(WorkflowTraceLevel.Error, string.Format("Unable to determine work item type for life cycle [{0}] {1}", ID, Name));
					return WorkItemType.Unknown;
				}
				return LifeCycle.WorkItemType;
			}
		}

		/// <summary>
		/// Returns 0 when no life cycle is found, instead of throwing.
		/// </summary>
		public long WorkItemClassID
		{
			get
			{
				if (LifeCycle != null)
				{
					return LifeCycle.WorkItemClassID;
				}
				return 0L;
			}
		}

		public bool IsHidden => FlagUtility.IsFlagSet(base.dataObject.queuetype, DatabaseFlags.QueueTypeFlags.QUETYPE_HIDDEN);

		public long LargeImageID => base.dataObject.iconnum;

		public long SmallImageID => base.dataObject.bitmapnum;

		public bool IsExclusiveView => FlagUtility.IsFlagSet(base.dataObject.queuetype, DatabaseFlags.QueueTypeFlags.QUETYPE_CONTENT_VIEW);

		/// <summary>
		/// Localized instructions take priority. Otherwise the row's statehelp text is returned.
		/// Nothing is cached.
		/// </summary>
		public string HelpText
		{
			get
			{
				ILocalizedConfigItem localizedInstructions = _queueFacade.LocalizedConfigItemProvider.GetLocalizedInstructions(DataSourceName, ConfigurationItemType.WorkflowQueues, ID);
				if (localizedInstructions != null)
				{
					return localizedInstructions.TranslatedValue;
				}
				return base.dataObject.statehelp;
			}
		}

		public long RefreshRate => base.dataObject.obrefresh;

		/// <summary>
		/// Inverted flag: a queue is available in the combined view unless QUEUE_NO_COMBINED_INBOX
		/// is set. The two override properties further down work the same way with their own
		/// "NO_OVERRIDE" flags.
		/// </summary>
		public bool IsAvailableInCombinedView => !FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_NO_COMBINED_INBOX);

		public bool ExecuteFilterRuleAgainstRelatedItemSelection => FlagUtility.IsFlagSet(base.dataObject.flags2, DatabaseFlags.QueueFlags2.QUEUE_FILTER_USERSELECTION);

		public bool IsUnityLifeCycle => FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_UNITY_LIFECYCLE);

		public bool ShowDisabled => FlagUtility.IsFlagSet(base.dataObject.queuetype, DatabaseFlags.QueueTypeFlags.QUETYPE_DISABLED);

		public bool IsInstitutional => FlagUtility.IsFlagSet(base.dataObject.queuetype, DatabaseFlags.QueueTypeFlags.QUETYPE_INSTITUTIONAL);

		public bool HideCount => FlagUtility.IsFlagSet(base.dataObject.queuetype, DatabaseFlags.QueueTypeFlags.QUETYPE_HIDCOUNT);

		public bool DisplayDefaultFilter => FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_DISPLAY_DEFFILTER);

		public bool DisplayFilteredCounts => FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_COUNT_BASED_ON_FILTER);

		public bool OverridePrimaryItemModificationRights => !FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_NO_OVERRIDE_DOCUMENT_MODIFY);

		public bool OverrideRelatedItemModificationRights => !FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_NO_OVERRIDE_DOCUMENT_REF_MODIFY);

		public bool DisableLogging => FlagUtility.IsFlagSet(base.dataObject.queuetype, DatabaseFlags.QueueTypeFlags.QUETYPE_QUEUE_LOGGING_DISABLED);

		/// <summary>
		/// Lazily filled by LoadTaskLists. If the row's defsystemwork ID matches no task list, this
		/// stays null. Each later access then takes the lock again and finds LoadTaskLists already
		/// done.
		/// </summary>
		public ITaskList SystemWorkTaskList
		{
			get
			{
				if (_systemWorkTaskList == null)
				{
					lock (_lock)
					{
						if (_systemWorkTaskList == null)
						{
							LoadTaskLists();
						}
					}
				}
				return _systemWorkTaskList;
			}
		}

		public ITaskList UserWorkTaskList
		{
			get
			{
				if (_userWorkTaskList == null)
				{
					lock (_lock)
					{
						if (_userWorkTaskList == null)
						{
							LoadTaskLists();
						}
					}
				}
				return _userWorkTaskList;
			}
		}

		public ITaskList LoadBalancingWorkTaskList
		{
			get
			{
				if (_loadBalancingWorkTaskList == null)
				{
					lock (_lock)
					{
						if (_loadBalancingWorkTaskList == null)
						{
							LoadTaskLists();
						}
					}
				}
				return _loadBalancingWorkTaskList;
			}
		}

		public bool SortAscending => !FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_SORT_DESCENDING);

		public long FolderTemplateID => base.dataObject.templatenum;

		/// <summary>
		/// Each access calls LoadProperties(false), which loads from the database only when nothing
		/// is cached.
		/// </summary>
		public IConfigurationProperties Properties
		{
			get
			{
				LoadProperties(false);
				return _properties;
			}
		}

		public Meldanix.Workflow.LoadBalancer.LoadBalanceType LoadBalanceType => _loadBalanceType.Value;

		public Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType LoadBalanceMemberType => Meldanix.Common.Core.WorkflowUtils.GetQueueLoadBalanceMemberType(base.dataObject.queuetype);

		/// <summary>
		/// Maps the member type to a fixed flag value. Any member type other than User, Group or
		/// Role yields 0.
		/// </summary>
		public long LoadBalanceMemberTypeFlags
		{
			get
			{
				long result = 0L;
				switch (LoadBalanceMemberType)
				{
				case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User:
					result = 8192L;
					break;
				case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Group:
					result = 4096L;
					break;
				case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role:
					result = 12288L;
					break;
				}
				return result;
			}
		}

		public bool ExcludePrimaryItemFromRelatedList => FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_EXCLUDE_PRIMARYDOC_FROM_DOCREFS);

		/// <summary>
		/// True only when all three hold: the queue is auto-feed, the life cycle supports
		/// ownership, and QUEUE_AUTO_TAKE_OWNERSHIP is set.
		/// </summary>
		public bool AutoOwnership => IsAutoFeed && SupportsOwnership && FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_AUTO_TAKE_OWNERSHIP);

		public bool RespectSecurityKeywords => FlagUtility.IsFlagSet(base.dataObject.queuetype, DatabaseFlags.QueueTypeFlags.QUETYPE_SECURITY_VIEW);

		public long LoadBalanceAssignedToKeywordTypeID => base.dataObject.keynum;

		public bool ShowDefaultFilter => FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_DISPLAY_DEFFILTER);

		public bool DoesLoadBalancerModifyKeywords
		{
			get
			{
				// True only for load-balanced queues whose items are Document or
				// DocumentInWFProcess, and then only if the type is MatchKeywordToUserName or the
				// row names a keyword type that the provider can resolve. A Rules queue with
				// keynum 0 gives false, so the keyword insert and delete methods do nothing for
				// it.
				if (IsLoadBalanced && (WorkItemType == WorkItemType.Document || WorkItemType == WorkItemType.DocumentInWFProcess) && ((LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.MatchKeywordToUserName) ? true : (LoadBalanceAssignedToKeywordTypeID > 0 && _queueFacade.KeywordTypeProvider.GetKeywordType(DataSourceName, LoadBalanceAssignedToKeywordTypeID) != null)))
				{
					return true;
				}
				return false;
			}
		}

		public bool AssignToLoggedInUsersOnly => FlagUtility.IsFlagSet(base.dataObject.queuetype, DatabaseFlags.QueueTypeFlags.QUETYPE_AUTOLOADBALANCE);

		/// <summary>
		/// Transitions leaving this queue are read once from WFDataAccess by queue ID and cached.
		/// </summary>
		public ICoreObjectList<ITransition> Transitions
		{
			get
			{
				if (_transitions == null)
				{
					lock (_lock)
					{
						if (_transitions == null)
						{
							WFDataAccess wFDataAccess = new WFDataAccess(DataSourceName);
							_transitions = wFDataAccess.GetTransitionsFromQueueID(ID);
						}
					}
				}
				return _transitions;
			}
		}

		public bool IsCoveredByManager => FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_ENABLE_COVERAGE);

		public bool IsCoveredByAssistant => FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_ENABLE_ASSIST_COVERAGE);

		public bool IsCoveredByPeer => FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_ENABLE_PEER_GROUP_COVERAGE);

		/// <summary>
		/// True when any of the manager, assistant or peer coverage flags is set.
		/// </summary>
		private bool IsCoveredByAnyone
		{
			get
			{
				if (!IsCoveredByManager && !IsCoveredByAssistant)
				{
					return IsCoveredByPeer;
				}
				return true;
			}
		}

		public long CoverageRequiredRoleId => base.dataObject.requiredrole;

		public bool HasRulesBasedLoadBalancingTaskList
		{
			get
			{
				// True only for the Rules load-balance type with a load-balancing task list that
				// contains at least one task. Reading LoadBalancingWorkTaskList may trigger
				// LoadTaskLists.
				if (LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.Rules && LoadBalancingWorkTaskList != null)
				{
					return LoadBalancingWorkTaskList.Tasks.Any();
				}
				return false;
			}
		}

		public bool IsAutoSelectNextItem => FlagUtility.IsFlagSet(base.dataObject.flags2, DatabaseFlags.QueueFlags2.QFLAGS2_AUTO_SELECT_NEXT_ITEM);

		public bool SupportsOwnership => LifeCycle.SupportsOwnership;

		public bool IsTakeReleaseOwnershipManuallyAllowed
		{
			get
			{
				if (SupportsOwnership)
				{
					return !FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_DISABLE_MANUAL_OWNERSHIP);
				}
				return false;
			}
		}

		public bool IsLoadbalancingLogged
		{
			get
			{
				// For load-balanced queues whose type is not MatchKeywordToUserName, returns
				// whether QFLAGS2_NO_LOAD_BALANCE_LOGGING is set; otherwise false.
				// LogLoadBalancingAssignment writes nothing while this is false.
				if (IsLoadBalanced && LoadBalanceType != Meldanix.Workflow.LoadBalancer.LoadBalanceType.MatchKeywordToUserName)
				{
					return FlagUtility.IsFlagSet(base.dataObject.flags2, DatabaseFlags.QueueFlags2.QFLAGS2_NO_LOAD_BALANCE_LOGGING);
				}
				return false;
			}
		}

		public QueueType QueueType
		{
			get
			{
				// The faceted flag is checked first, so a row with both the faceted and approval
				// flags reports FacetedBasedQueue.
				if (FlagUtility.IsFlagSet(base.dataObject.flags2, DatabaseFlags.QueueFlags2.QFLAGS2_FACETED_BASED))
				{
					return QueueType.FacetedBasedQueue;
				}
				if (FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_APPROVAL))
				{
					return QueueType.ApprovalQueue;
				}
				return QueueType.StandardQueue;
			}
		}

		public QueueSortBy SortBy
		{
			get
			{
				// The masked queuetype bits must equal one listed value exactly. If two sort bits
				// are set, for example 16 and 256, the masked value is 272, which matches no arm
				// and gives Unsorted.
				return (base.dataObject.queuetype & 0xFF0L) switch
				{
					16L => QueueSortBy.EntryDate, 
					256L => QueueSortBy.DocumentName, 
					512L => QueueSortBy.DocumentType, 
					1024L => QueueSortBy.DateCreated, 
					2048L => QueueSortBy.NumberPages, 
					_ => QueueSortBy.Unsorted, 
				};
			}
		}

		public CoverageType CoverageType
		{
			get
			{
				CoverageType result = CoverageType.None;
				// Approval queues and queues with no coverage flag always get None.
				if (QueueType != QueueType.ApprovalQueue && IsCoveredByAnyone)
				{
					bool supportsCoverage = SupportsOwnership;
					// Without ownership, coverage is still supported for queues load balanced to
					// individual users, but not for type None (the 0 value) or
					// MatchKeywordToUserName.
					if (!supportsCoverage && LoadBalanceType != 0 && LoadBalanceType != Meldanix.Workflow.LoadBalancer.LoadBalanceType.MatchKeywordToUserName && LoadBalanceMemberType == Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User)
					{
						supportsCoverage = true;
					}
					if (supportsCoverage)
					{
						// The assist flag wins over the peer flag. If coverage is supported but
						// neither flag is set, for example with manager coverage only, the result
						// stays None.
						if (FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_COVERAGE_ASSIST))
						{
							result = CoverageType.Assist;
						}
						else if (FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_COVERAGE_PEER))
						{
							result = CoverageType.Peer;
						}
					}
				}
				return result;
			}
		}

		public ICoreObjectList<IDocumentType> SecurityKeywordDocumentTypes
		{
			get
			{
				if (_securityKeywordDocumentTypes == null)
				{
					lock (_lock)
					{
						if (_securityKeywordDocumentTypes == null)
						{
							// Unity life-cycle queues whose items are not documents get an empty
							// list without a database read. Other queues load their document types
							// once and expose them through a converting list.
							if (IsUnityLifeCycle && WorkItemType != WorkItemType.Document)
							{
								_securityKeywordDocumentTypes = new CoreObjectList<IDocumentType>();
							}
							else
							{
								WFDataAccess wFDataAccess = new WFDataAccess(DataSourceName);
								_securityKeywordDocumentTypes = new CoreObjectListConverter<IDocumentType, Meldanix.Core.DocumentType>((Meldanix.Core.DocumentType o) => o, wFDataAccess.GetDocumentTypesFromQueueID(ID));
							}
						}
					}
				}
				return _securityKeywordDocumentTypes;
			}
		}

		public long RelatedItemsKeyID => _relatedItemsKeyID.Value;

		/// <summary>
		/// Returns 0 for queues that are not load balanced. Otherwise returns the queuetype bits
		/// under the 0xFF0000 mask, left in place rather than shifted down.
		/// </summary>
		public long LoadBalanceTypeFlags
		{
			get
			{
				if (!IsLoadBalanced)
				{
					return 0L;
				}
				return base.dataObject.queuetype & 0xFF0000L;
			}
		}

		private bool UseHighWatermark => FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_HIGH_WATERMARK);

		private bool UseLowWatermark => FlagUtility.IsFlagSet(base.dataObject.flags, DatabaseFlags.QueueFlags.QUEUE_LOW_WATERMARK);

		/// <summary>
		/// Created once on first access. LifeCycleID, RespectSecurityKeywords and
		/// OverrideRelatedItemModificationRights are captured at that moment. The rest are fixed:
		/// read-only keyword items included, no locking, exclusive filtering, display on.
		/// </summary>
		public IRelatedItemQueryOptions RelatedItemCommonQueryOptions
		{
			get
			{
				if (_relatedItemCommonQueryOptions == null)
				{
					lock (_lock)
					{
						if (_relatedItemCommonQueryOptions == null)
						{
							_relatedItemCommonQueryOptions = new RelatedItemQueryOptions
							{
								LifeCycleID = LifeCycleID,
								IncludeItemsWithReadOnlyKeywords = true,
								LockItems = false,
								FilterType = Shared.RelatedFilterType.Exclusive,
								RespectSecurityKeywords = RespectSecurityKeywords,
								Display = true,
								OverrideModificationRights = OverrideRelatedItemModificationRights
							};
						}
					}
				}
				return _relatedItemCommonQueryOptions;
			}
		}

		public IQueueLoadBalanceConfiguration LoadBalanceConfiguration => _loadBalanceConfiguration;

		public long QueueTypeFlags => base.dataObject.queuetype;

		public long Flags => base.dataObject.flags;

		public long Flags2 => base.dataObject.flags2;

		public long Sequence => _seqnum;

		/// <summary>
		/// Records newOwnerID (which must be greater than zero) as the item's last owner in this
		/// queue, stamped with the data source's current time rather than the local clock.
		/// </summary>
		public void AddOrUpdateWorkItemLastOwner(ISession session, IWorkItem workItem, long newOwnerID)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			Guard.VerifyArgumentGreaterThanZero(newOwnerID, "newOwnerID");
			new GenericWFDataAccess(session).AddOrUpdateWorkItemLastOwner(workItem.ID, workItem.ClassID, workItem.WorkItemType, ID, newOwnerID, DataSource.GetDataSourceTime(session.DataSourceName));
		}

		/// <summary>
		/// Not cached; each call reads the queue's user groups from the database again.
		/// </summary>
		public ICoreObjectList<IUserGroup> GetUserGroups(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			WFDataAccess wFDataAccess = new WFDataAccess(session.DataSourceName);
			return new CoreObjectListConverter<IUserGroup, UserGroup>((UserGroup o) => o, wFDataAccess.GetUserGroupsForQueue(ID));
		}

		/// <summary>
		/// The list is cached on first call and shared with later calls. The cache is not keyed by
		/// dataSourceName, so later calls return the list built for the first name passed in.
		/// </summary>
		public ICoreObjectList<ITaskList> GetAdHocUserTasks(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			if (_allAdhocAndWebTaskLists == null)
			{
				lock (_lock)
				{
					if (_allAdhocAndWebTaskLists == null)
					{
						// A queue with no entry in the data-source queue-to-task-list map gets an
						// empty list, which is cached like any other result.
						if (!_queueFacade.DataSourceCache.GetQueueToTaskListMap(dataSourceName).TryGetValue(ID, out var value))
						{
							_allAdhocAndWebTaskLists = new CoreObjectList<ITaskList>();
						}
						else
						{
							ICoreObjectList<ITaskList> taskLists = _queueFacade.TaskListProvider.GetTaskLists(dataSourceName);
							CoreObjectList<ITaskList> adhocAndWebTaskLists = new CoreObjectList<ITaskList>();
							long[] array = value;
							foreach (long num in array)
							{
								// A mapped ID with no matching task list is written to the error
								// viewer and skipped, so one stale mapping does not stop the rest
								// from loading.
								ITaskList taskList = taskLists.Find(num);
								if (taskList == null)
								{
									ErrorViewerWriter.Write(0, string.Format("Unable to find adhoc/web task list ID {0} for queue [{1}] {2}", num, ID, Name), Microsoft.Extensions.Logging.LogLevel.Error);
								}
								else
								{
									adhocAndWebTaskLists.Add(taskList);
								}
							}
							_allAdhocAndWebTaskLists = adhocAndWebTaskLists;
						}
					}
				}
			}
			return _allAdhocAndWebTaskLists;
		}

		/// <summary>
		/// Narrows the cached ad hoc lists to those the session user may run. Disabled lists are
		/// always dropped. Service accounts keep every enabled list; other users keep only lists
		/// the provider returns for their session.
		/// </summary>
		public ICoreObjectList<ITaskList> GetAdHocUserTasks(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			ICoreObjectList<ITaskList> taskListAccessForUser = _queueFacade.TaskListProvider.GetAdhocTasks(session);
			CoreObjectList<ITaskList> coreObjectList = new CoreObjectList<ITaskList>();
			foreach (ITaskList adHocUserTask in GetAdHocUserTasks(DataSourceName))
			{
				// Example: with cached lists {3, 5} where 5 is disabled and the user's adhoc
				// access contains only 3, the result is {3}.
				if (!adHocUserTask.IsDisabled && (session.User.IsServiceAccount || taskListAccessForUser.Find(adHocUserTask.ID) != null))
				{
					coreObjectList.Add(adHocUserTask);
				}
			}
			return coreObjectList;
		}

		/// <summary>
		/// Lists that are not filterable pass straight through. Each filterable list is sent alone
		/// through the filter rule service together with the selected items, and whatever comes
		/// back is appended, so the original order is kept.
		/// </summary>
		public ICoreObjectList<ITaskList> GetAdHocUserTasks(ISession session, IEnumerable<IWorkItem> items)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(items, "items");
			CoreObjectList<ITaskList> coreObjectList = new CoreObjectList<ITaskList>();
			foreach (ITaskList item2 in GetAdHocUserTasks(session))
			{
				if (!item2.IsFilterable)
				{
					coreObjectList.Add(item2);
					continue;
				}
				CoreObjectList<ITaskList> item = new CoreObjectList<ITaskList> { item2 };
				coreObjectList.AddRange(_queueFacade.FilterRuleService.Filter(session, this, item, items));
			}
			return coreObjectList;
		}

		/// <summary>
		/// MatchKeywordToUserName queues read names from the recipient keyword on the item; every
		/// other type asks the subclass.
		/// </summary>
		public IEnumerable<string> GetAssignmentNames(ISession session, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			if (LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.MatchKeywordToUserName)
			{
				return GetMatchKeywordToUserNameAssignmentNames(session, workItem);
			}
			return GetAssignmentNamesInternal(session, workItem);
		}

		public IWorkItemInLifeCycle GetWorkItemInLifeCycle(ISession session, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			// Finds the item's Unity life-cycle record for this queue by item ID, class ID, item
			// type and queue ID.
			return UnityWorkItem.FindByQueueId(session, workItem.ID, workItem.ClassID, workItem.WorkItemType, ID);
		}

		public long GetLastOwnerID(ISession session, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			return new GenericWFDataAccess(session).GetWorkItemLastOwnerID(workItem.ID, workItem.ClassID, workItem.WorkItemType, ID);
		}

		public bool ContainsWorkItem(ISession session, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			// Asks the life cycle which queue currently holds the item. Returns false when no
			// queue holds it or when it sits in a different queue.
			IQueue queueContainingWorkItem = LifeCycle.GetQueueContainingWorkItem(session.DataSourceName, workItem);
			if (queueContainingWorkItem != null)
			{
				return queueContainingWorkItem.ID == ID;
			}
			return false;
		}

		/// <summary>
		/// Resolves all three default task lists in one pass from the provider's full list by the
		/// IDs in the row. The unlocked flag check lets callers skip the lock once loading is done.
		/// </summary>
		private void LoadTaskLists()
		{
			if (_loadedDefaultTaskLists)
			{
				return;
			}
			lock (_lock)
			{
				if (!_loadedDefaultTaskLists)
				{
					ICoreObjectList<ITaskList> taskLists = _queueFacade.TaskListProvider.GetTaskLists(DataSourceName);
					_systemWorkTaskList = taskLists.Find(base.dataObject.defsystemwork);
					_userWorkTaskList = taskLists.Find(base.dataObject.defuserwork);
					_loadBalancingWorkTaskList = taskLists.Find(base.dataObject.loadbalancingwork);
					_loadedDefaultTaskLists = true;
				}
			}
		}

		public QueuePrivileges GetPrivileges(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			// Workflow administrators get every privilege without a database read; everyone else
			// gets the privileges stored for their user ID on this queue.
			if (WorkflowUtils.IsWorkflowAdministratorUser(session, session.User))
			{
				return QueuePrivileges.AllPrivileges;
			}
			WFDataAccess wFDataAccess = new WFDataAccess(DataSourceName);
			return wFDataAccess.GetUserQueuePrivileges(ID, session.UserID);
		}

		/// <summary>
		/// Stops at the first filterable list among those the session user may run.
		/// </summary>
		public bool HasFilterableTasks(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			bool result = false;
			foreach (ITaskList adHocUserTask in GetAdHocUserTasks(session))
			{
				if (adHocUserTask.IsFilterable)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns false with users set to null in three cases: the item is not in this queue; the
		/// type is None or MatchKeywordToUserName; or members are roles while the type is not
		/// Rules. Each case writes an information trace line.
		/// </summary>
		public bool TryGetAllIndividualUsersAssignedToWorkItem(ISession session, IWorkItem workItem, out ICoreObjectList<IUserInfo> users)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			IWorkflowTrace workflowTrace = _queueFacade.WorkflowTraceProvider.GetWorkflowTrace(session);
			bool result = false;
			users = null;
			if (!ContainsWorkItem(session, workItem))
			{
				workflowTrace.Write(WorkflowTraceLevel.Information, "Queue " + ToString() + " does not contain item " + workItem.IdentificationStringShort);
			}
			else if (LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.None || LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.MatchKeywordToUserName)
			{
				workflowTrace.Write(WorkflowTraceLevel.Information, string.Format("Queue {0} has invalid load balancing yype {1}", ToString(), LoadBalanceType));
			}
			else if (LoadBalanceMemberType == Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role && LoadBalanceType != Meldanix.Workflow.LoadBalancer.LoadBalanceType.Rules)
			{
				workflowTrace.Write(WorkflowTraceLevel.Information, string.Format("Queue {0} has invalid load balancing type {1} for member type {2}", ToString(), LoadBalanceType, LoadBalanceMemberType));
			}
			else if (TryGetAllIndividualUsersAssignedToWorkItemOverride(workItem, out users) && users != null)
			{
				// Only reached when the override succeeds with a non-null list. The result is true
				// only if that list has entries, so an empty list yields false even though users
				// is not null.
				result = users.HasItems();
			}
			return result;
		}

		protected void LoadProperties(bool refresh)
		{
			// A refresh clears the cached properties before the null check, which forces the
			// reload below.
			if (refresh)
			{
				_properties = null;
			}
			if (_properties == null)
			{
				lock (_lock)
				{
					if (_properties == null)
					{
						WFDataAccess wFDataAccess = new WFDataAccess(DataSourceName);
						_properties = wFDataAccess.GetQueueProperties(ID);
					}
				}
			}
		}

		/// <summary>
		/// Writes the property through the queue data access and then reloads the whole property
		/// set, so Properties shows the new value right away. DeleteProperty follows the same
		/// write-then-reload order.
		/// </summary>
		protected void SetProperty(string propertyName, long value)
		{
			Guard.StringIsNotNullOrWhitespace(propertyName, "propertyName");
			Guard.DoNotVerify(value);
			_queueFacade.QueueDataAccess.SetQueueProperty(DataSourceName, ID, propertyName, value);
			LoadProperties(refresh: true);
		}

		protected void DeleteProperty(string propertyName)
		{
			Guard.StringIsNotNullOrWhitespace(propertyName, "propertyName");
			_queueFacade.QueueDataAccess.DeleteQueueProperty(DataSourceName, ID, propertyName);
			LoadProperties(refresh: true);
		}

		/// <summary>
		/// Returns filters the session user can see for this queue. Unity non-document queues get
		/// an empty list.
		/// </summary>
		public ICoreObjectList<ICustomQuery> GetFilters(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			CoreObjectList<ICustomQuery> coreObjectList = new CoreObjectList<ICustomQuery>();
			if (IsUnityLifeCycle && WorkItemType != WorkItemType.Document)
			{
				return coreObjectList;
			}
			ICoreObjectList<ICustomQuery> customQueries = _queueFacade.CustomQueryProvider.GetCustomQueries(session, WorkflowUtils.WorkflowFilterCustomQueryCallbackDelegate);
			List<long> list = new List<long>();
			if (UseAssignedFiltersForInbox)
			{
				// When the queue uses assigned inbox filters, the IDs assigned to it are fetched
				// once here and used as an allow-list in the loop.
				list.AddRange(_queueFacade.QueueDataAccess.GetFilterIDsAssignedToQueue(DataSourceName, ID, WorkItemType));
			}
			foreach (ICustomQuery item in customQueries)
			{
				bool include = true;
				// A query is kept if its type is SavedQuery, UQLPreDefined or Private, or if it is
				// marked WorkflowFilterOnly. With assigned filters on, it must also be in the
				// assigned list. For example, saved query 7 is dropped if only 3 and 9 are
				// assigned.
				if (item.Type != CustomQueryType.SavedQuery && item.Type != CustomQueryType.UQLPreDefined && item.Type != CustomQueryType.Private && !item.WorkflowFilterOnly)
				{
					include = false;
				}
				if (include && UseAssignedFiltersForInbox && !list.Contains(item.ID))
				{
					include = false;
				}
				if (include)
				{
					coreObjectList.Add(item);
				}
			}
			return coreObjectList;
		}

		/// <summary>
		/// Returns an empty list, not null, when the queue does not use assigned filters.
		/// </summary>
		public IEnumerable<long> GetWorkViewFilterIDsAssignedToQueue(string dataSourceName)
		{
			if (UseAssignedFiltersForInbox)
			{
				return _queueFacade.QueueDataAccess.GetFilterIDsAssignedToQueue(dataSourceName, ID, WorkItemType);
			}
			return new List<long>();
		}

		public ICustomQuery GetDefaultFilter()
		{
			// Only Document queues with a non-zero default filter ID get a filter. The result is
			// null if that ID is no longer among the data source's custom queries.
			if (WorkItemType == WorkItemType.Document && DefaultFilterID != 0)
			{
				return _queueFacade.CustomQueryProvider.GetCustomQueries(DataSourceName).Find(DefaultFilterID);
			}
			return null;
		}

		/// <summary>
		/// Each timer row is resolved again through the timer provider. Timers the provider does
		/// not know, and rule-queue timers, are left out. The filtered list is cached for later
		/// calls.
		/// </summary>
		public ICoreObjectList<ITimer> GetTimers()
		{
			if (_timers == null)
			{
				lock (_lock)
				{
					if (_timers == null)
					{
						ICoreObjectList<ITimer> timersForQueueID = _queueFacade.TimerDataAccess.GetTimersForQueueID(DataSourceName, ID);
						CoreObjectList<ITimer> coreObjectList = new CoreObjectList<ITimer>();
						foreach (ITimer timer in timersForQueueID)
						{
							ITimer timer2 = _queueFacade.TimerProvider.GetTimer(DataSourceName, timer.ID);
							if (timer2 != null && !timer2.IsRuleQueueTimer)
							{
								coreObjectList.Add(timer2);
							}
						}
						_timers = coreObjectList;
					}
				}
			}
			return _timers;
		}

		/// <summary>
		/// Not cached; each call queries the scheduler timers for this queue.
		/// </summary>
		public ICoreObjectList<ISchedulerTimer> GetSchedulerTimers()
		{
			return _queueFacade.TimerDataAccess.GetSchedulerTimersForQueueID(DataSourceName, ID);
		}

		public TaskExecutionResult TransitionWorkItem(ISession session, IQueue destinationQueue, IWorkItem workItem, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, IScopedPropertyBag scopedPropertyBag, bool removeLoadBalancingAssignments, out bool workItemTransitioned, out bool workItemDeleted)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(destinationQueue, "destinationQueue");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			Guard.DoNotVerify(allowedSuspendedTaskTypes);
			Guard.VerifyArgumentNotNull(scopedPropertyBag, "scopedPropertyBag");
			// Transitions are refused while the life cycle is disabled. The SuspendedTransition
			// object does the work and reports back whether the item moved or was deleted.
			if (LifeCycle.IsDisabled)
			{
				throw new InvalidOperationException(string.Format("Cannot transition content in disabled life cycle {0})", LifeCycle));
			}
			SuspendedTransition suspendedTransition = new SuspendedTransition(session, this, destinationQueue, workItem, allowedSuspendedTaskTypes, scopedPropertyBag, removeLoadBalancingAssignments);
			TaskExecutionResult result = suspendedTransition.Execute();
			workItemTransitioned = suspendedTransition.DocumentTransitioned;
			workItemDeleted = suspendedTransition.DocumentDeleted;
			return result;
		}

		/// <summary>
		/// Convenience overload: creates a local-scope property bag, keeps load-balancing
		/// assignments, and discards the moved and deleted flags.
		/// </summary>
		public TaskExecutionResult TransitionWorkItem(ISession session, IQueue destinationQueue, IWorkItem workItem, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(destinationQueue, "destinationQueue");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			Guard.DoNotVerify(allowedSuspendedTaskTypes);
			IScopedPropertyBag scopedPropertyBag = _queueFacade.PropertyBagProvider.CreateScopedPropertyBag(session, PropertyBagCachePolicy.LocalScopeOnly);
			return TransitionWorkItem(session, destinationQueue, workItem, allowedSuspendedTaskTypes, scopedPropertyBag, removeLoadBalancingAssignments: false, out _, out _);
		}

		public System.Threading.Tasks.Task ExecuteSystemWorkAsync(ISession session, IProgress<ExecuteSystemWorkProgressInfo> progress = null)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.DoNotVerify(progress);
			// The current thread's identity is cloned before Task.Run and re-applied inside the
			// task through ExecuteMethodWithThreadPrincipal, so the system work runs under the
			// caller's identity. No suspended task types are allowed, and the inner result is not
			// returned.
			System.Security.Principal.WindowsIdentity principal = WorkflowUtils.CloneCurrentThreadPrincipal();
			return System.Threading.Tasks.Task.Run(delegate
			{
				WorkflowUtils.ExecuteMethodWithThreadPrincipal(principal, delegate
				{
					ExecuteSystemWork(session, Enumerable.Empty<SuspendedTaskType>(), progress);
				});
			});
		}

		public TaskExecutionResult ExecuteSystemWork(ISession session, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, IProgress<ExecuteSystemWorkProgressInfo> progress)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.DoNotVerify(allowedSuspendedTaskTypes);
			Guard.DoNotVerify(progress);
			// Returns null when there is no system-work task list or it has no tasks. Otherwise
			// the result wraps whatever task SuspendedExecuteSystemWork left suspended.
			if (SystemWorkTaskList != null && SystemWorkTaskList.Tasks.Any())
			{
				SuspendedExecuteSystemWork suspendedTask = new SuspendedExecuteSystemWork(session, this, allowedSuspendedTaskTypes, progress);
				return new TaskExecutionResult
				{
					SuspendedTask = suspendedTask.Execute()
				};
			}
			return null;
		}

		/// <summary>
		/// Single-item form: passes the remaining batch count through but asks the executor not to
		/// update it, and runs only on items that are in the queue.
		/// </summary>
		public ISuspendedTask ExecuteUserWork(ISession session, IWorkItem workItem, long? batchItemsRemaining, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			Guard.DoNotVerify(batchItemsRemaining);
			Guard.DoNotVerify(allowedSuspendedTaskTypes);
			return ExecuteUserWork(session, workItem.AsEnumerable(), new TaskExecutorSettings
			{
				AllowedSuspendedTaskTypes = allowedSuspendedTaskTypes,
				UpdateBatchItemsRemaining = false,
				BatchItemsRemaining = batchItemsRemaining,
				ExecuteOnItemsInQueue = true
			});
		}

		/// <summary>
		/// Batch form: lets the executor update the remaining batch count itself.
		/// </summary>
		public ISuspendedTask ExecuteUserWork(ISession session, IEnumerable<IWorkItem> workItems, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItems, "workItems");
			Guard.DoNotVerify(allowedSuspendedTaskTypes);
			return ExecuteUserWork(session, workItems, new TaskExecutorSettings
			{
				AllowedSuspendedTaskTypes = allowedSuspendedTaskTypes,
				UpdateBatchItemsRemaining = true,
				ExecuteOnItemsInQueue = true
			});
		}

		private ISuspendedTask ExecuteUserWork(ISession session, IEnumerable<IWorkItem> workItems, TaskExecutorSettings settings)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItems, "workItems");
			Guard.VerifyArgumentNotNull(settings, "settings");
			ISuspendedTask result = null;
			// Returns null when the user-work list is missing or empty, or when execution finishes
			// without suspending. Only a suspended execution returns its task.
			if (UserWorkTaskList != null && UserWorkTaskList.Tasks.Any())
			{
				TaskExecutor taskExecutor = new TaskExecutor(session, this, workItems, UserWorkTaskList.AsEnumerable(), settings);
				ExecutionResult executionResult = taskExecutor.Execute();
				if (executionResult.Type == ExecutionResultType.Suspended)
				{
					result = executionResult.SuspendedTask;
				}
			}
			return result;
		}

		public IWorkItemResults GetWorkItems(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			// A null settings object makes the settings overload use default QueueQuerySettings.
			return GetWorkItems(session, (QueueQuerySettings)null);
		}

		public IWorkItemResults GetWorkItems(ISession session, IWorkItemQuery query)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(query, "query");
			// The query must be an IWorkItemQueryImpl, or this cast throws. The security-keyword
			// setting is copied from the query. The auto-feed flag is set only when the query asks
			// to respect auto-feed, and otherwise keeps the results object's own value.
			IWorkItemResultsImpl workItemResultsImpl = ((IWorkItemQueryImpl)query).Execute();
			workItemResultsImpl.RespectSecurityKeywords = query.RespectSecurityKeywords;
			if (query.RespectAutoFeed)
			{
				workItemResultsImpl.AutoFeed = IsAutoFeed;
			}
			return workItemResultsImpl;
		}

		public IWorkItemResults GetWorkItems(ISession session, QueueQuerySettings originalSettings)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.DoNotVerify(originalSettings);
			// Builds a fresh settings object, either default or constructed from the caller's,
			// before wrapping it in a query.
			QueueQuerySettings settings = ((originalSettings == null) ? new QueueQuerySettings() : new QueueQuerySettings(originalSettings));
			WorkItemQueryImplWrapper query = new WorkItemQueryImplWrapper(session, this, settings);
			return GetWorkItems(session, query);
		}

		public IWorkItemResults GetAllWorkItems(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			WorkItemQueryImplWrapper query = new WorkItemQueryImplWrapper(session, this, new QueueQuerySettings
			{
				ListType = QueueQueryListType.All
			});
			return GetWorkItems(session, query);
		}

		/// <summary>
		/// Counts every item in the queue by using the All list type.
		/// </summary>
		public long GetAllWorkItemsCount(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			return GetWorkItemCount(session, new QueueQuerySettings
			{
				ListType = QueueQueryListType.All
			});
		}

		public long GetWorkItemCount(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			return GetWorkItemCount(session, (QueueQuerySettings)null);
		}

		public long GetWorkItemCount(ISession session, QueueQuerySettings querySettings)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.DoNotVerify(querySettings);
			return GetWorkItemCount(session, querySettings, null);
		}

		public long GetWorkItemCount(ISession session, IWorkItemQuery originalquery)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(originalquery, "originalquery");
			return GetWorkItemCount(session, originalquery.Strategy.Settings, originalquery);
		}

		/// <summary>
		/// All count overloads end here. The copy of the settings may have its type-specific table
		/// join turned off before the count runs.
		/// </summary>
		private long GetWorkItemCount(ISession session, QueueQuerySettings originalSettings, IWorkItemQuery originalquery)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.DoNotVerify(originalSettings);
			Guard.DoNotVerify(originalquery);
			QueueQuerySettings queueQuerySettings = ((originalSettings == null) ? new QueueQuerySettings() : new QueueQuerySettings(originalSettings));
			// The join is kept for document queries that carry their own DocumentQuery. Otherwise
			// it stays only if the queue and the settings both respect security keywords and the
			// queue has security-keyword document types. For example, a queue with
			// RespectSecurityKeywords false counts without the join, and
			// SecurityKeywordDocumentTypes is never loaded.
			if (originalquery == null || !(originalquery is Meldanix.Workflow.Core.WorkItemQuery.Query.DocumentWorkItemQuery) || ((Meldanix.Workflow.Core.WorkItemQuery.Query.DocumentWorkItemQuery)originalquery).DocumentQuery == null)
			{
				if (!RespectSecurityKeywords || !queueQuerySettings.RespectSecurityKeywords || SecurityKeywordDocumentTypes.Count == 0)
				{
					queueQuerySettings.JoinWorkItemTypeSpecificTable = false;
				}
			}
			// The original query, if any, is passed to the wrapper together with the adjusted
			// settings.
			return new WorkItemQueryImplWrapper(session, this, queueQuerySettings, (IWorkItemQueryImpl)originalquery).ExecuteCount();
		}

		public IWorkItemQuery CreateWorkItemQuery(ISession session, QueueQuerySettings settings)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(settings, "settings");
			// The subclass's query strategy decides what kind of IWorkItemQuery is produced.
			return CreateQueueQueryStrategy(session, settings).CreateWorkItemQuery(session);
		}

		public IWorkItemQuery CreateWorkItemQuery(ISession session, QueueQuerySettings settings, IWorkItemQuery originalQuery)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(settings, "settings");
			Guard.DoNotVerify(originalQuery);
			return CreateQueueQueryStrategy(session, settings).CreateWorkItemQuery(session, originalQuery);
		}

		/// <summary>
		/// Returns an empty dictionary when no portfolio type is given. Otherwise it maps each
		/// portfolio relation ID to that relation's related items, filtered through the folder
		/// template when one applies. The query and template arguments are cast to their concrete
		/// Core types.
		/// </summary>
		protected IReadOnlyDictionary<long, IEnumerable<IWorkItem>> GetRelatedWorkItems(ISession session, IWorkItem primaryItem, IDocumentQuery documentQueryIn, IPortfolioType portfolioType, IEnumerable<long> portfolioRelationIds, IFolderTemplate folderTemplateIn)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(primaryItem, "primaryItem");
			Guard.DoNotVerify(documentQueryIn);
			Guard.DoNotVerify(portfolioType);
			Guard.DoNotVerify(portfolioRelationIds);
			Guard.DoNotVerify(folderTemplateIn);
			DocumentQuery documentQuery = (DocumentQuery)documentQueryIn;
			FolderTemplate folderTemplate = (FolderTemplate)folderTemplateIn;
			Dictionary<long, IEnumerable<IWorkItem>> dictionary = new Dictionary<long, IEnumerable<IWorkItem>>();
			if (portfolioType != null)
			{
				// Copies the shared related-item options so that the document filter is attached
				// only for this call.
				var portfolioQueryOptions = new RelatedItemQueryOptions((RelatedItemQueryOptions)RelatedItemCommonQueryOptions)
				{
					DocumentFilterQuery = documentQuery
				};
				PortfolioQuery portfolioQuery = new PortfolioQuery(session, (PortfolioType)portfolioType, portfolioQueryOptions, portfolioRelationIds);
				Dictionary<long, IRelatedWorkItemResults> allItems = portfolioQuery.GetAllItems(primaryItem);
				// The template is applied only when there is one and the document query has no
				// custom filter of its own.
				bool applyTemplate = folderTemplate != null && !documentQuery.HasCustomFilter;
				foreach (PortfolioRelation portfolioRelation in portfolioQuery.PortfolioRelations)
				{
					// Reads the results for each relation by indexer, so GetAllItems must return
					// an entry for every relation the portfolio query lists.
					IRelatedWorkItemResults all = allItems[portfolioRelation.ID];
					IEnumerable<IWorkItem> value = ((!applyTemplate) ? ((IEnumerable<IWorkItem>)all) : ApplyTemplate(session, all, folderTemplate));
					dictionary.Add(portfolioRelation.ID, value);
				}
				// Requested relation IDs that the portfolio does not produce are only traced; they
				// do not raise an error and get no entry in the dictionary.
				if (portfolioRelationIds != null && portfolioRelationIds.HasItems())
				{
					IWorkflowTrace workflowTrace = Trace.WorkflowTrace.GetWorkflowTrace(session);
					foreach (long portfolioRelationID in portfolioRelationIds)
					{
						if (!dictionary.Keys.Contains(portfolioRelationID))
						{
							workflowTrace.Write(WorkflowTraceLevel.Information, string.Format("Relation Id {0} not found in portfolio {1}", portfolioRelationID, portfolioType.ToString()));
						}
					}
				}
			}
			return dictionary;
		}

		public IWorkItemResults GetAllLoadBalancedWorkItems(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			// Assignments are fetched only for load-balanced types, and no sort is added.
			QueueQuerySettings settings = new QueueQuerySettings
			{
				ListType = QueueQueryListType.All,
				RetrieveAssignments = (LoadBalanceType != Meldanix.Workflow.LoadBalancer.LoadBalanceType.None),
				AddSort = false
			};
			return GetWorkItems(session, settings);
		}

		/// <summary>
		/// assigneeID may be 0 and is applied only when the list type is not All; for All, every
		/// load-balanced item is returned.
		/// </summary>
		public IWorkItemResults GetLoadBalancedWorkItems(ISession session, QueueQueryListType listType, long assigneeID)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentGreaterThanEqualZero(assigneeID, "assigneeID");
			QueueQuerySettings settings = new QueueQuerySettings
			{
				ListType = listType,
				RetrieveAssignments = (LoadBalanceType != Meldanix.Workflow.LoadBalancer.LoadBalanceType.None),
				AddSort = false
			};
			if (listType != QueueQueryListType.All)
			{
				settings.AssigneeID = assigneeID;
			}
			return GetWorkItems(session, settings);
		}

		public ISuspendedTask RebalanceAll(ISession session, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, bool validateUserHasRights)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.DoNotVerify(allowedSuspendedTaskTypes);
			SuspendedRebalanceQueue suspendedTask = new SuspendedRebalanceQueue(session, this, allowedSuspendedTaskTypes, validateUserHasRights);
			return suspendedTask.Execute();
		}

		public ISuspendedTask RebalanceWorkItems(ISession session, IEnumerable<IWorkItem> workItemList, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItemList, "workItemList");
			Guard.DoNotVerify(allowedSuspendedTaskTypes);
			SuspendedRebalanceDocuments suspendedTask = new SuspendedRebalanceDocuments(session, this, workItemList, allowedSuspendedTaskTypes);
			return suspendedTask.Execute();
		}

		public TaskExecutionResult RebalanceWorkItem(ISession session, IWorkItem workItem, bool validateUserHasRightstoRebalance, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			Guard.DoNotVerify(allowedSuspendedTaskTypes);
			// The rights check runs only on request and throws with the service's message code
			// when it fails.
			if (validateUserHasRightstoRebalance && !_queueFacade.QueueService.CanUserRebalance(session, this, out var messageCode))
			{
				throw new InvalidOperationException(messageCode);
			}
			// An item locked by another session with the assist-flag lock type is skipped: a trace
			// line is written and null is returned instead of rebalancing.
			if (WorkflowUtils.IsLockedByDifferentSession(session, workItem, LockType.LT_DOCSEC_ASSISTFLAG))
			{
				_queueFacade.WorkflowTraceProvider.GetWorkflowTrace(session).Write("Work item " + workItem.IdentificationStringShort + " is locked and cannot be rebalanced");
				return null;
			}
			return RebalanceWorkItemInternal(session, workItem, allowedSuspendedTaskTypes);
		}

		public bool InsertLoadBalancedAssigneeKeyword(ISession session, IWorkItem workItem, long memberID, bool storeDocument)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			Guard.DoNotVerify(memberID);
			bool result = false;
			// Does nothing unless the queue modifies keywords, the item carries keywords, and the
			// assignee keyword type is on the item. Returns true as soon as a keyword is added,
			// even when storeDocument is false and nothing is saved yet.
			if (DoesLoadBalancerModifyKeywords && workItem is IWorkItemWithKeywords workItemWithKeywords && WorkflowUtils.IsKeywordTypeOnDocument(workItem, LoadBalanceAssignedToKeywordTypeID))
			{
				IKeywordType keywordType = _queueFacade.KeywordTypeProvider.GetKeywordTypes(session.DataSourceName).Find(LoadBalanceAssignedToKeywordTypeID);
				if (keywordType != null)
				{
					// A member that cannot be resolved yields an empty name, and no keyword is
					// added.
					string loadBalancedMemberName = GetLoadBalancedMemberName(session.DataSourceName, memberID);
					if (!string.IsNullOrWhiteSpace(loadBalancedMemberName))
					{
						IKeyword keyword = keywordType.CreateKeyword(session);
						keyword.SetLocalizedString(loadBalancedMemberName);
						workItemWithKeywords.AddKeyword(keyword);
						result = true;
						_queueFacade.WorkflowTraceProvider.GetWorkflowTrace(session).Write(WorkflowTraceLevel.All, string.Format("Keyword {0} set to Assignee name = {1} on work item {2} in queue {3}", keywordType, loadBalancedMemberName, workItem.IdentificationStringLong, this));
						if (storeDocument)
						{
							Meldanix.Core.WorkflowServerUtils.StoreDocument(session, workItem);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Rebuilds the assignee keyword from the current assignments for types other than
		/// MatchKeywordToUserName. Every keyword of the type is blanked, then one is added per
		/// assignment, and the document is stored once at the end only if something changed. With
		/// assignments {5, 9} and an old keyword for member 3, the old value is blanked, names for
		/// 5 and 9 are added, and one store follows.
		/// </summary>
		protected void UpdateLoadBalancedAssigneeKeyword(ISession session, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			if (DoesLoadBalancerModifyKeywords && LoadBalanceType != Meldanix.Workflow.LoadBalancer.LoadBalanceType.MatchKeywordToUserName && workItem is IWorkItemWithKeywords && WorkflowUtils.IsKeywordTypeOnDocument(workItem, LoadBalanceAssignedToKeywordTypeID))
			{
				bool keywordsChanged = false;
				// memberID 0 is ignored here because deleteAllOfType blanks every keyword of the
				// type.
				keywordsChanged = DeleteLoadBalancedAssigneeKeyword(session, workItem, 0L, deleteAllOfType: true, storeDocument: false);
				foreach (long assignmentID in GetAssignmentIDs(session, workItem))
				{
					if (InsertLoadBalancedAssigneeKeyword(session, workItem, assignmentID, storeDocument: false) && !keywordsChanged)
					{
						keywordsChanged = true;
					}
				}
				if (keywordsChanged)
				{
					Meldanix.Core.WorkflowServerUtils.StoreDocument(session, workItem);
				}
			}
		}

		/// <summary>
		/// Keywords are blanked, not removed. With deleteAllOfType, every keyword of the type is
		/// cleared. Otherwise only the first keyword whose value equals the member's name is
		/// cleared, and a member whose name cannot be resolved matches nothing.
		/// </summary>
		public bool DeleteLoadBalancedAssigneeKeyword(ISession session, IWorkItem workItem, long memberID, bool deleteAllOfType, bool storeDocument)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			Guard.DoNotVerify(memberID);
			bool result = false;
			if (DoesLoadBalancerModifyKeywords && workItem is IWorkItemWithKeywords workItemWithKeywords && WorkflowUtils.IsKeywordTypeOnDocument(workItem, LoadBalanceAssignedToKeywordTypeID))
			{
				string memberName = string.Empty;
				if (!deleteAllOfType)
				{
					memberName = GetLoadBalancedMemberName(session.DataSourceName, memberID);
				}
				// The same keyword type ID was already confirmed on the item above; here it is
				// resolved to the type object to list the item's keywords of that type.
				IKeywordType keywordType = _queueFacade.KeywordTypeProvider.GetKeywordTypes(session.DataSourceName).Find(LoadBalanceAssignedToKeywordTypeID);
				foreach (IKeyword item in workItemWithKeywords.GetKeywordsOfType(keywordType))
				{
					bool matchesMember = false;
					if (!string.IsNullOrWhiteSpace(memberName) && WorkflowUtils.CompareKeyword(session, (Meldanix.Common.Core.Keywords.Keyword)item, OperatorType.EQ, memberName, false, 0L, true))
					{
						matchesMember = true;
					}
					if (matchesMember || deleteAllOfType)
					{
						item.SetBlank();
						result = true;
						_queueFacade.WorkflowTraceProvider.GetWorkflowTrace(session).Write(WorkflowTraceLevel.All, string.Format("Assignee name keyword of type {0} removed from item {1} in queue {2}", keywordType.ToString(), workItem.IdentificationStringLong, this));
					}
					// In single-member mode the loop ends after the first cleared keyword.
					if (!deleteAllOfType && result)
					{
						break;
					}
				}
				// The document is saved only when a keyword was cleared and the caller asked for a
				// store. UpdateLoadBalancedAssigneeKeyword passes false and stores once itself.
				if (result && storeDocument)
				{
					Meldanix.Core.WorkflowServerUtils.StoreDocument(session, workItem);
				}
			}
			return result;
		}

		public IEnumerable<long> GetAssignmentIDs(ISession session, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			if (LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.MatchKeywordToUserName)
			{
				return GetMatchKeywordToUserNameAssignmentIDs(session, workItem);
			}
			return GetAssignmentIDsInternal(session, workItem);
		}

		/// <summary>
		/// Resolves a member ID to a user, group or role name according to the member type. Returns
		/// an empty string when the member is not found or the member type is none of the three.
		/// </summary>
		public string GetLoadBalancedMemberName(string dataSourceName, long memberID)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.DoNotVerify(memberID);
			string result = string.Empty;
			switch (LoadBalanceMemberType)
			{
			case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User:
			{
				IUserInfo userInfo = _queueFacade.CachedUserInfoProvider.GetUserInfo(dataSourceName, memberID);
				if (userInfo != null)
				{
					result = userInfo.Name;
				}
				break;
			}
			case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Group:
			{
				IUserGroupInfo userGroupInfo = _queueFacade.CachedUserGroupInfoProvider.GetUserGroupInfo(dataSourceName, memberID);
				if (userGroupInfo != null)
				{
					result = userGroupInfo.Name;
				}
				break;
			}
			case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role:
			{
				IRole role = _queueFacade.RoleProvider.GetRole(dataSourceName, memberID);
				if (role != null)
				{
					result = role.Name;
				}
				break;
			}
			}
			return result;
		}

		/// <summary>
		/// Flattens the configured members to individual users. Group and role members are expanded
		/// and de-duplicated by user ID, keeping the first user seen. Throws when the queue is not
		/// load balanced.
		/// </summary>
		public ICoreObjectList<IUserInfo> GetAllLoadBalanceUsers(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			if (LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.None)
			{
				throw new Exception($"Queue {this} is not load balanced");
			}
			CoreObjectList<IUserInfo> coreObjectList = new CoreObjectList<IUserInfo>();
			switch (LoadBalanceMemberType)
			{
			case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User:
			{
				if (GetLoadBalanceMembers(session, out ICoreObjectList<IUserInfo> members2))
				{
					coreObjectList.AddRange(members2);
				}
				break;
			}
			case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Group:
			{
				// The group branch adds the collected users after the membership check, so a
				// failed member lookup still adds the empty set.
				Dictionary<long, IUserInfo> dictionary2 = new Dictionary<long, IUserInfo>();
				if (GetLoadBalanceMembers(session, out ICoreObjectList<IUserGroupInfo> members3))
				{
					foreach (IUserGroupInfo item in members3)
					{
						foreach (IUserInfo item2 in _queueFacade.CachedUserInfoProvider.GetUserInfoByUserGroup(session, item.ID))
						{
							if (!dictionary2.ContainsKey(item2.ID))
							{
								dictionary2.Add(item2.ID, item2);
							}
						}
					}
				}
				coreObjectList.AddRange(dictionary2.Values);
				break;
			}
			case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role:
			{
				Dictionary<long, IUserInfo> dictionary = new Dictionary<long, IUserInfo>();
				if (GetLoadBalanceMembers(session, out ICoreObjectList<IRole> members))
				{
					foreach (IRole item3 in members)
					{
						foreach (IUserInfo item4 in item3.GetUsersInfo())
						{
							if (!dictionary.ContainsKey(item4.ID))
							{
								dictionary.Add(item4.ID, item4);
							}
						}
					}
					coreObjectList.AddRange(dictionary.Values);
				}
				break;
			}
			}
			return coreObjectList;
		}

		/// <summary>
		/// Each member overload throws unless the queue is load balanced and its member type
		/// matches the overload. It returns true when the member list it obtains is not null.
		/// </summary>
		public bool GetLoadBalanceMembers(ISession session, out ICoreObjectList<IUserInfo> members)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			if (LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.None)
			{
				throw new Exception($"Queue {this} is not load balanced");
			}
			if (LoadBalanceMemberType != Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User)
			{
				throw new Exception($"Queue {this} load balance members {LoadBalanceMemberType} (expecting {Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User})");
			}
			// For MatchKeywordToUserName queues whose queuetype bits under the 0x3000 mask equal
			// 4096, members are the users of the configured groups; otherwise the configuration's
			// user list is used.
			if (LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.MatchKeywordToUserName && (base.dataObject.queuetype & 0x3000L) == 4096)
			{
				members = GetMatchKeywordToUserNameByUserGroupUsers(session);
			}
			else
			{
				members = LoadBalanceConfiguration.GetLoadBalancedMemberUsers(session);
			}
			return members != null;
		}

		public bool GetLoadBalanceMembers(ISession session, out ICoreObjectList<IUserGroupInfo> members)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			if (LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.None)
			{
				throw new Exception($"Queue {this} is not load balanced");
			}
			if (LoadBalanceMemberType != Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Group)
			{
				throw new Exception($"Queue {this} load balance members {LoadBalanceMemberType} (expecting {Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Group})");
			}
			members = LoadBalanceConfiguration.GetLoadBalancedMemberUserGroups(session);
			return members != null;
		}

		public bool GetLoadBalanceMembers(ISession session, out ICoreObjectList<IRole> members)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			if (LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.None)
			{
				throw new Exception($"Queue {this} is not load balanced");
			}
			if (LoadBalanceMemberType != Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role)
			{
				throw new Exception($"Queue {this} load balance members {LoadBalanceMemberType} (expecting {Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role})");
			}
			members = LoadBalanceConfiguration.GetLoadBalancedMemberRoles(session);
			return members != null;
		}

		/// <summary>
		/// Collects the distinct users of every group configured as a load-balance member. Each
		/// group ID must exist in the data source's group list, because the found group is used
		/// directly. Duplicates are found with a linear Find on the growing list.
		/// </summary>
		protected ICoreObjectList<IUserInfo> GetMatchKeywordToUserNameByUserGroupUsers(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			CoreObjectList<IUserInfo> coreObjectList = new CoreObjectList<IUserInfo>();
			ICoreObjectList<IUserGroupInfo> loadBalancedMemberUserGroups = LoadBalanceConfiguration.GetLoadBalancedMemberUserGroups(session);
			if (loadBalancedMemberUserGroups.HasItems())
			{
				ICoreObjectList<IUserGroup> userGroups = _queueFacade.UserGroupProvider.GetUserGroups(session.DataSourceName);
				foreach (IUserGroupInfo item in loadBalancedMemberUserGroups)
				{
					foreach (IUserInfo item2 in userGroups.Find(item.ID).GetUsersInfo(session))
					{
						if (coreObjectList.Find(item2.ID) == null)
						{
							coreObjectList.Add(item2);
						}
					}
				}
			}
			return coreObjectList;
		}

		/// <summary>
		/// IDs come straight from the users whose names appear in the recipient keyword.
		/// </summary>
		private IEnumerable<long> GetMatchKeywordToUserNameAssignmentIDs(ISession session, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			List<long> list = new List<long>();
			foreach (IUser item in GetMatchKeywordToUserNameAssignments(session, workItem))
			{
				list.Add(item.ID);
			}
			return list;
		}

		/// <summary>
		/// Uses each user's DisplayName from the cached provider and skips users the cache does not
		/// know.
		/// </summary>
		private IEnumerable<string> GetMatchKeywordToUserNameAssignmentNames(ISession session, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			List<string> list = new List<string>();
			foreach (IUser item in GetMatchKeywordToUserNameAssignments(session, workItem))
			{
				IUserInfo userInfo = _queueFacade.CachedUserInfoProvider.GetUserInfo(session.DataSourceName, item.ID);
				if (userInfo != null)
				{
					list.Add(userInfo.DisplayName);
				}
			}
			return list;
		}

		/// <summary>
		/// Finds users whose names appear in the item's default-recipient keyword. Never returns
		/// null: any step that finds nothing ends with an empty list.
		/// </summary>
		private ICoreObjectList<IUser> GetMatchKeywordToUserNameAssignments(ISession session, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			ICoreObjectList<IUser> coreObjectList = null;
			if (workItem is IWorkItemWithKeywords workItemWithKeywords)
			{
				WFDataAccess wFDataAccess = new WFDataAccess(session.DataSourceName);
				ICoreObjectList<IKeywordType> keywordTypes = _queueFacade.KeywordTypeProvider.GetKeywordTypes(session.DataSourceName);
				// The keyword type comes from the configuration's default recipient, or 0 when
				// none is configured; 0 matches no type, so the result is empty.
				long defaultRecipientKeywordtypeNum = LoadBalanceConfiguration.DefaultRecipient?.KeywordTypeID ?? 0;
				IKeywordType keywordType = keywordTypes.Find(defaultRecipientKeywordtypeNum);
				if (keywordType != null)
				{
					ICoreObjectList<IKeywordRecordType> keywordRecordTypes = workItemWithKeywords.KeywordRecordTypes;
					IKeywordRecordType keywordRecordType = null;
					// The first keyword record type on the item that contains the recipient
					// keyword type decides how the values are stored and which query runs.
					foreach (IKeywordRecordType item in keywordRecordTypes)
					{
						if (item.KeywordTypes.Find(defaultRecipientKeywordtypeNum) != null)
						{
							keywordRecordType = item;
							break;
						}
					}
					if (keywordRecordType != null)
					{
						// Multi-instance and single-instance groups are queried by record type ID.
						// Plain attribute storage is queried only for string or currency data
						// types; any other data type leaves the result empty.
						switch (keywordRecordType.Type)
						{
						case KeywordStorageType.MultiInstanceKeywordGroup:
							coreObjectList = wFDataAccess.GetWorkItemAssignmentsForMatchKWToUserName_MIKG(session, workItem.ID, keywordRecordType.ID, keywordType);
							break;
						case KeywordStorageType.SingleInstanceKeywordGroup:
							coreObjectList = wFDataAccess.GetWorkItemAssignmentsForMatchKWToUserName_SIKG(session, workItem.ID, keywordRecordType.ID, keywordType);
							break;
						case KeywordStorageType.TraditionalAttributes:
							if (keywordType.DataType == KeywordDataType.String || keywordType.DataType == KeywordDataType.StringRepeating)
							{
								coreObjectList = wFDataAccess.GetWorkItemAssignmentsForMatchKWToUserName_DualTable(session, workItem.ID, keywordType);
							}
							else if (keywordType.DataType == KeywordDataType.Currency || keywordType.DataType == KeywordDataType.CurrencyRepeating)
							{
								coreObjectList = wFDataAccess.GetWorkItemAssignmentsForMatchKWToUserName_SingleTable(session, workItem.ID, keywordType);
							}
							break;
						}
					}
				}
			}
			if (coreObjectList == null)
			{
				return new CoreObjectList<IUser>();
			}
			return coreObjectList;
		}

		/// <summary>
		/// The first new ID replaces existingID using the caller's reassign type; every later ID is
		/// added with Assign and no existing ID. With existing 4, new IDs {7, 8} and Reassign, 4 is
		/// replaced by 7 and 8 is then assigned. An empty newIDs does nothing, not even the rights
		/// check.
		/// </summary>
		public void ReassignWorkItem(ISession session, IWorkItem workItem, long existingID, IEnumerable<long> newIDs, ReassignType reassignType)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			Guard.DoNotVerify(existingID);
			Guard.VerifyArgumentNotNull(newIDs, "newIDs");
			int reassignedCount = 0;
			foreach (long newID in newIDs)
			{
				if (reassignedCount == 0)
				{
					ReassignWorkItem(session, workItem, existingID, newID, reassignType);
				}
				else
				{
					ReassignWorkItem(session, workItem, 0L, newID, ReassignType.Assign);
				}
				reassignedCount++;
			}
		}

		public void ReassignWorkItem(ISession session, IWorkItem workItem, long existingID, long newID, ReassignType reassignType)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			Guard.DoNotVerify(existingID);
			Guard.DoNotVerify(newID);
			// The reassign rights check runs before anything else, including the no-op case below,
			// and throws with the service's message code when it fails.
			if (!_queueFacade.QueueService.CanUserReassign(session, this, out var messageCode))
			{
				throw new InvalidOperationException(messageCode);
			}
			_queueFacade.WorkflowTraceProvider.GetWorkflowTrace(session).Write(string.Format("Work item {0} in Queue {1}: Reassign ({2}) existing {3} new {4} Type {5}", workItem.IdentificationStringShort, this, LoadBalanceType, existingID, newID, reassignType));
			// Assigning member 0 is a no-op, but it still comes after the trace line.
			if (newID == 0L && reassignType == ReassignType.Assign)
			{
				return;
			}
			if (LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.MatchKeywordToUserName)
			{
				ReassignMatchKeywordToUserNameWorkItem(session, workItem, existingID, newID, reassignType);
			}
			else
			{
				ReassignWorkItemInternal(session, workItem, existingID, newID, reassignType);
			}
		}

		/// <summary>
		/// Reassignment for MatchKeywordToUserName queues, done by editing the default-recipient
		/// keyword on the document. Only documents and user members are accepted; anything else
		/// throws.
		/// </summary>
		private void ReassignMatchKeywordToUserNameWorkItem(ISession session, IWorkItem workItem, long existingUserID, long newUserID, ReassignType reassignType)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			Guard.DoNotVerify(existingUserID);
			Guard.DoNotVerify(newUserID);
			if (!(workItem is IDocument document))
			{
				throw new InvalidOperationException(string.Format("Work Item {0} is invalid for Match KW to User Name Queue {1}", workItem.IdentificationStringShort, this));
			}
			if (LoadBalanceMemberType != Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User)
			{
				throw new InvalidOperationException(string.Format("Member Type {0} invalid for Match KW to User Name Queue {1}", LoadBalanceMemberType, this));
			}
			// Reassigning a user to the same positive user ID changes nothing.
			if (existingUserID == newUserID && newUserID > 0)
			{
				return;
			}
			IUserInfo existingUser = null;
			IUserInfo newUser = null;
			// Users are looked up first among the configured groups' users and then in the general
			// user cache, so users outside those groups can still be named.
			ICoreObjectList<IUserInfo> matchKeywordToUserNameByUserGroupUsers = GetMatchKeywordToUserNameByUserGroupUsers(session);
			if (existingUserID > 0)
			{
				existingUser = matchKeywordToUserNameByUserGroupUsers.Find(existingUserID);
				if (existingUser == null)
				{
					existingUser = _queueFacade.CachedUserInfoProvider.GetUserInfo(session.DataSourceName, existingUserID);
				}
			}
			// A positive new user ID that resolves to no user always throws. An existing ID that
			// resolves to nothing just leaves existingUser null.
			if (newUserID > 0)
			{
				newUser = matchKeywordToUserNameByUserGroupUsers.Find(newUserID);
				if (newUser == null)
				{
					newUser = _queueFacade.CachedUserInfoProvider.GetUserInfo(session.DataSourceName, newUserID);
				}
				if (newUser == null)
				{
					throw new Exception($"Invalid assign to user ID {newUserID}");
				}
			}
			// With neither user resolved, only Revert may continue.
			if (existingUser == null && newUser == null && reassignType != ReassignType.Revert)
			{
				throw new InvalidOperationException($"Invalid existing User Id {existingUserID} and New User Id {newUserID}");
			}
			IWorkflowTrace workflowTrace = _queueFacade.WorkflowTraceProvider.GetWorkflowTrace(session);
			if (existingUser != null)
			{
				if (newUser != null)
				{
					workflowTrace.Write(string.Format("Reassigning work item {0} in queue {1} from user [{2}] {3} to user [{4}] {5}", workItem.IdentificationStringShort, this, existingUser.ID, existingUser.Name, newUser.ID, newUser.Name));
				}
				else
				{
					workflowTrace.Write(string.Format("Unassigning work item {0} in queue {1} from user [{2}] {3}", workItem.IdentificationStringShort, this, existingUser.ID, existingUser.Name));
				}
			}
			else if (existingUser == null && newUser != null)
			{
				workflowTrace.Write(string.Format("Assigning work item {0} in queue {1} to user [{2}] {3}", workItem.IdentificationStringShort, this, newUser.ID, newUser.Name));
			}
			bool keywordsChanged = false;
			long defaultRecipientKeywordtypeNum = LoadBalanceConfiguration.DefaultRecipient?.KeywordTypeID ?? 0;
			// Revert blanks every keyword of the recipient type, whatever users were passed.
			if (reassignType == ReassignType.Revert)
			{
				IKeywordType keywordType = _queueFacade.KeywordTypeProvider.GetKeywordType(session.DataSourceName, defaultRecipientKeywordtypeNum);
				IEnumerable<IKeyword> keywordsOfType = document.GetKeywordsOfType(keywordType);
				foreach (IKeyword item in keywordsOfType)
				{
					item.SetBlank();
					keywordsChanged = true;
				}
			}
			else if (reassignType == ReassignType.Reassign && existingUser != null)
			{
				// Reassign blanks each keyword whose value equals the existing user's name,
				// ignoring case under the current culture, and throws LBERR_ITEM_NOT_ASSIGNED_TO
				// when none matched. Assign with an existing user removes nothing.
				IKeywordType keywordType2 = _queueFacade.KeywordTypeProvider.GetKeywordType(session.DataSourceName, defaultRecipientKeywordtypeNum);
				IEnumerable<IKeyword> keywordsOfType2 = document.GetKeywordsOfType(keywordType2);
				foreach (IKeyword item2 in keywordsOfType2)
				{
					if (string.Equals(item2.GetLocalizedString(ForceSecurityMask.Bit1), existingUser.Name, StringComparison.CurrentCultureIgnoreCase))
					{
						item2.SetBlank();
						keywordsChanged = true;
					}
				}
				if (!keywordsChanged)
				{
					throw new MeldanixException(string.Format("Work item {0} is not currently assigned to user ID {1}", workItem.IdentificationStringShort, existingUserID), "LBERR_ITEM_NOT_ASSIGNED_TO");
				}
			}
			if (newUser != null)
			{
				// The new user's name is added only if the item does not already carry it, so
				// repeated assignment does not create duplicate keywords.
				bool alreadyHasNewName = false;
				IKeywordType keywordType3 = _queueFacade.KeywordTypeProvider.GetKeywordType(session.DataSourceName, defaultRecipientKeywordtypeNum);
				IEnumerable<IKeyword> keywordsOfType3 = document.GetKeywordsOfType(keywordType3);
				foreach (IKeyword item3 in keywordsOfType3)
				{
					if (string.Equals(item3.GetLocalizedString(ForceSecurityMask.Bit1), newUser.Name, StringComparison.CurrentCultureIgnoreCase))
					{
						alreadyHasNewName = true;
						break;
					}
				}
				if (!alreadyHasNewName)
				{
					IKeyword keyword = keywordType3.CreateKeyword(session);
					keyword.SetValue(newUser.Name);
					keywordsChanged = document.TryAddKeyword(keyword);
				}
			}
			// When keywords changed, they are stored with full validation except the option bit
			// with value 8. The document is then stored as a keyword-only update that keeps its
			// lock, and an assignment-changed event is raised.
			if (keywordsChanged)
			{
				KeywordStorageValidationOptions options = KeywordStorageValidationOptions.ValidateAll;
				options = (KeywordStorageValidationOptions)FlagUtility.SetFlag((long)options, 8L, value: false);
				DSPKeywordProperties properties = new DSPKeywordProperties();
				properties.KeywordStorageValidationOptions = options;
				document.StoreKeywords(properties);
				DocumentStorageProperties optionsAndProps = new DocumentStorageProperties();
				optionsAndProps.DocumentProperties.StorageType = StorageType.ST_KEYWORDS;
				optionsAndProps.StorageOptions = StorageOptions.SO_KEEPLOCK;
				Meldanix.Core.StorageHandler.StoreDocument((Meldanix.Core.Session)session, (Meldanix.Core.Document)document, optionsAndProps);
				// The event carries the new user's ID, or 0 when the item was only unassigned.
				AssignmentChangedEvent assignmentChangedEvent = new AssignmentChangedEvent(session, workItem, this, (newUser == null) ? 0 : newUser.ID);
				WorkflowEvent.ExecuteQueueEvent(session, workItem, new TaskExecutorSettings(), this, (QueueWorkflowEventCategory)assignmentChangedEvent.WorkflowEventCategory, assignmentChangedEvent.Callback);
			}
		}

		/// <summary>
		/// Returns each configured member's ID and display name, sorted by name ignoring case.
		/// Throws when not load balanced. An unknown member type is traced as an error and gives an
		/// empty list.
		/// </summary>
		public IEnumerable<Tuple<long, string>> GetLoadBalanceMemberIdAndDisplayNames(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			if (LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.None)
			{
				throw new InvalidOperationException($"Queue {this} is not load balanced");
			}
			List<Tuple<long, string>> list = new List<Tuple<long, string>>();
			switch (LoadBalanceMemberType)
			{
			case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User:
			{
				foreach (IUserInfo loadBalanceMember4 in LoadBalanceConfiguration.GetLoadBalancedMemberUsers(session))
				{
					list.Add(new Tuple<long, string>(loadBalanceMember4.ID, loadBalanceMember4.DisplayName));
				}
				break;
			}
			case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Group:
			{
				foreach (IUserGroupInfo loadBalanceMember2 in LoadBalanceConfiguration.GetLoadBalancedMemberUserGroups(session))
				{
					list.Add(new Tuple<long, string>(loadBalanceMember2.ID, loadBalanceMember2.Name));
				}
				break;
			}
			case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role:
			{
				foreach (IRole loadBalanceMember3 in LoadBalanceConfiguration.GetLoadBalancedMemberRoles(session))
				{
					list.Add(new Tuple<long, string>(loadBalanceMember3.ID, loadBalanceMember3.Name));
				}
				break;
			}
			default:
				_queueFacade.WorkflowTraceProvider.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Error, $"Queue {this} has invalid Load Balancing Member Type {LoadBalanceMemberType}");
				break;
			}
			list.Sort((Tuple<long, string> l, Tuple<long, string> r) => string.Compare(l.Item2, r.Item2, StringComparison.CurrentCultureIgnoreCase));
			return list;
		}

		/// <summary>
		/// Runs the load-balancing list, then system work, on one item in a single executor call.
		/// Returns TaskExecutionResult.None when neither list has anything to run.
		/// </summary>
		public TaskExecutionResult ExecuteLoadBalanceAndSystemWorkTaskLists(ISession session, IWorkItem workItem, bool includeSystemWork, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, IScopedPropertyBag scopedPropertyBag)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			Guard.DoNotVerify(allowedSuspendedTaskTypes);
			Guard.DoNotVerify(scopedPropertyBag);
			TaskExecutionResult result = TaskExecutionResult.None;
			CoreObjectList<ITaskList> coreObjectList = new CoreObjectList<ITaskList>();
			// Without a rules-based load-balancing task list, the assignee keyword is synchronized
			// directly; with one, that list runs first and the direct sync is skipped.
			if (!HasRulesBasedLoadBalancingTaskList)
			{
				UpdateLoadBalancedAssigneeKeyword(session, workItem);
			}
			else
			{
				coreObjectList.Add(LoadBalancingWorkTaskList);
			}
			if (includeSystemWork)
			{
				ITaskList systemWorkTaskList = SystemWorkTaskList;
				// When system work is requested, a missing system-work list throws; an existing
				// list with no tasks is skipped.
				if (systemWorkTaskList == null)
				{
					throw new Exception("Unable to find the system work task list for queue " + ToString() + ".  The queue may be in an inconsistent state");
				}
				if (systemWorkTaskList.Tasks.Any())
				{
					coreObjectList.Add(systemWorkTaskList);
				}
			}
			if (coreObjectList.Count() > 0)
			{
				// Execution runs under a security clearance built from
				// OverridePrimaryItemModificationRights and ignores the workflow lock.
				using (WorkflowSecurityClearance.For(session, workItem, OverridePrimaryItemModificationRights).CreateUnmanagedClearance())
				{
					TaskExecutor taskExecutor = new TaskExecutor(session, this, workItem.AsEnumerable(), coreObjectList, new TaskExecutorSettings(allowedSuspendedTaskTypes, scopedPropertyBag)
					{
						IgnoreWorkflowLock = true
					});
					ExecutionResult executionResult = taskExecutor.Execute();
					result = new TaskExecutionResult
					{
						SuspendedTask = executionResult.SuspendedTask
					};
				}
			}
			return result;
		}

		/// <summary>
		/// Hidden queues are refused unless includeHiddenQueues is set. Combined is allowed
		/// whenever the queue appears in the combined view. Sorting depends on queue traits paired
		/// with privilege bits. Every other option is refused.
		/// </summary>
		public bool CanUserSetQueueUserOption(ISession session, QueueUserOption option, bool includeHiddenQueues)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			if (IsHidden && !includeHiddenQueues)
			{
				return false;
			}
			if (option == QueueUserOption.Combined && IsAvailableInCombinedView)
			{
				return true;
			}
			if (option == QueueUserOption.Sorting)
			{
				QueuePrivileges privileges = GetPrivileges(session);
				// Sorting is allowed when any pairing holds: auto-feed with bit 0x20, load
				// balanced with bit 2 or bit 1, approval with bit 2, or ownership with bit 0x40.
				if ((IsAutoFeed && ((int)privileges & 0x20) != 0) || (IsLoadBalanced && ((((int)privileges & 2) != 0) || (((int)privileges & 1) != 0))) || (IsApprovalQueue && (((int)privileges & 2) != 0)) || (SupportsOwnership && (((int)privileges & 0x40) != 0)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Saves the user's ad hoc task order for this queue. The stored options are read into
		/// memory, the stale rows are deleted, and rows are written back for the new order.
		/// </summary>
		public void SetAdHocTasksOrderForUser(ISession session, IEnumerable<long> sortedTaskIDs)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(sortedTaskIDs, "sortedTaskIDs");
			WFDataAccess wFDataAccess = new WFDataAccess(session.DataSourceName);
			TasklistUserOptionsList tasklistUserOptionsForUser = wFDataAccess.GetTasklistUserOptionsForUser(session.UserID, ID);
			wFDataAccess.DeleteStaleTasklistUserOptions(session.UserID, ID);
			ICoreObjectList<ITaskList> adHocUserTasks = GetAdHocUserTasks(session);
			// Walks backwards so removing an entry does not shift the ones still to visit. Entries
			// for tasks the user can no longer run, or whose flags equal exactly 1, are dropped
			// from the in-memory copy.
			for (int index = tasklistUserOptionsForUser.Count - 1; index >= 0; index--)
			{
				tasklistuseroptions tasklistuseroptions = tasklistUserOptionsForUser[index];
				if (adHocUserTasks.Find(tasklistuseroptions.tasklistnum) == null || tasklistuseroptions.flags == 1)
				{
					tasklistUserOptionsForUser.Remove(tasklistuseroptions);
				}
			}
			bool isCustomOrder = false;
			// The order counts as custom if the counts differ or any position differs from the
			// default order. Default [10, 20] with sorted [20, 10] is custom; sorted [10, 20] is
			// not.
			if (sortedTaskIDs.Count() == adHocUserTasks.Count())
			{
				for (int i = 0; i < adHocUserTasks.Count(); i++)
				{
					if (adHocUserTasks.ElementAt(i).ID != sortedTaskIDs.ElementAt(i))
					{
						isCustomOrder = true;
						break;
					}
				}
			}
			else
			{
				isCustomOrder = true;
			}
			long taskPosition = 0L;
			foreach (long curTaskID in sortedTaskIDs)
			{
				tasklistuseroptions existingOptions = (from tuo in tasklistUserOptionsForUser
					where tuo.tasklistnum == curTaskID
					select tuo).FirstOrDefault();
				long optionFlags = 0L;
				// For a custom order, every task is written at its index in sortedTaskIDs with the
				// lowest flag bit set, keeping its other stored bits.
				if (isCustomOrder)
				{
					if (existingOptions == null)
					{
						optionFlags = 1L;
					}
					else
					{
						optionFlags = existingOptions.flags | 1;
					}
					wFDataAccess.AddTasklistUserOptions(session.UserID, ID, curTaskID, (int)taskPosition, optionFlags);
				}
				else if (existingOptions != null)
				{
					// For the default order, only tasks that already had options are rewritten,
					// with the lowest bit cleared (& -2) and their other bits kept.
					optionFlags = existingOptions.flags & -2;
					wFDataAccess.AddTasklistUserOptions(session.UserID, ID, curTaskID, (int)taskPosition, optionFlags);
				}
				taskPosition++;
			}
		}

		/// <summary>
		/// Returns the user's tasks with the ones marked TLO_SHOW_ON_PLUSER_MENU first, in the
		/// order the stored options come back, followed by the rest in their original order. With
		/// no marked options, a copy of the input order is returned.
		/// </summary>
		public ICoreObjectList<ITaskList> GetAdhocTasksInUserOrder(ISession session, IEnumerable<ITaskList> userAdHocTasks)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(userAdHocTasks, "userAdHocTasks");
			WFDataAccess wFDataAccess = new WFDataAccess(session.DataSourceName);
			IEnumerable<tasklistuseroptions> enumerable = from t in wFDataAccess.GetTasklistUserOptionsForUser(session.UserID, ID)
				where FlagUtility.IsFlagSet(t.flags, DatabaseFlags.TaskListUserOptionFlags.TLO_SHOW_ON_PLUSER_MENU)
				select t;
			CoreObjectList<ITaskList> coreObjectList = new CoreObjectList<ITaskList>(userAdHocTasks);
			if (enumerable.Count() == 0)
			{
				return coreObjectList;
			}
			CoreObjectList<ITaskList> coreObjectList2 = new CoreObjectList<ITaskList>();
			HashSet<long> addedTaskLists = new HashSet<long>();
			// Marked options whose task is not among the user's tasks are skipped; the HashSet
			// keeps the tasks placed first from appearing twice.
			foreach (tasklistuseroptions item in enumerable)
			{
				ITaskList taskList = coreObjectList.Find(item.tasklistnum);
				if (taskList != null)
				{
					coreObjectList2.Add(taskList);
					addedTaskLists.Add(taskList.ID);
				}
			}
			coreObjectList2.AddRange(from o in coreObjectList
				where !addedTaskLists.Contains(o.ID)
				select o);
			return coreObjectList2;
		}

		/// <summary>
		/// Writes transaction log entries for assignment changes. Nothing is written while
		/// IsLoadbalancingLogged is false. All entries share one data-source timestamp, and each
		/// carries a member-type flag combined with an operation flag.
		/// </summary>
		public void LogLoadBalancingAssignment(ISession session, IWorkItem workItem, Meldanix.Workflow.LoadBalancer.LoadBalancingOperations operation, IEnumerable<long> addedAssignments, IEnumerable<long> removedAssignments)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			Guard.DoNotVerify(addedAssignments);
			Guard.DoNotVerify(removedAssignments);
			if (!IsLoadbalancingLogged)
			{
				return;
			}
			DateTime now = _queueFacade.DataSourceProvider.GetDataSource(session.DataSourceName).GetDataSourceTime();
			long memberFlags = 0L;
			if (LoadBalanceMemberType == Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User)
			{
				memberFlags = FlagUtility.SetFlag(memberFlags, DatabaseFlags.LoadBalancingLogFlags.LBL_OBJECT_MEMBER, value: true);
			}
			else if (LoadBalanceMemberType == Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Group)
			{
				memberFlags = FlagUtility.SetFlag(memberFlags, DatabaseFlags.LoadBalancingLogFlags.LBL_USERGROUP_MEMBER, value: true);
			}
			else if (LoadBalanceMemberType == Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role)
			{
				memberFlags = FlagUtility.SetFlag(memberFlags, DatabaseFlags.LoadBalancingLogFlags.LBL_ROLE_MEMBER, value: true);
			}
			// A reassignment writes a single entry with no member ID and returns, ignoring both ID
			// lists.
			if (operation == Meldanix.Workflow.LoadBalancer.LoadBalancingOperations.Reassignment)
			{
				long addFlags = FlagUtility.SetFlag(memberFlags, DatabaseFlags.LoadBalancingLogFlags.LBL_REASSIGNMENT, value: true);
				_queueFacade.TransactionLogService.CreateEntryWithSpecDate(session, LifeCycleID, ID, workItem.ID, workItem.ClassID, workItem.WorkItemType, now, ObjectType.LoadBalancingLogEntry, 0L, string.Empty, 0L, 0L, addFlags, string.Empty, false);
				return;
			}
			// Otherwise one entry is written per positive added ID and then one per positive
			// removed ID. Zero or negative IDs and null lists are skipped.
			if (addedAssignments != null)
			{
				long addAssignmentFlags = FlagUtility.SetFlag(memberFlags, DatabaseFlags.LoadBalancingLogFlags.LBL_ADD_ASSIGNMENT, value: true);
				foreach (long addedAssignment in addedAssignments)
				{
					if (addedAssignment > 0)
					{
						_queueFacade.TransactionLogService.CreateEntryWithSpecDate(session, LifeCycleID, ID, workItem.ID, workItem.ClassID, workItem.WorkItemType, now, ObjectType.LoadBalancingLogEntry, 0L, string.Empty, addedAssignment, 0L, addAssignmentFlags, string.Empty, false);
					}
				}
			}
			if (removedAssignments == null)
			{
				return;
			}
			long removeAssignmentFlags = FlagUtility.SetFlag(memberFlags, DatabaseFlags.LoadBalancingLogFlags.LBL_REMOVE_ASSIGNMENT, value: true);
			foreach (long removedAssignment in removedAssignments)
			{
				if (removedAssignment > 0)
				{
					_queueFacade.TransactionLogService.CreateEntryWithSpecDate(session, LifeCycleID, ID, workItem.ID, workItem.ClassID, workItem.WorkItemType, now, ObjectType.LoadBalancingLogEntry, 0L, string.Empty, removedAssignment, 0L, removeAssignmentFlags, string.Empty, false);
				}
			}
		}

		/// <summary>
		/// Refuses items while the life cycle is disabled. Validates the item by type, rejects
		/// inactive items, items already in this queue and parent items being moved, and returns a
		/// result code for those cases instead of throwing.
		/// </summary>
		public AddWorkItemResult AddWorkItem(ISession session, IWorkItem workItem, AddWorkItemSettings addItemToQueueSettings)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			Guard.VerifyArgumentNotNull(addItemToQueueSettings, "addItemToQueueSettings");
			if (LifeCycle.IsDisabled)
			{
				throw new InvalidOperationException(string.Format("Cannot add work item {0} to queue [{1}] {2} in disabled life cycle [{3}] {4}", workItem.IdentificationStringShort, ID, Name, LifeCycle.ID, LifeCycle.Name));
			}
			IWorkflowTrace workflowTrace = _queueFacade.WorkflowTraceProvider.GetWorkflowTrace(session);
			AddWorkItemResult addWorkItemResult = AddWorkItemResult.Success;
			if (workItem.WorkItemType == WorkItemType.UnityLifeCycle)
			{
				// Unity life-cycle items get contentclassnum copied from baseclassid, and adding
				// fails when that value is 0.
				workItem["contentclassnum"] = Convert.ToInt64(workItem["baseclassid"]);
				if (Convert.ToInt64(workItem["contentclassnum"]) == 0)
				{
					throw new InvalidOperationException("Class id(contentclassnum) cannot be  0 while adding to workitemlc table.");
				}
			}
			else if (workItem.WorkItemType == WorkItemType.Document)
			{
				// Existence of a document is checked with document-query security overridden, so a
				// user lacking rights to the document does not cause a false "does not exist"
				// error.
				using (session.Security.OverrideDocumentQuerySecurityChecks())
				{
					if (Meldanix.Core.Document.FromID((Meldanix.Core.Session)session, workItem.ID) == null)
					{
						throw new InvalidOperationException(string.Format("The document # {0} does not exist", workItem.ID));
					}
				}
			}
			if (!workItem.IsActive)
			{
				workflowTrace.Write(WorkflowTraceLevel.Information, string.Format("Item {0} is not Active and cannot be added to queue {1}", workItem.IdentificationStringShort, this));
				addWorkItemResult = AddWorkItemResult.Failure_ItemIsNotActive;
			}
			else
			{
				IWorkItemInQueue workItemInQueue = GetWorkItem(session, workItem);
				// The item counts as moving when it has a previous queue; moving into the queue it
				// is already in is refused.
				bool isMove = workItemInQueue.PreviousQueue != null;
				if (isMove && workItemInQueue.PreviousQueue.ID == ID)
				{
					workflowTrace.Write(WorkflowTraceLevel.Information, string.Format("Can't Add Work Item {0} to Lifecycle Id {1} Queue {2} (already in Queue)", workItem.IdentificationStringShort, LifeCycleID, this));
					addWorkItemResult = AddWorkItemResult.Failure_ItemAlreadyInLifeCycle;
				}
				else if (isMove && workItemInQueue.IsParentItem)
				{
					addWorkItemResult = AddWorkItemResult.Failure_ItemHasChildren;
				}
				else
				{
					// OnEntry runs before Persist, so this queue's count does not include the item
					// yet; the watermark arithmetic in OnEntry relies on that.
					OnEntry(session, workItem);
					// The previous queue is cast to this class to call OnExit. Its rules-based
					// assignments are then removed, and standard ones too unless
					// KeepUserAssignments is set.
					if (isMove)
					{
						((Queue)workItemInQueue.PreviousQueue).OnExit(session, workItem);
						bool removeStandardAssignments = !addItemToQueueSettings.KeepUserAssignments;
						workItemInQueue.PreviousQueue.RemoveAllWorkItemRulesBasedLoadBalancingAssignments(session, workItem, removeStandardAssignments);
					}
					// Load balancing runs before Persist, so the assignments are saved along with
					// the move.
					workItemInQueue.LoadBalance(true);
					// An explicit entry time from the settings wins; otherwise the data source's
					// current time is used.
					if (addItemToQueueSettings.EntryDateTime.HasValue)
					{
						workItemInQueue.TransitionDateTime = addItemToQueueSettings.EntryDateTime.Value;
					}
					else
					{
						workItemInQueue.TransitionDateTime = _queueFacade.DataSourceProvider.GetDataSource(DataSourceName).GetDataSourceTime();
					}
					// After Persist, the exit log on the previous queue and the entry log here see
					// counts that already reflect the move, which UpdateQueueWatermarkLog relies
					// on.
					workItemInQueue.Persist(isMove);
					if (isMove)
					{
						workItemInQueue.PreviousQueue.LogWorkItemExitingQueue(session, workItem, this);
						workflowTrace.Write(WorkflowTraceLevel.All, string.Format("Moving work item {0} from queue {1} to {2}", workItem.IdentificationStringShort, workItemInQueue.PreviousQueue, this));
					}
					LogWorkItemEnteringQueue(session, workItem);
					ISuspendedTask suspendedTask = null;
					// Approval queues hand the item to approval processing; all others run the
					// load-balancing and optional system-work task lists.
					if (this is IApprovalQueue)
					{
						IApprovalQueueImpl approvalQueueImpl = _queueFacade.ApprovalQueueImplProvider.CreateApprovalQueueImpl(this);
						suspendedTask = SuspendedAddToApprovalQueue.Process(session, approvalQueueImpl, workItem, addItemToQueueSettings);
					}
					else
					{
						suspendedTask = ExecuteLoadBalanceAndSystemWorkTaskLists(session, workItem, addItemToQueueSettings.ExecuteSystemWork, addItemToQueueSettings.AllowedSuspendedTaskTypes, addItemToQueueSettings.ScopedPropertyBag).SuspendedTask;
					}
					// A suspended task replaces the plain success result so the caller can resume
					// it.
					if (suspendedTask != null)
					{
						addWorkItemResult = new AddWorkItemResult(suspendedTask);
					}
				}
			}
			return addWorkItemResult;
		}

		/// <summary>
		/// Called after Persist, so the watermark update sees a count that already includes the
		/// item.
		/// </summary>
		private void LogWorkItemEnteringQueue(ISession session, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			_queueFacade.WorkflowTraceProvider.GetWorkflowTrace(session).Write(string.Format("QueueEntryLogging Queue {0} Item {1}", this, workItem.IdentificationStringLong));
			_queueFacade.WorkflowLogService.LogEntryToQueue(session, this, workItem);
			UpdateQueueWatermarkLog(session, workItem, increasing: true);
		}

		public void LogWorkItemExitingQueue(ISession session, IWorkItem workItem, IQueue nextQueue)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			Guard.DoNotVerify(nextQueue);
			IWorkflowTrace workflowTrace = _queueFacade.WorkflowTraceProvider.GetWorkflowTrace(session);
			if (nextQueue == null)
			{
				workflowTrace.Write(string.Format("QueueExitLogging Queue {0} Item {1}", this, workItem.IdentificationStringLong));
			}
			else
			{
				workflowTrace.Write(string.Format("QueueExitLogging Queue {0} Item {1} Next {2}", this, workItem.IdentificationStringLong, nextQueue));
			}
			_queueFacade.WorkflowLogService.LogExitFromQueue(session, this, nextQueue, workItem);
			UpdateQueueWatermarkLog(session, workItem, increasing: false);
		}

		/// <summary>
		/// Writes watermark crossing entries after an item has entered (increasing) or left. It
		/// recounts every item, ignoring security keywords. Entries get code 1 on the way up and 2
		/// on the way down.
		/// </summary>
		private void UpdateQueueWatermarkLog(ISession session, IWorkItem workItem, bool increasing)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			if (!UseLowWatermark && !UseHighWatermark)
			{
				return;
			}
			long workItemCount = GetWorkItemCount(session, new QueueQuerySettings
			{
				ListType = QueueQueryListType.All,
				RespectSecurityKeywords = false
			});
			if (UseLowWatermark)
			{
				long propertyAsLong = Properties.GetPropertyAsLong("QueueLowWaterMark");
				if (increasing)
				{
					// Low mark: entering logs when the count reaches the mark, so with a mark of 5
					// the fifth item logs. Leaving logs when the count drops to mark - 1, such as
					// 5 to 4, or when both count and mark are 0.
					if (workItemCount == propertyAsLong)
					{
						_queueFacade.TransactionLogService.CreateEntry(session, LifeCycleID, ID, null, ObjectType.QueueWatermarkLimit, 0L, Name, propertyAsLong, workItem.ID, 1u);
					}
				}
				else if (workItemCount == propertyAsLong - 1 || (workItemCount == 0 && propertyAsLong == 0))
				{
					_queueFacade.TransactionLogService.CreateEntry(session, LifeCycleID, ID, null, ObjectType.QueueWatermarkLimit, 0L, Name, propertyAsLong, workItem.ID, 2u);
				}
			}
			if (!UseHighWatermark)
			{
				return;
			}
			long propertyAsLong2 = Properties.GetPropertyAsLong("QueueHighWaterMark");
			if (increasing)
			{
				// High mark: entering logs when the count first goes past the mark, 10 to 11 for a
				// mark of 10. Leaving logs when it comes back down to the mark, 11 to 10.
				if (workItemCount == propertyAsLong2 + 1)
				{
					_queueFacade.TransactionLogService.CreateEntry(session, LifeCycleID, ID, null, ObjectType.QueueHighWatermarkLimit, 0L, Name, propertyAsLong2, workItem.ID, 1u);
				}
			}
			else if (workItemCount == propertyAsLong2)
			{
				_queueFacade.TransactionLogService.CreateEntry(session, LifeCycleID, ID, null, ObjectType.QueueHighWatermarkLimit, 0L, Name, propertyAsLong2, workItem.ID, 2u);
			}
		}

		/// <summary>
		/// This runs before the item is persisted into this queue, so the item is not counted yet
		/// and one is added. With a count of 4 and a low mark of 5, newCount is 5 and
		/// LowWatermarkMet fires. With a count of 10 and a high mark of 10, newCount is 11 and
		/// HighWatermarkExceeded fires.
		/// </summary>
		protected virtual void OnEntry(ISession session, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			if (!UseLowWatermark && !UseHighWatermark)
			{
				return;
			}
			long workItemCount = GetWorkItemCount(session, new QueueQuerySettings
			{
				ListType = QueueQueryListType.All,
				RespectSecurityKeywords = false
			});
			long newCount = workItemCount + 1;
			long lowWatermark = Properties.GetPropertyAsLong("QueueLowWaterMark");
			long highWatermark = Properties.GetPropertyAsLong("QueueHighWaterMark");
			// Returns early unless an enabled watermark is hit. If both could match, the
			// high-watermark check below runs first and wins.
			if ((newCount != lowWatermark || !UseLowWatermark) && (newCount != highWatermark + 1 || !UseHighWatermark))
			{
				return;
			}
			WatermarkHitTypes watermarkHitTypes = WatermarkHitTypes.None;
			if (newCount == highWatermark + 1)
			{
				watermarkHitTypes = WatermarkHitTypes.HighWatermarkExceeded;
			}
			else if (newCount == lowWatermark)
			{
				watermarkHitTypes = WatermarkHitTypes.LowWatermarkMet;
			}
			WatermarkLimitReachedEvent watermarkLimitReachedEvent = new WatermarkLimitReachedEvent(session, workItem, this, newCount, watermarkHitTypes);
			WorkflowEvent.ExecuteQueueEvent(session, workItem, new TaskExecutorSettings(), this, (QueueWorkflowEventCategory)watermarkLimitReachedEvent.WorkflowEventCategory, watermarkLimitReachedEvent.Callback);
		}

		/// <summary>
		/// AddWorkItem calls this on the previous queue before Persist, so the item is still
		/// counted here and one is taken away. With a count of 5 and a low mark of 5, newCount is 4
		/// and LowWatermarkExceeded fires. With a count of 11 and a high mark of 10, newCount is 10
		/// and HighWatermarkMet fires.
		/// </summary>
		public virtual void OnExit(ISession session, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			// The item-left event is raised on every exit, before and regardless of the watermark
			// checks.
			ItemLeftQueueEvent itemLeftQueueEvent = new ItemLeftQueueEvent(session, workItem, this);
			WorkflowEvent.ExecuteQueueEvent(session, workItem, new TaskExecutorSettings(), this, (QueueWorkflowEventCategory)itemLeftQueueEvent.WorkflowEventCategory, itemLeftQueueEvent.Callback);
			if (!UseLowWatermark && !UseHighWatermark)
			{
				return;
			}
			long workItemCount = GetWorkItemCount(session, new QueueQuerySettings
			{
				ListType = QueueQueryListType.All,
				RespectSecurityKeywords = false
			});
			long newCount = workItemCount - 1;
			long lowWatermark = Properties.GetPropertyAsLong("QueueLowWaterMark");
			long highWatermark = Properties.GetPropertyAsLong("QueueHighWaterMark");
			// If both could match, the high watermark is checked first below and wins.
			if ((newCount != lowWatermark - 1 || !UseLowWatermark) && (newCount != highWatermark || !UseHighWatermark))
			{
				return;
			}
			WatermarkHitTypes watermarkHitTypes = WatermarkHitTypes.None;
			if (newCount == highWatermark)
			{
				watermarkHitTypes = WatermarkHitTypes.HighWatermarkMet;
			}
			else if (newCount == lowWatermark - 1)
			{
				watermarkHitTypes = WatermarkHitTypes.LowWatermarkExceeded;
			}
			WatermarkLimitReachedEvent watermarkLimitReachedEvent = new WatermarkLimitReachedEvent(session, workItem, this, newCount, watermarkHitTypes);
			WorkflowEvent.ExecuteQueueEvent(session, workItem, new TaskExecutorSettings(), this, (QueueWorkflowEventCategory)watermarkLimitReachedEvent.WorkflowEventCategory, watermarkLimitReachedEvent.Callback);
		}

		/// <summary>
		/// Every category is supported except assignment changes on queues without rules-capable
		/// balancing (None or MatchKeywordToUserName) and ownership changes when the life cycle has
		/// no ownership.
		/// </summary>
		public bool SupportsEventCategory(QueueWorkflowEventCategory category)
		{
			bool result = true;
			if (category == QueueWorkflowEventCategory.ItemAssignmentHasChanged && (LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.None || LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.MatchKeywordToUserName))
			{
				result = false;
			}
			if (category == QueueWorkflowEventCategory.OwnershipHasChanged && !LifeCycle.SupportsOwnership)
			{
				result = false;
			}
			return result;
		}

		public bool IsWorkItemAssignedToUser(ISession session, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "workItem");
			bool result = false;
			// Queues without load balancing treat every item as assigned to every user.
			if (!IsLoadBalanced)
			{
				result = true;
			}
			else
			{
				IEnumerable<long> assignmentIDs = GetAssignmentIDs(session, workItem);
				if (LoadBalanceMemberType == Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User)
				{
					// User members match the session user's ID directly. Group and role members
					// match when any assigned group or role contains the session user. Any other
					// member type yields false.
					result = assignmentIDs.Where((long item) => item == session.UserID).Count() != 0;
				}
				else if (LoadBalanceMemberType == Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Group)
				{
					foreach (long item2 in assignmentIDs)
					{
						if (_queueFacade.CachedUserInfoProvider.GetUserInfoByUserGroup(session, item2).Find(session.UserID) != null)
						{
							result = true;
							break;
						}
					}
				}
				else if (LoadBalanceMemberType == Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role)
				{
					foreach (long item3 in assignmentIDs)
					{
						if (_queueFacade.RoleProvider.GetRole(session.DataSourceName, item3).GetUsersInfo().Find(session.UserID) != null)
						{
							result = true;
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Chooses the folder template for related documents. The session's display info is reset
		/// when it belongs to another queue. A positive session value is used; other values fall
		/// back to the queue's template, except -2, which blocks the fallback. Session 0 with queue
		/// template 15 gives 15; session -2 gives null.
		/// </summary>
		protected IFolderTemplate GetRelatedDocumentFolderTemplate(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			FolderTemplate folderTemplate = null;
			IRelatedItemsDisplayInfo relatedItemsDisplayInfo = _queueFacade.SessionCache.GetRelatedItemsDisplayInfo(session);
			if (relatedItemsDisplayInfo.QueueID != ID)
			{
				relatedItemsDisplayInfo.Reset();
			}
			long folderTemplateID = relatedItemsDisplayInfo.FolderTemplateID;
			if (folderTemplateID <= 0 && folderTemplateID != -2 && FolderTemplateID > 0)
			{
				folderTemplateID = FolderTemplateID;
			}
			if (folderTemplateID > 0)
			{
				folderTemplate = FolderTemplate.GetFolderTemplates(session.DataSourceName).Find(folderTemplateID);
			}
			return folderTemplate;
		}

		/// <summary>
		/// Only Meldanix.Core.Document results go to the template; any other item is traced and
		/// left out. The results are read with the non-generic IEnumerator MoveNext and Current.
		/// </summary>
		protected IEnumerable<IWorkItem> ApplyTemplate(ISession session, IRelatedWorkItemResults docResults, IFolderTemplate folderTemplate)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(docResults, "docResults");
			Guard.VerifyArgumentNotNull(folderTemplate, "folderTemplate");
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(docResults, "docResults");
			Guard.VerifyArgumentNotNull(folderTemplate, "folderTemplate");
			DocumentList documents = new DocumentList();
			if (docResults != null)
			{
				IWorkflowTrace workflowTrace = Trace.WorkflowTrace.GetWorkflowTrace(session);
				while (((System.Collections.IEnumerator)docResults).MoveNext())
				{
					if (docResults.Current is Meldanix.Core.Document item)
					{
						documents.Add(item);
					}
					else
					{
						workflowTrace.Write(WorkflowTraceLevel.Medium, "Exclude non-Document " + docResults.Current.IdentificationStringShort + " from Folder Template");
					}
				}
			}
			return ((FolderTemplate)folderTemplate).GetDocuments((Meldanix.Core.Session)session, documents, false);
		}

		public IDocumentQuery CreateDocumentQuery(ISession session, QueueQuerySettings settings)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(settings, "settings");
			// Only document life cycles are allowed, and the subclass strategy must produce a
			// DocumentWorkItemQuery for the cast to succeed.
			if (LifeCycle.WorkItemType != WorkItemType.Document)
			{
				throw new Exception("Unable to generate DocumentQuery for a non-document based queues");
			}
			return ((Meldanix.Workflow.Core.WorkItemQuery.Query.DocumentWorkItemQuery)CreateWorkItemQuery(session, settings)).DocumentQuery;
		}

		/// <summary>
		/// Gathers every task list reachable from this queue: the three defaults, the session
		/// user's ad hoc lists, timer lists, each transition's pre, post and rule true/false lists,
		/// and any subclass extras. Nulls are removed; duplicates are kept.
		/// </summary>
		public ICoreObjectList<ITaskList> GetDescendantTaskLists(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			List<ITaskList> list = new List<ITaskList>(new ITaskList[3] { SystemWorkTaskList, UserWorkTaskList, LoadBalancingWorkTaskList });
			list.AddRange(GetAdHocUserTasks(session));
			list.AddRange(from o in GetTimers()
				select o.TaskList);
			foreach (ITransition transition in Transitions)
			{
				if (transition.PreTransitionTaskList != null)
				{
					list.Add(transition.PreTransitionTaskList);
				}
				if (transition.PostTransitionTaskList != null)
				{
					list.Add(transition.PostTransitionTaskList);
				}
				if (transition.Rule != null)
				{
					list.Add(transition.Rule.OnTrueTaskList);
					list.Add(transition.Rule.OnFalseTaskList);
				}
			}
			list.AddRange(GetDescendantTaskListsOverride(session));
			return new CoreObjectList<ITaskList>(from o in list
				where o != null
				select o);
		}

		/// <summary>
		/// Subclasses add queue-specific task lists here; the base class adds none.
		/// </summary>
		protected virtual IEnumerable<ITaskList> GetDescendantTaskListsOverride(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			return Enumerable.Empty<ITaskList>();
		}

		/// <summary>
		/// The "[ID] Name" form is what the trace and exception messages in this class print for
		/// the queue.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[{0}] {1}", ID, Name);
		}
	}
}
