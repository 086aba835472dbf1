    /*
     * Declares a launch service in blocking and Task-based forms that takes an issuer and a launch
     * value, and a response carrying an error flag, type and details alongside Meldanix and EHR
     * access tokens and context information.
     */
    namespace Meldanix.Fhir.SmartOnFhir
    {
        public interface ISmartOnFhirService
        {
            ISmartOnFhirResponse Launch(string issuer, string launch, bool omitCorrelationId = false);
            System.Threading.Tasks.Task<ISmartOnFhirResponse> LaunchAsync(string issuer, string launch, bool omitCorrelationId = false);
        }

        public interface ISmartOnFhirResponse
        {
            bool IsError { get; }
            string ErrorType { get; }
            string ErrorDetails { get; }
            string MeldanixAccessToken { get; }
            string EhrAccessToken { get; }
            string ContextInfo { get;  }
        }
    }
