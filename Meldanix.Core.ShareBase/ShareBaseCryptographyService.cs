using Meldanix.Core.Security.CryptoFactory;
using CryptoFactory = Meldanix.Core.Security.CryptoFactory;
using Meldanix.Core.Data;
using Meldanix.Logging;
using System.Collections.Generic;

namespace Meldanix.Core.ShareBase
{
    /// <summary>
    /// Class to handle encryption of a ShareBase Auth Token.
    /// </summary>
    public class ShareBaseCryptographyService
    {
        /// <summary>
        /// Created per data source with the ShareBase crypto context, so tokens from one data
        /// source are handled only by its own helper.
        /// </summary>
        private readonly CryptoHelper _cryptoHelper;
        private readonly ProfileWriter _logger;
        private readonly Dictionary<string, object> _properties;

        /// <summary>
        /// Initializes the service that handles encryption/decryption of the auth token
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        public ShareBaseCryptographyService(string dataSourceName)
        {
            _cryptoHelper = CryptoHelper.CreateCryptoHelper(dataSourceName, CryptoContext.sharebaseprofile_authtoken);
            _properties = new Dictionary<string, object>()
            {
                { "Context", "ShareBaseCryptographyService" }
            };
            // Messages go to the "sharebase.sdk" log at Information level, so both the Information
            // and Warning messages below are written.
            _logger = new ProfileWriter("sharebase.sdk", Microsoft.Extensions.Logging.LogLevel.Information);
        }

        /// <summary>
        /// Encrypts the ShareBase Auth Token that is grabbed from the GeneralTokenResponse
        /// </summary>
        /// <param name="original">The unencrypted auth token from ShareBase</param>
        /// <param name="profileId">The id of the ShareBaseProfile</param>
        /// <returns>The properties of the encrypted auth token</returns>
        public CryptoProperties Encrypt(string original, long profileId)
        {
            _logger.Write($"Encrypting an AuthToken for ShareBaseProfile with profile num '{profileId}' via the CryptoFactory.", _properties, Microsoft.Extensions.Logging.LogLevel.Information);

            // The helper picks the algorithm, so the returned AlgorithmID and Entropy must be
            // stored with the encrypted value or it cannot be decrypted later.
            var cryptoProps = _cryptoHelper.Encrypt(original);

            // Only the two known algorithm ids add a message; any other id is returned without
            // one.
            switch (cryptoProps.AlgorithmID)
            {
                // V1 tokens still work but log a warning so administrators see the deprecated
                // encryption.
                case (long)CryptoFactory.AlgorithmIDs.CSPSimpleCryptAlgorithm:
                    _logger.Write($"The AuthToken for ShareBaseProfile with profile num '{profileId}' was encrypted with ShareBase Token Encryption V1. This encryption is deprecated and no longer recommended. Please refer to the documentation on upgrading ShareBase Token Encryption.", _properties, Microsoft.Extensions.Logging.LogLevel.Warning);
                    break;
                case (long)CryptoFactory.AlgorithmIDs.AES256:
                    _logger.Write($"The AuthToken for ShareBaseProfile with profile num '{profileId}' was encrypted with ShareBase Token Encryption V2.", _properties, Microsoft.Extensions.Logging.LogLevel.Information);
                    break;
            }

            return cryptoProps;
        }

        /// <summary>
        /// Decrypts the encrypted ShareBase Auth Token that was stored in the DAF and pulled from a ShareBaseProfile
        /// </summary>
        /// <param name="shareBaseProfile">The ShareBaseProfile holding the encrypted auth token</param>
        /// <returns>The decrypted auth token from ShareBase</returns>
        public string Decrypt(ShareBaseProfile shareBaseProfile)
        {
            // Reads the stored token, entropy and algorithm id straight from the profile, so the
            // profile must hold the encrypted form.
            return Decrypt(shareBaseProfile.AuthToken, shareBaseProfile.Entropy, shareBaseProfile.AlgorithmID, shareBaseProfile.ID);
        }

        /// <summary>
        /// Decrypts the encrypted ShareBase Auth Token that was stored in the DAF and pulled from a ShareBaseProfile
        /// </summary>
        /// <param name="encryptedAuthToken">The encrypted AuthToken from an existing ShareBaseProfile</param>
        /// <param name="entropy">The crypto entropy from an existing ShareBaseProfile</param>
        /// <param name="algorithmId">The crypto algorithmId from an existing ShareBaseProfile</param>
        /// <param name="profileId">The id of the ShareBaseProfile</param>
        /// <returns>The decrypted auth token from ShareBase</returns>
        public string Decrypt(string encryptedAuthToken, string entropy, long algorithmId, long profileId)
        {
            _logger.Write($"Decrypting the AuthToken for ShareBaseProfile with profile num '{profileId}' via the CryptoFactory.", _properties, Microsoft.Extensions.Logging.LogLevel.Information);

            // The algorithm id and entropy passed in must be the pair saved at encryption time.
            var decrypted = _cryptoHelper.Decrypt(new CryptoProperties
            {
                EncryptedValue = encryptedAuthToken,
                AlgorithmID = algorithmId,
                Entropy = entropy
            });

            // The message is chosen by the stored algorithm id, so a V1 token logs the deprecation
            // warning on every decrypt.
            switch (algorithmId)
            {
                case (long)CryptoFactory.AlgorithmIDs.CSPSimpleCryptAlgorithm:
                    _logger.Write($"The AuthToken for ShareBaseProfile with profile num '{profileId}' was decrypted with ShareBase Token Encryption V1. This encryption is deprecated and no longer recommended. Please refer to the documentation on upgrading ShareBase Token Encryption.", _properties, Microsoft.Extensions.Logging.LogLevel.Warning);
                    break;
                case (long)CryptoFactory.AlgorithmIDs.AES256:
                    _logger.Write($"The AuthToken for ShareBaseProfile with profile num '{profileId}' was decrypted with ShareBase Token Encryption V2.", _properties, Microsoft.Extensions.Logging.LogLevel.Information);
                    break;
            }

            return decrypted;
        }
    }
}
