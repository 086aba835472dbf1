using System.Collections.Generic;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Mobile
{
    /// <summary>
    /// List of Unity Forms configuration data.
    /// </summary>
    public class UFConfigList : DataObjectList<UFConfig>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public UFConfigList() { }
    }
}
