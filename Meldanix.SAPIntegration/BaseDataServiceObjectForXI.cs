/*
 * Base for services that reach SAP through the XI SOAP adapter: the constructor first checks the
 * ArchiveLink license and throws if it fails, then builds a WebProxy carrying the destination's
 * user and decrypted password, which subclasses read from _webProxy.
 */
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;
using System;
using System.Net;

namespace Meldanix.SAPIntegration
{
    public abstract class BaseDataServiceObjectForXI : IDisposable
    {
        protected WebProxy _webProxy;
        private bool _disposed = false;

        public BaseDataServiceObjectForXI(SAPDestination destination)
        {
            if (!ALUtils.IsLicensedForArchiveLink(destination))
            {
                throw new Exception("System is not licensed for Connector for use with SAP ArchiveLink.");
            }

            CreateBaseWebProxy(destination);
        }

        void CreateBaseWebProxy(SAPDestination destination)
        {
            string protocol = "http://";
            if (destination.HTTPS)
            {
                protocol = "https://";
            }

            NetworkCredential credentials = new NetworkCredential(destination.User, destination.DecryptedPassword);
            
            // Name becomes the host, Client the port and GatewayHost the channel; for example,
            // HTTPS on with Name xi, Client 50100 and GatewayHost OCR gives scheme https, host xi,
            // port 50100 and a query ending in channel=:OCR.
            WebProxy proxy = new WebProxy(String.Format("{0}{1}:{2}/XISOAPAdapter/MessageServlet?channel=:{3}",protocol,destination.Name,destination.Client,destination.GatewayHost));
            proxy.Credentials = credentials;
            _webProxy = proxy;
        }

        //Implement IDisposable.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only sets the disposed flag; the proxy and its credentials are left as they are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                _disposed = true;
            }
        }
    }
}
