/*
 * Default strategy for recreating a keyword record on a target work item. It creates an empty
 * record of the same record type, or returns null when the target does not define that record
 * type.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core
{
	public class KeywordRecordCopyCreationStrategy : IKeywordRecordCopyCreationStrategy {
    public IKeywordRecord CreateKeywordRecordCopy(ISession session,
      IWorkItemWithKeywords targetDocument,
      IKeywordRecord keywordRecordToCopy) {
      Guard.DoNotVerify<ISession>(session);
      Guard.DoNotVerify<IWorkItemWithKeywords>(targetDocument);
      Guard.DoNotVerify<IKeywordRecord>(keywordRecordToCopy);
      return (IKeywordRecord) KeywordRecordCopyCreationStrategy.CreateKeywordRecord(session, targetDocument, keywordRecordToCopy);
    }

    internal static KeywordRecord CreateKeywordRecord(ISession session,
      IWorkItemWithKeywords targetDocument,
      IKeywordRecord keywordRecordToCopy) {
      Guard.DoNotVerify<ISession>(session);
      Guard.DoNotVerify<IWorkItemWithKeywords>(targetDocument);
      Guard.DoNotVerify<IKeywordRecord>(keywordRecordToCopy);
      KeywordRecord keywordRecord = (KeywordRecord) null;
      long keywordRecordTypeId = keywordRecordToCopy.KeywordRecordType.ID;
      // The lookup is by record type ID on the target. The is pattern also yields null when the
      // found object is not a KeywordRecordType, and no keywords are copied here.
      if (targetDocument.KeywordRecordTypes.Find(keywordRecordTypeId) is
        Common.Core.Keywords.KeywordRecordType keywordRecordType)
        keywordRecord = keywordRecordType.CreateKeywordRecord(session);
      return keywordRecord;
    }
  }
}
