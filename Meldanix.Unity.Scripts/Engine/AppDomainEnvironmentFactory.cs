/*
 * Creates and tears down the child app domains in which scripts run for one data source.
 * CreateEnvironment fills a builder with a new domain, an execution registry and plug objects
 * created inside that domain, then builds the environment. It then binds each plug to a host-side
 * listener and lets subclasses bind assembly probing and update the application configuration. Any
 * failure during creation cleans up what was made and rethrows. CleanupEnvironment disposes the
 * plugs and unloads the domain. The two listener objects are shared by every environment this
 * factory creates and are disposed only with the factory.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Policy;
using Meldanix.Unity.Scripts.Runtime;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine
{
    internal abstract class AppDomainEnvironmentFactory : IDisposable
    {
        /// <summary>
        /// Used only to build each created app domain's friendly name.
        /// </summary>
        private readonly String _dataSourceName;
        private readonly UnhandledExceptionExtension _unhandledExtension = new UnhandledExceptionExtension();
        private readonly UnityScriptTraceLogWriterListener _traceListener = new UnityScriptTraceLogWriterListener();

        public String DataSourceName
        {
            get { return _dataSourceName; }
        }

        private UnhandledExceptionExtension UnhandledExtension
        {
            get { return _unhandledExtension; }
        }

        private UnityScriptTraceLogWriterListener TraceListener
        {
            get { return _traceListener; }
        }

        private Boolean IsDisposed { get; set; }

        protected AppDomainEnvironmentFactory(String dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            // Disposed only here, because every environment from this factory is bound to these
            // same two instances.
            _unhandledExtension.Dispose();
            _traceListener.Dispose();

            IsDisposed = true;
        }
        
        public AppDomainEnvironment CreateEnvironment()
        {
            AppDomainEnvironment environment = null;
            try
            {
                // If this throws, environment is still null and the builder cleanup inside
                // BuildEnvironment has already released the partial pieces, so the catch below
                // skips environment cleanup.
                environment = BuildEnvironment();
                BindUnhandledExceptionExtension(environment);
                BindAssemblyProbeExtension(environment);
                // Probing is switched on only after the subclass has bound its extension.
                environment.AssemblyProbeExtensionPlug.Enabled = true;
                BindTraceLogWriterTraceLogExtension(environment);
                BindGeneralTraceLogExtension(environment);
                // Subclass hook, run last, after all plugs are bound.
                UpdateApplicationConfiguration(environment);
                UnityScriptTraceLogWriter.Write("Created app domain environment '{0}'", environment.AppDomain.FriendlyName);
                return environment;
            }
            catch (Exception exception)
            {
                UnityScriptTraceLogWriter.Write("Error creating app domain environment: {0}", exception.ToString());
                MaybeCleanupEnvironment(environment);
                throw;
            }
        }

        public virtual void CleanupEnvironment(AppDomainEnvironment environment)
        {
            UnityScriptTraceLogWriter.Write("Cleaning up app domain environment '{0}'", environment.AppDomain.FriendlyName);

            // The plugs and the execution service are disposed while the domain is still loaded;
            // the unload comes last.
            environment.GeneralTraceExtensionPlug.Dispose();
            environment.TraceLogWriterExtensionPlug.Dispose();
            environment.AssemblyProbeExtensionPlug.Dispose();
            environment.EventExecutionService.Dispose();

            if (environment.AppDomain != null)
            {
                // A failed unload is logged by TryUnloadAppDomain and recorded as IsUnloaded false
                // instead of throwing.
                environment.IsUnloaded = TryUnloadAppDomain(environment.AppDomain);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void BindAssemblyProbeExtension(AppDomainEnvironment environment);

        protected abstract void UpdateApplicationConfiguration(AppDomainEnvironment environment);

        private AppDomainEnvironment BuildEnvironment()
        {
            AppDomainEnvironment.Builder builder = new AppDomainEnvironment.Builder();
            try
            {
                // Subclass overrides fill the builder, and anything they assign before a throw is
                // released by CleanupEnvironmentBuild.
                BuildEnvironment(builder);
                return builder.Build();
            }
            catch
            {
                CleanupEnvironmentBuild(builder);
                throw;
            }
        }

        private void MaybeCleanupEnvironment(AppDomainEnvironment environment)
        {
            if (environment == null)
            {
                return;
            }
            CleanupEnvironment(environment);
        }

        /// <summary>
        /// The domain is created first because every CreateAppDomainInstance call needs
        /// builder.AppDomain. The base version does not set EventExecutionService.
        /// </summary>
        protected virtual void BuildEnvironment(AppDomainEnvironment.Builder builder)
        {
            builder.AppDomain = CreateAppDomain(DataSourceName);
            builder.HandlerExecutionRegistry = new HandlerExecutionRegistry();
            builder.UnhandledExceptionExtensionPlug = builder.CreateAppDomainInstance<UnhandledExceptionExtensionPlug>();
            builder.AssemblyProbeExtensionPlug = builder.CreateAppDomainInstance<AssemblyProbeExtensionPlug>();
            builder.TraceLogWriterExtensionPlug = builder.CreateAppDomainInstance<TraceLogWriterExtensionPlug>();
            builder.GeneralTraceExtensionPlug = builder.CreateAppDomainInstance<GeneralTraceExtensionPlug>();
        }

        protected virtual void CleanupEnvironmentBuild(AppDomainEnvironment.Builder builder)
        {
            // Releases the plugs in reverse order of their creation and unloads the domain last; a
            // failed unload is only logged.
            DisposeUtility.MaybeDispose(builder.GeneralTraceExtensionPlug);
            DisposeUtility.MaybeDispose(builder.TraceLogWriterExtensionPlug);
            DisposeUtility.MaybeDispose(builder.AssemblyProbeExtensionPlug);
            DisposeUtility.MaybeDispose(builder.UnhandledExceptionExtensionPlug);
            DisposeUtility.MaybeDispose(builder.EventExecutionService);
            if (builder.AppDomain != null)
            {
                TryUnloadAppDomain(builder.AppDomain);
            }
        }

        private void BindUnhandledExceptionExtension(AppDomainEnvironment environment)
        {
            environment.UnhandledExceptionExtensionPlug.BindExtension(UnhandledExtension);
            environment.UnhandledExceptionExtensionPlug.Enabled = true;
        }

        private void BindTraceLogWriterTraceLogExtension(AppDomainEnvironment environment)
        {
            environment.TraceLogWriterExtensionPlug.BindExtension(TraceListener);
            // Trace plugs are enabled only if host tracing is on when the environment is created;
            // a later change to UnityScriptTraceLogWriter.Enabled is not applied here.
            environment.TraceLogWriterExtensionPlug.Enabled = UnityScriptTraceLogWriter.Enabled;
        }

        private void BindGeneralTraceLogExtension(AppDomainEnvironment environment)
        {
            environment.GeneralTraceExtensionPlug.BindExtension(TraceListener);
            environment.GeneralTraceExtensionPlug.Enabled = UnityScriptTraceLogWriter.Enabled;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "The operation scope Dispose is responsible for returning appdomain to the cache.")]
        private static AppDomain CreateAppDomain(String dataSourceName)
        {
            // For a data source named Sales, the friendly name is "Unity Scripts for DataSource:
            // Sales", which the trace messages then show.
            String applicationName = String.Format("Unity Scripts for DataSource: {0}", dataSourceName);
            //// This is a copy of the current evidence, as otherwise you get a null pointer exception if your assembly is in the gac
            Evidence evidence = new Evidence(AppDomain.CurrentDomain.Evidence);
            // Reusing the current domain's setup gives the child the same application base and
            // configuration file as the host.
            AppDomainSetup domainSetup = AppDomain.CurrentDomain.SetupInformation;
            return AppDomain.CreateDomain(applicationName, evidence, domainSetup);
        }

        private static Boolean TryUnloadAppDomain(AppDomain appDomain)
        {
            Boolean result = false;
            try
            {
                // Any exception from the unload is caught, logged and turns the result into false.
                AppDomain.Unload(appDomain);
                result = true;
            }
            catch (Exception exception)
            {
                UnityScriptTraceLogWriter.Write("Error unloading app domain: {0}", exception.ToString());
            }
            return result;
        }

        /// <summary>
        /// Host-side target for unhandled exceptions reported from child domains. HandleException
        /// returns without acting on the exception.
        /// </summary>
        private class UnhandledExceptionExtension : ImmortalMarshalByRefObject, UnhandledExceptionExtensionPlug.IUnhandledExceptionExtension
        {
            private Boolean IsDisposed { get; set; }

            protected override void Dispose(Boolean disposing)
            {
                try
                {
                    IsDisposed = true;
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }

            public void HandleException(Exception exception)
            {
                return;
            }
        }

        /// <summary>
        /// Host-side trace listener bound to both trace plugs. Each message the plugs pass to Write
        /// is forwarded to the host's UnityScriptTraceLogWriter.
        /// </summary>
        private class UnityScriptTraceLogWriterListener : ImmortalMarshalByRefObject, TraceExtensionPlug.ITraceLogExtension
        {
            private Boolean IsDisposed { get; set; }

            protected override void Dispose(Boolean disposing)
            {
                try
                {
                    IsDisposed = true;
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }

            public void Write(String message)
            {
                UnityScriptTraceLogWriter.Write(message);
            }
        }
    }
}
