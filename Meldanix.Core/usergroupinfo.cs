/*
 * Holds a snapshot of a user group's number, trimmed name and timeout, together with its data
 * source name. It loads the group's members on demand through UserDataAccess and caches them in
 * two separate ways. One cache keeps a list per argument combination. The other keeps a single
 * dictionary keyed by institution. Equality and hashing use only ID.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Meldanix.Types.Emit;
using Meldanix.Core.Data;

namespace Meldanix.Core
{
    [ElementClass(ElementSerialization.Runtime)]
    public class UserGroupInfo
        : IDataIndexedByName, IDataIndexedById, IDatasourceState, IEquatable<UserGroupInfo>, IUserGroupInfo
    {
        String _usergroupname = String.Empty;
        long _usergroupnum;
        long _timeout;
        String _dsn;
        Dictionary<long, UserInfoList> _membersByInstitution;
        /// <summary>
        /// Caches members per (InstitutionLevel, superUser, UserType) key, so each distinct
        /// combination hits the database at most once for this instance.
        /// </summary>
        Dictionary<Tuple<InstitutionLevel, Boolean, UserType>, UserInfoList> _membersByArgs =
            new Dictionary<Tuple<InstitutionLevel, Boolean, UserType>, UserInfoList>();
        /// <summary>
        /// Guards both member caches so that concurrent callers do not load them twice.
        /// </summary>
        Object _lock = new Object(); // load group members lock

        public UserGroupInfo()
        {
        }

        public UserGroupInfo(String dsn, usergroup ug)
        {
            this._dsn = dsn;
            this._usergroupnum = ug.usergroupnum;
            // Trailing spaces are trimmed from the stored name; a null usergroupname throws here.
            this._usergroupname = ug.usergroupname.TrimEnd();
            this._timeout = ug.timeout;
        }

        [ElementField]
        public long ID
        {
            get { return this._usergroupnum; }
        }

        [ElementField]
        public String Name
        {
            get { return this._usergroupname; }
        }

        public long Timeout
        {
            get { return this._timeout; }
        }

        internal UserInfoList GetMemberUserInfo( InstitutionLevel il, Boolean superUser )
        {
            return GetMemberUserInfo(il, superUser, UserType.All);
        }

        /// <summary>
        /// The lookup, the load and the store all happen inside the lock. A second call with an
        /// equal tuple returns the same list instance, and a call with a different userType
        /// triggers a new query.
        /// </summary>
        internal UserInfoList GetMemberUserInfo( InstitutionLevel il, Boolean superUser, 
            UserType userType )
        {
            // Members are loaded once for each combination of il, superUser and userType.
            lock (this._lock)
            {
                var key = Tuple.Create(il, superUser, userType);
                UserInfoList members;
                if (!this._membersByArgs.TryGetValue(key, out members))
                {
                    var dataAccess = new UserDataAccess( this._dsn );
                    members = dataAccess.GetUserInfosInGroup( this.ID, il, userType, superUser );
                    this._membersByArgs[key] = members;
                }
                return members;
            }
        }

        internal UserInfoList GetMemberUserInfo( InstitutionLevel il, bool superUser, long institutionID )
        {
            return GetMemberUserInfo(il, superUser, institutionID, UserType.All);
        }

        /// <summary>
        /// The dictionary is loaded once, using the il and userType of the first call, and later
        /// calls reuse it whatever they pass. When il is below Level2 or superUser is true, the
        /// method returns the entry under key -1, which must exist. Otherwise it returns the entry
        /// for institutionID. An unknown institution gets a fresh, uncached empty list.
        /// </summary>
        internal UserInfoList GetMemberUserInfo(InstitutionLevel il, bool superUser, 
            long institutionID, UserType userType)
        {
            if (_membersByInstitution == null)
            {
                lock(_lock)
                {
                    // Checked again inside the lock because another thread may have finished
                    // loading between the outer check and acquiring the lock.
                    if(_membersByInstitution == null)
                    {
                    var dataAccess = new UserDataAccess( this._dsn );
                        _membersByInstitution = dataAccess.GetUserInfosInGroupByInstitution( this.ID, il, userType );
                    }
                }
            }

            // Bypass Site level filtering if il is less than 2 or user Is Super user/Administrator.
            // below function is for custom sites usage.
            if (((int)il < (int)InstitutionLevel.Level2) || superUser)
                return _membersByInstitution[-1];

            // If site does not exist i.e Ideally this should not happen in site filtering as a user
            // can belong to an user group in another site.
            if(!_membersByInstitution.ContainsKey(institutionID))
                return new UserInfoList();

            // site specific user list is returned here.
            return _membersByInstitution[institutionID];
            
        }



        #region IDatasourceState Members

        public string DataSourceName
        {
            get { return this._dsn; }
            set { this._dsn = value; }
        }

        #endregion IDatasourceState Members

        #region IEquatable<UserGroupInfo> Members

        public bool Equals(UserGroupInfo other)
        {
            return this.ID.Equals(other.ID);
        }

        #endregion IEquatable<UserGroupInfo> Members

        #region object method overrides
        public override bool Equals(object obj)
        {
            UserGroupInfo other = obj as UserGroupInfo;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }
        #endregion object method overrides
    }
}
