using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Mobile.UnityForms;
using Meldanix.Public;

namespace Meldanix.Core.Mobile
{
    /// <summary>
    /// Container for holding data about Unity Forms configurations.
    /// </summary>
    /// <remarks>
    /// Instantiated via Admin.GetUnityFormsConfiguration.
    /// </remarks>
    public class UFConfig : DataObjectContainer<mbufconfig>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public UFConfig() { }

        /// <summary>
        /// Assigning constructor.
        /// </summary>
        /// <param name="ufConfig">A UFConfig database table object.</param>
        public UFConfig(mbufconfig ufConfig)
            : base(ufConfig)
        { }

        #region Properties
        /// <summary>
        /// Gets the DeviceID of the data configuration.
        /// </summary>
        public long DeviceID
        {
            get
            {
                return dataObject.mobiledevicenum;
            }
            set
            {
                dataObject.mobiledevicenum = value;
            }
        }

        /// <summary>
        /// Gets the ID of the data configuration.
        /// </summary>
        public long ID
        {
            get
            {
                return dataObject.ufconfignum;
            }
            set
            {
                dataObject.ufconfignum = value;
            }
        }

        /// <summary>
        /// Gets the data configuration type.
        /// </summary>
        public UFConfigType ConfigType
        {
            get
            {
                // The stored number is cast directly, so a value with no matching UFConfigType
                // member still comes back without error.
                return (UFConfigType)dataObject.ufconfigtype;
            }
            set
            {
               dataObject.ufconfigtype = (long) value;
            }
        }

        /// <summary>
        /// Gets the configuration's flags.
        /// </summary>
        public long Flags
        {
            get
            {
                return dataObject.flags;
            }
            set
            {
                dataObject.flags = value;
            }
        }

        /// <summary>
        /// Gets the configuration's last sync timestamp.
        /// </summary>
        public DateTime LastSync
        {
            get
            {
                // Stored as an epoch number; reads and writes use the matching conversions.
                return Meldanix.Public.Utility.EpochToDateTime(dataObject.lastsynctimestamp);
            }
            set
            {
                dataObject.lastsynctimestamp = Meldanix.Public.Utility.DateTimeToEpoch(value);
            }
        }
        #endregion
    }
}
