using System;
using Meldanix.Types.Emit;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Meldanix.Core.License;
using Meldanix.Data;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Data;
using System.Linq;
using Meldanix.Core.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// This is a datacontainer representing the usergroup stored in the on base. Its members are standard
    /// usergroup fields and its static methods provide basic list functions for that type.
    /// </summary>
    [ElementClass(ElementSerialization.Runtime)]
    public class UserGroup : CoreDataObjectContainerDataSourceBased<usergroup>, IUserGroup, IEquatable<UserGroup>, IComparable,
        IDataIndexedById, IDataIndexedByName, IUserGroupDataObject, ILockable
    {
        // The datasource independant cache of user groups.
        // Each item in it is the user group list for a datasource
        private static DatasourceLoader<UserGroupList> _loader = new DatasourceLoader<UserGroupList>(GetUserGroupsNoCache);

        //control bit flag values
        //These are slightly different from ClientPrivilege values
        private const long USERPRIV_0_CONTROL_BIT = (long)0x00000000;
        /// <summary>
        /// Bit 0 of column 1 is set on every save; Save relies on these values being non-zero so
        /// that the column is marked as written.
        /// </summary>
        private const long USERPRIV_1_CONTROL_BIT = (long)0x00000001;
        private const long USERPRIV_2_CONTROL_BIT = (long)0x00000002;
        /// <summary>
        /// 0x3 sets both low bits of column 3; AccessPermissions masks the low two bits off with
        /// -4, so these never count as granted privileges.
        /// </summary>
        private const long USERPRIV_3_CONTROL_BIT = (long)0x00000003;
        /// <summary>
        /// Column 4 uses bit 0x80 as its control bit instead of a low bit, so it is not hidden by
        /// the -4 mask in AccessPermissions.
        /// </summary>
        private const long USERPRIV_4_CONTROL_BIT = (long)0x00000080;
        /// <summary>
        /// Bits 31 and 1 of column 6; the upper 32 bits stay clear.
        /// </summary>
        private const long USERPRIV_6_CONTROL_BIT = (long)0x80000002;

        //product type values for client Named Users and Concurrent Named Users
        private const long USER_LICENSE = 223;
        /// <summary>
        /// USER_LICENSE and CONCURRENT_USER_LICENSE are ProductType values;
        /// DoesAffinityPreventLicense applies affinity rules only to these two.
        /// </summary>
        private const long CONCURRENT_USER_LICENSE = 225;

        //lock type value for user groups
        private const long USER_GROUP = 49;

        /// <summary>
        /// Filled on first read of UserGroupNameMaxLength and shared by all instances; two threads
        /// racing here both compute the same value.
        /// </summary>
        private static long? _userGroupNameMaxLength;
        private LicenseAffinityList _licenseAffinities;
        /// <summary>
        /// Null until first read; once loaded it is kept for the life of this object and never
        /// refreshed.
        /// </summary>
        private DocumentTrackingPrivilege? _documentTrackingPrivilege0;

        [Obsolete("Do not use", true)]
        public UserGroup()
        {
        }

        public UserGroup(string dataSourceName)
        {
            this.DataSourceName = dataSourceName;
        }

        /// <param name="dataSourceName"></param>
        /// <returns>A list of all user groups in the database.
        /// This object are loaded from a global cache and therefore should not be modified.
        /// Any changes made to this object will be cached and affect all sessions using the data source.</returns>
        public static UserGroupList GetUserGroups(String dataSourceName)
        {
            return CoreUtility.GetDatasourceCollection<UserGroupList>(dataSourceName, _loader, CacheKey.UserGroupList);
        }

        /// <summary>
        /// Gets the list of user groups from a session. The list is cached and should not be modified.
        /// </summary>
        /// <param name="session">Session whose user performs the search</param>
        /// <returns>The user group list</returns>
        public static UserGroupList GetUserGroups(Session session)
        {
            // Any one of the three configuration rights is enough to list groups; without all
            // three the call throws instead of returning an empty list.
            if (!User.AccessPermissions(session, ConfigurationRight.UserGroupConfig) &&
                !User.AccessPermissions(session, ConfigurationRight.Users) &&
                !User.AccessPermissions(session, ConfigurationRight.AddUsers))
            {
                throw new System.InvalidOperationException(String.Format(
                    "User: {0} (ID: {1}), does not have proper rights to view user groups",
                    session.User.Name, session.User.ID));
            }

            bool checkForGroupAccess = true;

            // Managers, administrators and service accounts skip the per-group restriction.
            if (session.User.IsManagerOrAdministrator || session.User.IsServiceAccount)
            {
                // The user is a manager, unrestricted user (also ServiceAccount implies unrestricted)
                checkForGroupAccess = false;
            }

            bool furtherRestrictForUGA = session.User.ExplicitUserGroupAdministrator;
            var userDataAccess = new Meldanix.Core.Data.UserDataAccess( session );

            // A user group administrator with access to all groups gets the full cached list, the
            // same as an unrestricted user.
            if (!checkForGroupAccess || (furtherRestrictForUGA && userDataAccess.UserGroupAdminCanAccessAllGroups()))
            {   // unrestricted user or user is a UGA and has permissions to all groups
                return GetUserGroups(session.DataSourceName);
            }
            else if (furtherRestrictForUGA)
            {   // session is for a UGA and we need specific groups for the UGA
                // This list comes straight from the data layer and is not cached, unlike the full
                // list.
                return userDataAccess.GetUGAAccessibleGroups(session.User.ID);
            }

            // user does not have special rights, return the user's own groups
            return session.User.GetUserGroups();
        }

        /// <summary>
        /// Gets the list of user groups. This method bypasses all caching.
        /// </summary>
        public static UserGroupList GetUserGroupsNoCache(String dataSourceName)
        {
            var dataAccess = new Data.UserDataAccess( dataSourceName );
            return dataAccess.GetUserGroups();
        }

        /// <summary>
        /// Remove user group list from the cache.
        /// </summary>
        /// <param name="dataSourceName">the data source for which to remove the list</param>
        public static void FlushUserGroupCache( String dataSourceName )
        {
            // Remove the item from the cache
            DataSource.GetCache(dataSourceName).RemoveItem(CacheKey.UserGroupList, true);
        }

        internal long UserPrivilege0
        {
            get { return ((usergroup)dataObject).userprivilege0; }
            set { ((usergroup)dataObject).userprivilege0 = value; }
        }

        internal long UserPrivilege1
        {
            get { return ((usergroup)dataObject).userprivilege1; }
            set { ((usergroup)dataObject).userprivilege1 = value; }
        }

        internal long UserPrivilege2
        {
            get { return ((usergroup)dataObject).userprivilege2; }
            set { ((usergroup)dataObject).userprivilege2 = value; }
        }

        internal long UserPrivilege3
        {
            get { return ((usergroup)dataObject).userprivilege3; }
            set { ((usergroup)dataObject).userprivilege3 = value; }
        }

        internal long UserPrivilege4
        {
            get { return ((usergroup)dataObject).userprivilege4; }
            set { ((usergroup)dataObject).userprivilege4 = value; }
        }

        internal long UserPrivilege5
        {
            get { return ((usergroup)dataObject).userprivilege5; }
            set { ((usergroup)dataObject).userprivilege5 = value; }
        }

        internal long UserPrivilege6
        {
            get { return ((usergroup)dataObject).userprivilege6; }
            set { ((usergroup)dataObject).userprivilege6 = value; }
        }

        internal long UserPrivilege7
        {
            get { return ((usergroup)dataObject).userprivilege7; }
            set { ((usergroup)dataObject).userprivilege7 = value; }
        }

        internal long ConfigurationRights0
        {
            get { return ((usergroup)dataObject).configrights; }
            set { ((usergroup)dataObject).configrights = value; }
        }

        internal long ConfigurationRights1
        {
            get { return ((usergroup)dataObject).configrights2; }
            set { ((usergroup)dataObject).configrights2 = value; }
        }

        internal long LogViewPrivileges
        {
            get { return ((usergroup)dataObject).logviewprivs; }
            set { ((usergroup)dataObject).logviewprivs = value; }
        }

        internal long PasswordOptions
        {
            get { return ((usergroup)dataObject).passwordflags; }
            set { ((usergroup)dataObject).passwordflags = value; }
        }

        internal long PasswordExpires
        {
            get { return ((usergroup)dataObject).passwordexpires; }
            set { ((usergroup)dataObject).passwordexpires = value; }
        }

        internal long PasswordHistoryDays
        {
            get { return ((usergroup)dataObject).passwordhistdays; }
            set { ((usergroup)dataObject).passwordhistdays = value; }
        }

        /// <summary>
        /// Gets the maximum length allowed by the database for the UserGroup.Name property
        /// </summary>
        public static long UserGroupNameMaxLength
        {
            get
            {
                //Initialize the first time called
                if (!_userGroupNameMaxLength.HasValue)
                {
                    //This call is OnBase version independent.  No need to check of OnBase version is high enough
                    //before making the call.
                    ColumnDefinition cd = 
                        TableDefinitionManager.GetTableDefinition<usergroup>(false).GetColumnDefinition(usergroup.Columns.USERGROUPNAME);
                    //Subtract 1 for the trailing null
                    _userGroupNameMaxLength = cd.ColumnLength - 1;
                }
                return Convert.ToInt64(_userGroupNameMaxLength);
            }
        }

        #region Datacontainer Properties / IDataIndexedManager

        [ElementField]
        public long ID
        {
            get { return ((usergroup)dataObject).usergroupnum; }
            set { ((usergroup)dataObject).usergroupnum = value; }
        }

        [ElementField]
        public String Name
        {
            get { return ((usergroup)dataObject).usergroupname; }
            set { ((usergroup)dataObject).usergroupname = value; }
        }

        internal long Timeout
        {
            get { return ((usergroup)dataObject).timeout; }
        }

        internal bool AllowUGAAccess
        {
            get { return ((usergroup)dataObject).ugaaccess == 0; }
        }

        #endregion

        #region User Queries

        public UserList GetUsers(Session session)
        {
            return GetUsers(session, UserType.All);
        }

        ICoreObjectList<IUser> IUserGroup.GetUsers( ISession session )
        {
            Guard.VerifyArgumentNotNull( session, nameof( session ) );

            var list = GetUsers( (Session)session );

            return new CoreObjectListConverter<IUser, User>( o => o, list );
        }

        public UserList GetUsers(Session session, UserType userType)
        {
            long? institutionId = getInstitutionIDOrNull(session);
            var dataAccess = new Meldanix.Core.Data.UserDataAccess( session );
            return dataAccess.GetUsersForUserGroup( this.ID, institutionId, userType );
        }

        public UserInfoList GetUsersInfo( ISession session )
        {
            return GetUsersInfo( (Session)session, UserType.All );
        }

        ICoreObjectList<IUserInfo> IUserGroup.GetUsersInfo( ISession session )
        {
            Guard.VerifyArgumentNotNull( session, nameof( session ) );

            var list = GetUsersInfo( (ISession)session );

            return new CoreObjectListConverter<IUserInfo, UserInfo>( o => o, list );
        }

        public UserInfoList GetUsersInfo(Session session, UserType userType)
        {
            long? institutionId = getInstitutionIDOrNull(session);
            var dataAccess = new Meldanix.Core.Data.UserDataAccess( session );
            return dataAccess.GetUsersInfoForUserGroup( this.ID, institutionId, userType );
        }

        private long? getInstitutionIDOrNull(Session session)
        {
            //Only restrict by institution above level 1 and for users that are not super users
            long? institutionId = null;

            if (SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel != InstitutionLevel.Level1 &&
                !session.User.IsSuperUser)
            {
                institutionId = session.User.InstitutionID;
            }
            return institutionId;
        }

        #endregion User Queries

        /// <summary>
        /// This function will set the control bits on all UserGroup Privilege Columns.  This should
        /// only be called from within Save.  The control bits are the underlying mechanism for stateless
        /// lazy-loading, so this must be done within a privilege object BEFORE saving.
        /// </summary>
        private void setControlBitsOnUserGroupPrivilegeColumns()
        {
            // OR-ing 0 changes nothing, so column 0 is kept unchanged here.
            UserPrivilege0 = FlagUtility.SetFlag(UserPrivilege0, USERPRIV_0_CONTROL_BIT, true);
            UserPrivilege1 = FlagUtility.SetFlag(UserPrivilege1, USERPRIV_1_CONTROL_BIT, true);
            UserPrivilege2 = FlagUtility.SetFlag(UserPrivilege2, USERPRIV_2_CONTROL_BIT, true);
            UserPrivilege3 = FlagUtility.SetFlag(UserPrivilege3, USERPRIV_3_CONTROL_BIT, true);
            UserPrivilege4 = FlagUtility.SetFlag(UserPrivilege4, USERPRIV_4_CONTROL_BIT, true);
            // Columns 5 and 7 get no control bit.
            UserPrivilege6 = FlagUtility.SetFlag(UserPrivilege6, USERPRIV_6_CONTROL_BIT, true);
        }

        private LicenseAffinityList LicenseAffinities
        {
            get
            {
                // Loaded once per instance and never invalidated, so affinity changes saved later
                // are not seen by this object.
                if (_licenseAffinities == null)
                {
                    var dataAccess = LicenseDataAccessRegistry.Instance.GetService().Create( DataSourceName );
                    _licenseAffinities = dataAccess.GetLicenseAffinitiesForUserGroup( this );
                }
                return _licenseAffinities;
            }
        }
        
        internal DocumentTrackingPrivilege DocumentTrackingPrivilege0
        {
            get
            {
                if ( _documentTrackingPrivilege0 == null )
                {
                    var dataAccess = new UserGroupDataAccess( DataSourceName );
                    _documentTrackingPrivilege0 = dataAccess.GetUserGroupDocumentTrackingPrivilege( this );
                }
                return _documentTrackingPrivilege0.Value;
            }
        }

        /// <summary>
        /// This method checks the user group for client privilege capabilities.
        /// It can set both positive capabilities (i.e. this user group can access this privilege);
        /// and it can also take away capabilities (i.e. this user group cannot access certain privileges).
        /// Use negative privilege sparingly.
        /// </summary>
        /// <param name="userGroup">the user group to get the privilege for</param>
        /// <param name="clientPrivilege">the privilege to check</param>
        /// <returns>true if users in this usergroup have been granted that privilege; false otherwise</returns>
        public static bool AccessPermissions(UserGroup userGroup, ClientPrivilege clientPrivilege)
        {
            // The dictionary maps each privilege to a column index 0-6 and a bit mask; an unknown
            // privilege throws KeyNotFoundException from the dictionary.
            long value = User.ClientPrivilegeDictionary[clientPrivilege].value;
            long result1 = 0;
            switch (User.ClientPrivilegeDictionary[clientPrivilege].column)
            {
                case 0: result1 = value & userGroup.UserPrivilege0; break;
                case 1: result1 = value & userGroup.UserPrivilege1; break;
                case 2: result1 = value & userGroup.UserPrivilege2; break;
                case 3: result1 = value & userGroup.UserPrivilege3; break;
                case 4: result1 = value & userGroup.UserPrivilege4; break;
                case 5: result1 = value & userGroup.UserPrivilege5; break;
                case 6: result1 = value & userGroup.UserPrivilege6; break;
                default: throw new Exception("Invalid Permission Value.");
            }

            // -4 clears the two lowest bits, so only the privilege bits are compared. Every
            // privilege bit in the mask must be set. For example, value 0x0C against a column of
            // 0x07 gives 0x04, which is not 0x0C, so the result is false.
            return (result1 & -4) == (value & -4);
        }

        /// <summary>
        /// Checks if the affinity of this user group will prohibit the passed in license type from being offered
        /// </summary>
        /// <param name="productType">PlatformConfiguration.ProductType license type to check affinity for</param>
        /// <returns>true if the license type should not be offered based on affinity for this group; false if allowed</returns>
        internal bool DoesAffinityPreventLicense(ProductType productType)
        {
            //Only apply license affinity rules for client Named Users and Concurrent Named Users
            if ((ProductType)USER_LICENSE == productType || (ProductType)CONCURRENT_USER_LICENSE == productType)
            {
                //Does this user group have affinities
                if (LicenseAffinities.Count > 0)
                {
                    // The group has affinities, so the license is blocked unless one of them names
                    // this product type.
                    bool hasAffinityForLicense = true;
                    foreach (LicenseAffinity current in LicenseAffinities)
                    {
                        if (current.ProductTypeID == (long)productType)
                        {
                            hasAffinityForLicense = false;
                            break;
                        }
                    }
                    return hasAffinityForLicense;
                }
            }
            // This is also reached for other product types and for groups with no affinities, so
            // neither ever blocks a license.
            return false; //no affinity
        }

        /// <summary>
        /// Sets the default settings for a new user group.
        /// Specifically the userGroupToCopy has range of values that are known to be valid. These are the values that 
        /// are set on the new usegroup. This method does NOT make any database calls.
        /// </summary>
        /// <param name="session">The user session</param>
        /// <param name="newUserGroup">The newly created usergroup</param>
        /// <param name="templateUserGroup">The tempalte user group with pre-defined settings</param>
        internal static void SetDefaultPropertiesOnUserGroup(Session session, UserGroup newUserGroup, UserGroup templateUserGroup)
        {
            Guard.VerifyArgumentNotNull(newUserGroup, "newUserGroup");
            Guard.VerifyArgumentNotNull(templateUserGroup, "templateUserGroup");

            // Only the fields listed here are copied. ID, name and ugaaccess stay as they are on
            // the new group.
            newUserGroup.dataObject.grouptoemulate = templateUserGroup.dataObject.grouptoemulate;
            newUserGroup.dataObject.mfaccessflag = templateUserGroup.dataObject.mfaccessflag;

            newUserGroup.dataObject.userprivilege0 = templateUserGroup.dataObject.userprivilege0;
            newUserGroup.dataObject.userprivilege1 = templateUserGroup.dataObject.userprivilege1;

            // rules created to set users as 'active' in single site mode
            if(templateUserGroup.ID == 1 && 
                !FlagUtility.IsFlagSet(newUserGroup.UserPrivilege1,ClientPrivilege.MakeActiveAndInactive))
            {
                // this creates user in active state by default.
                newUserGroup.UserPrivilege1 = FlagUtility.SetFlag(newUserGroup.UserPrivilege1,
                    (long)ClientPrivilege.MakeActiveAndInactive, true);
            }

            // Column 1 is copied and adjusted above before the remaining columns; the check reads
            // the freshly copied value from the template.
            newUserGroup.dataObject.userprivilege2 = templateUserGroup.dataObject.userprivilege2;
            newUserGroup.dataObject.userprivilege3 = templateUserGroup.dataObject.userprivilege3;
            newUserGroup.dataObject.userprivilege4 = templateUserGroup.dataObject.userprivilege4;
            newUserGroup.dataObject.userprivilege5 = templateUserGroup.dataObject.userprivilege5;
            newUserGroup.dataObject.userprivilege6 = templateUserGroup.dataObject.userprivilege6;
            newUserGroup.dataObject.userprivilege7 = templateUserGroup.dataObject.userprivilege7;

            newUserGroup.dataObject.timeout = templateUserGroup.dataObject.timeout;
            newUserGroup.dataObject.passwordflags = templateUserGroup.dataObject.passwordflags;
            newUserGroup.dataObject.passwordexpires = templateUserGroup.dataObject.passwordexpires;
            newUserGroup.dataObject.passworddllpath = templateUserGroup.dataObject.passworddllpath;
            newUserGroup.dataObject.passwordhistdays = templateUserGroup.dataObject.passwordhistdays;

            newUserGroup.dataObject.configrights = templateUserGroup.dataObject.configrights;
            newUserGroup.dataObject.timeouttype = templateUserGroup.dataObject.timeouttype;
            newUserGroup.dataObject.logviewprivs = templateUserGroup.dataObject.logviewprivs;
            newUserGroup.dataObject.logdeleteprivs = templateUserGroup.dataObject.logdeleteprivs;
            newUserGroup.dataObject.configrights2 = templateUserGroup.dataObject.configrights2;

            newUserGroup.dataObject.pswdpolicynum = templateUserGroup.dataObject.pswdpolicynum;
            newUserGroup.dataObject.pinpolicynum = templateUserGroup.dataObject.pinpolicynum;
        }

        public override string ToString()
        {
            return this.Name;
        }

        internal void Save()
        {
            // Control bits must be set before the data object is written; without them a saved
            // privilege column can be indistinguishable from an unloaded one.
            setControlBitsOnUserGroupPrivilegeColumns();
            var dataAccess = new UserDataAccess( this.DataSourceName );
            dataAccess.Save( this );
        }

        internal long PasswordPolicyOverride
        {
            get { return ((usergroup)dataObject).pswdpolicynum; }
        }

        internal long PINPolicyOverride
        {
            get { return ((usergroup)dataObject).pinpolicynum; }
        }

        public bool GetDocumentTypePrivileges(Session session, DocumentType DocType, DocumentPrivilege DocPrivilege)
        {
            var dataAccess = new UserGroupDataAccess( session.DataSourceName );
            long privilege = dataAccess.GetOverridenDocumentTypePrivileges( this, DocType );
            // An override of 0 or less means there is none, so the check falls back to the
            // group-wide client privilege.
            if (privilege > 0)
            {
                return FlagUtility.IsFlagSet(privilege, (long)DocPrivilege);
            }
            else
            {
                ClientPrivilege clientPrivilege = DocPrivilege.ToClientPrivilege();
                return AccessPermissions(this, clientPrivilege);
            }
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            UserGroup target = obj as UserGroup;
            if (target == null)
            {
                throw new ArgumentException("object is not a UserGroup", "obj");
            }

            // Groups are ordered by ID only. Equality, hashing and ordering all use ID alone, so
            // two groups with the same ID but different names count as equal.
            if (this.ID == target.ID) return 0;
            return (this.ID > target.ID) ? 1 : -1;
        }

        #endregion IComparable Members

        #region IEquatable<UserGroup> Members

        public bool Equals(UserGroup other)
        {
            // Passing a null other throws NullReferenceException; only Equals(object) checks for
            // null.
            return this.ID.Equals(other.ID);
        }

        #endregion IEquatable<UserGroup> Members

        #region object's overrides


        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            UserGroup other = obj as UserGroup;
            return other != null && Equals(other);
        }
        #endregion object's overrides

        public static UserGroup FromID(string dataSourceName, long id)
        {
            var dataAccess = new UserDataAccess( dataSourceName );
            return dataAccess.GetUserGroupById( id );
        }

        #region legacy definition of the type

        // These values eman the same thing as in the server. Duplicated in the client.
        // If anybody needs them in your component, it's better for them to do http request
        // then to replicated them here
        public enum SpecialUserGroupIDs : long
        {
            /// <summary>
            /// Manager is ID 1, the template ID that SetDefaultPropertiesOnUserGroup checks when
            /// forcing new users active.
            /// </summary>
            Manager = 1,
            AdminConfig = 10,
            SystemConfig = 11,
            PasswordConfig = 12,
            ProcessConfig = 13,
            WorkflowConfig = 14
        }
        #endregion

        #region IUserGroupDataObject

        long IUserGroupDataObject.usergroupnum
        {
            get { return ((usergroup)dataObject).usergroupnum; }
            set { ((usergroup)dataObject).usergroupnum = value; }
        }

        string IUserGroupDataObject.usergroupname
        {
            get { return ((usergroup)dataObject).usergroupname; }
            set { ((usergroup)dataObject).usergroupname = value; }
        }

        #endregion

        #region ILockable

        public long LockKeyID
        {
            get { return ID; }
        }

        /// <summary>
        /// The LockType for user groups. We cannot use a LockType enum item because the
        /// enum is an int, but we need to be 64 bits.
        /// </summary>
        public LockType LockType
        {
            // 49 is cast straight to LockType because no enum member exists for it.
            get { return (LockType)USER_GROUP /* user group */; }
        }

        /// <summary>
        /// Not supported for user groups right now
        /// Lock time
        /// </summary>
        public DateTime LockTime
        {
            // Returns the current time on every read, so two reads never match.
            get { return DateTime.Now; }
        }

        #endregion ILockable

    }
}
