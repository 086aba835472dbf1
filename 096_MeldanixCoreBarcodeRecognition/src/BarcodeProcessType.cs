using System;

namespace Meldanix.Core.BarcodeRecognition
{
    /// <summary>
    /// The options of a stored bar code process (its processtype flags,
    /// <see cref="Meldanix.Common.Core.Scanning.IScanBarCodeProcess.RawProcessType"/>): what the
    /// bar codes found on a page do to the document being built.
    /// </summary>
    [Flags]
    public enum BarcodeProcessType : long
    {
        None = 0,
        IdentifyDocType = 1,
        LoadKeywords = 2,
        KeepSeparator = 4,
        DiscardBack = 8,
        DiscardKeywords = 16,
        DiscardKeywordBack = 32,
        UseKeywordsFromDocTypePage = 64,
        DoNotStartNewDocumentAtDocType = 128,
        DocTypeDoesNotChangeCurrentDocType = 256,
        ErrorOnMultipleDocTypes = 512,
        KeywordsAreSeparators = 1024,
        DocTypeFromScript = 2048,
    }
}
