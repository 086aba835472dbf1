/*
 * Holds the options for a barcode engine search. The defaults are no patch codes, no appended
 * checksum, an int.MaxValue page limit, all orientations and an empty type set.
 */
using Meldanix.BarCodes;
using System.Collections.Generic;

namespace Meldanix.Core.BarcodeRecognition
{
    public class BarCodeEngineSettings
    {
        public BarCodeEngineSettings()
        {
            this.PatchCodes = false;
            this.AppendCheckSum = false;
            this.MaximumBarCodesPerPage = int.MaxValue;
            this.Orientation = BarCodeOrientation.All;
            this.BarCodeTypes = new HashSet<BarcodeMapping>();
        }

        public bool PatchCodes { get; set; }
        public bool AppendCheckSum { get; set; }
        public int MaximumBarCodesPerPage { get; set; }
        public BarCodeOrientation Orientation { get; set; }
        /// <summary>
        /// The setter is private, so callers fill this set in place rather than replacing it.
        /// </summary>
        public ISet<BarcodeMapping> BarCodeTypes { get; private set; }
    }
}
