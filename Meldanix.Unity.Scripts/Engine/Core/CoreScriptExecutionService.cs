/*
 * Holds the services that script execution needs for one data source and hands out execution
 * contexts. The constructor creates the record, assembly, configuration, connection string, system
 * property, client and metrics services for that data source, starts the metrics timer, and then
 * builds an app-domain environment factory from those services plus a single-authority wrapper
 * around it, so the steps must run in that order. CreateScriptExecutionContext builds a context on
 * the authority's current environment and binds it to an operation ID. RecycleEnvironment clears
 * the service caches and recycles the environment, and CleanupSession asks the environment to drop
 * one session's configuration.
 */
using System;
using System.Globalization;

using Core = Meldanix.Core;

using Meldanix.Unity.Scripts.Runtime;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Scripts.Engine.Core.Utilities;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    internal class CoreScriptExecutionService : ScriptExecutionService, ISessionManagementService
    {
        public CoreScriptExecutionService ( string dataSourceName )
            : base( dataSourceName )
        {
            _handlerRecordService = new CoreHandlerRecordService( DataSourceName );
            _assemblyRecordService = new CoreAssemblyRecordService( DataSourceName );
            _assemblyDataService = new CoreAssemblyDataService( DataSourceName );
            _configurationItemService = new CoreConfigurationItemService( DataSourceName );
            _connectionStringService = new CoreConnectionStringService( DataSourceName );
            _systemPropertiesService = new CoreSystemPropertiesService( DataSourceName );
            _scriptServiceClientFactory = new CoreScriptServiceClientFactory();
            _scriptPerformanceMetricsService = new CoreScriptPerformanceMetricsService( DataSourceName );
            // The timer runs from this point until disposing the metrics service stops it.
            ScriptPerformanceMetricsService.StartAutomatedReport();
            // The factory builder reads the service properties, so every service it uses must
            // already be assigned above.
            _appDomainEnvironmentFactory = CreateAppDomainEnvironmentFactory();
            _appDomainAuthority = new SingleAppDomainAuthority( AppDomainEnvironmentFactory );
        }

        protected override void Dispose( bool disposing )
        {
            try
            {
                // The authority is disposed first, before the services its environments were built
                // from, and the factory is disposed last.
                _appDomainAuthority.Dispose();
                _scriptPerformanceMetricsService.Dispose();
                _scriptServiceClientFactory.Dispose();
                _assemblyDataService.Dispose();
                _assemblyRecordService.Dispose();
                _handlerRecordService.Dispose();
                _appDomainEnvironmentFactory.Dispose();
                IsDisposed = true;
            }
            finally { base.Dispose( disposing ); }
        }

        public CoreScriptExecutionContext CreateScriptExecutionContext( Core::Session session ,
            long operationID )
        {
            DisposeGuard.IsNotDisposed<CoreScriptExecutionService>( this, IsDisposed );
            // Zero and negative IDs, for example 0 or -5, throw before any context is built; 1 is
            // the smallest accepted value.
            if( operationID <= 0 ) { throw new ArgumentOutOfRangeException(
                string.Format( CultureInfo.CurrentCulture, "OperationID must be a positive non-zero number: {0}.",
                operationID.ToString() ), "operationID" ); }
            CoreScriptExecutionContext context = null;
            // If construction fails, context is still null. If binding fails, for example on an
            // unknown operation ID, the built context goes to MaybeDispose and the original
            // exception is rethrown unchanged.
            try
            {
                context = CreateScriptExecutionContext( session );
                context.BindOperationID( new LongID(operationID) );
                return context;
            }
            catch
            {
                DisposeUtility.MaybeDispose( context );
                throw;
            }
        }

        /// <summary>
        /// The data source cache reset sentinel calls this when it is disposed. It clears the five
        /// service caches and then recycles the app-domain environment.
        /// </summary>
        public void RecycleEnvironment()
        {
            HandlerRecordService.ClearCache();
            AssemblyRecordService.ClearCache();
            ConfigurationItemService.ClearCache();
            ConnectionStringService.ClearCache();
            SystemPropertiesService.ClearCache();
            AppDomainAuthority.RecycleEnvironment();
        }

        public void CleanupSession( Core::Session session )
        {
            // The using block releases the session configuration access even when cleanup throws.
            using( var sessionAccess = AppDomainAuthority.GetEnvironment().EventExecutionService.AccessSessionConfiguration() )
            {
                // The session ID is used as the runtime context ID, matching the RuntimeContextID
                // that each execution context reports.
                sessionAccess.CleanupSession( new RuntimeContextID( session.ID ) );
            }
        }

        #region private

        private CoreHandlerRecordService HandlerRecordService { get { return _handlerRecordService; } }
        private CoreAssemblyRecordService AssemblyRecordService { get { return ( _assemblyRecordService ); } }
        private CoreAssemblyDataService AssemblyDataService { get { return ( _assemblyDataService ); } }
        private CoreConfigurationItemService ConfigurationItemService { get { return ( _configurationItemService ); } }
        private CoreConnectionStringService ConnectionStringService { get { return ( _connectionStringService ); } }
        private CoreSystemPropertiesService SystemPropertiesService { get { return ( _systemPropertiesService ); } }
        private CoreScriptServiceClientFactory ScriptServiceClientFactory { get { return ( _scriptServiceClientFactory ); } }
        private CoreScriptPerformanceMetricsService ScriptPerformanceMetricsService { 
            get { return ( _scriptPerformanceMetricsService ); } }
        private CoreAppDomainEnvironmentFactory AppDomainEnvironmentFactory { get { return ( _appDomainEnvironmentFactory ); } }
        private SingleAppDomainAuthority AppDomainAuthority { get { return ( _appDomainAuthority ); } }
        private bool IsDisposed { get; set; }

        private CoreScriptExecutionContext CreateScriptExecutionContext(Core::Session session)
        {
            // A new context is built on each call. The factory returns one shared service client,
            // so every context from this service uses the same client and metrics service.
            return ( new CoreScriptExecutionContext.Builder() {
                Session = session,
                AppDomainEnvironment = AppDomainAuthority.GetEnvironment(),
                HandlerRecordService = HandlerRecordService,
                ServiceClient = ScriptServiceClientFactory.CreateServiceClient(),
                PerformanceMetricsService = ScriptPerformanceMetricsService
            }.Build() );
        }

        private CoreAppDomainEnvironmentFactory CreateAppDomainEnvironmentFactory()
        {
            return ( new CoreAppDomainEnvironmentFactory.Builder() {
                DataSourceName = DataSourceName,
                AssemblyDataService = AssemblyDataService,
                AssemblyRecordService = AssemblyRecordService,
                ConfigurationItemService = ConfigurationItemService,
                ConnectionStringService = ConnectionStringService,
                SystemPropertiesService = SystemPropertiesService
            }.Build() );
        }

        private readonly CoreHandlerRecordService _handlerRecordService;
        private readonly CoreAssemblyRecordService _assemblyRecordService;
        private readonly CoreAssemblyDataService _assemblyDataService;
        private readonly CoreConfigurationItemService _configurationItemService;
        private readonly CoreConnectionStringService _connectionStringService;
        private readonly CoreSystemPropertiesService _systemPropertiesService;
        private readonly CoreScriptServiceClientFactory _scriptServiceClientFactory;
        private readonly CoreScriptPerformanceMetricsService _scriptPerformanceMetricsService;
        private readonly CoreAppDomainEnvironmentFactory _appDomainEnvironmentFactory;
        private readonly SingleAppDomainAuthority _appDomainAuthority;
        #endregion private
    }
}
