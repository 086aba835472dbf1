/*
 * Wraps an rmmobileapp data object so that its columns can be read and written as typed
 * properties, and keeps the data source name alongside it for lookups such as localization. Most
 * properties map straight onto one field of DataObject, so setting one changes the wrapped object
 * itself. The nested MobileAppLock and LockStatus classes carry the lock key and the lock holder
 * details for a mobile app.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using FenteLor;
using System;

namespace Meldanix.WorkView.Core.Mobile
{
	public class MobileApp : BasicDataObjectContainer<rmmobileapp>, IMobileApp
	{
		public class MobileAppLock : ILockable
		{
			public MobileAppLock(long id)
			{
				LockKeyID = id;
			}

			public long LockKeyID { get; set; }
			public LockType LockType { get { return LockType.MobileAppLock; } }
			/// <summary>
			/// This is evaluated on every read, so it reports the current time and not a stored
			/// moment of locking.
			/// </summary>
			public DateTime LockTime { get { return DateTime.Now; } }
		}

		public class LockStatus
		{
			public UserInfo UserWithLock { get; set; }
			public DateTime LockTime { get; set; }
		}

		/// <summary>
		/// Starts from a fresh rmmobileapp through the public constructor, then sets the name and
		/// the parent application id. ID keeps the data object's default.
		/// </summary>
		private MobileApp(string dataSourceName, string name, long parentAppId)
			: this(dataSourceName, new rmmobileapp())
		{
			this.Name = name;
			this.RmApplicationId = parentAppId;
		}

		public MobileApp(string dataSourceName, rmmobileapp dataObject)
			: base(dataObject)
		{
			this.DataSourceName = dataSourceName;
		}

		public string DataSourceName { get; private set; }

		public long ID
		{
			get { return this.DataObject.mobileappid; }
			set { this.DataObject.mobileappid = value; }
		}

		public string Name
		{
			get { return DataObject.mobileappname.ToString(); }
			set { this.DataObject.mobileappname = value; }
		}

		/// <summary>
		/// Each of these three checks tests its own MobileAppFlags bit in the same flags field.
		/// There are no setters for them here.
		/// </summary>
		public bool IsDraft { get { return FlagUtility.IsFlagSet<MobileAppFlags>(this.DataObject.flags, MobileAppFlags.DRAFT); } }

		public bool IsActive { get { return FlagUtility.IsFlagSet<MobileAppFlags>(this.DataObject.flags, MobileAppFlags.ACTIVE); } }

		public bool ShowInAppList { get { return FlagUtility.IsFlagSet<MobileAppFlags>(this.DataObject.flags, MobileAppFlags.SHOW_IN_APP_LIST); } }
		public string NameLocalized
		{
			get
			{
				// The translation is keyed by data source, the MobileApp configuration item type
				// and this app's ID. When no translation exists, the plain Name is returned.
				LocalizedConfigItem item = LocalizedConfigItem.GetLocalizedName(
					DataSourceName,
					ConfigurationItemType.MobileApp,
					ID);
				if (item != null)
					return item.TranslatedValue;
				return Name;
			}
		}

		public long RmApplicationId
		{
			get { return this.DataObject.rmapplicationid; }
			set { this.DataObject.rmapplicationid = value; }
		}

		public long RmDescriptionId
		{
			get { return this.DataObject.rmdescriptionid; }
			set { this.DataObject.rmdescriptionid = value; }
		}

		public string PublishedHash
		{
			get { return DataObject.publishedhash; }
			set { DataObject.publishedhash = value; }
		}
	}
}
