/*
 * Process-wide static entry point for logging. On first access, ILogger builds a routed provider
 * from ConfigurationSource, or from the global ClientConfigurationSettings where a value is
 * missing, wraps it in a LoggerFactory, logs a start message and hooks up trace forwarding.
 * SetPassthroughLoggerFactory instead makes a host-supplied factory the source of loggers. That
 * host factory takes precedence in both createLogger and CreateLogger<T>. The AuditLogger is built
 * lazily and separately from its own audit routes. CloseLoggers disposes and clears the built
 * objects, so the next access rebuilds them from the current settings.
 */
using Meldanix.Logging.Audit;
using Meldanix.Logging.Configuration;
using Meldanix.Logging.Core;
using Meldanix.Logging.LoggerProviders;
using Meldanix.Logging.Routing;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace Meldanix.Logging
{
	public static class Logger
	{
		/// <summary>
		/// Stays null until the first ILogger access or a passthrough call. CloseLoggers clears it
		/// without disposing it.
		/// </summary>
		private static ILogger _logger;
        /// <summary>
        /// Used by MinimumLevel only when no routed provider exists. Only
        /// SetPassthroughLoggerFactory changes it from None.
        /// </summary>
        private static LogLevel _minimumLevel = LogLevel.None;
        private static readonly object _createLock = new object();
		private static AuditLogger _auditLogger;
		private static readonly object _auditLoggerLock = new object();
		/// <summary>
		/// Owns the active routes. UpdateExistingLoggers, MinimumLevel and ExcludedProfiles read
		/// it, and it stays null while a host factory supplies the loggers.
		/// </summary>
		private static RoutedLoggerProvider _routedLoggerProvider;
        private static ILoggerFactory _loggerFactory;
        /// <summary>
        /// Checked before _loggerFactory by both creation paths. CloseLoggers leaves it in place,
        /// so after a close the next logger still comes from the host.
        /// </summary>
        private static ILoggerFactory _hostedLoggerFactory;
        private static ClientConfigurationSettings _configurationSource;

        public static ClientConfigurationSettings ConfigurationSource
        {
            get => _configurationSource;
            // If the provider already exists, its routes are replaced at once. Otherwise the new
            // settings are read when the provider is first built.
            set
            {
                _configurationSource = value;
                UpdateExistingLoggers();
            }
        }

        public static void UpdateExistingLoggers()
        {
            if (_configurationSource != null && _routedLoggerProvider != null)
            {
                // Rebuilds the route list from the current settings, including the event log
                // source and truncation flag, and gives it to the live provider.
                _routedLoggerProvider.SetRoutes(RouteParsingUtils.CreateRoutesFromConfig(_configurationSource.Routes, _configurationSource.EventLogSource, _configurationSource.TruncateLogValues));
            }
        }

        public static LogLevel MinimumLevel
        {
            get
            {
                // Reading ILogger here can trigger lazy creation, so even querying the level may
                // build the logger and write its start message.
                if (ILogger != null && _routedLoggerProvider != null)
                {
                    return _routedLoggerProvider.MinimumLevel;
                }
                return _minimumLevel;
            }
        }

        public static ILogger ILogger
        {
            get
            {
                if (_logger == null)
                {
                    // Double-checked locking: the outer test skips the lock once the logger
                    // exists, and the inner test stops two threads that both passed the outer test
                    // from each building a logger.
                    lock (_createLock)
                    {
                        if (_logger == null)
                        {
                            SelfLogUtility.Write("Instantiating static ILogger.");
                            _logger = createLogger();
                            // _logger must already be assigned here. MinimumLevel reads ILogger,
                            // and with the field still null this call would re-enter creation on
                            // the same thread, which already holds the lock.
                            EnableTracing(MinimumLevel);
                        }
                    }
                }

                return _logger;
            }
        }

        public static void SetPassthroughLoggerFactory(ILoggerFactory loggerFactory)
        {
            SelfLogUtility.Write("Configuring static Logger for passthrough mode.");
            _hostedLoggerFactory = loggerFactory;
            // A null factory leaves _logger null and the level at None. The next ILogger access
            // then builds the routed logger, because the host factory is also null. Tracing is not
            // enabled on this path.
            _logger = _hostedLoggerFactory?.CreateLogger("Meldanix.Logging");
            _minimumLevel = _logger?.FindMinimumLogLevel() ?? LogLevel.None;
        }

        public static AuditLogger AuditLogger
		{
			get
			{
				if (_auditLogger == null)
				{
					lock (_auditLoggerLock)
					{
						// Uses its own lock, but createAuditLogger reads ILogger, so this path can
						// also take _createLock while still holding this one.
						if (_auditLogger == null)
						{
                            SelfLogUtility.Write("Instantiating static AuditLogger.");
                            _auditLogger = createAuditLogger();
						}
					}
				}

				return _auditLogger;
			}
			set
			{
                SelfLogUtility.Write("Setting static AuditLogger.");
				// Replaces the current instance without disposing the previous one.
				_auditLogger = value;
			}
		}

		public static HashSet<string> ExcludedProfiles
		{
			get
			{
				if (ILogger != null && _routedLoggerProvider != null)
				{
					return _routedLoggerProvider.ExcludedProfiles;
				}
				// With no provider, a new empty set is returned on each call, so anything added to
				// it is not kept.
				return new HashSet<string>();
			}
		}

		public static void CloseLoggers()
		{
            SelfLogUtility.Write("Disposing static Logger class.");
            // Nulling the fields, rather than only disposing, is what makes the lazy getters
            // rebuild everything on next use. _minimumLevel is left unchanged.
            _logger = null;
			_auditLogger?.Dispose();
			_auditLogger = null;
			_routedLoggerProvider?.Dispose();
			_routedLoggerProvider = null;
            _loggerFactory?.Dispose();
            _loggerFactory = null;
		}

		public static ILogger<T> CreateLogger<T>()
		{
            // A host factory wins. Otherwise the factory built by createLogger or by an earlier
            // call here is reused.
            var loggerFactory = _hostedLoggerFactory ?? _loggerFactory;

            if (loggerFactory == null)
            {
		        // Reuses a provider that createLogger already built. Unlike createLogger, this
		        // path writes no start message and does not enable tracing.
		        if (_routedLoggerProvider == null)
		        {
		            // Each value falls back on its own to the global settings when no
		            // ConfigurationSource has been set.
		            var routes = ConfigurationSource?.Routes ?? ClientConfigurationSettings.Settings.Routes;
		            var eventLogSource = ConfigurationSource?.EventLogSource ?? ClientConfigurationSettings.Settings.EventLogSource;
		            var truncateLogValues = ConfigurationSource?.TruncateLogValues ?? ClientConfigurationSettings.Settings.TruncateLogValues;
		
		            var options = new LoggerOptions
		                          {
		                              Routes = routes,
		                              EventLogSource = eventLogSource,
		                              TruncateLogValues = truncateLogValues
		                          };
		            _routedLoggerProvider = RoutedLoggerFactory.FromConfiguration(options, DefaultProfiles.UNDEFINED);
		        }

                _loggerFactory = new LoggerFactory(new List<ILoggerProvider> { _routedLoggerProvider });

                loggerFactory = _loggerFactory;
            }

            return loggerFactory.CreateLogger<T>();
        }

        private static ILogger createLogger()
        {
            // A new provider and factory are built only when neither factory exists yet. Otherwise
            // the existing one is reused and the routes read below are used only for the start
            // message.
            var loggerFactory = _hostedLoggerFactory ?? _loggerFactory;

            var routes = ConfigurationSource?.Routes ?? ClientConfigurationSettings.Settings.Routes;
            var eventLogSource = ConfigurationSource?.EventLogSource ?? ClientConfigurationSettings.Settings.EventLogSource;
            var truncateLogValues = ConfigurationSource?.TruncateLogValues ?? ClientConfigurationSettings.Settings.TruncateLogValues;
            
            if (loggerFactory == null)
            {
                var options = new LoggerOptions
                {
                    Routes = routes,
                    EventLogSource = eventLogSource,
                    TruncateLogValues = truncateLogValues
                };
                _routedLoggerProvider = RoutedLoggerFactory.FromConfiguration(options, DefaultProfiles.UNDEFINED);

                _loggerFactory = new LoggerFactory(new List<ILoggerProvider> { _routedLoggerProvider });

                loggerFactory = _loggerFactory;
            }

            var logger = loggerFactory.CreateLogger("Meldanix.Logging");

            // The start message lists these routes even in passthrough mode, where the host
            // factory does not use them.
            var startMessage = RouteParsingUtils.CreateStartMessage(routes, false);
            logger.LogWithProfile(LogLevel.Information, DefaultProfiles.LOGGING, startMessage);

            return logger;
        }

        private static AuditLogger createAuditLogger()
		{
			// Audit entries use their own AuditRoutes and their own AuditLogger instance, not the
			// shared factory.
			var auditRoutes = ConfigurationSource?.AuditRoutes ?? ClientConfigurationSettings.Settings.AuditRoutes;
			var eventLogSource = ConfigurationSource?.EventLogSource ?? ClientConfigurationSettings.Settings.EventLogSource;
		    var truncateLogValues = ConfigurationSource?.TruncateLogValues ?? ClientConfigurationSettings.Settings.TruncateLogValues;
		
		    var auditLogger = new AuditLogger(
		        new LoggerOptions
		        {
		            AuditRoutes = auditRoutes,
		            EventLogSource = eventLogSource,
                    TruncateLogValues = truncateLogValues
		        });

            var startMessage = RouteParsingUtils.CreateStartMessage(auditRoutes, false);
            // Writing through ILogger means the first AuditLogger access also creates the main
            // logger if it does not exist yet.
            ILogger.LogWithProfile(LogLevel.Information, DefaultProfiles.LOGGING, startMessage);

            return auditLogger;
		}

		public static void EnableTracing(LogLevel level)
		{
            // Passes the _logger field rather than the property, so a call made before creation
            // passes null. The returned previous state is only written to the self-log.
            var result = MeldanixTrace.EnableTracing(_logger);
            MeldanixTrace.Level = LoggingUtils.LogLevelToTraceLevel(level);
            SelfLogUtility.Write($"Enabling System.Diagnostics.Trace listener. Previous state {result}");
        }
	}
}
