/*
 * Exposes one stored per-user settings row for a filter bar item, keyed by item ID and user
 * number, with typed access to its flags.
 */
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Providers;

using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
	public class FilterBarItemUserSettings : BasicDataObjectContainer<rmfilterbaritemusersettings>, IFilterBarItemUserSettings, IDataObjectContainer<rmfilterbaritemusersettings>
	{	
		internal FilterBarItemUserSettings(string dataSourceName, rmfilterbaritemusersettings dataObject) : base(dataObject)
		{		
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			this.DataSourceName = dataSourceName;
		}

		public string DataSourceName { get; private set; }
		public long ID { get { return DataObject.fbisettingsid; } }
		public long FilterbaritemID { get { return DataObject.filterbaritemid; } }
		public long UserNum { get { return DataObject.usernum; } }
		/// <summary>
		/// Flags round-trips through the row's long flags column, so setting it writes straight
		/// into the underlying data object.
		/// </summary>
		public FilterBarItemUserSettingsFlags Flags { get { return (FilterBarItemUserSettingsFlags) DataObject.flags; } set { DataObject.flags = (long)value; } }
	}
}
