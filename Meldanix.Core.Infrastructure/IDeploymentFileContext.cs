/*
 * Declares a read of deploymentfiles records for an app number and a single insert that reports a
 * bool.
 */
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IDeploymentFileContext
    {
        IEnumerable<deploymentfiles> MaxValueLookup(long app);
        bool InsertDeploymentDocument(deploymentfiles df);
    }
}
