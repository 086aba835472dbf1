/*
 * Exposes the workflow lifecycle, property bag, queue and task list providers, plus the workflow
 * lock service, each resolved lazily from the container on first access and then cached.
 * PublicationOnly may run a factory more than once under contention but keeps a single result.
 */
using System;
using System.Threading;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;

namespace Meldanix.WorkView.Core.Facades
{
    internal class WorkflowProviderAccess : IWorkflowProviderAccess
    {
        private readonly Lazy<ILifeCycleProvider> _lifeCycleProvider;
        private readonly Lazy<IPropertyBagProvider> _propertyBagProvider;
        private readonly Lazy<IQueueProvider> _queueProvider;
        private readonly Lazy<ITaskListProvider> _taskListProvider;
        private readonly Lazy<IWorkflowLockService> _workflowLockService;
        private readonly IServiceProvider _serviceProvider;

        public WorkflowProviderAccess(IServiceProvider serviceProvider)
        {
            // A null provider is rejected here, at construction, rather than on the first property
            // read.
            Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
            _serviceProvider = serviceProvider;
            _lifeCycleProvider = new Lazy<ILifeCycleProvider>(() => _serviceProvider.GetRequiredService<ILifeCycleProvider>(), LazyThreadSafetyMode.PublicationOnly);
            _propertyBagProvider = new Lazy<IPropertyBagProvider>(() => _serviceProvider.GetRequiredService<IPropertyBagProvider>(), LazyThreadSafetyMode.PublicationOnly);
            _queueProvider = new Lazy<IQueueProvider>(() => _serviceProvider.GetRequiredService<IQueueProvider>(), LazyThreadSafetyMode.PublicationOnly);
            _taskListProvider = new Lazy<ITaskListProvider>(() => _serviceProvider.GetRequiredService<ITaskListProvider>(), LazyThreadSafetyMode.PublicationOnly);
            // GetService, unlike GetRequiredService, returns null when the lock service is not
            // registered. That null is cached as the value, so WorkflowLockService can be null and
            // callers need to check it.
            _workflowLockService = new Lazy<IWorkflowLockService>(() => _serviceProvider.GetService<IWorkflowLockService>(), LazyThreadSafetyMode.PublicationOnly);
        }

        public ILifeCycleProvider LifeCycleProvider => _lifeCycleProvider.Value;
        public IPropertyBagProvider PropertyBagProvider => _propertyBagProvider.Value;
        public IQueueProvider QueueProvider => _queueProvider.Value;
        public ITaskListProvider TaskListProvider => _taskListProvider.Value;
        public IWorkflowLockService WorkflowLockService => _workflowLockService.Value;
    }
}
