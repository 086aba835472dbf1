using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Configuration;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.ShareBase
{
    /// <summary>
    /// A container class for storing all the information about a connection to a ShareBase environment
    /// </summary>
	public class ShareBaseProfile : CoreDataObjectContainerDataSourceBased<sharebaseprofile>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed
	{
        /// <summary>
        /// Initializes a new instance of the ShareBaseProfile class.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public ShareBaseProfile()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ShareBaseProfile class from a data row.
        /// </summary>
        /// <param name="dsn">Name of the data source.</param>
        /// <param name="rt">The underlying data object.</param>
        public ShareBaseProfile(string dsn, sharebaseprofile rt)
        {
            // Wraps the given row directly; properties read from it live.
            DataSourceName = dsn;
            dataObject = rt;
        }

        /// <summary>
        /// Initializes a new instance of the ShareBaseProfile class as a copy of another profile holding the decrypted auth token.
        /// </summary>
        /// <param name="profile">The profile to copy.</param>
        /// <param name="decryptedToken">The decrypted auth token.</param>
        public ShareBaseProfile(ShareBaseProfile profile, string decryptedToken)
        {
            DataSourceName = profile.DataSourceName;
            // The copy leaves the entropy and algorithm id unset and puts the plain token in
            // authtoken, so it must not be passed back to Decrypt or saved as encrypted.
            dataObject = new sharebaseprofile
            {
                sbprofilenum = profile.ID,
                profilename = profile.Name,
                sharebaseurl = profile.URL,
                webhookurl = profile.WebhookURL,
                authtoken = decryptedToken,
                defaultlibraryid = profile.DefaultLibraryID,
                flags = profile.Flags
            };
        }

        /// <summary>
        /// The id of the profile
        /// </summary>
        public long ID
        {
            get { return dataObject.sbprofilenum; }
        }

        /// <summary>
        /// The name of the profile
        /// </summary>
        public string Name
        {
            get { return dataObject.profilename; }
        }

        /// <summary>
        /// The URL of the ShareBase environment
        /// </summary>
        public string URL
        {
            get { return dataObject.sharebaseurl; }
        }

        /// <summary>
        /// The webhook URL
        /// </summary>
        public string WebhookURL
        {
            get { return dataObject.webhookurl; }
        }

        /// <summary>
        /// The auth token
        /// </summary>
        public string AuthToken
        {
            get { return dataObject.authtoken; }
        }

        /// <summary>
        /// The crypto entropy of the auth token
        /// </summary>
        public string Entropy
        {
            get { return dataObject.initvectordata; }
        }

        /// <summary>
        /// The crypto algorithm id of the auth token
        /// </summary>
        public long AlgorithmID
        {
            get { return dataObject.cryptotype; }
        }

        /// <summary>
        /// The default library id
        /// </summary>
        public long DefaultLibraryID
        {
            get { return dataObject.defaultlibraryid; }
        }

        /// <summary>
        /// The flags of the profile
        /// </summary>
        public long Flags
        {
            get { return dataObject.flags; }
        }

        /// <summary>
        /// Whether this profile has been upgraded to ShareBase Token Encryption V2
        /// </summary>
        public bool IsMonitorUpgraded
        {
            // True only when the upgrade-completed bit is set in the stored flags; other bits do
            // not matter.
            get { return FlagUtility.IsFlagSet<ShareBaseProfileFlags>(dataObject.flags, ShareBaseProfileFlags.MonitorUpgradeForShareBaseProfileCompleted); }
        }

        /// <summary>
        /// Loads the profile using the specified loader.
        /// </summary>
        /// <param name="loader">The data object loader.</param>
        public override void Load(IDataObjectLoader loader)
        {
            base.Load(loader);
        }

        /// <summary>
        /// Returns the id and name of the profile.
        /// </summary>
        public override string ToString()
        {
            // For example, a profile with ID 7 named Main gives "7 'Main'".
            return $"{ID} '{Name}'";
        }

        /// <summary>
        /// The flags for the various settings of this ShareBaseProfile
        /// </summary>
        [Flags]
        public enum ShareBaseProfileFlags : int
        {
            /// <summary>
            /// No properties specified or used
            /// </summary>
            None = 0x1 << 0,

            /// <summary>
            /// The flag that this profile has been successfully upgraded to ShareBase Token Encryption V2.
            /// </summary>
            MonitorUpgradeForShareBaseProfileCompleted = 0x1 << 1,
            UpgradingCompleted = 4,
        }
    }
}
