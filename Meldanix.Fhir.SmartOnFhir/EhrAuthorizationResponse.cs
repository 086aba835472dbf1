namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// The object model for the Authorization response from the EHR (after a user has logged in)
    /// </summary>
    public sealed class EhrAuthorizationResponse
    {
        /// <summary>
        /// The Id token (if any). This can be used to obtain more user information.
        /// </summary>
        public string? IdToken { get; set; }

        /// <summary>
        /// The access token. This can be used to access the Fhir REST endpoints of the app vendor if the scopes permit it.
        /// </summary>
        public string AccessToken { get; set; } = null!;

        /// <summary>
        /// The context of the authorization token. These represent values like the patient id and encounter id.
        /// </summary>
        public string? Context { get; set; }

        /// <summary>
        /// A string representation of the object.
        /// </summary>
        /// <returns>The string version of the object.</returns>
        public override string ToString()
        {
            // The output includes the access token and id token in plain text, so anything logging
            // it records them.
            return $"IdToken: {IdToken}, AccessToken: {AccessToken}, Context: {Context}";
        }
    }
}
