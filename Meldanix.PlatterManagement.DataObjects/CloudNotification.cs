/*
 * Wraps a cloudnotification record through DataObjectContainer, exposing its list number, its
 * first and recurring notification values, and two bits of its flags column as bools.
 * CloudNotificationList is a plain list of these objects.
 */
using Meldanix.Common;
using FenteLor;

using Meldanix.Data.Legacy;

namespace Meldanix.PlatterManagement.DataObjects
{
	public class CloudNotification : DataObjectContainer<cloudnotification>
	{
		public CloudNotification() { }

		public CloudNotification(cloudnotification obj) : base(obj) { }

		public long NotiListNum
		{
			get
			{
				return dataObject.notilistnum;
			}

			set
			{
				dataObject.notilistnum = value;
			}
		}

		public long FirstNotification
		{
			get
			{
				return this.dataObject.firstnotification;
			}

			set
			{
				this.dataObject.firstnotification = value;
			}
		}

		public long RecurringNotification
		{
			get
			{
				return this.dataObject.recurringnotification;
			}

			set
			{
				this.dataObject.recurringnotification = value;
			}
		}

		public bool Enabled
		{
			get
			{
				// Enabled is the inverse of the stored Disabled flag.
				return !dataObject.flags.IsFlagSet(CloudNotificationFlags.Disabled);
			}

			set
			{
				// Reads the flags into a local, has SetFlag change the Disabled flag there, and
				// writes the result back; setting Enabled to false sets Disabled.
				long flags = dataObject.flags;
				flags.SetFlag(CloudNotificationFlags.Disabled, !value);
				dataObject.flags = flags;
			}
		}

		public bool Recurring
		{
			get
			{
				return dataObject.flags.IsFlagSet(CloudNotificationFlags.Recurring);
			}

			set
			{
				// Same read, change and write-back for the Recurring flag, without inversion.
				long flags = dataObject.flags;
				flags.SetFlag(CloudNotificationFlags.Recurring, value);
				dataObject.flags = flags;
			}
		}
	}

	public class CloudNotificationList : DataObjectList<CloudNotification>
	{
	}
}
