using Meldanix.Data.Legacy;
using FenteLor;
using System;
using static Meldanix.ShareBaseClient.ShareBaseClasses.ShareBaseMonitoredFolder;

namespace Meldanix.ShareBaseClient.ShareBaseClasses
{
    /// <summary>
    /// This is a class that encapsulates a monitored ShareBase folder.
    /// </summary>
    public class ShareBaseMonitoredFolder : DataObjectContainer<sbmonitorfolder>
    {
        /// <summary>
        /// Types of a ShareBase monitored folder.
        /// </summary>
        public enum monitorType
        {
            /// <summary>
            /// The upload type.
            /// </summary>
            Upload = 1
        }

        /// <summary>
        /// Flag values for a ShareBase monitored folder.
        /// </summary>
        [Flags]
        private enum monitorFlags
        {
            /// <summary>
            /// The delete flag.
            /// </summary>
            Delete = 1
        }

        /// <summary>
        /// Gets or sets the monitor ID.
        /// </summary>
        /// <value>
        /// The monitor ID.
        /// </value>
        public long MonitorID
        {
            get
            {
                return dataObject.sbmonitornum;
            }
            set
            {
                dataObject.sbmonitornum = value;
            }
        }

        /// <summary>
        /// Gets or sets the folder ID associated with this monitored folder.
        /// </summary>
        /// <value>
        /// The folder ID.
        /// </value>
        public long FolderID
        {
            get
            {
                return dataObject.sbfolderid;
            }
            set
            {
                dataObject.sbfolderid = value;
            }
        }

        /// <summary>
        /// Gets or sets the profile ID associated with this monitored folder.
        /// </summary>
        /// <value>
        /// The profile ID.
        /// </value>
        public long ProfileID
        {
            get
            {
                return dataObject.sbprofilenum;
            }
            set
            {
                dataObject.sbprofilenum = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the monitor.
        /// </summary>
        /// <value>
        /// The type of the monitor.
        /// </value>
        public long MonitorType
        {
            get
            {
                return dataObject.sbfoldertype;
            }
            set
            {
                dataObject.sbfoldertype = value;
            }
        }

        /// <summary>
        /// Gets or sets the flags associated with this monitored folder.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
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
        /// Gets or sets whether files should be deleted after import.
        /// </summary>
        /// <value>
        /// A value indicating whether files should be deleted after import.
        /// </value>
        public bool ShouldDeleteFileAfterUpload
        {
            get
            {
                // Only bit 1 is tested here, so any other bits in flags do not affect the result.
                return (this.dataObject.flags & (long)monitorFlags.Delete) == (long)monitorFlags.Delete;
            }
            set
            {
                if (value)
                {
                    // The setter changes only the delete bit and leaves any other flag bits
                    // untouched.
                    this.dataObject.flags |= (long)monitorFlags.Delete;
                }
                else
                {
                    this.dataObject.flags &= ~(long)monitorFlags.Delete;
                }
            }
        }
    }
}
