/*
 * Collects work item helpers for task execution: finding related items, viewing an item as another
 * interface, detecting e-forms, reading and writing system keyword values, and printing documents.
 * Related-item lookups and printing take the execution arguments along with the session.
 */
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Logging;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Tasks.Utilities
{
	public interface ITaskExecutionWorkItemUtils
	{
		IRelatedWorkItemResults GetRelatedItems(ISession session, IWorkItem primaryWorkItem, bool includeItemsWithReadOnlyKeywords, ITaskExecutionArgs executionArgs, IRelatedTaskConfiguration relatedConfiguration);
		/// <summary>
		/// Same as the overload above, but also takes a filter type and a set of filter IDs that
		/// narrow the related items.
		/// </summary>
		IRelatedWorkItemResults GetRelatedItems(ISession session, IWorkItem primaryWorkItem, bool includeItemsWithReadOnlyKeywords, ITaskExecutionArgs executionArgs, IRelatedTaskConfiguration relatedConfiguration, RelatedFilterType filtertype, IEnumerable<long> filterids);
		TInterface GetWorkItemAs<TInterface>(IWorkItem item) where TInterface : class;
		bool IsDocumentAnEform(ISession session, IDocument document, IWorkflowTrace trace);
		void AddToDocumentKnowledgeTransfer(ISession session, IDocument document, long documentTypeID);
		/// <summary>
		/// createArray is optional and defaults to false; lifeCycleID must always be passed.
		/// </summary>
		object GetSystemKeywordValue(ISession session, IWorkItem item, long keywordTypeID, bool stripTimeFromDates, long lifeCycleID, bool createArray = false);
		/// <summary>
		/// throwExceptionOnError defaults to false, so callers relying on the default must check
		/// the returned bool.
		/// </summary>
		bool SetSystemKeywordValue(ISession session, IWorkflowTrace trace, IWorkItem item, long keywordTypeID, object value, long lifeCycleID, bool throwExceptionOnError = false);
		/// <summary>
		/// pageStart and pageEnd go together with printRange; the last flag, isPlatformRestApi, is
		/// passed in by the caller.
		/// </summary>
		ExecutionResult HandlePrint(ISession session, ITaskExecutionArgs args, IWorkItem item, IEnumerable<IDocument> documentList, long printQueueID, long printFormatID, bool isPrintDlgShowed, bool isFirstRevPrinted, bool printRange, long pageStart, long pageEnd, bool isPlatformRestApi);
	}
}
