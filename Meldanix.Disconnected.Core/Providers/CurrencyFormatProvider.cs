/*
 * Builds currency-format lists from the local OnBaseDataContext. The single lookup fetches one
 * CurrencyFormat by ID, loads it into a fresh CurrencyFormatList through DataObjectLoader, and
 * then finds it in that list by ID. The full listing loads every stored CurrencyFormat the same
 * way. GetCurrencyFormats returns that listing.
 */
using Meldanix.Common.Core;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Providers
{
	internal sealed class CurrencyFormatProvider
		: ICurrencyFormatProvider
	{
		private readonly IDataSource _dataSource;

		public CurrencyFormatProvider(IDataSource dataSource)
		{
			_dataSource = dataSource;
		}

		public ICurrencyFormat GetCurrencyFormatByID(long id)
		{
			CurrencyFormat currencyFormat = OnBaseDataContext.GetItemByID<CurrencyFormat>(id);

			var currencyFormatList = new CurrencyFormatList();
			currencyFormatList.Load(new DataObjectLoader(currencyFormat.AsEnumerable()));

			return currencyFormatList.Find(id);
		}

		public Meldanix.ICoreObjectList<Meldanix.ICurrencyFormat> GetCurrencyFormatsFromDataSource()
		{
			var formatIDs = OnBaseDataContext.GetCollection<CurrencyFormat>();

			var currencyFormatList = new CurrencyFormatList();
			currencyFormatList.Load(new DataObjectLoader(formatIDs));
			return currencyFormatList;
		}

		public Meldanix.ICoreObjectList<Meldanix.ICurrencyFormat> GetCurrencyFormats()
		{
			return GetCurrencyFormatsFromDataSource();
		}
	}
}
