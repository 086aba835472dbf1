using Meldanix.Core.AdministrationServices;
using Meldanix.Core.Audit;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Core.Security;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Oem;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Emit;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Meldanix.Core
{
    /// <summary>Provides information about a user on the OnBase system.</summary>
    [ElementClass(ElementSerialization.Attribute)]
    public partial class User : CoreDataObjectContainerDataSourceBased<useraccount>, IDataIndexed, IDataIndexedById,
        Meldanix.ICoreObjectIndexedById, IDataIndexedByName, Meldanix.ICoreObjectIndexedByName, Meldanix.ICoreObjectIndexed,
        System.IEquatable<User>, Meldanix.Common.Core.Data.IUserDataObject, ILockable, Meldanix.IUser
    {
        #region class User

        private const long MINIMUM_CLIENT_TIMEOUT     = 5;    // Minutes
        private const long NO_TIMEOUT_CONFIGURED      = -1;

        private static long? _usernameMaxLength;
        private Meldanix.Oem.OemUser                  _oemUser;
        private DocumentTypePrivileges.UserDocumentTypePrivileges _docTypePrivileges;
        private FolderPrivileges.UserFolderPrivileges    _folderPrivileges;
        private NotePrivileges.UserNotePrivileges        _notePrivileges;
        private CollaborationPrivileges.UserCollaborationPrivileges _collabPrivileges;
        private UserSettings                        _userSettingsOptions;
        private LicenseSettings                     _namedLicenses;
        private DashboardPermissions.UserDashboardPermissions _dashboardPermissions;
        private KeysetPrivileges.UserKeysetPrivileges _keysetPrivileges;
        private FolderNoteTypePrivileges.UserFolderNoteTypePrivileges _folderNoteTypePrivileges;
        private DateTime                            _lastLoginTime;
        private long?                              _timeout;
        private bool?                              _isprocessbasedsigner;
        private List<long>                          _customQueryIDs;    // cached permission lookups
        private UserGroup                           _primaryUserGroup;
        private UserGroupList                       _userGroups;        // cached set of User's explicit User Group members
        private bool                                _lastLoginTimeSetExternal;
        private bool                                _userCheckoutLoaded;
        private usercheckout                        _userCheckout;
        private readonly object                     _syncObject = new object();
        private List<ProductType>                   _autoAssignableProductTypesList;

        private const int DISABLEMARKUPTOOLBARNOPRIV    = 0x800000;

        private static Type                   _configRightsType;
        private static Type                   _clientPrivsType;
        private static Type                   _documentTrackingPrivsType;

        private bool                         _rightsLoaded;
        private Meldanix.Common.Core.LogViewPrivilege _logViewprivileges;
        private Meldanix.Common.Core.DocumentTrackingPrivilege _documentTrackingPrivileges;
        private long                         _configRights0;
        private long                         _configRights1;
        private long                         _userPrivileges0;
        private long                         _userPrivileges1;
        private long                         _userPrivileges2;
        private long                         _userPrivileges3;
        private long                         _userPrivileges4;
        private long                         _userPrivileges5;
        private long                         _userPrivileges6;
        private long                         _userPrivileges7;
        private DocumentPrivilege?           _overridableDocumentPrivileges;
        private Meldanix.Core.PasswordPolicy.Policy _pswdPolicy;
        private Meldanix.Core.PasswordPolicy.Policy _pinPolicy;
        private License.LicenseLimitList     _licenseLimits;

        #endregion

        #region Construction

        public User()
        {
            initializeAutoProperties();
        }

        public User(string dataSourceName) : this()
        {
            base.DataSourceName = dataSourceName;
        }

        public User(string dsn, useraccount ua) : this(dsn)
        {
            base.dataObject = ua;
        }

        static User()
        {
            _configRightsType = typeof(Meldanix.ConfigurationRight);
            _clientPrivsType = typeof(Meldanix.ClientPrivilege);
            _documentTrackingPrivsType = typeof(Meldanix.Common.Core.DocumentTrackingPrivilege);
            // The client and configuration rights dictionaries are built once per process, before
            // any User is constructed or any static member is used.
            initializeClientRightsDictionary();
            initializeConfigurationRightsDictionary();
        }

        private void initializeAutoProperties()
        {
            // A new User starts with the markup-toolbar bit set in _userPrivileges1. The other
            // privilege words start at zero until rights are loaded.
            _userPrivileges1 = DISABLEMARKUPTOOLBARNOPRIV;
        }

        #endregion

        #region class User:
        /// <summary>
        /// Obtain the maximum length allowed for a user login name.
        /// </summary>
        public static long UsernameMaxLength
        {
            get
            {
                // The length is read from the table definition once and cached in a static for the
                // whole process. The unsynchronized check only risks computing the same value
                // twice.
                if (_usernameMaxLength == null)
                {
                    ColumnDefinition cd = TableDefinitionManager.GetTableDefinition<useraccount>().GetColumnDefinition(useraccount.Columns.USERNAME);
                    // One character of the column length is held back, for example a column length
                    // of 21 gives a maximum login name of 20.
                    _usernameMaxLength = (cd.ColumnLength - 1);
                }

                return Convert.ToInt64(_usernameMaxLength);
            }
        }
        #endregion

        #region User to group administration functions
        internal bool getUserGroupRights(Session session, UserGroup ug, out RightsForGroup rfg)
        {
            // Callers read rfg even when the method returns false.
            // DoesNotHaveRightsForSpecifiedGroup separates a caller who has configuration rights
            // but not for this group from one who has no rights at all.
            rfg = RightsForGroup.DoesNotHaveRights;

            if (this.IsManagerOrAdministrator)
            {
                rfg = RightsForGroup.HasRights;
                return true;
            }

            if ((User.AccessPermissions(session, Meldanix.ConfigurationRight.UserConfiguration) ||
                 User.AccessPermissions(session, Meldanix.ConfigurationRight.SystemConfiguration) ||
                 User.AccessPermissions(session, Meldanix.ConfigurationRight.ManageSystemConfigFiles)))
            {
                if (this.CanAdminister(ug))
                {
                    rfg = RightsForGroup.HasRights;
                    return true;
                }
                else
                {
                    rfg = RightsForGroup.DoesNotHaveRightsForSpecifiedGroup;
                }
            }

            return false;
        }

        internal void AddToUserGroups(Session session, UserGroupList userGroups)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull<Session>(session, nameof(session));
            Meldanix.Common.Guard.VerifyArgumentNotNull<UserGroupList>(userGroups, nameof(userGroups));

            UserDataAccess dataAccess = new UserDataAccess(session);

            // Reset the flags here to indicate the User's rights need to be obtained from the database
            _rightsLoaded = false;

            // One sustained connection is held across every AddUserGroup call in the loop. The
            // removal path below does not do this.
            using (dataAccess.ObtainSustainedConnection())
            {
                foreach (UserGroup userGroup in userGroups)
                {
                    // The database row is added before the cached _userGroups list. If the insert
                    // throws, the cache is left unchanged for that group.
                    dataAccess.AddUserGroup(this.ID, userGroup.ID);

                    // WritableContext is not reentrant, so execute this section in a nesting
                    // that does not hold the WriteLock open...
                    using (_userGroups.WritableContext())
                    {
                        // The cache is updated inside its own short WritableContext for each
                        // group. The event and log calls below then run without holding the write
                        // lock.
                        _userGroups.Add(userGroup);
                    }

                    EventManager.AdminEventProperties addProps = new EventManager.AdminEventProperties();
                    addProps.UserGroupID = userGroup.ID;
                    addProps.UserID = this.ID;
                    EventManager.OnAdminEvent(session, EventManager.AdminEventType.UserAddedToUsergroup, addProps);
                    LogUserAddedToUserGroup(session, userGroup);
                }
            }
        }

        internal void RemoveFromUserGroups(Session session, UserGroupList userGroups)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull<Session>(session, nameof(session));
            Meldanix.Common.Guard.VerifyArgumentNotNull<UserGroupList>(userGroups, nameof(userGroups));

            UserDataAccess dataAccess = new UserDataAccess(session);

            // Reset the flags here to indicate the User's rights need to be obtained from the database
            _rightsLoaded = false;

            foreach (UserGroup userGroup in userGroups)
            {
                // Each group goes through the same order: database row, then cache, then event,
                // then audit log. A failure partway through leaves the earlier groups already
                // removed.
                dataAccess.RemoveUserGroup(this.ID, userGroup.ID);

                // WritableContext is not reentrant, so execute this section in a nesting
                // that does not hold the WriteLock open...
                using (_userGroups.WritableContext())
                {
                    _userGroups.Remove(userGroup);
                }

                EventManager.AdminEventProperties removeProps = new EventManager.AdminEventProperties();
                removeProps.UserGroupID = userGroup.ID;
                removeProps.UserID = this.ID;
                EventManager.OnAdminEvent(session, EventManager.AdminEventType.UserRemovedFromUsergroup, removeProps);
                LogUserRemovedFromUserGroup(session, userGroup);

                // Clean up Workflow for the group the user leaves
                WorkflowServerUtils.CleanWorkflowWhenUserLeavesGroup(ID, userGroup.ID, session);
            }
        }

        #endregion

        #region institutions

        internal void SetInstitutionID(Session session, long id, bool applySecurity)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull<Session>(session, "Session");

            // Two checks run before the assignment: a single-institution system always rejects the
            // change, and the super-user check is skipped when applySecurity is false. The new
            // institution value is only set on the data object and is not saved here.
            SystemProperties systemProperties = SystemProperties.GetSystemProperties(session.DataSourceName);
            if (systemProperties.InstitutionLevel == InstitutionLevel.Single)
                throw new SystemNotInstitutionalException("This system is not institutional");
            if (applySecurity && !session.User.IsSuperUser)
                throw new SessionNotInstitutionalSuperUserException("The session must be an institutional super user in order to change a User's institution");

            dataObject.institution = id;
        }

        #endregion

        #region User Options Settings

        /// <summary>
        /// Set a user option and apply/verify security
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="setting">User Setting</param>
        /// <param name="assign">Assign or clear the setting</param>
        /// <param name="applySecurity">Apply Security</param>
        /// <returns>Result</returns>
        internal Result SetUserOption(Session session, UserSetting setting, bool assign,
            bool applySecurity)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull<Session>(session, "Session");

            Result result = Result.NotApplicable;

            // Assigning a flag that is already set, or clearing one that is already clear, returns
            // NotApplicable before any validation. InstitutionalSuperUser skips this shortcut
            // because its one-level form is stored in the institution column, not in a flag.
            if (setting != UserSetting.InstitutionalSuperUser &&
                !isLicenseFlagChanging(session.DataSourceName, assign, this.dataObject, setting))
                return result;

            // The setting is validated before any security check, so an unsupported setting throws
            // even when applySecurity is false.
            verifyProperSettingsOption(session, setting);

            if (applySecurity)
                verifySettingsChangeSecurity(session, setting);

            // determine whether the change is valid:
            bool setFlag = false;
            if (setting == UserSetting.InstitutionalSuperUser)
            {
                SystemProperties systemProperties = SystemProperties.GetSystemProperties(session.DataSourceName);
                // On a multi-institution system the flag is set like any other flag. On a
                // one-level system only assignment is handled, by moving the user to the
                // Level2SuperUser institution. Clearing there leaves result as NotApplicable.
                if (isSuperUserFlagChanging(session.DataSourceName, systemProperties.InstitutionLevel,
                                            assign, this.dataObject, setting))
                {
                    if (systemProperties.InstitutionLevel == InstitutionLevel.MultiInstitution)
                    {
                        setFlag = true;
                    }
                    else if (systemProperties.InstitutionLevel == InstitutionLevel.OneLevel
                        && assign)
                    {
                        this.dataObject.institution = Convert.ToInt64(InstitutionSuperUser.Level2SuperUser);
                        result = Result.Assigned;
                    }
                }
            }
            else if (setting == UserSetting.WorkflowWorkViewUserEx)
            {
                // Confirm the assignment is permitted in relation to the WorkView license.
                ProductList products = Product.GetProducts(session.DataSourceName);
                Product workViewLicense = products.FindByProductType(ProductType.Workview);
                Product workViewExLicense = products.FindByProductType(ProductType.WorkviewEx);

                // The WorkView-Ex option is refused only when both WorkView and WorkView-Ex have
                // zero effective copies. Either license alone allows it. A missing product here
                // would give a null reference.
                if (workViewLicense.EffectiveCopiesLicensed == 0 &&
                    workViewExLicense.EffectiveCopiesLicensed == 0)
                {
                    result = Result.NoLicenseAvailable;
                }
                else
                {
                    setFlag = true;
                }
            }
            else
            {
                setFlag = true;
            }

            if (setFlag)
            {
                // The flag is changed only on the user data. Nothing is saved in this method.
                UserSettings.SetFlag(this, setting, assign);
                result = assign ? Result.Assigned : Result.Removed;
            }

            return result;
        }

        private bool isSuperUserFlagChanging(string dataSourceName, InstitutionLevel level, bool assign, useraccount ua, UserSetting license)
        {
            // On a one-level system any user not already in the Level2SuperUser institution counts
            // as changing, whether assigning or clearing.
            if (InstitutionLevel.OneLevel == level &&
                ua.institution != Convert.ToInt64(InstitutionSuperUser.Level2SuperUser))
                return true;

            return InstitutionLevel.MultiInstitution == level &&
                             isLicenseFlagChanging(dataSourceName, assign, ua, license);
        }


        private void verifySettingsChangeSecurity(Session session, UserSetting setting)
        {
            switch (setting)
            {
                // Access rights to manage Users or System are needed to change these settings
                case UserSetting.AllowLicenseToExpire:
                case UserSetting.DisableChangePassword:
                    // AllowLicenseToExpire falls through to the same check as
                    // DisableChangePassword, although the exception message names only the latter.
                    if (!(AccessPermissions(session, Meldanix.ConfigurationRight.UserConfiguration) ||
                          AccessPermissions(session, Meldanix.ConfigurationRight.SystemConfiguration)))
                        throw new SessionDoesNotHaveUserConfigRightsException(
                            "Session needs User configuration rights in order to set/clear the Disable Change Password license option of Users");

                    verifyGroupRights(session, FailureOptions.ThrowException);
                    break;

                // User Group Administrator needed check:
                case UserSetting.UserGroupAdministrator:
                    // This checks the session user's own UserGroupAdministrator option, not the
                    // configuration rights used for the other settings.
                    if (!session.User.UserGroupAdministrator)
                        throw new SessionDoesNotHaveUserGroupAdminRightsException("The session does not have User Group Administrator rights and cannot modify this right of other Users");
                    break;

                // No checks needed
                case UserSetting.UserMustChangePassword:
                case UserSetting.PasswordExpires:
                case UserSetting.WorkView:
                case UserSetting.WorkflowWorkViewUserEx:
                    break;

                // Configuration rights, institutional super user rights and group rights are needed
                case UserSetting.InstitutionalSuperUser:
                    if (!(AccessPermissions(session, Meldanix.ConfigurationRight.UserConfiguration) ||
                          AccessPermissions(session, Meldanix.ConfigurationRight.SystemConfiguration)))
                        throw new SessionDoesNotHaveUserConfigRightsException(
                            "Session needs User configuration rights in order to set/clear the Institutional Super User option of Users");
                    if (!session.User.IsSuperUser)
                        throw new SessionNotInstitutionalSuperUserException("The session must be an institutional super user in order to set/clear the Institutional Super User option of Users");

                    verifyGroupRights(session, FailureOptions.ThrowException);
                    break;

                default:
                    break;
            }
        }

        private void performInstitutionSecurityCheck(Session session)
        {
            // The check passes when the system is single-institution, when both users share an
            // institution, or when the session user is a super user.
            if (SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel !=
                InstitutionLevel.Single
                && session.User.InstitutionID != this.InstitutionID
                && !session.User.IsSuperUser
                )
                throw new InvalidInstitutionException("The session must be an institutional super user or a member of this User's institution to set/clear any license options besides EulaViewed.");
        }

        private void verifyProperSettingsOption(Session session,
            UserSetting setting)
        {
            // Only DisableChangePassword, UserGroupAdministrator and InstitutionalSuperUser get
            // through. Every other setting throws here, so the other cases in SetUserOption and
            // verifySettingsChangeSecurity only matter if this list grows.
            switch (setting)
            {
                // Valid options
                case UserSetting.DisableChangePassword:
                case UserSetting.UserGroupAdministrator:
                    break;

                // Institutional Super User
                case UserSetting.InstitutionalSuperUser:
                    if (SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel == InstitutionLevel.Single)
                        throw new SystemNotInstitutionalException("This system is not institutional");
                    break;

                case UserSetting.Unknown:
                    throw new LicenseOptionSetViaMethodException("Users must be deleted via IAdministrationService Interface");

                // Cannot set/clear any other option in Core
                default:
                    throw new UserSettingsConfigurationOptionNotSupportedInCoreException(
                        "The core does not support the configuration of option: " + setting.ToString());
            }
        }

        private bool isLicenseFlagChanging(string dataSourceName,
                                        bool assign, useraccount ua,
                                        UserSetting setting)
        {
            bool licensed = UserSettings.IsSet(ua, setting);

            // This is true exactly when the requested state differs from the current one.
            return (assign && !licensed) || (!assign && licensed);
        }

        #endregion

        #region Named Licenses

        /// <summary>
        /// Update a Named License
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="license">NamedLicense Enum License</param>
        /// <param name="assign">Assign/Unassign the License</param>
        /// <param name="applySecurity">Apply Security</param>
        /// <returns>Result</returns>
        internal Result UpdateNamedLicense(Session session, NamedLicense license,
            bool assign, bool applySecurity)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull<Session>(session, "Session");

            Result result = Result.NotApplicable;

            // A request that would not change the assignment returns NotApplicable before any
            // security check.
            if (!isNamedLicenseAssignmentChanging(session.DataSourceName, assign, this.dataObject, license))
                return result;

            if (applySecurity)
                verifyNamedLicenseSecurity(session, license);

            if (assign)
            {
                AssignedNamedProduct product;
                result = AssignNamedLicenseIfAvailable(session, this, license, out product);
            }
            else
            {
                // Clearing removes every product type mapped to the license. If no mapping exists,
                // or the list is empty, the result stays NotApplicable.
                List<ProductType> productTypes = LicenseSettings.GetProductTypesFromLicenseFlagsToProductTypesDictionary(license);
                if (productTypes != null)
                {
                    foreach (ProductType productType in productTypes)
                    {
                        LicenseSettings.UnassignNamedProductFromUser(session, this, productType);
                        result = Result.Removed;
                    }
                }
            }

            return result;
        }

        private void verifyNamedLicenseSecurity(Session session, NamedLicense license)
        {
            // Institutional Security check
            performInstitutionSecurityCheck(session);

            // Access rights to manage Users or System are needed to change these flags
            if (!(AccessPermissions(session, Meldanix.ConfigurationRight.UserConfiguration) ||
                  AccessPermissions(session, Meldanix.ConfigurationRight.SystemConfiguration)))
                throw new SessionDoesNotHaveUserConfigRightsException(
                    "Session needs User configuration rights in order to set/clear named licenses of Users");

            verifyGroupRights(session, FailureOptions.ThrowException);
        }

        /// <summary>
        /// Looks at the list of Named User licenses that are associated with the template user 
        /// and applies them to the new User
        /// Also applies any named user license types not currently associated with the temple user
        ///  which are defined d in the IUserAssignedNamedLicenses structure contained
        ///  in the Properties structure.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="templateUser"></param>
        /// <param name="newUser"></param>
        /// <param name="props"></param>
        /// <returns>Dictionary containing Named License and Result (licenses not applicable to OnBase Core should throw an exception (not enforced))</returns>
        internal static Dictionary<NamedLicense, Result> AssignNamedClientLicensesForNewUser(Session session, User templateUser, User newUser,
            Meldanix.Core.AdministrationServices.INewUserProperties props)
        {
            Dictionary<NamedLicense, Result> results = new Dictionary<NamedLicense, Result>();
            // Licenses requested in props are merged with the template user's licenses through a
            // set, so a license named by both sources is assigned only once.
            HashSet<NamedLicense> licensesNeeded = new HashSet<NamedLicense>(props.NamedLicenses);

            // A template user was specified - Add licenses associated with template user
            if (templateUser != null && templateUser.ID > 0)
            {
                //Get the list of Named Licenses that the template user has assigned
                AssignedNamedProductList licensesTemplateUserHas = Meldanix.Core.Data.LicenseDataAccessRegistry.Instance.GetService().Create(session).getAssignedNamedLicensesForUser(templateUser);

                // Add the set
                foreach (AssignedNamedProduct product in licensesTemplateUserHas)
                {
                    // Only Customer assignments are copied from the template. Any other assignment
                    // type on the template user is ignored.
                    if (product != null && product.AssignmentType == Meldanix.Common.Core.LicenseAssignmentType.Customer)
                    {
                        NamedLicense namedLicenseToAdd;
                        // A product type with no NamedLicense mapping is logged and skipped. It
                        // does not fail the new user's creation.
                        if (!LicenseSettings.GetProductTypeToNamedLicense().TryGetValue(product.ProductType, out namedLicenseToAdd))
                        {
                            Meldanix.Logging.ErrorViewerWriter.Write(0, $"Unable to determine NamedLicense for ProductType '{product.ProductType}'", Microsoft.Extensions.Logging.LogLevel.Error);
                        }
                        else
                        {
                            licensesNeeded.Add(namedLicenseToAdd);
                        }
                    }
                }
            }

            // All the defaults are in place, apply any additional licenses needed
            foreach (NamedLicense license in licensesNeeded)
            {
                AssignedNamedProduct unused;
                Result lResult = AssignNamedLicenseIfAvailable(session, newUser, license, out unused);
                // Each license gets its own Result, so one unavailable license does not stop the
                // others from being assigned.
                results.Add(license, lResult);
            }

            return results;
        }

        /// <summary>
        /// Assigns a named user license to a user if there is an appropriately 
        /// licensed, available one.
        /// </summary>
        /// <param name="session">The session performing the assignment.</param>
        /// <param name="user">The user to assign the license to.</param>
        /// <param name="license">The license to assign to the user.</param>
        /// <param name="assignedNamedProduct">Returns the assigned license if the method was able to assign.</param>
        /// <returns></returns>
        internal static Result AssignNamedLicenseIfAvailable(Session session, User user,
            NamedLicense license, out AssignedNamedProduct assignedNamedProduct)
        {
            Result returnResult = Result.NoLicenseAvailable;
            assignedNamedProduct = null;

            // Bucket-O-products to check if we have any.
            List<ProductType> productTypes;
            // The product types are tried in list order. The first Assigned wins, and
            // NotApplicable means the user already holds that type. With no mapping, or an empty
            // list, the result is NoLicenseAvailable.
            if (LicenseSettings.GetNamedLicenseToProductTypes().TryGetValue(license, out productTypes))
            {
                foreach (ProductType productType in productTypes)
                {
                    returnResult = AssignNamedLicenseIfAvailable(session, user, productType,
                        out assignedNamedProduct, Meldanix.Common.Core.LicenseAssignmentType.Customer);

                    if (returnResult == Result.Assigned)
                    {
                        // If we have assigned a Product don't continue to check any other products in the loop
                        break;
                    }
                    else if (returnResult == Result.NotApplicable)
                    {
                        //This situation is when the user already has a license, so we break out and just return success
                        break;
                    }
                }
            }
            return returnResult;
        }

        public static Result AssignNamedLicenseIfAvailable(Session session, User user,
             ProductType productType, out AssignedNamedProduct assignedNamedProduct,
             Meldanix.Common.Core.LicenseAssignmentType assignmentType = Meldanix.Common.Core.LicenseAssignmentType.Customer)
        {
            LockManager lm = null;
            LockableItem assignment = null;
            assignedNamedProduct = null;

            try
            {
                //check to see if we have any licenses to assign
                bool autoAssignable = LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAssignable(productType);
                // When the product is not assignable, the method returns before any lock is taken,
                // so the finally block has nothing to unlock.
                if (!autoAssignable)
                    return Result.NoLicenseAvailable;

                ILicenseDataAccess licenseDataAccess = Meldanix.Core.Data.LicenseDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
                assignedNamedProduct = licenseDataAccess.getAssignedNamedLicense(user.ID, productType);

                // A license of this type is already assigned
                if (assignedNamedProduct != null)
                {
                    user.RefreshNamedProperties();
                    return Result.NotApplicable;
                }

                // In order to attempt to do the assignment, we need a lock on the
                // product/user; We will return no license if we are unable to obtain the lock.
                // There are two locks we need to obtain; one for this combination and one for the presense of
                // any named license by the user.  The second lock is needed so we don't allow two inconsistent locks
                // to be placed.  If someone previously had both locks and then another user only had one lock so that
                // they would write and proceed while the other user was trying to write, they might both succeed.
                LockContext lContext;
                // A session with no user, such as a system process, locks by data source name
                // instead of by session.
                if (session.User == null)
                {
                    lContext = new LockContext(session.DataSourceName);
                }
                else
                {
                    lContext = new LockContext(session);
                }
                lm = new LockManager(lContext);

                // The per-product lock is taken with the Concurrent assignment type whatever
                // assignmentType was requested. A failed lock is reported as NoLicenseAvailable,
                // not as an error.
                if (lm.TryLock(new LockableItem(lContext, new AssignedNamedProduct(user, productType, Meldanix.Common.Core.LicenseAssignmentType.Concurrent)),
                               out assignment) && (assignment != null) && (Meldanix.Common.Core.LockStatus.LockSuccess == assignment.LockStatus))
                {
                    LockableItem lockCheck;
                    // A lock on the ProductType.Undefined entry for this user blocks every
                    // per-product assignment for that user. This check only tests that lock and
                    // never takes it.
                    if (lm.IsLocked(new LockableItem(lContext, new AssignedNamedProduct(user, ProductType.Undefined, Meldanix.Common.Core.LicenseAssignmentType.Concurrent)),
                                    out lockCheck))
                    {
                        Meldanix.Logging.ErrorViewerWriter.Write(0, string.Format(@"Unable to obtain lock in order to assign Named user license for ProductType: '{0}', User: '{1}'.", (long)productType, user.DisplayName), Microsoft.Extensions.Logging.LogLevel.Error);
                        return Result.NoLicenseAvailable;
                    }

                    //check again per the fine print    
                    assignedNamedProduct = licenseDataAccess.getAssignedNamedLicense(user.ID, productType);

                    // A license of this type is already assigned
                    if (assignedNamedProduct != null)
                    {
                        user.RefreshNamedProperties();
                        return Result.NotApplicable;
                    }

                    // Verify license availability of license using could lead to emergencey access situations if all
                    // licenses are in use
                    if (verifyAvailableNamedLicense(session, productType, user.dataObject))
                    {
                        return LicenseSettings.AssignNamedProductTypeToUser(session, user, productType, out assignedNamedProduct, assignmentType);
                    }
                }
                else
                {
                    Meldanix.Logging.ErrorViewerWriter.Write(0, string.Format(@"Unable to obtain lock in order to assign Named user license for ProductType: '{0}', User: '{1}'.", (long)productType, user.DisplayName), Microsoft.Extensions.Logging.LogLevel.Error);
                    return Result.NoLicenseAvailable;
                }
            }
            finally
            {
                //unlock our other named user licenses lock
                if (lm != null && assignment != null && Meldanix.Common.Core.LockStatus.LockSuccess == assignment.LockStatus)
                {
                    lm.TryUnlock(assignment);
                }
            }
            // Reached when the lock was held but verifyAvailableNamedLicense found no license.
            return Result.NoLicenseAvailable;
        }

        private static bool verifyAvailableNamedLicense(Session session, ProductType productType, useraccount userToAssignNamedLicense)
        {
            bool licenseAvailable = false;

            LicenseManager lm = LicenseManager.GetLicenseManager(session.DataSourceName);
            Product license = lm.Products.FindByProductType(productType);

            //check to make sure it is a product we can actually auto assign
            if (!license.IsNamed)
                return licenseAvailable;

            ILicenseDataAccess licenseDataAccess = Meldanix.Core.Data.LicenseDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            bool userAlreadyHasConflictingLicense = false;

            // A mutually exclusive product already held by the user blocks the assignment, and it
            // also skips the emergency-access path.
            foreach (var mutuallyExclusiveProductType in ProductInformationMap.GetMutuallyExclusiveProducts(productType))
            {
                if (licenseDataAccess.getAssignedNamedLicense(userToAssignNamedLicense.usernum, mutuallyExclusiveProductType) != null)
                {
                    userAlreadyHasConflictingLicense = true;
                    Meldanix.Logging.ErrorViewerWriter.Write(0, $"Cannot assign the {productType.ToString()} license to user because they already have the {mutuallyExclusiveProductType.ToString()} license assigned.", Microsoft.Extensions.Logging.LogLevel.Error);
                    break;
                }
            }

            if (!userAlreadyHasConflictingLicense)
            {
                //enterprise clients have an unlimited amount of licenses
                if (license.IsEnterprise)
                {
                    licenseAvailable = true;
                }
                else
                {
                    long licensesLicensed = license.EffectiveCopiesLicensed;
                    long namedLicensesAssigned = licenseDataAccess.GetAssignedNamedCountForProductType(productType);

                    //may have enough without going into emergency or custom floater checks below, cheaper to get loggedHours over checkCustomFloaters
                    if (namedLicensesAssigned < licensesLicensed)
                    {
                        long loggedHours = licenseDataAccess.GetLoggedUserCount(productType, userToAssignNamedLicense.usernum);
                        if (loggedHours > 0)
                        {
                            // user already logged in within the last 24 hours, reuse the license
                            licenseAvailable = true;
                        }
                        else
                        {
                            // checkCustomFloating would clear everything that timed out - but a client should be retrying
                            //  auto licensing assignment in 15 minutes if needed, can let that interval clean it out.
                            licenseDataAccess.CleanOutAllThatHaveNotHeartBeated(15);
                            long unassignedLicenses = licenseDataAccess.GetInUseNotAssignedNamedLicenses(license.ProductType);
                            if ((namedLicensesAssigned + unassignedLicenses) < licensesLicensed)
                            {
                                licenseAvailable = true;
                            }
                        }
                    }

                    // check for emergency access
                    if (!licenseAvailable)
                    {
                        // When no seat is free, the first licensed emergency-access product allows
                        // the overage and writes an audit entry. NumberLicenses records the count
                        // after this assignment, for example 11 against a maximum of 10.
                        foreach (var emergencyAccessProductType in ProductInformationMap.GetProductInformation(productType).EmergencyAccess)
                        {
                            if (lm.IsProductLicensed(emergencyAccessProductType))
                            {
                                LogSecurityItem.AssignmentLicenseOverageNamedUser entry = AuditEntry.NewEntry<LogSecurityItem.AssignmentLicenseOverageNamedUser>(session);
                                entry.MaxLicenses = license.EffectiveCopiesLicensed;
                                entry.NumberLicenses = namedLicensesAssigned + 1;
                                entry.ProductID = license.ID;
                                entry.ClientName = license.Name;
                                entry.Save();
                                licenseAvailable = true;
                                break;
                            }
                        }
                    }
                }

                if (!licenseAvailable)
                {
                    Meldanix.Logging.ErrorViewerWriter.Write(3,
                        $"No named user licenses available for product {productType.ToString()} (#{Convert.ToInt64(productType).ToString()}). Maximum number of licenses reached.", Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }

            return licenseAvailable;
        }

        private bool isNamedLicenseAssignmentChanging(string dataSourceName,
            bool assign, useraccount ua,
            NamedLicense license)
        {
            bool isAlreadyAssigned = LicenseSettings.IsNamedLicenseAssigned(dataSourceName, ua, license);

            return (assign && !isAlreadyAssigned) || (!assign && isAlreadyAssigned);
        }

        #endregion

        #region Disable User
        internal void SetDisabled(Session session, bool value, bool applySecurity)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull<Session>(session, "Session");

            if (applySecurity)
            {
                // Disabling outside the session user's institution is refused unless the session
                // user is an institutional super user. The message mentions deleting even though
                // this method sets the disabled state.
                if (SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel != InstitutionLevel.Single
                    && this.InstitutionID != session.User.InstitutionID
                    && !session.User.Settings.InstitutionalSuperUser)
                    throw new InvalidInstitutionException("The current user can only delete users in their institution");

                // consider Disable operation for malicious custom client code - require rights as prescribed
                if (AccessPermissions(session, Meldanix.ConfigurationRight.UserConfiguration) ||
                    AccessPermissions(session, Meldanix.ConfigurationRight.SystemConfiguration) ||
                    (!value && AccessPermissions(session, Meldanix.ConfigurationRight.UserGroupConfiguration)) ||
                    session.User.IsManagerOrAdministrator ||
                    session.User.Settings.InstitutionalSuperUser)
                {
                    // Also need to verify group rights
                    verifyGroupRights(session, FailureOptions.ThrowException);
                }
                else // none of the above
                {
                    Meldanix.Common.Core.CommonCoreGuard.ThrowOptional(
                        new SessionDoesNotHaveRightsException(
                            "Session does not have rights to perform the operation"),
                        FailureOptions.ThrowException);
                }
            }

            // Re-enabling clears the bad-login count and resets lastlogon to the data source time.
            // Disabling stamps the lockout time. The record is saved before the audit entry is
            // written.
            dataObject.disablelogin = value ? 1 : 0;
            if (!value)
            {
                dataObject.badlogincount = 0;
                dataObject.lastlogon = DataSource.GetDataSourceTime(session.DataSourceName);
            }
            else
            {
                dataObject.lockouttime = DataSource.GetDataSourceTime(session.DataSourceName);
            }
            Save();

            if (value)
                LogUserAccountLocked(session);
            else
                LogUserAccountUnlocked(session);
        }
        
        internal bool verifyGroupRights(Session session,
            Meldanix.FailureOptions failureOptions)
        {
            // Manager and Administrator accounts can be changed only by themselves.
            if (ID == Convert.ToInt64(Meldanix.Common.Core.Enumerations.SpecialUserID.Manager) || ID == Convert.ToInt64(Meldanix.Common.Core.Enumerations.SpecialUserID.Administrator))
            {
                if (ID != session.User.ID)
                {
                    Meldanix.Common.Core.CommonCoreGuard.ThrowOptional(new CannotPerformOperationOnManagerOrAdministratorException(
                        "The operation cannot be performed on the Manager or Administrator User Account"),
                            failureOptions);
                    return false;
                }
            }

            // Super users skip the shared-group check. Everyone else must be able to administer
            // this user through CanAdminister.
            if (!session.User.IsSuperUser && !session.User.CanAdminister(this))
            {
                Meldanix.Common.Core.CommonCoreGuard.ThrowOptional(
                    new SessionDoesNotHaveRightsForSpecifiedGroupException(
                        "Operation cannot be performed because session does not share a common group membership with the User"),
                         failureOptions);
                return false;
            }

            return true;
        }

        internal bool verifySessionPasswordRights(Session session,
            Meldanix.FailureOptions failureOptions)
        {
            // Consider for malicious custom client code - need to check rights
            if (AccessPermissions(session, Meldanix.ConfigurationRight.UserConfiguration) ||
                AccessPermissions(session, Meldanix.ConfigurationRight.SystemConfiguration) ||
                AccessPermissions(session, Meldanix.ConfigurationRight.UserGroupConfiguration) ||
                session.User.IsManagerOrAdministrator ||
                session.User.Settings.InstitutionalSuperUser)
            {
                return verifyGroupRights(session, failureOptions);
            }

            Meldanix.Common.Core.CommonCoreGuard.ThrowOptional(
                    new SessionDoesNotHaveRightsException(
                        "Session does not have rights to perform the operation"),
                    failureOptions);
            return false;
        }
        #endregion

        #region Custom User Configuration functions

        internal bool CanAdminister(UserGroup grp)
        {
            //Manager, Administrator, and system processes are allowed access to all groups
            if (IsManagerOrAdministrator || IsServiceAccount)
                return true;

            // Check if User is explicitly defined as a User Group Administrator and
            // if the specific UserGroup allows UserGroup Administrator access...
            if (this.ExplicitUserGroupAdministrator && grp.AllowUGAAccess)
                return true;

            // This user is not manager or administrator
            // See if the group is in the set
            if (GetUserGroups().Find(grp.ID) != null)
                return true;

            return false;
        }

        internal bool CanAdminister(User user)
        {
            if (IsManagerOrAdministrator || IsServiceAccount)
                return true;

            UserGroupList userGroups = user.GetUserGroups();

            // A target user who belongs to no groups can be administered by anyone who reaches
            // this point.
            if (userGroups.Count == 0)
            {
                return true;
            }

            // An explicit user group administrator may manage the target if any one of the
            // target's groups allows UGA access.
            if (this.ExplicitUserGroupAdministrator)
            {
                foreach (UserGroup gr in userGroups)
                {
                    if (gr.AllowUGAAccess)
                        return true;
                }
            }

            UserGroupList groups = GetUserGroups();
            // Otherwise, sharing a single group with the target is enough.
            foreach (UserGroup gr in userGroups)
            {
                if (groups.Find(gr.ID) != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Gets the user's user groups.</summary>
        /// <remarks>For internal use only.</remarks>
        System.Collections.Generic.IEnumerable<IUserGroup> Meldanix.IUser.UserGroups
        {
            get { return this.GetUserGroups(); }
        }

        /// <summary>Gets a value indicating whether this instance is locked.</summary>
        /// <remarks>For internal use only.</remarks>
        bool Meldanix.IUser.IsLocked
        {
            // The interface's locked state is the disabled state, not a lock held through
            // ILockable.
            get { return this.IsDisabled; }
        }
        #endregion

        #region Client privilege lookup

        internal static Dictionary<ClientPrivilege, ClientRightsEntry> ClientPrivilegeDictionary
        {
            get;
            private set;
        }

        /// <summary>
        /// Each column enum file  has a matching value in column value.
        /// Each column enum file has the same number of elements in the enum,
        /// so each entry in dictionary will map to the correct element
        /// </summary>
        /// <remarks></remarks>
        private static Dictionary<ConfigurationRight, ConfigurationRightsEntry> ConfigurationRightDictionary
        {
            get;
            set;
        }

        /// <summary>
        /// Each column's column checks a range of numbers:  Column0 is 0 - 63, 
        ///  Column1 is 64 - 127, etc.  This checks for proper maps and proper 
        ///  numbering inside the enums.
        /// 
        /// These are so complex to provide an approachable manner to manage adding new 
        /// clients after the fact; also you can add a new
        /// column in which you need a new enum file.
        /// 
        /// </summary>
        /// <remarks></remarks>
        private static void initializeClientRightsDictionary()
        {
            ClientPrivilegeDictionary = new Dictionary<ClientPrivilege, ClientRightsEntry>();
            // One ClientRightsEntry is reused for every Add. Each entry holds its own column and
            // value only if ClientRightsEntry is a value type that is copied on Add.
            ClientRightsEntry entry = new ClientRightsEntry(0, 0);
            int i = 0;
            // The flat ClientPrivilege count is used only to check against the summed column
            // counts. For example, eight columns of 64 values each must match a ClientPrivilege
            // enum of 512 members.
            int constantsLength = Enum.GetValues(typeof(Meldanix.ClientPrivilege)).Length;

            // Enum.GetValues returns values sorted by their unsigned magnitude, not in declaration
            // order. That sorted order decides which ClientPrivilege each column value maps to.
            foreach (Column0 rgt in Enum.GetValues(typeof(Column0)))
            {
                entry.column = 0;
                entry.value = (long)rgt;
                // Each value is keyed by its running position i across Column0..Column7, not by
                // its own enum value, so ClientPrivilege member n must be the n-th value read
                // across those enums in order. Inserting a member mid-column shifts every later
                // key by one.
                ClientPrivilegeDictionary.Add((ClientPrivilege)i, entry);
                i += 1;
            }
            foreach (Column1 rgt in Enum.GetValues(typeof(Column1)))
            {
                entry.column = 1;
                entry.value = (long)rgt;
                ClientPrivilegeDictionary.Add((ClientPrivilege)i, entry);
                i += 1;
            }
            foreach (Column2 rgt in Enum.GetValues(typeof(Column2)))
            {
                entry.column = 2;
                entry.value = (long)rgt;
                ClientPrivilegeDictionary.Add((ClientPrivilege)i, entry);
                i += 1;
            }
            foreach (Column3 rgt in Enum.GetValues(typeof(Column3)))
            {
                entry.column = 3;
                entry.value = (long)rgt;
                ClientPrivilegeDictionary.Add((ClientPrivilege)i, entry);
                i += 1;
            }
            foreach (Column4 rgt in Enum.GetValues(typeof(Column4)))
            {
                entry.column = 4;
                entry.value = (long)rgt;
                ClientPrivilegeDictionary.Add((ClientPrivilege)i, entry);
                i += 1;
            }
            foreach (Column5 rgt in Enum.GetValues(typeof(Column5)))
            {
                entry.column = 5;
                entry.value = (long)rgt;
                ClientPrivilegeDictionary.Add((ClientPrivilege)i, entry);
                i += 1;
            }
            foreach (Column6 rgt in Enum.GetValues(typeof(Column6)))
            {
                entry.column = 6;
                entry.value = (long)rgt;
                ClientPrivilegeDictionary.Add((ClientPrivilege)i, entry);
                i += 1;
            }
            foreach (Column7 rgt in Enum.GetValues(typeof(Column7)))
            {
                entry.column = 7;
                entry.value = (long)rgt;
                ClientPrivilegeDictionary.Add((ClientPrivilege)i, entry);
                i += 1;
            }
            // The count check throws when the columns hold more values than ClientPrivilege. The
            // throw happens in the static constructor, so a mismatch makes the whole User type
            // unusable. ClientPrivilege's members after the columns' are held in no column and
            // granted to no one.
            if (i > constantsLength)
            {
                throw new InvalidClientRightsException("Client Privilege Column enums entry count is not equivalent to the ClientPrivilege flat enum.");
            }
        }

        #endregion
    }
}
