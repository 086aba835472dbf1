using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Net.Mime;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.ExtensionMethods;
using Meldanix.Core.Distribution.Data;


namespace Meldanix.Core.Distribution
{
    /// <summary>
    /// Container for the email distribution service settings.
    /// </summary>
    public class DistributionServiceSettings : DataObjectContainer<distributionsvcsettings>
    {
        #region Public Members
        /// <summary>
        /// The default maximum recipients for distribution service
        /// </summary>
        public const int DEFAULT_MAX_RECIPIENTS = 250;
        #endregion
        #region Fields
        private const long MIN_POLLING_PERIOD = 1;
        /// <summary>
        /// MIN_POLLING_PERIOD * 60 * 24 is 1440, the number of minutes in one day, so the polling
        /// interval ranges from 1 to 1440 minutes.
        /// </summary>
        private const long MAX_POLLING_PERIOD = MIN_POLLING_PERIOD * 60 * 24;    // one day
        /// <summary>
        /// Caches the clamped polling interval. It stays null until the getter first reads the
        /// stored value, and the setter always refreshes it.
        /// </summary>
        private long? _pollingInterval = null;
        #endregion

        #region Ctor
        /// <summary>
        /// Default constructor
        /// </summary>
        public DistributionServiceSettings()
        {
        }
        #endregion

        #region Public properties
        public Int64 ID
        {
            get { return dataObject.settingid; }
            set { dataObject.settingid = value; }
        }

        public Int64 TempCacheNum
        {
            get { return dataObject.tempcachenum; }
            set { dataObject.tempcachenum = value; }
        }

        /// <summary>
        /// Read-only here. The AddOverlay and AddNotes setters change individual bits of this same
        /// field, so any other bits are left as they were.
        /// </summary>
        public Int64 Flags
        {
            get { return dataObject.flags; }
        }

        public Int64 MaxRetries
        {
            get { return dataObject.maxretries; }
            set { dataObject.maxretries = value; }
        }

        public Int64 MaxRecipients
        {
            get { return dataObject.maxrecips; }
            // A negative value is stored as 0. Callers that need an unlimited count should
            // therefore pass 0, not a negative number.
            set
            {
                //this should never be negative since this indicates
                // infinite recipients.
                if (value < 0)
                    this.dataObject.maxrecips = 0;
                else
                    dataObject.maxrecips = value;
            }
        }


        /// <summary>
        /// Gets or sets the mail server address.
        /// </summary>
        /// <value>The mail server address.</value>
        public String ServerAddress
        {
            get { return dataObject.serveraddress; }
            set { dataObject.serveraddress = value; }
        }

        /// <summary>
        /// Gets or sets the server port number.
        /// </summary>
        public Int64 PortNumber
        {
            get { return dataObject.portnum; }
            set { dataObject.portnum = value; }
        }

        /// <summary>
        /// Gets or sets the type of mail server.
        /// </summary>
        /// <value>The type of server.</value>
        public ServerType ServerType
        {
            get { return (ServerType)dataObject.servertype; }
            set { dataObject.servertype = (long)value; }
        }

        /// <summary>
        /// UseSSL and UseAuthentication have no setter in this class; they are read from the stored
        /// flags field.
        /// </summary>
        public Boolean UseSSL
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, DistributionServiceFlags.UseSSL); }
        }


        public Boolean UseAuthentication
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, DistributionServiceFlags.UseAuthentication); }
        }

        /// <summary>
        /// Gets the mail account username.
        /// </summary>
        /// <value>The mail name.</value>
        public String MailAccountUsername
        {
            get { return dataObject.mailacctusername; }
        }

        /// <summary>
        /// Gets the mail account password.
        /// </summary>
        /// <value>The mail password.</value>
        public String MailAccountPassword
        {
            get { return dataObject.mailacctpassword; }
        }

        /// <summary>
        /// Gets or sets the encryption version.
        /// </summary>
        public Int64 EncryptionVersion
        {
            get { return dataObject.encryptionversion; }
            set { dataObject.encryptionversion = value; }
        }

        /// <summary>
        /// Gets a System.Net.Mail.MailAddress object containing the sender display name and the sender email address.
        /// </summary>
        public MailAddress SenderEmailAddress
        {
            // Returns null unless both the user part and the domain part are non-empty. The
            // MailAddress constructor can still throw if the combined string is not a valid
            // address.
            get
            {
                if (StringUtils.IsNotNullOrEmpty(SenderDomainPart) && StringUtils.IsNotNullOrEmpty(SenderUserPart))
                {
                    return new MailAddress(SenderUserPart + "@" + SenderDomainPart, SenderDisplayName);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the sender email address user part.
        /// </summary>
        public String SenderUserPart
        {
            get { return dataObject.emailuserpart; }
            set { dataObject.emailuserpart = value; }
        }

        /// <summary>
        /// Gets or sets the sender email address domain part.
        /// </summary>
        public String SenderDomainPart
        {
            get { return dataObject.domain; }
            set { dataObject.domain = value; }
        }
        /// <summary>
        /// Gets or sets the sender display name.
        /// </summary>
        public String SenderDisplayName
        {
            get { return dataObject.emaildisplayname; }
            set { dataObject.emaildisplayname = value; }
        }

        /// <summary>
        /// Gets or sets the transfer encoding used for EML content.
        /// </summary>
        public TransferEncoding EMLTransferEncoding
        {
            // The stored number is cast straight to the enum. A value outside TransferEncoding's
            // members is returned as is and is not rejected.
            get { return (TransferEncoding)dataObject.emltransferencoding; }
            set { dataObject.emltransferencoding = (long)value; }
        }

        /// <summary>
        /// Gets or sets whether or not to add an annotations image to the distributed image.
        /// </summary>
        public bool AddOverlay
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, DistributionServiceFlags.AddOverlay); }
            set { dataObject.flags = FlagUtility.SetFlag(dataObject.flags, DistributionServiceFlags.AddOverlay, value); }
        }

        /// <summary>
        /// Gets or sets whether or not to add notes to the distributed document.
        /// </summary>
        public bool AddNotes
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, DistributionServiceFlags.AddNotes); }
            set { dataObject.flags = FlagUtility.SetFlag(dataObject.flags, DistributionServiceFlags.AddNotes, value); }
        }

        /// <summary>
        /// The frequency that the service polls for distribution requests. 
        /// This intentionally does not use the constructor; this way we can
        /// read from the DB in this class.
        /// </summary>
        /// <remarks>
        /// This value is in minutes.
        /// </remarks>
        public Int64 PollingInverval
        {
            get
            {
                // The stored period is clamped to 1..1440 on first read and then cached. For
                // example, a stored 0 reads as 1 and a stored 5000 reads as 1440. Later changes
                // made directly to the data object are not seen after that.
                if (!_pollingInterval.HasValue)
                    _pollingInterval = dataObject.pollingperiod.Clamp(MIN_POLLING_PERIOD, MAX_POLLING_PERIOD);
                return _pollingInterval.Value;
            }
            set
            {
                // The value is clamped before it is stored, so the database never receives a value
                // outside 1..1440, and the cache always matches what was stored.
                dataObject.pollingperiod = ((Int64)value).Clamp(MIN_POLLING_PERIOD, MAX_POLLING_PERIOD);
                _pollingInterval = dataObject.pollingperiod;
            }
        }


        /// <summary>
        /// A list of configurable file type overrides.
        /// </summary>
        public List<EmailFileTypeOverride> FileTypeOverrides { get; set; }

        #endregion

        #region Public methods
        private static DistributionServiceSettings loadDistributionServiceSettings(string dataSource)
        {
            return DistributionDataAccessRegistry.Instance.GetService().Create(dataSource).GetDistributionServiceSettings();
        }

        /// <summary>
        /// Loads distribution service settings for DistributionServices.
        /// </summary>
        public static DistributionServiceSettings GetDistributionServiceSettings(string dataSource)
        {
            // Results are cached per data source under the DistributionServiceSettings key. Call
            // DropCache after Update or Store so the next Get reloads the values.
            return CoreUtility.GetDatasourceCollection(dataSource, loadDistributionServiceSettings, CacheKey.DistributionServiceSettings);
        }

        /// <summary>
        /// Writes to the data layer only and does not touch the cached instance that
        /// GetDistributionServiceSettings returns.
        /// </summary>
        public static void UpdateDistributionServiceSettings(DistributionServiceSettings settings, string dataSource)
        {
            DistributionDataAccessRegistry.Instance.GetService().Create(dataSource).UpdateDistributionServiceSettings(settings);
        }

        public static void StoreDistributionServiceSettings(DistributionServiceSettings settings, string dataSource)
        {
            DistributionDataAccessRegistry.Instance.GetService().Create(dataSource).StoreDistributionServiceSettings(settings);
        }

        public static void DropCache(string dataSource)
        {
            CoreUtility.DropCache(dataSource);
        }
        #endregion
    }
}
