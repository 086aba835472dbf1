using System.Threading.Tasks;

namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
    /// <summary>
    /// The interface for the client to request OBDMF updates.
    /// </summary>
    public interface IScanSignatureClient
    {
        /// <summary>
        /// Sends a request to update deficiencies.
        /// </summary>
        /// <param name="request">The <see cref="UpdateScanDeficiencyRequest"/> model.</param>
        /// <returns>A <see cref="UpdateScanDeficiencyResponse"/> model.</returns>
        Task<UpdateScanDeficiencyResponse> SendRequestAsync(UpdateScanDeficiencyRequest request);
    }
}
