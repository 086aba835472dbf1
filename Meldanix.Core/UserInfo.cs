/*
 * Wraps one useraccount row together with the name of its data source and exposes that row's
 * fields as read-only properties. DisplayName, EmailName and IsSuperUser also look up the
 * SystemProperties of the stored data source on every read, so their results follow that data
 * source's settings. FromID, FromName and GetUserGroupInfos each build a UserDataAccess from a
 * session to run their queries. Equality and hash codes use only ID, so two instances with the
 * same user number compare equal even when they name different data sources.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;
using Meldanix.Core.Data;
using Meldanix.Common.Core.Enumerations;

namespace Meldanix.Core
{
    [ElementClass(ElementSerialization.Runtime)]
    public class UserInfo : IDataIndexedById, IDataIndexedByNonUniqueName, IDatasourceState, IEquatable<UserInfo>, ICloneable, IUserInfo
    {
        string _datasource;
        /// <summary>
        /// The parameterless constructor leaves this null, and every property that reads the row
        /// then throws NullReferenceException.
        /// </summary>
        useraccount _ua;

        public UserInfo() { }

        /// <summary>
        /// Takes both the data source name and the row from an existing User.
        /// </summary>
        public UserInfo(User user) : this(user.DataSourceName, user.dataObject) { }

        public UserInfo(String dsn, useraccount ua)
        {
            this._ua = ua;
            this._datasource = dsn;
        }


        [ElementField]
        public long ID
        {
            get { return _ua.usernum; }
        }

        [ElementField]
        public bool Disabled
        {
            get { return _ua.disablelogin == 0; }
        }

        [ElementField]
        public String Name
        {
            get { return _ua.username; }
        }

        public long UserLicenseFlags
        {
            get { return _ua.licenseflag; }
        }

        public long UserLicenseFlags2
        {
            get { return _ua.licenseflag2; }
        }

        public useraccount DataObject
        {
            get { return _ua; }
        }

        [ElementField]
        public string EmailAddress
        {
            get { return _ua.emailaddress; }
        }

        [ElementField]
        public String RealName
        {
            get { return _ua.realname; }
        }

        [ElementField]
        public UserType UserType
        {
            // The raw usertype number is cast without a range check, so a number with no named
            // member still comes back as a UserType value.
            get { return (UserType)_ua.usertype; }
        }

        public String DisplayName
        {
            // Uses RealName only when the data source has UseRealName turned on and RealName is
            // not empty. For example, with the setting on and RealName "", the getter falls back
            // to Name.
            get
            {
                if (SystemProperties.GetSystemProperties(this._datasource).UseRealName)
                {
                    if (this.RealName.Length > 0)
                        return this.RealName;
                }
                return this.Name;
            }
        }
        public String EmailName
        {
            get
            {
                // Follows the same rule as DisplayName but is driven by the separate
                // UseRealNameForInternalMail setting.
                if (SystemProperties.GetSystemProperties(this._datasource).UseRealNameForInternalMail)
                {
                    if (this.RealName.Length > 0)
                        return this.RealName;
                }
                return this.Name;
            }
        }

        public bool IsDeleted
        {
            // Reads the DeletedUser flag from the row through User.UserSettings; nothing is
            // queried from the database.
            get { return User.UserSettings.IsSet(_ua, User.UserSetting.DeletedUser); }
        }
        
        public Int64 InstitutionID
        {
            get { return _ua.institution; }
        }

        public bool IsSuperUser
        {
            get
            {
                // At Level2 a user counts as super user if the institution matches
                // Level2SuperUser, the number matches either special super-user ID, or the
                // ServiceAccount flag is set. Level3 checks the InstitutionalSuperUser flag
                // instead of the institution and keeps the other tests. Any other level returns
                // false.
                InstitutionLevel level = SystemProperties.GetSystemProperties(this._datasource).InstitutionLevel;

                if (InstitutionLevel.Level2 == level)
                {
                    if ( (Convert.ToInt64(InstitutionSuperUser.Level2SuperUser) == _ua.institution) ||
                        _ua.usernum == Convert.ToInt64(SpecialUserID.InstitutionSuperUserID1) ||
                        _ua.usernum == Convert.ToInt64(SpecialUserID.InstitutionSuperUserID2) ||
                        User.UserSettings.IsSet(_ua, User.UserSetting.ServiceAccount))
                    {
                        return true;
                    }
                }
                else if (InstitutionLevel.Level3 == level)
                {
                    if (User.UserSettings.IsSet(_ua,
                        User.UserSetting.InstitutionalSuperUser) ||
                        _ua.usernum == Convert.ToInt64(SpecialUserID.InstitutionSuperUserID1) ||
                        _ua.usernum == Convert.ToInt64(SpecialUserID.InstitutionSuperUserID2) ||
                        User.UserSettings.IsSet(_ua, User.UserSetting.ServiceAccount))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsServiceAccount
        {
            get
            {
                if (User.UserSettings.IsSet( _ua, User.UserSetting.ServiceAccount))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary> Load the UserInfo object from the DB given an ID</summary>
        /// <param name="session">session for executing the query</param>
        /// <param name="id">the id</param>
        /// <returns>a UserInfo if found; null otherwise</returns>
        public static UserInfo FromID(Session session, long id)
        {
            var dataAccess = new UserDataAccess( session );
            return dataAccess.GetUserInfo( id );
        }

        /// <summary> Load the UserInfo object from the DB given a name. The name is case-insensitive</summary>
        /// <param name="session">session for executing the query</param>
        /// <param name="name">the name</param>
        /// <returns>a UserInfo if found; null otherwise</returns>
        public static UserInfo FromName(Session session, string name)
        {
            var dataAccess = new UserDataAccess( session );
            // Passes the calling session user's UserType along with the name, so the lookup
            // depends on who is asking as well as on the name.
            return dataAccess.GetUserInfo( name, session.User.UserType );
        }

        public UserGroupInfoList GetUserGroupInfos(Session session)
        {
            var dataAccess = new UserDataAccess( session );
            // The session is used only to build the data access; the query is keyed by this user's
            // ID.
            return dataAccess.GetUserGroupInfosForUser( this.ID );
        }

        ICoreObjectList<IUserGroupInfo> IUserInfo.GetUserGroupInfos( ISession session )
        {
            Common.Guard.VerifyArgumentNotNull( session, nameof( session ) );
            // Casts the ISession to Session, so any other ISession implementation throws
            // InvalidCastException. The converter presents the result under the interface type
            // through an identity mapping.
            return new Common.Core.CoreObjectListConverter<IUserGroupInfo, UserGroupInfo>( o => o, GetUserGroupInfos( (Session)session ) );
        }

        string IUserInfo.EMailAddress => EmailAddress;

        #region IEquatable<UserInfo> Members

        public bool Equals(UserInfo other)
        {
            // Compares IDs only; a null argument throws NullReferenceException.
            return this.ID.Equals(other.ID);
        }
        #endregion IEquatable<UserInfo> Members

        #region Object method overrides

        public override bool Equals(object obj)
        {
            UserInfo other = obj as UserInfo;
            // The as-cast turns any other type into null, which yields false instead of an
            // exception.
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        #endregion Object method overrides

        #region IDatasourceState Members

        public string DataSourceName
        {
            get { return _datasource; }
            // Changing the name changes which SystemProperties the derived properties consult.
            set { _datasource = value; }
        }

        #endregion
        #region ICloneable Members

        public object Clone()
        {
            // perform a shallow clone of the object;

            UserInfo obj = new UserInfo();
            obj._ua = this._ua;
            obj._datasource = this._datasource;

            return obj;
        }

        #endregion
        #region IUserInfo Members

        public bool IsDefault
        {
            get { return this.UserType == UserType.OnBase; }
        }

        #endregion
    }
}
