using Meldanix.SignatureService.Common;

namespace Meldanix.Core.SignatureIntegrations.Models
{
    /// <summary>
    /// Status about the document attached to a callback URI
    /// </summary>
    public interface ISignatureStatus
    {
        /// <summary>
        /// Status of the document being validated
        /// </summary>
        ESignatureStatus Status { get; set; }
    }
}
