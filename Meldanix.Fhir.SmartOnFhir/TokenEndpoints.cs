namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// The object model of the Authorize and Token endpoints
    /// </summary>
    internal class TokenEndpoints
    {
        /// <summary>
        /// Each field holds either null or a value that passed IsValidEndpoint, never an invalid
        /// string.
        /// </summary>
        private string? _authorize, _token;

        /// <summary>
        /// The authorize endpoint
        /// </summary>
        internal string? Authorize
        {
            get
            {
                return _authorize;
            }
            set
            {
                // Invalid values, including null, are ignored instead of clearing the field, so a
                // valid endpoint once set cannot be unset.
                if (value.IsValidEndpoint())
                {
                    _authorize = value;
                }
            }
        }

        /// <summary>
        /// The token endpoint
        /// </summary>
        internal string? Token
        {
            get
            {
                return _token;
            }
            set
            {
                if (value.IsValidEndpoint())
                {
                    _token = value;
                }
            }
        }

        /// <summary>
        /// Determines if the configuration has valid instances
        /// </summary>
        /// <returns>true if the configuration has valid instances or false otherwise</returns>
        internal bool IsValid()
        {
            // Both endpoints are required; one alone is not enough to cache or return.
            return Authorize.IsValidEndpoint() && Token.IsValidEndpoint();
        }

        /// <summary>
        /// Overwrite endpoints as source replaces its invalid endpoints
        /// </summary>
        /// <param name="source">The endpoints to overwrite the values in this instance</param>
        public void OverwriteInvalidInfoWith(TokenEndpoints source)
        {
            // Only empty fields are filled, so values from earlier, higher-priority sources always
            // win.
            if (Authorize.IsNullOrWhiteSpace())
            {
                Authorize = source.Authorize;
            }

            if (Token.IsNullOrWhiteSpace())
            {
                Token = source.Token;
            }
        }

        /// <summary>
        /// A string representation of the object
        /// </summary>
        /// <returns>The string version of the object</returns>
        public override string ToString()
        {
            return $"(Authorize Endpoint: {Authorize}, Token Endpoint: {Token})";
        }
    }
}
