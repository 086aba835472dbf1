using Meldanix.Common.Core.Studio.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ITaskTypeConfigurationService = Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService;

namespace Meldanix.Workflow.Core.Services
{
    using IO = System.IO;

    /// <summary>
    /// Registered as a singleton, so the constructor runs once and every add-in is loaded before
    /// any lookup is served.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(Meldanix.Workflow.Services.ITaskManagerService))]
    internal class TaskManagerService : Meldanix.Workflow.Services.ITaskManagerService
    {
        #region Fields Declarations ..........................................................
        private readonly IWorkflowTrace _trace;
        private readonly IWorkflowModule _workflowModule;
        private readonly Dictionary<IWorkflowTaskTypeModule, AssemblyName> _addinList = new Dictionary<IWorkflowTaskTypeModule, AssemblyName>();
        private readonly Dictionary<Guid, ITaskTypeService> _id2TaskTypeService = new Dictionary<Guid, ITaskTypeService>();
        private readonly Dictionary<Type, Dictionary<Guid, Object>> _serviceType2IdAndService = new Dictionary<Type, Dictionary<Guid, Object>>();
        private readonly Dictionary<Type, ITaskTypeService> _configurationType2TaskTypeService = new Dictionary<Type, ITaskTypeService>();
        private readonly object _lock = new object();
        #endregion Fields Declarations

        #region Constructors .................................................................
        /// <summary>
        /// A missing or broken add-in is traced and skipped rather than thrown, so construction
        /// completes even with no task types loaded.
        /// </summary>
        public TaskManagerService()
        {
            _trace = Core.Trace.WorkflowTrace.GetWorkflowTrace();
            _workflowModule = new WorkflowModule();

            // The task types of the add-in Meldanix.Core.Workflow.Tasks.Configuration.dll are
            // built into this assembly, so the add-in loaded is the running assembly.
            var addinFileNames = new List<String>()
            {
                typeof(TaskManagerService).Assembly.Location,
            };
            LoadAddIns(addinFileNames);
        }
        #endregion Constructors

        #region Methods ......................................................................

        #region ITaskManagerService

        /// <summary>
        /// Returns true if the IWFTaskServer is capable of supporting the specified task.
        /// </summary>
        /// <param name="taskTypeID">The task type ID to evaluate.</param>
        /// <returns>True if the IWFTaskServer is capable of supporting the specified task type.</returns>
        public bool IsTaskTypeIDSupported(System.Guid taskTypeID)
        {
            return _id2TaskTypeService.ContainsKey(taskTypeID);
        }

        /// <inheritdoc/>         
        public bool TryGetTaskTypeService(System.Guid taskTypeID, out ITaskTypeService service)
        {
            return _id2TaskTypeService.TryGetValue(taskTypeID, out service);
        }

        /// <inheritdoc/>         
        public bool TryGetServiceForTaskType<Tservice>(System.Guid id, out Tservice service) where Tservice : class
        {
            var tservice = typeof(Tservice);
            // Every lookup runs under the lock, so two callers racing on the same service type
            // never both call Add and no reader sees a map while it is written.
            Dictionary<Guid, Object> dictionary;
            {
                lock (_lock)
                {
                    if (!(_serviceType2IdAndService.TryGetValue(tservice, out dictionary)))
                    {
                        dictionary = new Dictionary<Guid, Object>();
                        _serviceType2IdAndService.Add(typeof(Tservice), dictionary);
                    }
                }
            }

            // Each per-service dictionary maps a task type id, primary or related, to the resolved
            // service, or to null when the task type cannot supply that service.
            Object serviceAsObject;
            {
                // This will be a new taskTypeType (or a Tservice at least)
                lock (_lock)
                {
                    // A miss here can also mean the id is unknown to every add-in; nothing is
                    // cached then, so such lookups reach the add-in map on every call.
                    if (!(dictionary.TryGetValue(id, out serviceAsObject)) && _id2TaskTypeService.TryGetValue(id, out var taskTypeService))
                    {
                        if (taskTypeService.TryResolve<Tservice>(out service))
                        {
                            serviceAsObject = service;
                            // Keyed by the primary ID and every related id, not by the requested
                            // id, so one resolve answers later lookups through any alias of the
                            // same task type.
                            dictionary[taskTypeService.ID] = serviceAsObject;
                            foreach (var relatedTaskTypeID in taskTypeService.RelatedTaskTypes)
                            {
                                dictionary[relatedTaskTypeID] = serviceAsObject;
                            }
                        }
                        else
                        {
                            // Cache the fact that this TaskType does not support TService so next time we can bypass tryResolve
                            dictionary.Add(id, null);
                        }
                    }
                }
            }

            // A cached null, or an unknown id, leaves serviceAsObject null, so this returns false
            // with service set to null.
            service = serviceAsObject as Tservice;
            return (service != null);
        }
        #endregion ITaskManagerService

        /// <summary>
        /// Looks up the id of the task type registered for the specified task configuration type.
        /// </summary>
        /// <returns>True if a task type is registered for the configuration type.</returns>
        public bool TryGetTaskTypeService(Type taskConfiguration, out Guid taskTypeID)
        {
            Guard.VerifyArgumentNotNull(taskConfiguration, nameof(taskConfiguration));
            if (_configurationType2TaskTypeService.TryGetValue(taskConfiguration, out var taskTypeService))
            {
                // Only task types whose configuration service reports a non-null type are in this
                // map; a second task type with the same configuration type makes Add throw during
                // loading.
                taskTypeID = taskTypeService.ID;
                return true;
            }

            taskTypeID = Guid.Empty;
            return false;
        }

        /// <summary>
        /// Given a task type id, this method will return the primary task type id.
        /// The primary task type id will be a unique task type id. It will not be 
        /// one of the related task type id's.
        /// </summary>
        /// <param name="id">The id of the task type.</param>
        /// <returns>The primary id of the task type. If the taks type id is not 
        /// supported by the task server then the passed in id will be returned.</returns>
        public Guid GetPrimaryTaskTypeID(System.Guid id)
        {
            // A related id maps to the task type that owns it, so its ID is the primary; an
            // unknown id is returned unchanged, not Guid.Empty.
            if (_id2TaskTypeService.TryGetValue(id, out var taskTypeService))
            {
                return taskTypeService.ID;
            }
            return id;
        }

        /**
         * This method will load all the workflow add-ins found in the specified list of assemblies.
         * @param names The list of workflow assemblies to load.
         * @exception ArgumentNullException If the specified list of assembly file names is null.
         */
        private void LoadAddIns(IEnumerable<String> addInFileNames)
        {
            Guard.VerifyArgumentNotNull(addInFileNames, nameof(addInFileNames));
            // Runs from the constructor, so the lock serialises loading with nothing else; the
            // maps are then read without locking.
            lock (_lock)
            {
                foreach (var addinFileName in addInFileNames)
                {
                    string fullPath;
                    // Rooted names are used as given without checking that the file exists; a
                    // missing file then fails inside LoadAddIn and is only traced.
                    if (IO.Path.IsPathRooted(addinFileName))
                    {
                        fullPath = addinFileName;
                    }
                    else
                    {
                        if (!TryGetAddInFullPath(addinFileName, out fullPath))
                        {
                            _trace.WriteAlways(WorkflowTraceLevel.Error, "Failed to find assembly: {0}", addinFileName);
                            continue;
                        }
                    }

                    LoadAddIn(fullPath);
                }
            }
        }

        /**
         * This method will load a single workflow addin contained in the assembly.
         * @param fullPath The full path to the assembly.
         * @exception ArgumentNullException If the specified fullPath is null.
         */
        private void LoadAddIn(String fullPath)
        {
            Guard.VerifyArgumentNotNull(fullPath, nameof(fullPath));

            try
            {
                _trace.WriteAlways(WorkflowTraceLevel.Information, "Loading assembly {0}...", fullPath);
                AssemblyName addinAssemblyName = AssemblyName.GetAssemblyName(fullPath);
                Assembly assembly = Assembly.Load(addinAssemblyName);
                Type addinType = typeof(IWorkflowTaskTypeModule);
                // Only the first type that implements IWorkflowTaskTypeModule is used; any later
                // ones in the same assembly are ignored. In the running assembly, which holds the
                // task type base classes too, the add-in's module is ConfigurationModule.
                Type moduleType = assembly == typeof(TaskManagerService).Assembly ? typeof(Meldanix.Core.Workflow.Tasks.Configuration.ConfigurationModule)
                    : assembly.GetLoadableTypes().Where(o => addinType.IsAssignableFrom(o)).FirstOrDefault();
                if (moduleType == null)
                {
                    _trace.WriteAlways(WorkflowTraceLevel.Error, "Assembly {0} is not a valid add-in.  No implementation of IWorkflowTaskTypeModule found", fullPath);
                    return;
                }

                // The module type must have a public constructor that takes one IWorkflowModule,
                // or CreateInstance throws and the whole assembly is skipped.
                IWorkflowTaskTypeModule addInModule = (IWorkflowTaskTypeModule)Activator.CreateInstance(moduleType, _workflowModule);

                // Recorded before its task types are registered, so a failure part way leaves the
                // module listed with only some of its ids mapped.
                _addinList.Add(addInModule, addinAssemblyName);
                var taskTypes = GetTaskTypes(addInModule);
                foreach (var taskType in taskTypes)
                {
                    // The first add-in to claim an id keeps it; a later duplicate is skipped
                    // whole, related ids included. The message names an action or rule type when
                    // the id is a known one.
                    if (_id2TaskTypeService.ContainsKey(taskType.ID))
                    {
                        ActionType actionType = WorkflowUtils.GetActionTypeFromActionTypeID(taskType.ID);

                        String message;
                        if (actionType != ActionType.Unknown)
                        {
                            message = string.Format("Failed to add action task {0}.  It has been added previously.", actionType);
                        }
                        else
                        {
                            RuleType ruleType = WorkflowUtils.GetRuleTypeFromRuleTypeID(taskType.ID);
                            if (ruleType != RuleType.Unknown)
                            {
                                message = string.Format("Failed to add rule task {0}.  It has been added previously.", ruleType);
                            }
                            else
                            {
                                message = string.Format("Failed to add task {0}.  It has been added previously.", taskType.ID);
                            }
                        }

                        _trace.WriteAlways(WorkflowTraceLevel.Warning, message);
                        continue;
                    }

                    // The primary id is added before the related ids, so a related id equal to its
                    // own primary id is reported as a duplicate.
                    _id2TaskTypeService.Add(taskType.ID, taskType);
                    if (taskType.TryResolve<ITaskTypeConfigurationService>(out var configurationService))
                    {
                        var configurationType = configurationService.ConfigurationType;
                        if (configurationType != null)
                        {
                            _configurationType2TaskTypeService.Add(configurationType, taskType);
                        }
                    }

                    // Map the various task types that are supported by our main task type.
                    foreach (var taskTypeID in taskType.RelatedTaskTypes)
                    {
                        // A related id already claimed, by this or an earlier task type, is
                        // skipped and traced; the remaining related ids are still mapped.
                        if (_id2TaskTypeService.ContainsKey(taskTypeID))
                        {
                            ActionType actionType = WorkflowUtils.GetActionTypeFromActionTypeID(taskTypeID);

                            String message;
                            if (actionType != ActionType.Unknown)
                            {
                                message = string.Format("Failed to add related action task {0}.  It has been added previously.", actionType);
                            }
                            else
                            {
                                RuleType ruleType = WorkflowUtils.GetRuleTypeFromRuleTypeID(taskTypeID);
                                if (ruleType != RuleType.Unknown)
                                {
                                    message = string.Format("Failed to add related rule task {0}.  It has been added previously.", ruleType);
                                }
                                else
                                {
                                    message = string.Format("Failed to add related task {0}.  It has been added previously.", taskTypeID);
                                }
                            }

                            _trace.WriteAlways(WorkflowTraceLevel.Warning, message);
                            continue;
                        }

                        _id2TaskTypeService.Add(taskTypeID, taskType);
                    }
                }


                // Counts cover everything the provider returned, skipped duplicates included. A
                // task type with 3 related ids adds 1 to its own kind and 4 to that kind's total.
                Int64 numActions = 0L;
                Int64 numTotalActions = 0L;
                Int64 numRules = 0L;
                Int64 numTotalRules = 0L;
                foreach (var taskType in taskTypes)
                {
                    if (taskType.IsAction)
                    {
                        numActions++;
                        numTotalActions += taskType.RelatedTaskTypes.Count() + 1;
                    }
                    else
                    {
                        numRules++;
                        numTotalRules += taskType.RelatedTaskTypes.Count() + 1;
                    }
                }

                _trace.WriteAlways(WorkflowTraceLevel.Verbose, "Assembly {0} loaded ({1} actions, {2} rules) - ({3} total actions, {4} total rules)", fullPath, numActions, numRules, numTotalActions, numTotalRules);
            }
            catch (Exception addInException)
            {
                // Any failure in loading, instantiating or registering is traced and swallowed, so
                // one bad add-in never stops the others.
                _trace.WriteAlways(addInException);
            }
        }


        /**
         * This method will retrieve the task types supported by the specified task add-in module.
         * @param addInModule The workflow task add-in module to query information from.
         * @return The list of task types supported by the specified add-in module. If the specified
         *         module does not support an implementation of IWorkflowTaskAddInModule.TaskTypesProvider
         *         then an empty list will be returned.
         * @exception ArgumentNullException If the passed in add-in module is null.
         */
        private IEnumerable<ITaskTypeService> GetTaskTypes(IWorkflowTaskTypeModule addInModule)
        {
            Guard.VerifyArgumentNotNull(addInModule, nameof(addInModule));

            // A module that cannot resolve a provider contributes no task types but stays in the
            // add-in list.
            if (addInModule.TryResolve<ITaskTypeProviderService>(out var provider))
            {
                return provider.GetTaskTypes();
            }

            // The addIn does not implement IWorkflowTaskTypeAddInModule.ITaskTypesProvider
            return new ITaskTypeService[0];
        }

        /**
         * This method will return the fully qualified path to the filename.
         * @param addInFileName The assembly to return the path for.
         * @param fullPath The full path to the assembly.
         * @return True if the full path was found for the specified assembly filename.
         */
        static private bool TryGetAddInFullPath(String addInFileName, out String fullPath)
        {
            Guard.VerifyArgumentNotNull(addInFileName, nameof(addInFileName));

            fullPath = null;

            // Are we dealing with methods called from unit tests?  In those cases, the assemblies
            // we're trying to load are in the debug directory (AppDomain.CurrentDomain.BaseDirectory).
            String tempName = AppDomain.CurrentDomain.BaseDirectory + (AppDomain.CurrentDomain.BaseDirectory.EndsWith("\\") ? "" : "\\") + addInFileName;
            if (IO.File.Exists(tempName))
            {
                fullPath = tempName;
                return true;
            }

            // Look in the plugin directory.  If we can't find one then attempt to make it from the
            // AppDomain's probePath.
            String currentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            String relativeSearchPath = AppDomain.CurrentDomain.RelativeSearchPath;
            if (!string.IsNullOrEmpty(relativeSearchPath))
            {
                // Probing subdirectories are separated by semicolons and taken relative to the
                // base directory; the first existing match wins.
                foreach (var subDirectory in relativeSearchPath.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    tempName = IO.Path.Combine(currentDirectory, subDirectory);
                    tempName = IO.Path.Combine(tempName, addInFileName);
                    if (IO.File.Exists(tempName))
                    {
                        fullPath = tempName;
                        return true;
                    }
                }
            }

            // Unable to determine full path.
            return false;
        }
        #endregion Methods

        /// <summary>
        /// An internal library class used to access the server from task types and task type
        /// addins.
        /// </summary>
        private class WorkflowModule : IWorkflowModule
        {
            public WorkflowModule()
            {

            }

            /// <summary>
            /// Always reports run mode and resolves no services, so add-ins get nothing from the
            /// host through this module.
            /// </summary>
            public bool IsConfigurationMode => false;

            public bool TryResolve<T>(out T service) where T : class
            {
                service = null;
                return false;
            }
        }
    }
}
