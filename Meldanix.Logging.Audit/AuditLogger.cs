/*
 * Writes audit messages to a caller-supplied ILogger, or else to a RoutedLogger built from
 * configured audit routes, and optionally to a SaveMessage callback. The constructor decides the
 * sink: an ILogger is used as given, while options build the routed logger through
 * InitFromOptions, and the options-monitor constructor rebuilds it on each configuration change.
 * WriteSuccess, WriteWarning and WriteFailure set severity and log level, then pass the message to
 * Write, which reports failures or a missing sink through OnWriteError instead of throwing.
 */
using Meldanix.Logging.Configuration;
using Meldanix.Logging.Core;
using Meldanix.Logging.Routing;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;

namespace Meldanix.Logging.Audit
{
    public class AuditLogger : IAuditLogger, IDisposable
    {
        private ILogger _logger;
        private RoutedLogger _routedLogger;

        public ILogger Logger
        {
            get
            {
                // Prefers the injected logger and falls back to the routed one; it is null when
                // neither is set, for example after Dispose.
                return (ILogger)_logger ?? (ILogger)_routedLogger;
            }
        }
       
        /// <summary>
        /// Zero, so OR-ing it with a severity leaves that severity unchanged: 0 | Success is
        /// Success.
        /// </summary>
        private const AuditSeverity SEVERITY_FLAG = 0;

        public Action<AuditMessage> SaveMessage { get; set; }

        public Action<AuditMessage> OnWriteError { get; set; }

        public Action<AuditMessage, object> PopulateAuditMessage { get; set; }

        private readonly IDisposable _onChangeListener;

        [Obsolete("AuditLogger() constructor is deprecated, please use AuditLogger(LoggerOptions loggerOptions) or AuditLogger(ILogger logger) instead.")]
        public AuditLogger()
        {
            // Only AuditRoutes comes from ClientConfigurationSettings; every other option keeps
            // its LoggerOptions default.
            var options = new LoggerOptions
            {
                AuditRoutes = ClientConfigurationSettings.Settings.AuditRoutes
            };
            
            InitFromOptions(options);
        }

        public AuditLogger(LoggerOptions loggerOptions)
        {
            InitFromOptions(loggerOptions);
        }

        public AuditLogger(ILogger logger)
        {
            _logger = logger;
        }
        
        public AuditLogger(IOptionsMonitor<LoggerOptions> loggerOptions)
        {
            InitFromOptions(loggerOptions.CurrentValue);
            
            // Kept so Dispose can unregister the callback; each change rebuilds the routes from
            // the new options.
            _onChangeListener = loggerOptions
                .OnChange(o =>
                {
                    SelfLogUtility.Write(
                        $"Detected change in configuration, Setting up AuditLogger with {o.AuditRoutes.Count} Routes");
                    InitFromOptions(o);
                });
        }

        private void InitFromOptions(LoggerOptions options)
        {
            var auditRoutes = RouteParsingUtils.CreateRoutesFromConfig(options.AuditRoutes,
                options.EventLogSource, 2048);

            // The previous routed logger is disposed before it is replaced, so a reload does not
            // leave the old one open.
            _routedLogger?.Dispose();
            _routedLogger = new RoutedLogger(new RouteCollection(auditRoutes));

            LogStartupMessage(options);
        }

        private void LogStartupMessage(LoggerOptions options)
        {
            // Any exception is swallowed so a failing start message cannot stop construction or a
            // reload.
            try
            {
                var startMessage = RouteParsingUtils.CreateStartMessage(
                    options.AuditRoutes, true);
                Logger.LogWithProfile(LogLevel.Information, "logging", startMessage);
            }
            catch
            {
            }
        }

        private AuditSeverity Severity
        {
            get
            {
                return SEVERITY_FLAG;
            }
        }

        public AuditMessage CreateAuditMessage(object context = null)
        {
            AuditMessage message = new AuditMessage();

            this.PopulateAuditMessage?.Invoke(message, context);

            return message;
        }

        public void WriteSuccess(AuditMessage message)
        {
            message.SeverityFlag = (Severity | AuditSeverity.Success);
            message.LogLevel = LogLevel.Information;
            this.Write(message);
        }

        public void WriteWarning(AuditMessage message)
        {
            message.SeverityFlag = (Severity | AuditSeverity.Warning);
            message.LogLevel = LogLevel.Warning;
            this.Write(message);
        }

        public void WriteFailure(AuditMessage message)
        {
            message.SeverityFlag = (Severity | AuditSeverity.Failure);
            message.LogLevel = LogLevel.Error;
            this.Write(message);
        }

        private void Write(AuditMessage message)
        {
            try
            {

                // With no sink at all, the message counts as failed and goes only to OnWriteError.
                if (SaveMessage == null
                    && _routedLogger == null
                    && _logger == null)
                {
                    OnWriteError?.Invoke(message);
                    return;
                }

                // Null when only SaveMessage is set; the message object itself is passed as the
                // log state.
                Logger?.Log(message.LogLevel, default(EventId), message, null, null);

                SaveMessage?.Invoke(message);

            }
            catch
            {
                // Errors from the logger or SaveMessage end up here, and an exception from
                // OnWriteError is also swallowed, so Write never throws.
                if (OnWriteError != null)
                {
                    try
                    {
                        OnWriteError(message);
                    }
                    catch { }
                }
            }
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Managed resources are released only when called from Dispose(); the finalizer path just
        /// marks the instance as disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    this._onChangeListener?.Dispose();
                    this._routedLogger?.Dispose();
                    this._routedLogger = null;
                    this._logger = null;
                    this.SaveMessage = null;
                }

                disposedValue = true;
            }
        }


        ~AuditLogger()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
