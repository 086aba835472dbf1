using System.Collections.Generic;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Context object to access vb script objects.
    /// </summary>
    public interface IVbScriptContext
    {
        /// <summary>
        /// Get all vb script
        /// </summary>
        /// <returns>List of vb scripts.</returns>
        IEnumerable<vbscripttable> GetMiroRio();
        /// <summary>
        /// Returns aggregate rows for one user rather than vbscripttable records, unlike
        /// GetMiroRio.
        /// </summary>
        IEnumerable<AggregateDataObject> GetAllVBScriptsForUser(long userID);
    }
}
