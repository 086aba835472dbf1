/*
 * Wraps one webintegrationsettings data record and exposes its columns as typed properties;
 * setters write straight back to that record. Three secret values are read-only here: the client
 * secret, the mail account password and the private key. Each is decrypted on every read when its
 * stored crypto type is nonzero, using a crypto helper built from DataSourceName and a context
 * specific to that value. DataSourceName lives in a plain field, not in the record, so it needs
 * setting before any encrypted value is read.
 */
using Meldanix.Core.Data;
using Meldanix.Core;
using Meldanix.Core.Security;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Common.Core.WebIntegrations
{
    public sealed class WebIntegrationSettings : DataObjectContainer<webintegrationsettings>, IDatasourceState
    {
        /// <summary>
        /// Maps to the record's webintsettingsnum column.
        /// </summary>
        public long ID
        {
            get
            {
                return base.dataObject.webintsettingsnum;
            }
            set
            {
                base.dataObject.webintsettingsnum = value;
            }
        }

        public long ServiceType
        {
            get
            {
                return base.dataObject.servicetype;
            }
            set
            {
                base.dataObject.servicetype = value;
            }
        }

        /// <summary>
        /// IntegrationType is the key that GetWebIntegrationSetting matches on.
        /// </summary>
        public long IntegrationType
        {
            get
            {
                return base.dataObject.integrationtype;
            }
            set
            {
                base.dataObject.integrationtype = value;
            }
        }

        public string ClientID
        {
            get
            {
                return base.dataObject.clientid;
            }
            set
            {
                base.dataObject.clientid = value;
            }
        }

        /// <summary>
        /// Decrypts on every read, and nothing is cached. A crypto type of 0 means the column holds
        /// the secret as is, so it is returned unchanged. Any other value is passed as the
        /// algorithm ID, with the record's secret init vector as entropy.
        /// </summary>
        public string ClientSecret
        {
            get
            {
                if (base.dataObject.secretcryptotype != 0)
                {
                    CryptoProperties cryptoProperties = new CryptoProperties();
                    cryptoProperties.EncryptedValue = base.dataObject.clientsecret;
                    cryptoProperties.AlgorithmID = new long?(base.dataObject.secretcryptotype);
                    cryptoProperties.Entropy = base.dataObject.secretinitvectordata;
                    ICryptoHelper cryptoHelper = CryptoHelper.CreateCryptoHelper(DataSourceName, CryptoContext.WebIntegrationClientSecret);
                    return cryptoHelper.Decrypt(cryptoProperties);
                }
                return base.dataObject.clientsecret;
            }
        }

        public string ServerURL
        {
            get
            {
                return base.dataObject.serverurl;
            }
            set
            {
                base.dataObject.serverurl = value;
            }
        }

        public long AuthenticationType
        {
            get
            {
                return base.dataObject.authenticationtype;
            }
            set
            {
                base.dataObject.authenticationtype = value;
            }
        }
        public string MailAccountUserName
        {
            get
            {
                return base.dataObject.mailacctusername;
            }
            set
            {
                base.dataObject.mailacctusername = value;
            }
        }
        /// <summary>
        /// Same scheme as ClientSecret, but on the cryptotype and initvectordata columns and with
        /// the mail-password crypto context, so each secret is decrypted under its own context.
        /// </summary>
        public string MailAccountPassword
        {
            get
            {
                if (base.dataObject.cryptotype != 0)
                {
                    CryptoProperties cryptoProperties = new CryptoProperties();
                    cryptoProperties.EncryptedValue = base.dataObject.mailacctpassword;
                    cryptoProperties.AlgorithmID = new long?(base.dataObject.cryptotype);
                    cryptoProperties.Entropy = base.dataObject.initvectordata;
                    ICryptoHelper cryptoHelper = CryptoHelper.CreateCryptoHelper(DataSourceName, CryptoContext.WebIntegrationMailAccountPassword);
                    return cryptoHelper.Decrypt(cryptoProperties);
                }
                return base.dataObject.mailacctpassword;
            }
        }

        /// <summary>
        /// Not part of the stored record; it only selects the data source whose crypto helper
        /// decrypts the secret properties.
        /// </summary>
        private string _dataSourceName;
        public string DataSourceName { get => _dataSourceName; set => _dataSourceName = value; }

        public string RedirectUri
        {
            get
            {
                return base.dataObject.redirecturi;
            }
            set
            {
                base.dataObject.redirecturi = value;
            }
        }

        /// <summary>
        /// Uses its own crypto type and init vector columns; when privatekeycryptotype is 0, the
        /// stored privatekeytext is returned as is.
        /// </summary>
        public string PrivateKey
        {
            get
            {
                if (base.dataObject.privatekeycryptotype != 0)
                {
                    CryptoProperties cryptoProperties = new CryptoProperties();
                    cryptoProperties.EncryptedValue = base.dataObject.privatekeytext;
                    cryptoProperties.AlgorithmID = new long?(base.dataObject.privatekeycryptotype);
                    cryptoProperties.Entropy = base.dataObject.privatekeyinitvectordata;
                    ICryptoHelper cryptoHelper = CryptoHelper.CreateCryptoHelper(DataSourceName, CryptoContext.WebIntegrationPrivateKey);
                    return cryptoHelper.Decrypt(cryptoProperties);
                }
                return base.dataObject.privatekeytext;
            }
        }
    }
}
