#region

using System;

using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WFLogs;

#endregion

namespace Meldanix.Workflow.Core
{
	using static Meldanix.Workflow.Shared.FlagUtility;
	#region LoadBalancer

	namespace LoadBalancer
	{
		using System.Collections.Generic;
		using System.Linq;

		using Meldanix.Common;
		using Meldanix.Common.Core;
		using Meldanix.Core;
		using Meldanix.Providers;
		using Meldanix.Workflow.Core.Trace;
		using Meldanix.Workflow.Data;
		using Meldanix.Workflow.LoadBalancer;
		using Meldanix.Workflow.Shared;
		using Guard = Meldanix.Workflow.Shared.Guard;

		/// <summary>
		/// Lazily loads and caches one queue's load-balancing setup. Each part is built at most
		/// once per instance under a shared lock using double-checked null tests; nothing here
		/// clears the caches, so later configuration changes are not picked up by an existing
		/// instance.
		/// </summary>
		internal class QueueLoadBalanceConfiguration : IQueueLoadBalanceConfiguration
		{
			#region Data Members

			private readonly IQueue _queue;

			private readonly IQueueLoadBalanceDataAccess _dataAccess;

			private readonly ISystemPropertiesProvider _systemPropertiesProvider;

			private readonly ICachedUserInfoProvider _cachedUserInfoProvider;

			private readonly ICachedUserGroupInfoProvider _cachedUserGroupInfoProvider;

			private readonly IRoleProvider _roleProvider;

			private readonly object _lock = new object();

			private Dictionary<long, ICoreObjectList<IUserInfo>> _memberUsersByInst;

			private ICoreObjectList<IUserGroupInfo> _memberUserGroupList;

			private ICoreObjectList<IRole> _memberRoleList;

			private ILoadBalanceSetting _defaultRecipient;

			private IEnumerable<ILoadBalanceSetting> _settings;

			/// <summary>
			/// Dictionary key holding the unfiltered member list across all institutions.
			/// </summary>
			private const long AllInstitutions = -1;
			#endregion

			#region Constructors and Finalizers

			public QueueLoadBalanceConfiguration(
				IQueue queue,
				IQueueLoadBalanceDataAccess dataAccess,
				ISystemPropertiesProvider systemPropertiesProvider,
				ICachedUserInfoProvider cachedUserInfoProvider,
				ICachedUserGroupInfoProvider cachedUserGroupInfoProvider,
				IRoleProvider roleProvider)
			{
				Guard.VerifyArgumentNotNull(queue, "queue");
				Guard.VerifyArgumentNotNull(dataAccess, "dataAccess");
				Guard.VerifyArgumentNotNull(systemPropertiesProvider, "systemPropertiesProvider");
				Guard.VerifyArgumentNotNull(cachedUserInfoProvider, "cachedUserInfoProvider");
				Guard.VerifyArgumentNotNull(cachedUserGroupInfoProvider, "cachedUserGroupInfoProvider");
				Guard.VerifyArgumentNotNull(roleProvider, "roleProvider");
				_queue = queue;
				_dataAccess = dataAccess;
				_systemPropertiesProvider = systemPropertiesProvider;
				_cachedUserInfoProvider = cachedUserInfoProvider;
				_cachedUserGroupInfoProvider = cachedUserGroupInfoProvider;
				_roleProvider = roleProvider;
			}
			#endregion

			public ILoadBalanceSetting DefaultRecipient
			{
				get
				{
					EnsureSettingsLoaded();

					return _defaultRecipient;
				}
			}

			public IEnumerable<ILoadBalanceSetting> Settings
			{
				get
				{
					EnsureSettingsLoaded();

					return _settings;
				}
			}

			/// <summary>
			/// Returns the load-balanced member users visible to the session's user. Throws if the
			/// session is null; the session must be a Session instance because of the cast below.
			/// </summary>
			public ICoreObjectList<IUserInfo> GetLoadBalancedMemberUsers(ISession sessionIn)
			{
				Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
				Session session = (Session)sessionIn;
				SystemProperties systemProperties = SystemProperties.GetSystemProperties(session.DataSourceName);
				bool isMultiInstitution = systemProperties.InstitutionLevel > InstitutionLevel.None;
				bool isAdminUserMode = isMultiInstitution && !session.User.Settings.InstitutionalSuperUser;

				// The member lists are cached once per instance, but the institution split depends
				// on the first caller's session: if the data source is not multi-institution when
				// first loaded, only the AllInstitutions entry exists.
				if (_memberUsersByInst == null)
				{
					lock (_lock)
					{
						if (_memberUsersByInst == null)
						{
							var allInstitutions = new Dictionary<long, ICoreObjectList<IUserInfo>>();

							IEnumerable<long> loadBalancedUsers = _dataAccess.GetLoadBalancedUsers(
								_queue.DataSourceName,
								_queue.ID,
								_queue.IsUnityLifeCycle);

							_systemPropertiesProvider.GetSystemProperties(_queue.DataSourceName);

							ICoreObjectList<IUserInfo> userInfos = _cachedUserInfoProvider.GetUserInfos(_queue.DataSourceName);

							CoreObjectList<IUserInfo> users = new CoreObjectList<IUserInfo>();

							foreach (long userId in loadBalancedUsers)
							{
								IUserInfo user = userInfos.Find(userId);
								// Users missing from the cached user infos or flagged as deleted
								// are dropped silently, so the returned count can be smaller than
								// the number of stored IDs.
								if (user != null && !user.IsDeleted)
								{
									users.Add(user);

									if (isMultiInstitution)
									{
										if (!allInstitutions.ContainsKey(user.InstitutionID))
										{
											allInstitutions[user.InstitutionID] = new CoreObjectList<IUserInfo>();
										}

										((CoreObjectList<IUserInfo>)allInstitutions[user.InstitutionID]).Add(user);
									}
								}
							}

							// Keyed by -1 so it cannot collide with a real institution ID; every
							// later lookup relies on this entry always being present once the
							// cache is built.
							allInstitutions[AllInstitutions] = users;
							// Assigned only after the dictionary is fully populated, so a thread
							// that skips the lock never sees a partly built map.
							_memberUsersByInst = allInstitutions;
						}
					}
				}

				// The warning is written on every call while the configured list is empty, not
				// only when the cache is first built.
				if (!_memberUsersByInst[AllInstitutions].HasItems())
				{
					WorkflowTrace.GetWorkflowTrace(session).Write(
						WorkflowTraceLevel.Warning,
						"No load balancing users configured for queue: " + _queue.ToIDNameString());
				}

				// A session without institutional super-user rights on a multi-institution data
				// source sees only members of its own institution; an institution with no members
				// gets a fresh empty list rather than an exception.
				if (isAdminUserMode)
				{
					if (!_memberUsersByInst.ContainsKey(session.User.InstitutionID))
					{
						return new CoreObjectList<IUserInfo>();
					}

					return _memberUsersByInst[session.User.InstitutionID];
				}

				return _memberUsersByInst[AllInstitutions];
			}

			/// <summary>
			/// Returns the user groups configured for load balancing on this queue, skipping IDs
			/// not found in the cached group infos. The result is cached after the first call and
			/// shared by all callers.
			/// </summary>
			public ICoreObjectList<IUserGroupInfo> GetLoadBalancedMemberUserGroups(ISession session)
			{
				Guard.VerifyArgumentNotNull(session, "session");

				if (_memberUserGroupList == null)
				{
					lock (_lock)
					{
						if (_memberUserGroupList == null)
						{
							IEnumerable<long> userGroupIds = _dataAccess.GetLoadBalancedUserGroups(_queue.DataSourceName, _queue.ID, _queue.IsUnityLifeCycle);
							CoreObjectList<IUserGroupInfo> returnList = new CoreObjectList<IUserGroupInfo>();
							// Group infos come from the caller's data source, while the IDs are
							// read from the queue's data source.
							ICoreObjectList<IUserGroupInfo> userGroupInfos = _cachedUserGroupInfoProvider.GetUserGroupInfos(session.DataSourceName);
							foreach (long userGroupId in userGroupIds)
							{
								IUserGroupInfo usergroup = userGroupInfos.Find(userGroupId);
								if (usergroup != null)
								{
									returnList.Add(usergroup);
								}
							}

							_memberUserGroupList = returnList;
						}
					}
				}

				if (!_memberUserGroupList.HasItems())
				{
					WorkflowTrace.GetWorkflowTrace(session).Write(
						WorkflowTraceLevel.Warning,
						"No load balancing users configured for queue: " + _queue.ToIDNameString());
				}

				return _memberUserGroupList;
			}

			/// <summary>
			/// Returns the roles configured for load balancing on this queue, skipping IDs the role
			/// provider does not resolve. Cached after the first call.
			/// </summary>
			public ICoreObjectList<IRole> GetLoadBalancedMemberRoles(ISession session)
			{
				Guard.VerifyArgumentNotNull(session, "session");

				if (_memberRoleList == null)
				{
					lock (_lock)
					{
						if (_memberRoleList == null)
						{
							IEnumerable<long> rolesIds = _dataAccess.GetLoadBalancedRoles(_queue.DataSourceName, _queue.ID, _queue.IsUnityLifeCycle);

							CoreObjectList<IRole> returnList = new CoreObjectList<IRole>();
							foreach (long roleId in rolesIds)
							{
								IRole role = _roleProvider.GetRole(_queue.DataSourceName, roleId);
								if (role != null)
								{
									returnList.Add(role);
								}
							}

							_memberRoleList = returnList;
						}
					}
				}

				if (!_memberRoleList.HasItems())
				{
					WorkflowTrace.GetWorkflowTrace(session).Write(
						WorkflowTraceLevel.Warning,
						"No load balancing roles configured for queue: " + _queue.ToIDNameString());
				}

				return _memberRoleList;
			}

			/// <summary>
			/// Loads the default recipient and settings together on first access. _settings acts as
			/// the loaded flag, so _defaultRecipient is written before it; a reader that sees
			/// non-null _settings also finds the recipient set.
			/// </summary>
			private void EnsureSettingsLoaded()
			{
				if (_settings == null)
				{
					lock (_lock)
					{
						if (_settings == null)
						{
							_defaultRecipient = _dataAccess.GetDefaultRecipientInfoForQueue(
								_queue.DataSourceName,
								_queue.ID,
								_queue.LoadBalanceType);

							// Manual load balancing has no per-member settings, so an empty
							// sequence is stored instead of null; this also keeps the loaded flag
							// set and stops a reload on every access.
							if (_queue.LoadBalanceType != LoadBalanceType.Manual)
							{
								_settings = _dataAccess.GetLoadBalanceSettingsForQueue(_queue.DataSourceName, _queue.ID, _queue.LoadBalanceType);
							}
							else
							{
								_settings = Enumerable.Empty<ILoadBalanceSetting>();
							}
						}
					}
				}
			}
		}
	}

	#endregion

	#region History

	#pragma warning disable 618

	namespace History
	{
		using Meldanix.Common;
		using Meldanix.Common.Core;
		using Meldanix.Core;
		using Guard = Meldanix.Workflow.Shared.Guard;

		#region LogItem

		/// <summary>
		/// Represents an OnBase WFLog entry.
		/// </summary>
		public class LogItem : CoreDataObjectContainerDataSourceBased<wflog>, ILogItem
		{
			/// <summary>
			/// Starts a new history row when a work item enters a queue. Entry user and time come
			/// from the session; exit time is set to the empty-time marker until the item leaves.
			/// </summary>
			internal LogItem(Session session, IQueue queue, IWorkItem workItem)
			{
				Guard.DoNotVerify(session);
				Guard.DoNotVerify(queue);
				Guard.DoNotVerify(workItem);

				_lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
				_lifeCycleService = ServiceProvider.GetRequiredService<ILifeCycleService>();

				LifeCycleID = queue.LifeCycleID;

				QueueID = queue.ID;

				dataObject.itemnum = workItem.ID;
				dataObject.contentclassnum = workItem.ClassID;
				dataObject.wfcontenttype = (long)workItem.WorkItemType;

				EntryUserID = session.User.ID;
				// Stored in the data source's time, normalized, so entries compare consistently
				// with other rows.
				EntryTime = session.DataSourceName.GetDataSourceTime().NormalizedDateTime;

				ExitTime = BelviZaEmptyTime.Value;
			}

			/// <summary>
			/// This constructor is to be used by Meldanix.Data only
			/// </summary>
			[Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
			public LogItem()
			{
				_lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
				_lifeCycleService = ServiceProvider.GetRequiredService<ILifeCycleService>();
			}

			/// <summary>
			/// Wraps an existing row read from the given data source; the data source name is
			/// needed for all later name and object lookups.
			/// </summary>
			public LogItem(string datasourcename, wflog dbo) : base(dbo)
			{
				Guard.DoNotVerify(datasourcename);
				Guard.DoNotVerify(dbo);

				_lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
				_lifeCycleService = ServiceProvider.GetRequiredService<ILifeCycleService>();

				DataSourceName = datasourcename;
			}

			#region Data Members

			private readonly ILifeCycleProvider _lifeCycleProvider;
			private readonly ILifeCycleService _lifeCycleService;

			private string _entryUserDisplayName;
			private string _exitUserDisplayName;
			#endregion

			/// <summary>
			/// Gets or sets the ID of the <see cref="ILifeCycle"/> that the work item was in.
			/// </summary>
			public long LifeCycleID
			{
				get
				{
					return dataObject.lcnum;
				}

				set
				{
					dataObject.lcnum = value;
				}
			}

			/// <summary>
			/// Gets the <see cref="ILifeCycle.NameLocalized"/> of the <see cref="ILifeCycle"/> this <see cref="ILogItem"/> references.
			/// </summary>
			/// <remarks>
			/// If the <see cref="ILifeCycle"/> does not exist, checks the Reporting Objects if available.
			/// </remarks>
			public string LifeCycleName
			{
				get
				{
					ILifeCycle lifeCycle = LifeCycle;
					if (lifeCycle != null)
					{
						return lifeCycle.NameLocalized;
					}
					// Falls back to the name recorded for a deleted life cycle, marked as deleted;
					// when none is recorded, the localized invalid-life-cycle text is returned.
					string nameForDeletedLifeCycle = _lifeCycleService.GetNameForDeletedLifeCycle(DataSourceName, dataObject.lcnum);
					return nameForDeletedLifeCycle.IsNullOrEmpty()
						? Strings.GetString("STR_RC_INVALIDLIFECYCLE")
						: $"{nameForDeletedLifeCycle} ({Strings.GetString("STR_RC_DELETED")})";
				}
			}

			/// <summary>
			/// Gets the <see cref="ILifeCycle"/> this <see cref="ILogItem"/> references.
			/// </summary>
			public ILifeCycle LifeCycle
			{
				get
				{
					return _lifeCycleProvider.GetLifeCycle(DataSourceName, dataObject.lcnum);
				}
			}

			/// <summary>
			/// Gets or sets the ID of the <see cref="IQueue"/> that the work item was in.
			/// </summary>
			public long QueueID
			{
				get
				{
					return dataObject.statenum;
				}

				set
				{
					dataObject.statenum = value;
				}
			}

			/// <summary>
			/// Gets the <see cref="IQueue.Name"/> of the <see cref="IQueue"/> this <see cref="ILogItem"/> references.
			/// </summary>
			/// <remarks>
			/// If the <see cref="IQueue"/> does not exist, checks the Reporting Objects if available.
			/// </remarks>
			public string QueueName
			{
				get
				{
					IQueue queue = Queue;
					if (queue != null)
					{
						return queue.NameLocalized;
					}
					// Same fallback as LifeCycleName: a deleted queue shows its recorded name with
					// a deleted marker, otherwise the invalid-queue text.
					string nameForDeletedQueue = ServiceProvider.GetRequiredService<IQueueService>().GetNameForDeletedQueue(DataSourceName, dataObject.statenum);
					return nameForDeletedQueue.IsNullOrEmpty()
						? Strings.GetString("STR_RC_INVALIDQUEUE")
						: $"{nameForDeletedQueue} ({Strings.GetString("STR_RC_DELETED")})";
				}
			}

			/// <summary>
			/// Gets the <see cref="IQueue"/> this <see cref="ILogItem"/> references.
			/// </summary>
			public IQueue Queue
			{
				get
				{
					return ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(DataSourceName, dataObject.statenum);
				}
			}

			/// <summary>
			/// Gets or sets the document ID of the work item.
			/// </summary>
			/// <exception cref="System.InvalidOperationException">The <see cref="ContentType"/> of the work
			/// item this <see cref="LogItem"/> references is not a document.</exception>
			public long DocumentID
			{
				get
				{
					// Only Document and WIPDocument rows hold a document ID; other work item types
					// throw instead of returning the item number.
					WorkItemType type = (WorkItemType)dataObject.wfcontenttype;
					if (type != WorkItemType.Document && type != WorkItemType.WIPDocument)
					{
						throw new InvalidOperationException(string.Format("Work Item ID {0} Type '{1}' is not a document", dataObject.itemnum, type));
					}
					return dataObject.itemnum;
				}
				set
				{
					// Setting a document ID also forces the content type to Document, overwriting
					// any previous type, including WIPDocument.
					dataObject.itemnum = value;
					dataObject.wfcontenttype = (long)WorkItemType.Document;
				}
			}

			/// <summary>
			/// Gets the ID of the <see cref="IWorkItem"/> this <see cref="ILogItem"/> references.
			/// </summary>
			public long ContentID => dataObject.itemnum;

			/// <summary>
			/// Gets the <see cref="IDocumentType.ID"/> of the <see cref="IDocumentType"/> that the <see cref="IWorkItem"/> was of.
			/// </summary>
			public long ClassID => dataObject.contentclassnum;

			/// <summary>
			/// Gets the <see cref="WorkItemType"/> of the <see cref="IWorkItem"/> this <see cref="ILogItem"/> references.
			/// </summary>
			public WorkItemType ContentType => (WorkItemType)dataObject.wfcontenttype;

			/// <summary>
			/// Gets or sets the ID of the <see cref="IUserInfo"/> that moved the <see cref="IWorkItem"/> into the <see cref="IQueue"/>.
			/// </summary>
			public long EntryUserID
			{
				get
				{
					return dataObject.usernum;
				}

				set
				{
					dataObject.usernum = value;
				}
			}

			/// <summary>
			/// Gets the <see cref="IUserInfo.DisplayName"/> of the <see cref="IUserInfo"/> that moved the <see cref="IWorkItem"/> into the <see cref="IQueue"/>.
			/// </summary>
			public string EntryUserDisplayName
			{
				get
				{
					// The display name is looked up once and cached; an unknown user caches an
					// empty string, so it is never looked up again, even if EntryUserID changes
					// later.
					if (_entryUserDisplayName == null)
					{
						var userInfo = CachedUserInfoProvider.GetCachedUserInfo(DataSourceName).Find(EntryUserID);
						_entryUserDisplayName = userInfo != null ? userInfo.DisplayName : string.Empty;
					}

					return _entryUserDisplayName;
				}
			}

			/// <summary>
			/// Gets or sets the time the <see cref="IWorkItem"/> entered the <see cref="IQueue"/>.
			/// </summary>
			/// <remarks>This value is in UTC.</remarks>
			public DateTime EntryTime
			{
				get
				{
					return dataObject.entrytime;
				}
				set
				{
					dataObject.entrytime = value;
				}
			}

			/// <summary>
			/// Gets or sets the time the <see cref="IWorkItem"/> exited the <see cref="IQueue"/>.
			/// </summary>
			/// <remarks>This value is in UTC.</remarks>
			public DateTime ExitTime
			{
				get
				{
					return dataObject.exittime;
				}
				set
				{
					dataObject.exittime = value;
				}
			}

			/// <summary>
			/// Gets or sets the ID of the <see cref="IUserInfo"/> that  moved the <see cref="IWorkItem"/> out of the <see cref="IQueue"/>.
			/// </summary>
			public long ExitUserID
			{
				get
				{
					return dataObject.exitusernum;
				}

				set
				{
					dataObject.exitusernum = value;
				}
			}

			/// <summary>
			/// Gets the <see cref="IUserInfo.DisplayName"/> of the <see cref="IUserInfo"/> that moved the <see cref="IWorkItem"/> out of the <see cref="IQueue"/>.
			/// </summary>
			public string ExitUserDisplayName
			{
				get
				{
					// Same one-time caching as the entry user name; changing ExitUserID after the
					// first read does not refresh it.
					if (_exitUserDisplayName == null)
					{
						var userInfo = CachedUserInfoProvider.GetCachedUserInfo(DataSourceName).Find(ExitUserID);
						_exitUserDisplayName = userInfo != null ? userInfo.DisplayName : string.Empty;
					}

					return _exitUserDisplayName;
				}
			}

			/// <summary>
			/// Gets or sets the ID of the <see cref="IQueue"/> the <see cref="IWorkItem"/> was moved to when it exited the <see cref="IQueue"/>.
			/// </summary>
			public long ToQueueID
			{
				get
				{
					return dataObject.statenumto;
				}

				set
				{
					dataObject.statenumto = value;
				}
			}

			/// <summary>
			/// Gets or sets the flags that provide additional data about the work item history item.
			/// </summary>
			public long Flags
			{
				get
				{
					return this.dataObject.flags;
				}

				set
				{
					this.dataObject.flags = value;
				}
			}

			/// <summary>
			/// Gets or sets whether the item was added to the queue by the Studio Task Processor.
			/// </summary>
			public bool AddedByStudio
			{
				get
				{
					return this.Flags.IsFlagSet(WorkflowLogFlags.WflogAddedByStudio);
				}

				set
				{
					this.Flags = this.Flags.SetFlag(WorkflowLogFlags.WflogAddedByStudio, value);
				}
			}

			/// <summary>
			/// Gets or sets whether the item was removed from the queue by the Studio Task Processor.
			/// </summary>
			public bool RemovedByStudio
			{
				get
				{
					return this.Flags.IsFlagSet(WorkflowLogFlags.WflogRemovedByStudio);
				}

				set
				{
					this.Flags = this.Flags.SetFlag(WorkflowLogFlags.WflogRemovedByStudio, value);
				}
			}

			/// <summary>
			/// Gets or sets the <see cref="FenteLor.wflog"/> data object being exposed by this class.
			/// </summary>
			/// <remarks>
			/// This is meant to be used internally only.
			/// </remarks>
			public FenteLor.wflog DataObject => dataObject;

			public override string ToString()
			{
				return string.Format(
					"LC {0} Q {1} Content: Id {2} Class {3} Type {4} Entry: Time '{5}' User {6} Exit: Time '{7}' User {8}",
					LifeCycleID,
					QueueID,
					ContentID,
					ClassID,
					ContentType,
					EntryTime,
					EntryUserID,
					ExitTime,
					ExitUserID);
			}

			/// <summary>
			/// Sets or clears every bit of value in the stored flags; a value with several bits
			/// changes them all together.
			/// </summary>
			public void SetFlag(long value, bool set)
			{
				Guard.DoNotVerify(value);

				if (set == true)
				{
					dataObject.flags |= value;
				}
				else
				{
					dataObject.flags &= (~value);
				}
			}
		}
		#endregion

		#region LogResults

		public class LogResults : DataObjectResults<LogItem>
		{
			#region Constructors and Finalizers

			public LogResults()
			{
			}
			#endregion
		}
		#endregion
	}
}
#pragma warning restore 618

	#endregion
