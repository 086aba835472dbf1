/*
 * Declares a parameterless read of scanfield records and an aggregate read filtered by a barcode
 * process ID.
 */
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IScanBarcodeFieldContext
    {
        IEnumerable<scanfield> GetAllScanfields();

        IEnumerable<AggregateDataObject> GetScanBarcodeFieldsByScanBarCodeProcessID(long scanBarcodeID);
    }
}
