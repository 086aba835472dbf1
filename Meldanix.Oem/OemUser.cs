using System;

using Meldanix.Authentication;
using Meldanix.Core;

namespace Meldanix.Oem
{
	/// <summary>
    /// base class for OEM clients implementing their own security layer 
    /// </summary>
    public abstract class OemUser
    {
        /// <summary>
        /// Create an <see cref="OemUser"/> derived type instance.
        /// </summary>
        /// <param name="datasource">datasource being connected to</param>
        /// <returns>new instance of type requested</returns>
        public static T Create<T>(string datasource) where T : OemUser, new()
        {
            T returnUser = new T();
            returnUser._dataSourceName = datasource;
            return returnUser;
        }

        private string _dataSourceName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="OemUser"/> class.
        /// </summary>
        public OemUser()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OemUser"/> class.
        /// </summary>
        public OemUser(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// retrieve the password to use in a newly created session
        /// </summary>
        public virtual string GetPassword(User user)
        {
            // The base class never supplies a password, so providers that create sessions must
            // override this.
            throw new NotImplementedException("This operation is not allowed");
        }

        /// <summary>
        /// Sets a new password, but must not leave the session in an authenticated state
        /// </summary>
        /// <remarks>
        /// Plugin must not set the internal onbase authentication state to be authenticated when setting the password. This prevents the jedi from
        /// generating a new OBX and hence the change password will not take affect, and will return the old password on next log in attempt
        /// </remarks>
        public virtual void SetPassword(User user, string newPassword)
        {
            user.UpdateUserWithNewPassword(newPassword);
        }

        /// <summary>
        /// Changes the password for a user to be the new password.  The user's old password must match the parameter passed in.
        /// </summary>
        /// <param name="newPassword">new password assigned to the user</param>
        public virtual void ChangePassword(User user, string oldPassword, string newPassword)
        {
            if (user.ValidatePasswordForUser(oldPassword) != AuthenticationStatus.Success)
            {
                // A failed old-password check throws before SetPassword runs, so the password
                // stays unchanged.
                throw new PasswordVerificationException("Could not validate old password.", 0L);
            }

            // Calls the virtual SetPassword, so an override of SetPassword also applies to
            // password changes.
            this.SetPassword(user, newPassword);
        }

        /// <summary>
        /// Verifies the password being passed in is the correct password for the currently loggedin user.
        /// </summary>
        /// <param name="password">user provided password</param>
        /// <remarks>
        /// Default implementation makes sure the user's Authentication Status equals successful.  If necessary, 
        /// the plug-in can perform a standard JEDI authentication without having to hard code a datasource and username
        /// </remarks>
        public virtual bool VerifyPassword(Session session, string password)
        {
            return session.User.ValidatePasswordForUser(password) == AuthenticationStatus.Success;
        }

        /// <summary>
        /// If this clients provider wants Impersonation control, this property needs to be implemented to see if a supplied object needs to be impersonated or not
        /// </summary>
        public virtual AccessMode AllowAccess(Object obj)
        {
            // By default the provider defers the access decision for every object.
            return AccessMode.DeferAccess;
        }

        /// <summary>
        /// If a custom provider can overwrite a user's privileges and configuration settings, this function will be called at login to allow a custom provider to update these
        /// </summary>
        public virtual long OverridePrivileges(OemUser.OverridablePrivileges privilegeType, long currentValue)
        {
            // derived types which need to change the incoming value will override this method. 
            return currentValue;
        }

        /// <summary>
        /// Some clients don't want concurrent licenses to be assigned but let the provider say yes or no so that for a given user
        /// </summary>
        /// <remarks>
        /// If a derived type does not override this property, a null is returned which allows the regular logic dictate the licensing 
        /// </remarks>
        public virtual bool? NoConcurrentLicense
        {
            // Null means no opinion, and true or false overrides the normal licensing.
            get { return default(bool?); }
        }

        /// <summary>
        /// Some clients don't want metered licenses to be assigned but let the provider say yes or no so that for a given user
        /// </summary>
        /// <remarks>
        /// If a derived type does not override this property, a null is returned which allows the regular logic dictate the licensing 
        /// </remarks>
        public virtual bool? NoMeteredLicense
        {
            get { return default(bool?); }
        }
        /// <summary>
        /// Some clients want to force the teller station when a user is logging in if this is true
        /// </summary>
        /// <remarks>
        /// If a derived type does not override this property, a null is returned which allows the regular logic dictate the licensing 
        /// </remarks>
        public virtual bool? TellerOnly
        {
            get { return default(bool?); }
        }

        /// <summary>
        /// various access modes
        /// </summary>
        /// <remarks>
        /// Keep this DWORD aligned and syncronized with the eclient unmanaged project AccessManager.h Enumeration
        /// </remarks>
        public enum AccessMode : long
        {
            ForbidAccess,
            AllowAccessAndGrantPrivileges,
            AllowAccessAndDeferPrivileges,
            DeferAccess,
            AllowAccessOnlyIfUserHasPrivileges,
            AllowNoAccess,
            Deny,
            DenyAccess,
        }

        /// <summary>
        /// matching the eCLIENT_USER_PRIVLAGES StringEnumerated values in AccessManager.h
        /// </summary>
        /// <example>
        /// <code language="C#">
        /// public override long OverridePrivileges(OemUser.OverridablePrivileges privilegeType, long currentValue)
        /// {
        ///    return currentValue;
        /// }
        /// </code>
        /// </example>
        /// <remarks>
        /// Keep this DWORD aligned and syncronized with the eclient unmanaged project AccessManager.h Enumeration
        /// </remarks>
        public enum OverridablePrivileges : long
        {
            UserPrivileges0,
            UserPrivileges1,
            UserPrivileges2,
            UserPrivileges3,
            UserPrivileges4,
            UserPrivileges5,
            UserPrivileges6,
            UserPrivileges7,
            ConfigurationRights0,
            PasswordOptions,
            PasswordHistory,
            PasswordExpires,
            ConfigurationRights1,
        }
    }
}
