/*
 * A settable retrieve response. RegistryResponse starts as an empty sequence rather than null,
 * while the strings start null and IsDocumentAvailable starts false.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels
{
    /// <summary>The answer to an IHE retrieve document request, with its registry responses.</summary>
    public class IHEDocumentResponseModel : IIHEDocumentResponse
    {
        public IHEDocumentResponseModel()
        {
            RegistryResponse = Enumerable.Empty<RegistryResponseModel>();
        }

        public string StreamedFileId { get; set; }

        public string MimeType { get; set; }

        public string DocumentUniqueID { get; set; }

        public string HomeCommunityID { get; set; }

        public string RepositoryUniqueID { get; set; }

        public bool IsDocumentAvailable { get; set; }

        public IEnumerable<RegistryResponseModel> RegistryResponse { get; set; }
    }
}
