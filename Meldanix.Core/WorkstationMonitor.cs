using System;
using Meldanix.Core.Audit;
using Meldanix.Core.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core
{
	/// <summary>
	/// Represents a registered client workstation performing monitor heartbeats.
	/// </summary>
	/// <remarks>You should not be creating <see cref="WorkstationMonitor"/> heartbeats directly, you shoud be using
	/// <see cref="Client.MonitorIdentity"/> instead, which provides fault tolerance around attempting monitor
	/// saves and using caching to avoid unnecessary operations.</remarks>
	public class WorkstationMonitor : DataObjectContainer<wkstmonitor>
	{
		/// <summary>
		/// The entry number of this monitor heartbeat record.
		/// </summary>
		public long HeartbeatId
		{
			get { return dataObject.wkstentrynum; }
			set { dataObject.wkstentrynum = value; }
		}
		/// <summary>
		/// Represents a system workstation id given to your workstation's unique MAC address. <see cref="System.Net.NetworkInformation.NetworkInterface.GetPhysicalAddress()"/>
		/// </summary>
		public long WorkstationId
		{
			get { return dataObject.workstationnum; }
			set { dataObject.workstationnum = value; }
		}
		/// <summary>
		/// The process ID of your OnBase client. <see cref="System.Diagnostics.Process.Id" />
		/// </summary>
		public long ProcessId
		{
			get { return dataObject.wkstprocessid; }
			set { dataObject.wkstprocessid = value; }
		}
		/// <summary>
		/// The process role of your OnBase client working on this datasource. <see cref="Client.ProcessRoleName"/>
		/// </summary>
		public string ProcessRoleName
		{
			get { return dataObject.wkstprocessrole; }
			set { dataObject.wkstprocessrole = value; }
		}
		/// <summary>
		/// The process name of your OnBase client. <see cref="System.Diagnostics.Process.ProcessName" />
		/// </summary>
		public string ProcessName
		{
			get { return dataObject.wkstprocessname; }
			set { dataObject.wkstprocessname = value; }
		}
		/// <summary>
		/// The machine name of your OnBase client. <see cref="System.Environment.MachineName"/>
		/// </summary>
		public string MachineName
		{
			get { return dataObject.wkstmachinename; }
			set { dataObject.wkstmachinename = value; }
		}
		/// <summary>
		/// Represents the last time a monitor heartbeat was attempted by this client.
		/// </summary>
		/// <remarks>Useful to know if a client is still registered as a monitor, or if the record youre working with
		/// is purely historical at this point</remarks>
		public DateTime LastHeartbeat
		{
			get { return dataObject.lastheartbeat; }
			set { dataObject.lastheartbeat = value; }
		}
		/// <summary>
		/// The .NET App Domain name of the process of your OnBase client. <see cref="System.AppDomain.FriendlyName"/>
		/// </summary>
		public string AppDomainName
		{
			get { return dataObject.appdomainname; }
			set { dataObject.appdomainname = value; }
		}
		/// <summary>
		/// The .NET App Domain Id of the process of your OnBase client. <see cref="System.AppDomain.Id"/>
		/// </summary>
		public long AppDomainId
		{
			get { return dataObject.appdomainid; }
			set { dataObject.appdomainid = value; }
		}
		/// <summary>
		/// The windows OS Name of your client workstation. <see cref="System.Environment.OSVersion"/>
		/// </summary>
		public string OSName
		{
			get { return dataObject.wkstosname; }
			set { dataObject.wkstosname = value; }
		}
		/// <summary>
		/// The CPU time in seconds that your OnBase client has used since it's first heartbeat this session.
		/// </summary>
		public long ProcessTime
		{
			get { return dataObject.wkstprocesstime; }
			set { dataObject.wkstprocesstime = value; }
		}
		/// <summary>
		/// The number of processor threads your OnBase client is currently using. <see cref="System.Diagnostics.Process.Threads"/>
		/// </summary>
		public long ThreadCount
		{
			get { return dataObject.wkstthreadcount; }
			set { dataObject.wkstthreadcount = value; }
		}
		/// <summary>
		/// The private memory usage this OnBase client is currently claiming. <see cref="System.Diagnostics.Process.PrivateMemorySize64"/>
		/// </summary>
		public long MemorySize
		{
			get { return dataObject.wkstmemsize; }
			set { dataObject.wkstmemsize = value; }
		}
		/// <summary>
		/// The process bit-ness of your OnBase client as an x64 process. <see cref="System.Environment.Is64BitProcess"/>
		/// </summary>
		public bool Isx64Process
		{
			get
			{
				// Any value of zero or below reads as false. This getter is stricter than the
				// setter, which stores only 0 or 1.
				if ( dataObject.isx64proc <= 0 )
				{
					return false;
				}
				return true;
			}
			set { dataObject.isx64proc = Convert.ToInt64( value ); }
		}
		/// <summary>
		/// The OS bit-ness of your OnBase client's host OS. <see cref="System.Environment.Is64BitOperatingSystem"/>
		/// </summary>
		public bool Isx64Machine
		{
			get
			{
				if ( dataObject.isx64machine <= 0 )
				{
					return false;
				}
				return true;
			}
			set { dataObject.isx64machine = Convert.ToInt64( value ); }
		}
		/// <summary>
		/// The windows user your OnBase client is running under. <see cref="System.Security.Principal.WindowsIdentity.GetCurrent()"/>
		/// </summary>
		public string IdentityName
		{
			get { return dataObject.identityname; }
			set { dataObject.identityname = value; }
		}
		/// <summary>
		/// The friendly name as defined in configuration for your OnBase client.
		/// </summary>
		/// <remarks>Friendly names provide a test data design process, for example - if two workstations have the name
		/// "Aerial Baboon", a server process or other workstations can selectively refer to one developer instead of
		/// knowing their windows account or OnBase userID.</remarks>
		public string FriendlyName
		{
			get { return dataObject.friendlyname; }
			set { dataObject.friendlyname = value; }
		}
		/// <summary>
		/// The name of the datasource that the client is working with.
		/// </summary>
		public string DatasourceName
		{
			get { return dataObject.datasourcename; }
			set { dataObject.datasourcename = value; }
		}
		/// <summary>
		/// The build version number of the application executing your client. <see cref="Diagnostics.FastBuildVersion"/>
		/// </summary>
		public string BuildVersion
		{
			get { return dataObject.buildversion; }
			set { dataObject.buildversion = value; }
		}
		/// <summary>
		/// The count of process exceptions that have been handled by this client. <see cref="Diagnostics.ErrorViewerWriter.OnFirstChanceException" />
		/// </summary>
		public long FirstChanceCount
		{
			get { return dataObject.firstchancecount; }
			set { dataObject.firstchancecount = value; }
		}
		/// <summary>
		/// The count of process exceptions that have been unhandled by this client. <see cref="Diagnostics.ErrorViewerWriter.OnUnhandledException" />
		/// </summary>
		public long UnhandledCount
		{
			get { return dataObject.unhandledcount; }
			set { dataObject.unhandledcount = value; }
		}
		/// <summary>
		/// Tells the Cache Monitor to reset the cache of the datasource in the next 30 seconds
		/// </summary>
		public bool ResetCache
		{
			// Any positive value counts as a request, and the setter only ever writes 1 or 0.
			get { return dataObject.wkstresetcache > 0; }
			set { dataObject.wkstresetcache = value ? 1 : 0; }
		}

		/// <summary>
		/// Instantiates a new <see cref="WorkstationMonitor"/>.
		/// </summary>
		public WorkstationMonitor()
		{
			// New monitors start out as valid, and other code can clear this later.
			IsDSNValid = true;
		}

		/// <summary>
		/// Writes the specified entry.
		/// </summary>
		/// <param name="monitor">The monitor.</param>
		public static WorkstationMonitor WriteEntry( WorkstationMonitor monitor )
		{
			// A read-only user writes nothing, and the monitor passed in is returned unchanged.
			if (OnBaseDatabase.GetOnBaseDatabaseProperties( monitor.DatasourceName ).IsReadOnlyUser)
			{
				// Cannot write to the DB - exit
				return monitor;
			}

			WorkstationMonitor newMonitor;
			MonitorDataAccessRegistry.Instance.GetService().Create( monitor.DatasourceName ).InsertOrUpdate( monitor, out newMonitor );
			// If the data layer gives back no record, the monitor passed in is returned instead.
			return newMonitor ?? monitor;
		}

		public static void ClearResetCacheFlag( WorkstationMonitor monitor )
		{
			// Not updating LastDBAccess here because the AppServer generating the heartbeat is already
			// generating an update to lastDBAccess in this same datasource monitoring through ClearResetCache
			if (!OnBaseDatabase.GetOnBaseDatabaseProperties( monitor.DatasourceName ).IsReadOnlyUser)
			{
				MonitorDataAccessRegistry.Instance.GetService().Create( monitor.DatasourceName ).ClearResetCacheFlag( monitor );
			}
		}

		/// <summary>
		/// Starts a datasource cache reset
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="fromApplicationName">Name of the Application from which this was called</param>
		public static void SetResetCacheFlag( Session session, String fromApplicationName )
		{
			// Not updating LastDBAccess here because the AppServer generating the heartbeat is already
			// generating an update to lastDBAccess in this same datasource monitoring through SetResetCache
			if (!OnBaseDatabase.GetOnBaseDatabaseProperties( session.DataSourceName ).IsReadOnlyUser)
			{
				// Get the event and pass it on to the monitoring apps (the Cache Monitor and the AppServer)
				LogSystemItem.ResetAppServerCache serverCacheResetEvent = AuditEntry.NewEntry<LogSystemItem.ResetAppServerCache>( session );
				serverCacheResetEvent.FromApplicationName = fromApplicationName;
				serverCacheResetEvent.Save();

				MonitorDataAccessRegistry.Instance.GetService().Create( session.DataSourceName ).SetResetCacheFlag();
			}
		}

		/// <summary>
		/// Determiens if the principal trying to contact the database is valid.
		/// </summary>
		public bool IsDSNValid { get; set; }
	}
}
