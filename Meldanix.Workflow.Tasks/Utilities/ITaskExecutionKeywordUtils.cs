/*
 * Declares the keyword operations used during task execution: checking whether an item's keywords
 * are read-only, adding keywords to a document, copying keywords between documents, resolving
 * auto-fill keyset values and reading a work item's keyword values. Most members take the session
 * and a workflow trace, and several report their outcome only as a bool, so callers need to check
 * the returned value.
 */
using System.Collections.Generic;
using Meldanix.Keywords;
using Meldanix.Types;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Tasks.Utilities
{
	public interface ITaskExecutionKeywordUtils
	{
		bool CheckIfKeywordsAreReadOnly(IWorkItem item, ITaskExecutionArgs args);
		bool TryAddKeywordToDocument(ISession session, IWorkflowTrace trace, IWorkItemWithKeywords item, Meldanix.Keywords.IKeyword newKeyword);
		/// <summary>
		/// Unlike the overload that takes a built keyword, this one and the localized variant take
		/// a keyword type ID plus a raw value; the localized form takes that value as a string.
		/// </summary>
		bool TryAddKeywordToDocument<T>(ISession session, IWorkflowTrace trace, IWorkItemWithKeywords item, long keywordTypeID, T value);
		bool TryAddKeywordToDocumentLocalized(ISession session, IWorkflowTrace trace, IWorkItemWithKeywords item, long keywordTypeID, string keyvalue);
		/// <summary>
		/// The source and destination keyword type IDs are passed separately, so they may differ;
		/// truncateValueIfLong is handed in by the caller.
		/// </summary>
		bool CopyKeywordToOtherDocument(ISession session, IWorkflowTrace trace, IWorkItemWithKeywords sourceDocument, IWorkItemWithKeywords destDocument, long sourceKeywordTypeID, long destKeywordTypeID, long lifeCycleID, bool truncateValueIfLong);
		ICoreObjectList<Meldanix.Keywords.IKeyword> GetKeywordsFromAutoFillValue(ISession session, IWorkflowTrace trace,  IWorkItemWithKeywords item, long keysetID, long secondaryKTID, long keynum);
		bool SetAutoFillValueToKeyword(
			ISession session, 
			long keysetID, 
			long secondaryKTID, 
			IWorkItemWithKeywords item, 
			Meldanix.Keywords.IKeyword newKey, 
			IWorkflowTrace trace);

		/// <summary>
		/// Copies only the keyword types listed in copyKeywordTypes. CopyAllKeywordsToOtherDocument
		/// takes the same options and copy strategy but has no such list.
		/// </summary>
		bool CopyKeywordsToOtherDocument(
			ISession session,
			IWorkflowTrace trace,
			IWorkItemWithKeywords sourceDocument,
			IWorkItemWithKeywords destDocument,
			ICoreObjectList<Meldanix.Keywords.IKeywordType> copyKeywordTypes,
			CopyKeywordsOptions options,
            IKeywordRecordCopyCreationStrategy copyStrategy);

        bool CopyAllKeywordsToOtherDocument(
            ISession session,
            IWorkflowTrace trace,
            IWorkItemWithKeywords sourceDocument,
            IWorkItemWithKeywords destDocument,
            CopyKeywordsOptions options,
            IKeywordRecordCopyCreationStrategy copyStrategy);

		/// <summary>
		/// Follows the try pattern: the bool result tells whether a record type was found for
		/// keywordTypeID within allKeywordGroups.
		/// </summary>
		bool GetKeywordRecordTypeForKeywordType(
			ICoreObjectList<Meldanix.Keywords.IKeywordRecordType> allKeywordGroups, 
			long keywordTypeID,
			out Meldanix.Keywords.IKeywordRecordType keyRecordType);

	    /// <summary>
	    /// Works from a data source name and takes no session.
	    /// </summary>
	    ICoreObjectList<Meldanix.Keywords.IKeywordType> GetKeywordTypesForIDs(
            string dataSourceName,
            IEnumerable<long> keywordTypeIDList);

	    bool CheckAutofillKeySetValue(
			ISession session,
			RuleType ruleType,
			long keySetID,
			long secondaryKTID,
			IWorkItemWithKeywords document,
			long checkKeyTypeID,
			ICoreObjectList<Meldanix.Keywords.IKeyword> valuesToBeChecked,
			OperatorType keyOp,
			bool allowWildCards,
			IWorkflowTrace trace);

		/// <summary>
		/// Passing lifeCycleID is optional; when omitted it is 0.
		/// </summary>
		IEnumerable<object> GetWorkItemKeywordValues(
			ISession session,
			IWorkItemWithKeywords workitem,
			long keywordTypeID,
			bool stripTimeFromDates,
			long lifeCycleID = 0);
	}
}
