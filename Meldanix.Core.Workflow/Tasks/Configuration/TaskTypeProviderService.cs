/*
 * Finds the task type services in one assembly by reflection and builds them only once.
 * GetTaskTypes reads a Lazy, so the scan runs on the first call and every later call returns the
 * same list. Each concrete type that implements ITaskTypeService is skipped if it is excluded or
 * marked TaskTypeDontLoad. Otherwise it is built with the module and kept only when its ID is
 * whitelisted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    public class TaskTypeProviderService : ITaskTypeProviderService
    {
        #region Fields
        private readonly Assembly _assembly;
        private readonly ConfigurationModule _module;
        private readonly Lazy<IEnumerable<ITaskTypeService>> _addInTasks;
        #endregion

        public TaskTypeProviderService(Assembly assembly, ConfigurationModule module)
        {
            _assembly = assembly;
            _module = module;
            // The Lazy factory constructor runs GetTaskTypeServices at most once, even under
            // concurrent calls, and caches any exception it throws.
            _addInTasks = new Lazy<IEnumerable<ITaskTypeService>>(GetTaskTypeServices);
        }

        public IEnumerable<ITaskTypeService> GetTaskTypes()
        {
            return _addInTasks.Value;
        }

        private IEnumerable<ITaskTypeService> GetTaskTypeServices()
        {
            List<ITaskTypeService> typeServices = new List<ITaskTypeService>();
            Type interfaceType = typeof(ITaskTypeService);
            foreach (Type taskType in _assembly.GetLoadableTypes().Where(o => interfaceType.IsAssignableFrom(o)))
            {
                if (!taskType.IsAbstract)
                {
                    // This check applies only in configuration mode. Because && binds tighter than
                    // ||, each flag guards its own namespace: Test types need TestTasksEnabled and
                    // EISMessageBroker types need AreMessageBrokerTasksEnabled.
                    if (_module.Workflow.IsConfigurationMode && (!TasksUtils.TestTasksEnabled && taskType.Namespace.StartsWith("Meldanix.Core.Workflow.Tasks.Configuration.Test") ||
                                                                  !TasksUtils.AreMessageBrokerTasksEnabled && taskType.Namespace.StartsWith("Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker")))
                    {
                        continue;
                    }

                    if (taskType.GetCustomAttribute<TaskTypeDontLoadAttribute>() != null)
                    {
                        continue;
                    }

                    // Each type needs a constructor that accepts the ConfigurationModule, or
                    // CreateInstance throws.
                    ITaskTypeService typeService = (ITaskTypeService)Activator.CreateInstance(taskType, _module);

                    if (TaskWhitelist.IsWhitelisted(typeService.ID))
                    {
                        typeServices.Add(typeService);
                    }
                    else
                    {
                        // A type that is not whitelisted is logged, not thrown, so the scan goes
                        // on.
                        ConfigurationLog.Write($"WARNING: Task '{typeService.Name}' with id '{typeService.ID}' has not been whitelisted and will not be available in Workflow");
                    }
                }
            }

            return typeServices;
        }
    }
}
