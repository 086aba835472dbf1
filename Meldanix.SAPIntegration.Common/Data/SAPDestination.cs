using Schema = FenteLor;
using System;
using System.Configuration;
using System.Security;

using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data;

namespace Meldanix.SAPIntegration.Common.Data
{
    public class SAPDestination : IDisposable
    {
        /// <summary>
        /// Static and public: the parameterless constructor sets it from app settings, and the
        /// value then applies to every destination in the process.
        /// </summary>
        public static bool _UppercasePasswords = false;
        /// <summary>
        /// Read once when the type is first used; later changes to app settings are not picked up.
        /// </summary>
        private static readonly string _dataSourceName = ConfigurationManager.AppSettings["dmsDataSource"];

        private Schema.sapdestination dataObject;
        private SecureString _decryptedPassword;
        private bool _disposed;

        public enum DestinationType
        {
            Direct = 0,
            Load_Balanced = 1,
            HTTP = 2,
            Basic = 3,
            LoadBalance = 4,
            RFC = 5,
            WebService = 6,
            LoadBalanced = Load_Balanced,
            RFCApplication_Server = Direct,
            RFCMessage_Server = Load_Balanced,
            XI = WebService,
            SNCRFC = 7,
        }

        [Flags]
        public enum DestinationOptions : ulong
        {
            HTTPS = 1ul,
        }

        public SAPDestination()
        {
            this.dataObject = new Schema.sapdestination();
            if (ConfigurationManager.AppSettings["ForceUppercasePassword"] != null)
            {
                _UppercasePasswords = Convert.ToBoolean(ConfigurationManager.AppSettings["ForceUppercasePassword"]);
            }
        }


        /// <summary>
        /// Throws InvalidCastException unless obj is a Schema.sapdestination. This path does not
        /// reread ForceUppercasePassword.
        /// </summary>
        public SAPDestination(DataObject obj)
        {
            this.dataObject = (Schema.sapdestination) obj;
        }

        /// <summary>
        ///  The ID of this item. 
        /// </summary>
        public long ID
        {
            get { return dataObject.destinationnum; }
            set { dataObject.destinationnum = value; }
        }

        /// <summary>
		/// The Name of the item.  It's user friendly
		/// name.
		/// </summary>
		public string Name
		{
			get{ return dataObject.destinationname; }
			set{ dataObject.destinationname = value; }
		}
		
		// Logon Properties
		/// <summary>
		/// SAP Client
		/// </summary>
		public string Client
		{
			get{ return dataObject.client; }
			set{ dataObject.client = value; }
		}

		/// <summary>
		/// SAP Username used to connect.
		/// </summary>
		public string User
		{
			get{ return dataObject.sapusername; }
			set{ dataObject.sapusername = value; }
		}

        internal Schema.sapdestination DataObject
        {
            get { return dataObject; }
            set { dataObject = value; }
        }

        /// <summary>
        /// SAP Password used to connect.
        /// </summary>
        /// <remarks>
        /// Note: in most cases you shouldn't use this but set it.  This method is useful in passing the value around in the 
        /// cases where its required (test values, etc).
        /// </remarks>
        public virtual SecureString DecryptedPassword
        {
            // The stored value is decrypted lazily and then cached. An empty cached value forces
            // it to be decrypted again.
            get 
            { 
                if ((_decryptedPassword == null) || (_decryptedPassword.Length == 0))
                {
                    if (this.dataObject.passwordval != null)
                    {
                        var crypt = CryptoHelper.CreateCryptoHelper(_dataSourceName, CryptoContext.ConnectionString);
                        var cryptoProperties = new CryptoProperties();
                        cryptoProperties.EncryptedValue = this.dataObject.passwordval;
                        // The same IV/entropy and algorithm saved at encryption time must be
                        // passed back here, or decryption fails.
                        cryptoProperties.Entropy = this.dataObject.initvectordata;
                        cryptoProperties.AlgorithmID = this.dataObject.cryptotype;

                        _decryptedPassword = ALUtils.ConvertToSecureString(crypt.Decrypt(cryptoProperties));
                    }
                }

                // Runs on every read, after the cached value is set, so the cached password is
                // itself converted to upper case.
                if (_UppercasePasswords)
                {
                    _decryptedPassword = ALUtils.ConvertToSecureString(ALUtils.ConvertToUpperCaseString(_decryptedPassword));
                }
                return _decryptedPassword;
            }
            // The stored ciphertext, algorithm and entropy are all replaced together; they must
            // stay a matched set.
            set 
            {
                _decryptedPassword = value;

                var crypt = CryptoHelper.CreateCryptoHelper(_dataSourceName, CryptoContext.ConnectionString);
                CryptoProperties cryptoProperties = crypt.Encrypt(ALUtils.ConvertToString(_decryptedPassword));
                this.dataObject.passwordval = cryptoProperties.EncryptedValue;
                this.dataObject.cryptotype = (long) cryptoProperties.AlgorithmID;
                this.dataObject.initvectordata = cryptoProperties.Entropy;
            }
        }

		/// <summary>
		/// SAP Language.
		/// </summary>
		public string Language
		{
			get{ return dataObject.langaugeid; }
			set{ dataObject.langaugeid = value; }
		}

		/// <summary>
		/// Gets or sets the computer value used by SAP to connect.
		/// </summary>
		/// <remarks>
		/// This is the SAP "hostname" needed for INITI configuration.
		/// </remarks>
		public string HostName
		{
			get{ return dataObject.saphostname; }
			set{ dataObject.saphostname = value; }
		}

		/// <summary>
		/// Gets or sets the numeric system ID (ie 00, 01) to use with this server.
		/// </summary>
		/// <remarks>
		/// This is the SAP "SAPSYSNO" needed for INITI configuration.
		/// </remarks>
		public string System
		{
			get{ return dataObject.systemnum; }
			set{ dataObject.systemnum = value; }
		}

		/// <summary>
		/// Gets or sets the name of the SAP RFC gateway host.
		/// </summary>
		/// <remarks>
		/// This is the SAP "GWHOST" needed for INITI configuration.
		/// </remarks>
		public string GatewayHost
		{
			get{ return dataObject.gatewayhost; }
			set{ dataObject.gatewayhost = value; }
		}

		/// <summary>
		/// Gets or sets the service string to connect directly to an SAP RFC gateway
		/// </summary>
		/// <remarks>
		/// Note: in cases where the RFC gateway service is defined via a service name, 
		/// take the numeric equivelant of the service name, use that here and in DEFAULT.CFG.
		/// Service name isn't supported under INITI when talking directly to the gateway.
		/// This is the SAP "GWSERV" needed for INITI configuration.
		/// </remarks>
		public string GatewayService
		{
			get{ return dataObject.gatewayservice; }
			set{ dataObject.gatewayservice = value; }
		}

		/// <summary>
		/// The Sender ID that is unique to this repository/destination.
		/// </summary>
		public string SenderID
		{
			get{ return dataObject.senderid; }
			set{ dataObject.senderid = value; }
		}

		public DestinationType Type
		{
			get{ return (DestinationType)dataObject.destinationtype; }
			set{ dataObject.destinationtype = Convert.ToInt64(value); }
		}

		/// <summary>
		/// Gets or sets the options for this destination.
		/// </summary>
		/// <remarks>
		/// You can control specific options like secure connections (SNC) via passing in the various flags
		/// defined by <see cref="SAPDestination.DestinationOptions"/>
		/// </remarks>
		public DestinationOptions Options
		{
			get{ return (DestinationOptions)dataObject.flags; }
			// Replaces the stored flags with the given value.
			set{ dataObject.flags = Convert.ToInt64(value); }
		}

		/// <summary>
		/// Indicates if this destination should use HTTPS to communicate with SAP
		/// </summary>
		public bool HTTPS
		{
			get{ return IsOn(DestinationOptions.HTTPS); }
			// Sets the HTTPS flag for true and clears it for false.
			set{ dataObject.flags = value ? (dataObject.flags | (long)DestinationOptions.HTTPS) : (dataObject.flags & ~(long)DestinationOptions.HTTPS); }
		}

		/// <summary>
		/// Toggles a specific option for this destination.
		/// </summary>
		public void ToggleOption(DestinationOptions option)
		{
			// Options replaces the stored flags, so only the given option is flipped.
			this.Options = this.Options ^ option;
		}

		/// <summary>
		/// Gets wheather a specific option is turned on.
		/// </summary>
		public bool IsOn(DestinationOptions option)
		{
			return ((this.Options & option) == option);
		}

		/// <summary>
		/// Gets the target SAP system for a load-balanced destination.
		/// </summary>
		public string TargetSystem
		{
			get{ return dataObject.targetsystem; }
			set{ dataObject.targetsystem = value; }
		}

		/// <summary>
		/// Gets the SAP message server for a load-balanced destination.
		/// </summary>
		public string MessageServer
		{
			get{ return dataObject.messageserver; }
			set{ dataObject.messageserver = value; }
		}

		/// <summary>
		/// Gets the SAP logon group for a load-balanced destination.
		/// </summary>
		public string LoginGroup
		{
			get{ return dataObject.logingroup; }
			set{ dataObject.logingroup = value; }
		}

		public long CryptoType
		{
			get{ return dataObject.cryptotype; }
			private set{ dataObject.cryptotype = value; }
		}

		public string IV
		{
			get{ return dataObject.initvectordata; }
			private set{ dataObject.initvectordata = value; }
		}

		#region IDisposable Members
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only marks the object as disposed; the cached password SecureString is not released
		/// here.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this._disposed)
			{
				this._disposed = true;
			}
		}

		#endregion
	}
}
