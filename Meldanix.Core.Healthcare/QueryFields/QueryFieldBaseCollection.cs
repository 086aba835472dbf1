using System.Collections.Generic;
using Meldanix.Common;

namespace Meldanix.Core.Healthcare.QueryFields
{
    /// <summary>
    /// A collection of QueryFieldBase instances.
    /// </summary>
    public class QueryFieldBaseCollection : List<QueryFieldBase>
    {
    }
}
