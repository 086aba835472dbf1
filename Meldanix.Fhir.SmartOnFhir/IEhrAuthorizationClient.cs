namespace Meldanix.Fhir.SmartOnFhir
{
    using System.Threading.Tasks;

    /// <summary>
    /// Entry point for the authorization code workflow against an EHR server, used once a launch
    /// has supplied an issuer and launch value.
    /// </summary>
    public interface IEhrAuthorizationClient
    {
        /// <summary>
        /// Initiates the authorization code workflow.
        /// </summary>
        /// <param name="issuer">A Uri referring to the EHR Server.</param>
        /// <param name="launch">A value that is subsequently passed to resulting server.</param>
        /// <returns>An instance of EhrAuthorizationResponse</returns>
        Task<EhrAuthorizationResponse> AuthorizeAsync(string issuer, string launch);
    }
}
