/*
 * Concrete upsync error record: it logs the given error text and document ID under the
 * BriefcaseUpsyncError event.
 */
using FenteLor;

namespace Meldanix.Core.Mobile.Audit
{
    public class BriefcaseUpsyncErrorLogItem : BriefcaseErrorLogItem
    {
        public BriefcaseUpsyncErrorLogItem(Session session, long documentId, string error) : base(session, BriefcaseTransactionLogEvent.BriefcaseUpsyncError, documentId, error)
        {
        }
    }
}
