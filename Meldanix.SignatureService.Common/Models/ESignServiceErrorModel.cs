/*
 * Error payload holding a sequence of error detail entries.
 */
using System.Collections.Generic;

namespace Meldanix.SignatureService.Common.Models
{
    public class ESignServiceErrorModel
    {
        public IEnumerable<ESignServiceErrorCodeDetails> Details { get; set; }
    }
}
