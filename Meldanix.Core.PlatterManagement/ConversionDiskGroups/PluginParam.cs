/*
 * Presents a tpcfpluginparam row as an IPluginParam. The name is stored as-is, but the value stays
 * encrypted in the row. Each read of ParamValue builds a crypto helper for the data source and the
 * TPCFParams context and decrypts with the row's algorithm id, ciphertext and entropy. Each write
 * encrypts the same way.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.ConversionFrameworkPluginInterface;
using FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class PluginParam : IPluginParam
    {
        private readonly string _dataSourceName;

        internal tpcfpluginparam DataObject { get; set; }

        internal PluginParam(string dataSourceName, tpcfpluginparam dataObject)
        {
            DataObject = dataObject;
            _dataSourceName = dataSourceName;
        }

        public string ParamName
        {
            get
            {
                return DataObject.tpcfparamname;
            }
            set
            {
                DataObject.tpcfparamname = value;
            }
        }

        public string ParamValue
        {
            get { return GetParamValue(); }
            set { SetParamValue(value); }
        }

        private string GetParamValue()
        {
            CryptoProperties crypto = new CryptoProperties
            {
                AlgorithmID = DataObject.cryptotype,
                EncryptedValue = DataObject.tpcfparamvalue,
                Entropy = DataObject.initvectordata
            };

            return CryptoHelper.CreateCryptoHelper(_dataSourceName, CryptoContext.TPCFParams).Decrypt(crypto);
        }

        /// <summary>
        /// Entropy, ciphertext and algorithm id are all taken from the same Encrypt result, so the
        /// next GetParamValue decrypts with matching inputs.
        /// </summary>
        private void SetParamValue(string value)
        {
            var crypto = CryptoHelper.CreateCryptoHelper(_dataSourceName, CryptoContext.TPCFParams).Encrypt(value);

            DataObject.initvectordata = crypto.Entropy;
            DataObject.tpcfparamvalue = crypto.EncryptedValue;
            DataObject.cryptotype = crypto.AlgorithmID.Value;
        }
    }
}
