/*
 * Reads, saves and deletes a user's scan format favourites for a workstation through a favourites
 * context, converting between ScanFormatFavorite objects and regxuserxscanfmt rows. The factory
 * builds that context from the session's data source name, and the parameterless methods take the
 * workstation and user from the session.
 */
using System.Collections.Generic;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Scanning;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter {

    public class ScanFormatFavoriteDataAccessAdapterFactory : IScanFormatFavoriteDataAccessFactory {
        public IScanFormatFavoriteDataAccess Create(Session session) {
            return Create(session, ScanFormatFavoriteContext.Create(session.DataSourceName));
        }

        public IScanFormatFavoriteDataAccess Create(Session session, IScanFormatFavoriteContext context) {
            return new ScanFormatFavoriteDataAccessAdapter(session, context);
        }
    }

	public class ScanFormatFavoriteDataAccessAdapter : IScanFormatFavoriteDataAccess
	{
		private string _dataSourceName;
		private Session _session;
		private IScanFormatFavoriteContext _context;
		
		public ScanFormatFavoriteDataAccessAdapter(Session session, IScanFormatFavoriteContext context)
		{
			_dataSourceName = session.DataSourceName;
			_session = session;
			_context = context;
		}
        
		public ScanFormatFavoriteList GetUserScanFormatFavs()
		{
			// Passes workstation ID first, then user ID, matching ScanFormatFavoriteList's
			// parameter order.
			return ScanFormatFavoriteList(_session.Workstation.ID, _session.User.ID);
		}

		public void SaveScanFormatFavorites(ScanFormatFavoriteList favsList)
		{
			List<regxuserxscanfmt> rx = new List<regxuserxscanfmt>();
			foreach (ScanFormatFavorite faves in favsList)
			{
				// Every favourite is converted and the whole list goes to the context in one call.
				rx.Add(faves.As<ScanFormatFavorite, regxuserxscanfmt>());
			}

			_context.SaveScanFormatFavorites(rx);
		}

		public void DeleteUserScanFormatFavs()
		{
			// Here the user ID comes first, the reverse of ScanFormatFavoriteList; callers of the
			// two-argument overloads must match each order.
			DeleteUserScanFormatFavs(_session.User.ID, _session.Workstation.ID);
		}

		public ScanFormatFavoriteList ScanFormatFavoriteList(long workstationID, long userID)
		{
			// Only the data source name is passed to ConvertTo here, no session.
			return _context.GetScanFormatFavoriteList(workstationID, userID).ConvertTo<regxuserxscanfmt, ScanFormatFavoriteList>(_dataSourceName);
		}

		public void DeleteUserScanFormatFavs(long userID, long workstationID)
		{
			_context.DeleteUserScanFormatFavs(userID, workstationID);
		}
	}
}
