using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Core.Mobile
{
    /// <summary>
    /// Represents a mobile device used to connect to an Application Server.
    /// </summary>
    public class Device : DataObjectContainer<mbdevice>
    {
        /// <summary>
        /// Creates a new device object.
        /// </summary>
        public Device()
            : base()
        {
        }

        /// <summary>
        /// Creates a new object wrapping the data contained in the <paramref name="device"/> object.
        /// </summary>
        /// <param name="device">The device object that contains the database information for the device.</param>
        public Device(mbdevice device)
            : base(device)
        {
        }

        /// <summary>
        /// Gets or sets the unique identifier for the device record.
        /// </summary>
        public long ID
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
        /// Gets or sets the guid identifying the mobile device.
        /// </summary>
        public string Guid
        {
            get
            {
                return dataObject.deviceguid;
            }
            set
            {
                dataObject.deviceguid = value;
            }
        }

        /// <summary>
        /// Gets or sets the unique ID of the user who owns the mobile device.
        /// </summary>
        public long UserId
        {
            get
            {
                return dataObject.usernum;
            }
            set
            {
                dataObject.usernum = value;
            }
        }

        /// <summary>
        /// Gets or sets the restricted key for client access.
        /// </summary>
        public String K0
        {
            get
            {
                return dataObject.restrictedkey;
            }
            set
            {
                dataObject.restrictedkey = value;
            }
        }

        /// <summary>
        /// Gets or sets the user key for client access.  Stored only to support backwards compatibility.
        /// </summary>
        public String K1
        {
            get
            {
                return dataObject.userkey;
            }
            set
            {
                dataObject.userkey = value;
            }
        }

        /// <summary>
        /// Gets or sets the device key for client access.
        /// </summary>
        public String K2
        {
            get
            {
                return dataObject.devicekey;
            }
            set
            {
                dataObject.devicekey = value;
            }
        }

        /// <summary>
        /// Gets or sets the client one-time password.  Stored only to support backwards compatibility.
        /// </summary>
        public String O1
        {
            get
            {
                return dataObject.clientotp;
            }
            set
            {
                dataObject.clientotp = value;
            }
        }

        /// <summary>
        /// Gets or sets the hash value of the server one-time password.  Stored only to support backwards compatibility.
        /// </summary>
        public String O2Hash
        {
            get
            {
                return dataObject.serverotphash;
            }
            set
            {
                dataObject.serverotphash = value;
            }
        }

        /// <summary>
        /// Gets or sets the timestamp for the last generated user key.
        /// </summary>
        public long K1TimeStamp
        {
            get
            {
                return dataObject.userkeytimestamp;
            }
            set
            {
                dataObject.userkeytimestamp = value;
            }
        }

        /// <summary>
        /// Gets or sets the timestamp for the last generated server one-time tpassword hash value.
        /// </summary>
        public long O2HashTimeStamp
        {
            get
            {
                return dataObject.serverotphashtime;
            }
            set
            {
                dataObject.serverotphashtime = value;
            }
        }

        /// <summary>
        /// Gets or sets the target width of the device.
        /// </summary>
        public long DesiredWidth
        {
            get
            {
                // A stored width of zero means unset, so 600 is reported instead; a stored
                // negative value is returned as is.
                long desiredWidth = dataObject.desiredwidth;
                if (desiredWidth == 0)
                {
                    return 600L;
                }
                return desiredWidth;
            }
            set
            {
                dataObject.desiredwidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the target height of the device.
        /// </summary>
        public long DesiredHeight
        {
            get
            {
                // A stored height of zero means unset, so 800 is reported instead, giving a
                // default target of 600 by 800.
                long desiredHeight = dataObject.desiredheight;
                if (desiredHeight == 0)
                {
                    return 800L;
                }
                return desiredHeight;
            }
            set
            {
                dataObject.desiredheight = value;
            }
        }

        /// <summary>
        /// Gets or sets a bitmask value containing properties for the device.
        /// </summary>
        public long DocProperties
        {
            get
            {
                return dataObject.deviceproperties;
            }
            set
            {
                dataObject.deviceproperties = value;
            }
        }

        /// <summary>
        /// Gets or sets a bitmask value containing flag information used by the OnBase Mobile Server to manage the device data.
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
        /// Gets or sets date the device was last synchronized.
        /// </summary>
        public DateTime LastSyncDate
        {
            get
            {
                // The record keeps the sync date as an epoch number, so every read and write goes
                // through the conversion pair and must stay symmetric.
                return Meldanix.Public.Utility.EpochToDateTime(dataObject.lastsyncdate);
            }
            set
            {
                dataObject.lastsyncdate = Meldanix.Public.Utility.DateTimeToEpoch(value);
            }
        }

        /// <summary>
        /// Gets or sets the static version of Unity Forms.
        /// </summary>
        public System.Version UFStaticVersion
        {
            get
            {
                // An empty or null stored string yields a Version of 0.0 rather than an exception;
                // a non-empty string that is not a valid version will still throw from the Version
                // constructor.
                string version = dataObject.ufstaticversion;
                System.Version ufStaticVersion = new System.Version();
                if (!String.IsNullOrEmpty(version))
                {
                    ufStaticVersion = new System.Version(version);
                }
                return ufStaticVersion;
            }
            set
            {
                // Assigning null throws here, because ToString is called on the value.
                dataObject.ufstaticversion = value.ToString();
            }
        }
    }
}
