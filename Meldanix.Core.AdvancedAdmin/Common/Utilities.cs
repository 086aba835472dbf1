/*
 * Gathers static helpers for the admin services: checking Windows accounts with LogonUser, logging
 * through the shared logger, reporting exceptions, creating an empty secondary configuration file,
 * resolving an Event Log source, and deciding from an exception chain whether a database is
 * offline. Exception reporting runs through one path. The public Report methods fill an
 * ExceptionReportOptions, and reportServiceException may replace its event ID and category.
 * BuildExceptionReport renders the chain, and the text goes to the logger, to the console when the
 * process owns one, and to the Application Event Log under the source TryGetEventSource resolves.
 * The class keeps no mutable state.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Xml;
using Meldanix.Common;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Meldanix.Core.AdvancedAdmin.Common.Exceptions;
using Meldanix.Data;
using Meldanix.Data.Exceptions;
using Meldanix.Logging;
using Meldanix.Logging.Configuration;
using Microsoft.Extensions.Logging;
using Meldanix.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.AdvancedAdmin.Common
{
	/// <summary>
	/// Provides utility to be leveraged by any component of the ServiceSetupManager service.
	/// </summary>
	public static class Utilities
	{
		#region Externals
		/// <summary>
		/// SetLastError lets the Win32 error of a failed call be read afterwards, as
		/// ValidateDomainAccount does by constructing a Win32Exception.
		/// </summary>
		[DllImport("advapi32.dll", SetLastError = true, BestFitMapping = false, CharSet=CharSet.Unicode)]
		public static extern bool LogonUser(
			string lpszUsername,
			string lpszDomain,
			string lpszPassword,
			int dwLogonType,
			int dwLogonProvider,
			out IntPtr phToken);

		/// <summary>
		/// Releases the logon token that LogonUser returns.
		/// </summary>
		[DllImport("kernel32.dll",CharSet=CharSet.Auto)]
		private static extern Boolean CloseHandle(IntPtr handle);
		#endregion

		/// <summary>
		/// Determines whether the .Net configuration file is protected.
		/// </summary>
		public static bool ConnectionStringsProtected
		{
			// Opens the running executable's configuration on every read; a missing
			// connectionStrings section counts as not protected.
			get
			{
				System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
				System.Configuration.ConfigurationSection section = config.ConnectionStrings;
				return (section != null) && section.SectionInformation.IsProtected;
			}
		}

		private static readonly char[] UserNameSeparator = { '\\' };

		private const string protectedConfigProvider = "RsaProtectedConfigurationProvider";
		private const string logToConsoleAppSetting = "LogToConsole";

		/// <summary>
		/// Determines whether the current user is an administrator.
		/// </summary>
		public static bool CurrentUserIsWindowsAdmin()
		{
			// The result depends on the token the process runs under, not on the interactive user.
			WindowsIdentity identity = WindowsIdentity.GetCurrent();
			WindowsPrincipal principle  = new WindowsPrincipal(identity);
			return principle.IsInRole(WindowsBuiltInRole.Administrator);
		}

		/// <summary>
		/// These three calls let gotConsole decide whether the console window belongs to this
		/// process.
		/// </summary>
		[DllImport("kernel32.dll")]
		private static extern IntPtr GetConsoleWindow();

		[DllImport("kernel32.dll")]
		private static extern IntPtr GetCurrentProcessId();

		[DllImport("user32.dll")]
		private static extern int GetWindowThreadProcessId(IntPtr hwnd, ref IntPtr hprocid);

		#region Validation

		public const int WIN32_ERROR_ACCESS_DENIED = 0x5;
		public const int WIN32_ERROR_NO_ACCOUNT_MAPPING = 1332;
		/// <summary>
		/// Wait-timeout code that gotQueryTimeoutException looks for inside a database exception.
		/// </summary>
		public const int WIN32_WAIT_TIMEOUT = 258;

		/// <summary>
		/// Tries a real Windows logon with the given credentials and returns whether it succeeded.
		/// With allowlogonasservice the logon is of service type, which also requires the account
		/// to hold that logon right; otherwise a network logon is used. The Guard checks run before
		/// the try block, so bad arguments throw even when throwexception is false.
		/// </summary>
		public static bool ValidateDomainAccount(string domainusername, string domainuserpassword, bool allowlogonasservice, bool throwexception)
		{
			Guard.StringIsNotNullOrWhitespace(domainusername, "domainusername");
			Guard.StringIsNotNullOrEmpty(domainuserpassword, "domainuserpassword");

			const int LOGON32_PROVIDER_DEFAULT = 0;
			const int LOGON32_LOGON_SERVICE = 5;
			const int LOGON32_LOGON_NETWORK = 3;

			bool success = false;
			// Starts at zero so the finally block closes a handle only when LogonUser produced
			// one.
			IntPtr token = new IntPtr(0);

			String username;
			String domain=null;

			// The host name is used as the domain for local accounts and appears in every log
			// line.
			IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();

			try
			{
				//Parse username to determine if the username is in the form Domain\User
				string[] parts = domainusername.Split(UserNameSeparator);
				// For example, SALES\svcacct yields domain SALES and user svcacct; segments after
				// a second backslash are ignored.
				if (parts.Length > 1)
				{
					domain = parts[0];
					username = parts[1];
				}
				else
				{
					username = domainusername;
					// A name containing @ is passed whole with a null domain, while a bare name is
					// logged on against this machine's host name.
					if (domainusername.Contains("@"))
					{
						//UPN
						domain = null; // LogonUser has Logon32_Account_Name for UPN logins
					}
					else
					{
						//appears to be a local Windows account
						domain = properties.HostName;
					}
				}

				int dwLogonType = allowlogonasservice ? LOGON32_LOGON_SERVICE : LOGON32_LOGON_NETWORK;

				Log(LogLevel.Information, string.Format("Validate Logon User '{0}' Domain '{1}' on '{2}' (service = {3})", username,domain,properties.HostName, allowlogonasservice));
				success = LogonUser(username, domain, domainuserpassword, dwLogonType, LOGON32_PROVIDER_DEFAULT, out token);

				if (success)
				{
					Log(LogLevel.Information, "Validated Windows Logon " + (allowlogonasservice ? "as Windows Service" : "") + " for '" + domainusername + "' on '" + properties.HostName + "'");
				}
				else
				{
					// Created at once after the failed call, before any logging runs, so it reads
					// the error LogonUser left.
					Win32Exception exception = new Win32Exception();
					string msg = string.Format("Error 0x{0:x} ('{1}') Validating Windows Logon {2} for '{3}' on '{4}'", exception.NativeErrorCode, exception.Message, allowlogonasservice ? "as Windows Service" : "", domainusername, properties.HostName);
					Log(LogLevel.Error, msg);
					if (throwexception)
					{
						// This throw lands in the catch block below, which rethrows it because
						// throwexception is true.
						throw new DeployerException(DeployerMessageCode.DomainAccount, DeployerMessageSubCode.Invalid, exception, msg);
					}
				}
			}
			catch (Exception exp)
			{
				// When throwexception is false, the error is logged with inner exceptions but no
				// stack trace, and the current success value is returned.
				if (throwexception)
				{
					throw exp;
				}
				else
				{
					string exceptionString = BuildExceptionReport(exp, true, false, null);
					Log(LogLevel.Error, exceptionString);
				}
			}
			finally
			{
				if (token != IntPtr.Zero)
				{
					CloseHandle(token);
				}
			}
			return success;
		}

		#endregion


		#region Logging and Exceptions

#pragma warning disable RS0030 // Making sure not to break any stability behavior by modifying from the legacy methods
		/// <summary>
		/// Error messages go to the error profile and every other level to the trace profile with
		/// that level; args are handed on to the logger.
		/// </summary>
		public static void Log(LogLevel level, string message, params object[] args)
		{
			if (level == LogLevel.Error)
			{
				Meldanix.Logging.ILoggerLegacyExtensions.LogErrorProfile(Meldanix.Logging.Logger.ILogger, message, args);
			}
			else
			{
				Meldanix.Logging.ILoggerLegacyExtensions.LogTraceProfile(Meldanix.Logging.Logger.ILogger, level, message, args);
			}
		}
#pragma warning restore RS0030

		/// <summary>
		/// The datasource string becomes the report's Message line.
		/// </summary>
		public static void LogException(string datasource, Exception e, bool doinnerexceptions, bool dostacktrace)
		{
			string exceptionReport = BuildExceptionReport(e, doinnerexceptions, dostacktrace, datasource);
			Log(LogLevel.Error, exceptionReport);
		}

		public static void ReportServiceException(
			string servicename, 
			Exception ex,
			bool doinnerexception,
			bool dostacktrace)
		{
			// Keeps the defaults for the rest: Event Log on, console off, event ID 999, category
			// 0, entry type Error.
			ExceptionReportOptions options = new ExceptionReportOptions
			{
				IncludeInnerExceptions = doinnerexception,
				IncludeStackTrace = dostacktrace
			};

			reportServiceException(servicename, ex, options);
		}

		public static void ReportServiceException(
			string servicename,
			string datasourcename,
			Exception ex,
			bool doinnerexception,
			bool dostacktrace)
		{
			ExceptionReportOptions options = new ExceptionReportOptions
			{
				IncludeInnerExceptions = doinnerexception,
				IncludeStackTrace = dostacktrace,
				Message = string.Format("Data Source '{0}'", datasourcename)
			};

			reportServiceException(servicename, ex, options);
		}

		/// <summary>
		/// Reports the exception with its inner exceptions and stack trace.
		/// </summary>
		public static void ReportServiceException(string servicename, string datasourcename, Exception ex)
		{
			ReportServiceException(servicename, datasourcename, ex, true, true);
		}

		public static void ReportConnectionException(
			string servicename,
			Exception ex,
			bool doinnerexception,
			bool dostacktrace,
			string message)
		{
			//Connectivity IDs = 101 (Error) + Category 3
			ExceptionReportOptions options = new ExceptionReportOptions
			{
				IncludeInnerExceptions = doinnerexception,
				IncludeStackTrace = dostacktrace,
				Message = message,
				EventID = 101,
				EventCategory = 3
			};

			// reportServiceException replaces these IDs when ex is a DeployerException or wraps a
			// query timeout.
			reportServiceException(servicename, ex, options);
		}

		public static void ReportConfigurationFileException(
			string servicename,
			Exception ex,
			bool doinnerexception,
			bool dostacktrace,
			string message)
		{
			//Connectivity IDs = 104 Failed validation of Configuration file parameters (0..4) + Category 4
			ExceptionReportOptions options = new ExceptionReportOptions
			{
				IncludeInnerExceptions = doinnerexception,
				IncludeStackTrace = dostacktrace,
				Message = message,
				EventID = 104,
				EventCategory = 4
			};

			reportServiceException(servicename, ex, options);
		}

		public static void ReportUnhandledException(
			string servicename, 
			Exception ex,
			bool doinnerexception,
			bool dostacktrace)
		{
			ExceptionReportOptions options = new ExceptionReportOptions
			{
				IncludeInnerExceptions = doinnerexception,
				IncludeStackTrace = dostacktrace,
				EventID = 102
			};	// Unhandled Exception EventID constant = 102 + Category 0

			reportServiceException(servicename, ex, options);
		}

		/// <summary>
		/// Returns an empty string unless ex itself is a database exception; inner exceptions are
		/// not searched, since BuildExceptionReport calls this once per level. Errors are numbered
		/// from 0, so two errors print as "Sql Error #: 0" and "Sql Error #: 1".
		/// </summary>
		public static string GetDatabaseNativeErrorsFromException(Exception ex)
		{
			StringBuilder exceptionReport = new StringBuilder();
			int errorcount = 0;

			DatabaseException exp2;
			if (DatabaseException.IsDatabaseException(ex, out exp2))
			{
				exceptionReport.AppendLine(string.Format("SQL Server Exception - Severity {0} ErrCode 0x{1:x} Num {2} State '{3}'", 
					exp2.Class,
					exp2.ErrorCode, 
					exp2.Number,
					Convert.ToString(exp2.State)));

				exceptionReport.AppendLine("Message : '" + exp2.Message + "'");
				foreach ( DatabaseError sqlerr in exp2.Errors)
				{
					exceptionReport.Append("Sql Error #: ");
					exceptionReport.Append(errorcount++);
					exceptionReport.AppendLine(string.Format(" - Severity {0} Num {1} State'{2}'", sqlerr.Class, sqlerr.NativeError, Convert.ToString(sqlerr.State)));
					exceptionReport.AppendLine("Message : '" + sqlerr.Message + "'");
				}
			}

			return exceptionReport.ToString();
		}

		/// <summary>
		/// Merges parsed arguments into one dictionary: each name-value pair as given, then each
		/// bare name mapped to "true". StringDictionary lowercases keys, and Add throws
		/// ArgumentException on a duplicate, so a name in both collections, or two names differing
		/// only by case, fails.
		/// </summary>
		public static StringDictionary ToStringDictionary(Dictionary<string, string> namevaluecollection, HashSet<string> nameonlycollection)
		{
			Guard.VerifyArgumentNotNull(namevaluecollection, "namevaluecollection");
			Guard.VerifyArgumentNotNull(nameonlycollection, "nameonlycollection");

			StringDictionary dictionary = new StringDictionary();
			foreach (KeyValuePair<string, string> namevalue in namevaluecollection)
			{
				dictionary.Add(namevalue.Key, namevalue.Value);
			}
			foreach (string name in nameonlycollection)
			{
				dictionary.Add(name, CommonConstants.TRUE_ARG_VALUE);
			}
			return dictionary;
		}

		/// <summary>
		/// Settings for one report: what BuildExceptionReport includes, where the text goes, and
		/// the Event Log entry type, ID and category.
		/// </summary>
		public class ExceptionReportOptions
		{
			public ExceptionReportOptions()
			{
				IncludeInnerExceptions = false;
				IncludeStackTrace = false;
				WriteToConsole = false;
				WriteToEventLog = true;
				Message = string.Empty;
				EventLogEntryType = EventLogEntryType.Error;
				EventID = 999;
				EventCategory = 0;
			}

			/// <summary>
			/// Copies report settings from another instance, which must not be null.
			/// </summary>
			internal ExceptionReportOptions(ExceptionReportOptions other)
			{
				Guard.VerifyArgumentNotNull(other, "other");

				IncludeInnerExceptions = other.IncludeInnerExceptions;
				IncludeStackTrace = other.IncludeStackTrace;
				WriteToConsole = other.WriteToConsole;
				Message = other.Message;
				EventLogEntryType = other.EventLogEntryType;
				EventID = other.EventID;
				EventCategory = other.EventCategory;
			}

			public bool IncludeInnerExceptions { get; set; }
			public bool IncludeStackTrace { get; set; }
			public bool WriteToConsole { get; set; }
			public string Message { get; set; }
			public EventLogEntryType EventLogEntryType { get; set; }
			public int EventID { get; set; }
			public short EventCategory { get; set; }
			public bool WriteToEventLog { get; set; }
		}


		/// <summary>
		/// Changes the given options in place. A DeployerException at the top level sets the event
		/// ID from its sub code and the category from its code, and a negative sub code becomes ID
		/// 6; a database timeout anywhere in the chain sets ID 24 and category 22. Otherwise the
		/// caller's IDs stay. For example, sub code -1 with code 3 writes event 6 in category 3.
		/// </summary>
		private static void reportServiceException(string servicename, Exception e, ExceptionReportOptions options)
		{
			if (e is DeployerException)
			{
				var deplyPrim = ((DeployerException)e);
				int eventid = (int)deplyPrim.MessageSubCode;
				options.EventID = eventid < 0 ? 6 : eventid;
				options.EventCategory = (short)deplyPrim.MessageCode;
			}
			else if (gotQueryTimeoutException(e))
			{
				options.EventID = 24;
				options.EventCategory = 22;
			}

			// The logger always gets the full report; the console and the Event Log get a copy
			// rebuilt without stack traces when those were requested.
			string exceptionReportFull = BuildExceptionReport(e, options.IncludeInnerExceptions, options.IncludeStackTrace, options.Message);
			Log(LogLevel.Error, exceptionReportFull);

			string exceptionReport = options.IncludeStackTrace ? BuildExceptionReport(e, options.IncludeInnerExceptions, false, options.Message) : exceptionReportFull;
			if (gotConsole())
			{
				Console.WriteLine("*** Start Exception Report");
				Console.WriteLine(exceptionReport);
				Console.WriteLine("*** End Exception Report");
			}

			string eventlogname = null;

			// Skipped when the options turn the Event Log off, or when no source exists and none
			// can be created.
			if (options.WriteToEventLog && TryGetEventSource(servicename, out eventlogname))
			{
				try
				{
					using (EventLog eventlog = new EventLog("Application"))
					{
						eventlog.Source = eventlogname;
						eventlog.WriteEntry(exceptionReport, options.EventLogEntryType, options.EventID, options.EventCategory);
					}
				}
				catch (Exception exp)
				{
					// A failed Event Log write never propagates; it is logged only when
					// WriteToConsole is set.
					if (options.WriteToConsole)
					{
						Log(LogLevel.Error, string.Format("*** Unable to write to Event Log '{0}'", exp));
					}
				}
			}
		}

		/// <summary>
		/// Returns true at the first database exception in the chain whose direct inner exception
		/// is a Win32Exception carrying WIN32_WAIT_TIMEOUT.
		/// </summary>
		private static bool gotQueryTimeoutException(Exception e)
		{
			bool gottimeoutexception = false;

			for (Exception exp = e; exp != null; exp=exp.InnerException)
			{
				DatabaseException dbexp;
				if (DatabaseException.IsDatabaseException(exp, out dbexp))
				{
					var win32exp = exp.InnerException as Win32Exception;
					if (win32exp != null && win32exp.NativeErrorCode == WIN32_WAIT_TIMEOUT)
					{
						gottimeoutexception = true;
						break;
					}
				}
			}
			return gottimeoutexception;
		}

		private static bool gotConsole()
		{
			// Unix has no console window API (kernel32, user32); a console program there writes
			// to its terminal.
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				return true;
			}
			// On Windows, only a console window owned by this very process counts.
			IntPtr consoleWindow = GetConsoleWindow();
			IntPtr consoleProcessId = IntPtr.Zero;
			GetWindowThreadProcessId(consoleWindow, ref consoleProcessId);
			return consoleProcessId == GetCurrentProcessId();
		}


		/// <summary>
		/// Renders e as text. A header holds the process and thread ids plus the optional message,
		/// followed by one block per exception level from Level 0. A DeployerException shows its
		/// code, sub code and message; any other exception shows type, message and hex HResult,
		/// then its Win32 native error or its database errors. With doinnerexceptions false only
		/// Level 0 is written, and a null e gives the header alone.
		/// </summary>
		public static String BuildExceptionReport(Exception e, bool doinnerexceptions, bool dostacktrace, String message)
		{
			Int64 processId = 0;
			// Only the id is needed, so the Process object is disposed at once.
			using (Process currentprocess = Process.GetCurrentProcess())
			{
				processId = currentprocess.Id;
			}

			StringBuilder exceptionReport = new StringBuilder(string.Format("Process {0} Thread {1} ", processId, Thread.CurrentThread.ManagedThreadId));
			if (!string.IsNullOrWhiteSpace(message))
			{
				exceptionReport.Append("Message: \"" + message + "\"");
			}
			exceptionReport.AppendLine();
			Int64 Level = 0;

			// Process using loop on inner exceptions
			// http://msdn2.microsoft.com/en-us/library/system.exception.innerexception.aspx 
			for (Exception currentException = e; currentException != null; currentException = currentException.InnerException)
			{
				var deplyexp = currentException as DeployerException;

				if (deplyexp != null)
				{
					exceptionReport.Append(string.Format("Level {0} Deployer Exception: Code=\"{1}\" Sub Code=\"{2}\" Message=\"{3}\"",
						Level,
						deplyexp.MessageCode,
						deplyexp.MessageSubCode,
						deplyexp.Message));
					exceptionReport.AppendLine();
				}
				else
				{
					exceptionReport.Append(string.Format("Level {0} Exception: Type=\"{1}\" Message=\"{2}\" HResult=\"0x{3:x}\"", Level, currentException.GetType(), currentException.Message, currentException.HResult));
					exceptionReport.AppendLine();

					Win32Exception win32exp = currentException as System.ComponentModel.Win32Exception;
					if (win32exp != null)
					{
						exceptionReport.AppendLine(string.Format("Win32 Exception - NativeError {0}", win32exp.NativeErrorCode));
					}
					else
					{
						exceptionReport.Append(GetDatabaseNativeErrorsFromException(currentException));
					}
				}

				// An exception that was never thrown has a null stack trace and gets no trace
				// block.
				if (dostacktrace && (currentException.StackTrace != null))
				{
					exceptionReport.Append(string.Format("Level {0}: Stack Trace", Level));
					exceptionReport.AppendLine();
					exceptionReport.Append(currentException.StackTrace);
					exceptionReport.AppendLine();
				}

				if (!doinnerexceptions)
					break;

				// For example, an exception wrapping one inner exception yields Level 0 and Level
				// 1 blocks when inner exceptions are requested.
				Level++;
			}

			return exceptionReport.ToString();
		}
		#endregion

		#region Configuration file methods
		/// <summary>
		/// Makes sure a secondary configuration file exists at filepath; an existing file is left
		/// untouched and its content is not checked. Missing parent directories are created, and
		/// each failure is raised as a DeployerException with code ConfigFile and sub code Invalid
		/// or Create.
		/// </summary>
		public static void CreateEmptySecondaryConfigFile(string filepath)
		{
			Guard.StringIsNotNullOrWhitespace(filepath, "filepath");

			if (File.Exists(filepath))
			{
				Utilities.Log(LogLevel.Trace, "Secondary Config File: \"" + filepath + "\" exists");
				return;
			}
			// A directory at the path would make File.Create fail, so it is reported as invalid up
			// front.
			if (Directory.Exists(filepath))
			{
				throw new DeployerException(DeployerMessageCode.ConfigFile, DeployerMessageSubCode.Invalid, "Secondary Config File \"" + filepath + "\" is a directory");
			}
			Utilities.Log(LogLevel.Warning, "Secondary Config File: \"" + filepath + "\" not found. Creating...");

			string directory = Path.GetDirectoryName(filepath);
			if (Directory.Exists(directory))
			{
				Utilities.Log(LogLevel.Trace, "Secondary Config File \"" + filepath + "\": Directory \"" + directory + "\" exists");
			}
			else
			{
				try
				{
					Directory.CreateDirectory(directory);
				}
				catch (Exception exp)
				{
					throw new DeployerException(DeployerMessageCode.ConfigFile, DeployerMessageSubCode.Create, exp, "Error creating new Secondary Config File \"" + filepath + "\" Directory \"" + directory + "\"");
				}
				// Rechecked after creation, so a still-missing directory throws here rather than
				// inside File.Create.
				if (!Directory.Exists(directory))
				{
					throw new DeployerException(DeployerMessageCode.ConfigFile, DeployerMessageSubCode.Create, "Unable to Create new Secondary Config File \"" + filepath + "\" Directory \"" + directory + "\"");
				}
			}

			try
			{
                // Writes an XML declaration, a configuration root and an empty configSections
                // element, replacing any file created in the meantime.
                using (FileStream fsCreate = File.Create(filepath))
                {
                    XmlDocument doc = new XmlDocument();
                    // The new document has no root yet, so docNode is null and InsertBefore places
                    // the declaration as the first node.
                    XmlNode docNode = doc.DocumentElement;

                    XmlDeclaration xmldecl;
                    xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                    doc.InsertBefore(xmldecl, docNode);

                    XmlElement ndConfig = doc.CreateElement("configuration");
                    doc.AppendChild(ndConfig);

                    XmlElement ndConfigSections = doc.CreateElement("configSections");
                    ndConfig.AppendChild(ndConfigSections);
					doc.Save(fsCreate);
                }
            }
			catch (Exception exp)
			{
				throw new DeployerException(DeployerMessageCode.ConfigFile, DeployerMessageSubCode.Create, exp, "Error Creating new Secondary Config File \"" + filepath + "\"");
			}
			// Confirms the file exists before logging success.
			if (!File.Exists(filepath))
			{
				throw new DeployerException(DeployerMessageCode.ConfigFile, DeployerMessageSubCode.Create, "Unable to Create new Secondary Config File \"" + filepath + "\"");
			}
			Utilities.Log(LogLevel.Information, "Secondary Config File: \"" + filepath + "\" created");

		}
		#endregion

		/// <summary>
		/// Resolves the source name in order: the EventLogSource client setting, then
		/// defaulteventsourcename, then a built-in default, with blank values falling through.
		/// Returns true only when the source exists or was just created in the Application log.
		/// eventsourcename is set even when the result is false.
		/// </summary>
		public static bool TryGetEventSource(string defaulteventsourcename, out string eventsourcename)
		{
			const string _defaultLogSourceName = "Meldanix.Core.AdvancedAdmin";

			eventsourcename = null;
			string eventsource = ClientConfigurationSettings.Settings.EventLogSource;
			if (string.IsNullOrWhiteSpace(eventsource))
			{
				eventsourcename = string.IsNullOrWhiteSpace(defaulteventsourcename) ? _defaultLogSourceName : defaulteventsourcename;
			}
			else
			{
				eventsourcename = eventsource;
			}

			bool foundeventsource = false;
			bool cannotquery = false;
			try
			{
				// SourceExists can throw when the process lacks rights to search the event logs;
				// that case is logged, and no creation is tried.
				foundeventsource = EventLog.SourceExists(eventsourcename);
			}
			catch
			{
				cannotquery = true;
				Log(LogLevel.Error, "*** Unable to Query Windows Event Log Source '" + eventsourcename + "'");
			}

			//if not found and event log accessible create custom log source
			if (!foundeventsource && !cannotquery)
			{
				try
				{
					// Creating a source usually needs administrative rights; a failure is logged
					// and leaves the result false.
					EventLog.CreateEventSource(eventsourcename, "Application");
					// Rechecked rather than assumed, so the result reflects the source actually
					// present.
					foundeventsource = EventLog.SourceExists(eventsourcename);
				}
				catch
				{
					Log(LogLevel.Error, "*** Unable to Create Windows Event Log Source '" + eventsourcename + "'");
				}
			}

			return foundeventsource;
		}


		#region Database offline methods
		// http://msdn2.microsoft.com/en-us/library/system.exception.innerexception.aspx 
		public static bool IsDatabaseOffline(Exception e, string msg, out string errMsg)
		{
			bool isOffline = false;
			errMsg = string.Empty;
			bool ioExceptionFound = false;
			bool gotdatabaseexception = false;

			for (Exception currentException = e;
				currentException != null;
				currentException = currentException.InnerException)
			{
				DatabaseException exp2;
				if (DatabaseException.IsDatabaseException(currentException, out exp2))
				{
					if (exp2.Provider == DatabaseProvider.MSSQLServer)
					{
						errMsg = string.Format("SQL Exception - Severity {0} ErrCode 0x{1:x} Num {2} State '{3}'", 
							exp2.Class,
							exp2.ErrorCode, 
							exp2.Number, 
							Convert.ToString(exp2.State));

						gotdatabaseexception = true;

						// Class 20 or above is offline at once, before the error number or the
						// error list is checked.
						if (exp2.Class >= 20) //Severe errors can only be fixed by killing server
						{
							isOffline = true;
						}
						else if (errorNumberIndicatesSQlServerDBIsOffline(exp2.Number))
						{
							isOffline = true;
						}
						else
						{
							// Looks for an error whose state begins with "08" or equals "42000"
							// ignoring case, or whose native error the SQL Server helper accepts;
							// the first match ends the scan and appends its state or number to
							// errMsg.
							foreach (DatabaseError sqlerr in exp2.Errors)
							{
								string state = Convert.ToString(sqlerr.State);
								if (state.StartsWith("08") || string.Compare(state, "42000", true) == 0)
								{
									errMsg = errMsg + " SQLState '" + state + "'";
									isOffline = true;
									break;
								}
								if (errorNumberIndicatesSQlServerDBIsOffline(sqlerr.NativeError))
								{
									isOffline = true;
									errMsg = errMsg + string.Format(" Num {0}", sqlerr.NativeError);
									break;
								}
							} //if one of errors is offline than db is offline
						}
					}

					else if (exp2.Provider == DatabaseProvider.Oracle)
					{
						errMsg = string.Format("Oracle Exception - Num {0}", exp2.Number);
						gotdatabaseexception = true;

						if (errorNumberIndicatesOracleDBIsOffline(exp2.Number))
						{
							isOffline = true;
						}
						else
						{
							foreach (DatabaseError sqlerr in exp2.Errors)
							{
								if (errorNumberIndicatesOracleDBIsOffline(sqlerr.NativeError))
								{
									isOffline = true;
									errMsg = errMsg + string.Format(" Num {0}", sqlerr.NativeError);
									break;
								}
							} //if one of errors is offline than db is offline
						}
					}

					else if (exp2.Provider == DatabaseProvider.OleDB)
					{
						gotdatabaseexception = true;

						foreach (DatabaseError sqlerr in exp2.Errors)
						{
							string state = sqlerr.OdbcSQLState;
							// An OleDB error matches on its ODBC state or on one of the listed
							// codes in its message, but an error with a null state never matches;
							// on a match, errMsg becomes the whole exception message.
							if (state != null && ((state.StartsWith("08") || string.Compare(state, "42000", true) == 0) || sqlerr.Message.Contains("ORA-12518") || sqlerr.Message.Contains("ORA-12514") || sqlerr.Message.Contains("ORA-12545") || sqlerr.Message.Contains("ORA-12528") || sqlerr.Message.Contains("ORA-01089")))
							{
								isOffline = true;
								errMsg = currentException.Message;
								break;
							}
						}
					}
				}
				// Stops at the first offline level, so errMsg describes the exception that decided
				// it.
				if (isOffline)
				{
					break;
				}
			}//loop thru inner exceptions

			if (ioExceptionFound && !gotdatabaseexception)
			{
				isOffline = true;
			}

			if (isOffline)
			{
				Log(LogLevel.Error, msg + ": Offline '" + errMsg + "'");
			}
			else
			{
				Log(LogLevel.Information, msg + ": Online");
			}
			return isOffline;
		}

		/// <summary>
		/// Returns true for 17142 only; every other number is false.
		/// </summary>
		private static bool errorNumberIndicatesSQlServerDBIsOffline(int numbertocheck)
		{
			bool isoffline = false;
			switch (numbertocheck)
			{
				case 17142:
					isoffline = true;
					break;
			}
			return isoffline;
		}

		/// <summary>
		/// IsDatabaseOffline applies this to both the exception number and each error's native
		/// error.
		/// </summary>
		private static bool errorNumberIndicatesOracleDBIsOffline(int numbertocheck)
		{
			bool isoffline = false;
			switch (numbertocheck)
			{
				//Oracle Error Codes table
				case 1089:
				case 12514:
				case 12518:
				case 12528:
				case 12545:
				case 12570:
				case 42000:
					isoffline = true;
					break;
			}
			return isoffline;
		}
		#endregion
	}
}
