/*
 * Reads the token endpoint, the error state and the HTTP error reason from an IdentityModel
 * discovery document response.
 */
using IdentityModel.Client;

namespace Meldanix.ContentComposer
{
	public interface IIdentityService
	{
		string GetTokenEndpoint( DiscoveryDocumentResponse response );

		bool IsError( DiscoveryDocumentResponse response );

		string GetHttpErrorReason( DiscoveryDocumentResponse response );
	}
}
