namespace Meldanix.Unity.Scripts.Runtime.Default
{
    /// <summary>
    /// Represents a default implementation of the <see cref="ApplicationConfigurationAccess"/>.
    /// </summary>
    internal class DefaultApplicationConfigurationAccess : ApplicationConfigurationAccess
    {
        /// <summary>
        /// The service is shared and passed in, not owned; disposing this access object does not
        /// dispose the service.
        /// </summary>
        private readonly DefaultApplicationConfigurationService _applicationConfigurationService;

        private DefaultApplicationConfigurationService ApplicationConfigurationService =>
            _applicationConfigurationService;

        private bool IsDisposed { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultApplicationConfigurationAccess" /> class. Uses the supplied configuration service.
        /// </summary>
        /// <param name="applicationConfigurationService">The application configuration service.</param>
        public DefaultApplicationConfigurationAccess(DefaultApplicationConfigurationService applicationConfigurationService)
        {
            _applicationConfigurationService = applicationConfigurationService;
        }

        /// <summary>
        /// Releases all resources used by the current instance.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> if the method call comes from a Dispose method (its value is <see langword="false"/> if it comes from a finalizer); otherwise, <see langword="false"/>.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Only a flag is set; the finally still runs the base dispose if setting it throws.
            try
            {
                IsDisposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Updates the configuration that the current instance corresponds to.
        /// </summary>
        /// <param name="update">The update object.</param>
        public override void UpdateConfiguration(ApplicationConfigurationAccess.Update update)
        {
            // Turns the access-level update into a service update. Each part that comes back null
            // is left unchanged by the service.
            var supportUpdate = new ApplicationConfigurationService.Update
            {
                SystemProperties = CreateUnitySystemPropertiesUpdate(update.SystemProperties),
                ConfigurationItems = CreateUnityConfigurationItemsUpdate(update.ConfigurationItems),
                ConnectionStrings = CreateUnityConnectionStringsUpdate(update.ConnectionStrings)
            };

            // The service applies all three parts under its one lock, so readers never see a mix
            // of old and new values.
            this.ApplicationConfigurationService.UpdateConfiguration(supportUpdate);
        }
    }
}
