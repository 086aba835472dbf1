/*
 * Routes the Full-Text component's log calls to the shared logger under the "fulltext" profile,
 * and audit messages to the audit logger. The static constructor reads the "logPerformance" app
 * setting once. That flag gates both WritePerformance and the nested Performance timer. The
 * exception-aware path appends the exception text to the message and also passes the exception in
 * a state dictionary. A Performance instance is meant to wrap a code section in a using block: it
 * collects info lines while timing, then emits one Debug entry on dispose.
 */
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Logging.Legacy;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Text;

namespace Meldanix.FullText
{
    /// <summary>
    /// A wrapper for the logging calls. It automate some log classifications
    /// and provides helpful debug functions.  Also Creates the Full-Text
    /// log namespace.
    /// </summary>
    public static class Log
    {

        #region Attributes

        /// <summary>
        /// Assigned only in the static constructor and false unless the setting parses as a
        /// boolean; it cannot be changed for the life of the process.
        /// </summary>
        private static readonly bool PerformanceLoggingOn;

        public const string PROFILE = "fulltext";

        #endregion

        #region Constructor

        /// <summary>
        /// TryParse leaves the flag false for a missing or unparsable setting. The catch covers
        /// exceptions from reading the configuration itself, so a bad config file logs an error
        /// instead of failing the type initializer.
        /// </summary>
        static Log()
        {
#pragma warning disable CA3075
            try
            {
                Boolean.TryParse( ConfigurationManager.AppSettings["logPerformance"],
                                       out PerformanceLoggingOn );
            }
            catch( Exception ex )
            {
                logMessage( Microsoft.Extensions.Logging.LogLevel.Error, ex,
                            "There was problem initializing the log." );
            }
#pragma warning restore CA3075
        }

        #endregion Constructor

        #region Support Methods

        private static void logMessage( Microsoft.Extensions.Logging.LogLevel level,
                                       string message, params object[] args )
        {
            Logger.ILogger.LogWithProfile( level, PROFILE, message, args );
        }

        /// <summary>
        /// Folds the exception into the message text. For example, "Load failed" with an exception
        /// becomes "Load failed", a newline, then ex.ToString(). A null or empty message becomes
        /// just ex.ToString(). The exception also goes into the state under "Exception", which
        /// holds null when ex is null.
        /// </summary>
        private static void logMessage( Microsoft.Extensions.Logging.LogLevel level, Exception ex,
                                       string message, params object[] args )
        {
            // Convert from Legacy log to new logger style
            if( ex != null )
            {
                if( !String.IsNullOrEmpty( message ) )
                {
                    message += Environment.NewLine + ex.ToString();
                }
                else
                {
                    message = ex.ToString();
                }
            }

            Dictionary<string, object> state = new Dictionary<string, object>
            {
                ["Exception"] = ex
            };
            Logger.ILogger.LogWithExtraValues( level, PROFILE, message, state, args );
        }

        #endregion Support Methods

        #region Log Calls

        /// <summary>
        /// Emits at Debug level, and only when performance logging is enabled; otherwise the call
        /// is a no-op.
        /// </summary>
        public static void WritePerformance( string message, params object[] parameters )
        {
#pragma warning disable CS0162 // Unreachable code detected
            if( PerformanceLoggingOn )
            {
                WriteDebug( message, parameters );
            }
#pragma warning restore CS0162
        }

        public static void Write( Microsoft.Extensions.Logging.LogLevel level, string message,
                                 params object[] parameters )
        {
            logMessage( level, message, parameters );
        }

        /// <summary>
        /// A catalogID of 0 means "none" and is left out of the values. Tuples are applied in
        /// order, so a repeated key keeps its last value, and a tuple keyed "CatalogID" overrides
        /// the catalogID argument. The extra values are passed without message arguments.
        /// </summary>
        public static void WriteExtra( Microsoft.Extensions.Logging.LogLevel level,
                                      string message, long catalogID = 0,
                                      params Tuple<string, object>[] extra )
        {
            Dictionary<string, object> extraValues = new Dictionary<string, object>();

            if( catalogID != 0 )
            {
                extraValues["CatalogID"] = catalogID;
            }

            // Move the extra values into the dictionary and log them all
            if( extra != null && extra.Length != 0 )
            {
                foreach( Tuple<string, object> tuple in extra )
                {
                    extraValues[tuple.Item1] = tuple.Item2;
                }
            }

            Logger.ILogger.LogWithExtraValues( level, PROFILE, message, extraValues );
        }
        
        public static void WriteTrace( string messageFormat, params object[] parameters )
        {
            logMessage( Microsoft.Extensions.Logging.LogLevel.Trace, messageFormat, parameters );
        }

        public static void WriteDebug( string messageFormat, params object[] parameters )
        {
            logMessage( Microsoft.Extensions.Logging.LogLevel.Debug, messageFormat, parameters );
        }

        public static void WriteInfo( string message, params object[] parameters )
        {
            logMessage( Microsoft.Extensions.Logging.LogLevel.Information, message, parameters );
        }

        public static void WriteWarning( string message, params object[] parameters )
        {
            logMessage( Microsoft.Extensions.Logging.LogLevel.Warning, message, parameters );
        }

        public static void WriteError( string messageFormat, params object[] parameters )
        {
            logMessage( Microsoft.Extensions.Logging.LogLevel.Error, messageFormat, parameters );
        }
        
        public static void WriteError( Exception ex, string message, params object[] parameters )
        {
            logMessage( Microsoft.Extensions.Logging.LogLevel.Error, ex, message, parameters );
        }

        /// <summary>
        /// Passes a null message, so the logged text is the exception's ToString output alone.
        /// </summary>
        public static void WriteError( Exception ex )
        {
            logMessage( Microsoft.Extensions.Logging.LogLevel.Error, ex, null );
        }
        
        /// <summary>
        /// Sends the message to the audit logger as a failure entry, independent of the regular log
        /// levels and the performance flag.
        /// </summary>
        public static void AuditFailure( string message )
        {
            AuditMessage am = Logger.AuditLogger.CreateAuditMessage();
            am.Message = message;
            Logger.AuditLogger.WriteFailure( am );
        }

        public static void AuditSuccess( string message )
        {
            AuditMessage am = Logger.AuditLogger.CreateAuditMessage();
            am.Message = message;
            Logger.AuditLogger.WriteSuccess( am );
        }

        #endregion

        #region Private Classes

        /// <summary>
        /// When performance logging is off, the constructor does nothing. The section name stays
        /// empty, the stopwatch never starts, and AddInfo and Dispose skip all work.
        /// </summary>
        public sealed class Performance : IDisposable
        {
            #region Constant

            /// <summary>
            /// Sections that take 1 ms or less are not logged at all; the comparison is strict.
            /// </summary>
            private static readonly TimeSpan _PerfomanceThreshold = TimeSpan.FromMilliseconds( 1 );

            /// <summary>
            /// The first and last lines of the built message are templates. Their two placeholders
            /// line up, in order, with the section name and elapsed milliseconds passed at dispose.
            /// </summary>
            private const string StartPerformanceFormat = "{SectionName}";

            private const string EndPerformanceFormat = "Total Runtime: {ElapsedMilliseconds}";

            #endregion Constant

            #region Attributes

            private bool _isDisposed;

            private readonly StringBuilder _builder = new StringBuilder( 64 );
            
            private readonly string _sectionName = String.Empty;

            private readonly Stopwatch _watch = new Stopwatch();

            #endregion

            #region Constructor

            public Performance( string sectionName )
            {
                if( PerformanceLoggingOn )
                {
                    _sectionName = sectionName;
                    _builder.AppendLine( StartPerformanceFormat );
                    _watch.Start();
                }
            }

            #endregion Constructor

            #region Interface Methods

            public void AddInfo( string format, params object[] values )
            {
                if( PerformanceLoggingOn )
                {
                    // The stopwatch is paused while the line is formatted and appended, so string
                    // building is not counted in the section's runtime.
                    _watch.Stop();
                    _builder.AppendLine( string.Format( format, values ) );
                    _watch.Start();
                }
            }

            public void AddInfo( string info )
            {
                if( PerformanceLoggingOn )
                {
                    _watch.Stop();
                    _builder.AppendLine( info );
                    _watch.Start();
                }
            }

            #endregion Interface Methods

            #region IDisposable

            public void Dispose()
            {
                this.dispose( true );
                GC.SuppressFinalize( this );
            }

            /// <summary>
            /// _isDisposed is set whether or not anything was logged, so a second Dispose call
            /// emits nothing. The stopwatch stops before the threshold check, so the reported time
            /// ends at dispose.
            /// </summary>
            private void dispose( bool isDisposing )
            {
                if( !_isDisposed )
                {
                    if( isDisposing )
                    {
                        if( PerformanceLoggingOn )
                        {
                            _watch.Stop();

                            // For example, a section that ran 5 ms gets the runtime line appended
                            // and is written; one that ran 0.5 ms is dropped silently.
                            if( _watch.Elapsed > _PerfomanceThreshold )
                            {
                                _builder.AppendLine( EndPerformanceFormat );
                                WritePerformance( _builder.ToString(), _sectionName, _watch.ElapsedMilliseconds );
                            }
                        }
                    }
                }

                _isDisposed = true;
            }

            #endregion IDisposable
        }

        #endregion Private Classes
    }
}
