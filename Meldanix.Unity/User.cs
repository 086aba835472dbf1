using System;
using System.Collections.Generic;

using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
	/// <summary>
	/// An object class that represents a registered user on a Unity server or
	/// through Directory Services integration.
	/// Users are different from Roles, User Groups, and Clients.
	/// Each user account has a unique user ID and user name.
	/// </summary>
	public sealed class User : UnityObject, IIndexed, IIndexedByID, IIndexedByName
	{
		#region Structs
		/// <summary>
		/// Carries nullable license flags so that a null can mean the value was not supplied.
		/// </summary>
		internal struct UpdatedUserMetaData
		{
			internal string DisplayName { get; set; }
			internal bool? NamedClient { get; set; }
			internal bool? NamedWorkflow { get; set; }
			internal bool? NamedWorkView { get; set; }
			internal string Username { get; set; }
		}

		internal struct UpdateUserProperties
		{
			/// <summary>
			/// The email address used to send work view email to this user.
			/// </summary>
			public string EmailAddress { get; set; }

			/// <summary>
			/// Assigns a named client license for the user.
			/// </summary>
			public bool? NamedClientLicense { get; set; }

			/// <summary>
			/// Assigns a named workflow license for the user.
			/// </summary>
			public bool? NamedWorkflowLicense { get; set; }

			/// <summary>
			/// Assigns a named web client license for the user.
			/// </summary>
			public bool? NamedWorkViewLicense { get; set; }

			/// <summary>
			/// The password to be used for post-change verification.
			/// </summary>
			public string Password { get; set; }

			/// <summary>
			/// The new primary user group for the user.
			/// </summary>
			public UserGroup PrimaryUserGroup { get; set; }

			/// <summary>
			/// The user's real name.
			/// </summary>
			public string RealName { get; set; }

			/// <summary>
			/// True if named license change error should propagate through operation.
			/// False if named license change errors should be suppressed.
			/// </summary>
			public bool ThrowExceptionOnNamedLicenseNotAvailable { get; set; }

			/// <summary>
			/// The new UnityServer username.
			/// </summary>
			public string UserName { get; set; }

			/// <summary>
			/// Remove the user from his original primary user group.
			/// </summary>
			public bool RemovePrimaryUserGroup { get; set; }

			/// <summary>
			/// Forces a primary user group to change his password
			/// </summary>
			public bool ChangePasswordAtLogin { get; set; }
		}
		#endregion

		#region Constructors
		internal User(Application application) : base(application)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// The user's real name on a UnityServer system, or the
		/// user name on a Directory Services system.
		/// </summary>
		public string DisplayName { get; internal set; }

		/// <summary>
		/// The user's email address.
		/// </summary>
		public string EmailAddress { get; internal set; }

		/// <summary>
		/// An Institution class instance that specifies the security information of the user.
		/// </summary>
		public Institution Institution { get; internal set; }

		/// <summary>
		/// The value is true if the user has a named client user license on the system.
		/// </summary>
		public bool NamedClientLicense
		{
			get
			{
				// Licenses are fetched lazily on first read of any of the three flags. One service
				// call then fills all three and sets LicensesRetrieved.
				if (!LicensesRetrieved)
				{
					SetNamedLicenses();
				}
				return _namedClient;
			}
			// Setting one flag does not mark the licenses as retrieved, so a later read still
			// fetches them and overwrites the flags set here.
			internal set
			{
				_namedClient = value;
			}
		}

		/// <summary>
		/// The value is true if the user has a named workflow user license on the system.
		/// </summary>
		public bool NamedWorkflowLicense
		{
			get
			{
				if (!LicensesRetrieved)
				{
					SetNamedLicenses();
				}
				return _namedWorkflow;
			}
			internal set
			{
				_namedWorkflow = value;
			}
		}

		/// <summary>
		/// The value is true if the user has a named WorkView user license on the system.
		/// </summary>
		public bool NamedWorkViewLicense
		{
			get
			{
				if (!LicensesRetrieved)
				{
					SetNamedLicenses();
				}
				return _namedWorkView;
			}
			internal set
			{
				_namedWorkView = value;
			}
		}

		/// <summary>
		/// If a user is a domain user, the user's business real name will be reflected in this property.
		/// If the user is not a domain user, the user's real name designated on the UnityServer is found
		/// in property.
		/// </summary>
		public string RealName { get; internal set; }

		/// <summary>
		/// The unique identifier of the user.
		/// </summary>
		/// <remarks>
		/// This is the value that is generally used when searching for an object of this type.
		/// The name is a secondary key, and is guaranteed to be unique as well.
		/// </remarks>
		public long ID
		{
			get
			{
				return _id;
			}
			internal set
			{
				_id = value;
			}
		}

		/// <summary>
		/// The name of the user.
		/// </summary>
		/// <remarks>
		/// This is the secondary key on this object.  The ID is guaranteed to be
		/// unique compared to the object ID.
		/// </remarks>
		public string Name { get; internal set; }

		internal bool LicensesRetrieved { get; set; }
		#endregion
		#region Variables
		private long _id;
		private bool _namedClient;
		private bool _namedWorkflow;
		private bool _namedWorkView;

		/// <summary>
		/// Set through the cache. The lookups in GlobalUserListMap use it to hide deleted users
		/// unless they are asked for.
		/// </summary>
		internal bool _isDeleted = false;
		#endregion
		#region Methods
		/// <summary>
		/// Adds the user to the specified roles.
		/// </summary>
		/// <param name="roles">A list of roles to which the current user will be added.</param>
		/// <exception cref="System.ArgumentNullException">The <paramref name="roles"/> parameter is null.</exception>
		public void AddToRoles(IEnumerable<Role> roles)
		{
			if (roles == null)
			{
				throw ArgumentExceptions.ObjectNull(nameof(roles));
			}
			// The service takes a list of users, so this user is wrapped in a one-item list.
			UserList userList = new UserList();
			userList.Add(this);
			Application.CoreContext.RoleServiceAccess.AddUsersToRoles(userList, roles);
		}

		/// <summary>
		/// Changes the password for a user.  This process verifies that the old password
		/// provided is correct.  It also verifies that the new user password conforms to
		/// the password policy.
		/// </summary>
		/// <param name="oldPassword">The old password for the user.</param>
		/// <param name="newPassword">The new password for the user.</param>
		/// <exception cref="System.ArgumentNullException">
		/// The <paramref name="oldPassword"/> parameter or the <paramref name="newPassword"/> parameter is null.
		/// </exception>
		/// <exception cref="Meldanix.Unity.Exceptions.UnityException">
		/// The password does not meet the needs for the particular password policy.
		/// </exception>
		/// <exception cref="System.InvalidOperationException">
		/// The new password is disallowed, because it was used recently. It has been
		/// used within the maximum password age.
		/// </exception>
		/// <exception cref="System.UnauthorizedAccessException">
		/// This user does not allow editing of their properties.
		/// </exception>
		public void ChangePassword(string oldPassword, string newPassword)
		{
			if (oldPassword == null)
			{
				throw ArgumentExceptions.ObjectNull(nameof(oldPassword));
			}
			if (newPassword == null)
			{
				throw ArgumentExceptions.ObjectNull(nameof(newPassword));
			}
			// The password is changed only for the logged-in user; any other user ID throws before
			// the service is called.
			if (ID != Application.CurrentUser.ID)
			{
				throw new InvalidOperationException(
					"This operation can only be performed on the current logged in user.");
			}
			Application.CoreContext.UserServiceAccess.ChangePassword(
				ID,
				oldPassword,
				newPassword);
		}

		/// <summary>
		/// Returns the last login time of the user.
		/// </summary>
		/// <returns>
		/// The last login time of user.
		/// A null value is returned if the user has never logged in.
		/// </returns>
		public DateTime? GetLastLoginTime()
		{
			return Application.CoreContext.UserServiceAccess.GetLastLoginTime(ID);
		}

		/// <summary>
		/// Returns the primary user group for the user.
		/// </summary>
		/// <returns>The primary user group for the user.</returns>
		public UserGroup GetPrimaryUserGroup()
		{
			return Application.CoreContext.UserServiceAccess.GetPrimaryUserGroup(ID);
		}

		/// <summary>
		/// Returns the list of roles that the user is a member of.
		/// </summary>
		/// <returns>The list of roles that the user is a member of.</returns>
		public RoleList GetRoles()
		{
			return Application.CoreContext.RoleServiceAccess.GetRolesForUser(this);
		}

		/// <summary>
		/// Fetches the security keywords that are associated with the logged in
		/// on user account.
		/// </summary>
		/// <returns>The security keyword associations for the user.</returns>
		/// <exception cref="System.InvalidOperationException">
		/// The user for this call is not the currently logged on user.
		/// </exception>
		public SecurityKeywordList GetSecurityKeywords()
		{
			// The service call takes no user ID and returns the current session's keywords, so
			// other users are rejected.
			if (ID != Application.CurrentUser.ID)
			{
				throw new InvalidOperationException(
					"This operation can only be performed on the current logged in user.");
			}
			return Application.CoreContext.UserServiceAccess.GetSecurityKeywords();
		}

		/// <summary>
		/// Returns the list of user groups that this user is a member of or has worked, including subgroups.
		/// </summary>
		/// <returns>A list of user groups that this user is a member of or has worked, including subgroups.</returns>
		public UserGroupList GetUserGroups()
		{
			return GetUserGroups(useCachedInformation: true);
		}

		/// <summary>
		/// Returns the list of user groups that this user is a member of or has worked, including subgroups.
		/// </summary>
		/// <param name="useCachedInformation">
		/// True if the service should use cached user group information.
		/// False if the service should retrieve new information.
		/// </param>
		/// <returns>A list of user groups that this user is a member of or has worked, including subgroups.</returns>
		public UserGroupList GetUserGroups(bool useCachedInformation)
		{
			return Application.CoreContext.UserGroupServiceAccess.GetUserGroups(ID, useCachedInformation);
		}

		/// <summary>
		/// Checks if the logged in user's password is expired.
		/// This "expired password" state is triggered by the "lapse period for the password" security setting.
		/// </summary>
		/// <returns>True if the password for the user is expired; otherwise, false.</returns>
		/// <exception cref="System.InvalidOperationException">
		/// The user for this call is not the currently logged on user.
		/// </exception>
		public bool HasPasswordExpired()
		{
			if (ID != Application.CurrentUser.ID)
			{
				throw new InvalidOperationException(
					"This operation can only be performed on the current logged in user.");
			}
			// This checks the application session rather than this object, so it is valid only for
			// the current user.
			return Application.HasPasswordExpired();
		}

		/// <summary>
		/// Determines whether the user has been locked out of being able to log in to the server.
		/// </summary>
		/// <returns>True if the user is locked; otherwise, false.</returns>
		public bool IsLocked()
		{
			return Application.CoreContext.UserServiceAccess.IsLocked(ID);
		}

		/// <summary>
		/// All three license flags come from one call, so they stay consistent with each other.
		/// </summary>
		private void SetNamedLicenses()
		{
			var namedLicenses =
				Application.CoreContext.AdministrationServiceAccess.GetNamedLicensesForUser(ID);
			this._namedClient = namedLicenses.Client;
			this._namedWorkView = namedLicenses.WorkView;
			this._namedWorkflow = namedLicenses.Workflow;
			LicensesRetrieved = true;
		}
		#endregion
	}

	/// <summary>
	/// Holds the three named-license flags returned for a user.
	/// </summary>
	internal class UserNamedLicenses
	{
		public UserNamedLicenses() { }
		public bool Client { get; set; }
		public bool Workflow { get; set; }
		public bool WorkView { get; set; }
	}
}
