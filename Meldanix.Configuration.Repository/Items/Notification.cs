/*
 * Wraps a notification configuration record as a repository item. The record is a notificationlist
 * row, plus an optional doctracknotification row and any recipient and keyword-map rows, all held
 * in one RepositoryItemData. Property setters go through SetDataObjectProperty or
 * SetDataObjectFlagsProperty and pass the matching cached change args from BindingEventArgs.
 * Recipients and keyword maps are built lazily from the item data and cached, and each mutator
 * wraps its change in OnBeforeModified and OnModifiedAsync; changing an existing item runs an
 * UpdateNotificationCommand. Body text comes from Message, from a stream delegate installed by an
 * editor, or from TemporaryStreamForMessage. CreateAsync builds new items, CopyAsync duplicates
 * them into another life cycle, validation depends on process scope and notification type, and
 * saving remaps database IDs and clears per-edit state.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Notifications;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Commands.Notification;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.ValidationIssues;
using Meldanix.Localization;
using FenteLor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common;
using System.Linq.Expressions;
using Meldanix.Configuration.Repository.Commands;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Notification item abstraction
	/// </summary>
	[RepositoryItem(RepositoryItemType.Notification)]
	[RepositoryItemScopedToAttribute(RepositoryItemType.LifeCycle)]
	public class Notification : RepositoryItem<notificationlist>, ILockable, ILifeCycleScopeNotHandledByWorkflow
	{
		#region Single Value Properties

		/// <summary>
		/// ID and name accessors on the notificationlist row, handed to the base constructor; the
		/// constructor passes null between fnSetID and fnSetName, and the display name is instead
		/// produced by GetNotificationName.
		/// </summary>
		private static readonly Func<notificationlist, long> fnGetID = o => o.notilistnum;
		private static readonly Action<notificationlist, long> fnSetID = (o, v) => o.notilistnum = v;
		private static readonly Action<notificationlist, string> fnSetName = (o, v) => o.notilistname = v;

		/// <summary>
		/// Localized labels returned by CurrentVersion; as static readonly fields they are looked
		/// up once, when the type is initialized.
		/// </summary>
		private static readonly string NOTIFICATION_DRAFT = Strings.GetString("STR_OS_DRAFT_VERSION");
		private static readonly string NOTIFICATION_PUBLISHED = Strings.GetString("STR_OS_PUBLISHED_VERSION");
		private static readonly string NOTIFICATION_INACTIVE = Strings.GetString("STR_OS_INACTIVE_VERSION");

		/// <summary>
		/// One cached PropertyChangedEventArgs per bindable property, passed to the setters and
		/// OnPropertyChanged so each change notification reuses an instance; note that
		/// ArchiveNotification and ArchiveAttachments describe the ArchiveNotificationOnSend and
		/// ArchiveAttachmentsOnSend properties.
		/// </summary>
		public class BindingEventArgs : RepositoryItemBindingEventArgs
		{
			public static readonly PropertyChangedEventArgs Subject = PropertyHelper.CreateEventArg<Notification, string>(o => o.Subject);
			public static readonly PropertyChangedEventArgs Message = PropertyHelper.CreateEventArg<Notification, string>(o => o.Message);
			public static readonly PropertyChangedEventArgs LifeCycleID = PropertyHelper.CreateEventArg<Notification, ItemID>(o => o.LifeCycleID);
			public static readonly PropertyChangedEventArgs KeywordSeparator = PropertyHelper.CreateEventArg<Notification, string>(o => o.KeywordSeparator);
			public static readonly PropertyChangedEventArgs LastKeywordSeparator = PropertyHelper.CreateEventArg<Notification, string>(o => o.LastKeywordSeparator);
			public static readonly PropertyChangedEventArgs AddOutlookHeader = PropertyHelper.CreateEventArg<Notification, bool>(o => o.AddOutlookHeader);
			public static readonly PropertyChangedEventArgs SendAttachmentsAsUnityPop = PropertyHelper.CreateEventArg<Notification, bool>(o => o.SendAttachmentsAsUnityPop);
			public static readonly PropertyChangedEventArgs SendAttachmentsAsWorkflowUPop = PropertyHelper.CreateEventArg<Notification, bool>(o => o.SendAttachmentsAsWorkflowUPop);
			public static readonly PropertyChangedEventArgs SendAttachmentsAsDigitalSignaturePackage = PropertyHelper.CreateEventArg<Notification, bool>(o => o.SendAttachmentsAsDigitalSignaturePackage);
			public static readonly PropertyChangedEventArgs MaxNotiRevision = PropertyHelper.CreateEventArg<Notification, long>(o => o.MaxNotiRevision);
			public static readonly PropertyChangedEventArgs NotificationType = PropertyHelper.CreateEventArg<Notification, NotificationType>(o => o.NotificationType);
			public static readonly PropertyChangedEventArgs IsCheckedOutByCurrentUser = PropertyHelper.CreateEventArg<Notification, bool>(o => o.IsCheckedOutByCurrentUser);
			public static readonly PropertyChangedEventArgs ArchiveNotification = PropertyHelper.CreateEventArg<Notification, bool>(o => o.ArchiveNotificationOnSend);
			public static readonly PropertyChangedEventArgs ArchiveAttachments = PropertyHelper.CreateEventArg<Notification, bool>(o => o.ArchiveAttachmentsOnSend);
			public static readonly PropertyChangedEventArgs ArchiveDocTypeID = PropertyHelper.CreateEventArg<Notification, long>(o => o.ArchiveDocTypeID);

			public static readonly PropertyChangedEventArgs RepeatFrequency = PropertyHelper.CreateEventArg<Notification, long>(o => o.RepeatFrequency);
			public static readonly PropertyChangedEventArgs SendToAssignedUser = PropertyHelper.CreateEventArg<Notification, long>(o => o.SendToAssignedUser);
			public static readonly PropertyChangedEventArgs Flags = PropertyHelper.CreateEventArg<Notification, long>(o => o.Flags);
		}
		#endregion

		#region Delegates

		/// <summary>
		/// Supplies the formatted body as a stream; UpdatePlainText and GetFormattedMessage pass
		/// their flags through unchanged, while CopyAsync calls it with both false.
		/// </summary>
		public delegate Stream GetDocStreamDelegate(bool onlyIfModified, bool clearHistory);
		private GetDocStreamDelegate _getDocumentStreamDelegate = null;
		public GetDocStreamDelegate DocumentStreamDelegate
		{
			get
			{
				return _getDocumentStreamDelegate;
			}
			set
			{
				// Only a different reference is stored; no change notification is raised for this
				// property.
				if (_getDocumentStreamDelegate != value)
				{
					_getDocumentStreamDelegate = value;
				}
			}
		}

		#endregion

		#region Lockable

		public bool IsCheckedOutByCurrentUser
		{
			get
			{
				// Read-only view of the lock manager's state; because there is no setter,
				// OnNotiCheckedInOrOut raises its change arg after a check-in or check-out.
				return Repository.LockManager.IsLocked(this);
			}
		}

		#endregion

		#region Commandable

		public string Subject
		{
			get
			{
				return dataObject.notilisthelp;
			}
			set
			{
				SetDataObjectProperty(dataObject.notilisthelp, value, StringComparison.CurrentCulture, v => dataObject.notilisthelp = v, BindingEventArgs.Subject);
			}
		}

		public long MaxNotiRevision
		{
			get
			{
				return dataObject.maxnotiversion;
			}
			set
			{
				SetDataObjectProperty(dataObject.maxnotiversion, value, id => dataObject.maxnotiversion = value, BindingEventArgs.MaxNotiRevision);
			}
		}

		public NotificationType NotificationType
		{
			get
			{
				// notitype is stored as a long and cast without a range check, so an unknown
				// stored number comes back as an undefined enum value rather than failing.
				return (NotificationType)dataObject.notitype;
			}
			set
			{
				SetDataObjectProperty(dataObject.notitype, (long)value, type => dataObject.notitype = type, BindingEventArgs.NotificationType);
			}
		}

		public string Message
		{
			get
			{
				return dataObject.notilistlongtext;
			}
			set
			{
				SetDataObjectProperty(dataObject.notilistlongtext, value, StringComparison.CurrentCulture, v => dataObject.notilistlongtext = v, BindingEventArgs.Message);
			}
		}

		/// <summary>
		/// Used by UpdatePlainText and CopyAsync; it goes through the Message setter so a change
		/// notification is raised, and PlainTextContentChanged stays true until a save or a revert
		/// clears it.
		/// </summary>
		private void SetPlainTextMessage(string message)
		{
			Message = message;
			PlainTextContentChanged = true;
		}

		public string KeywordSeparator
		{
			get
			{
				return dataObject.noteseparator;
			}
			set
			{
				SetDataObjectProperty(dataObject.noteseparator, value, StringComparison.CurrentCulture, v => dataObject.noteseparator = v, BindingEventArgs.KeywordSeparator);
			}
		}

		public string LastKeywordSeparator
		{
			get
			{
				return dataObject.notelastseparator;
			}
			set
			{
				SetDataObjectProperty(dataObject.notelastseparator, value, StringComparison.CurrentCulture, v => dataObject.notelastseparator = v, BindingEventArgs.LastKeywordSeparator);
			}
		}

		public Stream TemporaryStreamForMessage
		{
			get { return _temporaryStreamForMessage; }
			// This item owns the stream: assigning a different stream disposes the previous one,
			// and assigning null (as after a save or revert) disposes the current one; assigning
			// the same instance does nothing.
			set
			{
				if (_temporaryStreamForMessage != value)
				{
					if (_temporaryStreamForMessage != null)
					{
						_temporaryStreamForMessage.Dispose();
					}
					_temporaryStreamForMessage = value;
				}
			}
		}

		#endregion

		#region ILifeCycleScope

		public ItemID LifeCycleID
		{
			get
			{
				// Converts the raw scope column into a life-cycle ItemID; ScopeType reads the same
				// column and treats 0 as shared and -1 as global.
				return GetDataObjectPropertyAsItemID(RepositoryItemType.LifeCycle, dataObject.scope);
			}
			set
			{
				SetDataObjectProperty(dataObject.scope, value, v => dataObject.scope = v, BindingEventArgs.LifeCycleID);
			}
		}

		public WFLifeCycle LifeCycle
		{
			get
			{
				// Blocks the calling thread until the asynchronous life-cycle lookup finishes.
				return AsyncUtils.RunSynchronously(() => GetLifeCycleAsync(CancellationToken.None));
			}
		}

		public Task<WFLifeCycle> GetLifeCycleAsync(CancellationToken cancellation)
		{
			return WFLifeCycle.FromIDAsync(Repository, LifeCycleID, cancellation);
		}

		public long ProcessScope
		{
			get
			{
				return dataObject.processscope;
			}
		}

		public bool ArchiveNotificationOnSend
		{
			get
			{
				// These archive and header bits live in the notificationlist flags column, which
				// is separate from the Flags property below, which reads the doctracknotification
				// row.
				return dataObject.flags.IsFlagSet(NotificationFlags.ArchiveOnSend);
			}
			set
			{
				SetDataObjectFlagsProperty(dataObject.flags, NotificationFlags.ArchiveOnSend, value, v => dataObject.flags = v, BindingEventArgs.ArchiveNotification);
			}
		}

		public bool ArchiveAttachmentsOnSend
		{
			get
			{
				return dataObject.flags.IsFlagSet(NotificationFlags.ArchiveAttachments);
			}
			set
			{
				SetDataObjectFlagsProperty(dataObject.flags, NotificationFlags.ArchiveAttachments, value, v => dataObject.flags = v, BindingEventArgs.ArchiveAttachments);
			}
		}

		public long ArchiveDocTypeID
		{
			get
			{
				return dataObject.itemtypenum;
			}
			set
			{
				SetDataObjectProperty(dataObject.itemtypenum, value, v => dataObject.itemtypenum = v, BindingEventArgs.ArchiveDocTypeID);
			}
		}
		public bool AddOutlookHeader
		{
			get
			{
				return dataObject.flags.IsFlagSet(NotificationFlags.AddOutlookHeader);
			}
			set
			{
				SetDataObjectFlagsProperty(dataObject.flags, NotificationFlags.AddOutlookHeader, value, v => dataObject.flags = v, BindingEventArgs.AddOutlookHeader);
			}
		}
		public bool SendAttachmentsAsUnityPop
		{
			get
			{
				return dataObject.flags.IsFlagSet(NotificationFlags.SendAttachmentsAsUPop);
			}
			set
			{
				// The two attachment-packaging flags are kept mutually exclusive. Setting one to
				// true, when that actually changes the flag, clears the other. The nested setter
				// is called with false, so it never recurses back; setting a flag to false leaves
				// the other flag unchanged.
				if (SetDataObjectFlagsProperty(dataObject.flags, NotificationFlags.SendAttachmentsAsUPop, value, v => dataObject.flags = v, BindingEventArgs.SendAttachmentsAsUnityPop))
				{
					//if set to true, then set the other one to false.
					if (value)
					{
						SendAttachmentsAsWorkflowUPop = false;
					}
				}
			}
		}

		public bool SendAttachmentsAsWorkflowUPop
		{
			get
			{
				return dataObject.flags.IsFlagSet(NotificationFlags.SendAttachmentsAsUPopEx);
			}
			set
			{
				if (SetDataObjectFlagsProperty(dataObject.flags, NotificationFlags.SendAttachmentsAsUPopEx, value, v => dataObject.flags = v, BindingEventArgs.SendAttachmentsAsWorkflowUPop))
				{
					//if set to true, then set the other one to false.
					if (value)
					{
						SendAttachmentsAsUnityPop = false;
					}
				}
			}
		}
		public bool SendAttachmentsAsDigitalSignaturePackage
		{
			get
			{
				return dataObject.flags.IsFlagSet(NotificationFlags.SendAttachmentAsDigitalSignaturePackage);
			}
			set
			{
				SetDataObjectFlagsProperty(dataObject.flags, NotificationFlags.SendAttachmentAsDigitalSignaturePackage, value,
					v => dataObject.flags = v, BindingEventArgs.SendAttachmentsAsDigitalSignaturePackage);
			}
		}

		#endregion

		#region Collections

		/// <summary>
		/// Null means the cache has not been built yet; UpdateRecipientsAsync,
		/// RefreshDataObjectAsync and OnRevertedToLastSaved reset it so the next read rebuilds it
		/// from the item data.
		/// </summary>
		private List<NotificationRecipient> _recipientList;
		public IEnumerable<NotificationRecipient> Recipients
		{
			get
			{
				// Checked once outside and once inside the lock on dgx, so concurrent first
				// readers build the list only once.
				if (_recipientList is null)
				{
					lock (dgx)
					{
						if (_recipientList is null)
						{
							_recipientList = new List<NotificationRecipient>();
							var notiObjects = RepositoryItemData.GetDataObjects<notification>();
							foreach (var o in notiObjects)
							{
								// Each notification row is wrapped in a new NotificationRecipient,
								// so the wrappers in the cache are not the same instances that
								// callers pass to AddRecipientAsync or RemoveRecipientAsync.
								_recipientList.Add(new NotificationRecipient(o));
							}
						}
					}
				}
				return _recipientList;
			}
		}

		/// <summary>
		/// Keyword-map cache with the same lazy build and reset rules as the recipient cache,
		/// except that the rows are stored directly and not wrapped.
		/// </summary>
		private List<notificationkw> _keywordMap;
		public IEnumerable<notificationkw> KeywordMap
		{
			get
			{
				if (_keywordMap == null)
				{
					lock (dgx)
					{
						if (_keywordMap == null)
						{
							_keywordMap = new List<notificationkw>();
							var kwObjects = RepositoryItemData.GetDataObjects<notificationkw>();
							foreach (var o in kwObjects)
							{
								_keywordMap.Add(o);
							}
						}
					}
				}
				return _keywordMap;
			}
		}

		public Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
		{
			// Returns an empty list for ItemID.None or null, and otherwise a single-entry list
			// with the life cycle; Equals is called on ItemID.None, so a null LifeCycleID does not
			// throw at that point.
			return ((ItemID.None.Equals(LifeCycleID)) || (LifeCycleID == null)) ? Task.FromResult(ScopedToIdList.Empty) : Task.FromResult(new ScopedToIdList(LifeCycleID));
		}

		#endregion

		#region Notification Version Handling

		/// <summary>
		/// Null means draft mode, as CurrentVersion reads it.
		/// </summary>
		private long? _versionToUse;

		/// <summary>
		/// Clients should use VersionToUse, while designers should use MaxNotiRevision.
		/// </summary>
		public long? VersionToUse
		{
			get
			{
				return _versionToUse;
			}
			set
			{
				// The comparison is made against the incoming value, not the stored field.
				if (value == MaxNotiRevision)
				{
					// Example with MaxNotiRevision = 5: assigning 5 stores null, and
					// CurrentVersion reports draft; assigning 4 reports published; assigning 3
					// reports inactive.
					_versionToUse = null;
				}
				else
				{
					_versionToUse = value;
				}
			}
		}

		/// <summary>
		/// In draft mode if VersionToUse == null. In published mode if VersionToUse.Value == MaxNotiRevision - 1
		/// Otherwise MaxNotiRevision has been incremented and the user is editing/viewing the inactive version.
		/// </summary>
		public string CurrentVersion
		{
			get
			{
				if (VersionToUse is null)
				{
					return NOTIFICATION_DRAFT;
				}
				if (VersionToUse == MaxNotiRevision - 1)
				{
					return NOTIFICATION_PUBLISHED;
				}
				return NOTIFICATION_INACTIVE;
			}
		}

		/// <summary>
		/// Copy-chain state filled in by CopyAsync and reset to zero after a save.
		/// </summary>
		public long CopiedFromNotificationID { get; set; }

		public long CopyUpToThisVersion { get; set; }

		/// <summary>
		/// Taken from the creation arguments in CreateAsync and reset to false after a save.
		/// </summary>
		public bool AutomaticallyGenerated { get; set; }

		#endregion

		#region DTRecord abstraction

		/// <summary>
		/// Looked up in the item data on every access. RepeatFrequency, SendToAssignedUser,
		/// DTMessageType and Flags all read through it, so they depend on the doctracknotification
		/// row that CreateAsync adds only for document-tracking notifications.
		/// </summary>
		public doctracknotification DTRecord
		{
			get
			{
				return RepositoryItemData.GetDataObject<doctracknotification>();
			}
		}

		public long RepeatFrequency
		{
			get
			{
				return DTRecord.repeatfrequency;
			}
			set
			{
				SetDataObjectProperty(DTRecord.repeatfrequency, value, v => DTRecord.repeatfrequency = value, BindingEventArgs.RepeatFrequency);
			}
		}

		public long SendToAssignedUser
		{
			get
			{
				return DTRecord.sendtoassigneduser;
			}
			set
			{
				SetDataObjectProperty(DTRecord.sendtoassigneduser, value, v => DTRecord.sendtoassigneduser = value, BindingEventArgs.SendToAssignedUser);
			}
		}

		public long DTMessageType
		{
			get
			{
				return DTRecord.messagetype;
			}
		}

		public long Flags
		{
			get
			{
				return DTRecord.flags;
			}
			set
			{
				SetDataObjectProperty(DTRecord.flags, value, v => DTRecord.flags = value, BindingEventArgs.Flags);
			}
		}
		#endregion

		#region Content Support

		/// <summary>
		/// Does nothing when no delegate is installed or the delegate returns null. Otherwise it
		/// rewinds a seekable stream so the whole body is read, stores the text through
		/// SetPlainTextMessage, and disposes the stream when done.
		/// </summary>
		public void UpdatePlainText(bool onlyIfModified, bool clearHistory = false)
		{
			if (DocumentStreamDelegate == null)
			{
				return;
			}
			using (var stream = DocumentStreamDelegate(onlyIfModified, clearHistory))
			{
				if (stream == null)
				{
					return;
				}
				if (stream.CanSeek)
				{
					stream.Seek(0, SeekOrigin.Begin);
				}
				using (StreamReader reader = new StreamReader(stream))
				{
					SetPlainTextMessage(reader.ReadToEnd());
				}
			}
		}

		/// <summary>
		/// Flag that indicates if the plain text has been updated from a document stream.
		/// </summary>
		public bool PlainTextContentChanged { get; private set; }
		#endregion

		#region Recipient Management
		public Task UpdateRecipientsAsync(IEnumerable<NotificationRecipient> recipients, CancellationToken cancellation)
		{
			// Every mutator follows the same order: OnBeforeModified, then the change to the data
			// rows, then OnModifiedAsync, which for an existing item runs an
			// UpdateNotificationCommand.
			OnBeforeModified();
			_recipientList = null; // Clear it out so that it's refreshed next time it's referenced. 
			// Replaces every recipient row; the incoming sequence is enumerated only after the old
			// rows have been removed.
			RepositoryItemData.RemoveDataObjectsOfType<notification>();
			foreach (var recipient in recipients)
			{
				RepositoryItemData.AddDataObject(recipient.DataObject);
			}
			return OnModifiedAsync(cancellation: cancellation);
		}

		/// <summary>
		/// Adds a recipient to the Notification, if the item is checked out
		/// the item is automatically saved to the database.
		/// </summary>
		public Task AddRecipientAsync(NotificationRecipient recipient, CancellationToken cancellation)
		{
			OnBeforeModified();
			this.RepositoryItemData.AddDataObject(recipient.DataObject);
			// The cache is updated only if it has already been built; otherwise the next read of
			// Recipients picks up the new row from the item data.
			_recipientList?.Add(recipient); // add the new recipient to the list
			return OnModifiedAsync(cancellation: cancellation);
		}

		/// <summary>
		/// Removes the recipient from the Notification, if the item is checked out
		/// the item is automatically saved to the database.
		/// </summary>
		public Task RemoveRecipientAsync(NotificationRecipient recipient, CancellationToken cancellation)
		{
			OnBeforeModified();
			this.RepositoryItemData.RemoveDataObject(recipient.DataObject);
			_recipientList?.Remove(recipient);
			return OnModifiedAsync(cancellation: cancellation);
		}
		#endregion

		#region Constructor
		private Stream _temporaryStreamForMessage;

		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public Notification(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, notificationlist.Columns.NOTILISTNUM, notificationlist.Columns.NOTILISTNAME, fnGetID, fnSetID, null, fnSetName)
		{
		}

		#endregion
		#region Creation / Deletion / Lookup / Checkout / Checkin

		internal static async Task<Notification> CreateAsync(Repository repository, NotificationCreationArgs args, CancellationToken cancellation)
		{
			// A new item starts with a notificationlist row whose keyword separators default to
			// "-".
			var itemData = new RepositoryItemData();
			var baseData = new notificationlist
			{
				notilistnum = repository.AllocateNewID(RepositoryItemType.Notification),
				notilistname = args.NotificationName,
				noteseparator = "-",
				notelastseparator = "-",
				processscope = (long)args.ProcessScope,
				notitype = (long)args.NotiType
			};
			itemData.AddDataObject(baseData);

			//Now that the notification object is created, create a notification object in the scheme
			//based on the type of the notification
			if (args.ProcessScope == NotificationProcessScope.DocumentTracking)
			{
				CreateDocTrackingNotification(itemData, (DocTrackNotificationCreationArgs)args);
			}
			else if (args.ProcessScope == NotificationProcessScope.Workflow)
			{
				CreateWorkflowNotification(baseData, (WFNotificationCreationArgs)args);
			}

			// The item is created by the factory, marked created, given its AutomaticallyGenerated
			// value, and only then added to the repository.
			var item = await RepositoryItemFactory.CreateAsync<Notification>(repository, RepositoryItemType.Notification, itemData, cancellation);
			item.OnCreated();
			item.AutomaticallyGenerated = args.AutomaticallyGenerated;
			await repository.AddRepositoryItemAsync(item);
			return item;
		}

		private static void CreateWorkflowNotification(notificationlist dbOject, WFNotificationCreationArgs args)
		{
			//If LifeCircle has not been specified we need to make the notification Shared.
			dbOject.scope = args.LifeCycle != ItemID.None ? args.LifeCycle.DatabaseID : 0;
		}

		private static void CreateDocTrackingNotification(RepositoryItemData itemData, DocTrackNotificationCreationArgs args)
		{
			// This row carries the folder type, message type and institution that DTMessageType
			// and the name lookup read later.
			var dbObjet = new doctracknotification
			{
				foldertypenum = args.FolderTypeNum,
				messagetype = (long)args.MessageType,
				institution = args.InstitutionID
			};
			itemData.AddDataObject(dbObjet);
		}

		internal static Task DeleteAsync(Notification notification)
		{
			// Removal is delegated to the repository.
			return notification.Repository.RemoveRepositoryItemAsync(notification);
		}

		public static Task<RepositoryItemList<Notification>> GetNotificationsAsync(Repository repository)
		{
			return repository.GetAllItemsAsync<Notification>(RepositoryItemType.Notification);
		}

		/// <summary>
		/// Checks to see if the given name is already in use.
		/// </summary>
		public static async Task<bool> IsNameInUseAsync(Repository repository
			, ItemID lifeCycle
			, RepositoryItem ignoreItem
			, string name
			, CancellationToken cancellation)
		{
			// Looks up notifications with this name inside the life cycle and ignores a match
			// whose ID equals ignoreItem's. For example, a rename that keeps an item's own name
			// finds only that item and returns false.
			var nots = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.Notification, lifeCycle, cancellation);
			return nots.Length > 0 &&
				(ignoreItem != null
				? nots.Any(o => o.ID != ignoreItem.ID)
				: nots.Any());
		}

		/// <summary>
		/// Checks to see if the given name is already in use.
		/// </summary>
		public static async Task<bool> IsNameInUseAsync(Repository repository
			, long processScope
			, string name
			, CancellationToken cancellation)
		{
			// This overload ignores life cycle and counts a match only when its ProcessScope
			// equals the one given.
			var notifications = await repository.TryGetItemsAsync<Notification>(name, RepositoryItemType.Notification, cancellation);
			return notifications.Length > 0 && notifications.Any(o => o.ProcessScope == processScope);
		}
		#endregion

		#region Content Changed / Keyword Map Manipulation
		public Task ContentChangedAsync()
		{			
			// Only the first content change raises a modification; while the item is already dirty
			// this does nothing. An empty property name is passed.
			if (!IsDirty)
			{
				OnBeforeModified();
				return OnModifiedAsync(propertyName: string.Empty);
			}
			return Task.CompletedTask;
		}

		public Task AddKeywordMap(notificationkw keywordMap)
		{
			OnBeforeModified();
			// As with recipients, the cache is updated only if it has already been built.
			_keywordMap?.Add(keywordMap);
			RepositoryItemData.AddDataObject(keywordMap);
			return OnModifiedAsync();
		}

		public Task RemoveKeywordMap(notificationkw keywordMap)
		{
			OnBeforeModified();
			_keywordMap?.Remove(keywordMap);
			RepositoryItemData.RemoveDataObject(keywordMap);
			return OnModifiedAsync();
		}

		public Task UpdateKeywordMap(IEnumerable<notificationkw> keywordMap)
		{
			OnBeforeModified();
			// Clears the cache and replaces every keyword-map row with the given set.
			_keywordMap = null;
			RepositoryItemData.RemoveDataObjectsOfType<notificationkw>();
			RepositoryItemData.AddDataObjects(keywordMap);
			return OnModifiedAsync();
		}

		public Task RemoveAllKeywordMap()
		{
			// Count() builds the cache if needed; with no rows the method returns without raising
			// a modification.
			if (KeywordMap.Count() > 0)
			{
				OnBeforeModified();
				_keywordMap = null;
				RepositoryItemData.RemoveDataObjectsOfType<notificationkw>();
				return OnModifiedAsync();
			}
			else
			{
				return Task.CompletedTask;
			}
		}
		#endregion

		#region Protected Functions
		bool RecipientsRequired()
		{
			// Recipients are required for the workflow scopes, ECSubmit, XmlForms and any unlisted
			// scope. Document tracking requires them only when the message type is NotUsed, and
			// ClientServerMessage never requires them.
			switch ((NotificationProcessScope)ProcessScope)
			{
				case NotificationProcessScope.Workflow:
				case NotificationProcessScope.WorkflowReminder:
				case NotificationProcessScope.WorkflowEscalation:
				case NotificationProcessScope.WorkflowEscalationReminder:
				case NotificationProcessScope.WorkflowNotification:
				case NotificationProcessScope.WorkflowEscalationNotification:
				case NotificationProcessScope.ECSubmit:
				case NotificationProcessScope.XmlForms:
					return true;
				case NotificationProcessScope.DocumentTracking:
					//Because DTMessageType is flags, we have to use == 0.
					return DTMessageType == (long)DocTrackNotificationType.NotUsed;
				case NotificationProcessScope.ClientServerMessage:
					return false;
				default:
					return true;
			}
		}

		bool SubjectRequired()
		{
			// Document tracking follows the same NotUsed rule as for recipients. The workflow
			// scopes, ECSubmit and XmlForms require a subject unless the type is Plain, and any
			// other scope, ClientServerMessage included, always requires one.
			switch ((NotificationProcessScope)ProcessScope)
			{
				case NotificationProcessScope.DocumentTracking:
					//Because DTMessageType is flags, we have to use == 0.
					return DTMessageType == (long)DocTrackNotificationType.NotUsed;
				case NotificationProcessScope.Workflow:
				case NotificationProcessScope.WorkflowEscalation:
				case NotificationProcessScope.WorkflowEscalationNotification:
				case NotificationProcessScope.WorkflowEscalationReminder:
				case NotificationProcessScope.WorkflowNotification:
				case NotificationProcessScope.WorkflowReminder:
				case NotificationProcessScope.ECSubmit:
				case NotificationProcessScope.XmlForms:
					// Subject must be specified for Formatted notifications.
					return NotificationType != NotificationType.Plain;
				default:
					return true;
			}
		}
		#endregion

		#region Static Utility Methods
		/// <summary>
		/// Called by the notification editor control whenever it successfully completes a request to check out or check in.
		/// </summary>
		internal void OnNotiCheckedInOrOut()
		{
			// Raises the change notification for the lock-derived property, which has no setter of
			// its own.
			OnPropertyChanged(BindingEventArgs.IsCheckedOutByCurrentUser);
		}

		private static Task<string> CreateUniqueNameAsync(Repository repository, WFLifeCycle lifeCycle, string startingName, CancellationToken cancellation)
		{
			// A null life cycle passes a null ID to the unique-name helper.
			return RepositoryUtils.CreateUniqueNameAsync(repository, RepositoryItemType.Notification, lifeCycle?.ID, 50, startingName, cancellation);
		}

		/// <summary>
		/// The formatted body as the commands send it: the test (edited) version when useTestVersion,
		/// which the delegate is asked for as its only-if-modified flag; the history is kept.
		/// </summary>
		public Stream GetFormattedMessage(bool useTestVersion)
		{
			// Passes useTestVersion as the delegate's onlyIfModified argument, with clearHistory
			// set to false.
			return GetFormattedMessage(useTestVersion, false);
		}

		/// <summary>
		/// Attempts to get a formatted notification body. 
		/// The stream is managed by the delegate that's been installed, so the client should NOT attempt to dispose it.
		/// If there is no installed delegate, then we'll fall back on the TemporaryStreamForMessage which may be null.
		/// </summary>
		public Stream GetFormattedMessage(bool onlyIfModified, bool clearHistory)
		{
			// The delegate's stream is preferred. TemporaryStreamForMessage is used only when
			// there is no delegate or the delegate returns null, and the result can still be null.
			Stream retVal = null;
			if (DocumentStreamDelegate != null)
			{
				retVal = DocumentStreamDelegate.Invoke(onlyIfModified, clearHistory);
			}

			if (retVal == null && TemporaryStreamForMessage != null)
			{
				retVal = TemporaryStreamForMessage;
			}

			return retVal;
		}

		/// <summary>
		/// Reads the rows from itemData when one is given, and otherwise from this item's own rows.
		/// The workflow scopes and ECSubmit return the stored name; document tracking derives the
		/// name from the message type; every other scope, including XmlForms and
		/// ClientServerMessage, returns an empty string.
		/// </summary>
		private string GetNotificationName(RepositoryItemData itemData)
		{
			notificationlist dbObject = null;
			doctracknotification dtobject = null;
			if (itemData != null)
			{
				dbObject = itemData.GetDataObject<notificationlist>();
				dtobject = itemData.GetDataObject<doctracknotification>();
			}
			else
			{
				dbObject = this.dataObject;
				dtobject = this.DTRecord;
			}

			switch ((NotificationProcessScope)dbObject.processscope)
			{
				case NotificationProcessScope.Workflow:
				case NotificationProcessScope.WorkflowEscalation:
				case NotificationProcessScope.WorkflowEscalationNotification:
				case NotificationProcessScope.WorkflowEscalationReminder:
				case NotificationProcessScope.WorkflowNotification:
				case NotificationProcessScope.WorkflowReminder:
				case NotificationProcessScope.ECSubmit:
					return dbObject.notilistname;
				case NotificationProcessScope.DocumentTracking:
					return NotificationUtils.GetDocTrackingNotificationName((DocTrackNotificationType)dtobject.messagetype);
				default:
					return string.Empty;
			}
		}
		#endregion

		#region Overrides
		internal override async Task RefreshDataObjectAsync(RepositoryItemData itemData)
		{
			// The caches are cleared before the base refresh so the next reads rebuild them from
			// the refreshed rows.
			_recipientList = null;
			_keywordMap = null;

			await base.RefreshDataObjectAsync(itemData);
		}

		protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
		{
			// After a save, the life-cycle scope is remapped to its database ID. Recipients whose
			// IsAddress flag is set have usergroupnum remapped as a group ID.
			dataObject.scope = await GetUpdatedDatabaseIDAsync(RepositoryItemType.LifeCycle, dataObject.scope);
			foreach (var recipient in GetDataObjects<notification>())
			{
				if (recipient.flags.IsFlagSet(NotificationFlags.IsAddress))
				{
					recipient.usergroupnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.Group, recipient.usergroupnum);
				}
			}
			CopyUpToThisVersion = 0;
			CopiedFromNotificationID = 0;
			// Clearing the per-edit state also disposes the temporary stream through its setter.
			TemporaryStreamForMessage = null;
			PlainTextContentChanged = false;
			AutomaticallyGenerated = false;
		}

		protected override Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation)
		{
			// Every modification of an already existing item is recorded as an
			// UpdateNotificationCommand.
			return Repository.ExecuteCommandAsync(new UpdateNotificationCommand(this), cancellation);
		}

		protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
		{
			ValidationResultImpl result = new ValidationResultImpl();
			// Subject and message checks use the default severity. Missing recipients are an
			// Error, while non-external recipients on a formatted notification and archiving
			// without a document type are Warnings.
			if (String.IsNullOrEmpty(Subject) && SubjectRequired())
			{
				result.AddIssue(new NotificationConfigurationIssue(Strings.GetString("STR_RC_SUBJECT_IS_NOT_CONFIGURED")));
			}

			if (NotificationType == NotificationType.Plain && String.IsNullOrEmpty(Message))
			{
				result.AddIssue(new NotificationConfigurationIssue(Strings.GetString("STR_RC_MESSAGE_IS_NOT_CONFIGURED")));
			}

			if (RecipientsRequired() && !Recipients.HasItems())
			{
				result.AddIssue(new NotificationConfigurationIssue(Strings.GetString("STR_RC_RECIPIENTS_ARE_NOT_CONFIGURED"), ValidationIssueSeverity.Error));
			}

			if (NotificationType == NotificationType.Formatted)
			{
				// A formatted notification whose recipients include anyone other than an external
				// user gets a warning.
				if (Recipients.Any(p => p.MailType != MailType.ToExternalUser))
				{
					result.AddIssue(new NotificationConfigurationIssue(Strings.GetString("STR_OS_NOTIFICATIONS_NOT_SUPPORTED_INTERNAL_RECIPIENTS"), ValidationIssueSeverity.Warning));
				}
			}

			// A document type ID of 0 or less counts as not configured while archiving on send is
			// enabled.
			if (ArchiveNotificationOnSend && ArchiveDocTypeID < 1)
			{
				result.AddIssue(new NotificationConfigurationIssue(Strings.GetString("STR_OS_NOTIFICATIONS_ARCHIVE_DOCTYPE_NOT_CONFIGURED"), ValidationIssueSeverity.Warning));
			}

			return Task.FromResult<IValidationResult>(result);
		}

		public override bool SupportsRevertToLastSaved
		{
			// Reverting is offered only once the item has been saved.
			get { return (this.ID.IsSaved); }
		}

		public override bool NameRequiresAsync => false;
		/// <summary>
		/// The name is computed synchronously from the current rows and wrapped in a completed
		/// task.
		/// </summary>
		public override Task<string> GetNameAsync() => Task.FromResult(GetNotificationName(null));

		protected override Task<string> GetNameAsync(RepositoryItemData itemData) => Task.FromResult(GetNotificationName(itemData));

		public override bool AllowRetrievalByName
		{
			get { return true; }
		}

			#endregion

		#region ILifeCycleScope Methods
		public Task<bool> IsOrphanedAsync()
		{
			return Task.FromResult(false);
		}
		public WFScopeType ScopeType
		{
			get
			{
				// Scope 0 means Shared, -1 means Global, and any other value is a life-cycle
				// database ID, reported as Local.
				if (dataObject.scope == 0)
				{
					return WFScopeType.Shared;
				}
				else if (dataObject.scope == -1)
				{
					return WFScopeType.Global;
				}
				return WFScopeType.Local;
			}
		}

		public async Task<ILifeCycleScope> CopyAsync(WFLifeCycle toLifeCycle, CopyContext context)
		{
			// Takes the current name and makes it unique within the target life cycle before
			// copying.
			var name = await GetNameAsync();
			var uniqueName = await CreateUniqueNameAsync(Repository, toLifeCycle, name, System.Threading.CancellationToken.None);
			return await CopyAsync(toLifeCycle, uniqueName, context);
		}

		public async Task<ILifeCycleScope> CopyAsync(WFLifeCycle toLifeCycle, string name, CopyContext context)
		{
			// The copy context maps each source to its copy, so a notification reached several
			// times during one copy operation is copied only once.
			if (context.TryGetNewItem(this, out Notification item))
			{
				return item;
			}

			// The new notification is created and filled, then registered with the context before
			// the body-specific steps run.
			var newNotification = await CopyNotificationPropertiesAsync(toLifeCycle, name, CancellationToken.None).ConfigureAwait(false);

			await context.AddAsync(this, newNotification, CancellationToken.None);

			// For plain notifications the body text is copied: fresh editor content from the
			// delegate when one is installed, and Message otherwise. The text is stored through
			// SetPlainTextMessage so the copy is marked as changed.
			if (NotificationType == Common.Core.Notifications.NotificationType.Plain)
			{
				string plainTextMessage = string.Empty;
				if (DocumentStreamDelegate == null)
				{
					plainTextMessage = this.Message;
				}
				else
				{
					using (var stream = DocumentStreamDelegate?.Invoke(false, false))
					{
						if (stream != null)
						{
							if (stream.CanSeek)
							{
								stream.Seek(0, SeekOrigin.Begin);
							}
							using (StreamReader reader = new StreamReader(stream))
							{
								plainTextMessage = reader.ReadToEnd();
							}
						}
					}
				}
				newNotification.SetPlainTextMessage(plainTextMessage);
			}
			else if (IsNew)
			{
				// A formatted source that was never saved can only pass on an existing copy chain,
				// so the copy inherits its revision and source pointers; without that chain it
				// throws.
				if (CopiedFromNotificationID > 0)
				{
					newNotification.MaxNotiRevision = MaxNotiRevision;
					newNotification.CopiedFromNotificationID = CopiedFromNotificationID;
					newNotification.CopyUpToThisVersion = CopyUpToThisVersion;
				}
				else
				{
					throw new InvalidOperationException("Could not find the source notification to copy from.");
				}
			}
			else
			{
				// A saved formatted source becomes the copy's origin: the copy's MaxNotiRevision
				// is set to 2, and the source's DatabaseID and current MaxNotiRevision are
				// recorded as the source and version limit.
				newNotification.MaxNotiRevision = 2;
				newNotification.CopiedFromNotificationID = this.DatabaseID;
				newNotification.CopyUpToThisVersion = MaxNotiRevision;
			}

			return newNotification;
		}

		private async Task<Notification> CopyNotificationPropertiesAsync(WFLifeCycle toLifeCycle, string name, CancellationToken cancellation)
		{
			// Creation goes through AddNotificationCommand, with the notification type and the
			// target life cycle ID (null when there is no target), and the new item is read from
			// the command afterwards.
			var args = new WFNotificationCreationArgs(NotificationType, toLifeCycle == null ? null : toLifeCycle.ID) { NotificationName = name };
			var addCommand = new AddNotificationCommand(args);
			await Repository.ExecuteCommandAsync(addCommand, cancellation);

			var newNot = addCommand.Notification;
			// Copy general Notification Properties
			newNot.Subject = Subject;
			await newNot.UpdateRecipientsAsync(this.Recipients, cancellation).ConfigureAwait(false);
			newNot.ArchiveNotificationOnSend = ArchiveNotificationOnSend;
			newNot.ArchiveDocTypeID = ArchiveDocTypeID;
			newNot.ArchiveAttachmentsOnSend = ArchiveAttachmentsOnSend;
			await newNot.UpdateKeywordMap(KeywordMap);
			newNot.KeywordSeparator = KeywordSeparator;
			newNot.LastKeywordSeparator = LastKeywordSeparator;
			newNot.AddOutlookHeader = AddOutlookHeader;

			return newNot;
		}
		#endregion

		#region ClientDataMgr functions

		public event EventHandler ConvertedToFormatted;

		public void ConvertToFormatted()
		{
			// The type is switched first, so handlers of ConvertedToFormatted already see
			// Formatted.
			NotificationType = NotificationType.Formatted;
			if (this.ConvertedToFormatted != null)
			{
				this.ConvertedToFormatted(this, EventArgs.Empty);
			}
		}

		public event EventHandler RevertEditorToLastSaved;

		protected override void OnRevertedToLastSaved()
		{
			// Reverting clears both caches and the dirty flag. It then removes the
			// UpdateNotification command whose dirty items include this item, blocking on each
			// command's lookup in turn.
			this._recipientList = null;
			this._keywordMap = null;
			this.SetIsDirty(false);
			//Remove this item from the command history.
			//Need to find and remove the command for this Notification.
			var command = this.Repository.Commands
						  .Where(o => o.CommandType == RepositoryCommandType.UpdateNotification
									  && AsyncUtils.RunSynchronously(() => o.GetDirtyItemsAsync(CancellationToken.None)).Contains(this))
						  .FirstOrDefault();
			if (command != null)
			{
				this.Repository.EraseCommand(command);
			}

			if (NotificationType == NotificationType.Plain)
			{
				// Only plain notifications held by the lock manager are unlocked on revert.
				if (this.Repository.LockManager.IsLocked(this))
				{
					this.Repository.LockManager.Unlock(this);
				}
			}

			if (RevertEditorToLastSaved != null)
			{
				// The editor is notified before the temporary stream is disposed and the
				// plain-text flag is cleared.
				RevertEditorToLastSaved(this, EventArgs.Empty);
			}
			TemporaryStreamForMessage = null;
			PlainTextContentChanged = false;
		}
		public void ResetEventHandlers()
		{
			// Detaches every subscriber from both events.
			RevertEditorToLastSaved = null;
			ConvertedToFormatted = null;
		}

		#endregion
	}
}
