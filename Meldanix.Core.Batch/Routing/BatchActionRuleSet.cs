namespace Meldanix.Core.Batch.Routing
{
    using System;
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Logging;

    /// <summary>
    /// The set of action rules which allows passing to the next document set in a group.
    /// </summary>
    public static class BatchActionRuleSet
    {
        /// <summary>
        /// Executes the action rule set of the given step and document set.
        /// </summary>
        /// <param name="session">The user <see cref="Session"/>.</param>
        /// <param name="step">The <see cref="BatchDocumentStep"/> whose action rules should be evaluated.</param>
        /// <param name="documentSet">The <see cref="BatchDocumentSet"/> being evaluated.</param>
        /// <returns>The <see cref="BatchActionRuleResult"/> indicating whether to move the 
        /// document set to the next step or not.</returns>
        public static BatchActionRuleResult ExecuteRules(
            Session session,
            BatchDocumentStep step,
            BatchDocumentSet documentSet)
        {
            // Any exception is logged and gives Fail, so an error while the rules are checked
            // never lets a set skip its step.
            try
            {
                switch (step.Action)
                {
                    case BatchDocumentAction.Metadata:
                        // A metadata step is passed only when no document is checked out and the
                        // step has neither the edit-metadata-now nor the view-metadata-now
                        // setting.
                        if (documentSet.IsAnyDocumentStatus(session, DocumentStatus.CheckedOut) == false
                            && step.Settings.ActionSettings.Contains((long)BatchDocumentActionSetting.CanEditMetadataNow) == false
                            && step.Settings.ActionSettings.Contains((long)BatchDocumentActionSetting.CanViewMetadataNow) == false)
                        {
                            return BatchActionRuleResult.Pass;
                        }

                        break;
                    case BatchDocumentAction.Review:
                        // A review step is passed only when the QA coin toss setting is on and the
                        // queue's coin toss comes back false; a missing batch throws and so gives
                        // Fail.
                        if (step.Settings.ActionSettings.Contains((long)BatchDocumentActionSetting.QACoinToss) &&
                            BatchScan.FromID(session, documentSet.BatchID).ScanQueue.GetQACoinTossResult(session) == false)
                        {
                            return BatchActionRuleResult.Pass;
                        }

                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                DiagnosticsLogger.WriteError(e);
            }

            // Actions other than Metadata and Review always give Fail.
            return BatchActionRuleResult.Fail;
        }
    }
}
