/*
 * Holds an agreement's signing status, parsed from the service's plain-text reply.
 */
using System;
using Meldanix.SignatureService.Common;
using Meldanix.SignatureService.Common.Interfaces;
namespace Meldanix.Core.SignatureIntegrations.Models
{
    public class SignatureStatus : ISignatureStatus
    {
        public Meldanix.SignatureService.Common.ESignatureStatus Status { get; set; }
        /// <summary>
        /// Enum.TryParse here is case-sensitive and also accepts numeric text; anything else,
        /// including null or empty, becomes UnknownError.
        /// </summary>
        public void SetEnumFromString(string enumValue)
        {
            if (Enum.TryParse(enumValue, out ESignatureStatus status))
            {
                Status = status;
                return;
            }
            Status = ESignatureStatus.UnknownError;
        }
    }
}
