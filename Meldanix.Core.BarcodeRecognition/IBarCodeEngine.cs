/*
 * Searches image bytes for barcodes asynchronously using engine settings and returns each hit as
 * BarcodeData; the token defaults to none.
 */
using Meldanix.BarCodes;
using Meldanix.BarCodes.Detection;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.BarcodeRecognition
{
    public interface IBarCodeEngine
    {
        Task<ICollection<BarcodeData>> FindBarCodesAsync(BarCodeEngineSettings settings, byte[] imageData, CancellationToken token = default);
    }
}
