using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Core;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// An exception indicating that an ROI request is locked by another user.
    /// </summary>
    public class RequestLockedException : MedicalRecordsException
    {
		/// <summary>
		/// Gets the CurrentLock.
		/// </summary>
		public LockableItem CurrentLock { get; private set; }

		/// <summary>
		/// Gets a message to display about the lock state.
		/// </summary>
		public override string Message
		{
		    // The message is built each time it is read, from the lock holder's cached user info,
		    // so it names the user in the current cache.
		    get
		    {
		        // Looks the user up by the data source of the session captured at construction.
		        UserInfo user = CachedUserInfoProvider.GetCachedUserInfo(_session.DataSourceName).Find(CurrentLock.UserID);
		        return Strings.GetString("STR_RC_REQUEST_ISREADONLY_BYUSER", user.DisplayName);
		    }
		}

		private Session _session;

		/// <summary>
		/// Consrtructs a new instacne of <see cref="RequestLockedException"/>.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="currentLock">The currently held lock.</param>
		public RequestLockedException(Session session, LockableItem currentLock)
		{
		    // The session is kept only so Message can reach the cached user info for that data
		    // source.
		    _session = session;
		    CurrentLock = currentLock;
		}
    }
}
