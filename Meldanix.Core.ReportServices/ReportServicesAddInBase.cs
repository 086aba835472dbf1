using System.Collections.Generic;
using Meldanix.Core.ReportServices.QueryEngines;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// Base implementation of ReportServices AddIn interface that supports
    /// legacy inectable QueryEngines. To create an AddIn that uses dependency
    /// injection, see IReportServicesAddIn.
    /// </summary>
    public abstract class ReportServicesAddInBase : IReportServicesAddIn
    {
        /// <summary>
        /// IReportServicesAddIn implementation reporting QueryEngines
        /// If implementing QueryEngines via dependency injection, this can be left unimplemented.
        /// </summary>
        public virtual IEnumerable<QueryEngine> GetQueryEngines()
        {
            // Yields an empty sequence, so an add-in that supplies query engines only through
            // dependency injection reports none here.
            yield break;
        }
    }
}
