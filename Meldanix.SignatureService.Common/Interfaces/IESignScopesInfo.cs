/*
 * Carries a list of scope strings.
 */
using System.Collections.Generic;

namespace Meldanix.SignatureService.Common.Interfaces
{
    public interface IESignScopesInfo
    {
        List<string> Scopes { get; set; }
    }
}
