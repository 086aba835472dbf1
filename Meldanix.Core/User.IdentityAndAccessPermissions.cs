using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using System.Security.Principal;

using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Data;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Collaboration;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Core.PasswordPolicy;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Foldering;
using Meldanix.Oem;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types.Emit;
using UserDataAccess = Meldanix.Core.Data.UserDataAccess;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a OnBase user.
    /// </summary>
    /// <remarks>
    /// <para>Users in OnBase each have their own group and priviledges. 
    /// Use this object to load and check security options for a particular user.</para>
    /// </remarks>
    /// <seealso cref="Session"/>
    /// <seealso cref="User"/>
    /// <seealso cref="UserList"/>
    public partial class User : CoreDataObjectContainerDataSourceBased<useraccount>, IDataIndexed, IDataIndexedById, IDataIndexedByName, IEquatable<User>, IUserDataObject,
        ILockable
    {
        internal void Save()
        {
            var userDataAccess = new UserDataAccess( this.DataSourceName );
            userDataAccess.Save( this );
        }

        /// <summary>
        /// The change is saved straight away for the session user, not for an arbitrary User
        /// instance.
        /// </summary>
        public static void SetMailNotify( Session session, bool notify )
        {
            session.User.MailNotify = notify;
            session.User.IsDirty = true;
            session.User.Save();
        }

        public static void SetDefaultPrintFormat( Session session, long printFormatID )
        {
            session.User.DefaultPrintFormat = printFormatID;
            session.User.IsDirty = true;
            session.User.Save();
        }

        /// <summary>
        /// Returns the user name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #region users

        /// <summary>
        /// Gets this user's ID.
        /// </summary>
        /// <value>
        /// The unique identifier for this user.
        /// </value>
        [ElementField]
        public long ID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        /// <summary>
        /// Gets this user's name.
        /// </summary>
        /// <value>
        /// The username for this user.
        /// </value>
        [ElementField]
        public virtual string Name
        {
            get { return dataObject.username; }
            set { dataObject.username = value; }
        }
        #endregion users

        #region user equality

        /// <summary>
        /// Equality and the hash code depend only on ID, so two instances loaded for the same user
        /// compare equal. Passing null to this overload throws NullReferenceException.
        /// </summary>
        public bool Equals( User other )
        {
            return ID == other.ID;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public override bool Equals( object obj )
        {
            var user = obj as User;
            if( user == null )
            {
                return false;
            }
            // The call goes through the interface so that the typed overload compares IDs.
            return ( ( IEquatable<User> )this ).Equals( user );
        }

        #endregion user equality

        #region IUserDataObject Members

        long IUserDataObject.usernum
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        string IUserDataObject.username
        {
            get { return dataObject.username; }
            set { dataObject.username = value; }
        }

        string IUserDataObject.realname
        {
            get { return dataObject.realname; }
            set { dataObject.realname = value; }
        }

        string IUserDataObject.DisplayName
        {
            get { return DisplayName; }
            // DisplayName cannot be set through this interface.
            set { throw new NotSupportedException(); }
        }
        #endregion IUserDataObject Members

        #region ILockable Members

        public long LockKeyID
        {
            get { return ID; }
        }

        public LockType LockType
        {
            get { return LockType.User; }
        }

        /// <summary>
        /// LockTime is always the current time, so it changes on every read.
        /// </summary>
        public DateTime LockTime
        {
            get { return DateTime.Now; }
        }

        #endregion ILockable Members

        #region Institutional Level 3

        #region InstitutionalContextSwitching

        /// <summary>
        /// Determines whether the system is configured and capable of institutional context
        /// switching.  This is done with a few cost-effective checks in the following order:
        /// <list type="bullet">
        /// <item><description>
        /// Verifies that the system property Institution Level is set to Level 3.
        /// </description></item>
        /// <item><description>
        /// Verifies that the current user has at least one Institution configured for use.
        /// </description></item>
        /// </list>
        /// </summary>
        /// <returns>True if the user is capable of switching, false otherwise.</returns>
        public bool IsInstitutionalContextSwitchingAllowed()
        {
            // The cheap system-property check runs first, so the institution count query only runs
            // on Level 3 systems.
            if( SystemProperties.GetSystemProperties( this.DataSourceName ).InstitutionLevel != InstitutionLevel.Level3 )
            {
                return false;
            }
            return InstitutionDataAccessRegistry.Instance.GetService().Create( this.DataSourceName ).GetInstitutionsForUserCount(this.ID) > 0;
        }

        /// <summary>
        /// Change the Institution of the User.
        /// </summary>
        /// <param name="session">The context to preform the institution change in.</param>
        /// <param name="institutionID">The Institution ID of the Institution to change the User's institution to.</param>
        public static void ChangeInstitution( Session session, long institutionID )
        {
            // Find may return null for an unknown ID. The overload below then throws through its
            // argument guard.
            Institution institution = Institution.GetInstitutions( session.DataSourceName ).Find( institutionID );
            ChangeInstitution( session, institution );
        }

        /// <summary>
        /// Change the Institution of the User.
        /// </summary>
        /// <param name="session">The context to preform the institution change in.</param>
        /// <param name="institution">The Institution to change the User's institution to.</param>
        public static void ChangeInstitution( Session session, Institution institution )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentNotNull( institution, "institution" );

            // Any institution level below Level 3 throws. The user may only switch to an
            // institution from getAvailableInstitutions, which includes every institution for a
            // super user.
            if( SystemProperties.GetSystemProperties( session.DataSourceName ).InstitutionLevel < InstitutionLevel.Level3 )
            {
                throw new InvalidInstitutionException( string.Format( "OnBase system is configured for Institutional Level {0}.  " +
                    "Users switching institutions is not supported.  Consider upgrading to Level 3.",
                    ( long ) SystemProperties.GetSystemProperties( session.DataSourceName ).InstitutionLevel ) );
            }
            else if( session.User.getAvailableInstitutions().Find( institution.ID ) == null )
            {
                throw new InvalidInstitutionException( string.Format( "Institution ({0}) is not available for user '{1}'.", institution.ID, session.User.Name ) );
            }

            // The new institution is saved at once, not left dirty for a later save.
            session.User.InstitutionID = institution.ID;
            session.User.IsDirty = true;
            session.User.Save();
        }

        #endregion InstitutionalContextSwitching

        /// <summary>
        /// Gets the Institutions currently configured in the database which are available for this user.
        /// If the user is the Super User, all Institutions are available; otherwise, only Institutions
        /// which are configured for the user are considered available.
        /// </summary>
        /// <returns>List of Institution</returns>
        private InstitutionList getAvailableInstitutions()
        {
            InstitutionList institutions = new InstitutionList();
            // Below Level 3 this returns an empty list, so no institution is available to switch
            // to.
            if( SystemProperties.GetSystemProperties( this.DataSourceName ).InstitutionLevel == InstitutionLevel.Level3 )
            {
                if( this.IsSuperUser )
                {
                    institutions = Institution.GetInstitutions( this.DataSourceName );
                }
                else
                {
                    institutions = InstitutionDataAccessRegistry.Instance.GetService().Create( this.DataSourceName ).GetInstitutionsForUser(this.ID);
                }
            }
            return institutions;
        }

        #endregion Institutional Level 3

        #region System Actions

        /// <summary>
        /// Retrieves the list of system action objects associated with this user.
        /// </summary>
        /// <returns>The system action objects as a list.</returns>
        public SystemActionList GetSystemActions()
        {
            UserDataAccess userDA = new UserDataAccess( this.DataSourceName );
            return userDA.GetSystemActionsForUserID( this.ID );
        }

        #endregion System Actions

        #region account validation

        /// <summary>
        /// Checks whether this user's account expires. Managers and administrators never expire.
        /// </summary>
        /// <returns>True if the account expires, false otherwise.</returns>
        public bool DoesAccountExpire()
        {
            // Managers and administrators never expire, whatever the AccountExpires flag says.
            return !IsManagerOrAdministrator && FlagUtility.IsFlagSet<UserAccountFlags>( dataObject.flags, UserAccountFlags.AccountExpires );
        }

        private bool validateCallingUser( Session session, FailureOptions options )
        {
            // Only a session whose user ID matches this user's ID passes. With the ThrowException
            // option the call throws; otherwise it returns false.
            if( session.User.ID != ID )
            {
                CommonCoreGuard.ThrowOptionalInvalidOperationException( "Failed to validate calling user.  User ID's do not match.", options );
                return false;
            }
            return true;
        }

        private void verifyUserManagementRights( Session session )
        {
            if( !AccessPermissions( session, ConfigurationRight.Users ) )
            {
                throw new InvalidOperationException( "User does not have proper rights to work with users" );
            }
        }

        private void validateCallingUser( Session session )
        {
            validateCallingUser( session, FailureOptions.ThrowException );
        }

        /// <summary>
        /// Keyword type 54 is used for the institution security keyword. It is added only on Level
        /// 3 systems and only when the institutional super user setting is off. Find returning null
        /// would throw here.
        /// </summary>
        private void loadInstitutionalSecurityKeywords( Session session, SecurityKeywordList secKeys )
        {
            const long institutionKeywordTypeID = 54;

            if( SystemProperties.GetSystemProperties( this.DataSourceName ).InstitutionLevel == InstitutionLevel.Level3 && !Settings.InstitutionalSuperUser )
            {
                var keyword = KeywordType.GetKeywordTypes( this.DataSourceName ).Find( institutionKeywordTypeID ).CreateKeyword( session );
                keyword.SetValue<long>( InstitutionID );
                SecurityKeyword securityKeyword = new SecurityKeyword( SecurityKeywordUser.Create( session, this, keyword ) );
                secKeys.Add( securityKeyword );
            }
        }

        #endregion account validation

        #region private user data loading

        private void loadRightsPrivilegesGroups()
        {
            //Skip over if we've already loaded the rights/privileges for this user.
            if( _rightsLoaded )
                return;

            reloadRightsPrivilegesGroups();
        }

        private void reloadRightsPrivilegesGroups()
        {
            // Bit 0x800000 of UserPrivilege1 holds the recent-documents privilege. The loop
            // combines it across groups with AND, not OR, so every other privilege word is a union
            // across groups while this bit survives only when each group grants it.
            const long recentDocsPrivilegeBit = 0x800000;

            loadUserGroups();

            foreach( var userGroup in _userGroups )
            {
                _logViewprivileges |= ( LogViewPrivilege )( int )userGroup.LogViewPrivileges;

                _documentTrackingPrivileges |= userGroup.DocumentTrackingPrivilege0;

                _configRights0 |= userGroup.ConfigurationRights0;
                _configRights1 |= userGroup.ConfigurationRights1;

                _userPrivileges0 |= userGroup.UserPrivilege0;
                // The recent-docs bit is cleared before the OR so that one group cannot set it for
                // the user. Its final state is decided only by the AND mask below.
                long userPrivilege1 = userGroup.UserPrivilege1;
                userPrivilege1 &= ~recentDocsPrivilegeBit;
                _userPrivileges1 |= userPrivilege1;
                // This mask has every bit set except the recent-docs bit. The branch below puts
                // that bit back only when this group grants the privilege, so the AND at line 373
                // keeps all other bits and may clear the recent-docs bit.
                var recentDocsBitmask = ~recentDocsPrivilegeBit; //Bit turned off means privilege was not set.
                // For group ID 1 the stored bit is read inverted: a cleared bit grants the
                // privilege and a set bit withholds it. For example, if group 1 has the bit set,
                // ~UserPrivilege1 & 0x800000 is 0, so the mask clears the bit and the user loses
                // the privilege.
                if (userGroup.ID == 1) //Administrators group, the recent docs privilege should be the opposite of "enabled" due to its opposite description.
                {
                    recentDocsBitmask |= ~userGroup.UserPrivilege1 & recentDocsPrivilegeBit;
                }
                else
                {
                    recentDocsBitmask |= userGroup.UserPrivilege1 & recentDocsPrivilegeBit;
                }
                // Once any group withholds the bit, it stays cleared for the rest of the loop,
                // because later ORs at line 363 never carry it. If the first group grants it, it
                // is still set here. So the user keeps it only if every group grants it.
                _userPrivileges1 &= recentDocsBitmask;
                _userPrivileges2 |= userGroup.UserPrivilege2;
                _userPrivileges3 |= userGroup.UserPrivilege3;
                _userPrivileges4 |= userGroup.UserPrivilege4;
                _userPrivileges5 |= userGroup.UserPrivilege5;
                _userPrivileges6 |= userGroup.UserPrivilege6;
                _userPrivileges7 |= userGroup.UserPrivilege7;
            }

            // The OEM user overrides run after all group values are merged, so the values they
            // return replace the merged words. Document tracking and log view privileges are never
            // passed through an override.
            if(_oemUser != null)
            {
                _configRights0 = _oemUser.OverridePrivileges(Meldanix.Oem.OemUser.OverridablePrivileges.ConfigurationRights0, this._configRights0);
                _configRights1 = _oemUser.OverridePrivileges(Meldanix.Oem.OemUser.OverridablePrivileges.ConfigurationRights1, this._configRights1);
                _userPrivileges0 = this._oemUser.OverridePrivileges(Meldanix.Oem.OemUser.OverridablePrivileges.UserPrivileges0, this._userPrivileges0);
                _userPrivileges1 = this._oemUser.OverridePrivileges(Meldanix.Oem.OemUser.OverridablePrivileges.UserPrivileges1, this._userPrivileges1);
                _userPrivileges2 = this._oemUser.OverridePrivileges(Meldanix.Oem.OemUser.OverridablePrivileges.UserPrivileges2, this._userPrivileges2);
                _userPrivileges3 = this._oemUser.OverridePrivileges(Meldanix.Oem.OemUser.OverridablePrivileges.UserPrivileges3, this._userPrivileges3);
                _userPrivileges4 = this._oemUser.OverridePrivileges(Meldanix.Oem.OemUser.OverridablePrivileges.UserPrivileges4, this._userPrivileges4);
                _userPrivileges5 = this._oemUser.OverridePrivileges(Meldanix.Oem.OemUser.OverridablePrivileges.UserPrivileges5, this._userPrivileges5);
                _userPrivileges6 = this._oemUser.OverridePrivileges(Meldanix.Oem.OemUser.OverridablePrivileges.UserPrivileges6, this._userPrivileges6);
                _userPrivileges7 = this._oemUser.OverridePrivileges(Meldanix.Oem.OemUser.OverridablePrivileges.UserPrivileges7, this._userPrivileges7);
            }

            // The loaded flag is set only after merging and overrides finish. An exception partway
            // through leaves it false, and the next check reloads the groups. The loop ORs into
            // the existing fields, so a reload keeps bits from earlier loads unless something
            // clears those fields.
            _rightsLoaded = true;
        }

        private static void initializeDocumentFolderTypes( Session session )
        {
            //just the way it is.
            DocumentType.GetDocumentTypes( session );
            FolderType.GetFolderTypes( session );
        }
        #endregion private user data loading

        #region public class studd

        /// <summary>
        /// Holds the license settings for a user.
        /// </summary>
        public partial class LicenseSettings
        {
            private List<ProductType> _assignedNamedProducts;
            private HashSet<ProductType> _implicitProducts;
            private bool _namedProductTypesLoaded;
            private bool? _certificateBasedUserSignatures;
            private User _user;

            public LicenseSettings( User user )
            {
                Guard.VerifyArgumentNotNull( user, "user" );
                _user = user;
            }

            private static Dictionary<NamedLicense, UserSettings.FlagEntry> NamedLicensesToLicenseFlagEntry { get; set; }

            private static Dictionary<NamedLicense, List<ProductType>> NamedLicenseToProductTypes { get; set; }

            private static Dictionary<ProductType, NamedLicense> ProductTypeToNamedLicense { get; set; }
        }

        #endregion public class studd

        #region public instance methods

        private static bool isSessionActivelyOverridingPrivilege(Session session, Meldanix.ConfigurationRight rights)
        {
            if (session != null
                && session.Security.IsConfigurationRightOverridden(rights))
            {
                return true;
            }
            return false;
        }

        private static bool isSessionActivelyOverridingPrivilege(Session session, Meldanix.ClientPrivilege clientPriv)
        {
            if (session != null
                && session.Security.IsClientPrivilegeOverridden(clientPriv))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if this user has a particular configuration right.
        /// </summary>
        /// <param name="right">The <see cref="ConfigurationRight"/> to check this user's rights for.</param>
        /// <returns>True or false depending on whether this user has the right specified.</returns>
        /// <seealso cref="ConfigurationRight"/>
        public static bool AccessPermissions( Session session, Meldanix.ConfigurationRight right)
        {
            User user = session.User;
            
            // Enum.IsDefined rejects values that are not defined members, including OR-combined
            // values, so only one defined right can be checked per call.
            if(!Enum.IsDefined( _configRightsType, right ))
            {
                throw new InvalidOperationException("Value is not part of the ConfigurationRights enumeration");
            }

            // Session overrides are checked before the manager and administrator rule and before
            // rights are loaded, so an overridden right never touches the database.
            if( isSessionActivelyOverridingPrivilege( session, right ) )
            {
                return true;
            }

            //All managers and administrators have all rights.
            if( user.IsManagerOrAdministrator || user.IsServiceAccount )
            {
                return true;
            }

            // The dictionary lookup happens before rights are loaded. A defined right with no
            // entry throws KeyNotFoundException here.
            long rightBitmask = ConfigurationRightDictionary[right].value;

            if( !user._rightsLoaded )
            {
                user.loadRightsPrivilegesGroups();
            }

            // Column 0 or 1 picks which of the two configuration-right words holds the bit. Any
            // other column is a bad dictionary entry and throws.
            switch( ConfigurationRightDictionary[right].column )
            {
                case 0:
                    return Common.FlagUtility.IsFlagSet( user._configRights0, rightBitmask );

                case 1:
                    // Configuration rights 1 permissions
                    return Common.FlagUtility.IsFlagSet( user._configRights1, rightBitmask );

                default:
                    throw new Exception( "Invalid Permission Value." );
            }
        }

        /// <summary>
        /// Checks if a user has a particular document tracking privilege.
        /// </summary>
        /// <param name="session">The session associated with the security.</param>
        /// <param name="privs">The <see cref="DocumentTrackingPrivilege"/> to check.</param>
        /// <returns>True or false depending on whether this user has the privilege specified.</returns>
        /// <seealso cref="DocumentTrackingPrivilege"/>
        public static bool AccessPermissions( Session session, DocumentTrackingPrivilege privs )
        {
            User user = session.User;

            if( !Enum.IsDefined( _documentTrackingPrivsType, privs ) )
            {
                throw new InvalidOperationException("Value is not part of the DocumentTrackingPrivilege enumeration");
            }

            // Service Acccount Users have full privileges
            if( user.IsServiceAccount )
                return true;

            return FlagUtility.IsFlagSet( user.GetDocumentTrackingPrivileges(), privs );
        }

        /// <summary>
        /// Evaluates the client privilege passed in, including active session overrides.  Note that there are some hard-coded permissions
        /// in this method, so this method will return something other than a straight read of the user's permissions.
        /// </summary>
        /// <param name="session">The <see cref="Session"/> object to check security on</param>
        /// <param name="privFlags">The <see cref="ClientPrivilege"/> permission to check for</param>
        /// <returns>true or false, depending on the return</returns>
        public static bool AccessPermissions( Session session, ClientPrivilege privFlags )
        {
            return accessPermissions( session, privFlags );
        }

        /// <summary>
        /// Evaluates the client privilege passed in, taking session overrides as well as folder and document type
        /// privilege overrides into account.
        /// </summary>
        /// <param name="session">The <see cref="Session"/> object to check security on</param>
        /// <param name="privFlags">The <see cref="ClientPrivilege"/> permission to check for</param>
        /// <returns>true or false, depending on the return</returns>
        public static bool AccessPermissionsWithOverrides( Session session, ClientPrivilege privFlags )
        {
            Guard.VerifyArgumentNotNull( session, "session" );

            if( isSessionActivelyOverridingPrivilege( session, privFlags ) )
            {
                return true;
            }

            // The folder-permission flag on the privilege decides whether folder or document type
            // privilege overrides apply. Session overrides are checked first and grant access
            // without either check.
            return privFlags.IsFolderPermission()
                ? User.FolderPrivileges.AccessPermissionsWithOverrides(session, privFlags)
                : User.DocumentTypePrivileges.AccessPermissionsWithOverrides(session, privFlags);
        }

        /// <summary>
        /// Checks if a user has a particular privilege on a particular document type.
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        /// <param name="privType"><see cref="DocumentPrivilege"/> to check for</param>
        /// <param name="doc"><see cref="IDocument"/> to check privilege for</param>
        /// <returns>True or false, indicating whether the user possesses a particular privilege on a given document.</returns>
        public static bool GetDocumentTypePrivileges( Session session, DocumentPrivilege privType, IDocument doc )
        {
            // A privilege overridden for this particular document is granted before the document
            // type is checked.
            if( session.Security.IsDocumentPrivilegeOverridden( doc.ID, privType )
                )
            {
                return true;
            }

            return GetDocumentTypePrivileges( session, privType, doc.DocumentType.ID );
        }

        /// <summary>
        /// Checks if a user has a particular privilege on a particular document type.
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        /// <param name="privType"><see cref="DocumentPrivilege"/> to check for</param>
        /// <param name="docTypeID">Document type to check privileges for</param>
        /// <returns>True or false, indicating whether the user possesses a particular privilege on a given document.</returns>
        /// <exception cref="ArgumentException">Throws an ArgumentException if the privType parameter is invalid</exception>
        public static bool GetDocumentTypePrivileges( Session session, DocumentPrivilege privType, long docTypeID )
        {
            return GetDocumentTypePrivileges(session, privType, docTypeID, false);
        }
        
        /// <summary>
        /// Checks if a user has a particular privilege on a particular document type.
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        /// <param name="privType"><see cref="DocumentPrivilege"/> to check for</param>
        /// <param name="docTypeID">Document type to check privileges for</param>
        /// <param name="ignoreOverrides">Flag indicating whether or not overrides should be ignored</param>
        /// <returns>True or false, indicating whether the user possesses a particular privilege on a given document.</returns>
        /// <exception cref="ArgumentException">Throws an ArgumentException if the privType parameter is invalid</exception>
        public static bool GetDocumentTypePrivileges(Session session, DocumentPrivilege privType, long docTypeID, bool ignoreOverrides)
        {
            // NONE and SUPER_USER are not real per-type privileges, so they are rejected before
            // any lookup.
            if (privType == DocumentPrivilege.NONE || privType == DocumentPrivilege.SUPER_USER) //def not a valid privilege type here.
                throw new ArgumentException(string.Format("Invalid privilege type ({0}) specified", privType.ToString()), "privType");
                
            return User.DocumentTypePrivileges.GetDocumentTypePrivileges(session, privType, docTypeID, ignoreOverrides);
        }        
        
        /// <summary>
        /// Checks if a user has a particular privilege on a particular folder type.
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        /// <param name="privType"><see cref="FolderPrivilege"/> to check for</param>
        /// <param name="folderTypeId">Folder Type ID</param>
        /// <returns>True or false, indicating whether the user possesses a particular privilege on a given document.</returns>
        /// <exception cref="ArgumentException">Throws an ArgumentException if the privType parameter is invalid</exception>
        public static bool GetFolderTypePrivileges(Session session, FolderPrivilege privType, long folderTypeId)
        {
            // SuperUser is rejected here in the same way as for document types.
            if (privType == FolderPrivilege.SuperUser)
                throw new ArgumentException(string.Format("Invalid privilege type ({0}) specified", privType.ToString()), "privType");

            return User.FolderPrivileges.GetFolderTypePrivileges(session, privType, folderTypeId);
        }

        /// <summary>
        /// Gets a users overridable document privileges.
        /// </summary>
        /// <returns>Flags of the users overridable document privileges.</returns>
        /// <seealso cref="DocumentPrivilege"/>
        public static DocumentPrivilege GetOverridableDocumentPrivilegesForUserGroup( Session session )
        {
            // The result is cached on the user for the life of that User instance. Later privilege
            // changes, or session overrides that AccessPermissions honours, do not show here until
            // a new User is loaded.
            if( session.User._overridableDocumentPrivileges.HasValue )
                return session.User._overridableDocumentPrivileges.Value;

            // Each client privilege is checked through AccessPermissions, so session overrides and
            // the service-account rule apply to each one when the cache is first filled.
            DocumentPrivilege tempFlags = DocumentPrivilege.NONE;

            if( AccessPermissions( session, ClientPrivilege.MarkPagesPermission ) )
                tempFlags |= DocumentPrivilege.ANNOTATE;

            if( AccessPermissions( session, ClientPrivilege.ViewClassificationInformationPermission ) )
                tempFlags |= DocumentPrivilege.VIEW_CLASSIFICATION_POPUP;

            if( AccessPermissions( session, ClientPrivilege.EditClassificationInformationPermission ) )
                tempFlags |= DocumentPrivilege.EDIT_CLASSIFICATION;

            if( AccessPermissions( session, ClientPrivilege.AssociateDocumentsPermission ) )
                tempFlags |= DocumentPrivilege.ASSOCIATE_TO_DOCUMENTS;

            if( AccessPermissions( session, ClientPrivilege.RemoveAssociatedDocumentsPermission ) )
                tempFlags |= DocumentPrivilege.REMOVE_DOCUMENT_ASSOCIATIONS;

            if( AccessPermissions( session, ClientPrivilege.ModifyKeywordDataPermission ) )
                tempFlags |= DocumentPrivilege.EDIT_KEYWORDS;

            if( AccessPermissions( session, ClientPrivilege.AddPageEditPermission ) )
                tempFlags |= DocumentPrivilege.ADD_PAGE_EDIT;

            if( AccessPermissions( session, ClientPrivilege.InsertOtherDocumentsPermission ) )
                tempFlags |= DocumentPrivilege.ADD_INSERT_OTHER;

            if( AccessPermissions( session, ClientPrivilege.InsertSelfPermission ) )
                tempFlags |= DocumentPrivilege.ADD_INSERT_SELF;

            if( AccessPermissions( session, ClientPrivilege.DeletePermission ) )
                tempFlags |= DocumentPrivilege.ADD_DELETE;

            if( AccessPermissions( session, ClientPrivilege.AppendWorkflowPermission ) )
                tempFlags |= DocumentPrivilege.ADD_APPEND_OTHER;

            if( AccessPermissions( session, ClientPrivilege.AppendSelfPermission ) )
                tempFlags |= DocumentPrivilege.ADD_APPEND_SELF;

            if( AccessPermissions( session, ClientPrivilege.RevisePermission ) )
                tempFlags |= DocumentPrivilege.ADD_REVISION;

            if( AccessPermissions( session, ClientPrivilege.SendToWorkflowPermission ) )
                tempFlags |= DocumentPrivilege.ADD_SEND_WORKFLOW_SELF;

            if( AccessPermissions( session, ClientPrivilege.RemoveFromWorkflowPermission ) )
                tempFlags |= DocumentPrivilege.ADD_REMOVE_WORKFLOW_OTHER_FROM_WORKFLOW;

            if( AccessPermissions( session, ClientPrivilege.SendOtherDocumentsToWorkflowPermission ) )
                tempFlags |= DocumentPrivilege.ADD_SEND_WORKFLOW_OTHER;

            if( AccessPermissions( session, ClientPrivilege.CreateNotePermission ) )
                tempFlags |= DocumentPrivilege.ADD_NOTES;

            if( AccessPermissions( session, ClientPrivilege.EditNotePermission ) )
                tempFlags |= DocumentPrivilege.EDIT_SELF_NOTES;

            if( AccessPermissions( session, ClientPrivilege.EditOwnerNotePermission ) )
                tempFlags |= DocumentPrivilege.EDIT_ALL_NOTES;

            if( AccessPermissions( session, ClientPrivilege.DeleteNotePermission ) )
                tempFlags |= DocumentPrivilege.DELETE_SELF_NOTES;

            if( AccessPermissions( session, ClientPrivilege.DeleteOwnerNotePermission ) )
                tempFlags |= DocumentPrivilege.DELETE_ALL_NOTES;

            if( AccessPermissions( session, ClientPrivilege.ObscuretPermission ) )
                tempFlags |= DocumentPrivilege.ADD_OBSCURE;

            if( AccessPermissions( session, ClientPrivilege.HighlightPermission ) )
                tempFlags |= DocumentPrivilege.ADD_HIGHLIGHT;

            session.User._overridableDocumentPrivileges = tempFlags;

            return tempFlags;
        }

        /// <summary>
        /// Checks if a user has a particular privilege on a particular note type.
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        /// <param name="noteType"><see cref="NoteType"/> to check privileges for</param>
        /// <param name="privilege"><see cref="NoteTypePrivilege"/> to check for</param>
        /// <returns>True or false, indicating whether the user possesses a particular privilege on a given note.</returns>
        public static bool GetNoteTypePrivilege( Session session, NoteType noteType, NoteTypePrivilege privilege )
        {
            return User.NotePrivileges.GetNoteTypePrivilege( session, noteType, privilege );
        }

        /// <summary>
        /// Checks if a user has a particular privilege on a particular folder note type.
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        /// <param name="noteType"><see cref="FolderNoteType"/> to check privileges for</param>
        /// <param name="privilege"><see cref="FolderNoteTypePrivilege"/> to check for</param>
        /// <returns>True or false, indicating whether the user possesses a particular privilege on a given note.</returns>
        public static bool GetFolderNoteTypePrivilege(Session session, FolderNoteType noteType, FolderNoteTypePrivilege privilege)
        {
            return User.FolderNoteTypePrivileges.GetFolderNoteTypePrivilege(session, noteType, privilege);
        }

        public static bool GetCollaborationPrivilege(Session session, CollaborationUserPrivilege privilege)
        {
            bool hasPrivilege = false;

            if (privilege == CollaborationUserPrivilege.AddDocumentToWorkspace)
            {
                hasPrivilege = User.CollaborationPrivileges.CanAddDocumentToWorkspace(session);
            }
            
            return hasPrivilege;
        }

        /// <summary>
        /// Returns all the Note Types by checking if the user has the appropriate privileges.
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        /// <param name="globalNoteTypes">The list of note types to load from.</param>
        /// <returns>The list of note types the user has access to.</returns>
        internal static NoteTypeList LoadAndGetUserNoteTypes(Session session, NoteTypeList globalNoteTypes)
        {
            return User.NotePrivileges.LoadAndGetUserNoteTypes(session, globalNoteTypes);
        }

        /// <summary>
        /// Returns all the Keysets by checking if the user has the appropriate privileges.
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        /// <param name="globalKeysets">The list of keysets to load from.</param>
        /// <returns>The list of keysets the user has access to.</returns>
        internal static KeysetList LoadAndGetUserKeysets( Session session, KeysetList globalKeysets )
        {
            return User.KeysetPrivileges.LoadAndGetUserKeysets( session, globalKeysets );
        }

        /// <summary>
        /// Returns all the Folder Types by checking if the user has the appropriate privileges.
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        /// <param name="allFolderTypes">The list of folder types to load from.</param>
        /// <returns>The list of folder types the user has access to.</returns>
        internal static FolderTypeList LoadAndGetUserFolderTypes(Session session, FolderTypeList allFolderTypes)
        {
            return User.FolderPrivileges.LoadAndGetUserFolderTypes(session, allFolderTypes);
        }

        /// <summary>
        /// Returns all the Document Types by checking if the user has the appropriate privileges.
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        /// <param name="allDocumentTypes">The document type list to load from.</param>
        /// <returns>The list of document types the user has access to.</returns>
        internal static DocumentTypeList LoadAndGetUserDocumentTypes(Session session, DocumentTypeList allDocumentTypes)
        {
            return User.DocumentTypePrivileges.LoadAndGetUserDocumentTypes(session, allDocumentTypes);
        }

        /// <summary>
        /// Returns all the Document Type Groups by checking if the user has the appropriate privileges.
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        /// <param name="dsDTGList">The document type group list to load from.</param>
        /// <returns>The list of document type groups the user has access to.</returns>
        internal static DocumentTypeGroupList LoadAndGetUserDocumentTypeGroups(Session session, DocumentTypeGroupList dsDTGList)
        {
            return User.DocumentGroupTypePrivileges.LoadAndGetUserDocumentTypeGroups(session, dsDTGList);
        }

        /// <summary>
        /// Returns all the Folder Note Types by checking if the user has the appropriate privileges.
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        /// <param name="allFolderNoteTypes">The list of folder note types to load from.</param>
        /// <returns>The list of folder note types the user has access to.</returns>
        internal static FolderNoteTypeList LoadAndGetUserFolderNoteTypes(Session session, FolderNoteTypeList allFolderNoteTypes)
        {
            return User.FolderNoteTypePrivileges.LoadAndGetUserFolderNoteTypes(session, allFolderNoteTypes);
        }

        /// <summary>
        /// Returns all the Print Formats by checking if the user has the appropriate privileges.
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        /// <param name="allPrintFormats">The list of print formats to load from.</param>
        /// <returns>The list of print formats the user has access to.</returns>
        internal static PrintFormatList LoadAndGetUserPrintFormats(Session session, PrintFormatList allPrintFormats)
        {
            return User.PrintFormatPrivileges.LoadAndGetUserPrintFormats(session, allPrintFormats);
        }

        /// <summary>
        /// Gets a value indicating whether the user has the specified dashboard permission
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        /// <param name="privilege">The product privilege to check against.</param>
        public static bool GetUserDashboardPermission(Session session, ProductPrivilegeFlags privilege)
        {
            return User.DashboardPermissions.GetUserDashboardPermission(session, privilege);
        }

        /// <summary>
        /// Gets the users assigned permissions
        /// </summary>
        /// <param name="session">The session containing the user to check security for</param>
        public static ProductPrivilegeFlags LoadAndGetUserDashboardPermissions(Session session)
        {
            return User.DashboardPermissions.LoadAndGetDashboardPermissions(session);
        }

        #endregion public instance methods

        #region private instance methods

        private static bool accessPermissions(Session session, ClientPrivilege privFlags)
        {
            return accessPermissions(session, privFlags, false);
        }

        private static bool accessPermissions(Session session, ClientPrivilege privFlags, bool ignoreOverrides)
        {
            // check if this is a valid content server client privilege enum value
            if (!Enum.IsDefined(_clientPrivsType, privFlags))
            {
                throw new InvalidOperationException("Value is not part of the ClientPrivileges enumeration");
            }

            // PS880Modify was previously used for Dynamic Document Modification, which was in turn used as the basis for Load on Demand (LOD).
            // Since LOD is no longer supported, PS880Modify has been hidden, thus disabling it for all users.  Please note that this code is
            // essentially deliberately non-functional, unless you happen to know what you're doing.
            if ((int)privFlags == (int)Meldanix.ClientPrivilege.PS880Modify && SystemProperties.GetSystemProperties(session.DataSourceName).IsPS880Compliance)
            {
                return false;
            }

            // Session overrides take effect before the service-account and license checks. An
            // overridden Barcode privilege is therefore granted even without a barcode server
            // license.
            if (!ignoreOverrides && isSessionActivelyOverridingPrivilege(session, privFlags))
            {
                return true;
            }

            // service account user has full privs, as does the service account group.
            if (session.User.IsServiceAccount)
                return true;

            // determine if there is a Barcode Server plugin license
            if ((privFlags == ClientPrivilege.BarcodePermission) &&
                !LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, Meldanix.ServerProductCode.ContentServerBarcodesServer))
            {
                return false;
            }

            // get the dictionary entry and use it to check for a valid client privilege enumeration value
            long privilegeBitmask = ClientPrivilegeDictionary[privFlags].value;

            // load up the user's rights and privileges from the database, if required
            if (!session.User._rightsLoaded)
            {
                session.User.loadRightsPrivilegesGroups();
            }

            // calculate permission
            long bitmaskResult = 0;
            bool hasPermission = false;

            // The column picks which of the eight privilege words holds the bit. A column outside
            // 0 to 7 means the dictionary entry is bad, and the switch throws.
            switch (ClientPrivilegeDictionary[privFlags].column)
            {
                case 0:
                    // client privileges 0 permissions
                    bitmaskResult = privilegeBitmask & session.User._userPrivileges0;
                    break;

                case 1:
                    // client privileges 1 permissions
                    bitmaskResult = privilegeBitmask & session.User._userPrivileges1;
                    break;

                case 2:
                    // client privileges 2 permissions
                    bitmaskResult = privilegeBitmask & session.User._userPrivileges2;
                    break;

                case 3:
                    // client privileges 3 permissions
                    bitmaskResult = privilegeBitmask & session.User._userPrivileges3;
                    break;

                case 4:
                    // client privileges 4 permissions
                    bitmaskResult = privilegeBitmask & session.User._userPrivileges4;
                    break;

                case 5:
                    // client privileges 5 permissions
                    bitmaskResult = privilegeBitmask & session.User._userPrivileges5;
                    break;

                case 6:
                    // client privileges 6 permissions
                    bitmaskResult = privilegeBitmask & session.User._userPrivileges6;
                    break;

                case 7:
                    // client privileges 7 permissions
                    bitmaskResult = privilegeBitmask & session.User._userPrivileges7;
                    break;

                default:
                    throw new Exception("Invalid Permission Value.");
            }

            // clear out the last two bits, which only indicate what environment the privilege might exist in
            hasPermission = ((bitmaskResult & ~( long )ClientPrivilegeMembership.BothContexts) == (privilegeBitmask & ~(long)ClientPrivilegeMembership.BothContexts));

            // return the permission
            return hasPermission;
        }

        #region user loader properties
        // We made these properties so that we can defer the loading of this data until someone uses it.
        private User.NotePrivileges.UserNotePrivileges notePrivileges
        {
            get
            {
                if( _notePrivileges == null )
                {
                    _notePrivileges = new User.NotePrivileges.UserNotePrivileges();
                }
                return _notePrivileges;
            }
        }

        private User.KeysetPrivileges.UserKeysetPrivileges keysetPrivileges
        {
            get
            {
                if( _keysetPrivileges == null )
                {
                    _keysetPrivileges = new User.KeysetPrivileges.UserKeysetPrivileges();
                }
                return _keysetPrivileges;
            }
        }

        private User.FolderNoteTypePrivileges.UserFolderNoteTypePrivileges folderNoteTypePrivileges
        {
            get
            {
                if( _folderNoteTypePrivileges == null )
                {
                    _folderNoteTypePrivileges = new User.FolderNoteTypePrivileges.UserFolderNoteTypePrivileges();
                }
                return _folderNoteTypePrivileges;
            }
        }

        private User.FolderPrivileges.UserFolderPrivileges folderPrivileges
        {
            get
            {
                if( _folderPrivileges == null )
                {
                    _folderPrivileges = new User.FolderPrivileges.UserFolderPrivileges();
                }
                return _folderPrivileges;
            }
        }

        private User.CollaborationPrivileges.UserCollaborationPrivileges collaborationPrivileges
        {
            get
            {
                if (_collabPrivileges == null)
                {
                    _collabPrivileges = new User.CollaborationPrivileges.UserCollaborationPrivileges();
                }
                return _collabPrivileges;
            }
        }

        private User.DocumentTypePrivileges.UserDocumentTypePrivileges documentTypePrivileges
        {
            get
            {
                if( _docTypePrivileges == null )
                {
                    _docTypePrivileges = new User.DocumentTypePrivileges.UserDocumentTypePrivileges();
                }
                return _docTypePrivileges;
            }
        }

        private User.DashboardPermissions.UserDashboardPermissions userDashboardPermissions
        {
            get
            {
                if( _dashboardPermissions == null )
                {
                    _dashboardPermissions = new User.DashboardPermissions.UserDashboardPermissions();
                }
                return _dashboardPermissions;
            }
        }
        #endregion user loader properties
        #region password policy

        /// <summary>
        /// Gets the password policy for this user.
        /// </summary>
        public Policy GetPasswordPolicy()
        {
            //We can't set _pswdPolicy in the constructor, since the loaders need a instance of User, for the those methods which need a
            //user instance to load. This is why we've included all this weird logic.
            if( _pswdPolicy == null )
            {
                var loader = new PolicyLoader( this.DataSourceName );
                _pswdPolicy = loader.LoadUserPasswordPolicy( this );
            }
            return _pswdPolicy;
        }

        /// <summary>
        /// Gets the password policy for PIN for this user.
        /// </summary>
        public Policy GetPINPolicy()
        {
            if( _pinPolicy == null )
            {
                var loader = new PolicyLoader( this.DataSourceName );
                _pinPolicy = loader.LoadUserPINPolicy( this );
            }
            return _pinPolicy;
        }

        #endregion password policy

        #endregion private instance methods

        #region private static methods

        /// <summary>
        /// Returns all the AvailableKeywordTypes
        /// selects unique keyword types, from all document and 
        /// folder types combined, since task definitions keyword access is 
        /// evaluated against this set of available keyword types.
        /// </summary>
        /// <param name="session">Session to get document and folder types from.</param>
        /// <returns>A distinct list of keyword types availble for the system</returns>
        public static HashSet<KeywordType> GetAvailableKeywordTypes( Session session )
        {
            // The computed set is cached in the session under AvailableKeywordTypeList, so later
            // document or folder type changes do not show until that cache is cleared.
            return CoreUtility.GetSessionCollection<HashSet<KeywordType>>( session, ( s ) => { return calculateAvailableKeywordTypes( s ); }, CacheKey.AvailableKeywordTypeList );
        }

        /// <summary>
        /// Does the work that actually determined the available keyword types that GetAvailableKeywordTypes uses
        /// </summary>
        /// <param name="session"></param>
        private static HashSet<KeywordType> calculateAvailableKeywordTypes( Session session )
        {
            // A HashSet keeps one entry for each keyword type shared by several document or folder
            // types, as defined by KeywordType equality.
            HashSet<KeywordType> availableKeywordTypes = new HashSet<KeywordType>();
            //loop over document types and get keyword types
            foreach( DocumentType documentType in DocumentType.GetDocumentTypes( session ) )
            {
                //loop over keyword record types and get keyword types
                foreach( KeywordRecordType keywordRecType in documentType.KeywordRecordTypes )
                {
                    //loop over keyword types and add them to the hash, if they are not already in there
                    foreach( KeywordType kwt in keywordRecType.KeywordTypes )
                    {
                        availableKeywordTypes.Add( kwt );
                    }
                }

            }

            //loop over folder types and get keyword types
            foreach( FolderType folderType in FolderType.GetFolderTypes( session ) )
            {
                //loop over keyword record types and get keyword types
                foreach( KeywordRecordType keywordRecType in folderType.KeywordRecordTypes )
                {
                    //loop over keyword types and add them to the hash, if they are not already in there
                    foreach( KeywordType kwt in keywordRecType.KeywordTypes )
                    {
                        availableKeywordTypes.Add( kwt );
                    }
                }

            }

            return availableKeywordTypes;

        }

        #endregion private static methods

        #region Dashboards

        /// <summary>
        /// Returns the (non-inherited) Reporting Dashboards permissions for a given user.
        /// </summary>
        /// <param name="uda">The <see cref="UserDataAccess"/> class instance corresponding to the desired Data Source.</param>
        /// <param name="userID">The User ID of the user whose (non-inherited) Reporting Dashboards permissions are to be retrieved.</param>
        internal static long GetDashboardPermissions( UserDataAccess uda, long userID )
        {
            long userGroupPrivileges = 0;
            var userGroupPrivilegesResult = uda.GetUserDashboardPermissions( userID );
            if( userGroupPrivilegesResult.Any() )
            {
                foreach( AggregateDataObject userGroupPrivilege in userGroupPrivilegesResult )
                {
                    var privs = userGroupPrivilege.GetDataObject<dashboardprivs>( null );
                    // A user's dashboard permission is the OR of privilege0 across the user's
                    // rows. With no rows it is 0.
                    userGroupPrivileges |= privs.privilege0;
                }
            }

            return userGroupPrivileges;
        }

        /// <summary>
        /// Get all (non-inherited) Reporting Dashboard user permissions.
        /// </summary>
        /// <param name="uda">The <see cref="UserDataAccess"/> class instance corresponding to the desired Data Source.</param>
        /// <returns>Lookup of userID to user permissions.</returns>
        internal static IDictionary<long, long> GetDashboardPermissions( UserDataAccess uda )
        {
            var returnLookup = new Dictionary<long, long>();
            var userGroupPrivilegesResult = uda.GetAllUsersDashboardPermissions();
            if( userGroupPrivilegesResult.Any() )
            {
                foreach( AggregateDataObject userGroupPrivilege in userGroupPrivilegesResult )
                {
                    var privs = userGroupPrivilege.GetDataObject<dashboardprivs>( null );
                    var userGroup = userGroupPrivilege.GetDataObject<userxusergroup>( null );

                    long tempPrivs = 0;
                    // A user with several groups gets one entry holding the OR of those groups.
                    // For example, rows 0x1 and 0x4 for the same user give 0x5.
                    if( returnLookup.TryGetValue( userGroup.usernum, out tempPrivs ) )
                    {
                        returnLookup[userGroup.usernum] = tempPrivs | privs.privilege0;
                    }
                    else
                    {
                        returnLookup.Add( userGroup.usernum, privs.privilege0 );
                    }
                }
            }

            return returnLookup;
        }

        #endregion Dashboards
    }
}
