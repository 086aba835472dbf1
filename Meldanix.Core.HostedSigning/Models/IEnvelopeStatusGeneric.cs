/*
 * Describes an uploaded envelope by its id, its upload time and its status code, each of which can
 * be read and set.
 */
using System;

namespace Meldanix.Core.HostedSigning.Models
{
    public interface IEnvelopeStatusGeneric
    {
        string EnvelopeId { get; set; }
        DateTime UploadDate { get; set; }

        DocuSignEnvelopeStatusCodes DocuSignEnvelopeStatusCode { get; set; }
    }
}
