/*
 * Supplies the GCS user name and password for usage-based billing, with instances obtained per
 * data source through PersistentDataSourceObjects. The constructor loads the credentials once. A
 * single stored row is decrypted, and more than one row throws. With no rows, the two app settings
 * are resolved through ExtractRegistryValue, encrypted, inserted, and used only if the insert
 * succeeds. If neither source supplies them, both properties stay null.
 */
using System;
using System.Linq;
using System.Configuration;

using Meldanix.Core.License;
using Meldanix.Core.Security.CryptoFactory;
using FenteLor;
using Meldanix.Core.Data;

namespace Meldanix.Core.License
{
    public class UbbExternalAuthenticator : EisExternalAuthenticator
    {

        #region Local Properties and Variables

        public static UbbExternalAuthenticator GetExternalEisAuthenticator(string dataSourceName)
        {
            return PersistentDataSourceObjects.GetObject(dataSourceName, dsn => new UbbExternalAuthenticator(dsn));
        }

        /// <summary>
        /// Read when the type is initialized, so changing the setting afterward has no effect on
        /// this process.
        /// </summary>
        private static readonly string _gcsUserName = ConfigurationManager.AppSettings["GCSUserName"];
        private static readonly string _gcsPassword = ConfigurationManager.AppSettings["GCSPassword"];

        public string GcsUserName { get; private set; }
        public string GcsPassword { get; private set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Populates the GcsUserName and GcsPassword with values obtained from the database
        /// </summary>
        private void ObtainGcsCredentials()
        {
            CryptoHelper cryptoHelper = CryptoHelper.CreateCryptoHelper(_dataSourceName, Meldanix.CryptoContext.Product);
            IEISGatewayDataAccess da = EISGatewayDataAccessRegistry.Instance.GetService().Create(_dataSourceName);

            var creds = da.GetEisExternalCredentials((long) _authType);

            if (creds != null && creds.Count > 1)
           {
                throw new Exception(string.Format("More than one set of credentials found for external authenticator '{0}'", _authType.ToString()));
            }
            else if (creds.Count == 1)
            {
                var row = creds[0];
                // Decryption uses the algorithm id, ciphertext and entropy stored together in the
                // row.
                CryptoProperties cryptoProperties = new CryptoProperties
                {
                    AlgorithmID = row.cryptotype,
                    EncryptedValue = row.encryptedpassword,
                    Entropy = row.initvectordata
                };

                GcsPassword = cryptoHelper.Decrypt(cryptoProperties);
                GcsUserName = row.username;
            }
            else if (!string.IsNullOrEmpty(_gcsUserName) && !string.IsNullOrEmpty(_gcsPassword))
            {
                // Reached only when both settings are non-empty; each is resolved through
                // ExtractRegistryValue before it is encrypted.
                string username = LicenseMeterUtility.ExtractRegistryValue(_gcsUserName);
                string password = LicenseMeterUtility.ExtractRegistryValue(_gcsPassword);

                // Store the values into the database if they can from the registry if they can be obtained
                var encryptedPasswordProperties = cryptoHelper.Encrypt(password);
                var eisexternalauth = new eisexternalauth
                {
                    username = username,
                    encryptedpassword = encryptedPasswordProperties.EncryptedValue,
                    cryptotype = encryptedPasswordProperties.AlgorithmID.Value,
                    eisexternalauthtype = (long) _authType,
                    initvectordata = encryptedPasswordProperties.Entropy
                };

                // When the insert reports failure, the resolved values are not kept and both
                // properties stay null.
                if (da.InsertEisexternalAuth(eisexternalauth))
                {
                    GcsUserName = username;
                    GcsPassword = password;
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Private so instances come only from GetExternalEisAuthenticator; construction does
        /// database work and can throw.
        /// </summary>
        private UbbExternalAuthenticator(string dataSourceName)
            : base(dataSourceName, AuthenticatorType.UsageBasedBilling)
        {
            ObtainGcsCredentials();
        }

        #endregion
    }
}
