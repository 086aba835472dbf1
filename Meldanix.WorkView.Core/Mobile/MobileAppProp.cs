/*
 * Wraps an rmmobileappprop data object that stores one string value for a mobile app, identified
 * by a MobileAppProperty enum value. The second constructor creates a fresh data object and fills
 * every column except the ID through the property setters, so both constructors end with the same
 * wrapping.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using FenteLor;
using System;

namespace Meldanix.WorkView.Core.Mobile
{
	public class MobileAppProp : BasicDataObjectContainer<rmmobileappprop>, IMobileAppProp
	{
		public MobileAppProp(string dataSourceName, rmmobileappprop dObj) : base(dObj)
		{
			this.DataSourceName = dataSourceName;
		}

		public MobileAppProp(
			string dataSourceName,
			MobileAppProperty property,
			string value,
			long flags,
			long mobileAppId
		) : this(dataSourceName, new rmmobileappprop())
		{
			this.MobileAppProperty = property;
			this.Value = value;
			this.Flags = flags;
			this.MobileAppId = mobileAppId;
		}

		public string DataSourceName { get; private set; }

		public long ID
		{
			get { return this.DataObject.mobileapppropid; }
			set { this.DataObject.mobileapppropid = value; }
		}

		public MobileAppProperty MobileAppProperty
		{
			// The column holds a long. The getter narrows it to int before casting to the enum,
			// and the setter widens the enum back to long.
			get { return (MobileAppProperty)(int)this.DataObject.mobileappproperty; }
			set { this.DataObject.mobileappproperty = (long)value; }
		}

		public string Value
		{
			get { return this.DataObject.value; }
			set { this.DataObject.value = value; }
		}

		public long Flags
		{
			get { return this.DataObject.flags; }
			set { this.DataObject.flags = value; }
		}

		public long MobileAppId
		{
			get { return this.DataObject.mobileappid; }
			set { this.DataObject.mobileappid = value; }
		}
	}
}
