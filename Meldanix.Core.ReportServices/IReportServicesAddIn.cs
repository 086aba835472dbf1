using System.Collections.Generic;
using Meldanix.Core.ReportServices.QueryEngines;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// Add-in entry point that contributes query engines.
    /// </summary>
    public interface IReportServicesAddIn
    {
        /// <summary>
        /// Gets the collection of query engine providers that this add-in provides.
        /// </summary>
        /// <returns>A collection of query engine providers.</returns>
        IEnumerable<QueryEngine> GetQueryEngines();
    }
}
