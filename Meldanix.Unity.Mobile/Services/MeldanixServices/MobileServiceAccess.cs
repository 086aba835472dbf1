/*
 * Sends the Unity mobile assign and unassign calls. Each builds a request for the "UnityMobile"
 * service with the item ID and, where present, the user ID, then executes it without reading a
 * response.
 */
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices;

namespace Meldanix.Unity.Mobile.Services.MeldanixServices
{
    /// <summary>
    /// Implements the Unity Mobile Services API.
    /// </summary>
    internal sealed class MobileServiceAccess : ServiceAccessBase, IMobileServiceAccess
    {
        internal MobileServiceAccess(Application app, UnityServiceClient serviceClient) : base(app, serviceClient)
        {
        }

        void IMobileServiceAccess.AssignToMobile(MobileDocumentProperties properties)
        {
            var request = ServiceClient.CreateRequest("UnityMobile", @"Mobile\AssignToMobile");

            request.AddParameter("ItemID", properties.Document.ID);
            // Assignment needs a user, because properties.User is read here without a null check.
            request.AddParameter("UserID", properties.User.ID);

            ServiceClient.Execute(request);
        }

        void IMobileServiceAccess.UnassignFromMobile(MobileDocumentProperties properties)
        {
            var request = ServiceClient.CreateRequest("UnityMobile", @"Mobile\UnassignFromMobile");

            request.AddParameter("ItemID", properties.Document.ID);
            // When User is null, UserID is left out; the User property's documentation says this
            // unassigns the item from all users.
            if (properties.User != null)
            {
                request.AddParameter("UserID", properties.User.ID);
            }

            ServiceClient.Execute(request);
        }
    }
}
