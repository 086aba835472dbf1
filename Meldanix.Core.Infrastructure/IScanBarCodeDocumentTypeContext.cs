/*
 * Declares one parameterless read that returns scanxitmtyp records as a sequence.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IScanBarCodeDocumentTypeContext
    {
        IEnumerable<scanxitmtyp> GetScanBarCodeDocumentTypesQuery();
    }
}
