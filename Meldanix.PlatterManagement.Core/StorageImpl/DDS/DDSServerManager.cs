using Meldanix.Logging;
using Meldanix.PlatterManagement.Dependencies;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.Core.PlatterAccess;

namespace Meldanix.PlatterManagement.Core.StorageImpl.DDS
{
	/// <summary>
	/// Tracks which distributed file servers are in use, in a map shared process-wide through the
	/// data cache.
	/// </summary>
	internal class DDSServerManager : IDDSServerManager
	{
		internal class DDSServerMap
		{
			internal DDSServerMap()
			{
				LockObject = new object();
				Map = new Dictionary<string, bool>();
			}

			internal object LockObject { get; private set; }
			internal Dictionary<string, bool> Map { get; private set; }
			#region Emergency mode data members and accessors
			internal bool EmergencyModeSettingsChecked
			{
				get { return EmergencyModeCheckStatus != 0; }
			}
			/// <summary>
			/// Zero means not yet loaded; set to one exactly once by an interlocked
			/// compare-exchange.
			/// </summary>
			internal int EmergencyModeCheckStatus;
			/// <summary>
			/// Despite the name, true means distributed services are active; every public check
			/// returns "off" when this is false.
			/// </summary>
			internal bool EmergencyModeEnabled { get; set; }
			#endregion
		}

		private IPMSessionContext _context;
		private DDSServerMap _ddsServerMap;
		private bool _isDDSLicensed;

		internal DDSServerManager(IPMSessionContext context)
		{
			_context = context;
			_ddsServerMap = _context.Factory.GetPlatterManagementDataCache().DDSServerMap;
			ILicenseManager licenseManager = context.Factory.GetLicenseManager();
			_isDDSLicensed = licenseManager.IsDDSLicensed;
			// Settings are loaded only when licensed and only by the first manager in the process.
			if (_isDDSLicensed && !_ddsServerMap.EmergencyModeSettingsChecked)
			{
				ConfigureDDSEmergencyMode(_ddsServerMap, context.Factory.GetDDSSettingsDataAccess(), Meldanix.Logging.Logger.ILogger);
			}
		}

		/// <summary>
		/// Determine whether or not DDS is active and licensed in PM and is not in emergency mode.
		/// </summary>
		public bool IsDDSLicensed => _isDDSLicensed && EmergencyModeEnabled;

		/// <summary>
		/// Emergency mode causes DDS to not function (even if enabled in PMS) while retaining DDS
		/// configuration.  This special mode only applies to PM.
		/// </summary>
		internal bool EmergencyModeEnabled => _ddsServerMap.EmergencyModeEnabled;

		/// <summary>
		/// Register a file server name and flag if it is in use or not with non-null server name.
		/// If name is null, an illegal UNC path was encountered by the caller.
		/// Always return IsOnline() = false in this case.
		/// </summary>
		/// <param name="fileServerName">Name of the file server to register.</param>
		/// <param name="bInUse">Flag indicating if the file server is in use or not.</param>
		/// <param name="bStateUnknown">Flag indicating that the availability of the file server is unknown.  In this case,
		/// provide the way to get a non-null boolean value of state into the manager, use what is there if a prior
		/// register call already determined file server state.</param>
		public void RegisterDDSFileServer( string fileServerName, bool bInUse, bool bStateUnknown )
		{
			// All registration is ignored while the setting is false.
			if (!EmergencyModeEnabled)
			{
				return;
			}

			if (fileServerName != null && fileServerName.Length > 0)
			{
				lock (_ddsServerMap.LockObject)
				{
					if (bStateUnknown)
					{
						// With unknown state an existing entry is kept; only a new server is
						// added, using the passed flag.
						if(!_ddsServerMap.Map.TryGetValue(fileServerName, out bInUse))
						{
							_ddsServerMap.Map[fileServerName] = bInUse;
						}
					}
					else if (bInUse)
					{
						// A known "not in use" state is never stored and never clears an earlier
						// true.
						_ddsServerMap.Map[fileServerName] = bInUse;
					}
				}
			}
		}

		/// <summary>
		/// Determine whether the named file server is in use or not.
		/// </summary>
		/// <param name="fileServerName">Net name of file server.</param>
		/// <returns>True if file server is in use, false if not or unknown.</returns>
		public bool IsDDSFileServerInUse( string fileServerName )
		{
			if (!EmergencyModeEnabled)
			{
				return false;
			}
			bool bInUse = false;
			// Null or empty names always read as not in use.
			if (fileServerName != null && fileServerName.Length > 0)
			{
				lock (_ddsServerMap.LockObject)
				{
					_ddsServerMap.Map.TryGetValue(fileServerName, out bInUse);
				}
			}
			return bInUse;
		}

		/// <summary>
		/// Determines if the given path has been forced to DDS in the Find UNC methods in the File Access Impl.
		/// </summary>
		/// <param name="path">Path to check the force DDS setting against.</param>
		/// <returns>True if the given path has been forced to DDS in the Find UNC methods; false if not.</returns>
		public bool IsForcedDDSServer(string path)
		{
			if (!EmergencyModeEnabled)
			{
				return false;
			}

			return _context.Factory.GetFileAccessImpl().IsForcedDDSServer(path);
		}

		/// <summary>
		/// Loads emergency mode settings from datasource to cached static values.  Only perform this check once per application.
		/// EmergencyModeCheckStatus flag is used as an atomic operation test-and-set flag in this routine.  ddsServerMap is the
		/// cache object which is process-wide and spans all applications and all PM sessions.
		/// ddsServerMap.LockObject is a temporary mutex that is not shared between PM process and other PM plugins.
		/// </summary>
		/// <param name="ddsServerMap"></param>
		/// <param name="dataAccess"></param>
		/// <param name="logger"></param>
		internal static void ConfigureDDSEmergencyMode(DDSServerMap ddsServerMap, IDDSSettingsDataAccess dataAccess, ILogger logger)
		{
			// Just read the data outside of the atomic/lock section, extraneous reads only happen in high thread
			// competition and are discarded if extra threads lose the atomic race and exit this method.
			bool enabled = dataAccess.GetDDSEmergencyModeStatus();
			lock (ddsServerMap.LockObject)
			{
				// Quick out try to compare swap the value once already and if 'someone else' beats the race, exit.
				if (System.Threading.Interlocked.CompareExchange(ref ddsServerMap.EmergencyModeCheckStatus, 1, 0) != 0)
				{
					return;
				}
				ddsServerMap.EmergencyModeEnabled = enabled;
			}

			// This method is only called in the situation of being licensed, therefore no need to test IsDDSLincensed.
			if (!ddsServerMap.EmergencyModeEnabled && !dataAccess.GetDDSDeprecationWarningDisableStatus() && dataAccess.GetEnabledDDSServerCount() > 0)
			{
				logger.LogWarningsProfile("Distributed Disk Services is disabled in this application. Contact Technical Support if this functionality is required.");
			}
		}
	}
}
