using System.Collections.Generic;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Mobile
{
    /// <summary>
    /// List of Mobile Devices
    /// </summary>
    public class DeviceList : DataObjectList<Device>
    {
        #region Constructors

        /// <summary>
        /// Creates a new list of Mobile Devices
        /// </summary>
        public DeviceList()
            : base()
        {
        }

        #endregion
    }
}
