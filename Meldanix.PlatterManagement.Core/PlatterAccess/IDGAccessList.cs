using System.Collections.Generic;

namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
    /// <summary>
    /// The disk group accesses loaded from the database, by disk group number.
    /// </summary>
    internal interface IDGAccessList : IReadOnlyDictionary<long, IDGAccess>
    {
    }
}
