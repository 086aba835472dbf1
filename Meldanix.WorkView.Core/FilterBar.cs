/*
 * Presents a stored filter bar row, together with its application link row, as a read-only
 * IFilterBar. Identity, title, flags and description come from the filter bar row, while
 * SequenceId and ApplicationId come from the link row. TitleLocalized and GetFilterBarItems go
 * through the providers on the data object helper at each call, so nothing beyond the two rows is
 * held.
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
	public class FilterBar : BasicDataObjectContainer<rmfilterbar>, IFilterBar, ICoreObjectIndexedById
	{
		/// <summary>
		/// The helper and the application link must be non-null; dataSourceName is stored as given
		/// and keys the localization lookup in TitleLocalized.
		/// </summary>
		internal FilterBar(string dataSourceName, rmfilterbar dataObject, rmapplicationfilterbars appFilterBar, IDataObjectHelper dataObjectHelper) : base(dataObject)
		{
			Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
			Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
			Guard.VerifyArgumentNotNull(appFilterBar, nameof(appFilterBar));

			this.DataSourceName = dataSourceName;
			this._dataObjectHelper = dataObjectHelper;
			this._appFilterBar = appFilterBar;
		}

		public string DataSourceName { get; private set; }
		
		[DatabaseColumn(rmfilterbarColumn.filterbarid)]
		public long ID
		{
			get
			{
				return DataObject.filterbarid;
			}
		}

		[DatabaseColumn(rmfilterbarColumn.filterbartitle)]
		public string Name
		{
			get
			{
				return DataObject.filterbartitle;
			}
		}

		[DatabaseColumn(rmfilterbarColumn.flags)]
		public long Flags
		{
			get
			{
				return DataObject.flags;
			}
		}

		/// <summary>
		/// True when the IsUserDefined bit is set in Flags, whatever other bits the value carries.
		/// </summary>
		[DatabaseColumn(rmfilterbarColumn.flags, (long)global::Meldanix.WorkView.FilterBarFlags.IsUserDefined)]
		public bool IsUserDefined
		{
			get
			{
				return (this.Flags & (long)FilterBarFlags.IsUserDefined) != 0L;
			}
		}

		[DatabaseColumn(rmfilterbarColumn.filterbartitle)]
		public string Title
		{
			get
			{
				return DataObject.filterbartitle;
			}
		}

		/// <summary>
		/// Asks the localized config provider on every read; when it has no entry for this bar's ID
		/// in DataSourceName, the stored title is returned instead.
		/// </summary>
		public string TitleLocalized
		{
			get
			{
				ILocalizedConfigItem localizedConfigItem = _dataObjectHelper.LocalizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.FilterBar, this.ID);
				if (localizedConfigItem != null)
				{
					return localizedConfigItem.TranslatedValue;
				}
				return Title;
			}
		}

		/// <summary>
		/// Items are looked up by this bar's ID but under the caller's data source name, not
		/// DataSourceName.
		/// </summary>
		public ICoreObjectList<IFilterBarItem> GetFilterBarItems(string dataSourceName, IUser user)
		{
			return _dataObjectHelper.ProviderAccess.FilterBarItemProvider.GetFilterBarItemsForFilterBar(dataSourceName, user, this.ID);
		}

		public ICoreObjectList<IFilterBarItem> GetFilterBarItems(ISession session)
		{
			return GetFilterBarItems(session.DataSourceName, session.User);
		}

		public long SequenceId
		{
			get
			{
				return this._appFilterBar.sequenceid;
			}
		}

		public long ApplicationId
		{
			get
			{
				return this._appFilterBar.rmapplicationid;
			}
		}

		public bool DisplayCount
		{
			get
			{
				return true;
			}
		}

		public string Description
		{
			get
			{
				return DataObject.rmdescription;
			}
		}

		/// <summary>
		/// Application link row that supplies SequenceId and ApplicationId; the constructor
		/// requires it to be non-null.
		/// </summary>
		private readonly rmapplicationfilterbars _appFilterBar;
		private readonly IDataObjectHelper _dataObjectHelper;
	}
}
