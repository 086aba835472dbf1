/*
 * Serves the timer actions of a data source from that data source's cache and filters them by id
 * or by timer number. Every lookup starts from GetTimerActions, so the filters work over the
 * cached list and return new lists built from it.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Core.Providers
{
	internal class TimerActionProvider : ProviderBase, ITimerActionProvider
	{
		public TimerActionProvider(IDataSourceCacheProvider dataSourceCacheProvider, Internal.IUserSecurityService userSecurityService) : base(dataSourceCacheProvider, userSecurityService)
		{
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<ITimerAction>();
		}

		public ICoreObjectList<ITimerAction> GetTimerActions(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return GetDataSourceCache(dataSourceName).GetTimerActions();
		}

		/// <summary>
		/// An id of zero or below returns null at once. Otherwise Find searches the cached list by
		/// id.
		/// </summary>
		public ITimerAction FromID(string dataSourceName, long timerActionID)
		{
			if (timerActionID <= 0)
				return null;
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return GetTimerActions(dataSourceName).Find(timerActionID);
		}

		/// <summary>
		/// Builds a new list on every call. The data source name is validated inside
		/// GetTimerActions.
		/// </summary>
		public ICoreObjectList<ITimerAction> GetTimerActionListByTimerNum(string dataSourceName, int timerInfoNumber)
		{
			return new CoreObjectList<ITimerAction>(
				GetTimerActions(dataSourceName)
				.Where(timer => timer.TimerNum == timerInfoNumber)
			);
		}

		/// <summary>
		/// Contains is the LINQ array search here, so each action scans timerInfoNumbers. A null
		/// array throws when the filter runs.
		/// </summary>
		public ICoreObjectList<ITimerAction> GetTimerActionListByTimerInfoNumbers(string dataSourceName, long[] timerInfoNumbers)
		{
			return new CoreObjectList<ITimerAction>(
				GetTimerActions(dataSourceName)
				.Where(timer => timerInfoNumbers.Contains(timer.TimerNum))
			);
		}
	}
}
