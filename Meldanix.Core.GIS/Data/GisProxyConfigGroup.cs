/*
 * Converts a user group's common GisProxyConfig into storage objects and back. The constructor
 * walks the configured server URLs, wraps each one in a GisProxyServerUrls tagged with the user
 * group, and keeps the group-level MustMatch setting. ConvertCommon turns the group back into a
 * GisProxyConfig carrying only that setting.
 */
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.GIS;

namespace Meldanix.Core.GIS.Data
{
    public class GisProxyConfigGroup : IConvertGISCommon<GisProxyConfig>
    {

        internal bool IsMustMatch
        {
            get;
            private set;
        }

        /// <summary>
        /// Null after the parameterless constructor; only the converting constructor creates the
        /// list.
        /// </summary>
        internal GisProxyServerUrlsList ServerUrls { get; private set; }
        #region Public methods
        
        #region Public Constructors
	    public GisProxyConfigGroup()
	    {
	    }

        public GisProxyConfigGroup(Session session, GisProxyConfig pxoyObj, long userGroupId)
        {
            ServerUrls = new GisProxyServerUrlsList();

            // Keyed by URL; a URL with no entry gets a fresh empty permission list, so duplicate
            // URLs in the input each still produce their own GisProxyServerUrls.
            Dictionary<string, List<ProxyPermissions>> urlPermMapping = new Dictionary<string,List<ProxyPermissions>>();

            foreach (ProxyServerInfo proxyServerUrl in pxoyObj.ServerUrls)
            {             
                List<ProxyPermissions> perms = new List<ProxyPermissions>();
                if(urlPermMapping.ContainsKey(proxyServerUrl.Url))
                {
                    perms = urlPermMapping[proxyServerUrl.Url];
                }
                GisProxyServerUrls gpsu = new GisProxyServerUrls(session, proxyServerUrl, perms, userGroupId);
                ServerUrls.Add(gpsu);
            }
            IsMustMatch = pxoyObj.MustMatch;
        }
        #endregion // Public Constructors

        /// <summary>
        /// The proxy configuration stored for a user group. Saving one is still a place marker
        /// (GISConfigModel.SaveProxyConfig stores nothing), so no group holds one: null.
        /// </summary>
        public static GisProxyConfigGroup GetGisProxyConfigGroup(Session session, long groupId)
        {
            return null;
        }
        #endregion // Public methods

        #region IConvertGISCommon<GisProxyConfig> Members

        /// <summary>
        /// Copies only IsMustMatch; the entries held in ServerUrls are not carried into the result.
        /// </summary>
        public GisProxyConfig ConvertCommon(Session session)
        {           
            return new GisProxyConfig(){MustMatch = IsMustMatch };
        }
        #endregion // IConvertGISCommon<GisProxyConfig> Members
    }    
}
