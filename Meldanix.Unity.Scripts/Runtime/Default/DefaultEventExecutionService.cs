namespace Meldanix.Unity.Scripts.Runtime.Default
{
    /// <summary>
    /// Represents a default implementation of the <see cref="EventExecutionService"/>.
    /// </summary>
    internal class DefaultEventExecutionService : EventExecutionService
    {
        /// <summary>
        /// The service owns these and shares them with every context it creates; contexts never
        /// dispose them.
        /// </summary>
        private readonly DefaultHandlerFactory _handlerFactory = new DefaultHandlerFactory();
        private readonly DefaultEventExecutorFactory _eventExecutorFactory = new DefaultEventExecutorFactory();
        private readonly DefaultApplicationConfigurationService _applicationConfigurationService = new DefaultApplicationConfigurationService();
        private readonly DefaultApplicationCacheService _applicationCacheService = new DefaultApplicationCacheService();
        private readonly DefaultApplicationFactory _applicationFactory;

        private DefaultHandlerFactory HandlerFactory => _handlerFactory;

        private DefaultEventExecutorFactory EventExecutorFactory => _eventExecutorFactory;

        private DefaultApplicationFactory ApplicationFactory => _applicationFactory;

        private DefaultApplicationConfigurationService ApplicationConfigurationService => _applicationConfigurationService;

        private DefaultApplicationCacheService ApplicationCacheService => _applicationCacheService;

        private bool IsDisposed { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultEventExecutionService" /> class.
        /// </summary>
        public DefaultEventExecutionService() : base()
        {
            // Built in the constructor because it needs the two service fields, which are set
            // before the constructor body runs.
            _applicationFactory = new DefaultApplicationFactory(this.ApplicationConfigurationService, ApplicationCacheService);
        }

        /// <summary>
        /// Releases all resources used by the current instance.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> if the method call comes from a Dispose method (its value is <see langword="false"/> if it comes from a finalizer); otherwise, <see langword="false"/>.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                // The factory is disposed first: its applications use the cache and configuration
                // services, so those must still be alive.
                _applicationFactory.Dispose();
                _applicationCacheService.Dispose();
                _applicationConfigurationService.Dispose();

                IsDisposed = true;
            }
            finally
            {
                // The base dispose runs on every call, even after the first, because of the
                // finally.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Creates the event execution context.
        /// </summary>
        /// <returns>The event execution context.</returns>
        public override EventExecutionContext CreateEventExecutionContext()
        {
            return new DefaultEventExecutionContext.Builder
            {
                HandlerFactory = this.HandlerFactory,
                EventExecutorFactory = this.EventExecutorFactory,
                ApplicationFactory = this.ApplicationFactory
            }.Build();
        }

        /// <summary>
        /// Accesses the application configuration.
        /// </summary>
        /// <returns>The application configuration access.</returns>
        public override ApplicationConfigurationAccess AccessApplicationConfiguration()
        {
            return new DefaultApplicationConfigurationAccess(this.ApplicationConfigurationService);
        }

        /// <summary>
        /// Accesses the session configuration.
        /// </summary>
        /// <returns>The session configuration access.</returns>
        public override SessionConfigurationAccess AccessSessionConfiguration()
        {
            // Session configuration access is given the cache service and the application factory.
            return new DefaultSessionConfigurationAccess(ApplicationCacheService, ApplicationFactory);
        }
    }
}
