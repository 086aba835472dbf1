/*
 * Exposes one rmwsdlinfo row of a data source as read-only web service configuration. That covers
 * IDs, the service location, the metadata protocol, endpoint and timeout settings, and the
 * selected contract, method and endpoint. The boolean settings are separate bits of the flags
 * column tested with FlagUtility. The configuration XML lives in a separate blob that is read on
 * first request and then kept in the instance. The password is stored encrypted and decrypted on
 * demand through the data source's server crypto context.
 */
using Schema = FenteLor;
using System.IO;
using System.Text;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.Security.CryptoFactory;
using static Meldanix.Workflow.Tasks.Actions.CallWCFService.TaskConfiguration;

namespace Meldanix.WorkView.Core
{
    // ReSharper disable once CheckNamespace - public class
    public class WsdlInfo : BasicDataObjectContainer<Schema.rmwsdlinfo>, IWsdlInfo, ICoreObjectIndexedById
    {
        /// <summary>
        /// Null or empty counts as not yet loaded, so an empty blob is read again on every call.
        /// </summary>
        private string _configurationXml;

        public WsdlInfo(string dataSourceName, Schema.rmwsdlinfo dObj) : base(dObj)
        {
            DataSourceName = dataSourceName;
        }


        public string DataSourceName { get; private set; }

        public long ID
        {
            get { return DataObject.wsdlconfigid; }
        }

        public long BaseConfigID
        {
            get { return DataObject.baseconfigid; }
        }

        public ObjectType ObjectType
        {
            // Casts the stored number without a range check, so an undefined value comes through
            // as a raw enum value.
            get { return (ObjectType) DataObject.objecttype; }
        }

        public long ObjectID
        {
            get { return DataObject.objectid; }
        }

        public long ServiceLocationID
        {
            get { return DataObject.servicelocationid; }
        }

        public string ServiceLocation
        {
            get { return DataObject.servicelocation; }
        }

        public string WSDLUsername
        {
            get { return DataObject.wsdlusername; }
        }

        public ServiceMetadataProtocol MetaDataProtocol
        {
            get { return (ServiceMetadataProtocol) DataObject.metadataprotocol; }
        }

        public string CustomEndPoint
        {
            get { return DataObject.customendpoint; }
        }
        public long RequestTimeout
        {
            get { return DataObject.requesttimeout; }
        }

        public string SelectedContract
        {
            get { return DataObject.selectedcontract; }
        }

        public string SelectedMethod
        {
            get { return DataObject.selectedmethod; }
        }

        public string SelectedEndPoint
        {
            get { return DataObject.selectedendpoint; }
        }

        public string RMDescription
        {
            get { return DataObject.rmdescription; }
        }

        public bool UseAuthentication
        {
            // Each flag is tested on its own, so any combination of these settings can be true at
            // once.
            get { return FlagUtility.IsFlagSet<WSDLFlags>(DataObject.flags, WSDLFlags.UseAuthentication); }
        }

        public bool UseRequestTimeout
        {
            get { return FlagUtility.IsFlagSet<WSDLFlags>(DataObject.flags, WSDLFlags.UseRequestTimeout); }
        }

        public bool UseCustomEndPoint
        {
            get { return FlagUtility.IsFlagSet<WSDLFlags>(DataObject.flags, WSDLFlags.UseCustomEndPoint); }
        }

        public bool OverrideBaseAuthenticationSettings
        {
            get { return FlagUtility.IsFlagSet<WSDLFlags>(DataObject.flags, WSDLFlags.OverrideBaseAuthentication); }
        }

        public bool OverrideBaseCustomEndPointSettings
        {
            get { return FlagUtility.IsFlagSet<WSDLFlags>(DataObject.flags, WSDLFlags.OverrideBaseCustomEndPoint); }
        }

        public bool OverrideBaseRequestTimeOutSettings
        {
            get { return FlagUtility.IsFlagSet<WSDLFlags>(DataObject.flags, WSDLFlags.OverrideBaseRequestTimeOut); }
        }

        public long Obblobnum
        {
            get { return DataObject.obblobnum; }
        }
        public string GetConfigurationXMLString(string datasourceName)
        {
            // The first successful read is kept. Later calls return it whatever datasourceName
            // they pass.
            if (string.IsNullOrEmpty(_configurationXml))
            {
                // Reads from the datasourceName argument, not the DataSourceName property, and
                // decodes the blob as UTF-8.
                using (Stream blob = BlobAccess<Schema.rmwsdlinfoblob>.ReadBlob(datasourceName, Obblobnum))
                {
                    using (StreamReader sr = new StreamReader(blob, Encoding.UTF8))
                    {
                        _configurationXml = sr.ReadToEnd();
                    }
                }
            }
            return _configurationXml;
        }

        public string GetPlainTextPassword()
        {
            // An empty stored password returns an empty string without touching the crypto helper.
            if (string.IsNullOrEmpty(DataObject.wsdlpassword))
            {
                return string.Empty;
            }
            CryptoProperties cryptoProps = new CryptoProperties();
            cryptoProps.EncryptedValue = DataObject.wsdlpassword;
            cryptoProps.Entropy = DataObject.initvectordata;
            // Decryption needs all three stored parts: the ciphertext, the entropy from
            // initvectordata, and the algorithm from cryptotype.
            cryptoProps.AlgorithmID = DataObject.cryptotype;

            CryptoContext context = CryptoContext.Server;

            // Uses the server crypto context of the data source this object was created for.
            CryptoHelper crypto = CryptoHelper.CreateCryptoHelper(DataSourceName, context);
            return crypto.Decrypt(cryptoProps);
        }
    }
}
