/*
 * Fetches the groups of one user from the server and deserializes them with the user group
 * deserializer.
 */
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Services.MeldanixServices
{
    #region Using Directives

    #endregion

    internal class UserGroupServiceAccess : ServiceAccessBase, IUserGroupServiceAccess
    {
        internal UserGroupServiceAccess(Application application, UnityServiceClient serviceClient)
            :base(application, serviceClient)
        {
        }

        #region IUserGroupServiceAccess Members

        /// <summary>
        /// UseCachedInformation is only forwarded to the server. No client-side cache is read or
        /// written here, so each call is a round trip. The groups are read from the "UserGroups"
        /// element.
        /// </summary>
        UserGroupList IUserGroupServiceAccess.GetUserGroups(long userID, bool useCachedInformation)
        {
            Types.Request request = this.ServiceClient.CreateRequest("UserGroup\\GetUsersGroups");

            request.AddParameter("UserID", userID);
            request.AddParameter("UseCachedInformation", useCachedInformation);
            Types.Response response = this.ServiceClient.Execute(request);

            Types.ElementList userGroupList = response.Parameters.AccessList("UserGroups") as Types.ElementList;
            var userGroupListResult = new UserGroupDeserializer(this.Application).DeserializeList(userGroupList);

            return userGroupListResult;
        }

        #endregion
    }
}
