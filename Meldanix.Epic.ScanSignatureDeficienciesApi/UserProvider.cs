namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
    using Meldanix.Common;
    using Meldanix.Core;
    using Microsoft.Extensions.Logging;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Implementation for <see cref="IUserProvider"/>.
    /// </summary>
    public sealed class UserProvider : IUserProvider
    {
        internal const string DEFAULT_IDENTIFIER_TYPE = "External";
        private readonly EpicScanSigApiLogger _logger;
        private readonly IEpicIdentifier _identifier;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logger">Logger; cannot be null.</param>
        /// <param name="smartOnFhirContext">SMART on FHIR context; may be null.</param>
        /// <param name="session">Session for retrieving user information.</param>
        /// <param name="epicSettings">Epic Settings; may be null.</param>
        public UserProvider(
            ILogger logger,
            IReadOnlyDictionary<string, string> smartOnFhirContext,
            ISession session,
            IEpicSettings epicSettings)
        {
            Guard.VerifyArgumentNotNull(logger, nameof(logger));
            _logger = new EpicScanSigApiLogger(logger);

            // An identifier from the launch context takes priority over the session user. The
            // session is only used when the context gives no usable ID.
            TryGetIdentifierAndTypeFromSmartOnFhirContext(
                smartOnFhirContext,
                out string id,
                out string type);

            // A whitespace ID from the context counts as missing here as well, because the parser
            // stores it as null.
            if (StringUtils.IsNullOrWhitespace(id))
            {
                if (session != null && session.User != null)
                {
                    _logger.LogTrace("Getting Epic Scan Signature Deficiencies API User ID from OnBase session.");
                    id = session.User.Name;
                }
                else
                {
                    // The exception is thrown from the constructor, so without a user from the
                    // context or the session no provider instance exists at all.
                    throw new UserNotFoundException("Epic Scan Signature Deficiencies API User ID was not found.");
                }
            }

            // A configured type overrides any type that came from the launch context, even when
            // the context supplied one.
            if (epicSettings != null
                && StringUtils.IsNotNullOrWhiteSpace(epicSettings.ScanSignatureDeficienciesApiUserIDType))
            {
                _logger.LogTrace("Setting Epic Scan Signature Deficiencies API User ID Type from configuration.");
                type = epicSettings.ScanSignatureDeficienciesApiUserIDType;
            }

            // The type is always non-blank after this step. Precedence runs from configuration, to
            // the context, to this default.
            if (StringUtils.IsNullOrWhitespace(type))
            {
                _logger.LogInfo("Epic Scan Signature Deficiencies API User ID Type was not specified or configured. Using default value: {0}", DEFAULT_IDENTIFIER_TYPE);
                type = DEFAULT_IDENTIFIER_TYPE;
            }

            _identifier = new EpicIdentifier(id, type);
        }

        /// <inheritdoc/>
        public IEpicIdentifier GetUser()
        {
            return _identifier;
        }

        /// <summary>
        /// Attempt to update user identifier and type from SMART on FHIR context.
        /// </summary>
        /// <param name="_smartOnFhirContext">SMART on FHIR context; may be null.</param>
        /// <param name="id">Configured user identifier cannot be retrieved.</param>
        /// <param name="type">Configured user identifier type cannot be retrieved.</param>
        /// <returns><see langword="true"/> if user identifier was retrieved from <paramref name="_smartOnFhirContext"/>; otherwise <see langword="false"/>.</returns>
        private bool TryGetIdentifierAndTypeFromSmartOnFhirContext(
                IReadOnlyDictionary<string, string> _smartOnFhirContext,
                out string id,
                out string type)
        {
            id = null;
            type = null;

            try
            {
                // A missing context, a missing "user" claim or a blank claim value all return
                // false with both outputs null.
                if (_smartOnFhirContext == null
                    || !SmartOnFhirContextUtility.TryGetClaimValue(_smartOnFhirContext, "user", out string claimValue)
                    || StringUtils.IsNullOrWhitespace(claimValue))
                {
                    return false;
                }

                _logger.LogTrace("Parsing Epic Scan Signature Deficiencies API User ID from SMART on FHIR launch context.");
                // The "^^^" separator splits the claim into an ID and a type. For example,
                // "abc^^^External" gives the ID "abc" and the type "External". A claim without the
                // separator gives one part, so the type stays null.
                string[] _parts = claimValue.Split(new string[] { "^^^" }, StringSplitOptions.None);
                // Blank parts are stored as null so that the constructor's null-or-whitespace
                // checks fall back to the session user or the type default.
                id = StringUtils.IsNotNullOrWhiteSpace(_parts[0]) ? _parts[0] : null;
                type = (_parts.Length > 1 && StringUtils.IsNotNullOrWhiteSpace(_parts[1])) ? _parts[1] : null;
                _logger.LogTrace("Identifier: {0}, Type: {1}", id ?? "null", type ?? "null");
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return false;
        }
    }
}
