/*
 * Wraps one loggeduser data object and exposes its columns as typed properties: user, product,
 * workstation, lock count, session identifiers, check-in, heartbeat and flags. Most setters are
 * internal, so only this assembly changes those fields, while CheckIn, HeartBeat and
 * OriginalCheckIn can be set by anyone. GetAllLoggedInUsers loads every such record through
 * UserDataAccess.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    public class LoggedUser : DataObjectContainer<loggeduser>
    {
        /// <summary>
        /// Only Inactive, with value 0, is named; other check-in values have no constant here.
        /// </summary>
        internal enum CheckInConstants : long
        {
            Inactive = 0,
        }

        /// <summary>
        /// Held only in this object and not in the data object, so it is never read from or written
        /// to the record; callers set it themselves.
        /// </summary>
        private long _originalCheckIn;

        #region Constructors

        public LoggedUser()
            : base()
        {
        }

        #endregion

        #region Public Properties

        public long UserId
        {
            get { return this.dataObject.usernum; }
            internal set { this.dataObject.usernum = value; }
        }

        public long OriginalCheckIn
        {
            get { return _originalCheckIn; }
            set { _originalCheckIn = value; }
        }

        public long ProductId
        {
            get { return this.dataObject.producttype; }
            internal set { this.dataObject.producttype = value; }
        }

        public long WorkstationId
        {
            get { return this.dataObject.registernum; }
            internal set { this.dataObject.registernum = value; }
        }

        public long LockCount
        {
            get { return this.dataObject.numlocks; }
            internal set { this.dataObject.numlocks = value; }
        }

        public long SessionId
        {
            get { return this.dataObject.sessionid; }
            internal set { this.dataObject.sessionid = value; }
        }

        public long CheckIn
        {
            get { return this.dataObject.checkin; }
            set { this.dataObject.checkin = value; }
        }

        public long HeartBeat
        {
            get { return this.dataObject.heartbeat; }
            set { this.dataObject.heartbeat = value; }
        }

        public String SessionGuid
        {
            get { return this.dataObject.sessionguid; }
            internal set { this.dataObject.sessionguid = value; }
        }

        public long TerminalSessionId
        {
            get { return this.dataObject.terminalsessionid; }
            internal set { this.dataObject.terminalsessionid = value; }
        }

        public long Flags
        {
            get { return this.dataObject.flags; }
            internal set { this.dataObject.flags = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new UserDataAccess for the session on every call; nothing is cached here.
        /// </summary>
        public static LoggedUserList GetAllLoggedInUsers(Session session)
        {
            Meldanix.Core.Data.UserDataAccess da
                = new Data.UserDataAccess(session);
            return da.GetAllLoggedInUsers();
        }
        #endregion

    }
}
