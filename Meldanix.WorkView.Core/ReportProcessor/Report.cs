/*
 * Defines the report processor's enums for macro kinds, position units and report progress states.
 * None of them gives its first member an explicit value, so Unknown, Inches and Uninitialized are
 * each 0 and are the value a field of that type holds before assignment.
 */
using System;
using Meldanix;
using Meldanix.Logging;

using Meldanix.Core;
using Meldanix.Unity;
using Meldanix.Types;
using System.Diagnostics;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    #region MacroType Enum
    // The MacroType enumeration defines all of the currently
    // supported macros.
    internal enum MacroType
    {
        /// <summary>
        /// Only implicit numbers are used here. Inserting a kind anywhere but after SimpleAction
        /// shifts the number of every later kind.
        /// </summary>
        Unknown,
        MainTemplate,
        PlainText,
        DataPlaceholder,
        Setting,
        Filter,
        ControlBreak,
        Header,
        Footer,
        Totals,
        Assignment,
        Variables,
        Aggregate,
        End,
        Else,
        If,
        FormattedFilter,
        RelatedObject,
        DependentObjects,
        RelatedObjects,
        ObjectList,
        Chart,
        FilterAsChart,
        ChartSetting,
        IterateNameValueMap,
        IterateNameValueMapMatrix,
        EntityQuery,
        SQLQuery, // Start of SQLQuery Macro
        XMLDocument,
        IterateXMLNodes,
        Marker,
        ReplaceMarker,
        CreateFilter,
        CreateFilterSettings,
        FilterSettings,
        Prompts,
        PromptSetting,
        PromptValidation,
        PageSettings,
        PageBreakBlock,
        SurpentineColumnsBlock,
        CreateNamedBlock,
        ExecuteNamedBlock,
        DoWhile,
        Loop,
        SetFiscalYearEnd,
        StartEmailAttachment,
        AttachDocumentByID,
        IterateDocumentFolder,
        IterateObjectHistory,
        IterateEventLog,
        IteratePortfolioRelation,
        IterateStringParts,
        IterateWFLifeCycles,
        IterateWFQueues,
        IterateWFQueueItems,
        IterateDocumentQuery,
        DocumentQuerySettings,
        IterateKeywordValues,
        IterateKeywordRecords,
        IterateDocumentTypeAssociation,
        InsertFormattedTemplate,
        InsertImage,
        At,
        UPop,
        Switch,
        Case,
        Default,
        AttachAllDocumentsInFolder,
        BarCode,
        BarCodeSetting,
        SimpleAction
    }
    #endregion

    internal enum PositionUnits
    {
        Inches,
        Millimeters,
        Pixels
    }

    internal enum ReportStatus
    {
        /// <summary>
        /// A new report starts here as 0. PromptValidationFailed and ReportFailed are kept as two
        /// separate end states, distinct from Complete.
        /// </summary>
        Uninitialized,
        InProgress,
        Complete,
        PromptValidationFailed,
        ReportFailed
    }
}
