/*
 * Represents a proxy permission entry backed by a gisproxyconfig row that converts to the common
 * ProxyPermissions model; GisProxyServerUrls builds one for each permission it receives and
 * collects them in a GISProxyPermissionsList.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Security;
using Meldanix.Common.Core.GIS;

namespace Meldanix.Core.GIS.Data
{

    public class GISProxyPermissions : CoreDataObjectContainerSessionBased<gisproxyconfig>
        , IConvertGISCommon<ProxyPermissions>
    {
        #region Public methods

        #region Constructor(s)

        public GISProxyPermissions()
        {
        }

        public GISProxyPermissions(Session session, ProxyPermissions perm, long gisproxyconfigID)
        {
        }
        #endregion // Constructor(s)

        #region IConvertGISCommon<Permissions> Members

        /// <summary>
        /// Builds a new ProxyPermissions without reading any state of this object, so each
        /// conversion yields the model's default values.
        /// </summary>
        public ProxyPermissions ConvertCommon(Session session)
        {

            return new ProxyPermissions();
        }

        #endregion // IConvertGISCommon<Permissions> Members

        #endregion // Public methods
    }

    public class GISProxyPermissionsList : DataObjectList<GISProxyPermissions>
    {
        public GISProxyPermissionsList()
        {
        }
    }
}
