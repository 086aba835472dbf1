/*
 * Builds the service token from the SAP configuration in DataAccess.ConfigInfo. It copies the
 * configured username, password and datasource. A "trustedAPI" parameter carries a signed
 * "serviceLogin:true" property created for that datasource. Service.CreateWorkItem attaches this
 * token to its request.
 */
using Meldanix.Core;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.Types;

namespace Meldanix.Web.ArchiveLink.Authentication
{
    internal static class ArchiveLinkAuthentication
    {
        public static AuthenticationToken CreateAuthenticationToken()
        {
            var token = new AuthenticationToken();
            SAPConfigInfo info = DataAccess.ConfigInfo;
            token.AddParameter("username", info["username"]);
            token.AddParameter("password", info["password"]);
            token.AddParameter("datasource", info["datasource"]);
            var trustedApi = Meldanix.Core.SignedPropertyUtility.CreateSignedProperty("serviceLogin:true", info["datasource"]);
            token.AddParameter("trustedAPI", trustedApi);            
            
            return token;
        }
    }
}
