/*
 * Lists configured endpoints and finds one by its path extension.
 */
using System.Collections.Generic;

namespace Meldanix.Core.FHIR.Configuration
{
	public  interface IEndpointProvider
	{
		IEnumerable<IEndpoint> Endpoints { get; }
		IEndpoint FromExtension(string pathExtension);
	}
}
