/*
 * Sends a disconnect request for the given session and calls Validate on the response, so a
 * service error surfaces there. The class holds no resources, so Dispose does nothing.
 */
using System;
using System.Web.Services.Protocols;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    internal class DisconnectionClientProcess : ClientProcess
    {
        #region Methods
        public override void Process(IServiceClient serviceClient, String sessionID)
        {
            Request request = new Request();
            request.Name = "desktop\\disconnect";
            request.AddParameter("sessionId", sessionID);
            request.ServiceProvider = "onbase\\desktop";
            Execute(serviceClient, request).Validate();
        }


        #endregion //Methods

        protected override void Dispose(bool isDisposing)
        {
            // no resources to clean up in this class.
        }
    }
}
