namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// Class containing information from a SMART on FHIR launch. 
    /// </summary>
    public sealed class SmartOnFhirResponse : ISmartOnFhirResponse
    {
        /// <summary>
        /// Indicates invocation failure condition.
        /// </summary>
        public bool IsError { get; }

        /// <summary>
        /// Non-null if : <c>IsError == true</c> Exception type encountered during invocation. Non-null.
        /// </summary>
        public string ErrorType { get; } = string.Empty;

        /// <summary>
        /// Non-null if : <c>IsError == true</c> Exception string encountered during invocation. Non-null.
        /// </summary>
        public string ErrorDetails { get; } = string.Empty;

        /// <summary>
        /// Meldanix access token. Non-null if : <c>IsError == false</c>.
        /// </summary>
        public string MeldanixAccessToken { get; } = string.Empty;
        /// <summary>
        /// The success-case values start empty, so a failure response returns empty strings rather
        /// than null here.
        /// </summary>
        private readonly string _ehrAccessToken = string.Empty;
        private readonly string _context = string.Empty;

        /// <summary>
        /// EHR-backing access token. Non-null if : <c>IsError == false</c>.
        /// </summary>
        public string EhrAccessToken { get { return GetEhrAccessToken(); } }

        /// <summary>
        /// Context from EHR to launch. Non-null if : <c>IsError == false</c>.
        /// </summary>
        public string ContextInfo { get { return GetLaunchContext(); } }

        /// <summary>
        /// Constructor used for success case.
        /// </summary>
        /// <param name="meldanixAccessToken"></param>
        /// <param name="ehrAccessToken"></param>
        /// <param name="context"></param>
        internal SmartOnFhirResponse(string meldanixAccessToken, string ehrAccessToken, string context)
        {
            // Only the failure constructor sets IsError, so it stays false here and the error
            // fields stay empty.
            MeldanixAccessToken = meldanixAccessToken;
            _ehrAccessToken = ehrAccessToken;
            _context = context;
        }

        /// <summary>
        /// Constructor used for failure case.
        /// </summary>
        /// <param name="errorType"></param>
        /// <param name="errorDetails"></param>
        internal SmartOnFhirResponse(string errorType, string errorDetails)
        {
            // The token and context fields keep their empty defaults in the failure case.
            IsError = true;
            ErrorType = errorType;
            ErrorDetails = errorDetails;
        }

        private string GetEhrAccessToken()
        {
            return _ehrAccessToken;
        }

        private string GetLaunchContext()
        {
            return _context;
        }
    }
}
