/*
 * Sends per-user account calls to the server's "User\..." methods. Each method executes one
 * request, and the results are either converted from single response values or deserialized from
 * an element list. Nothing is cached on the client.
 */
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using System;

namespace Meldanix.Unity.Services.MeldanixServices
{
    #region Using Directives

    #endregion

    internal class UserServiceAccess : ServiceAccessBase, IUserServiceAccess
    {
        internal UserServiceAccess(Application application, UnityServiceClient serviceClient)
            :base(application, serviceClient)
        {
        }

        #region IUserServiceAccess Members

        /// <summary>
        /// Both passwords are sent as request parameters with no local checks. A rejection can only
        /// surface as an exception from Execute.
        /// </summary>
        void IUserServiceAccess.ChangePassword(long userID, string oldPassword, string newPassword)
        {
            Types.Request request = this.ServiceClient.CreateRequest("User\\ChangeUserPassword");

            request.AddParameter("UserID", userID);
            request.AddParameter("OldPassword", oldPassword);
            request.AddParameter("NewPassword", newPassword);

            this.ServiceClient.Execute(request);
        }

        /// <summary>
        /// Returns null when the response has no numeric "LastLoginTime". A number is treated as an
        /// epoch value and converted with EpochToDateTime.
        /// </summary>
        DateTime? IUserServiceAccess.GetLastLoginTime(long userID)
        {
            Types.Request request = this.ServiceClient.CreateRequest("User\\GetLastLoginTime");
            // The UserID parameter is sent only for someone other than the current user. For the
            // current user the request carries no parameters.
            if (this.Application.CurrentUser.ID != userID)
            {
                request.AddParameter("UserID", userID);
            }

            Types.Response response = this.ServiceClient.Execute(request);
            object date = response["LastLoginTime"];
            long epoch;
            // The value goes through a string before it is parsed, so both numeric and string
            // responses are accepted. Anything that does not parse as a long gives null.
            if (date != null && long.TryParse(Convert.ToString(date), out epoch))
            {
                return Public.Utility.EpochToDateTime(epoch);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when "PrimaryGroupAssigned" is false or missing. Otherwise the UserGroup is
        /// built from just the ID and the name in the response, so its other properties keep their
        /// default values.
        /// </summary>
        UserGroup IUserServiceAccess.GetPrimaryUserGroup(long userID)
        {
            Types.Request request = this.ServiceClient.CreateRequest("User\\GetPrimaryUserGroup");

            request.AddParameter("UserID", userID);

            Types.Response response = this.ServiceClient.Execute(request);

            UserGroup primaryUserGroup = null;

            if (Convert.ToBoolean(response["PrimaryGroupAssigned"]))
            {
                long primaryGroupId = Convert.ToInt64(response["PrimaryGroupID"]);
                string primaryGroupName = Convert.ToString(response["PrimaryGroupName"]);

                primaryUserGroup = new UserGroup(this.Application)
                {
                    ID = primaryGroupId,
                    Name = primaryGroupName
                };
            }
            return primaryUserGroup;
        }

        /// <summary>
        /// The request carries no parameters. The keywords come from the "SecurityKeywords"
        /// element.
        /// </summary>
        SecurityKeywordList IUserServiceAccess.GetSecurityKeywords()
        {
            Types.Request request = this.ServiceClient.CreateRequest("User\\GetUserSecurityKeywords");

            Types.Response response = this.ServiceClient.Execute(request);

            Types.ElementList keywordList = response.Parameters.AccessList("SecurityKeywords") as Types.ElementList;
            var securityKeywords = new SecurityKeywordDeserializer(this.Application).DeserializeList(keywordList);

            return securityKeywords;
        }

        /// <summary>
        /// A missing "IsLocked" value converts to false.
        /// </summary>
        bool IUserServiceAccess.IsLocked(long userID)
        {
            Types.Request request = this.ServiceClient.CreateRequest("User\\IsUserAccountLocked");

            request.AddParameter("UserID", userID);

            Types.Response response = this.ServiceClient.Execute(request);
            return Convert.ToBoolean(response["IsLocked"]);
        }

        #endregion
    }
}
