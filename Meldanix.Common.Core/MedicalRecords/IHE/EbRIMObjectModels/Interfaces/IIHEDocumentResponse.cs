/*
 * A read-only view of a retrieve answer. RegistryResponse is typed as the concrete
 * RegistryResponseModel, not IRegistryResponse, so implementers must supply that class.
 */
using System.Collections.Generic;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces
{
    /// <summary>The answer to an IHE retrieve document request.</summary>
    public interface IIHEDocumentResponse
    {
        string StreamedFileId { get; }

        string MimeType { get; }

        string DocumentUniqueID { get; }

        string HomeCommunityID { get; }

        string RepositoryUniqueID { get; }

        bool IsDocumentAvailable { get; }

        IEnumerable<RegistryResponseModel> RegistryResponse { get; }
    }
}
