using System;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Connect process used to log in again after a session is lost. Unlike <see cref="ConnectProcess"/>
    /// it raises no prompting events: the login information is handed in and the connect runs
    /// synchronously on the calling thread.
    /// </summary>
    public class ReconnectProcess : ConnectProcessBase
    {
        /// <summary>
        /// Connects with the given login information and returns the results.
        /// </summary>
        /// <param name="loginInfo">The login information of the session to re-establish.</param>
        /// <param name="quietMode">When true, a service error does not throw; it is returned in the results
        /// and <see cref="ConnectProcessBase.ConnectSuccess"/> stays false.</param>
        public ConnectProcessResults Connect(ServiceLoginInformation loginInfo, bool quietMode)
        {
            Guard.VerifyArgumentNotNull(loginInfo, "loginInfo");
            Guard.VerifyArgumentNotNull(loginInfo.ServiceLocation, "ServiceLocation");
            Guard.StringIsNotNullOrEmpty(loginInfo.ServiceLocation.ServiceUrl, "ServiceUrl");

            IServiceClientInternal sc = ServiceClientFactory.GetServiceClient(loginInfo.ServiceLocation.ServiceUrl, ServiceClientType.Soap, new DesktopClientState(), loginInfo.OBToken);
            if (StringUtils.IsNotNullOrEmpty(loginInfo.Cookie))
            {
                ((SoapServiceClient)sc).Cookie = loginInfo.Cookie;
            }

            using (ConnectClientProcess process = BuildConnectClientProcess(loginInfo, !quietMode))
            {
                ConnectAttempts++;
                process.Run(sc, null);
                ProcessResponse(process);
            }

            return ConnectProcessResults;
        }
    }
}
