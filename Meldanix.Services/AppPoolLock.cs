using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Configuration;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Security.AccessControl;
using System.Security.Principal;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Services
{
	/// <summary>
	/// Used to ensure that the same application pool is not used for multiple application servers.
	/// </summary>
	/// <remarks>
	/// This created process-unique global mutex for each application server started, and
	/// then created another unnamed application-unique global mutex. 
	/// These two mutexes should exist for the lifetime of our application server. 
	/// When an application server starts it first attempts to acquire the application-unique 
	/// mutex. This should only succeed if it is the only, or last running application server using 
	/// that application pool at this network location. Once the application mutex is acquired 
	/// the process mutex is attempted. It should only succeed if no other application servers on 
	/// this machine are using the same application pool.
	/// </remarks>
	internal class AppPoolLock : IDisposable
	{
		public const string AllowSharingAppPoolsKey = "AllowSharingAppPool";
		public const string AppServerMutexPrefix = @"Global\OBAppServer";
		public bool AppPoolIsOurs { get; private set; } = false;
		private ManualResetEvent ApplicationEnding { get; set; } = null;
		private Thread AppPoolMutexThread { get; set; } = null;

		private enum MutexWait
		{
			None,
			Infinity,
		}

		private class ThreadParams
		{
			public string AppPoolName;
			public string WebSiteName;
			public string VirtualPath;
			public ManualResetEvent LockingFinished;
		}

		private ILogger Logger { get; }
		private Action<string, EventLogEntryType> EventViewerLog { get; }
		private Func<string, string> Configuration { get; }
		private Action InitializeAction { get; }
		public AppPoolLock(ILogger logger, Action<string, EventLogEntryType> eventViewerLog, Func<string, string> configuration, Action initializationAction)
		{
			Logger = logger;
			EventViewerLog = eventViewerLog;
			Configuration = configuration;
			InitializeAction = initializationAction;

			ApplicationEnding = new ManualResetEvent(false);
		}

		/// <summary>
		/// Creates a process-unique name for the application server.
		/// </summary>
		/// <param name="appPoolName"></param>
		/// <returns></returns>
		private string CreateProcessMutexName(string appPoolName)
		{
			// The process id makes the name unique per process, so a second server in the same
			// pool and process finds it already held.
			return AppServerMutexPrefix + "_" + appPoolName + "_" + Process.GetCurrentProcess().Id.ToString();
		}
		/// <summary>
		/// Creates a mutex name based on the provided site and virtual path, this should ideally be
		/// the same for any application server sharing the same site files.
		/// </summary>
		/// <param name="siteName"></param>
		/// <param name="virtualPath"></param>
		/// <returns></returns>
		internal static string CreateApplicationMutexName(string siteName, string virtualPath)
		{
			string hash = virtualPath + "#" + siteName;
			// If any two on the same machine are using the same website.
			// Application ID is the Application Virtual Directory (who's name we cannot access)
			// Domain is the IIS Sites Name
			// The machine name is meant to make the name specific to this machine.

			// This allows us to have a single mutex shared at a global machine name level but unique at a network
			// and virtual directory level. This is meant to enforce applications to be in unique Application Pools.
			hash += '_' + Environment.MachineName;
			using (SHA256 hasher = new SHA256Cng()) // Using FIPS compliant CNG instead of standard SHA 256 implementation.
			{
				// The hash turns into 64 hex characters with the dashes removed, which keeps the
				// name short and free of path characters.
				return BitConverter.ToString(hasher.ComputeHash(Encoding.UTF8.GetBytes(hash))).Replace(@"-", @"");
			}
		}

		/// <summary>
		/// The first thread created on this process is the lock thread.
		/// This will check to see if another Application Server in this process
		/// instance has the same application pool, if not then this will acquire
		/// a process unique mutex to block other application servers.
		/// </summary>
		/// <param name="paramObject"></param>
		private void LockingThread(object paramObject)
		{
			ThreadParams param = (ThreadParams)paramObject;

			//These need globals access, if the pool runs without administrative privileges multiple app pools can then
			//access the same mutex resulting in both running simultaneously.
			bool allowShare = ReadBoolConfigKey(AppPoolLock.AllowSharingAppPoolsKey, false);
			bool hasAppPoolLock = false;
			bool inUseFallbackAttempt = false;
			Mutex appMtx, processMtx;
			// If either mutex cannot be opened, the caller is released and InitializeAction never
			// runs, so the server stays uninitialised.
			if (!tryOpenMutex(CreateApplicationMutexName(param.WebSiteName, param.VirtualPath), out appMtx) ||
				!tryOpenMutex(CreateProcessMutexName(param.AppPoolName), out processMtx))
			{
				param.LockingFinished.Set();
				return;
			}
			if (!acquireMutex(appMtx, ApplicationEnding, AppPoolLock.MutexWait.None))
			{
				// We could not acquire the mutex immediately, this means that an application server in ANOTER process is starting
				// or failed to release its mutes. Wait for the mutex to release, then try to start our application.

				Logger.LogWithServerInfo(LogLevel.Information, ILoggerLegacyExtensions.ProfileTrace,
					"A new Application Server instance is waiting for the previous instance of this Application Server to exit.\nOnce that instance has exited this instance will start. Until then this instance will return a response 503 to requests.");

				// We know another instance of this application server is in control, inform the client thread
				// that we have finished.
				param.LockingFinished.Set();
				// The caller was released already, so the later Set must be skipped to avoid
				// signalling a handle the caller may have disposed.
				inUseFallbackAttempt = true;

				// Release to quickly release the RWC mutex in the case that other instances are waiting on it 
				if (!acquireMutex(appMtx, ApplicationEnding, AppPoolLock.MutexWait.Infinity))
				{
					Logger.LogWithServerInfo(LogLevel.Information, ILoggerLegacyExtensions.ProfileTrace, "Application Server is exiting without initializing.");
					return;
				}
				//We keep the application mutex as shortly as possible as it prevents one app pool from being restarted while we have one Application Server active.
			}

			// Disposing only closes this handle. An acquired application mutex is never explicitly
			// released, so the thread exiting while it holds the mutex leaves it abandoned for any
			// waiter.
			using (appMtx)
			{
				if (acquireMutex(processMtx, ApplicationEnding, AppPoolLock.MutexWait.None))
				{
					hasAppPoolLock = true;
				}
				else
				{
					string failMessage = $"Another Application Server is using the same Application Pool '{param.AppPoolName}' as this Application Server.\n"
							+ @"This is not recommended and can cause the server to malfunction or crash!";
					Logger.LogWithServerInfo(LogLevel.Error, "error", failMessage);
					if (allowShare)
					{
						string warn = "Configuration key 'AllowSharingAppPool' is set to true, the Application Server will start while sharing an Application Pool.\nThis is not recommended and can cause the server to malfunction or crash!";
						Logger.LogWithServerInfo(LogLevel.Warning, ILoggerLegacyExtensions.ProfileWarnings, warn);
					}
					else
					{
						failMessage = $"Due to another Application Server being in the same Application Pool '{param.AppPoolName}' this Application Server will not start and will return 503 to requests!\nPlease place the server into a separate Application Pool to use it.";
						Logger.LogWithServerInfo(LogLevel.Error, "error", failMessage);
						EventViewerLog(failMessage, EventLogEntryType.Error);
					}
				}

				// With sharing allowed, initialisation happens even without the process lock, and
				// AppPoolIsOurs becomes true anyway.
				if (hasAppPoolLock || allowShare)
				{
					//This needs to be before we acquire the event handle...we want to initialize if we are alone in this process.
					InitializeAction();
					AppPoolIsOurs = true;
				}

				if (!inUseFallbackAttempt)
				{
					param.LockingFinished.Set(); //We know we have control, we can return.
				}

				if (!AppPoolIsOurs)
				{
					return;
				}

				//We own the app pool and we know there are no other application servers in this process, we can release the application mutex
				//to allow a fallback Application Server to take control once we have removed our initialization state...
				//We know this process is closing, wait until that has occurred and exit the thread.
				ApplicationEnding.WaitOne();

				// If we acquired the process mutex we must release it.
				if (hasAppPoolLock)
				{
					// A process mutex released here is released on purpose; in the sharing case it
					// was never acquired, so it must not be released.
					processMtx.ReleaseMutex();
				}
				//At this point we have exited everything (we hope) and the system can restart quickly.
			}

		}

		private bool tryOpenMutex(string mutexId, out Mutex mtx)
		{
			mtx = null;
			try
			{
				// Everyone on the machine gets this mutex. The name is globalized by prefixing 'Global'.
				var mutSec = new MutexSecurity();
				// Granting full control to the World SID lets servers under different pool
				// identities open the same named mutex.
				mutSec.AddAccessRule(new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow));

				// An existing mutex is opened rather than created; the created flag is ignored, so
				// a first or later opener acts the same.
				mtx = new Mutex(false, mutexId, out var created, mutSec);

				return true;
			}
			catch (UnauthorizedAccessException ue)
			{
				Logger.LogWithServerInfo(LogLevel.Warning, ILoggerLegacyExtensions.ProfileWarnings, $"Application Server was unable to open mutex '{mutexId}' due to permissions issues.\nThis prevents the Application Server from discovering if it is sharing an Application Pool with another Application Server, which is known to cause problems.", ue);

			}
			catch (Exception ex)
			{
				Logger.LogWithServerInfo(LogLevel.Warning, ILoggerLegacyExtensions.ProfileWarnings, $"Application Server was unable to open mutex '{mutexId}' for an unknown reason.\nThis prevents the Application Server from discovering if it is sharing an Application Pool with another Application Server, which is known to cause problems.", ex);
			}

			return false;
		}

		private bool acquireMutex(Mutex mtx, WaitHandle extra, MutexWait wait)
		{
			try
			{
				// WaitAny with a zero timeout returns WaitTimeout when the mutex is busy, which
				// makes this result false.
				int timeout = (wait == MutexWait.None) ? 0 : Timeout.Infinite; // Dont block if we don't want to, wait for app if we want to.
				// Index 0 means the mutex was taken. Index 1 means the application is ending, and
				// then the mutex is not held.
				return WaitHandle.WaitAny(new[] { mtx, extra }, timeout, false) == 0;
			}
			catch (AbandonedMutexException)
			{
				// When a process exits, its mutex is left in an abandoned state. When a mutex is in this state, 
				// attempting to wait on the mutex generates an AbandonedMutexException within the process that 
				// was previously waiting for the mutex. We must restart our server in case the server that 
				// crashed previously exited without releasing its process mutex.
				return true;
			}
		}

		public void StartAppPoolThread(string appPoolName, string websiteName, string virtualPath)
		{
			ThreadParams Params = new ThreadParams();
			// The event is disposed once the wait ends, which is why the locking thread must set
			// it only once and before this point.
			using (var hndl = Params.LockingFinished = new ManualResetEvent(false))
			{
				Params.AppPoolName = appPoolName;
				Params.WebSiteName = websiteName;
				Params.VirtualPath = virtualPath;
				AppPoolMutexThread = new Thread(new ParameterizedThreadStart(LockingThread));
				AppPoolMutexThread.Start(Params);

				// This waits until the lock outcome is known, or until a fallback has been
				// started; it does not wait for initialisation in the fallback case.
				Params.LockingFinished.WaitOne();
			}
		}

		public void Dispose()
		{
			//If we did create a thread...otherwise we are done.
			if (AppPoolMutexThread != null)
			{
				//Signal the thread that both our process and our application are closing and should exit.
				ApplicationEnding.Set();
				//Wait for the thread to join back to us indicating that it has finished.
				//We wait for a long time, as the mutex must be released before we exit (and could be stuck
				//waiting for the, possibly stuck application process to exit). If the other process is stuck
				// it is in a bad state and may cause other problems, if it is just busy we wait for much longer
				// than the application pool recycle interval to ensure that we do not miss it causing us to allow
				// for the possibility of two App Pools sharing the same DSN to both be running at the same time.
				if (!AppPoolMutexThread.Join(new TimeSpan(0, 0, 30)))
				{
					Logger.LogWithServerInfo(LogLevel.Warning, ILoggerLegacyExtensions.ProfileWarnings, @"The thread which acquires the application and process mutexes could not be joined, the AppPool may need to be restarted..");
				}
				ApplicationEnding.Dispose();
			}
		}

		/// <summary>
		/// Reads the AppSetting value of the key as a boolean, if the key is missing, it returns the default.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="def"></param>
		/// <returns></returns>
		internal bool ReadBoolConfigKey(string key, bool def)
		{
			try
			{
				string vStr = Configuration(key);
				if (string.IsNullOrEmpty(vStr))
				{
					return def;
				}
				bool dbgMode;
				// bool.TryParse accepts "true" or "false" in any letter case, with surrounding
				// whitespace; values such as "1" fall back to the default.
				if (!bool.TryParse(vStr, out dbgMode))
				{
					Logger.LogWarningsProfile(LogLevel.Warning, $"Configuration key {key} is not a valid bool value ('true' or 'false'), defaulting to {def}. Current value is: '{vStr}'");
					return def;
				}
				return dbgMode;
			}
			catch (ConfigurationErrorsException)
			{
				Logger.LogWarningsProfile(LogLevel.Warning, $"Unable to read configuration key {key}, defaulting to {def}.");
				return def;
			}
		}
	}
}
