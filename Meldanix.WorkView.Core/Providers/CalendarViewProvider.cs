/*
 * Looks up calendar views by ID in the per-data-source cache. One overload does this directly;
 * another does it only after the user security service allows the given user access to that
 * calendar view definition. The session overload takes the session's data source name and user and
 * delegates to the user-checked overload.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	internal class CalendarViewProvider : ProviderBase, ICalendarViewProvider
	{
		public CalendarViewProvider(IDataSourceCacheProvider dataSourceCacheProvider,
		                            IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService)
		{
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<ICalendarView>();
			yield return DataSourceCollectionCacheKey<ICalendarEvent>();
			yield return "CalendarFilterMap";
		}

		public ICalendarView FromID(string dataSourceName,
		                            long calendarViewId)
		{
			if( calendarViewId <= 0 )
			{
				return null;
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var calendarViews = GetCalendarViews(dataSourceName);
			return calendarViews.Find(calendarViewId);
		}

		public ICalendarView FromID(string dataSourceName,
		                            IUser user,
		                            long calendarViewId)
		{
			Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
			Guard.VerifyArgumentNotNull(user, nameof(user));

			// This overload has no early return for IDs of zero or below, so such an ID still goes
			// through the access check. A denied check returns null.
			if( UserSecurityService.AccessAllowedForUserAndTypeAndID(dataSourceName, user, ObjectType.CalendarViewDef, calendarViewId) )
			{
				var calendarViews = GetCalendarViews(dataSourceName);
				return calendarViews.Find(calendarViewId);
			}

			return null;
		}

		public ICalendarView FromID(ISession session,
		                            long calendarViewId)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			return FromID(session.DataSourceName, session.User, calendarViewId);
		}


		public ICoreObjectList<ICalendarView> GetCalendarViews(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			return GetDataSourceCache(dataSourceName).GetCalendarViews();
		}
	}
}
