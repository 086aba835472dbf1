/*
 * Binds one logging category to a session or a data source name, so callers can test whether
 * logging is on and write through SessionDiagnostics. The level comes from the session when it has
 * a usable ID, and otherwise from the highest level any session has for the category. GetHelper
 * hands out a single shared helper with no session while no session has logging on.
 */
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Logging;
using System;
using System.Diagnostics;
using System.Reflection;

namespace Meldanix.Core.OnDemandDiagnostics
{
	public class SessionDiagnosticsHelper
	{
		private const string MODULE = "OnDemandDiagnostics";
		// The minimum levels the workflow tasks write at: default messages show at the lowest
		// setting (Minimal), normal ones from Detailed up.
		public const long DEFAULT_LOGGING = 1;
		public const long NORMAL_LOGGING = 2;
		private SessionLoggingType _loggingType;
		private Meldanix.ISession _session;
		/// <summary>
		/// Cached on first read, so a privilege granted or expiring later is not seen by this
		/// helper.
		/// </summary>
		private bool? _canSeeSensitiveLogging;

		private SessionDiagnosticsHelper()
		{
			DataSourceName = string.Empty;
		}

		public SessionDiagnosticsHelper(Meldanix.ISession session, SessionLoggingType loggingType)
		{
			_session = session;
			_loggingType = loggingType;
			DataSourceName = session?.DataSourceName;

		}

		public SessionDiagnosticsHelper(string dataSourceName, SessionLoggingType loggingType)
		{
			_session = null;
			_loggingType = loggingType;
			DataSourceName = dataSourceName;
		}

		public SessionLoggingType LoggingType
		{
			get { return _loggingType; }
		}

		/// <summary>
		/// Gives null when there is no session, when its ID is null, or when reading the ID throws
		/// (the error is logged); other members then treat the session as absent.
		/// </summary>
		public Meldanix.ISession Session
		{
			get
			{
				try
				{
					if (_session != null)
					{
						if (_session.ID != null)
							return _session;
					}
				}
				catch (Exception ex)
				{
					Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error, MODULE, ex.ToString());
				}
				return null;
			}
		}

		public string DataSourceName { get; set; }

		/// <summary>
		/// slNone always reads 0. Without a usable session the highest level across all sessions is
		/// used, ignoring DataSourceName.
		/// </summary>
		public long LoggingLevel
		{
			get
			{
				if (_loggingType == SessionLoggingType.slNone)
				{
					return 0;
				}
				else if (Session != null)
				{
					return SessionDiagnostics.GetSessionLoggingLevel(Session, LoggingType);
				}
				else
				{
					return SessionDiagnostics.GetHighestActiveLoggingLevel(LoggingType);
				}
			}
		}

		public bool Logging
		{
			get { return LoggingLevel > 0; }
		}

		public bool IncludeSensitiveLogging
		{
			get
			{
				if (!_canSeeSensitiveLogging.HasValue)
				{
					_canSeeSensitiveLogging = SessionDiagnostics.UserHasPrivilegeForSecureLogging(this.Session);
				}
				return _canSeeSensitiveLogging.Value;
			}
		}

		/// <summary>
		/// Zero unless there is a session whose user may see sensitive output; the session check
		/// runs first.
		/// </summary>
		public long SecuredLoggingLevel
		{
			get
			{
				if (Session == null) return 0;
				if (!IncludeSensitiveLogging) return 0;
				return LoggingLevel;
			}
		}

		/// <summary>
		/// The message is built only when the level passes. With no usable session, Log gets null
		/// and writes to every session at minimum level 1.
		/// </summary>
		public void WriteToLog(long minlevel, SessionDiagnosticsLogOptions options, Func<string> getmessage)
		{
			if (this.LoggingLevel >= minlevel)
			{
				SessionDiagnostics.Log(Session, minlevel, getmessage(), LoggingType, options);
			}
		}

		public void WriteToLog(long minlevel, Func<string> getmessage)
		{
			WriteToLog(minlevel, SessionDiagnosticsLogOptions.Empty, getmessage);
		}

		/// <summary>
		/// Writes the message at the lowest level under the category named: through this helper when
		/// it serves that category, else through one for the same session or data source.
		/// </summary>
		public void WriteToLog(SessionLoggingType loggingType, Func<string> getmessage)
		{
			// A helper for another category is built on each call, in the data-source form when no
			// session was given.
			SessionDiagnosticsHelper helper = loggingType == _loggingType ? this
				: (_session != null ? new SessionDiagnosticsHelper(_session, loggingType) : new SessionDiagnosticsHelper(DataSourceName, loggingType));
			helper.WriteToLog(1, getmessage);
		}

		/// <summary>
		/// A null DataSourceName reaches sessions on every data source.
		/// </summary>
		public void WriteToAll(long minLevel, string message, params Object[] parameters)
		{
			SessionDiagnostics.LogToAll(this.DataSourceName, minLevel, message, LoggingType, parameters);
		} // WriteToAll

		/// <summary>
		/// Goes through LogSimple: no level check, level 0, and nothing is written when Session is
		/// null or has no instance.
		/// </summary>
		public void WriteToLog(string message, params Object[] parameters)
		{
			SessionDiagnostics.LogSimple(Session, LoggingType, message, parameters);
		} // WriteToLog

		/// <summary>
		/// Returns the same exception, so a caller can write throw helper.LogException(ex). Without
		/// a session the text goes to every session on this data source at minLevel.
		/// </summary>
		public Exception LogException(Exception ex, long minLevel = 1)
		{
			if (Session == null)
			{
				WriteToAll(minLevel, "Exception: " + ex.Message + "\r\n" + ex.StackTrace);
			}
			else
			{
				WriteToLog(minLevel, () => { return "Exception: " + ex.Message + "\r\n" + ex.StackTrace; });
			} // else
			return ex;
		} // LogException

		/// <summary>
		/// Built with the private constructor: no session and an empty data source name.
		/// </summary>
		private static SessionDiagnosticsHelper _inactiveHelper = new SessionDiagnosticsHelper();

		public static SessionDiagnosticsHelper GetHelper(Meldanix.ISession session, SessionLoggingType loggingType)
		{
			if (!SessionDiagnostics.ShouldCheckForLogging)
				return _inactiveHelper;

			return new SessionDiagnosticsHelper(session, loggingType);
		}

		public static SessionDiagnosticsHelper GetHelper(string dataSourceName, SessionLoggingType loggingType)
		{
			if (!SessionDiagnostics.ShouldCheckForLogging)
				return _inactiveHelper;

			return new SessionDiagnosticsHelper(dataSourceName, loggingType);
		}

		public static bool ShouldCheckForLogging
		{
			get
			{
				return SessionDiagnostics.ShouldCheckForLogging;
			}
		}

		public static string GetCallerInfo(int frameToGet = 2)
		{
			StackTrace st = new StackTrace(true);
			if (st.FrameCount > frameToGet)
			{
				StackFrame sf = st.GetFrame(frameToGet);
				var methodname = string.Empty;

				Type type = sf.GetMethod().DeclaringType;
				if (type != null)
				{
					methodname = type.FullName;
				}

				int linenum = sf.GetFileLineNumber();
				string line = linenum == 0 ? "" : " line " + linenum.ToString();
				return string.Format("{2}: {0}{1}", sf.GetMethod().Name, line, methodname);
			}
			return "";
		}

	}//SessionDiagnosticsHelper
} // Meldanix.Core.OnDemandDiagnostics
