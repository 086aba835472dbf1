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
        // The scanning pipeline's (041 bar code processing filter) names for the options above.
        SeparateDocumentsOnDocumentType = IdentifyDocType,
        BarCodeOnNewDocument = KeepSeparator,
        DiscardDocumentTypeBackOfPage = DiscardBack,
        DiscardPageWithKeywords = DiscardKeywords,
        DiscardKeywordBackOfPage = DiscardKeywordBack,
        SetNewDocumentTypeOnPage = DoNotStartNewDocumentAtDocType,
        SeparateDocuments = KeywordsAreSeparators,
        // The bar code processor's (041) names for them.
        CHECK_IS_NEW_DOC_TYPE = IdentifyDocType,
        DOC_TYPE = KeepSeparator,
        DISCARD_DOC_TYPE_PAGE_BACK = DiscardBack,
        KEYWORDS = DiscardKeywords,
        DISCARD_KEYWORD_PAGE_BACK = DiscardKeywordBack,
        NEW_DOCUMENT_SKIP_IF_NOT_NEW_DOC_TYPE = DoNotStartNewDocumentAtDocType,
        NEW_KEYWORD_SKIP_IF_NOT_NEW_KEYWORD = KeywordsAreSeparators,
    }
}
