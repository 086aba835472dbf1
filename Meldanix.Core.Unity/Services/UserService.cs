/*
 * Exposes user queries and a password change as service methods, each declared with its name and
 * its in and out parameters through attributes. Every method first requires a session. Most then
 * resolve a user, either from the UserID request value or from the session, and write result
 * values to the response. The security keyword method hides the values of username keywords before
 * converting each keyword through ConvertToElement.
 */
using System;
using Meldanix.Core.AdministrationServices;
using Meldanix.Core.Security;
using Meldanix.Keywords;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Core.Unity.Services
{
	/// <summary>
	/// Provides methods for the User service methods on the SOA service.
	/// </summary>
	[ServiceClass(typeof(UnityProvider), "User")]
	class UserService : ServiceClassBase
	{
		#region Is User Account Locked Service

		[ServiceMethod("IsUserAccountLocked"),
			ServiceParameter("UserID", true, ServiceParameterDirection.In),
			ServiceParameter("IsLocked", true, ServiceParameterDirection.Out)]
		void isUserAccountLocked()
		{
			ServiceUtility.RequireSession(this.Session);

			// UserID falls back to 0. Whatever ID is used, a lookup that finds no user is stopped
			// by the Guard below before IsDisabled is read.
			long userID = this.GetRequestProperty("UserID", 0);
			User user = User.FromID(this.Session.DataSourceName, userID);

			Guard.VerifyArgumentNotNull(user, "User");

			this.SoaResponse.AddParameter("IsLocked", user.IsDisabled);
		}

		#endregion

		#region Get Last Login Time Service

		[ServiceMethod("GetLastLoginTime"),
			ServiceParameter("UserID", false, ServiceParameterDirection.In),
			ServiceParameter("LastLoginTime", false, ServiceParameterDirection.Out)]
		void getLastLoginTime()
		{
			ServiceUtility.RequireSession(this.Session);

			User user;
			// With a UserID, the user is looked up through the administration service; otherwise
			// the session's own user is reported.
			if (this.SoaRequest.Parameters.Values.Contains("UserID"))
			{
				long userID = this.GetRequestProperty("UserID", 0);
                
				IAdministrationService service;
				// The reauthentication override spans only getting the service. It is disposed
				// before Users.Find runs.
				using(Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
				{
					service = Session.GetAdministrationService(null);
				}

				user = service.Users.Find(userID);
				Guard.VerifyArgumentNotNull(user, "User");
			}
			else
			{
				user = this.Session.User;
			}

			// LastLoginTime is left out of the response when the stored time is the
			// BelviZaEmptyTime marker, so callers must treat it as optional.
			if (!BelviZaEmptyTime.IsBelviZaNull(user.LastLoginTime))
			{
				this.SoaResponse.AddParameter("LastLoginTime", user.LastLoginTime);
			}

			return;
		}

		#endregion

		#region Change User Password Service

		[ServiceMethod("ChangeUserPassword"),
			ServiceParameter("UserID", true, ServiceParameterDirection.In),
			ServiceParameter("OldPassword", true, ServiceParameterDirection.In),
			ServiceParameter("NewPassword", true, ServiceParameterDirection.In)]
		void changeUserPassword()
		{
			ServiceUtility.RequireSession(this.Session);

			string oldPassword = this.GetRequestProperty("OldPassword", "");
			string newPassword = this.GetRequestProperty("NewPassword", "");

			User.ChangePassword(this.Session, oldPassword, newPassword, newPassword);
		}

		#endregion

		#region Get Primary User Group

		[ServiceMethod("GetPrimaryUserGroup"),
			ServiceParameter("UserID", true, ServiceParameterDirection.In),
			ServiceParameter("PrimaryGroupAssigned", true, ServiceParameterDirection.Out),
			ServiceParameter("PrimaryGroupID", false, ServiceParameterDirection.Out),
			ServiceParameter("PrimaryGroupName", false, ServiceParameterDirection.Out)]
		void getPrimaryUserGroup()
		{
			ServiceUtility.RequireSession(this.Session);

			long userID = this.GetRequestProperty("UserID", 0);
			User user = User.FromID(this.Session.DataSourceName, userID);

			Guard.VerifyArgumentNotNull(user, "User");
			
			// Deleted users are refused with an exception before any group data is read.
			if (user.Settings.DeletedUser)
			{
				throw new InvalidOperationException("Can't access deleted users");
			}

			// PrimaryGroupAssigned is written in both branches. PrimaryGroupID and
			// PrimaryGroupName follow only when a group is set, which matches their optional out
			// declarations.
			if (user.PrimaryUserGroup == null)
			{
				this.SoaResponse.AddParameter("PrimaryGroupAssigned", false);
				return;
			}

			this.SoaResponse.AddParameter("PrimaryGroupAssigned", true);
			this.SoaResponse.AddParameter("PrimaryGroupID", user.PrimaryUserGroup.ID);
			this.SoaResponse.AddParameter("PrimaryGroupName", user.PrimaryUserGroup.Name);
		}

		#endregion
        
        #region Get User Security Keywords
        
        [ServiceMethod("GetUserSecurityKeywords"),
            ServiceParameter("UserID", false, ServiceParameterDirection.In),
            ServiceParameter("SecurityKeywords", true, ServiceParameterDirection.Out)]
        void getUserSecurityKeywords()
        {
            ServiceUtility.RequireSession(this.Session);
            // Keywords are read for the session's own user, covering every keyword type.
            SecurityKeywordList securityKeywordList = User.GetSecurityKeywords(this.Session, SecurityKeywordType.All);
            ElementList keywords = new ElementList("SecurityKeywords");

            foreach (SecurityKeyword securityKeyword in securityKeywordList)
            {
                if (securityKeyword.IsUserName)
                {
                    // The value of a username security keyword is not returned
                    securityKeyword.Keyword.SetBlank();
                }
                keywords.Add(ConvertToElement(securityKeyword));
            }

            this.SoaResponse.AddParameter("SecurityKeywords", keywords);
        }
        
        /// <summary>
        /// Builds one element per keyword. The Type and Operator flags are sent as numbers, and
        /// Principal is encoded as 0 for a user group and 1 for anything else.
        /// </summary>
        private Element ConvertToElement(SecurityKeyword securityKeyword)
        {
            Guard.VerifyArgumentNotNull(securityKeyword, "securityKeyword");
            
            Element keyword = new Element();
            
            keyword.Properties.Add("ID", securityKeyword.KeywordTypeID);
            keyword.Properties.Add("Name", securityKeyword.KeywordTypeName);
            keyword.Properties.Add("Value", securityKeyword.Value);
            keyword.Properties.Add("Type", (long)securityKeyword.TypeFlags);
            keyword.Properties.Add("Operator", (long)securityKeyword.OperatorFlags);
            keyword.Properties.Add("IsUsername", securityKeyword.IsUserName);
            
            if (securityKeyword.Principal == SecurityKeywordPrincipal.UserGroup)
            {
                keyword.Properties.Add("Principal", 0);
            }
            else
            {
                keyword.Properties.Add("Principal", 1);
            }
            keyword.Properties.Add("IDOfPrincipal", securityKeyword.ObjectID);
            
            return keyword;
        }
        
        #endregion
	}
}
