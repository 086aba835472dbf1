/*
 * Gives one singleton access point to the workflow providers, data-access objects and services a
 * session needs. Apart from the trace provider, which is injected and stored at construction, each
 * member is fetched from the service provider on the first read of its property and then kept for
 * the facade's lifetime. The constructor resolves nothing itself, so building the facade does not
 * build any of the services it exposes behind lazy properties.
 */
using System;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Shared;

using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core
{
    /// <inheritdoc />
    [ExcludeFromUnitTestCodeCoverage("No value in unit testing facade as they only contain other DI'd interfaces")]
    [DependencyInjected( ServiceLifetime.Singleton, typeof( ISessionCacheFacade ) )]
    internal class SessionCacheFacade : ISessionCacheFacade
    {
        /// <summary>
        /// Kept so each lazy factory can resolve its service at the moment its property is first
        /// read, not when the facade is built.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Every Lazy here uses PublicationOnly: if threads race on a first read, several may call
        /// GetRequiredService, but only the first finished value is stored and returned to all; a
        /// factory that throws is not cached, so the next read tries again.
        /// </summary>
        private readonly Lazy<ILifeCycleProvider> _lifeCycleProvider;
        private readonly Lazy<IQueueProvider> _queueProvider;
        private readonly Lazy<ILifeCycleDataAccess> _lifeCycleDataAccess;
        private readonly Lazy<IPermissionService> _permissionsService;
        private readonly Lazy<ITaskListProvider> _taskListProvider;
        private readonly Lazy<ITaskListDataAccess> _taskListDataAccess;
        private readonly Lazy<IQueueDataAccess> _queueDataAccess;
        private readonly Lazy<ITaskExecutionUtils> _taskExecutionUtils;
        private readonly Lazy<IApprovalsDataAccess> _approvalsDataAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionCacheFacade"/> class.
        /// </summary>
        public SessionCacheFacade( IServiceProvider serviceProvider, ILifeCycleDataAccess lifeCycleDataAccess,
            IWorkflowTraceProvider workflowTraceProvider )
        {
            // Each argument must be non-null; a failed check throws before any field is assigned.
            Guard.VerifyArgumentNotNull( serviceProvider, nameof( serviceProvider ) );
            Guard.VerifyArgumentNotNull( lifeCycleDataAccess, nameof( lifeCycleDataAccess ) );
            Guard.VerifyArgumentNotNull( workflowTraceProvider, nameof( workflowTraceProvider ) );

            _serviceProvider = serviceProvider;
            // The factories only capture this instance; if a service is not registered,
            // GetRequiredService throws InvalidOperationException on the first read of that
            // property, not here.
            _lifeCycleProvider = new Lazy<ILifeCycleProvider>( 
                () => _serviceProvider.GetRequiredService<ILifeCycleProvider>(),
                System.Threading.LazyThreadSafetyMode.PublicationOnly );
            _queueProvider = new Lazy<IQueueProvider>( 
                () => _serviceProvider.GetRequiredService<IQueueProvider>(),
                System.Threading.LazyThreadSafetyMode.PublicationOnly );
            _lifeCycleDataAccess = new Lazy<ILifeCycleDataAccess>(
                () => _serviceProvider.GetRequiredService<ILifeCycleDataAccess>(),
                System.Threading.LazyThreadSafetyMode.PublicationOnly );
            _permissionsService = new Lazy<IPermissionService>(
                () => _serviceProvider.GetRequiredService<IPermissionService>(),
                System.Threading.LazyThreadSafetyMode.PublicationOnly );
            _taskListProvider = new Lazy<ITaskListProvider>(
                () => _serviceProvider.GetRequiredService<ITaskListProvider>(),
                System.Threading.LazyThreadSafetyMode.PublicationOnly );
            _taskListDataAccess = new Lazy<ITaskListDataAccess>(
                () => _serviceProvider.GetRequiredService<ITaskListDataAccess>(),
                System.Threading.LazyThreadSafetyMode.PublicationOnly );
            // Unlike the lazy members, the trace provider is taken from the constructor argument
            // and stored as-is, so reading its property never touches the service provider.
            WorkflowTraceProvider = workflowTraceProvider;
            _queueDataAccess = new Lazy<IQueueDataAccess>(
                () => _serviceProvider.GetRequiredService<IQueueDataAccess>(),
                System.Threading.LazyThreadSafetyMode.PublicationOnly );
            _taskExecutionUtils = new Lazy<ITaskExecutionUtils>(
                () => _serviceProvider.GetRequiredService<ITaskExecutionUtils>(), 
                System.Threading.LazyThreadSafetyMode.PublicationOnly );
            _approvalsDataAccess = new Lazy<IApprovalsDataAccess>(
                () => _serviceProvider.GetRequiredService<IApprovalsDataAccess>(),
                System.Threading.LazyThreadSafetyMode.PublicationOnly );
        }

        /// <inheritdoc />
        public ILifeCycleProvider LifeCycleProvider => _lifeCycleProvider.Value;

        /// <inheritdoc />
        public IQueueProvider QueueProvider => _queueProvider.Value;

        /// <inheritdoc />
        public ILifeCycleDataAccess LifeCycleDataAccess => _lifeCycleDataAccess.Value;

        /// <inheritdoc />
        public IPermissionService PermissionService => _permissionsService.Value;

        /// <inheritdoc />
        public ITaskListProvider TaskListProvider => _taskListProvider.Value;

        /// <inheritdoc />
        public ITaskListDataAccess TaskListDataAccess => _taskListDataAccess.Value;

        /// <inheritdoc />
        public IWorkflowTraceProvider WorkflowTraceProvider { get; }

        /// <inheritdoc />
        public IQueueDataAccess QueueDataAccess => _queueDataAccess.Value;

        /// <inheritdoc />
        public ITaskExecutionUtils TaskExecutionUtils => _taskExecutionUtils.Value;

        /// <inheritdoc />
        public IApprovalsDataAccess ApprovalsDataAccess => _approvalsDataAccess.Value;
    }
}
