/*
 * A named service request with a Guid, a target provider, an authentication token and parameters.
 */
using System;

namespace Meldanix.Public
{
	public interface IRequest : ISupportCustomXmlFormat, IParameterized
	{
        /// <summary>
        /// The Guid has only a getter, so it cannot be reassigned through this interface.
        /// </summary>
        Guid Guid { get; }

        [Obsolete]
        string Sig { get; }

        string Name { get; set; }

		string ServiceProvider { get; set; }

		IAuthenticationToken AuthenticationToken { get; set; }
	}
}
