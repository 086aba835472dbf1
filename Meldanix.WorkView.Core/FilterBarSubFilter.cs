/*
 * Presents one sub-filter row, which ties a filter bar item to a filter by ID and orders it by
 * SequenceID, as read-only properties. Beyond plain field reads, its only behaviour is the
 * localized name, fetched from the helper's LocalizedConfigItemProvider with the stored
 * DataSourceName and the row's ID.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Entity;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Core.Extensions;
using Meldanix.WorkView.Providers;
using Guard = Meldanix.Common.Guard;


namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Read-only wrapper over an rmfilterbarsubfilters row, pointing from a filter bar item to a
	/// filter.
	/// </summary>
	public class FilterBarSubFilter : BasicDataObjectContainer<rmfilterbarsubfilters>, IFilterBarSubFilter, ICoreObjectIndexedById
	{
		/// <summary>
		/// Both guards run before any assignment, so a blank data source or a null helper fails
		/// construction rather than a later lookup.
		/// </summary>
		internal FilterBarSubFilter(string dataSourceName, rmfilterbarsubfilters dataObject, IDataObjectHelper dataObjectHelper) : base(dataObject)
		{		
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

			this.DataSourceName = dataSourceName;
			this._dataObjectHelper = dataObjectHelper;
		}

		public string DataSourceName { get; private set; }
		/// <summary>
		/// This ID keys the FilterBarSubFilter translation lookup.
		/// </summary>
		public long ID { get { return DataObject.subfilterid; } }
		public string SubFilterName { get { return DataObject.subfiltername; } }
		public long FilterBarItemID { get { return DataObject.filterbaritemid; } }
		public long SequenceID { get { return DataObject.sequenceid; } }
		public long FilterID { get { return DataObject.filterid; } }

		public string SubFilterNameLocalized { get {
			// Translation is looked up on each read; the stored SubFilterName is the fallback.
			ILocalizedConfigItem localizedConfigItem = this._dataObjectHelper.LocalizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.FilterBarSubFilter, ID);
				if ( localizedConfigItem != null)
				{
					return localizedConfigItem.TranslatedValue;
				}
				return SubFilterName;
				} }
		/// <summary>
		/// Used only for the localization lookup.
		/// </summary>
		private readonly IDataObjectHelper _dataObjectHelper;
	}
}
