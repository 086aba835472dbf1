// Stand-in for the dtSearch Engine's flag and code enumerations: the members callers name.
using System;

namespace dtSearch.Engine
{
    [Flags]
    public enum IndexingFlags
    {
        dtsAlwaysAdd = 0x0001,
        dtsIndexNoOverwrite = 0x0002,
        dtsIndexMultithreaded = 0x0004,
        dtsIndexAutoCommit = 0x0008,
        dtsIndexXMLUseHandlers = 0x0010,
        // Asked for on a new index; this stand-in matches words without regard to case either way.
        dtsIndexCreateCaseSensitive = 0x0020
    }

    [Flags]
    public enum FieldFlags
    {
        dtsoFfSkipFilenameField = 0x0001,
        dtsFieldsTopLevelElementsOnly = 0x0002,
        dtsFieldsAllowInvalidXmlNameCharacters = 0x0004,
        dtsFieldsDoNotSwallowInvtalidXmlFilesInIndexing = 0x0008,
        dtsFieldsDoNotStoreValuesLongerThan16KB = 0x0010
    }

    [Flags]
    public enum TextFlags
    {
        dtsFilterImportHTMLStoreLinks = 0x0001
    }

    [Flags]
    public enum SearchFlags
    {
        dtsSearchUseCachedHitTable = 0x0001,
        dtsSearchReturnPageIDs = 0x0002,
        dtsSearchIncludeMetadata = 0x0004,
        dtsSearchUseXFilterInRequest = 0x0008,
        dtsSearchUseThesaurus = 0x0010,
        dtsSearchUseCustomThesaurus = 0x0020,
        dtsSearchNoSort = 0x0040,
        dtsSearchTypeAllWords = 0x0080,
        dtsSearchPositionalScoring = 0x0100
    }

    [Flags]
    public enum SortFlags
    {
        dtsSortByOwner = 0x0001
    }

    [Flags]
    public enum ReportFlags
    {
        dtsReportServerGetOwner = 0x0001,
        dtsReportServerTopSynonym = 0x0002
    }

    [Flags]
    public enum ConvertFlags
    {
        dtsConvInstantiateCOMObjects = 0x0001,
        dtsConvDoNotComposePages = 0x0002,
        dtsConvReturnHTML = 0x0004,
        dtsConvAncorAfterHit = 0x0008
    }

    [Flags]
    public enum DebugLogFlags
    {
        dtsLogTime = 0x0001
    }

    public enum ErrorCodes
    {
        dtsErrorIndexInUse = 2,
        dtsErrorIndexNotFound = 3,
        dtsErrorIndexAlreadyExists = 4,
        dtsErrorCantOpenFile = 5,
        dtsErrorBadRequest = 6,
        dtsErrorSearchReachedLimit = 7,
        dtsErrorUserExitCalled = 8,
        dtsErrorTimeout = 9
    }
}
