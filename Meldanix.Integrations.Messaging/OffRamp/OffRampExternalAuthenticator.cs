using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Core.License;
using Meldanix.Integrations.Server;
using FenteLor;

namespace Meldanix.Integrations.Messaging.OffRamp
{
    /// <summary>
    /// External authenticator for Off Ramp instances
    /// </summary>
    public class OffRampExternalAuthenticator : EisExternalAuthenticator
    {
        /// <summary>
        /// Creates an Off Ramp External Authenticator associated with this data source, or returns the
        /// existing one.
        /// </summary>
        /// <param name="dataSourceName">The data source where the external authenticator is associated.</param>
        /// <returns>Off Ramp external authenticator.</returns>
        public static OffRampExternalAuthenticator GetExternalEisAuthenticator(string dataSourceName)
        {
            // One authenticator per data source, kept by PersistentDataSourceObjects and created
            // on first request.
            return PersistentDataSourceObjects.GetObject(dataSourceName,
                dsn => new OffRampExternalAuthenticator(dsn));
        }

        /// <summary>
        /// Constructor, this is private because the application should use <c>GetExternalEisAuthenticator</c> method.
        /// </summary>
        /// <param name="dataSourceName">Data source name.</param>
        private OffRampExternalAuthenticator(string dataSourceName) : base(dataSourceName, AuthenticatorType.OffRamp)
        {
        }

        /// <summary>
        /// Creates the supplied credentials and associates them with the Off Ramp
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <returns>The authentication number</returns>
        public long CreateOffRampCredentials(string username, string password)
        {
            IEISGatewayDataAccess eaw = EISGatewayDataAccessRegistry.Instance.GetService().Create(_dataSourceName);

            // Only the password is encrypted. The algorithm id and entropy returned with it are
            // stored next to it because TryGetCredentials needs all three to decrypt.
            CryptoProperties properties = CryptoHelper.CreateCryptoHelper(_dataSourceName, CryptoContext.EisExternalAuth).Encrypt(password);

            var eisExternalAuth = new eisexternalauth
            {
                username = username,
                encryptedpassword = properties.EncryptedValue,
                cryptotype = properties.AlgorithmID.Value,
                initvectordata = properties.Entropy,
                eisexternalauthtype = (long)_authType
            };
            eaw.InsertEisexternalAuth(eisExternalAuth);

            // The number is read after the insert, so it relies on the insert filling in the
            // generated key on the record.
            return eisExternalAuth.eisextrnalauthnum;
        }
        
        /// <summary>
        /// Updates the username and password for an existing Off Ramp
        /// </summary>
        /// <param name="authNum">The Off Ramp that is being updated</param>
        /// <param name="username">The Off Ramp username</param>
        /// <param name="password">The Off Ramp password</param>
        public void UpdateOffRampCredentials(long authNum, string username, string password)
        {
            IEISGatewayDataAccess eaw = EISGatewayDataAccessRegistry.Instance.GetService().Create(_dataSourceName);

            // The new password is encrypted before the record is loaded, so a new algorithm id and
            // entropy replace the stored ones together with the value.
            CryptoProperties properties = CryptoHelper.CreateCryptoHelper(_dataSourceName, CryptoContext.EisExternalAuth).Encrypt(password);
            eisexternalauth eisExtAuth = eaw.GetEisExternalCredentialsByID(authNum);

            // Verifies that the record exists before anything is changed, so an unknown authNum
            // does not quietly update nothing.
            MessagingUtilities.VerifyArgumentNotNull(eisExtAuth, nameof(eisexternalauth), authNum);

            if (eisExtAuth != null)
            {
                eisExtAuth.username = username;
                eisExtAuth.encryptedpassword = properties.EncryptedValue;
                eisExtAuth.cryptotype = properties.AlgorithmID.Value;
                eisExtAuth.initvectordata = properties.Entropy;
                // The authenticator type is written again, so a record updated through this class
                // becomes an Off Ramp record.
                eisExtAuth.eisexternalauthtype = (long)_authType;
                eaw.UpdateExistingAuth(eisExtAuth);
            }
        }

        /// <summary>
        /// Returns the username for a given authentication number assuming it is found.
        /// </summary>
        /// <param name="authNum">The unique id for the Off Ramp authentication.</param>
        /// <param name="username">The Off Ramp username.</param>
        /// <returns>Boolean indicating whether the username was found.</returns>
        public bool TryGetUsername(long authNum, out string username)
        {
            // Reads only the username; the password is not decrypted here.
            IEISGatewayDataAccess eaw = EISGatewayDataAccessRegistry.Instance.GetService().Create(_dataSourceName);
            eisexternalauth eisExternalAuth = eaw.GetEisExternalCredentialsByID(authNum);

            if (eisExternalAuth != null)
            {
                username = eisExternalAuth.username;
                return true;
            }

            username = null;
            return false;
        }

        /// <summary>
        /// Attempts to retrieve the credentials for the supplied EIS out ramp.
        /// </summary>
        /// <param name="authNum">The unique identifier for the out ramp's authentication.</param>
        /// <param name="username">The out ramp username.</param>
        /// <param name="password">The out ramp password.</param>
        /// <returns>Boolean indicating whether the credentials were found.</returns>
        public bool TryGetCredentials(long authNum, out string username, out string password)
        {

            IEISGatewayDataAccess eaw = EISGatewayDataAccessRegistry.Instance.GetService().Create(_dataSourceName);
            eisexternalauth eisextauth = eaw.GetEisExternalCredentialsByID(authNum);

            // A missing record returns false with both outputs set to null rather than throwing.
            if (eisextauth == null)
            {
                username = null;
                password = null;
                return false;
            }

            CryptoHelper cryptohelper = CryptoHelper.CreateCryptoHelper(_dataSourceName, CryptoContext.EisExternalAuth);
            // Rebuilds the stored algorithm, cipher text and entropy so decryption uses what the
            // value was encrypted with, not the current default.
            CryptoProperties props = new CryptoProperties
            {
                AlgorithmID = eisextauth.cryptotype,
                EncryptedValue = eisextauth.encryptedpassword,
                Entropy = eisextauth.initvectordata
            };

            username = eisextauth.username;
            password = cryptohelper.Decrypt(props);

            return true;
        }
    }
}
