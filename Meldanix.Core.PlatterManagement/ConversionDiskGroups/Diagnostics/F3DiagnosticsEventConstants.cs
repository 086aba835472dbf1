/*
 * Maps each diagnostic event type to its display name and derived log field names.
 * F3DiagnosticsContext looks up every event here when it builds the log message.
 */
using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
    internal static class F3DiagnosticsEventConstants
    {
        /// <summary>
        /// Built once and shared by every context. An event type with no entry here makes message
        /// building throw, so each new event type needs an entry. Display names such as Store
        /// Results appear in the log lines.
        /// </summary>
        public static readonly IReadOnlyDictionary<F3DiagnosticEventType, F3DiagnosticEventFields> DiagnosticEventFieldNames = new Dictionary<F3DiagnosticEventType, F3DiagnosticEventFields>
        {
            { F3DiagnosticEventType.CrawlerLock, new F3DiagnosticEventFields(F3DiagnosticEventType.CrawlerLock, "Crawler Lock") },
            { F3DiagnosticEventType.StoreResults, new F3DiagnosticEventFields(F3DiagnosticEventType.StoreResults, "Store Results") },
            { F3DiagnosticEventType.GatherAuxDocInfo, new F3DiagnosticEventFields(F3DiagnosticEventType.GatherAuxDocInfo, "Gather Aux Document Info") },
            { F3DiagnosticEventType.DocumentLock, new F3DiagnosticEventFields(F3DiagnosticEventType.DocumentLock, "Document Lock") },
            { F3DiagnosticEventType.FindFilesToConvert, new F3DiagnosticEventFields(F3DiagnosticEventType.FindFilesToConvert, "Find Files To Convert") },
            { F3DiagnosticEventType.RetrieveFilesFromSource, new F3DiagnosticEventFields(F3DiagnosticEventType.RetrieveFilesFromSource, "Retrieve Files From Source") },
            { F3DiagnosticEventType.ConvertDocument, new F3DiagnosticEventFields(F3DiagnosticEventType.ConvertDocument, "Convert Document") },
        };
    }
}
