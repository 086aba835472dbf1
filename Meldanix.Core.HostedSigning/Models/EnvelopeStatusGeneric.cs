/*
 * Holds an envelope ID, creation date and status code, built from either a DocuSign status object
 * or raw values.
 */
using System;
using DocuSignService.DocuSignWS;
namespace Meldanix.Core.HostedSigning.Models
{
    public class EnvelopeStatusGeneric : IEnvelopeStatusGeneric
    {
        public EnvelopeStatusGeneric(DocuSignService.DocuSignWS.EnvelopeStatus envStatus)
        {
            this.EnvelopeId = envStatus.EnvelopeID;
            this.UploadDate = envStatus.Created;

            DocuSignEnvelopeStatusCodes docuSignEnvelopeStatusCode;
            // Status is matched by enum member name; if it does not parse,
            // DocuSignEnvelopeStatusCode keeps its default value.
            if (Enum.TryParse(envStatus.Status.ToString(), out docuSignEnvelopeStatusCode))
            {
                this.DocuSignEnvelopeStatusCode = docuSignEnvelopeStatusCode;
            }
        }

        public EnvelopeStatusGeneric(string envelopeId, DateTime uploadDate, string docuSignEnvelopeStatusCode)
        {
            this.EnvelopeId = envelopeId;
            this.UploadDate = uploadDate;

            DocuSignEnvelopeStatusCodes dsStatusCode;
            // Enum.TryParse is case-sensitive here, and null or unknown text leaves the default; a
            // numeric string such as "3" parses to that number.
            if (Enum.TryParse(docuSignEnvelopeStatusCode, out dsStatusCode))
            {
                this.DocuSignEnvelopeStatusCode = dsStatusCode;
            }
        }

        public string EnvelopeId { get; set; }
        public DateTime UploadDate { get; set; }
        public DocuSignEnvelopeStatusCodes DocuSignEnvelopeStatusCode { get; set; }
    }
}
