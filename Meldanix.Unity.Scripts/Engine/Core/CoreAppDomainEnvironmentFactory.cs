/*
 * A Builder collects a data source name and five services, and Build passes it to the private
 * constructor, which copies them into readonly fields before PostBuildConfiguration runs on the
 * new factory. The three overrides are hooks of the base factory. One assigns the event execution
 * service, one binds the assembly probe using the record and data services, and one pushes system
 * properties, configuration items and connection strings through that event execution service, so
 * the configuration update depends on the service having been assigned first.
 */
using System;
using Meldanix.Unity.Scripts.Runtime;
using Meldanix.Unity.Scripts.Runtime.Default;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    /// <summary>
    /// Makes the script app domains of one data source: each gets the default event execution
    /// service, an assembly probe that loads script assemblies from the data source, and the data
    /// source's system properties, configuration items and connection strings.
    /// </summary>
    internal class CoreAppDomainEnvironmentFactory : AppDomainEnvironmentFactory
    {
        private readonly AssemblyRecordService _assemblyRecordService;
        private readonly AssemblyDataService _assemblyDataService;
        private readonly ConfigurationItemService _configurationItemService;
        private readonly ConnectionStringService _connectionStringService;
        private readonly SystemPropertiesService _systemPropertiesService;

        /// <summary>
        /// Private, so instances come only from Builder.Build.
        /// </summary>
        private CoreAppDomainEnvironmentFactory( Builder builder )
            : base( builder.DataSourceName )
        {
            _assemblyRecordService = builder.AssemblyRecordService;
            _assemblyDataService = builder.AssemblyDataService;
            _configurationItemService = builder.ConfigurationItemService;
            _connectionStringService = builder.ConnectionStringService;
            _systemPropertiesService = builder.SystemPropertiesService;
        }

        protected override void BuildEnvironment( AppDomainEnvironment.Builder builder )
        {
            // Base setup runs first, so the assignment below replaces any event execution service
            // the base may have set.
            base.BuildEnvironment( builder );
            builder.EventExecutionService = builder.CreateAppDomainInstance<DefaultEventExecutionService>();
        }

        protected override void BindAssemblyProbeExtension( AppDomainEnvironment environment )
        {
            environment.AssemblyProbeExtensionPlug.BindExtension( new DefaultAssemblyProbeExtension(
                environment.HandlerExecutionRegistry, _assemblyRecordService, _assemblyDataService ) );
        }

        protected override void UpdateApplicationConfiguration( AppDomainEnvironment environment )
        {
            // The access object is disposed when the block ends, even if the update throws.
            using( ApplicationConfigurationAccess access = environment.EventExecutionService.AccessApplicationConfiguration() )
            {
                // The services are asked for their values on every update; the Core configuration
                // item and connection string services shown here answer from their cache until
                // ClearCache.
                access.UpdateConfiguration( new ApplicationConfigurationAccess.Update()
                {
                    SystemProperties = _systemPropertiesService.GetSystemProperties(),
                    ConfigurationItems = _configurationItemService.GetConfigurationItems(),
                    ConnectionStrings = _connectionStringService.GetConnectionStrings()
                } );
            }
        }

        public class Builder : Meldanix.Unity.Scripts.Utilities.Builder<CoreAppDomainEnvironmentFactory>
        {
            public String DataSourceName { get; set; }

            public AssemblyRecordService AssemblyRecordService { get; set; }

            public AssemblyDataService AssemblyDataService { get; set; }

            public ConfigurationItemService ConfigurationItemService { get; set; }

            public ConnectionStringService ConnectionStringService { get; set; }

            public SystemPropertiesService SystemPropertiesService { get; set; }

            public override CoreAppDomainEnvironmentFactory Build()
            {
                // No builder property is checked for null; a missing service fails only when the
                // hook that uses it runs.
                CoreAppDomainEnvironmentFactory value = new CoreAppDomainEnvironmentFactory( this );
                PostBuildConfiguration( value );
                return value;
            }
        }
    }
}
