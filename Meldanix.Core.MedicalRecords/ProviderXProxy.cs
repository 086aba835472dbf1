using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Medical Records provider-proxy container
    /// </summary>
    public class ProviderXProxy : CoreDataObjectContainerSessionBased<FenteLor.providerxproxy>
    {
        #region Constructors
        /// <summary>
        /// Create a new instance of ProviderXProxy
        /// </summary>
        public ProviderXProxy()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// Gets the UserID of the Provider.
        /// </summary>
        public long ProviderUserID
        {
            get
            {
                // The provider is the user whose work the proxy user handles.
                return this.dataObject.provusernum;
            }
        }

        /// <summary>
        /// Gets the UserID of the Proxy.
        /// </summary>
        public long ProxyUserID
        {
            get
            {
                return this.dataObject.proxyusernum;
            }
        }

        /// <summary>
        /// Returns an updated list of providers that are managed by the given proxy
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="proxyUserID">The proxy ID</param>
        /// <returns>A list of provider for the proxy</returns>
        public static ProviderXProxyList GetProvidersForProxy(Session session, long proxyUserID)
        {
            // The list is read from the database on every call, which is why it is always current.
            ProviderXProxyDataAccess pda = new ProviderXProxyDataAccess(session);
            return pda.GetProvidersForProxy(proxyUserID);
        }
    }

    /// <summary>
    /// A list of ProviderXProxy objects
    /// </summary>
    public class ProviderXProxyList : Meldanix.Data.Legacy.DataObjectList<ProviderXProxy>
    {
        /// <summary>
        /// Initializes a new instance of the ProviderXProxyList class.
        /// </summary>
        public ProviderXProxyList()
            : base()
        {
        }
    }
}
