/*
 * Represents one email notification as a repository item backed by an rmnotification row: sender,
 * To/CC/BCC lists, subject, message, triggering events, and a condition that compares an item
 * against a value. Plain fields live on the row, while sender, recipients, subject and message are
 * named string properties in RepositoryItemData. The testtype column packs the event flags into
 * its low three bits and the condition type into the bits above them. New items come only from
 * CreateAsync, which builds the row, registers the item and queues a create command. Later edits
 * queue update commands, saving remaps stored IDs, and dependencies come from tokens in the text
 * fields.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.WVNotification)]
	public class WVNotification : RepositoryItem<rmnotification>
	{
		#region Static Members

		/// <summary>
		/// These accessors are handed to the base constructor so the base class can read and write
		/// this row's ID and name columns.
		/// </summary>
		private static readonly Func<rmnotification, Int64> fnGetID = o => o.notificationid;
		private static readonly Action<rmnotification, Int64> fnSetID = (o, v) => o.notificationid = v;
		private static readonly Func<rmnotification, string> fnGetName = o => o.rmname;
		private static readonly Action<rmnotification, string> fnSetName = (o, v) => o.rmname = v;

		/// <summary>
		/// Stored recipient lists are split on this character; the setters join entries with "; ",
		/// so split pieces keep a leading space that trimAndDecode removes.
		/// </summary>
		private static char[] _delimiters = new char[] { ';' };

		/// <summary>
		/// Event bits of testtype. The ConditionType setter keeps only these bits before adding the
		/// new condition, so a condition change never clears the event flags.
		/// </summary>
		private const long NotificationEventMask = 0x7L;
		/// <summary>
		/// Condition bits of testtype, bits 3 to 10. For example, testtype 0x0B masks to condition
		/// 0x08, and its event bits are 0x3.
		/// </summary>
		private const long ConditionTypeMask = 0x7F8L;

		/// <summary>
		/// Values of notificationtype. IsDisabled reads true only for NoNotification, and any other
		/// stored value reads as enabled.
		/// </summary>
		internal enum NotificationType : long
		{
			NoNotification = 0,
			NotifyByEmail = 1,
		}

		/// <summary>
		/// Values of deliveryflags; EmailPerRecipient reads the PerRecipient bit.
		/// </summary>
		internal enum DeliveryType : long
		{
			AllAtOnce = 0,
			PerRecipient = 1,
		}

		/// <summary>
		/// The item kind a condition's testid names; None (the repository's None) for conditions
		/// that name no item.
		/// </summary>
		internal enum NotificationRepositoryItemType : long
		{
			/// <summary>
			/// CompareFromID and the post-save hook compare ConditionFromIDType against this value
			/// after casting it back to RepositoryItemType.
			/// </summary>
			None = (long)RepositoryItemType.None,
		}

		#endregion Static Members

		#region Binding Event Args

		/// <summary>
		/// Hides the base BindingEventArgs. Each field is the PropertyChanged argument raised when
		/// the matching property changes.
		/// </summary>
		public new class BindingEventArgs : RepositoryItemBindingEventArgs
		{
			public static readonly PropertyChangedEventArgs Description = PropertyHelper.CreateEventArg<WVNotification, string>(o => o.Description);
			public static readonly PropertyChangedEventArgs Sender = PropertyHelper.CreateEventArg<WVNotification, string>(o => o.Sender);
			/// <summary>
			/// The CC and BCC setters also raise this argument, so listeners see a change to any of
			/// the three lists as a Recipients change.
			/// </summary>
			public static readonly PropertyChangedEventArgs Recipients = PropertyHelper.CreateEventArg<WVNotification, IEnumerable<string>>(o => o.Recipients);
			public static readonly PropertyChangedEventArgs Subject = PropertyHelper.CreateEventArg<WVNotification, string>(o => o.Subject);
			public static readonly PropertyChangedEventArgs Message = PropertyHelper.CreateEventArg<WVNotification, string>(o => o.Message);
			public static readonly PropertyChangedEventArgs IsDisabled = PropertyHelper.CreateEventArg<WVNotification, bool>(o => o.IsDisabled);
			public static readonly PropertyChangedEventArgs SendOnCreated = PropertyHelper.CreateEventArg<WVNotification, bool>(o => o.SendOnCreated);
			public static readonly PropertyChangedEventArgs SendOnChanged = PropertyHelper.CreateEventArg<WVNotification, bool>(o => o.SendOnChanged);
			public static readonly PropertyChangedEventArgs SendOnDeleted = PropertyHelper.CreateEventArg<WVNotification, bool>(o => o.SendOnDeleted);
			public static readonly PropertyChangedEventArgs EmailPerRecipient = PropertyHelper.CreateEventArg<WVNotification, bool>(o => o.EmailPerRecipient);
			public static readonly PropertyChangedEventArgs ConditionType = PropertyHelper.CreateEventArg<WVNotification, NotificationConditionType>(o => o.ConditionType);
			public static readonly PropertyChangedEventArgs CompareFromID = PropertyHelper.CreateEventArg<WVNotification, ItemID>(o => o.CompareFromID);
			public static readonly PropertyChangedEventArgs Operator = PropertyHelper.CreateEventArg<WVNotification, wvOperator>(o => o.Operator);
			public static readonly PropertyChangedEventArgs CompareToValue = PropertyHelper.CreateEventArg<WVNotification, string>(o => o.CompareToValue);
			public static readonly PropertyChangedEventArgs IterationType = PropertyHelper.CreateEventArg<WVNotification, NotificationIterationType>(o => o.IterationType);
		}

		#endregion Binding Event Args

		#region Static Methods

		public static bool TryFindByID(Repository repository, ItemID id, out WVNotification notification)
		{
			return repository.TryGetRepositoryItem<WVNotification>(id, out notification);
		}

		public static async Task<RepositoryItemList<WVNotification>> GetNotificationsAsync(Repository repository, CancellationToken cancellation)
		{
			return await repository.GetAllItemsAsync<WVNotification>(RepositoryItemType.WVNotification, cancellation);
		}

		/// <summary>
		/// Same lookup as TryFindByID, but returns null when the ID is not found.
		/// </summary>
		public static WVNotification FromID(Repository repository, ItemID id)
		{
			if (repository.TryGetRepositoryItem<WVNotification>(id, out var item))
			{
				return item;
			}
			return null;
		}

		/// <summary>
		/// Creates a new <see cref="WVNotification" />
		/// </summary>
		public static async Task<WVNotification> CreateAsync(Repository repository, string name, WVClass scopedToClass, CancellationToken cancellation)
		{
			// The new row gets a freshly allocated ID and is enabled for email. Without a class,
			// the owner type is -1 and the owner ID is 0, so OwnerType is not Class and OwnerID
			// reports All.
			RepositoryItemData data = new RepositoryItemData();
			data.AddDataObject(new rmnotification
			{
				notificationid = repository.AllocateNewID(RepositoryItemType.WVNotification),
				notificationtype = (long)NotificationType.NotifyByEmail,
				rmname = name,
				ownerobjecttype = scopedToClass != null ? (long)ObjectType.Class : -1,
				ownerobjectid = scopedToClass != null ? scopedToClass.DatabaseID : 0,
			}, "");

			// Order matters: the factory builds the item, OnCreated runs, the item joins the
			// repository, and only then is the create command queued.
			WVNotification notification = await RepositoryItemFactory.CreateAsync<WVNotification>(repository, RepositoryItemType.WVNotification, data, cancellation);
			notification.OnCreated();
			await repository.AddRepositoryItemAsync(notification);
			await notification.AddCreateItemRepositoryCommandAsync(null);
			return notification;
		}

		public static async Task DeleteAsync(WVNotification notification)
		{
			// The item is removed from the repository before its delete command is queued,
			// mirroring the order in CreateAsync.
			await notification.Repository.RemoveRepositoryItemAsync(notification);
			await notification.AddDeleteItemRepositoryCommandAsync(null);
		}

		#endregion Static Methods

		#region Construction

		/// <summary>
		/// The error flag makes any direct use of this constructor fail to compile, which leaves
		/// the factory as the only way in.
		/// </summary>
		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true /*fail compile unless in RepositoryItemFactory.CreateAsync (which will cause a runtime bug)*/)]
		public WVNotification(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData, rmnotification.Columns.NOTIFICATIONID, rmnotification.Columns.RMNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}

		#endregion Construction

		#region Public Properties

		public string Description
		{
			get { return dataObject.rmdescription; }
			// Passes the current-culture comparison along with the old and new value to
			// SetDataObjectProperty.
			set { SetDataObjectProperty(dataObject.rmdescription, value, StringComparison.CurrentCulture, v => dataObject.rmdescription = v, BindingEventArgs.Description); }
		}

		public string Sender
		{
			// Sender is stored under the key "From", not under its own name, so its setter passes
			// the key explicitly. The setter does not wait for the write and modification handling
			// to finish.
			get { return GetDataObjectStringProperty("From"); }
			set { AsyncUtils.RunAndDontWait(() => SetDataObjectStringPropertyAsync("From", value, BindingEventArgs.Sender, CancellationToken.None)); }
		}

		public IEnumerable<string> Recipients
		{
			get
			{
				// Splits on ';', drops empty entries, then trims and decodes each one. For
				// example, "a@x; b@x;" yields "a@x" and "b@x". A missing property reads as "",
				// giving an empty sequence.
				return GetDataObjectStringProperty("To").Split(_delimiters, StringSplitOptions.RemoveEmptyEntries).Select(o => trimAndDecode(o));
			}
		}

		public IEnumerable<string> RecipientsCC
		{
			get
			{
				return GetDataObjectStringProperty("CC").Split(_delimiters, StringSplitOptions.RemoveEmptyEntries).Select(o => trimAndDecode(o));
			}
		}

		public IEnumerable<string> RecipientsBCC
		{
			get
			{
				return GetDataObjectStringProperty("BCC").Split(_delimiters, StringSplitOptions.RemoveEmptyEntries).Select(o => trimAndDecode(o));
			}
		}

		/// <summary>
		/// Splitting happens before this runs, so a \x04 inside an entry survives the split and
		/// only becomes ';' here.
		/// </summary>
		private string trimAndDecode(string source)
		{
			source = source.Trim();
			//Abbreviation: 0x04 is a delimiter used in the legacy ancestor IDs. The introduction of
			//a < 2000 user and a > 2000 user in the legacy ancestor ID string will cause the string
			//to be corrupted because the > 2000 use will require a 4 in its ID shortening the <2000
			//user ID value to 3 places (XXX.4XXXX.0.0.0) causing the markup key to be damaged if
			//interpreted as a string of size 5.
			if (source.IndexOf('\x04') != -1)
			{
				source = source.Replace('\x04', ';');
			}
			return source;
		}

		public string Subject
		{
			get { return GetDataObjectStringProperty("Subject"); }
			// This overload takes its key from the argument's PropertyName, "Subject", which
			// matches the key the getter reads. Message works the same way.
			set { AsyncUtils.RunAndDontWait(() => SetDataObjectStringPropertyAsync(value, BindingEventArgs.Subject, CancellationToken.None)); }
		}

		public string Message
		{
			get { return GetDataObjectStringProperty("Message"); }
			set { AsyncUtils.RunAndDontWait(() => SetDataObjectStringPropertyAsync(value, BindingEventArgs.Message, CancellationToken.None)); }
		}

		public bool IsDisabled
		{
			get { return dataObject.notificationtype == (long)NotificationType.NoNotification; }
			// Setting false always writes NotifyByEmail, so any other non-zero notificationtype is
			// replaced when the value is toggled back on.
			set { SetDataObjectProperty(dataObject.notificationtype == (long)NotificationType.NoNotification, value, v => dataObject.notificationtype = v ? (long)NotificationType.NoNotification : (long)NotificationType.NotifyByEmail, BindingEventArgs.IsDisabled); }
		}

		public bool SendOnCreated
		{
			// The three event properties share testtype with ConditionType and change only their
			// own flag.
			get { return dataObject.testtype.IsFlagSet(NotificationFlags.OnCreate); }
			set { this.SetDataObjectFlagsProperty(dataObject.testtype, NotificationFlags.OnCreate, value, v => dataObject.testtype = v, BindingEventArgs.SendOnCreated); }
		}

		public bool SendOnChanged
		{
			get { return dataObject.testtype.IsFlagSet(NotificationFlags.OnEdit); }
			set { this.SetDataObjectFlagsProperty(dataObject.testtype, NotificationFlags.OnEdit, value, v => dataObject.testtype = v, BindingEventArgs.SendOnChanged); }
		}

		public bool SendOnDeleted
		{
			get { return dataObject.testtype.IsFlagSet(NotificationFlags.OnDelete); }
			set { this.SetDataObjectFlagsProperty(dataObject.testtype, NotificationFlags.OnDelete, value, v => dataObject.testtype = v, BindingEventArgs.SendOnDeleted); }
		}

		public bool EmailPerRecipient
		{
			get { return dataObject.deliveryflags.IsFlagSet(DeliveryType.PerRecipient); }
			set
			{
				// Both delivery values are applied to one computed value, so the change is written
				// and announced once.
				long flags = dataObject.deliveryflags.SetFlag(DeliveryType.AllAtOnce, !value);
				flags = flags.SetFlag(DeliveryType.PerRecipient, value);
				SetDataObjectProperty(dataObject.deliveryflags, flags, v => dataObject.deliveryflags = v, BindingEventArgs.EmailPerRecipient);
			}
		}

		public NotificationConditionType ConditionType
		{
			// Keeps only the condition bits. The event bits never leak into the returned condition
			// type.
			get { return (NotificationConditionType)(int)(dataObject.testtype & ConditionTypeMask); }
			set
			{
				// Only the event bits of the old value are kept, so the previous condition's bits
				// are dropped before the new condition is applied.
				long oldFlags = dataObject.testtype & NotificationEventMask;
				long flags = oldFlags.SetFlag(value, true);
				SetDataObjectProperty(dataObject.testtype, flags, v => dataObject.testtype = v, BindingEventArgs.ConditionType);
			}
		}

		public ItemID CompareFromID
		{
			get
			{
				// How testid is read depends on the condition type. Conditions that name no item
				// report ItemID.None instead of a typed ID.
				RepositoryItemType type = ConditionFromIDType;
				if (type == (RepositoryItemType)NotificationRepositoryItemType.None)
				{
					return ItemID.None;
				}
				return new ItemID(type, dataObject.testid);
			}
			set { SetDataObjectProperty(dataObject.testid, value, v => dataObject.testid = v, BindingEventArgs.CompareFromID); }
		}

		private RepositoryItemType ConditionFromIDType
		{
			get
			{
				// List conditions name a class, ItemData and RightClick name item data, and the
				// three attribute-style conditions name an attribute. Every other condition names
				// no item.
				switch (ConditionType)
				{
					case NotificationConditionType.List: return RepositoryItemType.WVClass;
					case NotificationConditionType.ItemData:
					case NotificationConditionType.RightClick: return RepositoryItemType.WVItemData;
					case NotificationConditionType.DocumentAttribute:
					case NotificationConditionType.FolderAttribute:
					case NotificationConditionType.ParameterValue: return RepositoryItemType.WVAttribute;
					default: return (RepositoryItemType)NotificationRepositoryItemType.None;
				}
			}
		}

		public wvOperator Operator
		{
			get { return (wvOperator)dataObject.testop; }
			// Stores the operator's numeric value through SetTestOperator.
			set { SetDataObjectProperty(dataObject.testop, (long)value, SetTestOperator, BindingEventArgs.Operator); }
		}

		public string CompareToValue
		{
			get { return dataObject.testvalue; }
			set { SetDataObjectProperty(dataObject.testvalue, value, StringComparison.CurrentCulture, v => dataObject.testvalue = v, BindingEventArgs.CompareToValue); }
		}

		public NotificationIterationType IterationType
		{
			get { return (NotificationIterationType)dataObject.iterationflags; }
			set { SetDataObjectProperty(dataObject.iterationflags, (long)value, SetIterationFlags, BindingEventArgs.IterationType); }
		}

		public ObjectType OwnerType
		{
			get { return (ObjectType)dataObject.ownerobjecttype; }
			set
			{
				// Writes the row directly, without raising PropertyChanged or reporting a
				// modification.
				if (value != this.OwnerType)
				{
					dataObject.ownerobjecttype = (long)value;
				}
			}
		}

		public Meldanix.Common.Core.Configuration.ItemID OwnerID
		{
			get
			{
				//notice that this method should not result in any type of prompt to the dependency cache.
				if (OwnerType == ObjectType.Class)
				{
					// A class-owned notification reports its owner as a WVClass ID. Every other
					// owner type reports All, which marks the notification as unscoped.
					return GetDataObjectPropertyAsItemID(RepositoryItemType.WVClass, dataObject.ownerobjectid);
				}
				else
				{
					return ItemID.All;
				}
			}
		}

		public ItemID ClassID
		{
			get
			{
				// Unlike OwnerID, an unscoped notification reports None here, which callers use to
				// test for a class.
				if (OwnerType == ObjectType.Class)
					return OwnerID;
				else
					return ItemID.None;
			}
		}
		#endregion Public Properties

		#region Methods

		/// <summary>
		/// Returns at most one class, the owning class, and only if it still resolves. Unscoped
		/// notifications return an empty list.
		/// </summary>
		public IEnumerable<WVClass> GetParentClasses()
		{
			List<WVClass> ancestors = new List<WVClass>();

			var maybeClass = WVClass.FromID(Repository, ClassID);
			if (maybeClass != null)
			{
				ancestors.Add(maybeClass);
			}

			return ancestors;
		}

		public Task SetRecipientsAsync(IEnumerable<string> recipientList, CancellationToken cancellation)
		{
			// Joins entries with "; ", so "a" and "b" become "a; b" and an empty list stores "".
			// Recipients splits this back apart.
			StringBuilder sb = new StringBuilder();
			foreach (string recipient in recipientList)
			{
				if (sb.Length > 0)
				{
					sb.Append("; ");
				}
				sb.Append(recipient);
			}
			return SetDataObjectStringPropertyAsync("To", sb.ToString(), BindingEventArgs.Recipients, cancellation);
		}

		public Task SetCCRecipientsAsync(IEnumerable<string> recipientList, CancellationToken cancellation)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string recipient in recipientList)
			{
				if (sb.Length > 0)
				{
					sb.Append("; ");
				}
				sb.Append(recipient);
			}
			return SetDataObjectStringPropertyAsync("CC", sb.ToString(), BindingEventArgs.Recipients, cancellation);
		}

		public Task SetBCCRecipientsAsync(IEnumerable<string> recipientList, CancellationToken cancellation)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string recipient in recipientList)
			{
				if (sb.Length > 0)
				{
					sb.Append("; ");
				}
				sb.Append(recipient);
			}
			return SetDataObjectStringPropertyAsync("BCC", sb.ToString(), BindingEventArgs.Recipients, cancellation);
		}

		private string GetDataObjectStringProperty(string propertyName)
		{
			// A property that was never set reads as "", so callers never get null.
			return RepositoryItemData.GetProperty(propertyName, string.Empty);
		}

		private Task<bool> SetDataObjectStringPropertyAsync(string newValue, PropertyChangedEventArgs eventArgs, CancellationToken cancellation)
		{
			return SetDataObjectStringPropertyAsync(eventArgs.PropertyName, newValue, eventArgs, cancellation);
		}

		private async Task<bool> SetDataObjectStringPropertyAsync(string dataObjectPropertyName, string newValue, PropertyChangedEventArgs eventArgs, CancellationToken cancellation)
		{
			// The comparison is ordinal. The value is written, PropertyChanged raised and
			// OnModifiedAsync awaited only when the value differs, and the result tells whether
			// anything changed.
			if ((RepositoryItemData.GetProperty(dataObjectPropertyName, string.Empty)) != newValue)
			{
				RepositoryItemData.SetProperty(dataObjectPropertyName, newValue);
				OnPropertyChanged(eventArgs);
				await OnModifiedAsync(ChangeType.Unknown, eventArgs.PropertyName, cancellation).ConfigureAwait(false);
				return true;
			}
			return false;
		}

		#endregion Methods

		protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
		{
			// After a save, stored IDs may need to become database IDs. The owner is remapped only
			// for class-owned notifications, and testid only when the condition names an item.
			if (OwnerID != ItemID.All)
			{
				dataObject.ownerobjectid = await GetUpdatedDatabaseIDAsync(OwnerID.Type, dataObject.ownerobjectid);
			}

			if (ConditionFromIDType != (RepositoryItemType)NotificationRepositoryItemType.None)
			{
				dataObject.testid = await GetUpdatedDatabaseIDAsync(ConditionFromIDType, dataObject.testid);
			}
		}

		protected override async Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
		{
			// A set, because the same attribute or filter can appear in several fields.
			var dependencies = new HashSet<ItemID>();

			// Gather attributes from Subject, Message and Sender
			if (ClassID != Meldanix.Common.Core.Configuration.ItemID.None)
			{
				WVClass relativeClass = WVClass.FromID(Repository, ClassID);
				if (relativeClass != null)
				{
					dependencies.Add(ClassID);
					dependencies.AddRange(RepositoryUtils.GetAttributeIdsFromNotificationTokensInString(Subject, relativeClass));
					dependencies.AddRange(RepositoryUtils.GetAttributeIdsFromNotificationTokensInString(Message, relativeClass));
					dependencies.AddRange(RepositoryUtils.GetAttributeIdsFromNotificationTokensInString(Sender, relativeClass));

					foreach (string address in Recipients)
					{
						dependencies.AddRange(RepositoryUtils.GetAttributeIdsFromNotificationTokensInString(address, relativeClass));
					}
					foreach (string address in RecipientsCC)
					{
						dependencies.AddRange(RepositoryUtils.GetAttributeIdsFromNotificationTokensInString(address, relativeClass));
					}
					foreach (string address in RecipientsBCC)
					{
						dependencies.AddRange(RepositoryUtils.GetAttributeIdsFromNotificationTokensInString(address, relativeClass));
					}
				}
			}

			// Filter tokens are resolved against the whole repository and are gathered whether or
			// not the notification has an owning class.
			dependencies.AddRange(await RepositoryUtils.GetFilterIdsFromNotificationTokensInStringAsync(Subject, Repository));
			dependencies.AddRange(await RepositoryUtils.GetFilterIdsFromNotificationTokensInStringAsync(Message, Repository));
			dependencies.AddRange(await RepositoryUtils.GetFilterIdsFromNotificationTokensInStringAsync(Sender, Repository));
			foreach (string address in Recipients)
				dependencies.AddRange(await RepositoryUtils.GetFilterIdsFromNotificationTokensInStringAsync(address, Repository));
			foreach (string address in RecipientsCC)
				dependencies.AddRange(await RepositoryUtils.GetFilterIdsFromNotificationTokensInStringAsync(address, Repository));
			foreach (string address in RecipientsBCC)
				dependencies.AddRange(await RepositoryUtils.GetFilterIdsFromNotificationTokensInStringAsync(address, Repository));

			return dependencies;
		}

		protected override Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation)
		{
			// Every change to an existing notification, whatever its type or property, queues an
			// update command.
			return AddUpdateItemRepositoryCommandAsync(null);
		}

		private void SetTestOperator(long v) { dataObject.testop = v; }
		private void SetIterationFlags(long v) { dataObject.iterationflags = v; }

	}
}
