/*
 * Runs workflow task lists for callers and reports the outcome. It covers ad hoc, system, API,
 * system-work and load-balancing tasks, resumes or aborts suspended tasks, and filters ad hoc
 * tasks by their filter rules. Each execute method follows the same path: check the arguments and
 * the caller's right to run the task, turn the public TaskExecutionSettings into executor
 * settings, build a TaskExecutor, run it, and turn its ExecutionResult into a TaskExecutionResult.
 * API tasks first find work items through a portfolio relation seeded by the JSON payload. If none
 * are found, they can create a document or WorkView object from that payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Logging;
using static Meldanix.Workflow.Core.ExtensionMethods;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.PropertyBags;
using Meldanix.Workflow.Core.TaskExecution.SuspendedTasks;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.WorkItemMeta;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.WorkView;
using Meldanix.WorkView.ResultObjects;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Workflow.Core.Services
{
    /// <summary>
    /// Registered as transient under three interfaces, so each resolution gets a new instance and
    /// no state is kept between calls beyond the injected services.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Transient, typeof(ITaskExecutionService))]
    [DependencyInjected(ServiceLifetime.Transient, typeof(ITaskExecutionServiceInternal))]
    [DependencyInjected(ServiceLifetime.Transient, typeof(IFilterRuleService))]
    internal class TaskExecutionService : ITaskExecutionService, ITaskExecutionServiceInternal, IFilterRuleService
    {
        /// <summary>
        /// Supplies session and scoped property bags for API task property mappings and the
        /// throwaway scoped bags used during filter rule evaluation.
        /// </summary>
        private readonly IPropertyBagProvider _propertyBagProvider;
        /// <summary>
        /// Read when building a result, to copy the session's last execution status into
        /// TaskExecutionResult.
        /// </summary>
        private readonly ISessionCache _sessionCache;
        /// <summary>
        /// Used only to check that the session can see the API task before running it.
        /// </summary>
        private readonly IApiTaskProvider _apiTaskProvider;

        /// <summary>
        /// Upper bound on how many related work items one API task run will process; further items
        /// from the portfolio query are dropped with a warning.
        /// </summary>
        private const int MaxApiTaskItems = 5000;

        /// <summary>
        /// All three dependencies are required; a null argument fails the guard before any field is
        /// set.
        /// </summary>
        public TaskExecutionService(IPropertyBagProvider propertyBagProvider, ISessionCache sessionCache, IApiTaskProvider apiTaskProvider)
        {
            Guard.VerifyArgumentNotNull(propertyBagProvider, nameof(propertyBagProvider));
            Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));
            Guard.VerifyArgumentNotNull(apiTaskProvider, nameof(apiTaskProvider));

            _propertyBagProvider = propertyBagProvider;
            _sessionCache = sessionCache;
            _apiTaskProvider = apiTaskProvider;
        }

        /// <summary>
        /// Runs one ad hoc task on the given work items in the context of a queue, after confirming
        /// the task is among the queue's ad hoc tasks for this session.
        /// </summary>
        public TaskExecutionResult ExecuteAdHocTask(ISession session, IEnumerable<IWorkItem> workItems, IQueue queue, ITaskList adhocTask, TaskExecutionSettings settings)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItems, nameof(workItems));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.VerifyArgumentNotNull(adhocTask, nameof(adhocTask));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));

            // The lookup goes through the queue's per-session ad hoc task list, so a task that
            // exists but is not offered to this user in this queue is rejected the same way as a
            // missing one.
            if (queue.GetAdHocUserTasks(session).Find(adhocTask.ID) == null)
            {
                throw new TaskExecutionException($"User does not have rights to execute ad hoc task [{adhocTask.ID}] {adhocTask.Name} or the ad hoc task is not in the queue [{queue.ID}] {queue.Name}");
            }

            // Settings are converted before the executor is built because TaskExecutor takes the
            // internal TaskExecutorSettings type.
            var taskExecutorSettings = Convert(session, settings);
            var taskExecutor = new Core.TaskExecution.TaskExecutor(session, queue, workItems, adhocTask.AsEnumerable(), taskExecutorSettings, null);
            var result = taskExecutor.Execute();

            // The executor is passed along with the result so that lock, ownership and queue
            // failures collected during execution reach the caller.
            return Convert(result, taskExecutor);
        }

        /// <summary>
        /// Runs a system task with no queue context; the executor receives null for the queue, so
        /// the returned QueueID is 0.
        /// </summary>
        public TaskExecutionResult ExecuteSystemTask(ISession session, IEnumerable<IWorkItem> workItems, ITaskList systemTask, TaskExecutionSettings settings)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItems, nameof(workItems));
            Guard.VerifyArgumentNotNull(systemTask, nameof(systemTask));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));

            var sessionCache = ServiceProvider.GetRequiredService<ISessionCache>();
            // The right to run is checked against the system tasks that the session cache lists
            // for this session.
            if (sessionCache.GetSystemTasks(session).Find(systemTask.ID) == null)
            {
                throw new TaskExecutionException($"User does not have rights to execute system task [{systemTask.ID}] {systemTask.Name}");
            }

            var taskExecutorSettings = Convert(session, settings);
            var taskExecutor = new Core.TaskExecution.TaskExecutor(session, null, workItems, systemTask.AsEnumerable(), taskExecutorSettings, null);
            var result = taskExecutor.Execute();

            return Convert(result, taskExecutor);
        }

         /// <summary>
         /// Stores a new document of the API task's document type, with keywords taken from the
         /// JSON payload through the task's keyword mappings, and returns it as the created work
         /// item.
         /// </summary>
         private IWorkItem CreateDocument(ISession session, IApiTask apiTask, JsonWorkItem jsonWorkItem, IWorkflowTrace trace)
        {
            Meldanix.Core.Document doc = null;

            // Store privilege checks on the document type are overridden only for the duration of
            // this block, so the new document can be stored no matter what store rights the
            // session has on that type.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(Meldanix.DocumentPrivilege.Store))
            {
                var dt = Meldanix.Core.DocumentType.FromID(session.DataSourceName, apiTask.DocumentTypeID);
                var krl = new Meldanix.Common.Core.Keywords.KeywordRecordList();

                var mappings = apiTask.GetMappings(ApiTaskMappingType.KeywordType);
                // Each mapping becomes a (JSON path, keyword type ID) pair; values found at those
                // paths are added to the keyword record list, which then feeds both the form data
                // and the storage properties.
                jsonWorkItem.AddKeywordFromJsonPaths((Meldanix.Core.Session)session, mappings.Select(o => Tuple.Create(o.JsonPath, o.KeywordTypeID)).ToArray(), dt, krl, trace);

                // The encoding follows the data source: UTF-8 when it uses Unicode, otherwise the
                // platform default encoding.
                var cs = DataSourceManager.Get(session.DataSourceName).UseUnicode ? System.Text.Encoding.UTF8 : System.Text.Encoding.Default;
                var pd = Meldanix.Core.HTML.HTMLServices.CreateFormDiskgroupData((Meldanix.Core.Session)session, dt, krl, cs);
                
                var dsp = new Meldanix.Core.DocumentStorageProperties();
                dsp.DocumentProperties.DocumentType = dt;
                dsp.KeywordProperties.KeywordRecords = krl;
                // The stored document is always given the ASCII file type, because its page is
                // built from the generated form data rather than from an uploaded file.
                dsp.SystemProperties.FileType = Meldanix.Core.FileType.FromID(session.DataSourceName, Meldanix.FileTypes.ASCII);

                // The page data is disposed as soon as the store call returns, whether the call
                // succeeds or throws.
                using (var pageData = Meldanix.Core.PostDataExtensions.CreatePageData(pd, session.DataSourceName))
                {
                    doc = new Meldanix.Core.StorageProvider((Meldanix.Core.Session)session).StoreNewDocument(pageData, dsp);
                }
            }

            // Holds the document returned by StoreNewDocument; the caller adds it to the work item
            // list only when it is not null.
            return doc;
        }

        /// <summary>
        /// Creates a WorkView object of the API task's class, fills its attributes from the JSON
        /// payload, saves it, and returns the matching workflow work item. Any failure is traced
        /// and logged with the raw JSON and then rethrown.
        /// </summary>
        private IWorkItem CreateWorkViewObject(ISession session, IApiTask apiTask, string json, JsonWorkItem jsonWorkItem, IWorkflowTrace trace)
        {
            IWorkItem wi = null;

            string traceMsg = $"Executing WorkView CreateNewObject";
            trace.Write(traceMsg);
            // The start message goes to the workflow trace and, at diagnostics level 2, to session
            // diagnostics; failures are logged at level 1.
            var diagnostics = new Meldanix.Core.OnDemandDiagnostics.SessionDiagnosticsHelper(session, Meldanix.Common.Core.OnDemandDiagnostics.SessionLoggingType.MiscInternal);
            diagnostics.WriteToLog(2, () => { return traceMsg; });

            try
            {
                var classProvider = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>();
                var attributeProvider = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IAttributeProvider>();
                var attributeService = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IAttributeService>();
                var objectService = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IObjectService>();
                var eventLogService = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IEventLogService>();
                var hostExecutionContextService = ServiceProvider.GetRequiredService<Meldanix.WorkView.Core.Services.IInstitutionService>();
                var wiMetaService = ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IWorkItemMetaService>();
               
                // A class ID that does not resolve is treated as a configuration error rather than
                // a runtime failure.
                var cls = classProvider.FromID(session.DataSourceName, apiTask.ClassID);
                if (cls == null)
                {
                    throw new TaskTypeConfigurationException($"Invalid Target Class: class with ID {apiTask.ClassID} could not be found");
                }

                // The object is created first with no attribute values and no store options, and a
                // Create event log entry is written for it; attributes are applied in a second,
                // separate update.
                var wvObjResult = objectService.CreateObject(session, cls, null, Meldanix.WorkView.StoreObjectOptions.None);
                var wvObj = wvObjResult.GetObject(session);
                eventLogService.StoreEventLogEntry(session, Meldanix.WorkView.EventLogType.Create, wvObj.ID, wvObj.ClassID, "");

                wvObj.OriginatesFromWorkflow = true;
                // Attribute values are edited on a clone and then handed to UpdateObject together
                // with the object, rather than being changed on the object itself.
                var av = wvObj.AttributeValues.Clone();
                foreach (var mapping in apiTask.GetMappings(ApiTaskMappingType.Attribute))
                {
                    System.TypeCode tc;
                    // An Empty type code means the JSON path matched nothing, so the mapping is
                    // skipped and the attribute keeps its current value.
                    var jsonValues = jsonWorkItem.ExecuteJsonPath(mapping.JsonPath, out tc);
                    if (tc != System.TypeCode.Empty)
                    {
                        // Only the first match of a JSON path is used, and a blank or
                        // whitespace-only value is ignored, so it never clears an existing
                        // attribute.
                        var value = jsonValues.First()?.ToString();
                        if (!string.IsNullOrWhiteSpace(value))
                        {
                            var attAddr = mapping.AttributeAddress;
                            // Existing attribute values are looked up by the key "_" plus the
                            // attribute address; for example, address 42 is looked up as "_42".
                            var avObj = av.FindBy($"_{attAddr}");
                            if (avObj == null)
                            {
                                // System.Convert is named in full because this class defines its
                                // own Convert methods, which hide the System one. The attribute is
                                // looked up on the class first and then through the provider by
                                // ID. A non-numeric address makes ToInt64 throw, and the catch
                                // below logs and rethrows that exception.
                                var attribute = cls.Attributes.Find(System.Convert.ToInt64(attAddr));
                                if (attribute == null)
                                {
                                    attribute = attributeProvider.FromID(session.DataSourceName, System.Convert.ToInt64(attAddr));
                                }

                                if (attribute == null)
                                {
                                    throw new TaskTypeConfigurationException($"Attribute \"{attAddr}\" not found for class \"{cls.Name}\"");
                                }

                                // A new attribute value is created only when the clone has none
                                // under that key; otherwise the existing value is overwritten in
                                // place.
                                avObj = attributeService.CreateAttributeValue(session, attribute, value);
                                av.Add(avObj);
                            }
                            else
                            {
                                avObj.Value = value;
                            }
                        }
                    }
                }

                // Inactive objects are saved with no options; active ones also get an object file
                // created on the content server and their selected page types overwritten.
                var opts = apiTask.IsCreatedAsInactiveObject ? Meldanix.WorkView.StoreObjectOptions.None : Meldanix.WorkView.StoreObjectOptions.CreateObjectFileToContentServer | Meldanix.WorkView.StoreObjectOptions.OverwriteSelectedPageTypes;
                var result = objectService.UpdateObject(session, wvObj.Class, wvObj, av, opts);

                // Any code other than SuccessNoWarnings, including a success with warnings, is
                // turned into an exception; the catch below logs it and passes it on.
                if (result.Code != Meldanix.WorkView.UpdateObjectReturnCode.SuccessNoWarnings)
                {
                    throw new ApplicationException(result.ErrorMessage);
                }

                // The new object is resolved back to a WorkView work item by object ID and class
                // ID so it can join the API task's work item list.
                wi = wiMetaService.FindWorkItem(session, WorkItemType.WorkView, wvObj.ID, wvObj.ClassID);
            }
            catch (Exception ex)
            {
                // The whole JSON payload is put in the message to make the failing input visible
                // in the trace and the logs.
                var errMsg = $"CreateNewObject execution failed - api task: '{apiTask.Name}'[#{apiTask.ID}]; JSON: {json}";
                trace.Write(errMsg);
                // Errors while writing diagnostics are swallowed so they cannot replace the
                // original exception, which is rethrown with its stack trace intact.
                try
                {
                    diagnostics.WriteToLog(1, () => { return errMsg; });
                    diagnostics.LogException(ex, 1);
                }
                catch
                {
                }

                throw;
            }

            return wi;
        }

        /// <summary>
        /// Runs an API task against a JSON payload. It finds related work items through the task's
        /// portfolio relation. If there are none, it switches to the On Not Found task list and may
        /// create a document or WorkView object. It then applies JSON-to-property mappings and runs
        /// the selected task list on the collected items.
        /// </summary>
        public TaskExecutionResult ExecuteApiTask(ISession session, IApiTask apiTask, string json, TaskExecutionSettings settings)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(apiTask, nameof(apiTask));
            Guard.VerifyArgumentNotNull(json, nameof(json));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));

            // The task is fetched again by ID through the provider; if the session cannot see it,
            // the run is refused.
            if (_apiTaskProvider.GetApiTask(session, apiTask.ID) == null)
            {
                throw new TaskExecutionException($"User does not have rights to execute API task [{apiTask.ID}] {apiTask.Name}");
            }

            // Execution is logged before the disabled check, so calls to a disabled API task are
            // still recorded.
            if (apiTask.LogExecution)
            {
                apiTask.LogApiTaskExecution(session);
            }

            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(session);

            trace.Write($"Executing API Task: [{apiTask.ID}] {apiTask.Name}...");

            // A disabled API task returns a result that carries only the task, with no ID, queue
            // or failed items.
            if (apiTask.IsDisabled)
            {
                trace.Write($"Unable to execute API task [{apiTask.ID}] {apiTask.Name} - the API task is disabled");
                return new TaskExecutionResult()
                           {
                               ApiTask = apiTask
                           };
            }

            var pr = PortfolioRelation.FromID(session.DataSourceName, apiTask.PortfolioRelationID);
            if (pr == null)
            {
                throw new TaskExecutionException($"Unable to find portfolio relation {apiTask.PortfolioRelationID} for API task [{apiTask.ID}] {apiTask.Name}");
            }

            var onFoundTaskList = apiTask.OnFoundTaskList;
            // The payload is wrapped as a JSON work item, which acts as the seed of the portfolio
            // query and as the source for keyword, attribute and property mappings.
            var jsonWorkItem = new JsonWorkItem(json ?? "{}");
            var workItems = new List<IWorkItem>();

            // The query searches from the JSON seed item to items of the API task's work item type
            // and does not apply security keywords to related items.
            var seedItemQueryOptions = new Meldanix.Workflow.Core.Portfolios.RelatedItemQueryOptions { RespectSecurityKeywords = false };
            var portfolioQuery = new Meldanix.Workflow.Core.Portfolios.PortfolioQuery((Meldanix.Core.Session)session, pr, seedItemQueryOptions, Workflow.WorkItemType.Json.AsEnumerable(), apiTask.WorkItemType.AsEnumerable());

            using (var relatedObjects = portfolioQuery.GetItems(jsonWorkItem))
            {
                while (relatedObjects.MoveNext())
                {
                    // The limit is checked before each add, so exactly 5000 related items run
                    // without a warning, while a 5001st item triggers the warning and stops
                    // enumeration.
                    if (workItems.Count >= MaxApiTaskItems)
                    {
                        trace.WriteAlways($"WARNING: Portfolio relation for [{apiTask.ID}] {apiTask.Name} returned more than {MaxApiTaskItems} work items.  " +
                            $"The API task will only be executed on the first {MaxApiTaskItems} work items.");
                        break;
                    }
                    workItems.Add(relatedObjects.Current);
                }
            }

            // With no related items, the task list to run becomes the On Not Found list, and a new
            // work item is created only if that list is enabled and the task is set up for
            // document or WorkView creation.
            if (workItems.Count == 0)
            {
                onFoundTaskList = apiTask.OnNotFoundTaskList;
                if (onFoundTaskList.IsDisabled)
                {
                    trace.Write($"Unable to execute API task [{apiTask.ID}] {apiTask.Name} - the On Not Found task list is disabled");
                }
                else if (apiTask.WorkItemType == WorkItemType.Document && apiTask.DocumentTypeID != 0)
                {
                    // Document creation needs a non-zero document type ID; WorkView creation in
                    // the branch below needs non-zero application and class IDs.
                    var wi = CreateDocument(session, apiTask, jsonWorkItem, trace);
                    if (wi != null)
                    {
                        workItems.Add(wi);
                    }
                }
                else if (apiTask.WorkItemType == WorkItemType.WorkView && apiTask.ApplicationID != 0 && apiTask.ClassID != 0)
                {
                    var wi = CreateWorkViewObject(session, apiTask, json, jsonWorkItem, trace);
                    if (wi != null)
                    {
                        workItems.Add(wi);
                    }
                }
            }
            else if (apiTask.OnFoundTaskList.IsDisabled)
            {
                trace.Write($"Unable to execute API task [{apiTask.ID}] {apiTask.Name} - the On Found task list is disabled");
            }

            // Execution needs at least one work item and an enabled selected task list; the
            // selected list is the On Found list when items were found and the On Not Found list
            // otherwise.
            if (workItems.Count > 0 && !apiTask.IsDisabled && !onFoundTaskList.IsDisabled)
            {
                var apiTaskMappings = apiTask.GetMappings(ApiTaskMappingType.Property);
                if (apiTaskMappings.Any())
                {
                    // Property mappings are applied only when there is something to run. A
                    // property bag type other than Session or Scoped leaves pb null, and the
                    // mappings are skipped.
                    IPropertyBag pb = null;
                    if (apiTask.PropertyBagType == PropertyBagType.Session)
                    {
                        pb = _propertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.DeepClone);
                    }
                    else if (apiTask.PropertyBagType == PropertyBagType.Scoped)
                    {
                        pb = _propertyBagProvider.CreateScopedPropertyBag(session, PropertyBagCachePolicy.DeepClone);
                        // The new scoped bag is stored on the caller's settings object before
                        // conversion, so the executor receives the same bag that the mappings
                        // fill.
                        settings.ScopedPropertyBag = (IScopedPropertyBag)pb;
                    }

                    if (pb != null)
                    {
                        foreach (var apiTaskMapping in apiTaskMappings)
                        {
                            jsonWorkItem.TrySetPropertyFromJsonPath(apiTaskMapping.JsonPath, apiTaskMapping.PropertyName, pb);
                        }

                    }

                }

                var taskExecutorSettings = Convert(session, settings);
                // This executor overload takes the API task and the chosen task list instead of a
                // queue, which lets the result report the API task and any work item it created.
                var taskExecutor = new Core.TaskExecution.TaskExecutor(session, workItems, apiTask, onFoundTaskList, taskExecutorSettings, null);
                var result = taskExecutor.Execute();

                return Convert(result, taskExecutor);
            }

            return new TaskExecutionResult()
                       {
                           ApiTask = apiTask
                       };
        }

        /// <summary>
        /// Resumes a suspended task through its concrete SuspendedTask type and reports the outcome
        /// with the executor that originally ran it.
        /// </summary>
        public TaskExecutionResult ResumeTask(ISession session, ISuspendedTask suspendedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(suspendedTask, nameof(suspendedTask));

            // Passing an ISuspendedTask that is not a SuspendedTask makes these casts throw
            // InvalidCastException.
            var resumedTask = ((SuspendedTask)suspendedTask).Resume();
            var taskExecutor = ((SuspendedTask) suspendedTask).TaskExecutor;

            // A null return from Resume is reported as ExecutionResult.None; otherwise the resumed
            // task is wrapped in a new ExecutionResult.
            if (resumedTask == null)
            {
                return Convert(ExecutionResult.None, taskExecutor);
            }

            return Convert(new ExecutionResult(resumedTask), taskExecutor);
        }

        /// <summary>
        /// Aborts a suspended task through its concrete type; as with ResumeTask, other
        /// implementations fail the cast.
        /// </summary>
        public void Abort(ISession session, ISuspendedTask suspendedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(suspendedTask, nameof(suspendedTask));

            ((SuspendedTask)suspendedTask).Abort();
        }

        /// <summary>
        /// IFilterRuleService entry point; it passes straight to ExecuteFilterRules with the task
        /// and work item arguments swapped.
        /// </summary>
        public ICoreObjectList<ITaskList> Filter(ISession session, IQueue queue, IEnumerable<ITaskList> taskList, IEnumerable<IWorkItem> items)
            => ExecuteFilterRules(session, queue, items, taskList);

        /// <summary>
        /// Returns the ad hoc tasks that should be offered for the given work items. The queue may
        /// be null and is passed to the filter rules as given.
        /// </summary>
        public ICoreObjectList<ITaskList> ExecuteFilterRules(ISession session, IQueue queue, IEnumerable<IWorkItem> workItems, IEnumerable<ITaskList> adhocTasks)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(workItems, nameof(workItems));
            Guard.VerifyArgumentNotNull(adhocTasks, nameof(adhocTasks));

            var filteredList = new CoreObjectList<ITaskList>();
            // Tasks are kept in their input order, because each one is appended as soon as it
            // passes.
            foreach (var task in adhocTasks)
            {
                // Tasks without filter rules are always kept.
                if (!task.IsFilterable)
                {
                    filteredList.Add(task);
                    continue;
                }

                try
                {
                    // A filterable task is kept only if every rule returns True or TaskIsDisabled
                    // for every work item. With an empty work item list, no rule runs and the task
                    // is kept.
                    var isFiltered = true;
                    foreach (var workItem in workItems)
                    {
                        // A fresh scoped property bag is created for each work item, so property
                        // changes made by rules on one item do not affect the next.
                        var scopedPropertyBag = _propertyBagProvider.CreateScopedPropertyBag(session, PropertyBagCachePolicy.DeepClone);
                        var execArgs = TaskExecution.TaskExecutor.CreateExecutionArgsForFilterRuleExecution(session, workItem, queue, _propertyBagProvider, scopedPropertyBag);

                        foreach (var rule in task.FilterRules)
                        {
                            var result = rule.Execute(session, workItem, execArgs);
                            // The first rule result that is neither True nor TaskIsDisabled
                            // rejects the task and stops checking its remaining rules and items.
                            if (result != ExecutionResult.TaskIsDisabled && result != ExecutionResult.True)
                            {
                                isFiltered = false;
                                break;
                            }
                        }

                        if (!isFiltered)
                        {
                            break;
                        }
                    }

                    if (isFiltered)
                    {
                        filteredList.Add(task);
                    }
                }
                catch (Exception e)
                {
                    // When evaluating a task throws, the task is dropped from the list, the error
                    // is traced and written to the error viewer, and the remaining tasks are still
                    // evaluated.
                    var msg = $"Failed to evaluate filter rule for task: [{task.ID}] {task.Name}";
                    WorkflowTrace.GetWorkflowTrace(session).Write(msg);
                    ErrorViewerWriter.Write(TraceCategory.WorkflowTaskType, msg, LogLevel.Error);
                    ErrorViewerWriter.Write(e, null, LogLevel.Error);
                }
            }

            return filteredList;
        }

        /// <summary>
        /// Runs the queue's system work task list on the given items; a queue with no such list
        /// returns TaskExecutionResult.None without creating an executor.
        /// </summary>
        public TaskExecutionResult ExecuteSystemWork(ISession session, IEnumerable<IWorkItem> workItems, IQueue queue, TaskExecutionSettings settings)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItems, nameof(workItems));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));

            if (queue.SystemWorkTaskList == null)
            {
                return TaskExecutionResult.None;
            }

            var taskExecutorSettings = Convert(session, settings);
            var taskExecutor = new Core.TaskExecution.TaskExecutor(session, queue, workItems, queue.SystemWorkTaskList.AsEnumerable(), taskExecutorSettings, null);
            var result = taskExecutor.Execute();

            return Convert(result, taskExecutor);
        }

        /// <summary>
        /// Runs the queue's load-balancing work task list, but only for workload-balanced queues
        /// that have one; every other case returns TaskExecutionResult.None.
        /// </summary>
        public TaskExecutionResult ExecuteLoadBalancingWork(ISession session, IEnumerable<IWorkItem> workItems, IQueue queue, TaskExecutionSettings settings)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItems, nameof(workItems));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));

            if (queue.LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.Workload &&
                queue.LoadBalancingWorkTaskList != null)
            {
                var taskExecutorSettings = Convert(session, settings);
                var taskExecutor = new Core.TaskExecution.TaskExecutor(session, queue, workItems,
                                                                       queue.LoadBalancingWorkTaskList.AsEnumerable(), taskExecutorSettings, null);
                var result = taskExecutor.Execute();

                return Convert(result, taskExecutor);
            }

            return TaskExecutionResult.None;
        }

        /// <summary>
        /// Builds the public result from the execution result and the executor's collected state:
        /// work items not in the queue, locked by other users or owned by other users, plus the
        /// queue, the current item and any API task data.
        /// </summary>
        private TaskExecutionResult Convert(ExecutionResult executionResult, ITaskExecutor taskExecutor)
        {
            Guard.VerifyArgumentNotNull(executionResult, nameof(executionResult));
            Guard.VerifyArgumentNotNull(taskExecutor, nameof(taskExecutor));

            // Only the concrete TaskExecutor exposes a current work item; for any other executor,
            // or when no item is current, CurrentWorkItemID is an empty WorkItemID.
            var te = taskExecutor as Core.TaskExecution.TaskExecutor;            

            return new TaskExecutionResult
                       {
                           ID = taskExecutor.ID,
                           SuspendedTask = executionResult.SuspendedTask,
                           FailedNotInQueueWorkItems = taskExecutor.WorkItemsNotInQueue,
                           FailedLockWorkItems = taskExecutor.WorkItemsLockedByOtherUsers,
                           FailedTakeOwnshipWorkItems = taskExecutor.WorkItemsOwnedByOtherUsers,
                           QueueID = taskExecutor.Queue != null ? taskExecutor.Queue.ID : 0,
                           CurrentWorkItemID = te == null || te.CurrentWorkItem == null ? new WorkItemID() : new WorkItemID(te.CurrentWorkItem),
                           LastExecutionStatus = _sessionCache.GetLastExecutionStatus(taskExecutor.Session),
                           ApiTask = taskExecutor.ApiTask,
                           ApiTaskCreatedWorkItem = taskExecutor.ApiTaskCreatedWorkItem
                       };
        }

        /// <summary>
        /// Copies the public settings onto executor settings. Several names change along the way,
        /// for example ExecuteOnLockedWorkItems becomes IgnoreWorkflowLock and
        /// ValidateWorkItemsInQueue becomes ExecuteOnItemsInQueue.
        /// </summary>
        private Meldanix.Workflow.Tasks.TaskExecutorSettings Convert(ISession session, TaskExecutionSettings settings)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));            

            var tes = new Meldanix.Workflow.Tasks.TaskExecutorSettings()
                          {
                              AllowedSuspendedTaskTypes = settings.AllowedSuspendedTaskTypes,
                              ThrowExceptionForLockedDocuments = settings.ThrowOnWorkItemLocked,
                              IgnoreWorkflowLock = settings.ExecuteOnLockedWorkItems,
                              ExecuteOnItemsInQueue = settings.ValidateWorkItemsInQueue,
                              FromWorkFolder = settings.FromWorkFolder,
                              AssociatedPrimaryDocID = settings.AssociatedPrimaryWorkItemID,
                              RespectOwnership = settings.RespectOwnership,
                              ScopedPropertyBag = settings.ScopedPropertyBag,
                              EnableBreakpoints = settings.EnableBreakpoints,
                              EnableStepbreakpoints = settings.EnableStepbreakpoints
                          };

            // A caller-supplied remaining batch count is fixed and the executor does not update
            // it; without one, UpdateBatchItemsRemaining is set to true.
            if (settings.BatchItemsRemaining.HasValue)
            {
                tes.UpdateBatchItemsRemaining = false;
                tes.BatchItemsRemaining = settings.BatchItemsRemaining.Value;
            }
            else
            {
                tes.UpdateBatchItemsRemaining = true;
            }

            // IsFirstItem is overridden only when the caller gave a value; otherwise
            // OverrideIsFirstItem keeps its default.
            if (settings.IsFirstWorkItem.HasValue)
            {
                tes.OverrideIsFirstItem = true;
                tes.IsFirstItem = settings.IsFirstWorkItem.Value;
            }

            return tes;
        }
    }
}
