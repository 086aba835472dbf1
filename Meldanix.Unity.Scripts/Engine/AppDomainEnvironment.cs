/*
 * Bundles one child app domain with the host-side execution registry and the plug objects created
 * inside that domain, so the authority and factory can enable, dispose and unload them together.
 * Instances are made only through the nested Builder. A caller sets the builder's AppDomain, uses
 * CreateAppDomainInstance to create each plug inside that domain, and calls Build, which copies
 * every property into read-only fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Unity.Scripts.Runtime;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine
{
    internal class AppDomainEnvironment
    {
        private readonly AppDomain _appDomain;
        private readonly HandlerExecutionRegistry _handlerExecutionRegistry;
        private readonly EventExecutionService _eventExecutionService;
        private readonly UnhandledExceptionExtensionPlug _unhandledExceptionExtensionPlug;
        private readonly AssemblyProbeExtensionPlug _assemblyProbeExtensionPlug;
        private readonly TraceLogWriterExtensionPlug _traceLogWriterExtensionPlug;
        private readonly GeneralTraceExtensionPlug _generalTraceExtensionPlug;
        
        public AppDomain AppDomain
        {
            get { return _appDomain; }
        }
        
        public HandlerExecutionRegistry HandlerExecutionRegistry
        {
            get { return _handlerExecutionRegistry; }
        }

        public EventExecutionService EventExecutionService
        {
            get { return _eventExecutionService; }
        }

        public UnhandledExceptionExtensionPlug UnhandledExceptionExtensionPlug
        {
            get { return _unhandledExceptionExtensionPlug; }
        }

        public AssemblyProbeExtensionPlug AssemblyProbeExtensionPlug
        {
            get { return _assemblyProbeExtensionPlug; }
        }

        public TraceLogWriterExtensionPlug TraceLogWriterExtensionPlug
        {
            get { return _traceLogWriterExtensionPlug; }
        }

        public GeneralTraceExtensionPlug GeneralTraceExtensionPlug
        {
            get { return _generalTraceExtensionPlug; }
        }

        /// <summary>
        /// Set by the factory's cleanup to whether AppDomain.Unload succeeded, so it stays false
        /// when the unload threw.
        /// </summary>
        public Boolean IsUnloaded { get; internal set; }

        /// <summary>
        /// Takes a snapshot of the builder's values, so setting builder properties after Build does
        /// not change an existing environment.
        /// </summary>
        private AppDomainEnvironment(Builder builder)
        {
            _appDomain = builder.AppDomain;
            _handlerExecutionRegistry = builder.HandlerExecutionRegistry;
            _eventExecutionService = builder.EventExecutionService;
            _unhandledExceptionExtensionPlug = builder.UnhandledExceptionExtensionPlug;
            _assemblyProbeExtensionPlug = builder.AssemblyProbeExtensionPlug;
            _traceLogWriterExtensionPlug = builder.TraceLogWriterExtensionPlug;
            _generalTraceExtensionPlug = builder.GeneralTraceExtensionPlug;
        }

        public class Builder : Utilities.Builder<AppDomainEnvironment>
        {
            public AppDomain AppDomain { get; set; }

            public HandlerExecutionRegistry HandlerExecutionRegistry { get; set; }

            public EventExecutionService EventExecutionService { get; set; }

            public UnhandledExceptionExtensionPlug UnhandledExceptionExtensionPlug { get; set; }

            public AssemblyProbeExtensionPlug AssemblyProbeExtensionPlug { get; set; }

            public TraceLogWriterExtensionPlug TraceLogWriterExtensionPlug { get; set; }

            public GeneralTraceExtensionPlug GeneralTraceExtensionPlug { get; set; }

            /// <summary>
            /// Creates a TInstance inside the builder's AppDomain, found by assembly full name and
            /// type full name, and unwraps the result. For a MarshalByRefObject type the caller
            /// gets a proxy whose calls run in the child domain. AppDomain must already be set, and
            /// the assembly of TInstance must be loadable from that domain.
            /// </summary>
            [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute", Justification = "The AppDomain call to CreateInstanceAndUnwrap is returning a generic type object from the context of another AppDomain. This means that it is no longer possible to determine the specific assembly and type name if we load the actual type through normal methods. Meldanix's current approach is to ignore the resharper warning, because it is expected that the assembly and type name will not be null. If either of these were null, the cross-appdomain creation below fails at runtime.")]
            [SuppressMessage("ReSharper", "ReturnTypeCanBeEnumerable.Global", Justification = "It is intentional that a specific (non empty or null) typed object is returned from this method. The method is used by a calling method that does not necessarily resolve the type to an enumerable type.")]
            public TInstance CreateAppDomainInstance<TInstance>()
            {
                Type instanceType = typeof(TInstance);
                return (TInstance)AppDomain.CreateInstanceAndUnwrap(instanceType.Assembly.FullName, instanceType.FullName);
            }

            public override AppDomainEnvironment Build()
            {
                AppDomainEnvironment environment = new AppDomainEnvironment(this);
                PostBuildConfiguration(environment);
                return environment;
            }
        }
    }
}
