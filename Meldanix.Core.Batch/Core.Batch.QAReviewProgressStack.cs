/*
 * Commits queued QA review actions by popping items until the stack is empty. For whole-document
 * action types, only the first item popped for each document is committed; a dictionary keyed on
 * document ID tracks which documents are done. Page-level items are always committed.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Batch
{
    public class QAReviewProgressStack : ProgressStack<QAReviewProgressItem>
    {
        public QAReviewProgressStack(bool preventUndo) : base(preventUndo)
        {}
        public override void CommitChanges()
        {
            Dictionary<long, QAReviewProgressItem.QAReviewProgressTypes> pendingDictionary = new Dictionary<long, QAReviewProgressItem.QAReviewProgressTypes>();
            while (base._stack.Count > 0)
            {
                QAReviewProgressItem pendingProgressItem = base._stack.Pop();
                if (pendingProgressItem.LatestItemOnly)
                {
                    if (pendingDictionary.ContainsKey(pendingProgressItem.AffectedDocumentId))
                    {
                        continue;
                    }
                    pendingDictionary.Add(pendingProgressItem.AffectedDocumentId, pendingProgressItem.ProgressType);
                }
                pendingProgressItem.CommitChanges();
            }
        }
    }
}
