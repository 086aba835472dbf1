/*
 * External API client credentials, with a state value and a list of scopes.
 */
using System.Collections.Generic;

namespace Meldanix.SignatureService.Common.Interfaces
{
    public interface IExternalApiInformation
    {
        string ClientID { get; set; }
        string ClientSecret { get; set; }
        string State { get; set; }
        List<string> Scopes { get; set; }
    }
}
