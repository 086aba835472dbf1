/*
 * Builds the WorkView section of the on-demand diagnostics UI as one grouping: two localized
 * strings plus a list of session logging types, each paired with the same WorkView level choices.
 * The levels are produced by passing WorkView values of the type aliased here as
 * SessionDiagnosticsLogLevel through UIDiagnosticsLoggingLevel.Parse, so changing that alias
 * changes which level values every row offers. Nothing is cached or shared between calls, and the
 * provider needs no setup before GetGrouping is called.
 */
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Localization;
using SessionDiagnosticsLogLevel = Meldanix.WorkView.Fake.SessionDiagnosticsLogLevel;

namespace Meldanix.Core.OnDemandDiagnostics.UI.WorkView
{
    /// <summary>
    /// Holds no fields, so any instance gives the same result, and callers may create or reuse
    /// instances freely.
    /// </summary>
    public class WorkViewUIProvider : IUIProvider
    {
        /// <summary>
        /// Each call resolves both resource keys through Strings.GetString and builds a new
        /// grouping of 28 logging types, so the returned strings reflect the localization in effect
        /// at that call. A caller that changes the returned arrays changes only its own copy, not
        /// later results. To add a WorkView logging type, add a line to the list below at the
        /// position where it should appear; it then gets the shared levels with no other change.
        /// </summary>
        public UIDiagnosticsGrouping GetGrouping()
        {
            // One array is shared by every WorkView logging type, so editing it changes them all.
            var woLevels = new[]
            {
                UIDiagnosticsLoggingLevel.Parse(SessionDiagnosticsLogLevel.WorkView.Brief),
                UIDiagnosticsLoggingLevel.Parse(SessionDiagnosticsLogLevel.WorkView.Standard),
                UIDiagnosticsLoggingLevel.Parse(SessionDiagnosticsLogLevel.WorkView.Detailed),
                UIDiagnosticsLoggingLevel.Parse(SessionDiagnosticsLogLevel.WorkView.VeryDetailed),
                UIDiagnosticsLoggingLevel.Parse(SessionDiagnosticsLogLevel.WorkView.Verbose),
            };
            // Each entry below becomes one row in the WorkView group, in this order, all offering
            // the same five levels from Brief to Verbose; a type left out is not shown.
            return new UIDiagnosticsGrouping(
                Strings.GetString("STR_RC_WORKVIEW"),
                Strings.GetString("STR_RC_ODD_WORKVIEW"),
                new[]
                {
                    new UIDiagnosticsLoggingType(SessionLoggingType.Authentication, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.ClientTiming, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.ClientTraffic, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.ClientTrafficAsync, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.Database, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.DataObject, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.Documents, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.DocumentsDms, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.DocumentsLso, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.DocumentsStorage, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.DocumentsStorageLso, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.Exceptions, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.Extensions, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.HyperLinkObject, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.Indexing, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.IndexClient, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.Messaging, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.MessagingParser, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.Metadata, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.Rendition, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.Search, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.Security, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.Statistics, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.Workflow, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.Timing, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.LicenseValidations, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.BundleObject, woLevels), 
                    new UIDiagnosticsLoggingType(SessionLoggingType.UserTiming, woLevels), 
                });
        }
    }
}
