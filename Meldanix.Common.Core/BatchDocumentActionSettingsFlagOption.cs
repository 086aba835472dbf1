namespace Meldanix.Common.Core
{
    /// <summary>
    /// The append options of a barcode or document copy step. Values chosen here (distinct
    /// codes): the stored codes are not known.
    /// </summary>
    public enum BatchDocumentActionSettingsFlagOption : long
    {
        BarcodeAppendEntireDocument = 1,
        BarcodeAppendMatches = 2,
        BarcodeAppendSameBatch = 3,
        BarcodeAppendToBeginning = 4,
        CheckPreviousRevision = 5,
        CopyCheckPreviousRevision = 6,
        CopyForcePrompt = 7,
        DocumentAppendMatches = 8,
        DocumentAppendMatchingUniqueOnly = 9,
        DocumentAppendToBeginning = 10,
        DocumentCopyAppendMatches = 11,
        DocumentCopyAppendMatchingUniqueOnly = 12,
        DocumentCopyAppendToBeginning = 13,
        ForcePrompt = 14,
        KeepCommonPreIndex = 15,
    }
}
