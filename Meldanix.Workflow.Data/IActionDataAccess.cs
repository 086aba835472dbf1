using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Workflow.Data
{
    /// <summary>
    /// Interface for accessing action information
    /// </summary>
    internal interface IActionDataAccess
    {
        /// <summary>
        /// Retrieves all action object
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <returns>Dictionary of action ids to action core objects</returns>
        IReadOnlyDictionary<long, FenteLor.action> GetAllActionDataObjects(string dataSourceName);
    }
}
