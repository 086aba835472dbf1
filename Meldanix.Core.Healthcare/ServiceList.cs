#region Using Directives

using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;
using Meldanix.Logging;

#endregion Using Directives

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// A list of hospital services.
    /// </summary>
    public class ServiceList : DataObjectList<Service>
    {
    } // END CLASS DEFINITION ServiceList
}
