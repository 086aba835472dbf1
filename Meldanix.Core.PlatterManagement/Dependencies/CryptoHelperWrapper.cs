/*
 * Adapts platter management encryption to the core CryptoHelper of one data source and crypto
 * context. It copies the algorithm ID, entropy and encrypted value between the platter management
 * property type and the core one, in both directions.
 */
using System;

using Meldanix.Core.Security.CryptoFactory;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
    /// <summary>
    /// Platter management encryption over the core CryptoHelper of the data source; each
    /// CryptoContextPM stands for the CryptoContext of the same name.
    /// </summary>
    internal class CryptoHelperWrapper : Meldanix.PlatterManagement.Dependencies.ICryptoHelper
    {
        private readonly CryptoHelper _helper;

        internal CryptoHelperWrapper(string dataSourceName, CryptoContextPM context)
        {
            // The context is converted by name, not by numeric value, so Enum.Parse throws
            // ArgumentException when CryptoContext has no member with the CryptoContextPM name.
            _helper = CryptoHelper.CreateCryptoHelper(dataSourceName, (CryptoContext)Enum.Parse(typeof(CryptoContext), context.ToString()));
        }

        public string Decrypt(CryptoPropertiesPM properties)
        {
            return _helper.Decrypt(new CryptoProperties
            {
                AlgorithmID = properties.AlgorithmID,
                Entropy = properties.Entropy,
                EncryptedValue = properties.EncryptedValue
            });
        }

        public CryptoPropertiesPM Encrypt(string plainText)
        {
            CryptoProperties properties = _helper.Encrypt(plainText);
            // All three core fields are carried back, so the result can later be passed to
            // Decrypt.
            return new CryptoPropertiesPM(properties.AlgorithmID, properties.Entropy, properties.EncryptedValue);
        }
    }
}
