/*
 * Defines what a barcode recognition step works with. Settings, fields and the scan process are
 * read-only, while document type, keyword sets, date and resolution can be changed as the step
 * runs. Callers also supply delegates for writing messages and running a barcode script, and a
 * lookup that returns auto-fill keywords for a value.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Scanning;
using Meldanix.Types;
using Meldanix.BarCodes.Recognition;

namespace Meldanix.Core.BarcodeRecognition
{
    public interface IBarcodeProperties
    {     
        IBarcodeProcessorSettings Settings { get; }
        long OriginalDocTypeID { get; set; }
        Boolean IsFullIndex { get; }
        Boolean Duplex { get; set; }
        Boolean Indexed { get; set; }
        long PivotYear { get; set; }
        int PageLimit { get; set; }
        List<long> AvailableDocTypeIDs { get; }
        Action<string> WriteMessage { get; }
        /// <summary>
        /// Takes the script properties and returns the script's results; the interface fixes only
        /// this signature, not how the script runs.
        /// </summary>
        Func<BarcodeScriptProperties, BarcodeScriptResults> ExecuteBarcodeScriptMethod { get; }
        float XResolution { get; set; }
        float YResolution { get; set; }
        ElementList OriginalKeywordList { get; set; }
        ElementList DocumentKeywordList { get; }
        long KeySetID { get; }
        long KeySetKeyTypeID { get; }
        long CurrentDocTypeID { get; set; }
        ElementList CurrentKeywordSet { get; set; }
        /// <summary>
        /// Nullable, so the current document may have no date.
        /// </summary>
        DateTime? CurrentDocumentDate { get; set; }
        ElementList CurrentDefaultKeywordSet { get; set; }
        Boolean CheckAllRequiredKwInMIKG { get; }
        IScanBarCodeProcess BarcodeProcess { get; }
        IReadOnlyCollection<IBarCodeField> BarcodeFields { get; }

        /// <summary>
        /// Retrieves additional keyword information for the specified value
        /// </summary>
        /// <param name="keySetID">The KeySet Mask ID</param>
        /// <param name="value">The value to lookup</param>
        ElementList GetAutoFillInformation(long keySetID, string value);
    }
}
