namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
    using Meldanix.Common.Core;
    using Meldanix.PlatterManagement.DataObjects;
    using Meldanix.PlatterManagement.Dependencies;

    /// <summary>
    /// Extension methods not available in any other files
    /// </summary>
    /// <remarks>CurrentVersion: 14.1.0</remarks>
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Returns the unencrypted access key based on the type of encryption used
        /// </summary>
        public static string GetAccessKey(this S3Provider provider, IPMSessionContext context)
        {
            // The helper is chosen by the access-key crypto context, so the secret-key context
            // must not be reused here.
            var s3CryptoHelper = context.Factory.GetCryptoHelper(CryptoContextPM.s3provider_accesskey);

            var s3CryptoProperties = new CryptoPropertiesPM
            {
                AlgorithmID = (long)provider.CryptoType,
                EncryptedValue = provider.EncryptedAccessKey
            };

            // The IV is constant for everything. We really only need the initial value for when we are doing upload/download
            // of Object Storage platters. If this was for some other use case, we'd need a per-value IV stored with the encrypted value, and
            // would have this constant IV for all other cases. Passing all zeroes also insures that the encrypted value returned by DataWhse
            // is the same as the value returned when we do it this way.
            if (provider.CryptoType == S3ProviderEncryptionType.Unknown)
            {
                // Providers of type Unknown carry no stored IV, so a fixed IV is supplied in its
                // place; any other type must have provider.IV set.
                s3CryptoProperties.Entropy = "AAAAAAAAAAAAAAAAAAAAAA==";
            }
            else
            {
                s3CryptoProperties.Entropy = provider.IV;
            }

            // AlgorithmID comes from the provider's stored CryptoType, so keys written under an
            // older type still decrypt with that type.
            return s3CryptoHelper.Decrypt(s3CryptoProperties);
        }

        /// <summary>
        /// Sets the provider with an encrypted version of the access key
        /// </summary>
        public static void SetAccessKey(this S3Provider provider, IPMSessionContext context, string plainText)
        {
            // Encrypt picks the current algorithm, but only EncryptedValue is written back;
            // CryptoType and IV on the provider are left as they were.
            var s3CryptoHelper = context.Factory.GetCryptoHelper(CryptoContextPM.s3provider_accesskey);

            // We'll always use the current encryption type
            provider.EncryptedAccessKey = s3CryptoHelper.Encrypt(plainText).EncryptedValue;
        }

        /// <summary>
        /// Returns the unencrypted secret key based on the type of encryption used
        /// </summary>
        public static string GetSecretKey(this S3Provider provider, IPMSessionContext context)
        {
            // Same steps as GetAccessKey, but under the secret-key crypto context; a value
            // encrypted under one context is decrypted only under that context.
            var s3CryptoHelper = context.Factory.GetCryptoHelper(CryptoContextPM.s3provider_secretkey);

            var s3CryptoProperties = new CryptoPropertiesPM
            {
                AlgorithmID = (long)provider.CryptoType,
                EncryptedValue = provider.EncryptedSecretKey
            };

            // The IV is constant for everything. We really only need the initial value for when we are doing upload/download
            // of Object Storage platters. If this was for some other use case, we'd need a per-value IV stored with the encrypted value, and
            // would have this constant IV for all other cases. Passing all zeroes also insures that the encrypted value returned by DataWhse
            // is the same as the value returned when we do it this way.
            if (provider.CryptoType == S3ProviderEncryptionType.Unknown)
            {
                s3CryptoProperties.Entropy = "AAAAAAAAAAAAAAAAAAAAAA==";
            }
            else
            {
                s3CryptoProperties.Entropy = provider.IV;
            }

            return s3CryptoHelper.Decrypt(s3CryptoProperties);
        }

        /// <summary>
        /// Mirrors SetAccessKey: only EncryptedSecretKey changes, while the provider's CryptoType
        /// and IV stay as they were.
        /// </summary>
        public static void SetSecretKey(this S3Provider provider, IPMSessionContext context, string plainText)
        {
            var s3CryptoHelper = context.Factory.GetCryptoHelper(CryptoContextPM.s3provider_secretkey);

            // We'll always use the current encryption type
            provider.EncryptedSecretKey = s3CryptoHelper.Encrypt(plainText).EncryptedValue;
        }
    }
}
