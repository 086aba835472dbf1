/*
 * Holds the process-wide registrar lists and runs them. Initialize creates the built-in registrars
 * once and splits them into global and per-data-source lists. It then builds AssemblyRegistration
 * over all of them so the scan fills each registrar's type map. Register runs the global
 * registrars once, for the first data source seen, and the per-data-source registrars once for
 * each distinct data source name. All state is static and shared by every instance, and registrars
 * can only be added before the global run.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.Registration.Enums;
using Meldanix.Core.Registration.Interface;
using Meldanix.Logging;

namespace Meldanix.Core.Registration
{
    public class RegistrationManager : IListenerResolver
    {
        private static readonly object _lock = new object();
        private static AssemblyRegistration _assemblyRegistration;

        /// <summary>
        /// Becomes true after the global registrars run; from then on AddRegistrar throws.
        /// </summary>
        protected static bool Registered { get; set; } = false;
        protected static bool Initialized { get; set; } = false;
        private static readonly List<Registrar> _globals = new List<Registrar>();
        /// <summary>
        /// Case-insensitive, so "Main" and "MAIN" are registered only once.
        /// </summary>
        protected static HashSet<string> RegisteredDatasources { get; } = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

        private static readonly List<Registrar> _datasources = new List<Registrar>();

        /// <summary>
        /// New up and register all applicable listners, registrars, etc. Should ONLY be done once!
        /// </summary>
        public void Initialize()
        {
            // Checked before and after taking the lock, so calls after initialization skip the
            // lock entirely.
            if (!Initialized)
            {
                lock (_lock)
                {
                    if (!Initialized)
                    {
                        TraceLogWriter.Write("*** Begin RegistrationManager Initialization");
                        AddRegistrar<AdminEventListenerRegistrar>(RegistrationLevel.Datasource);
                        AddRegistrar<DocumentEventListenerRegistrar>(RegistrationLevel.Datasource);
                        AddRegistrar<EntityEventListenerRegistrar>(RegistrationLevel.Datasource);
                        AddRegistrar<FolderEventListenerRegistrar>(RegistrationLevel.Datasource);
                        AddRegistrar<ReportCaptureEventListenerRegistrar>(RegistrationLevel.Datasource);
                        AddRegistrar<UsageLoggerRegistrar>(RegistrationLevel.Datasource);
                        AddRegistrar<IntegrationServicesRegistrar>(RegistrationLevel.Datasource);
                        // The OEM singleton is added rather than a new instance, so its static
                        // accessors read the fields this scan fills.
                        AddRegistrar<OemRegistrar>(OemRegistrar.Instance, RegistrationLevel.Global);

                        // Runs after every AddRegistrar call, so Identifiers yields all the
                        // registrars when AssemblyRegistration is built.
                        RegisterAssemblies();
                        Initialized = true;
                        TraceLogWriter.Write("*** End RegistrationManager Initialization");
                    }
                }
            }
        }

        /// <summary>
        /// Yields global registrars first, then per-data-source ones, each in the order they were
        /// added.
        /// </summary>
        private static IEnumerable<ITypeIdentifier> Identifiers
        {
            get
            {
                foreach (var registrar in _globals)
                {
                    yield return registrar;
                }
                foreach (var registrar in _datasources)
                {
                    yield return registrar;
                }
            }
        }

        /// <summary>
        /// The global run comes first, so it happens before any data source is registered.
        /// </summary>
        public void Register(string dataSourceName)
        {
            checkAndRunGlobal(dataSourceName);
            checkAndRunDatasource(dataSourceName);
        }

        protected void RegisterAssemblies()
        {
            _assemblyRegistration = new AssemblyRegistration(Identifiers);
        }

        /// <summary>
        /// Global registrars receive the name of whichever data source triggered the first call;
        /// later data sources never run them again.
        /// </summary>
        private static void checkAndRunGlobal(string dataSourceName)
        {
            if (!Registered)
            {
                lock (_lock)
                {
                    if (!Registered)
                    {
                        foreach (var registrar in _globals)
                        {
                            registrar.Register(dataSourceName);
                        }
                        Registered = true;
                    }
                }
            }
        }

        /// <summary>
        /// With no per-data-source registrars the name is never recorded and the scheduler check is
        /// never run.
        /// </summary>
        private static void checkAndRunDatasource(string dataSourceName)
        {
            if (_datasources.Count == 0)
            {
                return;
            }
            if (!RegisteredDatasources.Contains(dataSourceName))
            {
                lock (_lock)
                {
                    if (!RegisteredDatasources.Contains(dataSourceName))
                    {
                        foreach (var registrar in _datasources)
                        {
                            registrar.Register(dataSourceName);
                        }

                        UnitySchedulerService.CheckUnitySchedulerServicesAreActive(5, dataSourceName);
                        // The name is recorded only after every registrar and the scheduler check
                        // succeed; if one throws, the next Register call for that name runs all of
                        // them again, including the ones that already finished.
                        RegisteredDatasources.Add(dataSourceName);
                    }
                }
            }
        }

        /// <summary>
        /// A string that does not resolve to a type, or resolves to a type that is not a Registrar,
        /// is ignored without error.
        /// </summary>
        internal static void AddRegistrar(string typeString, RegistrationLevel level)
        {
            Type type;
            if (AssemblyRegistration.CreateTypeFromTypeString(typeString, out type))
            {
                var iRegistrar = Activator.CreateInstance(type) as Registrar;
                if (iRegistrar != null)
                {
                    AddRegistrar(iRegistrar, level);
                }
            }
        }

        private static void AddRegistrar<Tregistrar>(RegistrationLevel level) where Tregistrar : Registrar, new()
        {
            AddRegistrar(new Tregistrar(), level);
        }

        private static void AddRegistrar<Tregistrar>(Tregistrar registrar, RegistrationLevel level) where Tregistrar : Registrar
        {
            // Checked outside the lock; only the list update itself is locked.
            if (Registered)
            {
                throw new InvalidOperationException("Registration already occurred.");
            }
            lock (_lock)
            {
                // A level other than Global or Datasource matches no case, and the registrar is
                // dropped.
                switch (level)
                {
                    case RegistrationLevel.Global:
                        _globals.Add(registrar);
                        break;

                    case RegistrationLevel.Datasource:
                        _datasources.Add(registrar);
                        break;
                }
            }
        }
    }
}
