/*
 * Exposes gateway server operations. Listing servers and fetching a subset by IDs or names go
 * through the base-class list helpers with a gateway server deserializer. Registering a rendition
 * with a server is a direct request that returns nothing.
 */
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Services.MeldanixServices
{
	internal class GatewayServiceAccess : ServiceAccessBase, IGatewayServiceAccess
	{
		public GatewayServiceAccess(Application application, UnityServiceClient serviceClient) : base( application, serviceClient )
		{
		}

		#region IGatewayServiceAccess interface

		/// <summary>
		/// Sends the IDs of the server, the rendition's revision, that revision's document and its
		/// file type. The rendition must therefore have Revision, Revision.Document and FileType
		/// set.
		/// </summary>
		void IGatewayServiceAccess.AddRendition(GatewayServer gatewayServer, Rendition rendition)
		{
			var request = ServiceClient.CreateRequest( "Gateway\\AddRendition" );
			request.AddParameter( "GatewayServerID", gatewayServer.ID );
			request.AddParameter( "DocumentID", rendition.Revision.Document.ID );
			request.AddParameter( "RevisionID", rendition.Revision.ID );
			request.AddParameter( "FileTypeID", rendition.FileType.ID );
			ServiceClient.Execute( request );
		}

		GatewayServerList IGatewayServiceAccess.GetGateways()
		{
			return GetList<GatewayServer, GatewayServerList>( "Gateway\\GetGateways", new GatewayServerDeserializer( this.Application ), false );
		}

		GatewayServerList IGatewayServiceAccess.GetGatewayServersByIdsOrNames(ICollection<long> ids, ICollection<string> names)
		{
			return GetPartialList<GatewayServer, GatewayServerList>( "Gateway\\GetGatewayServersByIdsOrNames", ids, names, new GatewayServerDeserializer( this.Application ) );
		}

		#endregion
	}
}
