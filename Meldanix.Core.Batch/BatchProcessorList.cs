/*
 * Typed list of BatchProcessor objects built on the legacy DataObjectList base.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Batch
{
    public class BatchProcessorList : DataObjectList<BatchProcessor>
    {
    }
}
