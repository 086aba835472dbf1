/*
 * Base for services that can use either transport: RFC server types resolve an RfcDestination, XI
 * builds a WebProxy through XISupport, and any other type throws NotImplementedException. Only one
 * of _destination and _webProxy is ever set, so a subclass must branch on the destination type
 * before it uses either.
 */
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;
using System;
using SAP.Middleware.Connector;
using System.Net;
using Meldanix.SAP.Proxies_and_factories;

namespace Meldanix.SAPIntegration
{
    public abstract class SAPBaseConnectionService : IDisposable
    {
        /// <summary>
        /// Stays null for XI destinations; it is set only for the RFC server types.
        /// </summary>
        protected RfcDestination _destination;
        protected WebProxy _webProxy;
        private bool _disposed = false;

        public SAPBaseConnectionService(SAPDestination destination)
        {
            if (destination.Type == SAPDestination.DestinationType.RFCApplication_Server ||
                destination.Type == SAPDestination.DestinationType.RFCMessage_Server)
            {
                _destination = RfcDestinationFactory.GetRFCDestination(destination);
            }
            else if (destination.Type == SAPDestination.DestinationType.XI)
            {
                // Constructing XISupport runs the ArchiveLink license check, so an unlicensed
                // system throws here.
                _webProxy = new XISupport(destination).GetWebProxy();

            }
            else
            {
                throw new NotImplementedException();
            }
        }

        //Implement IDisposable.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                _disposed = true;
            }
        }
    }
}
