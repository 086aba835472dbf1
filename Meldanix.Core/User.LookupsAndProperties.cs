using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Oem;
using FenteLor;
using Meldanix.Types.Emit;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Data;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.Core.Authentication;
using Meldanix.Logging;
using Meldanix.Core.Configuration;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Core.PasswordPolicy;
using Meldanix.Core.UserDefinedCustomQuery;
using Meldanix.Workflow;
using Meldanix.Core.Registration;
using Meldanix.Impersonation;
using System.Linq;

namespace Meldanix.Core
{
	public partial class User : CoreDataObjectContainerDataSourceBased<useraccount>, IUserDataObject, IUser
	{
		/// <summary>
		/// Description: Initializes dictionary static readonly variable.
		/// </summary>
		private static void initializeConfigurationRightsDictionary()
		{
			// Each flat ConfigurationRight value maps to a column (0 or 1) and that column's bit
			// value. The flat enum must list every ConfigRights0 member first, then every
			// ConfigRights1 member, in the same order, because the position alone picks the key.
			ConfigurationRightDictionary = new Dictionary<ConfigurationRight, ConfigurationRightsEntry>();
			var entry = new ConfigurationRightsEntry(0, 0);
			var count = 0;
			var lengthOfFlatEnum = Enum.GetValues(typeof(ConfigurationRight)).Length;
			// Values are taken in Enum.GetValues order. If there are three ConfigRights0 members,
			// they become flat keys 0 to 2 in column 0, and ConfigRights1 continues from key 3 in
			// column 1.
			foreach (long value in Enum.GetValues(typeof(ConfigRights0)))
			{
				entry.column = 0;
				entry.value = value;
				ConfigurationRightDictionary.Add((ConfigurationRight)count, entry);
				count++;
			}
			foreach (long value in Enum.GetValues(typeof(ConfigRights1)))
			{
				entry.column = 1;
				entry.value = value;
				ConfigurationRightDictionary.Add((ConfigurationRight)count, entry);
				count++;
			}
			// Column enums holding more rights than the flat enum fail at startup, so a right added
			// to a column alone never maps to the wrong key. The flat enum's rights after the
			// columns' are held in no column and granted to no one.
			if (count > lengthOfFlatEnum)
				throw new InvalidClientRightsException("Configuration Right Column enums entry count is not equivalent to the ConfigurationRight flat enum.");
		}

		/// <summary>
		/// Gets a list of Users from the specified datasource
		/// </summary>
		/// <param name="dataSourceName">The name of the datasource you want to pull users from</param>
		/// <returns>A list of users</returns>
		public static UserList GetUsers(string dataSourceName)
		{
			return GetUsers(dataSourceName, true);
		}

		/// <summary>
		/// Gets a list of Users from the specified datasource
		/// </summary>
		/// <param name="dataSourceName">The name of the datasource you want to pull users from</param>
		/// <param name="includeServiceAccounts">a flag to include service accounts or not.</param>
		/// <returns>A list of users</returns>
		public static UserList GetUsers(string dataSourceName, bool includeServiceAccounts)
		{
			UserDataAccess dataAccess = new UserDataAccess(dataSourceName);
			return dataAccess.GetUsers().ActiveUsers(includeServiceAccounts);
		}

		/// <summary>
		/// Gets a list of Users from the associated DataSource
		/// </summary>
		/// <param name="session">The user's session</param>
		/// <returns>A list of Users</returns>
		public static UserList GetUsers(Session session)
		{
			return GetUsers(session, 0, long.MaxValue, false);
		}

				/// <summary>
		/// Gets a list of users from the associated DataSource
		/// </summary>
		/// <param name="session">The user's session</param>
		/// <param name="startIndex">The beginning index</param>
		/// <param name="count">The number of users to return</param>
		/// <param name="loadMinimalUserInformation">Specifies if only useraccounttable information (no configupdated, lastlogin, ... none of the joined tables) will be populated in UserLIstItems</param>
		/// <returns>A list of users</returns>
		public static UserList GetUsers(Session session, long startIndex, long count, bool loadMinimalUserInformation)
		{
			// Any one of the three administration rights lets the caller list users. Without one
			// of them the call throws rather than returning an empty list.
			if (!AccessPermissions(session, ConfigurationRight.MayAdministerUserGroups)
				&& !AccessPermissions(session, ConfigurationRight.MayAdministerUsers)
				&& !AccessPermissions(session, ConfigurationRight.MayAdministerSystemSecurity))
			{
				throw new InvalidOperationException("User: " + session.User.Name + " (#" + session.User.ID + "), does not have proper rights to view users");
			}
			// Institution filtering applies whenever the system has any institution level other
			// than None.
			var institutionalSecurityOn = !(SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel == InstitutionLevel.None);

			var isSuperUser = session.User.IsManagerOrAdministrator || session.User.IsServiceAccount;
			var isUserGroupAdmin = session.User.ExplicitUserGroupAdministrator;

			var dataAccess = new UserDataAccess(session);
			UserList userListSource;
			// Managers, administrators, service accounts, and user group administrators allowed on
			// all groups get the full list. Other user group administrators see only users in
			// their groups. Everyone else gets the overload that takes their own ID.
			if (isSuperUser || (isUserGroupAdmin && dataAccess.UserGroupAdminCanAccessAllGroups()))
			{
				userListSource = loadMinimalUserInformation ?
					dataAccess.GetLimitedInfoForAllUsers() : dataAccess.GetUsers();
			}
			else if (isUserGroupAdmin)
			{
				userListSource = loadMinimalUserInformation ?
					dataAccess.GetLimitedInfoForUGAAccessibleUsers(session.User.ID) : dataAccess.GetUGAAccessibleUsers(session.User.ID);
			}
			else
			{
				userListSource = loadMinimalUserInformation ?
					dataAccess.GetLimitedInfoForAllUsers(session.User.ID) : dataAccess.GetUsers(session.User.ID);
			}

			// startIndex is a position in the unfiltered source list, so deleted and service
			// accounts before it are still skipped over. index counts only the users actually
			// returned.
			var index = 0;
			var newIndex = (int)startIndex;
			// count is capped at the source size, so long.MaxValue from the one-argument overload
			// becomes the real list size before the int conversion. For example, with 50 source
			// users, count becomes 50.
			count = Math.Min(count, userListSource.Count);
			var users = new UserList(Convert.ToInt32(count));
			// The loop stops when enough users are accepted or the source runs out, so fewer than
			// count may be returned.
			while (index < count && newIndex < userListSource.Count)
			{
				var user = userListSource[newIndex++];
				// Deleted users and service accounts are never returned here, even to super users.
				if (!UserSettings.IsSet(user.dataObject, UserSetting.DeletedUser) &&
					!UserSettings.IsSet(user.dataObject, UserSetting.ServiceAccount))
				{
					if (!institutionalSecurityOn ||
						session.User.InstitutionID == user.InstitutionID ||
						session.User.Settings.InstitutionalSuperUser)
					{
						index++;
						users.Add(user);
					}
				}

			}
			// The returned list is read-only, so callers cannot add or remove entries.
			users.MakeReadOnly();
			return users;
		}

		public static UserInfoList GetUsersWithViewForFolder(Session session, Folder folder)
		{
			var systemProperties = SystemProperties.GetSystemProperties(session.DataSourceName);
			var isInstitutionalSuperUser = false;
			long institution = 0;
			// Below the Stacked level, institution stays 0. An institutional super user is scoped
			// to the folder's institution, and anyone else to their own.
			if (systemProperties.InstitutionLevel >= InstitutionLevel.Stacked)
			{
				if (session.User.Settings.InstitutionalSuperUser)
				{
					isInstitutionalSuperUser = true;
					institution = folder.Institution;
				}
				else
				{
					institution = session.User.InstitutionID;
				}
			}

			var dataAccess = new UserDataAccess(session);
			return dataAccess.GetUsersWithViewForFolderType(institution, folder.FolderTypeID, isInstitutionalSuperUser);
		}

		/// <summary>
		/// Gets a user by system identifier from the specified datasource
		/// </summary>
		/// <param name="dataSourceName">The datasource</param>
		/// <param name="id">The identifier for the user</param>
		/// <returns>The user</returns>
		public static User FromID(string dataSourceName, long id)
		{
			UserDataAccess dataAccess = new UserDataAccess(dataSourceName);
			return dataAccess.GetUserByID(id);
		}

		/// <summary>
		/// Gets a user by name and type
		/// </summary>
		/// <param name="dataSourceName">The name of the datasource</param>
		/// <param name="name">The user's name</param>
		/// <param name="type">The user's UserType</param>
		/// <returns>The matching user</returns>
		/// <remarks>This overload should only be used on non-institutional systems.</remarks>
		public static User FromName(string dataSourceName, string name, UserType type)
		{
			return FromName(dataSourceName, name, type, null);
		}

		/// <summary>
		/// Gets a user by name and type
		/// </summary>
		/// <param name="dataSourceName">The name of the datasource</param>
		/// <param name="name">The user's name</param>
		/// <param name="type">The user's UserType</param>
		/// <param name="institutionID">The user's institution ID, if Opperating a an institutional system </param>
		/// <returns>The matching user</returns>
		public static User FromName(string dataSourceName, string name, UserType type, long? institutionID)
		{
			Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");
			Guard.StringIsNotNullOrEmpty(name, "name");

			var sysProps = SystemProperties.GetSystemProperties(dataSourceName);
			// The institution ID is only required when the OEM allows the same username in more
			// than one institution. Without that, a missing ID falls through to a lookup by name.
			var isOem = OemRegistrar.IsOem && OemRegistrar.AllowSameUsernameAcrossInstitutions;
			if(sysProps.InstitutionLevel != InstitutionLevel.None && (!institutionID.HasValue && isOem)) 
				throw new InstitutionIDRequiredException("This is an institutional system and an institution ID is required when retrieving a User object by name.");
			var dataAccess = new UserDataAccess(dataSourceName);
			User outUser = null;
			var authenticator = OemRegistrar.IsOem ? OemRegistrar.GetOemAuthenticator() : null;

			// The user code lookup runs only when an ID is given, the system is institutional, the
			// same-username OEM option is on, and an authenticator exists.
			if (institutionID != null && sysProps.InstitutionLevel > InstitutionLevel.None && isOem && authenticator != null)
			{
				string userCode = null;
				string userCodeAccess = null;
				using (var encryptionService = OemRegistrar.GetOEMEncryptService())
				{
					// this is for the same username across institutions OEM
					if (encryptionService != null)
					{
						string input = name;
						// Names longer than 4 characters are sent as an access user code and
						// shorter ones as a user code. At most one of the two codes is set. Both
						// stay null if the encryption service could not be loaded.
						if (input.Length > 4)
						{
							userCodeAccess = encryptionService.EncryptAccessUserCode(input);
							
						}
						else
						{
							userCode = encryptionService.EncryptUserCode(input);
							
						}
					}
					else
					{
						TraceLogWriter.Write("Unable to load IOemEncrypt. Authenticaiotn failed. To fix: ensure your OEM " +
							"implements this interface, or does not allow the same username across institutions, or remove the " +
							"OEM assembly during SSO legacy use.");
					}

				}
				outUser = dataAccess.GetUserByUsercode(userCode, userCodeAccess, institutionID.Value);
			}
			else
			{
				// Names are compared in upper case, matching how CreateUser stores them.
				outUser = dataAccess.GetUserByName(name.ToUpper(), type, institutionID);

			}
			return outUser;
		}

		/// <summary>
		/// Gets a user by SID and type
		/// </summary>
		/// <param name="dataSourceName">The name of the datasource</param>
		/// <param name="sid">The user's name</param>
		/// <param name="type">The user's UserType</param>
		/// <returns>The matching user</returns>
		/// <remarks>This overload should only be used on non-institutional systems.</remarks>
		public static User FromSID(string dataSourceName, string sid, UserType type)
		{
			return FromSID(dataSourceName, sid, type, null);
		}

		/// <summary>
		/// Gets a user by SID and type
		/// </summary>
		/// <param name="dataSourceName">The name of the datasource</param>
		/// <param name="sid">The user's SID</param>
		/// <param name="type">The user's UserType</param>
		/// <param name="institutionID">The user's institution ID, if Opperating a an institutional system </param>
		/// <returns>The matching user</returns>
		public static User FromSID(string dataSourceName, string sid, UserType type, long? institutionID)
		{
			Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");
			Guard.StringIsNotNullOrEmpty(sid, "sid");

			var sysProps = SystemProperties.GetSystemProperties(dataSourceName);
			var oem = OemRegistrar.IsOem && OemRegistrar.AllowSameUsernameAcrossInstitutions;
			// This follows the same institution-ID rule as FromName.
			if (sysProps.InstitutionLevel != InstitutionLevel.None && (!institutionID.HasValue && oem))
				throw new InstitutionIDRequiredException("This is an institutional system and an institution ID is required when retrieving a User object by SID.");
			var dataAccess = new UserDataAccess(dataSourceName);
			return dataAccess.GetUserBySID(sid, type, institutionID);
		}

		/// <summary>
		/// Checks to see if a user exists in OnBase based on a given username and userType
		/// </summary>
		/// <param name="datasource">The dataSource containing the user</param>
		/// <param name="userName">The user's username</param>
		/// <param name="userType">The type of user you would like to check is present in the system</param>
		/// <returns>Whether or not the user exists in the system with a given type</returns>
		public static bool DoesUserExist(string datasource, string userName, UserType userType)
		{
			return DoesUserExist(datasource, userName, userType, null);
		}

		/// <summary>
		/// Checks to see if a user exists in OnBase based on a given username and userType
		/// </summary>
		/// <param name="datasource">The dataSource containing the user</param>
		/// <param name="userName">The user's username</param>
		/// <param name="userType">The type of user you would like to check is present in the system</param>
		/// <param name="institutionID">The user's institution ID, if Opperating a an institutional system</param>
		/// <returns>Whether or not the user exists in the system with a given type</returns>
		public static bool DoesUserExist(string datasource, string userName, UserType userType, long? institutionID)
		{
			Guard.StringIsNotNullOrEmpty(datasource, "datasource");
			Guard.StringIsNotNullOrEmpty(userName, "userName");

			UserDataAccess dataAccess = new UserDataAccess(datasource);
			// The name is upper-cased to match the stored form.
			return dataAccess.DoesUserExist(userName.ToUpper(), userType, institutionID);
		}

		/// <summary>
		/// Creates a new user with the specified name and type in the associated datasource.
		/// </summary>
		/// <param name="datasource">The datasource to create the user against</param>
		/// <param name="userName">The name of the user to create</param>
		/// <param name="userType">The type of the user to create</param>
		/// <param name="signedProperty">The signed SystemProperties property that allows users to be created</param>
		/// <param name="groups">A list of user groups the user should be in</param>
		/// <exception cref="ArgumentException">If a user with the given name and type already exists in the datasource</exception>
		public static User CreateUser(string datasource, string userName, UserType userType, string signedProperty, params long[] groups)
		{
			// The signed property is checked before anything touches the database, so an invalid
			// signature creates nothing.
			SignedPropertyUtility.VerifySignedProperty(signedProperty, datasource);
			var dataAccess = new UserDataAccess(datasource);
			// The existence check, the key generation, the save and the group assignment all share
			// one sustained connection.
			using (dataAccess.ObtainSustainedConnection())
			{
				if (dataAccess.DoesUserExist(userName.ToUpper(), userType, null))
					throw new ArgumentException(userName + " already exists as a User.");

				User user = new User(datasource);
				user.Name = userName.ToUpper();

				// Assign the next available user number
				user.dataObject.usernum = KeyGenerator.GenerateLegacyKey(datasource, LegacyKeys.UserNumber);

				// The initial password is 10 random bytes written as 20 hexadecimal characters (the
				// column's width), so no one knows a usable password until one is set.
				RandomNumberGenerator random = RandomNumberGenerator.Create();
				byte[] bits = new byte[10];
				random.GetBytes(bits);
				user.dataObject.userpassword = Converters.ConvertToBase16String(bits);

				//Create defaults...
				user.dataObject.lastlogon = BelviZaEmptyTime.Value;
				user.dataObject.pinlastchanged = BelviZaEmptyTime.Value;
				user.dataObject.pinlastentered = BelviZaEmptyTime.Value;
				user.dataObject.badpincount = 0;
				user.dataObject.lastpwchange = DataSource.GetDataSourceTime(datasource);
				user.dataObject.pinhash = string.Empty;
				user.dataObject.obrefresh = 100;
				user.dataObject.defprintformatnum = 0;
				user.dataObject.defaultdate = 0;
				user.dataObject.autodisplaywin = 1;
				user.dataObject.defprocessdate = 0;
				user.dataObject.qapercent = -1;
				dataAccess.Save(user);
				// Groups are added only after the save, because they reference the new user's ID.
				dataAccess.AddUserToUserGroups(user.ID, groups);
				return user;
			}
		}

		/// <summary> 
		/// This is for internal use only and overrides password policies.
		/// It is used when a user is created by an administrator.
		/// </summary> 
		public bool EmergencyOverride { get; internal set; }

		/// <summary>
		/// Provides access to the underlying data object models
		/// </summary>
		public new useraccount dataObject
		{
			get
			{
				return base.dataObject;
			}
		}

		internal string Password
		{
			get { return OemUser.GetPassword(this); }
			set { OemUser.SetPassword(this, value); }
		}

		/// <summary>
		/// Retrieves the OEM object for current use.
		/// </summary>
		public OemUser OemUser
		{
			get
			{
				// When no OEM user has been assigned, a default one is created lazily for this
				// data source. Password reads and writes go through it.
				if (_oemUser == null)
				{
					_oemUser = new DefaultOemUser(DataSourceName);
				}
				return _oemUser;
			}
			set
			{
				_oemUser = value;
			}
		}

		public OemProperties OemAuthenicationProperties
		{
			get
			{
				return new OemProperties(dataObject);
			}
		}
		/// <summary>
		/// Gets the hashed password from the user
		/// </summary>
		public string HashedPassword
		{
			get { return dataObject.encryptedpassword; }
			internal set { dataObject.encryptedpassword = value; }
		}

		private string HashedPIN
		{
			get { return dataObject.pinhash; }
			set
			{
				dataObject.pinhash = value;
			}
		}

		/// <summary>
		/// Gets the current institution of the user
		/// </summary>
		public Institution Institution
		{
			get
			{
				return Core.Institution.GetInstitutions(DataSourceName).Find(InstitutionID);
			}
		}

		public long QATrustLevel
		{
			get { return dataObject.qapercent; }
			internal set { dataObject.qapercent = value; }
		}

		/// <summary>
		/// The ID of the user's primary user group
		/// </summary>
		public long PrimaryUserGroupID
		{
			get { return dataObject.primaryusergroup; }
			// Changing the ID drops the cached group, so the next PrimaryUserGroup read reloads
			// it.
			set { dataObject.primaryusergroup = value; _primaryUserGroup = null;}
		}

		/// <summary>
		/// The user's primary user group
		/// </summary>
		public UserGroup PrimaryUserGroup
		{
			get
			{
				// An ID of 0 means no primary group, so this returns null without a lookup.
				if (PrimaryUserGroupID != 0 && _primaryUserGroup == null)
					_primaryUserGroup = UserGroup.GetUserGroups(DataSourceName).Find(PrimaryUserGroupID);

				return _primaryUserGroup;
			}
		}
		IUserGroup IUser.PrimaryUserGroup
		{
			get
			{
				return PrimaryUserGroup;
			}
		}

		/// <summary>
		/// Gets the system timeout for this user
		/// </summary>
		public long Timeout
		{
			get
			{

				// The timeout is computed once per instance under a lock and then cached. Later
				// group changes are not seen by this object.
				if (!_timeout.HasValue)
				{
					lock (this)
					{
						if (!_timeout.HasValue)
						{
							SystemProperties sysProps = SystemProperties.GetSystemProperties(DataSourceName);
							// -1 means no timeout. If the user has no groups, the result stays -1.
							long foundTimeout = -1;

							foreach (UserGroup group in GetUserGroups())
							{
								// Any timeout less than 5 is forced to be no timeout
								long timeout = group.Timeout;
								// For example, group timeouts of 3 and 30 become -1 and 30.
								if (timeout < 5)
									timeout = -1;

								if (sysProps.UseMostRestrictiveClientTimeout)
								{
	//If UseMostRestrictiveClientTimeout is true, we want the lowest (shortest)
									//timeout set by the user's user groups...remember -1 is no timeout...if we
									//find -1, then no timeout is the most restrictive.
									if (foundTimeout == -1 || (timeout != -1 && timeout < foundTimeout))
										foundTimeout = timeout;
								}
								else
								{
	//If UseMostRestrictiveClientTimeout is false, we want the highest (least restricitve) 
									//timeout set by the user's user groups.
									if (timeout == -1)
									{
										// No timeout is the least restrictive
										foundTimeout = -1;
										break;
									}
									// In least-restrictive mode, with groups 30 and 60, the result
									// is 60. Any -1 ends the loop with no timeout.
									if (timeout > foundTimeout)
										foundTimeout = timeout;
								}
							}
							_timeout = foundTimeout;

						}
					}
				}
				return _timeout.Value;
			}
		}

		/// <summary>
		/// Gets the number of times this user has had a bad login.  This is only used when
		/// handling OnBase passwords.
		/// </summary>
		public long BadLoginCount
		{
			get { return dataObject.badlogincount; }
			internal set { dataObject.badlogincount = value; }
		}

		/// <summary>
		/// Gets the number of times this user has had a bad PIN. This is only used when
		/// handling OnBase passwords.
		/// </summary>
		public long BadPINCount
		{
			get { return dataObject.badpincount; }
			internal set { dataObject.badpincount = value; }
		}
		
		public LicenseLimitList GetLicenseLimits()
		{
			// License limits are loaded once under _syncObject and then reused for the life of
			// this instance.
			if (_licenseLimits == null)
			{
				lock (_syncObject)
				{
					if (_licenseLimits == null)
					{
						Core.Data.UserDataAccess dataAccess = new Core.Data.UserDataAccess(DataSourceName);
						_licenseLimits = dataAccess.GetUserLicenseLimits(this);
					}
				}
			}
			return _licenseLimits;
		}

		/// <summary>
		/// Gets the user's DocumentTrackingPrivileges.
		/// </summary>
		public Meldanix.Common.Core.DocumentTrackingPrivilege GetDocumentTrackingPrivileges()
		{
			loadRightsPrivilegesGroups();
			return _documentTrackingPrivileges;
		}


		public Meldanix.Common.Core.LogViewPrivilege GetLogViewPrivileges()
		{
			loadRightsPrivilegesGroups();
			return _logViewprivileges;
		}
		/// <summary>
		/// Gets the system identifier of the users institution
		/// </summary>
		public long InstitutionID
		{
			get { return dataObject.institution; }
			internal set { dataObject.institution = value; }
		}

		/// <summary>
		/// Gets the user's email address
		/// </summary>
		[ElementField]
		public string EmailAddress
		{
			get { return dataObject.emailaddress; }
			set { dataObject.emailaddress = value; }
		}

		/// <summary>
		/// Gets the user's phone number
		/// </summary>
		[ElementField]
		public string PhoneNumber
		{
			get { return dataObject.phonenumber; }
			set { dataObject.phonenumber = value; }
		}

		/// <summary>
		/// Gets the user's "real" name, not the name they login with.  Some products (OSM3) use the "real" name 
		/// and expect that it is used, however its not actually used in OnBase.
		/// The main call will still probably be to Session.User.Name, even when webaccess is 
		/// UseRealName.
		/// </summary>
		[ElementField]
		public string RealName
		{
			get { return dataObject.realname; }
			set { dataObject.realname = value; }
		}

		/// <summary>
		/// Returns the name of the user, which is either the user's username, or the user's real name,
		/// depending on how the system is set up.  Added in OSM3
		/// </summary>
		[ElementField]
		public string DisplayName
		{
			get
			{
				// The real name is used only when the setting is on and the real name is
				// non-empty. Otherwise the login name is returned.
				return Settings.UseRealName && RealName.Length > 0 ? RealName : Name;
			}
		}

		/// <summary>
		/// Determines if this user is a super user -- either a manager, an administrator, or
		/// institutionally designated ISU user.
		/// </summary>
		public bool IsSuperUser
		{
			get { return IsServiceAccount || IsManagerOrAdministrator || Settings.InstitutionalSuperUser; }
		}

		/// <summary>
		/// Checks if a service account is attached to this user
		/// </summary>
		public bool IsServiceAccount
		{
			get { return Settings.ServiceAccount; }
		}

		/// <summary>
		/// Determines if this user is a manager or an administrator
		/// </summary>
		public bool IsManagerOrAdministrator
		{
			// The manager or administrator status depends only on the fixed account IDs 1 and 2,
			// not on any rights.
			get { return ID == 2 || ID == 1; }
		}

		/// <summary>
		/// Determines if the user is licensed as a process-based signer.
		/// </summary>
		public bool IsProcessBasedSigner
		{
			get
			{
				// The result is cached after the first check. The license check runs first, so the
				// database is only queried for licensed users.
				if (_isprocessbasedsigner == null)
				{
					if (!LicenseManager.GetLicenseManager(DataSourceName).IsProductLicenseAccessible(this, ProductType.ProcessBasedSigner))
					{
						_isprocessbasedsigner = false;
					}
					else
					{
						var datalayer = new UserDataAccess(DataSourceName);
						_isprocessbasedsigner = datalayer.IsUserLicencedforProcessBasedSigning(ID);
					}
				}
				return _isprocessbasedsigner.Value;
			}
		}

		/// <summary>
		/// Returns a string of ASCII integers separated by comma
		/// which represents the default certificate thumbprint for the user.
		/// </summary>
		public string DefaultCertificate
		{
			get
			{
				// Process-based signers take their certificate from the process-based source.
				// Other users fall back to their default certificate. Without certificate-based
				// signatures, this returns an empty string.
				if (LicenseOptions.CertificateBasedUserSignatures && IsProcessBasedSigner)
				{
					var datalayer = new UserDataAccess(DataSourceName);
					return datalayer.GetProcessBasedUserCertificate(this);
				}

				if (LicenseOptions.CertificateBasedUserSignatures)
				{
					var datalayer = new UserDataAccess(DataSourceName);
					return datalayer.GetUserDefaultCertificate(ID);
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Consolidates and resyncs the named licenses for this user.
		/// </summary>
		public void RefreshNamedProperties()
		{
			// This only refreshes when the license settings have already been created, so it never
			// forces a load.
			if (_namedLicenses != null)
			{
				LicenseOptions.RefreshNamedProperties();
			}
		}

		public UserSettings Settings
		{
			get
			{
				if (_userSettingsOptions == null)
				{
					_userSettingsOptions = new UserSettings(this);
				}
				return _userSettingsOptions;
			}
			internal set
			{
				// The assigned value is ignored. Any set just clears the cache, so the next read
				// rebuilds the settings from this user.
				_userSettingsOptions = null;
			}
		}


		public LicenseSettings LicenseOptions
		{
			get
			{
				if (_namedLicenses == null)
				{
					_namedLicenses = new LicenseSettings(this);
				}
				return _namedLicenses;
			}
			internal set
			{
				// The assigned value is ignored here too. A set only forces a rebuild on the next
				// read.
				_namedLicenses = null;
			}
		}
	
		/// <summary>
		/// If true, the user wants to see a combined - one view for all the workflow views they are 
		/// apart of in the unfiltered inbox causing there to only be ONE inbox.
		/// </summary>
		public bool ShowCombinedWFView
		{
			get
			{
				return FlagUtility.IsFlagSet(userpref2Masked, ClientPreferences.WFCombinedInbox);
			}
			set
			{
				// The setter writes the preference with its tag removed. The getter reads through
				// the tagged userpref2Masked view.
				var flag = removeMaskFromUserPref(ClientPreferences.WFCombinedInbox);
				if (value)
					dataObject.userpref2 |= flag;
				else
					dataObject.userpref2 &= ~flag;
			}
		}

		public bool ShowOperators
		{
			get
			{
				return FlagUtility.IsFlagSet(userpref2Masked, ClientPreferences.Operators);
			}
		}

		public bool AutoSaveRotation
		{
			get
			{
				return FlagUtility.IsFlagSet(userpref1Masked, ClientPreferences.AutoSaveRotation);
			}
			private set
			{
				var flag = removeMaskFromUserPref(ClientPreferences.AutoSaveRotation);
				if (value)
					dataObject.userpref1 |= flag;
				else
					dataObject.userpref1 &= ~flag;
			}
		}

		public bool MailNotify
		{
			get
			{
				return FlagUtility.IsFlagSet(userpref2Masked, ClientPreferences.MailNotify);
			}
			private set
			{

				var flag = removeMaskFromUserPref(ClientPreferences.MailNotify);
				if (value)
					dataObject.userpref2 |= flag;
				else
					dataObject.userpref2 &= ~flag;
			}
		}

		public bool ChangePasswordAtLogin
		{
			get
			{
				return FlagUtility.IsFlagSet(userpref3Masked, ClientPreferences.ChangePasswordAtLogin);
			}
			set
			{
				// This setter passes the preference constant directly to SetFlag, unlike the other
				// preference setters.
				var flag = (ClientPreferences.ChangePasswordAtLogin);
				dataObject.userpref3 = FlagUtility.SetFlag(dataObject.userpref3, (long)flag, value);
			}
		}

		public bool IsWorkflowConfigurationAdministrator
		{
			get
			{
				return FlagUtility.IsFlagSet(userpref3Masked, ClientPreferences.WFConfigAdmin);
			}
		}

		public long? DefaultDateValue
		{
			get
			{
				// The low type bits select the kind of default date. The value or day of week sits
				// above bit 20.
				switch ((DefaultDate)(Convert.ToUInt64(dataObject.defaultdate) & (ulong)(DateMasks.Single | DateMasks.Range)))
				{
					case DefaultDate.SpecificDay:
						// The day of week is shifted down by 20. Anything outside 1 to 7,
						// including 0, is read as 1.
						var dayOfWeek = Convert.ToInt64((Convert.ToUInt64(dataObject.defaultdate) & (ulong)DateMasks.DayOfWeek) >> 20);
						if (dayOfWeek < 1 || dayOfWeek > 7)
							dayOfWeek = 1;
						return dayOfWeek;
					case DefaultDate.LastNDays:
					case DefaultDate.LastNWeeks:
					case DefaultDate.LastNMonths:
						// For the last-N types, the count is the Value field shifted down 20 bits.
						// For example, 5 << 20 reads back as 5.
						return Convert.ToInt64((dataObject.defaultdate & (long)DateMasks.Value) >> 20);
					default:
						return null;
				}
			}
		}

		public DefaultDate DefaultDateType
		{
			get { return (DefaultDate)(Convert.ToUInt64(dataObject.defaultdate) & (ulong)(DateMasks.Single | DateMasks.Range)); }
		}

		public long AutoDisplayNumber
		{
			get { return dataObject.autodisplaywin; }
			internal set { dataObject.autodisplaywin = value; }
		}

		public bool UserGroupAdministrator
		{
			get { return Settings.UsergroupAdministrator; }
		}

		public bool ExplicitUserGroupAdministrator
		{
			get { return Settings.ExplicitUserGroupAdministrator; }
		}

		/// <summary>
		/// If true, auto-refresh should be enabled on this user.
		/// </summary>
		public bool IsAutoRefreshEnabled
		{
			get { return !FlagUtility.IsFlagSet(userpref3Masked, ClientPreferences.DisableAutoRefresh); }
		}

		public long RefreshingRate
		{
			get { return dataObject.obrefresh; }
		}

		public long DefaultPrintFormat
		{
			get { return dataObject.defprintformatnum; }
			internal set { dataObject.defprintformatnum = value; }
		}

		/// <summary>
		/// Determines if the account is disabled
		/// </summary>
		[ElementField("Disabled")]
		public bool IsDisabled
		{
			// A deleted user always reports as disabled, whatever disablelogin holds.
			get { return (dataObject.disablelogin != 0 || Settings.DeletedUser); }
			internal set
			{
				// Re-enabling an account also clears the bad login count, the lockout reason and
				// the lockout time, so the account is not locked again right away. Disabling
				// leaves them as they are.
				dataObject.disablelogin = value ? 1 : 0;
				if (!value)
				{
					BadLoginCount = 0;
					LockoutReason = AccountLockoutReason.ACCTLOCKOUT_NONE;
					LockoutTime = BelviZaEmptyTime.Value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a string that's used for an external security identifier that OnBase
		/// will use for user synchronization.
		/// </summary>
		[ElementField()]
		public string SecurityID
		{
			get { return dataObject.securityid; }
			set { dataObject.securityid = value; }
		}

		public AccountLockoutReason LockoutReason
		{
			get { return (AccountLockoutReason)dataObject.lockoutreason; }
			internal set { dataObject.lockoutreason = (long)value; }
		}

		public DateTime LockoutTime
		{
			get { return dataObject.lockouttime; }
			internal set { dataObject.lockouttime = value; }
		}

		public UserType UserType
		{
			get { return (UserType)dataObject.usertype; }
			internal set { dataObject.usertype = (long)value; }
		}

		public PasswordEncryptionAlgorithm EncryptionAlgorithm
		{
			get { return (PasswordEncryptionAlgorithm)dataObject.pswdencrypttype; }
			set { dataObject.pswdencrypttype = (long)value; }
		}

        /// <summary>
        /// The user's OnBase client unique id
        /// </summary>
		public long UniqueID
		{
			get { return dataObject.obuniqueid; }
			set { dataObject.obuniqueid = value; }
		}

        /// <summary>
        /// This is the time the user most recently logged in to an OnBase client.
        /// </summary>
		public DateTime LastLoginTime
		{
			get
			{
				// After the first set, the getter returns the value that was stored before the
				// set, not the new one. The new value only goes to the data object for saving.
				return _lastLoginTimeSetExternal ? _lastLoginTime : dataObject.lastlogon; ;
			}
			set
			{
				// Only the first set captures the stored value. Later sets keep that original
				// previous login time.
				if (_lastLoginTimeSetExternal == false)
				{
					_lastLoginTime = dataObject.lastlogon;
				}
				dataObject.lastlogon = value;
				_lastLoginTimeSetExternal = true;
			}
		}

        /// <summary>
        /// The date/time when the PIN was last entered during a login.
        /// </summary>
		public DateTime LastPINUsed
		{
			get { return dataObject.pinlastentered; }
			private set { dataObject.pinlastentered = value; }
		}

		/// <summary>
		/// The date/time when the password was last changed
		/// </summary>
		public DateTime LastPasswordChangeTime
		{
			get { return dataObject.lastpwchange; }
			internal set { dataObject.lastpwchange = value; }
		}

        /// <summary>
        /// The date/time when the PIN was last changed
        /// </summary>
		public DateTime LastPINChangeTime
		{
			get { return dataObject.pinlastchanged; }
			private set { dataObject.pinlastchanged = value; }
		}

		private long PINAlgorithmID
		{
			get { return dataObject.pincryptotype; }
			set { dataObject.pincryptotype = value; }
		}

		private string PINEntropy
		{
			get { return dataObject.pininitvectordata; }
			set { dataObject.pininitvectordata = value; }
		}

		/// <summary>
		/// Gets the time that this login is to be expired
		/// </summary>
		public DateTime ExpirationDate
		{
			get { return dataObject.expiredate; }
		}
		
		public bool IsPhysician
		{
			get
			{
				UserDataAccess datalayer = new UserDataAccess(DataSourceName);
				return datalayer.IsPhysician(ID);
			}
		}

		public bool InvertDocumentByDefault
		{
			get
			{
				return FlagUtility.IsFlagSet(userpref4Masked, ClientPreferences.InvertByDefault);
			}
			internal set
			{
				var flag = (long)ClientPreferences.InvertByDefault;
				dataObject.userpref4 = FlagUtility.SetFlag(dataObject.userpref4, flag, value);
			}
		}

		#region Non Accessible Preference-Mask Properties

		/// <summary>
		/// Each word is ORed with its own tag so that the tagged ClientPreferences constants can be
		/// tested against it. The tag is never written back through these views.
		/// </summary>
		private long userpref1Masked { get { return dataObject.userpref1 | 0x10000000L; } }
		private long userpref2Masked { get { return dataObject.userpref2 | 0x20000000L; } }
		private long userpref3Masked { get { return dataObject.userpref3 | 0x30000000L; } }
		private long userpref4Masked { get { return dataObject.userpref4 | 0x40000000L; } }

		#endregion

		/// <summary>
		/// Access to the user's Custom Queries
		/// </summary>
		public List<long> MyCustomQueryIDs
		{
			get
			{
				// The query IDs are loaded once, in sequence-number order, and cached. The
				// returned list is the cached instance itself.
				if (_customQueryIDs == null)
				{
                    var dataAccess = new UserDataAccess(DataSourceName);
                    _customQueryIDs = dataAccess.GetUserCustomQueriesOrderBySequenceNumber(ID);
				}
				return _customQueryIDs;
			}
		}

		/// <summary>
		/// Called when the data is being loaded from the database
		/// </summary>
		/// <param name="loader">Provides access to the original data from the database</param>
		public override void Load(Meldanix.Data.IDataObjectLoader loader)
		{
			// A true Tag marks a minimal row holding only ID, name, disabled, institution, real
			// name and license flag. Every other field keeps its default value.
			if (Convert.ToBoolean(loader.Tag))
			{
				useraccount u = new useraccount();
				u.usernum = Convert.ToInt64(loader.GetValue((int)UserField.ID));
				// Text columns are right-trimmed, since the stored values can carry trailing
				// padding.
				u.username = Convert.ToString(loader.GetValue((int)UserField.Name)).TrimEnd();
				u.disablelogin = Convert.ToInt64(loader.GetValue((int)UserField.IsDisabled));
				u.institution = Convert.ToInt64(loader.GetValue((int)UserField.InstitutionID));
				u.realname = Convert.ToString(loader.GetValue((int)UserField.RealName)).TrimEnd();
				u.licenseflag = Convert.ToInt64(loader.GetValue((int)UserField.LicenseFlag));
				base.dataObject = u;
			}
			else
				base.Load(loader);
		}

		public static bool VerifyPassword(Session session, string password)
		{
			return session.User.verifyPassword(session, password);
		}

		internal static void SetDefaultPropertiesOnUser(Session session, User newUser, User templateUser, long institutionID)
		{
			// Only these two settings flags are copied from the template. Any other settings on
			// the template are not carried over.
			if (UserSettings.IsSet(templateUser.dataObject, UserSetting.DisableChangePassword))
			{
				UserSettings.SetFlag(newUser, UserSetting.DisableChangePassword, true);
			}
			if (UserSettings.IsSet(templateUser.dataObject, UserSetting.WorkflowWorkViewUserEx))
			{
				UserSettings.SetFlag(newUser, UserSetting.WorkflowWorkViewUserEx, true);
			}

			newUser.dataObject.obrefresh = templateUser.dataObject.obrefresh;
			// userpref4 is not copied, so the new user keeps their own InvertByDefault preference.
			newUser.dataObject.userpref1 = templateUser.dataObject.userpref1;
			newUser.dataObject.userpref2 = templateUser.dataObject.userpref2;
			newUser.dataObject.userpref3 = templateUser.dataObject.userpref3;
			newUser.dataObject.defprocessdate = templateUser.dataObject.defprocessdate;
			newUser.dataObject.defprintformatnum = templateUser.dataObject.defprintformatnum;
			newUser.dataObject.autodisplaywin = templateUser.dataObject.autodisplaywin;
			newUser.dataObject.defaultdate = templateUser.dataObject.defaultdate;
			newUser.dataObject.qapercent = templateUser.dataObject.qapercent;
			// The institution comes from the caller, not from the template.
			newUser.dataObject.institution = institutionID;
			//Init empty times
			newUser.dataObject.lastlogon = BelviZaEmptyTime.Value;
			newUser.dataObject.lastpwchange = DataSource.GetDataSourceTime(session.DataSourceName);
		}
	}
}
