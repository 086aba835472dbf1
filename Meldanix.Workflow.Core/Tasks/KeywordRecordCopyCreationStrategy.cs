/*
 * Creates a new keyword record on a target document, of the same type as a given source record, or
 * returns null when the target has no keyword record type with that ID.
 */
using Meldanix.Keywords;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Tasks
{
    internal class KeywordRecordCopyCreationStrategy : IKeywordRecordCopyCreationStrategy
    {
        public IKeywordRecord CreateKeywordRecordCopy(ISession session, IWorkItemWithKeywords targetDocument, IKeywordRecord keywordRecordToCopy)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(targetDocument, "targetDocument");
            Guard.VerifyArgumentNotNull(keywordRecordToCopy, "keywordRecordToCopy");

            // Create a keyword record of the source record's type on the target document.
            IKeywordRecord keywordRecordCopy = null;
            // Only the source record's type ID is used; nothing else from keywordRecordToCopy is
            // read here.
            long keywordRecordTypeID = keywordRecordToCopy.KeywordRecordType.ID;
            IKeywordRecordType existingKeywordRecordType = targetDocument.KeywordRecordTypes.Find(keywordRecordTypeID);
            // When the target document lacks the type, the method returns null instead of
            // throwing, so callers must handle a missing copy.
            if (existingKeywordRecordType != null)
                keywordRecordCopy = existingKeywordRecordType.CreateKeywordRecord(session); 
            return keywordRecordCopy;
        }
    }
}
