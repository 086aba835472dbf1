/*
 * Declares lookups of WSDL info records in a data source. A record can be found by its id, by the
 * type and id of the object it belongs to, or listed in full.
 */
using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// The members of WsdlInfoProvider that its callers use.
    /// </summary>
    public interface IWsdlInfoProvider : IProviderBase
    {
        IWsdlInfo FromID(string dataSourceName, long id);
        IWsdlInfo FromIDNonCache(string dataSourceName, long id);
        IWsdlInfo FromObjectTypeAndObjectID(string dataSourceName, ObjectType objectType, long objectID);
        ICoreObjectList<IWsdlInfo> GetWsdlInfos(string dataSourceName);
    }
}
