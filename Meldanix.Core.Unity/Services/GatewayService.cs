/*
 * Serves gateway-server operations for the session's data source: listing every gateway after a
 * license check, selecting gateways by IDs or names, and queuing a document rendition on one
 * gateway. Every method first requires a session, and all gateway lookups go through
 * GatewayServer.GetGateways with the data source name rather than the session.
 */
using Meldanix.Core.Gateway;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Core.License;
using System;
using Meldanix.Core.Unity.Utilities;
using System.Collections.Generic;
using Meldanix.Core.Unity;

namespace Meldanix.Core.Unity.Services
{
    [ServiceClass(typeof(UnityProvider), "Gateway")]
    class GatewayService : ServiceClassBase
    {
        [ServiceMethod("GetGateways")]
        [ServiceParameter("list", true, ServiceParameterDirection.Out)]
        void getGateways()
        {
            ServiceUtility.RequireSession(Session);

            // Listing is refused unless the data source is licensed for the Gateway product; the
            // error shows both the code's name and its numeric value.
            if (!LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicensed(Meldanix.ServerProductCode.Gateway))
            {
                throw new System.InvalidOperationException(string.Format("Product '{0}' ({1}) is not licensed.", Meldanix.ServerProductCode.Gateway, (long)Meldanix.ServerProductCode.Gateway));
            }

            ElementList list = new ElementList("list");

            // Each gateway becomes one element of "list" via UnitySerializer.CreateElement, in the
            // order GetGateways yields them.
            foreach (var item in GatewayServer.GetGateways(Session.DataSourceName))
            {
                list.Add(UnitySerializer.CreateElement(item));
            }

            SoaResponse.AddParameter("list", list);
        }

        [ServiceMethod("GetGatewayServersByIdsOrNames")]
        [ServiceParameter("ids", false, ServiceParameterDirection.In)]
        [ServiceParameter("names", false, ServiceParameterDirection.In)]
        [ServiceParameter("items", false, ServiceParameterDirection.Out)]
        private void getGatewayServerByIdOrName()
        {
            ServiceUtility.RequireSession(Session);

            List<long> idsValue = GetRequestProperty("ids", string.Empty).ToLongList();
            List<string> namesValue = GetRequestProperty("names", string.Empty).ToStringList();

            // ids and names default to empty strings before conversion to lists and matching by
            // ListUtility.GetMatchingList; the matches become elements through the same
            // UnitySerializer.CreateElement used by getGateways.
            var gateways = ListUtility.GetMatchingList<Meldanix.Core.Gateway.GatewayServer, Meldanix.Core.Gateway.GatewayServerList>(idsValue, namesValue, GatewayServer.GetGateways(Session.DataSourceName));

            SoaResponse.AddParameter("items", gateways.CreateElementList(UnitySerializer.CreateElement));
        }

        [ServiceMethod("AddRendition")]
        [ServiceParameter("GatewayServerID", true, ServiceParameterDirection.In)]
        [ServiceParameter("DocumentID", true, ServiceParameterDirection.In)]
        [ServiceParameter("RevisionID", true, ServiceParameterDirection.In)]
        [ServiceParameter("FileTypeID", true, ServiceParameterDirection.In)]
        private void addRendition()
        {
            ServiceUtility.RequireSession(Session);

            // All four IDs are read directly from SoaRequest with Convert.ToInt64, with no
            // fallback values.
            long GatewayServerID = Convert.ToInt64(SoaRequest["GatewayServerID"]);
            long docID = Convert.ToInt64(SoaRequest["DocumentID"]);
            long revID = Convert.ToInt64(SoaRequest["RevisionID"]);
            long fileTypeID = Convert.ToInt64(SoaRequest["FileTypeID"]);

            // The rendition is resolved from document, revision and file type before the gateway
            // is found by ID and given the rendition to queue; the method writes nothing to the
            // response.
            var rendition = ServiceUtility.GetRendition(Session, docID, revID, fileTypeID);
            var gatewayServer = GatewayServer.GetGateways(Session.DataSourceName).Find(GatewayServerID);
            gatewayServer.QueueRendition(rendition);
        }

        /// <summary>
        /// Produces a minimal "Server" element holding just the gateway's ID and name.
        /// </summary>
        private Element SerializeGatewayServer(GatewayServer item)
        {
            return new Element("Server")
            {
                ["ID"] = item.GatewayId,
                ["Name"] = item.GatewayName
            };
        }
    }
}
