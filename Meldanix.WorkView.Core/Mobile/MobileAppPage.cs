/*
 * Wraps an rmmobileapppage data object that links a mobile component id to a mobile app id and
 * carries flags and a sequence number. Each column is exposed as a property that reads and writes
 * the wrapped object directly.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using FenteLor;
using System;

namespace Meldanix.WorkView.Core.Mobile
{
	public class MobileAppPage : BasicDataObjectContainer<rmmobileapppage>, IMobileAppPage
	{
		public MobileAppPage(string dataSourceName, rmmobileapppage page) : base(page)
		{
			DataSourceName = dataSourceName;
		}

		/// <summary>
		/// Builds a page on a fresh data object with only the component id and the app id set. ID,
		/// Flags and SeqNum keep the object's defaults.
		/// </summary>
		public MobileAppPage(string dataSourceName, long componentId, long appId) : this(dataSourceName, new rmmobileapppage())
		{
			MobileComponentId = componentId;
			MobileAppId = appId;
		}

		public string DataSourceName { get; private set; }

		public long ID
		{
			get { return DataObject.mobileapppageid; }
			set { DataObject.mobileapppageid = value; }
		}

		public long MobileComponentId
		{
			get { return DataObject.mobilecomponentid; }
			set { DataObject.mobilecomponentid = value; }
		}

		public long MobileAppId
		{
			get { return DataObject.mobileappid; }
			set { DataObject.mobileappid = value; }
		}

		public long Flags
		{
			get { return DataObject.flags; }
			set { DataObject.flags = value; }
		}

		public long SeqNum
		{
			get { return DataObject.seqnum; }
			set { DataObject.seqnum = value; }
		}
	}
}
