/*
 * Exposes the WebProxy that the XI base class builds from a destination, so callers can reuse it
 * without subclassing.
 */
using Meldanix.SAPIntegration;
using System.Net;
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;


namespace Meldanix.SAP.Proxies_and_factories
{
    internal class XISupport : BaseDataServiceObjectForXI
    {

        public XISupport(SAPDestination dest) : base(dest)
        {}

        public WebProxy GetWebProxy()
        {
            return _webProxy;
        }
         
    }
}
