/*
 * Decides whether a document's file type satisfies a file type rule. The evaluator's ValueID
 * selects a case, and the rule passes when the default rendition of the document's latest revision
 * has one of the two file type IDs accepted for that case. Any other ValueID, a file type that
 * does not match, or an exception gives Fail.
 */
using System;

using Meldanix.Common;
using Meldanix.Logging;

namespace Meldanix.Core.Batch.Routing
{
    public static class FileTypeRuleSet
    {
        public static FileTypeRuleResult ExecuteRules(Evaluator evaluator, Document doc)
        {
            try
            {
                switch (evaluator.ValueID)
                {
                    // Each case accepts its own ID plus one other. For example, ValueID 55 passes
                    // file type 69 or 55, while ValueID 16 fails file type 69.
                    case 16:
                        if (doc.DefaultRenditionOfLatestRevision.FileTypeID == 16 || doc.DefaultRenditionOfLatestRevision.FileTypeID == 59)
                        {
                            return FileTypeRuleResult.Pass;
                        }
                        break;
                    case 55:
                        if (doc.DefaultRenditionOfLatestRevision.FileTypeID == 69 || doc.DefaultRenditionOfLatestRevision.FileTypeID == 55)
                        {
                            return FileTypeRuleResult.Pass;
                        }
                        break;
                    case 60:
                        if (doc.DefaultRenditionOfLatestRevision.FileTypeID == 70 || doc.DefaultRenditionOfLatestRevision.FileTypeID == 60)
                        {
                            return FileTypeRuleResult.Pass;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // An exception is logged and not rethrown, so it ends as Fail.
                DiagnosticsLogger.WriteError(e);
            }

            return FileTypeRuleResult.Fail;
        }
    }
}
