using Meldanix.SignatureService.Common.Models;
using System.Collections.Generic;

namespace Meldanix.SignatureService.Common.Interfaces
{
    /// <summary>
    /// The errors a signature service call reports.
    /// </summary>
    public interface IESignServiceErrorModel
    {
        IEnumerable<ESignServiceErrorCodeDetails> Details { get; }
    }
}
