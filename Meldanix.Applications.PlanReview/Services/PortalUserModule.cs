using Meldanix.Core;
using Meldanix.Applications.PlanReview.Data;
using Meldanix.Logging;
using Meldanix.Types;
using System;
using Meldanix.Applications.PlanReview.Services.Data;

namespace Meldanix.Applications.PlanReview.Services
{
    /// <summary>
    /// Performs CRUD operations for portal user accounts.
    /// </summary>
    public class PortalUserModule
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="session">session connected to database</param>
        public PortalUserModule(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Creates a new portal user and a new account that the user will be associated with.
        /// The user and account will be linked in the Ex_UserXAccount table.
        /// </summary>
        /// <param name="user">user to add</param>
        /// <param name="account">account to add</param>
        /// <param name="publicName">public name to give account (unused)</param>
        public void CreateUserAndAccount(EcUser user, EcAccount account, string publicName)
        {
            Guard.VerifyArgumentNotNull(account, "account");

            var dal = new PortalUserDataAccess(_session.DataSourceName);
            dal.InsertUserAndAccount(user, account);

            var userXAccount = new EcUserXAccount
            {
                UserID = user.ID,
                AccountID = account.ID
            };
            dal.InsertUserXAccount(userXAccount);
        }

        /// <summary>
        /// Create a new user and EC User Group, then link the user to the group which makes them a "Group Admin".
        /// </summary>
        /// <param name="user">user to add, new entry in EC Users and Ec User Groups</param>
        public void CreateAndLinkUserToGroup(EcUser user)
        {
            var dal = new PortalUserDataAccess(_session.DataSourceName);
            dal.CreateAndLinkUserToGroup(user);
        }

        /// <summary>
        /// Checks whether a user with a specific name exists. Note that since user names must be
        /// unique, if a user exists with this name, no other new users can be added using it.
        /// </summary>
        /// <param name="name">user name to look up</param>
        /// <returns>true if the user exists in the DB</returns>
        public bool DoesUserExistByName(string name)
        {
            var dal = new PortalUserDataAccess(_session.DataSourceName);
            return dal.GetUserByName(name) != null;
        }

        /// <summary>
        /// Checks whether a user with a specific email address exists. Note that since email addresses must be
        /// unique, if a user exists with this email address, no other new users can be added using it.
        /// </summary>
        /// <param name="email">user email to look up</param>
        /// <returns>true if the user exists in the DB</returns>
        public bool DoesUserExistByEmail(string email)
        {
            var dal = new PortalUserDataAccess(_session.DataSourceName);
            return dal.GetUserByEmail(email) != null;
        }

        /// <summary>
        /// Gets the account that a user is a part of.
        /// </summary>
        /// <param name="userId">user id to look up</param>
        /// <returns>EcAccount object for the user account relationship</returns>
        public EcAccount GetAccountForUser(long userId)
        {
            var dal = new PortalUserDataAccess(_session.DataSourceName);
            return dal.GetAccountForUser(userId);
        }

        /// <summary>
        ///  Finds a user based on their login name and external service (SSO) source.
        /// </summary>
        /// <param name="name">external name to find</param>
        /// <param name="externalSource">external source e.g. Windows user account</param>
        /// <returns>user if found, else null</returns>
        public EcUser GetUserByExternalName(string name, long externalSource)
        {
            var dal = new PortalUserDataAccess(_session.DataSourceName);
            return dal.GetUserByExternalName(name, externalSource);
        }

        /// <summary>
        /// Find a user based on their email address
        /// </summary>
        /// <param name="email">user email to look up</param>
        public EcUser GetUserByEmail(string email)
        {
            var dal = new PortalUserDataAccess(_session.DataSourceName);
            return dal.GetUserByEmail(email);
        }

        /// <summary>
        /// Find a user based on their UserID
        /// </summary>
        /// <param name="userId">user id to look up</param>
        public EcUser GetUserById(long userId)
        {
            var dal = new PortalUserDataAccess(_session.DataSourceName);
            return dal.GetUserById(userId);
        }

        /// <summary>
        /// Find a user based on their user name, which is their email address.
        /// </summary>
        /// <param name="name">user name to look up</param>
        public EcUser GetUserByName(string name)
        {
            var dal = new PortalUserDataAccess(_session.DataSourceName);
            var user = dal.GetUserByName(name);
            // don't return deleted users
            if (user?.IsDeleted == 1)
                user = null;
            return user;
        }

        /// <summary>
        /// Change a user's password.
        /// </summary>
        /// <param name="resetKey">user forgot password reset key, generated by CreateResetPasswordLink</param>
        /// <param name="newPassword">encrypted user password</param>
        /// <param name="passwordSalt">salt used to encrypt the password</param>
        /// <param name="authVersion">version of the authentication used to encrypt the password</param>
        /// <returns>"ok" if okay, "badkey" is password reset key is not associated with the user</returns>
        public string ResetPasswordDoChange(string resetKey, string newPassword,
            string passwordSalt, long authVersion)
        {
            return PortalUserPasswordReset.ChangePassword(_session, resetKey, newPassword, passwordSalt, authVersion);
        }

        /// <summary>
        /// Check to see if a user's password reset key is valid
        /// </summary>
        /// <param name="resetKey">password reset key returned by CreateResetPasswordLink</param>
        /// <param name="expirationMinutes">if non-zero, the length of time since the key was generated before it becomes invalid</param>
        /// <returns>"ok" if the password reset key is valid, "badkey" if it is not</returns>
        public string ResetPasswordVerifyKey(string resetKey, long expirationMinutes)
        {
            return PortalUserPasswordReset.VerifyResetKey(_session, 0, resetKey, expirationMinutes) != 0 ? "ok" : "badkey";
        }


        /// <summary>
        /// Update user account with current property values
        /// </summary>
        public void UpdateAccount(EcAccount account)
        {
            var dal = new PortalUserDataAccess(_session.DataSourceName);
            dal.UpdateAccount(account);
        }

        /// <summary>
        /// Update user information with current property values
        /// </summary>
        public void UpdateUser(EcUser user)
        {
            var dal = new PortalUserDataAccess(_session.DataSourceName);
            dal.UpdateUser(user);
        }

        /// <summary>
        /// Checks whether a specific user name and email address are already in use. If they are, true
        /// is returned by the appropriate bit.
        /// </summary>
        /// <param name="userName">user name to check</param>
        /// <param name="emailAddress">email address to check</param>
        /// <returns>returns an integer to designate if the user name and email already exist and which individually already exist.
        /// Flags:
        /// 1: user name exists
        /// 2: email address exists
        /// </returns>
        public int ValidateUserNameAndEmailAddress(string userName, string emailAddress)
        {
            var result = 0;

            var dal = new PortalUserDataAccess(_session.DataSourceName);
            var user = dal.GetUserByName(userName);
            if (user != null)
                result |= 0x01;

            user = dal.GetUserByEmail(emailAddress);
            if (user != null)
                result |= 0x02;

            return result;
        }

        private Session _session = null;
    }
}
