/*
 * Forwards diagnostic profile messages to a Microsoft.Extensions.Logging logger whose provider is
 * built from the routes in the client configuration settings. The constructor creates the routed
 * provider and one logger, and both Write overloads send each message through that logger. Before
 * logging, ConvertToUnityMessageObject copies the message's fields into a
 * MeldanixLoggingMessageObject and uses Map to translate its severity. IsEnabled uses the same Map
 * to answer level checks. Dispose releases the provider only once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Meldanix.Logging;
using Meldanix.Logging.Configuration;
using Meldanix.Logging.LoggerProviders;
using Meldanix.Logging.Routing;
using Meldanix.Unity.Logging;
using Meldanix.Unity.Logging.Messages;
using Microsoft.Extensions.Logging;

using IMessage = Meldanix.Unity.Logging.Messages.IMessage;

namespace Meldanix.Unity.Scripts.Runtime
{
    #region Code

    internal class MeldanixLoggingWriter : IProfileWriter, IDisposable
    {
        #region Construction

        /// <summary>
        /// The finalizer passes false, so it only sets the disposed flag and never touches the
        /// managed provider.
        /// </summary>
        ~MeldanixLoggingWriter()
        {
            Dispose(false);
        }

        public MeldanixLoggingWriter(string profile)
        {
            Profile = profile;
            LoggerProvider = GetLoggerProvider();
            // The logger category is the writer's full type name, so every message shares one
            // category no matter which class produced it.
            Logger = LoggerProvider.CreateLogger(typeof(MeldanixLoggingWriter).FullName);
        }

        #endregion

        #region Public Methods

        public bool IsEnabled(Diagnostics.DiagnosticsLevel level)
        {
            // The level goes through its invariant string form so that Map can be shared with the
            // string severities of messages.
            return Logger.IsEnabled(Map(level.ToString(CultureInfo.InvariantCulture)));
        }

        public void Write(IEnumerable<IMessage> messages)
        {
            if (messages == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(messages));
            }

            // Messages are converted and logged one by one, so if a later message fails to
            // convert, the earlier ones have already been written.
            foreach (IMessage message in messages)
            {
                Logger.LogMessage(ConvertToUnityMessageObject(message));
            }
        }

        public void Write(IMessage message)
        {
            if (message == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(message));
            }

            Logger.LogMessage(ConvertToUnityMessageObject(message));
        }

        internal static MeldanixLoggingMessageObject ConvertToUnityMessageObject(IMessage message)
        {
            // The direct cast throws InvalidCastException for any IMessage that is not a
            // UnityMessage.
            var unityMessage = (UnityMessage)message;
            // Datasource is carried as TenantId and ContextId as CorrelationId. Messages of type
            // Unity are labelled "Unity API", and every other type is labelled with its enum name.
            var messageObject = new MeldanixLoggingMessageObject
            {
                Method = unityMessage.Method,
                LogLevel = Map(unityMessage.Severity),
                Class = unityMessage.Class,
                SourceLine = unityMessage.SourceLine,
                AppPoolName = unityMessage.AppPoolName,
                TenantId = unityMessage.Datasource,
                SessionId = unityMessage.SessionGuid,
                User = unityMessage.User,
                CorrelationId = unityMessage.ContextId,
                Message = unityMessage.MessageText,
                ProcessId = unityMessage.ProcessID,
                Profile = message.Type == MessageType.Unity ? "Unity API" : message.Type.ToString(),
                ["ThreadId"] = unityMessage.ThreadID,
                ["Timestamp"] = (DateTimeOffset)unityMessage.SourceTime
            };
            return messageObject;
        }

        #endregion

        #region Private Methods

        private static LogLevel Map(string diagnosticLevel)
        {
            // Text that names a DiagnosticsLevel member is mapped through the switch, and any
            // member other than these four throws.
            if (Enum.TryParse(diagnosticLevel, out Diagnostics.DiagnosticsLevel level))
            {
                return level switch
                {
                    Diagnostics.DiagnosticsLevel.Verbose => LogLevel.Trace,
                    Diagnostics.DiagnosticsLevel.Error => LogLevel.Error,
                    Diagnostics.DiagnosticsLevel.Warning => LogLevel.Warning,
                    Diagnostics.DiagnosticsLevel.Info => LogLevel.Information,
                    _ => throw new NotSupportedException($"{nameof(LogLevel)} '{diagnosticLevel}' is not supported.")
                };
            }
            // "Show Always" is not an enum name, so it is matched here, ignoring case, and mapped
            // to Critical, the highest level.
            if (string.Equals(diagnosticLevel, "Show Always", StringComparison.InvariantCultureIgnoreCase))
            {
                return LogLevel.Critical;
            }
            throw new NotSupportedException($"{nameof(Diagnostics.DiagnosticsLevel)} '{diagnosticLevel}' is not supported.");
        }

        private static ILoggerProvider GetLoggerProvider()
        {
            ClientConfigurationSettings settings = ClientConfigurationSettings.Settings;
            IEnumerable<IRoute> routes = RouteParsingUtils.CreateRoutesFromConfig(settings.Routes, settings.EventLogSource, settings.TruncateLogValues);
            // The provider is given the routes parsed from the settings together with the name
            // "unity-profile".
            return RoutedLoggerProvider.WithRoutes(routes, "unity-profile");
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing, so the provider is disposed at
            // most once.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    LoggerProvider.Dispose();
                }
                _isDisposed = true;
            }
        }

        #endregion

        #region Implementation

        private bool _isDisposed;

        #endregion

        #region Data

        private ILoggerProvider LoggerProvider { get; }

        private ILogger Logger { get; }

        private string Profile { get; }

        #endregion
    }

    #endregion
}
