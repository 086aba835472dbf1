/*
 * Declares reads of scanfiledesc records, either as a full sequence or as one record by its ID.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IScanBarCodeProcessContext
    {
        IEnumerable<scanfiledesc> GetScanBarCodeProcesses();

        scanfiledesc GetScanBarCodeProcess(long scanBarCodeID);
    }
}
