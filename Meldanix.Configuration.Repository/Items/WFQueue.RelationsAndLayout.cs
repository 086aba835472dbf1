using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.LoadBalancer;

namespace Meldanix.Configuration.Repository.Items
{
	using Core.Workflow.Common.Enumerations;

	/// <summary>
	/// An OnBase Workflow Queue
	/// </summary>
	public partial class WFQueue : RepositoryItem<Schema.lcstate>, ILifeCycleScope, IWFScope, ILifeCycleOrQueue, IUserGroupAccess, Common.Core.Repository.Items.IQueue, ISmallImage, ILargeImage, IItemDocumentation, IConfigReportItem, IItemConfigVersion
	{
		/// <summary>
		/// Gets all <see cref="WFTransition"/>s attached to this <see cref="WFQueue"/>. These
		/// transitions are queried by using <see cref="WFQueue.GetTransitionsAsync"/> (related to this queue). This means that if
		/// this queue is the target or source of another transition, the other transition will not appear in this list.
		/// </summary>
		public System.Threading.Tasks.Task<IEnumerable<WFTransition>> GetTransitionsAsync(System.Threading.CancellationToken cancellation)
		{
			return Repository.RelationshipManager.GetChildrenAsync<WFTransition>(this, RelationshipKeys.Workflow.Queue.Transition, cancellation);
		}

		/// <summary>
		/// Gets a list of events attached to this queue.
		/// </summary>
		public System.Threading.Tasks.Task<IEnumerable<WFEvent>> GetWorkflowEventsAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken))
		{
			return Repository.RelationshipManager.GetChildrenAsync<WFEvent>(this, RelationshipKeys.Workflow.Queue.WFEvent, cancellation);
		}

		/// <summary>
		/// Gives the list of document types that is respecting this queue's rights and security
		/// </summary>
		/// <remarks>It does not check hotlisted document types</remarks>
		public System.Threading.Tasks.Task<IEnumerable<DocumentType>> GetRespectSecurityKeywordsDocumentTypesAsync(System.Threading.CancellationToken cancellation)
		{
			return Repository.RelationshipManager.GetChildrenAsync<DocumentType>(this, RelationshipKeys.Workflow.Queue.DocumentType_SecurityKWs, cancellation);
		}

		/// <summary>
		/// The inbox filters appearing on the Recommended Filters folder for active queue items in the Workflow Document Retrieval Client.
		/// </summary>
		public IEnumerable<RepositoryItem> InboxFilters => AsyncUtils.RunSynchronously(() => GetInboxFiltersAsync(System.Threading.CancellationToken.None));

		/// <summary>
		/// The inbox filters appearing on the Recommended Filters folder for active queue items in the Workflow Document Retrieval Client.
		/// </summary>
		public System.Threading.Tasks.Task<IEnumerable<RepositoryItem>> GetInboxFiltersAsync(System.Threading.CancellationToken cancellation)
		{
			return this.Repository.RelationshipManager.GetChildrenAsync<RepositoryItem>(this, RelationshipKeys.Workflow.Queue.InboxFilters, cancellation);
		}

		/// <summary>
		/// Gets a copied, immutable list of user group i.e. "access control" objects related to this queue via the relationship key
		/// <see cref="RelationshipKeys.Workflow.Queue.UserGroup_UserGroupAccess"/> (queue as parent). This is checked for both life cycles and queues.
		/// </summary>
		/// <remarks>When editing, life cycle and queue user access may not be dependent on one another. Any life cycle access object that
		/// is displayed is may actually be in fact for this queue. All changes to access ( with persistence calls)  should be done through the
		/// <see cref="RelationshipKeys.Workflow.Queue.UserGroup_UserGroupAccess"/> relationship.</remarks>
		/// <returns>List of user group access settings that control access to this life cycle or queue</returns>
		public System.Threading.Tasks.Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(System.Threading.CancellationToken cancellation)
		{
			return this.Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.Workflow.Queue.UserGroup_UserGroupAccess, cancellation);
		}

		/// <summary>
		/// Get or set the small image ID returns. A value of <see langword="0"/> indicates there is no image.
		/// </summary>
		public long SmallImageID {
			// A value of 0 means no image.
			get { return dataObject.bitmapnum; }
			set {
				if (SetDataObjectProperty(dataObject.bitmapnum, value, v => dataObject.bitmapnum = v, BindingEventArgs.SmallImageID))
				{
					OnSmallImageIDChanged();
				}
			}
		}

		/// <summary>
		/// Get or set large image ID returns. A value of <see langword="0"/> indicates there is no image.
		/// </summary>
		public long LargeImageID {
		get { return dataObject.iconnum; }
		set {
				if (SetDataObjectProperty(dataObject.iconnum, value, v => dataObject.iconnum = v, BindingEventArgs.LargeImageID))
				{
					OnLargeImageIDChanged();
				}
			}
		}

		/// <summary>
		/// Gets a copied, immutable list of Workflow queue privileges  i.e. "access control" objects related to this queue via the relationship keys
		/// <see cref="RelationshipKeys.Workflow.Queue.User_UserPriv"/> and <see cref="RelationshipKeys.Workflow.Queue.UserGroup_UserGroupPriv"/>. This is checked for both life cycles and queues.
		/// </summary>
		/// <remarks>When editing, life cycle and queue user access may not be dependent on one another. Any life cycle access object that
		/// is displayed is may actually be in fact for this queue. All changes to access ( with persistence calls)  should be done through the
		/// <see cref="RelationshipKeys.Workflow.Queue.UserGroup_UserGroupAccess"/> relationship.</remarks>
		/// <returns>List of  queue privileges settings that control access to this queue via a user or user group</returns>
		public async System.Threading.Tasks.Task<IEnumerable<Helpers.UserOrGroupQueuePrivileges>> GetUserOrGroupQueuePrivilegesAsync(System.Threading.CancellationToken cancellation)
		{
			List<UserOrGroupQueuePrivileges> resultList = new List<UserOrGroupQueuePrivileges>();
			// User privileges are listed first, then user group privileges. Raw Element data is
			// converted once and written back into item.Data, so later calls find the converted
			// object and skip the conversion.
			foreach (var i in await Repository.RelationshipManager.GetChildrenValuesAsync(this, RelationshipKeys.Workflow.Queue.User_UserPriv, cancellation))
			{
				var item = i;
				if (item.Data is Element)
				{
					item.Data = await UserOrGroupQueuePrivileges.CreateAsync( Repository, RepositoryItemType.User, (Element) item.Data);
				}
				// The cast assumes Data is already a UserOrGroupQueuePrivileges whenever it is not
				// an Element.
				resultList.Add((UserOrGroupQueuePrivileges) item.Data);
			}

			foreach (var g in await Repository.RelationshipManager.GetChildrenValuesAsync(this, RelationshipKeys.Workflow.Queue.UserGroup_UserGroupPriv, cancellation))
			{
				var item = g;
				if (item.Data is Element)
				{
					item.Data = await UserOrGroupQueuePrivileges.CreateAsync(Repository, RepositoryItemType.UserGroup ,(Element)item.Data);
				}
				resultList.Add((UserOrGroupQueuePrivileges)item.Data);
			}
			return resultList;
		}

		/// <summary>
		/// Gets the typed load balance helper for the queue
		/// </summary>
		public LoadBalanceBase LoadBalancing
		{
			get
			{
				// The helper is rebuilt only when none exists yet or when the stored load balance
				// type no longer matches the queue's type. Otherwise the cached instance is
				// returned, so type-specific state survives repeated reads.
				if(_loadBalancing == null || _loadBalancing.LoadBalanceType != this.LoadBalanceType)
				{
					// elemtn is gotten every time to account for target database switches
					Element lb = GetElement("LoadBalance");

					// A queue without a "LoadBalance" element gets an empty one, so the helper
					// below is never built over null.
					if(lb == null)
					{
						// create and add a new one if the queue doesn't have one.
						lb = new Element();
						AddElement("LoadBalance", lb);
					}
					else if(this._loadBalancing != null)
					{
						// we are switching load balance types
						// clear the info element for each institutional configuration
						// since the load balance type has changed

						foreach(ItemID instID in LoadBalanceBase.GetConfiguredLBInstitutions(lb))
						{
							// Every configured institution keeps its entry, and only its "Info"
							// list is replaced with an empty one. Member and institution lists are
							// left intact.
							var inst = LoadBalanceBase.GetInstitutionElement(lb, instID);
							// Reset the info for each institutional configuration
							inst["Info"] = new ElementList("Info");
						}
					}

					// Unknown or None types fall through to the plain base helper, so the property
					// never returns null.
					switch((LoadBalanceType)this.LoadBalanceType)
					{
						case LoadBalanceType.InOrder:
							_loadBalancing = new LoadBalanceInOrder(this, lb);
							break;
						case LoadBalanceType.ShortestQueue:
							_loadBalancing = new LoadBalanceShortestQueue(this, lb);
							break;
						case LoadBalanceType.MatchKeywordToUserName:
							_loadBalancing = new LoadBalanceMatchKWtoUserName(this, lb);
							break;
						case LoadBalanceType.AllocatedPercentage:
							_loadBalancing = new LoadBalanceAllocatedPercentage(this, lb);
							break;
						case LoadBalanceType.Priority:
							_loadBalancing = new LoadBalancePriority(this, lb);
							break;
						case LoadBalanceType.KeywordBased:
							_loadBalancing = new LoadBalanceKeywordBased(this, lb);
							break;
						case LoadBalanceType.RulesBased:
							_loadBalancing = new LoadBalanceRulesBased(this, lb);
							break;
						default:
							_loadBalancing = new LoadBalanceBase(this, lb);
							break;
					}
				}

				return this._loadBalancing;
			}
		}

		/// <summary>
		/// Gets whether this queue is approval object or not
		/// </summary>
		public bool IsApprovalQueue
		{
			get
			{
				return this.dataObject.flags.IsFlagSet( QueueFlags.IS_OBJCT_LIST);
			}
		}
		/// <summary>
		/// Gets whether this queue is rule object or not
		/// </summary>
		public bool IsRuleQueue
		{
			get
			{
				return this.dataObject.flags.IsFlagSet( QueueFlags.IS_RULE_LIST);
			}
		}

		public bool IsGeneric
		{
			get
			{
				return this.dataObject.flags.IsFlagSet(QueueFlags.IS_GENERIC);
			}
		}


		/// <summary>
		/// Gets the X coordinate location of the top left corner of the queue for the workflow graphical layout shown in Configuration Guru
		/// </summary>
		public double X
		{
			get
			{
				Schema.lcxstate layout = this.GetDataObject<Schema.lcxstate>();
				// A queue without a layout row reads as position 0. The setters create the row on
				// first write, so reads never add data.
				if (layout != null)
				{
					return ConvertTC2WPFGraphicalUnits(layout.xpos);
				}
				return 0;
			}
			set
			{
				Schema.lcxstate layout = this.GetDataObject<Schema.lcxstate>();
				if(layout == null)
				{
					layout = new Schema.lcxstate();
					AddDataObject(layout);
				}
				SetDataObjectProperty(layout.xpos, ConvertWPF2TCGraphicalUnits(value), v => layout.xpos = v, BindingEventArgs.X);
			}
		}

		/// <summary>
		/// Gets the Y coordinate location of the top left corner of the queue for the workflow graphical layout shown in Configuration Guru
		/// </summary>
		public double Y
		{
			get
			{
				Schema.lcxstate layout = this.GetDataObject<Schema.lcxstate>();
				if (layout != null)
				{
					return ConvertTC2WPFGraphicalUnits(layout.ypos);
				}
				return 0;
			}
			set
			{
				Schema.lcxstate layout = this.GetDataObject<Schema.lcxstate>();
				if(layout == null)
				{
					layout = new Schema.lcxstate();
					AddDataObject(layout);
				}

				SetDataObjectProperty(layout.ypos, ConvertWPF2TCGraphicalUnits(value), v => layout.ypos = v, BindingEventArgs.Y);
			}
		}

		/// <summary>
		/// Gets the width of the queue for the workflow graphical layout shown in Configuration Guru
		/// </summary>
		public double Width
		{
			get
			{
				return ConvertTC2WPFGraphicalUnits(GetQueueWidthAndHeightData().Width);
			}
			set
			{
				// The width and height data object comes from a helper, and values are converted
				// to stored units before they are compared and set.
				WFQueueWidthAndHeight widthAndHeight = GetQueueWidthAndHeightData();
				SetDataObjectProperty(widthAndHeight.Width, ConvertWPF2TCGraphicalUnits(value), v => widthAndHeight.Width = v, BindingEventArgs.Width);
			}
		}

		/// <summary>
		/// Gets the height of the queue for the the workflow graphical layout shown in Configuration Guru
		/// </summary>
		public double Height
		{
			get
			{
				return ConvertTC2WPFGraphicalUnits(GetQueueWidthAndHeightData().Height);
			}
			set
			{
				WFQueueWidthAndHeight widthAndHeight = GetQueueWidthAndHeightData();
				SetDataObjectProperty(widthAndHeight.Height, ConvertWPF2TCGraphicalUnits(value), v => widthAndHeight.Height = v, BindingEventArgs.Height);
			}
		}

		/// <summary>
		/// Gets the z index of the queue. (higher values should appear above objects with lower z-indexes).
		/// Used when displaying graphical layout in Configuration Guru
		/// </summary>
		public long ZIndex
		{
			get
			{
				Schema.lcxstate layout = this.GetDataObject<Schema.lcxstate>();
				if (layout != null)
				{
					return layout.zindex;
				}
				return 0;
			}
			set
			{
				Schema.lcxstate layout = this.GetDataObject<Schema.lcxstate>();
				if (layout == null)
				{
					layout = new Schema.lcxstate();
					AddDataObject(layout);
				}

				SetDataObjectProperty(layout.zindex, value, v => layout.zindex = v, BindingEventArgs.ZIndex);
			}
		}
		/// <summary>
		/// Gets or set whether or not Configuration Guru is displaying this queue as a diamond in the graphical queue layout
		/// </summary>
		public bool IsDiamondShapeInGraphicalLayout
		{
			get { return this.dataObject.flags.IsFlagSet( QueueFlags.DISPLAY_AS_DECISION_POINT); }
			set
			{
				if(SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.DISPLAY_AS_DECISION_POINT, value, v => dataObject.flags = v, BindingEventArgs.IsDiamondShapeInGraphicalLayout))
				{
					OnIsDiamondShapeInGraphicalLayoutChanged();
				}
				// Diamond and circle are mutually exclusive. Turning one on clears the other.
				// Setting the other to false does not set anything back, so the two setters do not
				// recurse endlessly.
				if(value)
				{
					IsCircleShapeInGraphicalLayout = false;
				}
			}
		}

		/// <summary>
		/// Gets or set whether or not Configuration Guru is displaying this queue as a circle in the graphical queue layout
		/// </summary>
		public bool IsCircleShapeInGraphicalLayout
		{
			get { return this.dataObject.flags.IsFlagSet(QueueFlags.CIRCLE_DISPLAY_SHAPE); }
			set
			{
				if(SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.CIRCLE_DISPLAY_SHAPE, value, v => dataObject.flags = v, BindingEventArgs.IsCircleShapeInGraphicalLayout))
				{
					OnIsCircleShapeInGraphicalLayoutChanged();
				}
				// This is the mirror of the diamond setter. Turning circle on clears diamond.
				if(value)
				{
					IsDiamondShapeInGraphicalLayout = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether or not Configuration Guru is displaying this queue as a rectangle in the graphical queue layout
		/// By default, the queue will be displayed in the graphical layout as a rectangle.
		/// </summary>
		public bool IsRectangleShapeInGraphicalLayout
		{
			get { return !this.dataObject.flags.IsFlagSet(QueueFlags.CIRCLE_DISPLAY_SHAPE) && !this.dataObject.flags.IsFlagSet(QueueFlags.DISPLAY_AS_DECISION_POINT); }
			set
			{
				// Rectangle has no flag of its own; it is the state where neither circle nor
				// diamond is set. Setting false changes no flags and only raises the change
				// notifications.
				if(!value)
				{
					OnPropertyChanged(BindingEventArgs.IsRectangleShapeInGraphicalLayout);
					OnIsRectangleShapeInGraphicalLayoutChanged();
				}
				// Setting true clears both shape flags, which is what makes the getter report a
				// rectangle.
				if(value)
				{
					IsDiamondShapeInGraphicalLayout = false;
					IsCircleShapeInGraphicalLayout = false;
				}
			}
		}

		/// <summary>
		/// Gets an enumeration of life cycles and queues that this queue adds to
		/// </summary>
		public IEnumerable<ILifeCycleOrQueue> AddsToLifeCyclesAndQueues
		{
			get
			{
				if(_addsToLifeCyclesAndQueuesList == null)
				{
					return Enumerable.Empty<ILifeCycleOrQueue>();
				}
				return _addsToLifeCyclesAndQueuesList;
			}
		}

		/// <summary>
		/// Gets an enumeration of queues that have transitions terminating at the life cycle or queue
		/// </summary>
		public IEnumerable<WFQueue> TransitionsToQueues
		{
			get
			{
				if(_transitionsToQueueList == null)
				{
					return Enumerable.Empty<WFQueue>();
				}
				return _transitionsToQueueList;
			}
		}

		/// <summary>
		/// Gets whether or not the Adds To Life Cycles And Queues list has been Primed
		/// </summary>
		public bool IsAddsToLifeCyclesAndQueuesValid
		{
			get { return _addsToLifeCyclesAndQueuesList != null; }
		}

		/// <summary>
		/// Gets whether or not the Transitions To Queues list has been Primed.
		/// </summary>
		public bool IsTransitionsToQueuesValid
		{
			get { return _transitionsToQueueList != null; }
		}

		/// <summary>
		/// Gets the graphical style used to draw the queue's border. May be null.
		/// </summary>
		public GfxStyle GraphicalStyle
		{
			get {
				if (_graphicalStyle == null)
				{
					// Double-checked locking on dgx: the second null check stops two threads that
					// both saw null from each building the style.
					lock (dgx)
					{
						if (_graphicalStyle == null)
						{
							CreateGraphicalStyle();
						}
					}
				}
				return _graphicalStyle;
			}
		}

		public System.Threading.Tasks.Task<ScopedToIdList> GetScopedToAsync(System.Threading.CancellationToken cancellation)
		{
			// A queue with no life cycle, or with ItemID.None, is scoped to nothing. Otherwise it
			// is scoped to its single life cycle.
			if (LifeCycleID == null || LifeCycleID == ItemID.None) return System.Threading.Tasks.Task.FromResult(ScopedToIdList.Empty);
			return  System.Threading.Tasks.Task.FromResult(new ScopedToIdList(LifeCycleID));
		}

		/// <summary>
		///If the queues life cycle can have institutional settings, this indicates that the Queue casn have institutional settings also.
		/// </summary>
		public bool CanHaveInstitutionalSettings
		{
			get
			{
				// Both conditions are required: the queue must be institutional, and the
				// repository must be at the institution or sub-institution level.
				return IsInstitutional &&  (Repository.InstitutionLevel == Meldanix.InstitutionLevel.Institution ||
				                            Repository.InstitutionLevel == Meldanix.InstitutionLevel.SubInstitution);
			}
		}

		/// <summary>
		/// Indicates if the queue supports coverage
		/// </summary>
		public bool SupportsCoverage
		{
			// Coverage always needs a life cycle with an org chart. On top of that, either real
			// load balancing (not None and not Match Keyword to User Name) with User members, or
			// no queue load balancing on a life cycle that supports ownership.
			get
			{
				// The queue can support coverage if
				// - assigned to an LCP configured with an org chart in a CAF instance
				// - queue load balance not None or Match Keyword to User Name and Load Balance Member Type is also User (if CAF installed)
				// OR life cycle supports ownership and queue load balancing is set to None (since no queue LB means queue LCP is used instead)
				return this.LifeCycle != null && this.LifeCycle.HasOrgChartConfigured &&
				    ((this.LoadBalanceType != Configuration.Repository.LoadBalanceType.None &&
				      this.LoadBalanceType != Configuration.Repository.LoadBalanceType.MatchKeywordToUserName &&
				      this.LoadBalanceMemberType == LoadBalanceMemberType.User)
				     || (this.LifeCycle.SupportsOwnership && this.LoadBalanceType == Configuration.Repository.LoadBalanceType.None));
			}
		}

		/// <summary>
		/// Gets the Window Title for the Workflow Inbox.  It will be <see cref="ItemID.None"/> if default behavior is used.
		/// </summary>
		public ItemID InboxWindowTitleID
		{
			get
			{
				// Only the first related window title counts. If there is none, the result is
				// ItemID.None, which means default behaviour.
				WFWindowTitle window = this.Repository.RelationshipManager.GetChildren<WFWindowTitle>(this, RelationshipKeys.Workflow.Queue.WindowTitle_Inbox).FirstOrDefault();
				if (window != null)
				{
					return window.ID;
				}

				return ItemID.None;
			}
			set
			{
				// Nothing is started when the value is unchanged. The update runs without being
				// awaited, so reading the property right after the set can still return the old
				// title until the relationship change completes.
				if(InboxWindowTitleID != value)
				{
					AsyncUtils.RunAndDontWait(() => SetWindowTitleAsync(WFWindowTitleEnum.QueueInbox, value, nameof( this.InboxWindowTitleID), System.Threading.CancellationToken.None));
				}
			}
		}

		/// <summary>
		/// Gets the Window Title for the Workflow Life Cycle Tree.  It will be <see cref="ItemID.None"/> if default behavior is used.
		/// </summary>
		public ItemID LifeCycleTreeWindowTitleID
		{
			get
			{
				WFWindowTitle window = this.Repository.RelationshipManager.GetChildren<WFWindowTitle>(this, RelationshipKeys.Workflow.Queue.WindowTitle_LifeCycle).FirstOrDefault();
				if (window != null)
				{
					return window.ID;
				}

				return ItemID.None;
			}
			set
			{
				// This follows the same rule as the inbox title: it is started only on change, it
				// is not awaited, and it can be read stale immediately afterward.
				if (LifeCycleTreeWindowTitleID != value)
				{
					AsyncUtils.RunAndDontWait(() => SetWindowTitleAsync(WFWindowTitleEnum.LifeCycleTree, value, nameof(this.LifeCycleTreeWindowTitleID), System.Threading.CancellationToken.None) );
				}
			}
		}

		/// <summary>
		/// Gets the Window Title for the Workflow User Interaction Window.  It will be <see cref="ItemID.None"/> if default behavior is used.
		/// </summary>
		public ItemID UserInteractionWindowTitleID
		{
			get
			{
				WFWindowTitle window = this.Repository.RelationshipManager.GetChildren<WFWindowTitle>(this, RelationshipKeys.Workflow.Queue.WindowTitle_UIWnd).FirstOrDefault();
				if (window != null)
				{
					return window.ID;
				}

				return ItemID.None;
			}
			set
			{
				// This is started only on change and is not awaited.
				if (UserInteractionWindowTitleID != value)
				{
					AsyncUtils.RunAndDontWait(() => SetWindowTitleAsync(WFWindowTitleEnum.UserInteractionWindow, value, nameof(this.UserInteractionWindowTitleID), System.Threading.CancellationToken.None) );
				}
			}
		}

		/// <summary>
		/// Gets the Window Title for the Workflow Related Items Window.  It will be <see cref="ItemID.None"/> if default behavior is used.
		/// </summary>
		public ItemID RelatedItemsWindowTitleID
		{
			get
			{
				WFWindowTitle window = this.Repository.RelationshipManager.GetChildren<WFWindowTitle>(this, RelationshipKeys.Workflow.Queue.WindowTitle_Related).FirstOrDefault();
				if(window != null)
				{
					return window.ID;
				}

				return ItemID.None;
			}
			set
			{
				// This is started only on change and is not awaited.
				if(RelatedItemsWindowTitleID != value)
				{
					AsyncUtils.RunAndDontWait(() => SetWindowTitleAsync(WFWindowTitleEnum.RelatedItems, value, nameof(this.RelatedItemsWindowTitleID), System.Threading.CancellationToken.None));
				}
			}
		}

		/// <summary>
		/// Gets the timer server name
		/// </summary>
		public string TimerServerName
		{
			get { return this.dataObject.wftimerservername; }
		}

		/// <summary>
		/// Indicates if the queue supports the event category
		/// </summary>
		/// <param name="wfEventCatID">The event category id</param>
		public bool SupportsEventCategory(long wfEventCatID)
		{
			const long WF_CAF_OWNER_ASSIGNED_EVENT = 3;
			const long WF_LOAD_BALANCED_EVENT = 4;
			// Only categories 3 and 4 are restricted. Every other category id falls through and is
			// reported as supported.
			switch (wfEventCatID)
			{
				case WF_CAF_OWNER_ASSIGNED_EVENT:
					//Users can only configure owner-assigned deadlines in CAF where the queue's Life Cycle supports ownership
					return  this.LifeCycle.SupportsOwnership;

				// Load-balanced deadlines need load balancing other than None and other than Match
				// Keyword to User Name. This is the same exclusion used by SupportsCoverage.
				case WF_LOAD_BALANCED_EVENT:
					//Users can configure load-balanced deadlines on queues with load balancing configured,
					//other than Match Keyword to User Name.
					return (this.LoadBalanceType != LoadBalanceType.None &&
					        this.LoadBalanceType != LoadBalanceType.MatchKeywordToUserName);
			}

			return true;
		}

		public override bool SupportCreatedAndLastModifiedInfo => true;

		/// <summary>
		/// Builds an instance of RepositoryItemData to be passed into this class' constructor.
		/// </summary>
		protected static RepositoryItemData BuildItemDataForNewQueue(Repository repository, WFLifeCycle lifeCycle, string name, bool approvalQueue, bool ruleQueue, double xLocation, double yLocation )
		{
			// The life cycle supplies the scope, the layout row's life cycle number and the
			// generic flag, so a queue cannot be built without one.
			if (lifeCycle == null) {
				throw new ArgumentNullException("lifeCycle", "Life Cycle cannot be null for a Queue");
			}

			// The queue type value is non-zero only when the life cycle is institutional.
			// Otherwise it is 0.
			long targetFlag = lifeCycle.IsInstitutional ? 33554432L : 0L;
			long gfxFlags = 0;
			// The generic flag follows the life cycle's IsUnity, and the object list flag follows
			// approvalQueue. The rule queue argument sets no flag here.
			gfxFlags = gfxFlags.SetFlag( QueueFlags.IS_GENERIC, lifeCycle.IsUnity);
			gfxFlags = gfxFlags.SetFlag( QueueFlags.IS_OBJCT_LIST, approvalQueue);

			RepositoryItemData data = new RepositoryItemData();

			Schema.lcstate state = new Schema.lcstate()
			{
				statenum = repository.AllocateNewID(RepositoryItemType.WFQueue),
				statename = name,
				scope = lifeCycle.ID.DatabaseID,
				queuetype = targetFlag,
				flags = gfxFlags
			};

			data.AddDataObject(state);
			// The layout row reuses the new state number, so the X, Y and ZIndex getters find it.
			// Positions are stored in converted units, the inverse of what X and Y return.
			data.AddDataObject(new Schema.lcxstate()
			{
				statenum = state.statenum,
				lcnum = lifeCycle.DatabaseID,
				xpos = ConvertWPF2TCGraphicalUnits(xLocation),
				ypos = ConvertWPF2TCGraphicalUnits(yLocation)
			});
			
			// Every new queue gets monitoring data, while approval data is added only for approval
			// queues.
			data.AddObject(new WFQueueMonitoring());
			if (approvalQueue)
				data.AddObject(new WFApprovalQueueData());

			return data;
		}

		internal QueueTypeFlags QueueTypeFlag { get { return (QueueTypeFlags) this.dataObject.queuetype; } }

		/// <summary>
		/// Event that is raised when a document workflow has attached or detached a WFEvent from it's active queue item.
		/// </summary>
		public RepositoryItemWeakAsyncEventManager<WorkflowEventEventArgs> WFEventAttachedOrDetachedEvent {
			get { return GetEventManager<WorkflowEventEventArgs>(EventTypes.WFEventAttachedOrDetached);	}
		}

		/// <summary>
		/// Event that is raised when a document workflow has attached an ad hoc task to it's active queue item.
		/// </summary>
		public RepositoryItemWeakAsyncEventManager<AdhocTaskEventArgs> AdhocTaskAttachedEvent {
			get { return GetEventManager<AdhocTaskEventArgs>(EventTypes.AdhocTaskAttached); }
		}

		/// <summary>
		/// Event that is raised when a document workflow has detached an ad hoc task to it's active queue item.
		/// </summary>
		public RepositoryItemWeakAsyncEventManager<AdhocTaskEventArgs> AdhocTaskDetachedEvent {
			get { return GetEventManager<AdhocTaskEventArgs>(EventTypes.AdhocTaskDetached); }
		}

		/// <summary>
		/// Event that is raised when the sequence of ad hoc tasks on the queue has changed.
		/// </summary>
		public RepositoryItemWeakAsyncEventManager<System.EventArgs> AdhocTaskSequenceChangedEvent {
			get { return GetEventManager<System.EventArgs>(EventTypes.AdhocTaskSequenceChanged); }
		}

		/// <summary>
		/// The event that is rasied when this Queue changes due to changes in the Load Balance set of queues.
		/// </summary>
		public RepositoryItemWeakAsyncEventManager<System.EventArgs> LoadBalancingWorkChangedEvent {
			get { return GetEventManager<System.EventArgs>(EventTypes.LoadBalancingWorkChanged); }
		}

		/// <summary>
		/// Event that is raised when a document workflow has attached or detached a timer from it's active queue item.
		/// </summary>
		public RepositoryItemWeakAsyncEventManager<TimerEventArgs> TimerAttachedOrDetachedEvent {
			get { return GetEventManager<TimerEventArgs>(EventTypes.TimerAttachedOrDetached);	}
		}

		/// <summary>
		/// Event that is raised when a document workflow has attached or detached a transition attached to it's active queue item.
		/// </summary>
		public RepositoryItemWeakAsyncEventManager<TransitionEventArgs> TransitionAttachedEvent
		{
			get { return GetEventManager<TransitionEventArgs>(EventTypes.TransitionsAttached); }
		}

		/// <summary>
		/// Event that is raised when a document workflow has attached or detached a transition attached to it's active queue item.
		/// </summary>
		public RepositoryItemWeakAsyncEventManager<TransitionEventArgs> TransitionDetachedEvent
		{
			get { return GetEventManager<TransitionEventArgs>(EventTypes.TransitionsDetached); }
		}

		/// <summary>
		/// Configuration Version this Queue was configured with (i.e. the first version it was configured with).
		/// Often used when migrating settings to a new version.
		/// </summary>
		public long ConfiguredWithVersion {
			get
			{
				return this.dataObject.configversion;
			}
		}

		/// <summary>
		/// Clears any load balancing methods on the queue
		/// </summary>
		public void ClearLoadBalancing()
		{
			// The previous type and member type are reset as well as the current ones, so no
			// earlier load balancing configuration is left behind.
			this.LoadBalanceType = LoadBalanceType.None;
			this.PrevLoadBalanceType = LoadBalanceType.None;
			this.LoadBalanceMemberType = LoadBalanceMemberType.User;
			this.PrevLoadBalanceMemberType = LoadBalanceMemberType.User;

			// The cached helper is dropped so the next read of LoadBalancing rebuilds it over the
			// fresh element created below.
			_loadBalancing = null;
			// Create a new "LoadBalance" elemnet
			// Create empty "LBMemberIDs" elementlist - this will hold a list of user or user group IDs
			// Create an empty "RoleIDs" elementlist - this will hold a list of role IDs
			// Create an empty "InstConfiguration" elementlist - this will hold a list of settings for each configured institution... annoying
			Element lb = new Element("LoadBalance");
			lb["LBMemberIDs"] = new ElementList("ID");
			lb["RoleIDs"] = new ElementList("ID");
			lb["InstConfiguration"] = new ElementList("Institution");

			// The old element is removed before the new one is added, so the queue ends with
			// exactly one "LoadBalance" element holding empty member, role and institution lists.
			RemoveElement("LoadBalance");
			AddElement("LoadBalance", lb);

			// Fire a property changed event to let others know the load balancing has changed
			OnPropertyChanged(BindingEventArgs.LoadBalancing);
		}

		/// <summary>
		/// Helper to attach an Ad Hoc task (<see cref="WFTaskList"/>) to
		/// this queue.
		/// </summary>
		///<remarks>This method is designed for the repository layer and should not be called directly by application code.</remarks>
		internal async System.Threading.Tasks.Task AttachAdhocTaskAsync( WFTaskList adhocTask, System.Threading.CancellationToken cancellation)
		{
			WFLifeCycle lifeCycle = await GetLifeCycleAsync(cancellation);
			// The task must share the queue's life cycle. This is checked before the relationship
			// is touched, so a mismatch leaves nothing half-attached.
			if(await adhocTask.GetLifeCycleAsync(cancellation) != lifeCycle) {
				throw new Exception(string.Format("Ad Hoc Task {0} does not belong in same Life Cycle as Queue {1}", adhocTask.Name, this.Name));
			}

			// A false result means the task is already a child of this queue. Adding the same task
			// twice throws instead of being ignored.
			if (!await this.Repository.RelationshipManager.TryAddChildAsync(this, adhocTask,
				RelationshipKeys.Workflow.Queue.TaskList_AdhocTasks, cancellation))
			{
				throw new AdhocTaskAlreadyInQueueException(this, adhocTask);
			}

			// The queue's attached event is raised before the task is told of the change, and
			// neither happens if the add failed.
			await this.AdhocTaskAttachedEvent.FireEventAsync(this, new AdhocTaskEventArgs(this, adhocTask));
			adhocTask.OnAddedOrRemovedFromQueue(this);
		}

		/// <summary>
		/// Helper to detach an Ad Hoc Task (<see cref="WFTaskList"/>)
		/// from this queue.
		/// </summary>
		internal async System.Threading.Tasks.Task DetachAdhocTaskAsync( WFTaskList adhocTask)
		{
			// Detaching a task that is not attached throws, and in that case no event is raised.
			if (!await this.Repository.RelationshipManager.RemoveChildAsync(this, adhocTask,
				RelationshipKeys.Workflow.Queue.TaskList_AdhocTasks, System.Threading.CancellationToken.None))
			{
				throw new Exception(string.Format("Adhoc task {0} is not in queue {1}", adhocTask.Name, this.Name));
			}

			// The order matches attach: first the queue event, then the task notification.
			await AdhocTaskDetachedEvent.FireEventAsync(this, new AdhocTaskEventArgs(this, adhocTask));
			adhocTask.OnAddedOrRemovedFromQueue(this);
		}
	}
}
