/*
 * Holds scope strings; Scopes stays null until a list is assigned.
 */
using System.Collections.Generic;
using Meldanix.SignatureService.Common.Interfaces;

namespace Meldanix.SignatureService.Common.Models
{
    public class ESignScopesInfo : IESignScopesInfo
    {
        public List<string> Scopes { get; set; }
    }
}
