using System;

using Meldanix.Public;
using IRequest = Meldanix.Public.IRequest;

namespace Meldanix.Applications.Web.ApiServices
{
    /// <summary>
    /// Asks the application server whether the signed-in user holds a client privilege, through
    /// the server's Core\AcquireAnyClientPrivilege service method (overrides included).
    /// </summary>
    public class ClientPrivilegesService : MeldanixServiceBase
    {
        private ClientPrivilegesService()
        {
        }

        /// <summary>
        /// True when the server grants <paramref name="privilege"/> to the current session's user.
        /// </summary>
        public static bool Read(ClientPrivilege privilege)
        {
            IRequest request = Soa.CreateRequest("CANVAS", @"Core\AcquireAnyClientPrivilege");
            request.AddParameter("Value", (long)privilege);
            IResponse response = Soa.ExecuteRequest(request);
            return Convert.ToBoolean(response.Parameters.Values["Permission"]);
        }
    }
}
