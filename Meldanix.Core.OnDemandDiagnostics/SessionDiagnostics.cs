/*
 * Keeps an in-memory diagnostic log and per-category logging levels for each session. Instances
 * live in a static map keyed by session ID and guarded by locking the map itself.
 * SetSessionLoggingType creates an instance the first time a session gets a nonzero level; the new
 * instance subscribes to the session's disconnect event and seeds its log with database and
 * version lines. Log, LogSimple and LogToAll append entries under the deepest entry still marked
 * as an active parent, so Begin and End scope options build a tree. A second static map holds
 * expiry times of elevated privileges, which the privilege checks read and prune.
 */
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Meldanix.Core.OnDemandDiagnostics
{
	public class SessionDiagnostics
	{
		private const string MODULE = "OnDemandDiagnostics";
		private const string CATEGORY_LIT = "Session Log";

		/// <summary>
		/// Returns a copy of the top-level list only. The entries are shared objects, so their
		/// Children lists are the live ones that AddToLog appends to.
		/// </summary>
		public ImmutableList<SessionDiagnosticsLogEntry> LogEntries
		{
			get
			{
				return _logentries.ToImmutableList();
			}
		}

		/// <summary>
		/// Holds only nonzero levels. setLoggingLevel removes a category set to 0, and
		/// GetLoggingLevel reads a missing category as 0.
		/// </summary>
		private Dictionary<SessionLoggingType, long> _loggingLevels = new Dictionary<SessionLoggingType, long>();
		/// <summary>
		/// Top-level entries only; nested entries live in their parent's Children. ClearLog filters
		/// this list or replaces it.
		/// </summary>
		private List<SessionDiagnosticsLogEntry> _logentries = new List<SessionDiagnosticsLogEntry>();
		private Session Session { get; set; }


		/// <summary>
		/// Turns the global flag on because an instance is about to be used. The disconnect handler
		/// attached here is detached again in ClearSessionLogging. Construction also runs a
		/// database query for the environment lines.
		/// </summary>
		public SessionDiagnostics(Session session)
		{
			_loggingIsNotCurrentlyOnAnywhere = false;
			Session = session;
			Session.SessionDisconnected += Session_SessionDisconnected;
			recordEnvironmentalInfo();
		}

		/// <summary>
		/// Trims the log to open scopes, then removes this instance from the map, so later lookups
		/// by this session ID give null.
		/// </summary>
		private void Session_SessionDisconnected(object sender, SessionDisconnectedEventArgs e)
		{
			ClearLog(false);
			ClearSessionLogging(Session);
		}


		/// <summary>
		/// TryGetValue leaves the 0 in place for a category that was never set or was set to 0.
		/// </summary>
		public long GetLoggingLevel(SessionLoggingType loggingType)
		{
			long loggingLevel = 0;
			_loggingLevels.TryGetValue(loggingType, out loggingLevel);

			return loggingLevel;
		}

		/// <summary>
		/// With orphan false, every top-level entry that is not an active parent is removed with
		/// its subtree, so open scopes survive and later entries still nest in them.
		/// </summary>
		public void ClearLog(bool orphan)
		{
			// With orphan true, a fresh entry keeps its whole subtree, and a stale entry is
			// dropped while its fresh descendants move up to the top. Example: [A stale with
			// children B fresh and C stale, where C has a fresh child D] becomes [B, D].
			if (orphan)
			{
				var l = new List<SessionDiagnosticsLogEntry>();

				foreach (var e in _logentries)
				{
					if (!e.IsStale)
						l.Add(e);
					else
					{
						l.AddRange(FilterStaleChildren(e));
					}
				}
				_logentries = l;
			}
			else
				_logentries.RemoveAll(i => !i.IsActiveParent);
		}


		/// <summary>
		/// Joins the data source name and the session ID with no separator; a null session gives
		/// the text "null".
		/// </summary>
		private static string makeDiagnosticsKey(Session session)
		{
			if (session == null)
				return "null";
			return session.DataSourceName + session.ID;
		}

		/// <summary>
		/// Walks down through stale entries only and returns each fresh entry it reaches, with that
		/// entry's subtree intact. A parent with no children gives an empty list.
		/// </summary>
		private List<SessionDiagnosticsLogEntry> FilterStaleChildren(SessionDiagnosticsLogEntry parent)
		{
			var newlist = new List<SessionDiagnosticsLogEntry>();
			foreach (var p in parent.Children)
			{
				if (!p.IsStale)
					newlist.Add(p);
				else
				{
					newlist.AddRange(FilterStaleChildren(p));
				}
			}
			return newlist;
		}

		/// <summary>
		/// Zero removes the category, so the map keeps only active levels; any other value,
		/// negative included, is stored as given.
		/// </summary>
		private void setLoggingLevel(SessionLoggingType loggingType, long loggingLevel)
		{
			if (loggingLevel == 0)
			{
				if (_loggingLevels.ContainsKey(loggingType))
					_loggingLevels.Remove(loggingType);
			}
			else
			{
				_loggingLevels[loggingType] = loggingLevel;
			}
		}

		/// <summary>
		/// Appends to the deepest open scope, or to the top-level list when no scope is open.
		/// Example: after Begin entries A and then B inside A, a new entry becomes a child of B.
		/// </summary>
		private SessionDiagnosticsLogEntry AddToLog(string message, SessionLoggingType type, long level)
		{
			// Only the last open top-level entry is the starting point; FindParent descends from
			// there.
			var parent = FindParent(LogEntries.LastOrDefault(i => i.IsActiveParent));
			var newentry = new SessionDiagnosticsLogEntry(type, level, message, parent);
			if (parent != null)
			{
				parent.Children.Add(newentry);
			}
			else
				_logentries.Add(newentry);

			return newentry;
		}

		/// <summary>
		/// Gives root when it is an active parent and null otherwise. Each active child replaces
		/// the result with its own deepest open scope, so the last active child wins. Example: with
		/// root R and active children X and Y, the search ends under Y.
		/// </summary>
		private SessionDiagnosticsLogEntry FindParent(SessionDiagnosticsLogEntry root)
		{
			SessionDiagnosticsLogEntry res = null;
			if (root != null && root.IsActiveParent)
			{
				res = root;

				foreach (var e in root.Children)
				{
					if (e.IsActiveParent)
						res = FindParent(e);
				}
			}
			return res;
		}

		/// <summary>
		/// Writes one line per license-table row, then one version and culture line, all as slView
		/// entries at level 0. Both database flags stay false when no system properties come back.
		/// </summary>
		private void recordEnvironmentalInfo()
		{
			string str = "";

			var db = new DatabaseContext(Session.DataSourceName);
			var dbt = Meldanix.Data.Database.DatabasePropertiesCache.GetDatabaseProperties(Session.DataSourceName).DatabaseProvider;
			var schema = Select.From<FenteLor.licensetable>().EndQuery;

			bool unicode = false, dbversion64bit = false;
			var sysProps = SystemProperties.GetSystemProperties(Session.DataSourceName);
			if (sysProps != null)
			{
				unicode = sysProps.UseUnicode;
				dbversion64bit = sysProps.Use64BitNumbers;
			}

			// With no rows returned, only the version line below is written.
			foreach (AggregateDataObject row in db.Execute(schema))
			{
				var lt = row.GetDataObject<FenteLor.licensetable>();
				str = dbt.ToString() + " (" + Session.DataSourceName + "): Is Unicode DB: " + unicode.ToString() + ", Is 64bit DB: " + dbversion64bit.ToString() + ", Version: " + lt.dbversion + ", Min Required: " + FenteLor.DatabaseSchema.MainVersion;

				AddToLog(str, SessionLoggingType.slView, 0);
			}

			// The culture is read from the current thread, so it is that of whichever thread
			// created this instance.
			str = "Server OnBase Version: " + GetSystemVersionInfo() + ", Current Culture: " + Thread.CurrentThread.CurrentCulture.DisplayName + " (" + Thread.CurrentThread.CurrentCulture.LCID.ToString() + ")";

			AddToLog(str, SessionLoggingType.slView, 0);
		}


		/// <summary>
		/// Reads the map under its lock. Errors, such as a null session, are logged and
		/// give null.
		/// </summary>
		public static SessionDiagnostics GetSessionDiagnostics(Meldanix.ISession session)
		{
			SessionDiagnostics sessiondiags = null;
			try
			{
				lock (_mapSessionToLogging)
					_mapSessionToLogging.TryGetValue(session.ID, out sessiondiags);
			}
			catch (Exception ex)
			{
				Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error, MODULE, ex.ToString());
			}
			return sessiondiags;
		}


		/// <summary>
		/// Gives 0 when the map is empty, when the session has no instance, or when the lookup
		/// throws; an empty map returns before the lock is taken.
		/// </summary>
		public static long GetSessionLoggingLevel(Meldanix.ISession session, SessionLoggingType type)
		{
			if (_mapSessionToLogging.Count == 0)
				return 0;

			lock (_mapSessionToLogging)
			{
				SessionDiagnostics sessiondiags = null;
				try
				{
					if (_mapSessionToLogging.TryGetValue(session.ID, out sessiondiags))
					{
						return sessiondiags.GetLoggingLevel(type);
					}
				}
				catch (Exception ex)
				{
					Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error, MODULE, ex.ToString());
				}
			}
			return 0;
		}

		/// <summary>
		/// Takes the maximum over every session for this category, starting at 0. Example: sessions
		/// at 1 and 3 give 3; negative levels and an empty map give 0.
		/// </summary>
		public static long GetHighestActiveLoggingLevel(SessionLoggingType type)
		{
			if (_mapSessionToLogging.Count == 0)
				return 0;

			long highest = 0;

			lock (_mapSessionToLogging)
			{
				foreach (var s in _mapSessionToLogging.Values)
				{
					var level = s.GetLoggingLevel(type);
					if (level > highest)
						highest = level;
				}
			}
			return highest;
		}

		/// <summary>
		/// A name that does not parse does nothing. Enum.TryParse here is case-sensitive and also
		/// accepts numeric text.
		/// </summary>
		public static void SetSessionLoggingType(Session session, string logName, long loggingLevel)
		{
			SessionLoggingType logt;
			if (Enum.TryParse<SessionLoggingType>(logName, out logt))
			{
				SetSessionLoggingType(session, logt, loggingLevel);				
			}
		}

		/// <summary>
		/// Level 0 for a session with no instance returns without creating one. A nonzero level
		/// creates and registers an instance before storing the level. Setting every category back
		/// to 0 leaves the instance in the map.
		/// </summary>
		public static void SetSessionLoggingType(Session session, SessionLoggingType type, long loggingLevel)
		{
			// The lock covers creating and adding the instance; GetSessionDiagnostics takes the
			// same lock, and Monitor is re-entrant.
			lock (_mapSessionToLogging)
			{
				// Runs before any check, so even a call that only turns a level off sets this.
				_loggingIsNotCurrentlyOnAnywhere = false;

				SessionDiagnostics sessiondiags = null;
				sessiondiags = GetSessionDiagnostics(session);

				if (sessiondiags == null)
				{
					if (loggingLevel == 0)
						return;

					sessiondiags = new SessionDiagnostics(session);
					try
					{
						// A failing Add is logged and not rethrown; the level is still set on the
						// new instance, which then stays out of the map.
						_mapSessionToLogging.Add(session.ID, sessiondiags);
					}
					catch (Exception ex)
					{
						Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error, MODULE, ex.ToString());
					}
				}
				sessiondiags.setLoggingLevel(type, loggingLevel);
			}
		}

		/// <summary>
		/// Formats only when parameters are given, so text with braces and no parameters is stored
		/// unchanged. The entry goes in at level 0 without any level check, and only if the session
		/// already has an instance.
		/// </summary>
		public static void LogSimple(Meldanix.ISession session, SessionLoggingType tag, string formattedMessage, params object[] parameters)
		{
			var logmessage = formattedMessage;
			if (parameters != null && parameters.Length > 0)
				logmessage = string.Format(formattedMessage, parameters);
			var sd = GetSessionDiagnostics(session);
			if (sd != null)
				sd.AddToLog(logmessage, tag, 0);
		}

		/// <summary>
		/// A null session becomes a LogToAll at minimum level 1 across every data source.
		/// </summary>
		public static void Log(Meldanix.ISession session, long level, string formattedMessage, SessionLoggingType tag, SessionDiagnosticsLogOptions options, params object[] parameters)
		{
			if (session == null)
			{
				LogToAll(null, 1, formattedMessage, tag, parameters);
				return;
			}

			var logmessage = formattedMessage;
			if (parameters != null && parameters.Length > 0)
				logmessage = string.Format(formattedMessage, parameters);

			// Each call with a session also sends a Trace message, tagged with the category, to
			// the general logger, whether or not the session has an instance.
			var messageObject = new MessageObject(
				Microsoft.Extensions.Logging.LogLevel.Trace,
				MODULE,
				logmessage);
			messageObject["Context"] = CATEGORY_LIT;
			messageObject["Tag"] = tag.ToString();
			Logger.ILogger.LogMessage(messageObject, null);

			var sd = GetSessionDiagnostics(session);
			// With no instance nothing is added, and the scope options are ignored.
			var newentry = sd?.AddToLog(logmessage, tag, level);
			if (newentry != null)
			{
				// Begin makes the new entry an open scope. End first writes its own entry inside
				// the current scope, then closes the deepest open scope, so the end message is the
				// last child of the scope it closes. Example: Begin A, x, End y gives A with
				// children [x, y], and A is closed. Any other type, or no options, leaves scopes
				// unchanged.
				switch (options?.Scoped?.Type)
				{
					case NodeType.Begin:
						{
							newentry.IsActiveParent = true;
						}
						break;
					case NodeType.End:
						{
							var parent = sd.FindParent(sd.LogEntries.LastOrDefault(i => i.IsActiveParent));
							if (parent != null)
								parent.IsActiveParent = false;
						}
						break;
				}
			}

		}

		/// <summary>
		/// A null data source matches every session. The message is formatted at most once, and
		/// only when some session qualifies. The map is enumerated from a snapshot taken under the lock.
		/// </summary>
		public static void LogToAll(string dataSourceName, long minimumLevel, string formattedMessage, SessionLoggingType tag, params object[] parameters)
		{
			string logmessage = null;
			List<SessionDiagnostics> all;
			lock (_mapSessionToLogging)
				all = _mapSessionToLogging.Values.ToList();
			foreach (var sessiondiags in all)
			{
				if ((dataSourceName == null || sessiondiags.Session.DataSourceName == dataSourceName))
				{
					// The entry records minimumLevel as its level, not the session's own setting.
					if (sessiondiags.GetLoggingLevel(tag) >= minimumLevel)
					{
						if (logmessage == null)
						{
							logmessage = formattedMessage;
							if (parameters != null && parameters.Length > 0)
								logmessage = string.Format(formattedMessage, parameters);
						}

						// Runs outside the map lock, on the snapshot taken above.
						sessiondiags.AddToLog(logmessage, tag, minimumLevel);
					}
				}
			}
		}


		/// <summary>
		/// Removes the instance and detaches its disconnect handler. When the map ends up empty,
		/// the global flag goes off and GetHelper returns the inactive helper; a session with no
		/// instance leaves the flag unchanged.
		/// </summary>
		public static void ClearSessionLogging(Session session)
		{
			lock (_mapSessionToLogging)
			{
				try
				{
					SessionDiagnostics session_diags = null;
					if (_mapSessionToLogging.TryGetValue(session.ID, out session_diags))
					{
						_mapSessionToLogging.Remove(session.ID);
						session.SessionDisconnected -= session_diags.Session_SessionDisconnected;

						if (_mapSessionToLogging.Count == 0)
							_loggingIsNotCurrentlyOnAnywhere = true;
					}
				}
				catch (Exception ex)
				{
					Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error, MODULE, ex.ToString());
				}
			}
		}

		/// <summary>
		/// Clears every category but keeps the instance and its log in the map, so the global flag
		/// stays on.
		/// </summary>
		public static void ClearLoggingFlags(Session session)
		{
			var diag = GetSessionDiagnostics(session);
			if (diag != null)
				diag._loggingLevels.Clear();
		}


		/// <summary>
		/// Reads the file version resource of the assembly that holds this code, found through its
		/// location on disk.
		/// </summary>
		public static string GetSystemVersionInfo()
		{
			var assembly = System.Reflection.Assembly.GetExecutingAssembly();
			var fvi = FileVersionInfo.GetVersionInfo(assembly.Location);
			return fvi.FileVersion;
		}

		/// <summary>
		/// Starts false, turns true when an instance is created or SetSessionLoggingType runs, and
		/// turns false again only when ClearSessionLogging empties the map.
		/// </summary>
		public static bool ShouldCheckForLogging
		{
			get { return !_loggingIsNotCurrentlyOnAnywhere; }
		}


		#region Diagnostic Privilege

		private static bool _loggingIsNotCurrentlyOnAnywhere = true;
		private static Dictionary<string, SessionDiagnostics> _mapSessionToLogging = new Dictionary<string, SessionDiagnostics>();
		/// <summary>
		/// Expiry times in local time, keyed by data source name and user number, guarded by their
		/// own lock.
		/// </summary>
		private static Dictionary<string, DateTime> _mapElevatedPrivilege = new Dictionary<string, DateTime>();

		/// <summary>
		/// Needs manager/administrator status or the debug-logging privilege, and in both cases
		/// also the license-settings right.
		/// </summary>
		public static bool UserCanControlPrivileges(Meldanix.ISession session)
		{
			return
				(session.User.IsManagerOrAdministrator ||
				    session.HasPermission(Meldanix.ClientPrivilege.cpSystemAdminDebugLogging))
				&& session.HasPermission(Meldanix.ConfigurationRight.crChangeLicenseFileSettings);
		}

		/// <summary>
		/// Example: data source "X" and user 7 give "X:7"; the same user number on another data
		/// source is a separate key.
		/// </summary>
		static string makeElevatedPrivilegeKey(Meldanix.ISession session, long usernum)
		{
			return session.DataSourceName + ":" + usernum.ToString();
		}

		/// <summary>
		/// Zero revokes. Any other value replaces an earlier expiry with local now plus that many
		/// minutes; a negative value gives an expiry already past, which the next check removes.
		/// </summary>
		public static void AddElevatedPrivilegeForUser(Meldanix.ISession session, long usernum, long durationMinutes)
		{
			lock (_mapElevatedPrivilege)
			{
				if (durationMinutes == 0)
				{
					_mapElevatedPrivilege.Remove(makeElevatedPrivilegeKey(session, usernum));
				}
				else
				{
					// setting an end date out into the future is a lot less resource intense than rigging up timers
					_mapElevatedPrivilege[makeElevatedPrivilegeKey(session, usernum)] = DateTime.Now.AddMinutes(durationMinutes);
				}
			}
		}

		/// <summary>
		/// Managers and administrators pass without touching the map. Others pass only with an
		/// unexpired entry, and an expired entry is removed at check time, so expiry is enforced
		/// only when this runs.
		/// </summary>
		public static bool UserHasPrivilegeForSecureLogging(Meldanix.ISession session)
		{
			var priv = false;
			var user = session.User;

			if (user.IsManagerOrAdministrator)
				return true;

			lock (_mapElevatedPrivilege)
			{
				DateTime expireDate;
				if (_mapElevatedPrivilege.TryGetValue(makeElevatedPrivilegeKey(session, user.ID), out expireDate))
				{
					if (expireDate <= DateTime.Now)
					{
						_mapElevatedPrivilege.Remove(makeElevatedPrivilegeKey(session, user.ID));
					}
					else
						priv = true;
				}
			}
			return priv;
		}

		/// <summary>
		/// Does nothing unless the calling session passes UserCanControlPrivileges. The grant goes
		/// to the token store, not to the in-memory map.
		/// </summary>
		public static void AddDiagnosticPrivilegeForUser(Meldanix.ISession session, long usernum, long durationMinutes, string logNames, long verbosity)
		{
			if (!UserCanControlPrivileges(session))
				return;

			SessionDiagnosticsPrivilegeToken.AddLoggingToken(session, usernum, durationMinutes, "", logNames, verbosity);
		}

		/// <summary>
		/// Checked in order: full control gives crFull. The debug-logging privilege gives
		/// crFullNoNav and also resets a 2880-minute elevated grant for the session user on every
		/// call. Otherwise an unexpired map entry gives crNoNav, and crNone is the fallback.
		/// </summary>
		public static Meldanix.Common.Core.WorkView.ODDConsoleAccessRight GetUserConsoleAccess(Meldanix.ISession session, bool checkForDBToken = false)
		{
			if (UserCanControlPrivileges(session))
			{
				return Meldanix.Common.Core.WorkView.ODDConsoleAccessRight.crFull;
			}
			if (session.HasPermission(Meldanix.ClientPrivilege.cpSystemAdminDebugLogging))
			{
				const long NUMBER_OF_MINUTES_IN_DAYS_FOR_CONSOLE_ACCESS = (60 * 24 * 2); //2 days

				AddElevatedPrivilegeForUser(session, session.User.ID, NUMBER_OF_MINUTES_IN_DAYS_FOR_CONSOLE_ACCESS);
				return Meldanix.Common.Core.WorkView.ODDConsoleAccessRight.crFullNoNav;
			}
			
			var result = Meldanix.Common.Core.WorkView.ODDConsoleAccessRight.crNone;
			var user = session.User;
			lock (_mapElevatedPrivilege)
			{
				DateTime expireDate;
				// Only the first token returned is examined. A zero-duration token, or no token at
				// all, removes the session user's entry; any other token copies its expiry into
				// the map.
				if (checkForDBToken)
				{
					var firstloop = true;
					foreach (var t in SessionDiagnosticsPrivilegeToken.GetMostRecentActiveLoggingTokens(session))
					{
						if (firstloop)
						{
							if (t.MinutesDuration == 0)
								break; // token is not used for admin reasons

							// Note - the token has our user, but the elevated map should be keyed by the session user.
							_mapElevatedPrivilege[makeElevatedPrivilegeKey(session, t.UserNum)] = t.ExpireDate;
							firstloop = false;
							break;
						}
					}
					if (firstloop)
					{
						// dealing with the situation where user X had privileges, and then tokens are cleared.
						_mapElevatedPrivilege.Remove(makeElevatedPrivilegeKey(session, user.ID));
						result = Meldanix.Common.Core.WorkView.ODDConsoleAccessRight.crNone;
					}
				}

				// Runs after the token step, so an entry just written there is honoured, and an
				// expired entry is removed as in UserHasPrivilegeForSecureLogging.
				if (_mapElevatedPrivilege.TryGetValue(makeElevatedPrivilegeKey(session, user.ID), out expireDate))
				{
					if (expireDate <= DateTime.Now)
					{
						_mapElevatedPrivilege.Remove(makeElevatedPrivilegeKey(session, user.ID));
					}
					else
						result = Meldanix.Common.Core.WorkView.ODDConsoleAccessRight.crNoNav;
				}
			}
			return result;
		}
		#endregion Diagnostic Privilege

	}//class SessionDiagnostics
}//namespace Meldanix.Core.OnDemandDiagnostics
