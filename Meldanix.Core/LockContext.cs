using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Context information used when performing lock operations.
    /// </summary>
    public class LockContext
    {
        /// <summary>
        /// The name of the data source.
        /// </summary>
        public string DataSourceName { get; private set; }

        /// <summary>
        /// The Session ID associated with the lock.
        /// </summary>
        public long SessionID { get; private set; }

        /// <summary>
        /// The User ID associated with the lock.
        /// </summary>
        public long UserID { get; private set; }

        /// <summary>
        /// The Workstation ID associated with the lock.
        /// </summary>
        public long WorkstationID { get; private set; }

        /// <summary>
        /// Constructor for <see cref="Meldanix.Core.LockContext">LockContext</see> that takes a <see cref="Session">Session</see> object as an input.
        /// </summary>
        /// <paramref nme="session">The session from which the Session, Workstation and User IDs will be taken from when the lock is being issued.</paramref>
        public LockContext(Session session)
        {
            // Session, user and workstation are copied once here; later changes to the session do
            // not reach this context.
            SessionID = session.SessionID;
            UserID = session.User.ID;
            WorkstationID = session.Workstation.ID;
            DataSourceName = session.DataSourceName;
        }

        /// <summary>
        /// Constructor for <see cref="Meldanix.Core.LockContext">LockContext</see> that takes a string object as an input.
        /// </summary>
        /// <paramref nme="dataSourceName">The name of the data source from which the SessionID, and WorkstationID will be taken from when the lock is being issued.</paramref>
        internal LockContext(string dataSourceName)
        {
            DataSourceName = dataSourceName;
            // Without a user session, a new ID is drawn from the lock key sequence, so each
            // context built this way has its own session ID.
            SessionID = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LOCK_KEYS);
            // 0 is used when no user is given; the two-argument constructor replaces it.
            UserID = 0;
            WorkstationID = Workstation.GetWorkstation(dataSourceName).ID;
        }

        /// <summary>
        /// Constructor for <see cref="Meldanix.Core.LockContext">LockContext</see> that takes a string object as an input.
        /// </summary>
        /// <paramref nme="datasourceName">The name of the data source from which the SessionID, and WorkstationID will be taken from when the lock is being issued.</paramref>
        /// <paramref nme="userId">The id of the user taking the lock.</paramref>
        internal LockContext(string datasourceName, long userId)
            : this(datasourceName)
        {
            // Runs after the one-argument constructor, so only UserID differs from it.
            UserID = userId;
        }
    }
}
