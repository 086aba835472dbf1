/*
 * Asks the "UnityDocComp" RuntimeServices\GetPlaceholderValue command for a placeholder's value,
 * given its ID and a GUID.
 */
using Meldanix.Unity.Services.MeldanixServices;

namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices
{
    internal class RuntimeServicesServiceAccess : ServiceAccessBase, Services.IRuntimeServicesServiceAccess
    {
        #region Constructors

        internal RuntimeServicesServiceAccess(Application Application, UnityServiceClient serviceClient)
            : base(Application, serviceClient)
        {
        }

        #endregion

        #region Web Service Commands

        string Services.IRuntimeServicesServiceAccess.GetPlaceholderValue(long id, string guid)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityDocComp", "RuntimeServices\\GetPlaceholderValue");
            request.AddParameter("guid", guid);
            request.AddParameter("pID", id);
            // The "value" entry is read with as string, so a result that is not a string comes
            // back as null instead of throwing.
            return ServiceClient.Execute(request)["value"] as string;
        }

        #endregion
    }
}
