using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

using Meldanix;
using Meldanix.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Unity;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.Core.Events;
using Meldanix.Workflow.Core.Unity;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.TaskExecution.SuspendedTasks;
using Meldanix.Workflow.Core.WorkItemQuery;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.RelatedDocuments;
using Meldanix.Workflow.Core.Expressions.LanguageExtensions;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Impersonation;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Expressions;
using Meldanix.Expressions.Extensions.Core;
using Meldanix.Expressions.Extensions.Workflow;
using Meldanix.Expressions.Extensions.Xml;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Workflow.Core
{
    public class Module : Meldanix.Core.Module
    {
        private static readonly object _slock = new object();
        private static Meldanix.Expressions.ILanguage _expressionLanguage;
        /// <summary>
        /// Captured once when the type initializes. Later changes to ServiceProvider.Provider are
        /// not seen here unless the internal setter on Provider is called.
        /// </summary>
        private static System.IServiceProvider _provider = ServiceProvider.Provider;

        /// <summary>
        /// State for one background add-batch run. It travels as the IAsyncResult.AsyncState, so
        /// the progress and end methods can recover the delegate and the running count from the
        /// result alone.
        /// </summary>
        private class AddBatchToLifeCyclesProgress
        {
            public AddBatchToLifeCyclesDelegate Delegate;
            public long BatchID;
            /// <summary>
            /// Written by the worker thread and read by the caller while the run is in progress, so
            /// it is changed only through Interlocked.
            /// </summary>
            public long DocumentsProcessed;
        }

        /// <summary>
        /// The delegate type exists so that BeginInvoke/EndInvoke can run AddBatchToLifeCycles on a
        /// thread-pool thread. Asynchronous delegate invocation works on .NET Framework only.
        /// </summary>
        private delegate void AddBatchToLifeCyclesDelegate(Meldanix.ISession session, long batchID, WindowsIdentityImpersonationHelper impHelper, System.EventHandler<SuspendedAddBatchToWorkflow.DocumentProcessedEventArgs> callback);

        // Protected so the approvals module can derive from it; no one else builds one.
        protected Module()
        {
        }
        /// <summary>
        /// Provider implementation for Core's service provider via Microsoft's ASP.NET Dependency Injection (Microsoft.Extensions.DependencyInjection).
        /// It is recommended to use Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions's GetRequiredService() or GetService() to resolve services directly.
        /// </summary>
        public static System.IServiceProvider Provider
        {
            get
            {
                return _provider;
            }
            internal set
            {
                _provider = value;
            }
        }
        internal static IHTMLProperties GetHTMLProperties(Meldanix.ISession session)
        {
            Guard.DoNotVerify(session);
            return ServiceProvider.GetRequiredService<ISessionCache>().GetHTMLProperties(session);
        }
        internal static bool GetShowCombinedInbox(Meldanix.ISession session)
        {
            Guard.DoNotVerify(session);
            return ((Session)session).User.ShowCombinedWFView;
        }

        /// <summary>
        /// This function executes a system event for the provided source category and ID
        /// </summary>
        /// <param name="session">valid session</param>
        /// <param name="item">parameter workitem to be passed to the events </param>
        /// <param name="options">Specifies the options to use when executing tasks</param>
        /// <param name="eventsource">Source category to get to source category</param>
        /// <param name="eventcategory">Category of the event to get the system events for</param>
        /// <param name="itemTypeID">itemTypeID to get to source subcategory</param>
        /// <returns>A List containing the result of each task that was executed</returns>
        public static System.Collections.Generic.List<ExecutionResult> ExecuteSystemEventForSourceCategoryAndID(Meldanix.ISession session, IWorkItem item, TaskExecutorSettings options, WorkflowEventSource eventsource, long eventcategory, long itemTypeID)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(item);
            Guard.DoNotVerify(options);
            Guard.DoNotVerify(eventcategory);
            Guard.DoNotVerify(itemTypeID);
            return WorkflowEvent.ExecuteSystemEvent((Session)session, item, options, eventsource, eventcategory, itemTypeID, null);
        }

        /// <summary>
        /// This function returns a bool determining whether or not there is a System event for the Document with the corrospending source,eventcategory and sub category.
        /// </summary>
        /// <param name="dataSourceName">Valid datasource name</param>
        /// <param name="wfEventSource">This is the system event source (SDM, Queue, Workflow...</param>
        /// <param name="eventCategory">The category of event</param>
        /// <param name="itemTypeID">This is the System Event's Subcategory (translation depends on the WFEventSource)</param>
        /// <returns>Whether or not there is a System event for the Document with the corrosponding source,eventcategory and subcategory</returns>
        public static bool IsThereWFEventForItem(string dataSourceName, WorkflowEventSource wfEventSource, long eventCategory, long itemTypeID)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(eventCategory);
            Guard.DoNotVerify(itemTypeID);
            IEnumerable<WorkflowEvent> events = WorkflowEvent.GetEventsForSourceCategoryAndSubcategory(dataSourceName, wfEventSource, eventCategory, itemTypeID);
            // Both a null and an empty event list mean that no event exists.
            return events != null && events.Count() > 0;
        }

        /// <summary>
        /// Returns a results collection containing documents or portfolio items related to the specified task which are determined by applying required security and then
        /// optional filtering specified by the values contained in the filterIDs parameter
        /// </summary>
        /// <param name="session">The session to use when returning results</param>
        /// <param name="taskService">The task service from which to return the results</param>
        /// <param name="primary">The PrimaryWorkItem to use for resolving a expression</param>
        /// <param name="includeItemsWithReadOnlyKeywords">Specifies whether or not to include items with read-only keyword values in the results</param>
        /// <param name="executionArgs">The execution arguments which contain information about the context in which the task is executing</param>
        /// <param name="relatedConfiguration">The configuration data for the task</param>
        /// <param name="filtertype">Specifies whether or not to apply the filter to the security-permitted results as an inclusive or an exclusive filter</param>
        /// <param name="filterids">The ids used to filter results if sent</param>
        /// <returns>A results collection containing documents or portfolio items related to the specified task which are determined by applying required security and then
        /// optional filtering specified by the values contained in the filterIDs parameter</returns>
        public static IRelatedWorkItemResults GetRelatedItems(Meldanix.ISession session, ITaskTypeService taskService, IWorkItem primary, bool includeItemsWithReadOnlyKeywords, ITaskExecutionArgs executionArgs, IRelatedTaskConfiguration relatedConfiguration, RelatedFilterType filtertype, IEnumerable<long> filterids)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(relatedConfiguration);
            Guard.DoNotVerify(taskService);
            Guard.DoNotVerify(primary);
            Guard.DoNotVerify(executionArgs);
            Guard.DoNotVerify(relatedConfiguration);
            Guard.DoNotVerify(filterids);
            bool lockItems = false;
            bool isPortfolio = false;

            IPortfolioTaskConfiguration portfolioConfig = null;
            IRelatedDocumentTaskConfiguration documentConfig = relatedConfiguration as IRelatedDocumentTaskConfiguration;

            // A document configuration selects the related-document query. Any other configuration
            // is treated as a portfolio configuration.
            if (documentConfig != null)
            {
                // query will be a related doc query
                lockItems = filtertype == RelatedFilterType.Inclusive ? documentConfig.LockRelated : false;
            }
            else
            {
                isPortfolio = true;
                // The as cast yields null when the configuration is neither a document nor a
                // portfolio configuration. The following line dereferences it, so callers must
                // pass one of the two types.
                portfolioConfig = relatedConfiguration as IPortfolioTaskConfiguration;
                lockItems = filtertype == RelatedFilterType.Inclusive ? portfolioConfig.LockRelated : false;
            }

            // depending if it is a portfolio or a related document query, we will need to use the appropriate configuration.
            RelatedItemQueryOptions queryOptions = new RelatedItemQueryOptions
            {
                TaskID = executionArgs.TaskID,
                TaskName = executionArgs.TaskName,
                LifeCycleID = executionArgs.LifeCycleID,
                IncludeItemsWithReadOnlyKeywords = includeItemsWithReadOnlyKeywords,
                LockItems = lockItems,
                FilterType = filtertype,
                ScopedPropertyBag = executionArgs.ScopedPropertyBag,
                RespectSecurityKeywords = false /* We don't want these keywords to actually set on the selected filter documents.*/
            };
            // Without filter ids, the results are limited only by security and the task
            // configuration.
            if (filterids != null)
            {
                queryOptions.SetFilterIds((Session)session, filterids);
            }

            if (isPortfolio)
            {
                long selectedSpecificID = 0;
                PortfolioQuery query = null;
                // Each branch leaves query null when its configured ID is zero or negative. That
                // case ends in the InvalidConfigurationException below.
                switch (portfolioConfig.RelatedType)
                {
                    case RelatedPortfolioConfigurationType.ByPortfolioType:
                        selectedSpecificID = portfolioConfig.PortfolioTypeID.DatabaseID;
                        if (selectedSpecificID > 0)
                        {
                            IPortfolioType portfolio = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IPortfolioTypeProvider>().GetPortfolioType(session.DataSourceName, selectedSpecificID);
                            query = new PortfolioQuery(session, portfolio, queryOptions, taskService.SupportedWorkItemContentTypes.Select(o => o.ContentType), taskService.SupportedRelatedWorkItemContentTypes.Select(o => o.ContentType));
                        }
                        break;
                    case RelatedPortfolioConfigurationType.ByPortfolioRelation:
                        selectedSpecificID = portfolioConfig.PortfolioRelationID.DatabaseID;
                        if (selectedSpecificID > 0)
                        {
                            PortfolioRelation pr = PortfolioRelation.FromID(session.DataSourceName, selectedSpecificID);
                            query = new PortfolioQuery((Session)session, pr, queryOptions, taskService.SupportedWorkItemContentTypes.Select(o => o.ContentType), taskService.SupportedRelatedWorkItemContentTypes.Select(o => o.ContentType));
                        }
                        break;
                    // Unlike the other two branches, the ad hoc relation ID is used without
                    // checking it for a positive value.
                    case RelatedPortfolioConfigurationType.ByAdHocRelation:
                        PortfolioRelation adhoc = PortfolioRelation.FromID(session.DataSourceName, portfolioConfig.AdHocPortfolioRelation.ID.DatabaseID);
                        query = new PortfolioQuery((Session)session, adhoc, queryOptions, taskService.SupportedWorkItemContentTypes.Select(o => o.ContentType), taskService.SupportedRelatedWorkItemContentTypes.Select(o => o.ContentType));
                        break;
                    default:
                        break;
                }
                // Reached for an unset type or relation ID, or for a RelatedType that no case
                // handles.
                if (query == null)
                {
                    throw new InvalidConfigurationException("No Portfolio Type or Relation configured");
                }
                // Only inclusive queries receive the cached primary work items. Exclusive queries
                // resolve from the primary item alone.
                return queryOptions.FilterType == RelatedFilterType.Inclusive ? query.GetItems(primary, executionArgs.CachedPrimaryWorkItems) : query.GetItems(primary);
            }
            else
            {
                // The associated work item is used only when the task runs from a work folder.
                // Otherwise 0 is passed.
                long associatedWorkItemID = executionArgs.FromWorkFolder ? executionArgs.AssociatedPrimaryWorkItemID : 0;
                SupportRelatedDocumentQuery sq = new SupportRelatedDocumentQuery((Session)session, documentConfig, associatedWorkItemID);
                RelatedDocumentQuery query = new RelatedDocumentQuery((Session)session, sq, queryOptions);
                return queryOptions.FilterType == RelatedFilterType.Inclusive ? query.GetDocuments(primary, executionArgs.CachedPrimaryWorkItems) : query.GetDocuments(primary);
            }
        }


        #region Add Batch To Life Cycle Thread
        internal static IAsyncResult BeginAddBatchToLifeCycles(Meldanix.ISession session, long batchID, System.AsyncCallback callback)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(batchID);
            Guard.DoNotVerify(callback);
            AddBatchToLifeCyclesProgress progress = new AddBatchToLifeCyclesProgress()
            {
                BatchID = batchID,
                Delegate = new AddBatchToLifeCyclesDelegate(AddBatchToLifeCycles)
            };

            // Raised once for each processed document on the worker thread. For example, a batch
            // of 12 documents leaves DocumentsProcessed at 12 when the run finishes normally.
            EventHandler<SuspendedAddBatchToWorkflow.DocumentProcessedEventArgs> callbackHandler = delegate (object sender, SuspendedAddBatchToWorkflow.DocumentProcessedEventArgs args)
            {
                // A plain ++ could lose updates, and the caller can read the value at any time
                // through GetAddBatchToLifeCyclesProgress.
                System.Threading.Interlocked.Increment(ref progress.DocumentsProcessed);
            };

            // Created on the calling thread so that the worker thread can impersonate the caller's
            // Windows identity. The pool thread would otherwise run under the process identity.
            WindowsIdentityImpersonationHelper impersonationHelper = WindowsIdentityImpersonationHelper.Create();
            // The progress object is passed as the async state. GetAddBatchToLifeCyclesProgress
            // and EndAddBatchToLifeCycles depend on it being an AddBatchToLifeCyclesProgress.
            return progress.Delegate.BeginInvoke(session, batchID, impersonationHelper, callbackHandler, callback, progress);
        }

        internal static long GetAddBatchToLifeCyclesProgress(IAsyncResult result)
        {
            Guard.DoNotVerify(result);
            // A snapshot taken while the batch may still be running. The value only grows, and it
            // can lag the real count by the documents now in flight.
            return ((AddBatchToLifeCyclesProgress)result.AsyncState).DocumentsProcessed;
        }

        internal static long EndAddBatchToLifeCycles(IAsyncResult result)
        {
            Guard.DoNotVerify(result);
            AddBatchToLifeCyclesProgress state = (AddBatchToLifeCyclesProgress)result.AsyncState;
            // EndInvoke blocks until the worker finishes and rethrows any exception raised there,
            // including the UI-work exception below. Call it exactly once for each
            // BeginAddBatchToLifeCycles.
            state.Delegate.EndInvoke(result);
            return state.DocumentsProcessed;
        }
        private static void AddBatchToLifeCycles(Meldanix.ISession session, long batchID, WindowsIdentityImpersonationHelper impersonationHelper, System.EventHandler<SuspendedAddBatchToWorkflow.DocumentProcessedEventArgs> callback)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(batchID);
            Guard.DoNotVerify(impersonationHelper);
            Guard.DoNotVerify(callback);
            // Everything inside, including the DocumentProcessed callbacks, runs under the
            // caller's identity. The impersonation ends when this block exits, whether or not an
            // exception is thrown.
            using (impersonationHelper.Impersonate())
            {
                SuspendedAddBatchToWorkflow addBatch = new SuspendedAddBatchToWorkflow((Session)session, batchID);
                if (callback != null)
                {
                    addBatch.DocumentProcessed += callback;
                }

                // A non-null result from Execute means the batch stopped to wait for user
                // interaction. No user is present on this thread, so the run is reported as a
                // failure and EndAddBatchToLifeCycles will rethrow the exception.
                if (addBatch.Execute() != null)
                {
                    throw new System.Exception($"Adding batch {batchID} resulted in some UI work being required.  UI work is not supported in this context");
                }
            }
        }
        #endregion Add Batch To Life Cycle Thread

        /// <summary>
        /// Gets the work items displayed in the combined inbox
        /// </summary>
        public static IWorkItemResultsImpl GetCombinedInboxWorkItems(Meldanix.ISession session)
        {
            Guard.DoNotVerify(session);
            // Only queues the user marked to show in the combined inbox are included. The trailing
            // false is passed through to the queue provider unchanged.
            ICoreObjectList<IQueue> queues = ServiceProvider.GetRequiredService<IQueueProvider>().GetQueues(session, QueueUserOption.ShowInCombined, false);
            return GetDocumentsForQueues(session, queues);
        }
        /// <summary>
        /// Gets the work items displayed in the combined inbox
        /// </summary>
        internal static IWorkItemResultsImpl GetCombinedInboxWorkItems(Meldanix.ISession session, DocumentQuery query)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(query);
            ICoreObjectList<IQueue> queues = ServiceProvider.GetRequiredService<IQueueProvider>().GetQueues(session, QueueUserOption.ShowInCombined, false);
            return GetDocumentsForQueues(session, queues, query);
        }
        /// <summary>
        /// Gets the work items of all queues that support ownership
        /// </summary>
        internal static IWorkItemResultsImpl GetOwnedWorkItems(Meldanix.ISession session, DocumentQuery query)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(query);
            // Queues that do not support ownership are dropped before the query. The results are
            // wrapped as one compound set through GetAllWorkItemsForQueues without queue ordering.
            CoreObjectList<IQueue> queues = new CoreObjectList<IQueue>(ServiceProvider.GetRequiredService<IQueueProvider>().GetQueues(session).Where(q => q.SupportsOwnership));
            return GetAllWorkItemsForQueues(session, queues, query, QueueQueryListType.AllOwnable, false);
        }

        /// <summary>
        /// Gets the top level combined inbox document results, used for typical top level combined inbox display. Caller
        /// is responsible for disposing result.
        /// </summary>
        internal static IWorkItemResultsImpl GetCombinedInboxDocuments(Meldanix.ISession session, DocumentQuery documentQuery)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(documentQuery);
            return GetCombinedInboxWorkItems(session, documentQuery);
        }

        /// <summary>
        /// Gets the top level combined inbox document count.
        /// </summary>
        internal static long GetCombinedInboxDocumentCount(Meldanix.ISession session, DocumentQuery documentQuery)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(documentQuery);
            // Uses the same queue selection as GetCombinedInboxWorkItems, so the count and the
            // list agree on which queues they cover.
            ICoreObjectList<IQueue> queues = ServiceProvider.GetRequiredService<IQueueProvider>().GetQueues(session, QueueUserOption.ShowInCombined, false);
            return GetWorkItemsCountForQueues(session, queues, documentQuery);
        }

        /// <summary>
        /// Called to execute a Unity script with the global variables
        /// </summary>
        /// <param name="session">valid session</param>
        /// <param name="item">Current document</param>
        /// <param name="batchDocumentsRemaining">number of documents remaining in batch if process is running in service</param>
        /// <param name="queue">Current workflow queue</param>
        /// <param name="scopedPropertyBag">scoped property bag that will be passed into the script</param>
        /// <param name="persistentPropertyBag">persistent property bag that will be passed into the script</param>
        /// <param name="scriptID">ID of script to execute</param>
        /// <param name="defaultScriptResult">default result to be assigned to script descriptor</param>
        /// <returns>The script result</returns>
        internal static bool ExecuteUnityScript(Meldanix.Core.Session session, IWorkItem item, long batchDocumentsRemaining, IQueue queue, IPropertyBag scopedPropertyBag, IPropertyBag persistentPropertyBag, long scriptID, bool defaultScriptResult)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(item);
            Guard.DoNotVerify(batchDocumentsRemaining);
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(scopedPropertyBag);
            Guard.DoNotVerify(persistentPropertyBag);
            Guard.DoNotVerify(scriptID);
            // LeaveCached reuses the session's cached bag rather than reloading it. It is wrapped
            // like the others and may be null.
            IPropertyBag sessionPropertyBag = Provider.GetRequiredService<IPropertyBagProvider>().GetSessionPropertyBag(session, PropertyBagCachePolicy.LeaveCached);
            // A null source bag leaves the matching wrapper null. A using statement over null is
            // allowed, so only the wrappers that were created get disposed.
            using (WorkflowScriptDescriptor descriptor = new WorkflowScriptDescriptor(session))
            using (UnityScriptPropertyBag sessionBag = sessionPropertyBag == null ? null : new UnityScriptPropertyBag(sessionPropertyBag))
            using (UnityScriptPropertyBag scopedBag = scopedPropertyBag == null ? null : new UnityScriptPropertyBag(scopedPropertyBag))
            using (UnityScriptPropertyBag persistentBag = persistentPropertyBag == null ? null : new UnityScriptPropertyBag(persistentPropertyBag))
            {
                descriptor.WorkItem = item;
                descriptor.Queue = queue;
                descriptor.SessionPropertyBag = sessionBag;
                descriptor.ScopedPropertyBag = scopedBag;
                descriptor.PersistentPropertyBag = persistentBag;
                descriptor.BatchDocumentsRemaining = batchDocumentsRemaining;
                // The script may overwrite this value. If it does not assign a result, the default
                // given by the caller is returned.
                descriptor.ScriptResult = defaultScriptResult;
                try
                {
                    UnityScriptServices.LegacyExecuteScript(session, scriptID, descriptor);
                }
                finally
                {
                    // Runs even when the script throws. A persistent bag that is a remoting object
                    // is disconnected so that references handed to the script stop working once
                    // the script has finished.
                    if (persistentPropertyBag is System.MarshalByRefObject obj)
                    {
                        System.Runtime.Remoting.RemotingServices.Disconnect(obj);
                    }
                }
                // Read after the finally block, so it reflects whatever the script set before it
                // returned.
                return descriptor.ScriptResult;
            }
        }


        /// <summary>
        /// Gets the Workflow context
        /// </summary>
        /// <param name="session">Valid Session</param>
        /// <returns>WorkflowContext</returns>
        public static WorkflowContext GetWorkflowContext(Meldanix.ISession session)
        {
            Guard.DoNotVerify(session);
            // One WorkflowContext is kept in each session's cache. The factory runs only when the
            // cache has no entry yet, so repeated calls share the same instance.
            return ((Session)session).Cache.GetOrAddItem(CacheKey.WorkflowContext, () => new WorkflowContext());
        }


        #region WorkItemCompound

        /// <summary>
        /// returns a typed collection of documents given a session and collection of queues
        /// </summary>
        /// <param name="session">valid session</param>
        /// <param name="queues">queue collection to get documents from</param>
        /// <returns>typed collection of work items associated with each queue</returns>
        public static IWorkItemResultsImpl GetDocumentsForQueues(Meldanix.ISession session, IEnumerable<IQueue> queues)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queues);
            // The public overload always queries pending items with no filter and does not sort by
            // queue.
            return GetDocumentsForQueues(session, queues, null, QueueQueryListType.OnPending, false);
        }

        /// <summary>
        /// returns a typed collection of documents given a session and collection of queues
        /// </summary>
        /// <param name="session">valid session</param>
        /// <param name="queues">queue collection to get documents from</param>
        /// <param name="query">DocumentQuery containing all properties to be filtered on</param>
        /// <returns>typed collection of work items associated with each queue</returns>
        private static IWorkItemResultsImpl GetDocumentsForQueues(Meldanix.ISession session, IEnumerable<IQueue> queues, DocumentQuery query)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queues);
            Guard.DoNotVerify(query);
            return GetDocumentsForQueues(session, queues, query, QueueQueryListType.OnPending, false);
        }

        /// <summary>
        /// returns a typed collection of documents given a session and collection of queues
        /// </summary>
        /// <param name="session">valid session</param>
        /// <param name="queues">queue collection to get documents from</param>
        /// <param name="documentFilter">optional filter to get only documents that meet criteria</param>
        /// <param name="queuequeryListType">the type of query technique this should use</param>
        /// <param name="sortByQueue">whether the results should be sorted by the order of the passed in queue collection</param>
        /// <returns>typed collection of work items associated with each queue</returns>
        internal static IWorkItemResultsImpl GetDocumentsForQueues(Meldanix.ISession session, IEnumerable<IQueue> queues, DocumentQuery documentFilter, QueueQueryListType queuequeryListType, bool sortByQueue)
        {
            Guard.DoNotVerify(session);
            Guard.VerifyArgumentNotNull(queues, "queues");
            Guard.DoNotVerify(documentFilter);
            CoreObjectList<IQueue> filteredQueues = new CoreObjectList<IQueue>();
            // Only document queues pass through. Other work item types are written to the workflow
            // trace at the detailed level and skipped, so a mixed list yields only documents.
            foreach (IQueue queue in queues)
            {
                if (queue.WorkItemType != WorkItemType.Document)
                {
                    WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Detailed, $"Queue {queue}: invalid content type {queue.WorkItemType}, skipping");
                    continue;
                }

                filteredQueues.Add(queue);
            }

            // The compound query groups results by work item type and a number. Because only
            // document queues remain, the first entry is taken as the whole result. The query must
            // return at least one entry, even for an empty queue list, or First throws.
            return GetWorkItemsForQueues(session, filteredQueues, documentFilter, queuequeryListType, sortByQueue)
                .Values
                .First();
        }

        /// <summary>
        /// returns a typed collection of documents given a session and collection of queues
        /// </summary>
        /// <param name="session">session to use</param>
        /// <param name="queues">generics list of queues</param>
        /// <param name="documentFilter">optional filter to get only documents that meet criteria</param>
        /// <param name="queueQueryListType">the type of query technique this should use</param>
        /// <param name="sortByQueue">whether the results should be sorted by the order of the passed in queue collection</param>
        /// <returns>a dictionary of work item type and result collection tuples</returns>
        internal static Dictionary<Tuple<WorkItemType, long>, IWorkItemResultsImpl> GetWorkItemsForQueues(Meldanix.ISession session, IEnumerable<IQueue> queues, DocumentQuery documentFilter, QueueQueryListType queueQueryListType, bool sortByQueue)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queues);
            Guard.DoNotVerify(documentFilter);
            return GetWorkItemsForQueues(session, queues, new WorkflowFilterInfo(documentFilter), queueQueryListType, sortByQueue);
        }

        /// <summary>
        /// returns a typed collection of documents given a session and collection of queues
        /// </summary>
        /// <param name="session">session to use</param>
        /// <param name="queues">generics list of queues</param>
        /// <param name="filterInfo">Filter info to search on</param>
        /// <param name="queueQueryListType">the type of query technique this should use</param>
        /// <param name="sortByQueue">whether the results should be sorted by the order of the passed in queue collection</param>
        /// <returns>a dictionary of work item type and result collection tuples</returns>
        internal static Dictionary<Tuple<WorkItemType, long>, IWorkItemResultsImpl> GetWorkItemsForQueues(Meldanix.ISession session, IEnumerable<IQueue> queues, WorkflowFilterInfo filterInfo, QueueQueryListType queueQueryListType, bool sortByQueue)
        {
            Guard.DoNotVerify(session);
            Guard.VerifyArgumentNotNull(queues, "queues");
            Guard.DoNotVerify(filterInfo);
            // Anonymous sessions are always switched to filter-pending querying, whatever type the
            // caller asked for.
            if (session.User.ID == Convert.ToInt64(SpecialUserID.Anonymous))
                queueQueryListType = QueueQueryListType.OnFilterPending;
            // The wrapper receives the queue collection as given. Whether it is enumerated once or
            // more often depends on the wrapper, so a lazy sequence may be evaluated more than
            // once.
            WorkItemCompoundQueryImplWrapper workItemQuery = new WorkItemCompoundQueryImplWrapper((Session)session, queues, queueQueryListType);
            return workItemQuery.Execute(filterInfo, sortByQueue);
        }

        /// <summary>
        /// Returns a typed collection of documents given a session and collection of queues. This will return all queues that are the type matching the queue, provided the User
        /// has rights to see the documents in that queue.
        /// </summary>
        /// <param name="session">session to use</param>
        /// <param name="queues">generics list of queues</param>
        /// <param name="documentFilter">optional filter to get only documents that meet criteria</param>
        /// <param name="queueQueryListType">the type of query technique this should use</param>
        /// <param name="sortByQueue">whether the results should be sorted the result by the order of the passed in queue collection</param>
        internal static IWorkItemResultsImpl GetAllWorkItemsForQueues(Meldanix.ISession session, IEnumerable<IQueue> queues, DocumentQuery documentFilter, QueueQueryListType queueQueryListType, bool sortByQueue)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queues);
            Guard.DoNotVerify(documentFilter);
            return GetAllWorkItemsForQueues(session, queues, new WorkflowFilterInfo(documentFilter), queueQueryListType, sortByQueue);
        }

        /// <summary>
        /// Returns a typed collection of documents given a session and collection of queues. This will return all queues that are the type matching the queue, provided the User
        /// has rights to see the documents in that queue.
        /// </summary>
        /// <param name="session">session to use</param>
        /// <param name="queues">generics list of queues</param>
        /// <param name="filterInfo">Filter info for docs to search on</param>
        /// <param name="queueQueryListType">the type of query technique this should use</param>
        /// <param name="sortByQueue">whether the results should be sorted the result by the order of the passed in queue collection</param>
        internal static IWorkItemResultsImpl GetAllWorkItemsForQueues(Meldanix.ISession session, IEnumerable<IQueue> queues, WorkflowFilterInfo filterInfo, QueueQueryListType queueQueryListType, bool sortByQueue)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queues);
            Guard.DoNotVerify(filterInfo);
            Dictionary<Tuple<WorkItemType, long>, IWorkItemResultsImpl> results = GetWorkItemsForQueues(session, queues, filterInfo, queueQueryListType, sortByQueue);

            // Merges every per-type result set into one result collection. Unlike
            // GetDocumentsForQueues, this does not keep only document queues.
            return new WorkItemCompoundResultsWrapper(results);
        }


        /// <summary>
        /// returns the total number of documents given a session and collection of queues
        /// </summary>
        /// <param name="session">session to use</param>
        /// <param name="queues">generics list of queues</param>
        /// <param name="documentFilter">optional filter to get only documents that meet criteria</param>
        /// <returns>a count of all documents in a collection of queues</returns>
        private static long GetWorkItemsCountForQueues(Meldanix.ISession session, ICoreObjectList<IQueue> queues, DocumentQuery documentFilter)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queues);
            Guard.DoNotVerify(documentFilter);
            // The count always uses pending querying and applies none of the anonymous-user switch
            // made in GetWorkItemsForQueues.
            WorkItemCompoundQueryImplWrapper workItemQuery = new WorkItemCompoundQueryImplWrapper((Session)session, queues, QueueQueryListType.OnPending);
            return workItemQuery.ExecuteCount(documentFilter);
        }
        #endregion

        /// <summary>
        /// Gets the cached language to use workflow expressions of all types. This
        /// will delay load the language.
        /// </summary>
        public static Meldanix.Expressions.ILanguage GetExpressionLanguage()
        {
            // Double-checked locking: the first check avoids taking the lock once the language
            // exists, and the second stops two threads that both passed the first check from
            // building it twice.
            if (_expressionLanguage == null)
            {
                lock (_slock)
                {
                    if (_expressionLanguage == null)
                    {
                        // The language is built once for the whole process and shared by every
                        // session. It is created from a new definition taken from the language
                        // definition provider.
                        var def = ServiceProvider.GetRequiredService<ILanguageDefinitionProvider>().CreateLanguageDefinition();
                        // Extensions are added in a fixed order before CreateLanguage, and they
                        // cannot be added after the language is published in the static field.
                        def.AddLanguageExtension(KeywordExtension.EvaluationInstance);
                        def.AddLanguageExtension(WFPropertyBagExtension.Instance);
                        def.AddLanguageExtension(Meldanix.Workflow.Core.Expressions.LanguageExtensions.WorkItemContentLangaugeExtension.Instance);
                        def.AddLanguageExtension(XmlContentExtension.Instance);
                        def.AddLanguageExtension(WFFunctionsLanguageExtension.Instance);

                        // Assigned only after the definition is fully built, so other threads
                        // reading the field without the lock never see a partly configured
                        // language.
                        _expressionLanguage = def.CreateLanguage();
                    }
                }
            }

            return _expressionLanguage;
        }
    }
}
