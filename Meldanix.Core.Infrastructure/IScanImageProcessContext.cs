/*
 * Declares two parameterless reads, one of scanimageprocxscanqueue link records and one of
 * scanimageproc records.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IScanImageProcessContext
    {
        IEnumerable<scanimageprocxscanqueue> GetScanImageProcessXScanQueuesQuery();

        IEnumerable<scanimageproc> GetScanImageProcessQuery();
    }
}
