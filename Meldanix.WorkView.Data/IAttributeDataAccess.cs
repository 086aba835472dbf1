/*
 * Declares attribute reads, either all attributes or one by id, and a bulk update that sets a
 * related class on several attribute ids.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.Data
{
    internal interface IAttributeDataAccess
    {
        ICoreObjectList<IAttribute> GetAttributes(string dataSourceName);
        IAttribute FromID(string dataSourceName, long id);
        long UpdateRelatedClassIDs(string dataSourceName, long setRelatedClass, IEnumerable<long> attributeIDs);
    }
}
