/*
 * Exposes one filter bar item row as read/write properties and links it to related configuration
 * through providers reached via the data object helper. GetFilter and GetFilterBar resolve by the
 * stored FilterID and FilterBarID using a caller's session. GetSubFilters and NameLocalized
 * instead key on the item's own ID and stored DataSourceName. No provider is cached: each provider
 * property walks the helper's ProviderAccess on every call, so each lookup goes through whatever
 * the helper returns at that moment.
 */
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Providers;

using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Wraps an rmfilterbaritem row; every setter writes straight into the data object, so changes
	/// persist only when that object is saved.
	/// </summary>
	public class FilterBarItem : BasicDataObjectContainer<rmfilterbaritem>, IFilterBarItem, ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized, IDataObjectContainer<rmfilterbaritem>
	{
		/// <summary>
		/// This is the only route to the providers and the localization lookup; the constructor
		/// rejects null, so later dereferences rely on it.
		/// </summary>
		private readonly IDataObjectHelper _dataObjectHelper;

		internal FilterBarItem(string dataSourceName, rmfilterbaritem dataObject, IDataObjectHelper dataObjectHelper) : base(dataObject)
		{
			// DataSourceName must be non-blank because NameLocalized and GetSubFilters pass it to
			// providers.
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

			this.DataSourceName = dataSourceName;
			this._dataObjectHelper = dataObjectHelper;
		}

		/// <summary>
		/// This helper accessor is what the three provider properties below build on.
		/// </summary>
		private IProviderAccess ProviderAccess
		{
			get { return _dataObjectHelper.ProviderAccess; }
		}

		private IFilterProvider FilterProvider
		{
			get
			{
				return ProviderAccess.FilterProvider;
			}
		}

		private IFilterBarProvider FilterBarProvider
		{
			get
			{
				return ProviderAccess.FilterBarProvider;
			}
		}

		private IFilterBarSubFilterProvider FilterBarSubFilterProvider
		{
			get
			{
				return ProviderAccess.FilterBarSubFilterProvider;
			}
		}

		public string DataSourceName { get; private set; }

		/// <summary>
		/// ID keys the translation lookup and the sub-filter query, so setting it makes
		/// NameLocalized and GetSubFilters answer for the new ID.
		/// </summary>
		[DatabaseColumn(rmfilterbaritemColumn.filterbaritemid)]
		public long ID
		{
			get
			{
				return DataObject.filterbaritemid;
			}
			set
			{
				DataObject.filterbaritemid = value;
			}
		}

		[DatabaseColumn(rmfilterbaritemColumn.filterbaritemname)]
		public string Name
		{
			get
			{
				return DataObject.filterbaritemname;
			}
			set
			{
				DataObject.filterbaritemname = value;
			}
		}

		[DatabaseColumn(rmfilterbaritemColumn.sequenceid)]
		public long SequenceID
		{
			get
			{
				return DataObject.sequenceid;
			}
			set
			{
				DataObject.sequenceid = value;
			}
		}

		/// <summary>
		/// GetFilter reads this and hands it to FilterProvider.FromID.
		/// </summary>
		[DatabaseColumn(rmfilterbaritemColumn.filterid)]
		public long FilterID
		{
			get
			{
				return DataObject.filterid;
			}
			set
			{
				DataObject.filterid = value;
			}
		}

		/// <summary>
		/// GetFilterBar looks the bar up by this value in the session's data source.
		/// </summary>
		[DatabaseColumn(rmfilterbaritemColumn.filterbarid)]
		public long FilterBarID
		{
			get
			{
				return DataObject.filterbarid;
			}
			set
			{
				DataObject.filterbarid = value;
			}
		}

		[DatabaseColumn(rmfilterbaritemColumn.resourceid)]
		public long ResourceID
		{
			get
			{
				return DataObject.resourceid;
			}
			set
			{
				DataObject.resourceid = value;
			}
		}

		[DatabaseColumn(rmfilterbaritemColumn.rmdescription)]
		public string Description
		{
			get
			{
				return DataObject.rmdescription;
			}
			set
			{
				DataObject.rmdescription = value;
			}
		}

		[DatabaseColumn(rmfilterbaritemColumn.usernum)]
		public long UserNum
		{
			get
			{
				return DataObject.usernum;
			}
			set
			{
				DataObject.usernum = value;
			}
		}

		[DatabaseColumn(rmfilterbaritemColumn.flags)]
		public long Flags
		{
			get
			{
				return DataObject.flags;
			}
			set
			{
				DataObject.flags = value;
			}
		}

		public string NameLocalized
		{
			get
			{
				// Falls back to Name when no translation exists for this item's ID.
				ILocalizedConfigItem localizedConfigItem = _dataObjectHelper.LocalizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.FilterBarItem, ID);
				if (localizedConfigItem != null)
				{
					return localizedConfigItem.TranslatedValue;
				}
				return Name;
			}
		}

		public IFilter GetFilter(ISession session)
		{
			// Resolves through the session, while GetSubFilters uses the stored DataSourceName;
			// the two can differ.
			return FilterProvider.FromID(session, FilterID, false);
		}

		/// <summary>
		/// Dereferences session directly, so a null session throws NullReferenceException; the
		/// stored DataSourceName is ignored here.
		/// </summary>
		public IFilterBar GetFilterBar(ISession session)
		{
			return FilterBarProvider.FromID(session.DataSourceName, FilterBarID);
		}

		/// <summary>
		/// Queries the provider on every call with no session, keyed by the current ID; an item
		/// whose ID was changed returns the sub-filters of the new ID.
		/// </summary>
		public ICoreObjectList<IFilterBarSubFilter> GetSubFilters()
		{
			return FilterBarSubFilterProvider.GetFilterBarSubFilters(DataSourceName, ID);
		}
	}
}
