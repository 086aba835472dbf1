/*
 * Bridges client events that carry typed argument objects to descriptor-based script execution.
 * Each public Execute method checks the runtime type of eventArgs.ScriptArguments and builds the
 * matching descriptor from the argument's fields. It runs the descriptor through
 * UnityScriptServices.LegacyExecuteScript with the event's scripted operation ID, then writes the
 * results back onto the same argument object. Unhandled argument types and null arguments end in
 * InvalidOperationException. LegacyExecuteScript throws UnityScriptException when a run records an
 * execution error, so results are copied back only after a run without one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Core;
using Meldanix.Core.UnityAPI;
using Meldanix.Unity.Scripts.Engine.Core.Core;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    internal static class UnityScriptCompatibilityServices
    {
        public static void ExecuteClientEvent(Meldanix.Core.Session session, UnityClientEventArguments eventArgs)
        {
            // Pairing an is-test with an as-cast means each branch works with a non-null argument
            // of the tested type.
            if (eventArgs.ScriptArguments is ExternalKeywordDataSetArguments)
            {
                var arguments = eventArgs.ScriptArguments as ExternalKeywordDataSetArguments;
                ExecuteExternalKeywordDataSetEvent(session, eventArgs.ScriptedOperationID, arguments);
            }
            else if (eventArgs.ScriptArguments is ExternalAutofillKeysetArguments)
            {
                var arguments = eventArgs.ScriptArguments as ExternalAutofillKeysetArguments;
                ExecuteExternalAutofillKeysetEvent(session, eventArgs.ScriptedOperationID, arguments);
            }
            else
            {
                // A null ScriptArguments fails every is-test and lands here, where it is reported
                // as "<unknown>" rather than being dereferenced.
                string typeName = eventArgs.ScriptArguments != null
                                    ? eventArgs.ScriptArguments.GetType().FullName
                                    : "<unknown>";
                throw new InvalidOperationException(string.Format(
                    CultureInfo.CurrentCulture, "Unknown ScriptArgument type: {0}",
                    typeName
                ));
            }
        }

        public static void ExecuteUnityFormEvent(Meldanix.Core.Session session, UnityClientEventArguments eventArgs)
        {
            // Only form custom action arguments are accepted; anything else throws, as in
            // ExecuteClientEvent.
            if (eventArgs.ScriptArguments is UnityFormCustomActionArguments)
            {
                var arguments = eventArgs.ScriptArguments as UnityFormCustomActionArguments;
                ExecuteUnityFormCustomActionEvent(session, eventArgs.ScriptedOperationID, arguments);
            }
            else
            {
                string typeName = eventArgs.ScriptArguments != null
                                    ? eventArgs.ScriptArguments.GetType().FullName
                                    : "<unknown>";
                throw new InvalidOperationException(string.Format(
                    CultureInfo.CurrentCulture, "Unknown ScriptArgument type: {0}",
                    typeName
                ));
            }
        }

        public static void ExecuteScanQueueEvent(Meldanix.Core.Session session, UnityClientEventArguments eventArgs)
        {
            // Only scan queue custom processing arguments are accepted; anything else throws.
            if (eventArgs.ScriptArguments is ScanQueueCustomProcessingArguments)
            {
                var arguments = eventArgs.ScriptArguments as ScanQueueCustomProcessingArguments;
                ExecuteScanQueueCustomProcessingEvent(session, eventArgs.ScriptedOperationID, arguments);
            }
            else
            {
                string typeName = eventArgs.ScriptArguments != null
                                    ? eventArgs.ScriptArguments.GetType().FullName
                                    : "<unknown>";
                throw new InvalidOperationException(string.Format(
                    CultureInfo.CurrentCulture, "Unknown ScriptArgument type: {0}",
                    typeName
                ));
            }
        }

        #region External Keyword Data Set

        private static void ExecuteExternalKeywordDataSetEvent(Meldanix.Core.Session session, long operationID,
                                                        ExternalKeywordDataSetArguments arguments)
        {
            var descriptor = new ExternalKeywordDataSetScriptDescriptor(session)
            {
                KeywordType = arguments.KeywordType,
                SearchValue = arguments.SearchValue,
                RelatedKeywordRecords = arguments.RelatedKeywordRecords
            };

            // If this throws, DataSetItems is left as it was.
            UnityScriptServices.LegacyExecuteScript(session, operationID, descriptor);

            // Replaces DataSetItems with the descriptor's list, which is non-null whenever the
            // descriptor's SetResults has run.
            arguments.DataSetItems = descriptor.KeywordDataSetResults;
        }

        #endregion

        #region External Autofill Keyset

        private static void ExecuteExternalAutofillKeysetEvent(Meldanix.Core.Session session, long operationID,
                                                               ExternalAutofillKeysetArguments arguments)
        {
            var descriptor = new ExternalAutofillKeysetScriptDescriptor(session)
            {
                AutofillKeywordSet = arguments.Keyset,
                PrimaryKeyword = arguments.PrimaryKeyword
            };

            UnityScriptServices.LegacyExecuteScript(session, operationID, descriptor);
            // Appends rather than replaces, so keywords already in the argument's list are kept.
            arguments.Keywords.AddRange(descriptor.KeywordSetResults);
        }

        #endregion

        #region Unity Form Action

        private static void ExecuteUnityFormCustomActionEvent(Meldanix.Core.Session session, long operationID,
                                                              UnityFormCustomActionArguments arguments)
        {
            var descriptor = new UnityFormCustomActionScriptDescriptor(session)
            {
                Template = arguments.Template,
                EditableFields = arguments.EditableFields,
                VisibleFields = arguments.VisibleFields,
                SourceInstanceData = arguments.SourceInstanceData
            };

            UnityScriptServices.LegacyExecuteScript(session, operationID, descriptor);
            // Unlike the other results, this can be null when the script set no modifications.
            arguments.FormModifications = descriptor.FormModifications;
        }

        #endregion

        #region Scan Queue Custom Processing

        private static void ExecuteScanQueueCustomProcessingEvent(Meldanix.Core.Session session, long operationID,
                                                                  ScanQueueCustomProcessingArguments arguments)
        {
            // A missing scan queue is sent as ID 0, which the descriptor's identity string shows
            // as "<unknown>".
            var descriptor = new ScanQueueCustomProcessingScriptDescriptor(session)
            {
                ScanQueueID = arguments.ScanQueue != null ? arguments.ScanQueue.ID : 0,
                ScanBatchID = arguments.ScanBatchID,
                DocumentIDs = arguments.DocumentIDs
            };

            UnityScriptServices.LegacyExecuteScript(session, operationID, descriptor);
            // DocumentResults is null only if the descriptor's SetResults never ran. Otherwise the
            // raw codes are translated.
            arguments.Results = descriptor.DocumentResults == null
                                  ? new Dictionary<long, ScanQueueCustomProcessingArguments.DocumentResults>()
                                  : ScanQueueCustomProcessingArgumentsResults(descriptor.DocumentResults);
        }

        /// <summary>
        /// Translates each raw code and keeps every key: 1 becomes Rescan, 2 becomes Invalid, and
        /// any other value, including 0 and negatives, becomes DoNotChange. For example, {10: 1,
        /// 11: 5} gives {10: Rescan, 11: DoNotChange}. Add cannot meet a duplicate key because the
        /// keys come from a dictionary.
        /// </summary>
        private static IDictionary<long, ScanQueueCustomProcessingArguments.DocumentResults> ScanQueueCustomProcessingArgumentsResults(
            IDictionary<long, long> rawResults)
        {
            var results = new Dictionary<long, ScanQueueCustomProcessingArguments.DocumentResults>(rawResults.Count);

            foreach (var item in rawResults)
            {
                var result = ScanQueueCustomProcessingArguments.DocumentResults.DoNotChange;
                switch (item.Value)
                {
                    case 1:
                        result = ScanQueueCustomProcessingArguments.DocumentResults.Rescan;
                        break;
                    case 2:
                        result = ScanQueueCustomProcessingArguments.DocumentResults.Invalid;
                        break;
                }

                results.Add(item.Key, result);
            }

            return results;
        }

        #endregion
    }
}
