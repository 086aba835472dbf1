using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Security.Principal;
using System.Text;
using Meldanix.Core.Audit;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Data.Database;
using Meldanix.Logging;
using Meldanix.Logging.Configuration;
using Meldanix.Types;

namespace Meldanix.Core
{
	/// <summary>
	/// Functions for configuring server access to a database source.
	/// </summary>
	public static class DataSource
	{
		/// <summary>
		/// Keys match with the current culture and ignore case, so names differing only in case
		/// share one cache and one clock offset.
		/// </summary>
		private static readonly Dictionary<string, DataSourceInfo> _datasources = new Dictionary<string, DataSourceInfo>( StringComparer.CurrentCultureIgnoreCase );
		/// <summary>
		/// This set outlives removal from _datasources, so a datasource dropped by DropCache and
		/// built again is reported as not first time.
		/// </summary>
		private static HashSet<string> _datasourceInitializedAtLeastOnce = new HashSet<string>( new Comparer() );
		private static readonly object _datasourceLock = new object();

		/// <summary>
		/// Represents the method delegate used to post notification that a datasource has been initialized.
		/// </summary>
		/// <param name="args">Information about an initialized datasource event.</param>
		public delegate void OnDataSourceInitialized(DataSourceInitializationArgs args);
		/// <summary>
		/// Represents the method delegate used to post notification that a datasource cache has been reset.
		/// </summary>
		public delegate void OnCacheReset(string dataSourceName);
		/// <summary>
		/// Signals that a datasource has been initialized.
		/// </summary>
		public static event OnDataSourceInitialized DataSourceInitialized;
		/// <summary>
		/// Signals that a datasource cache has been reset.
		/// </summary>
		public static event OnCacheReset CacheResetOccurred;

		/// <summary>
		/// Runs once, before the first use of any member, so cache messages go to the "cache" log
		/// profile before any cache exists.
		/// </summary>
		static DataSource()
		{
			ServerCache.LogCacheMessage += new ServerCache.LogCacheMessageDelegate( Cache_LogCacheMessage );
			DiagnosticsLogger.AttachLogger( new CoreDiagnosticsLogger() );
			// Diagnostics below Warning are filtered out from here on for the whole process.
			DiagnosticsLogger.LoggingLevelSwitch.Level = TraceLevel.Warning;
			Rendering.Convertors.ConverterLicenseManager.InitializeLicenses();
		}

		private static void Cache_LogCacheMessage( string message )
		{
			Logger.ILogger.LogWithProfile( Microsoft.Extensions.Logging.LogLevel.Information, "cache", message );
		}

		/// <summary>
		/// Adds related <see cref="ConnectionStringSettings"/> entries to the internal collection
		/// </summary>
		/// <param name="strings">An existing <see cref="ConnectionStringSettingsCollection"/></param>
		public static void AddConnectionStrings( ConnectionStringSettingsCollection strings )
		{
			foreach ( ConnectionStringSettings cSettings in strings )
			{
				DatabaseFactory.AddConnectionString( cSettings );
			}
		}

		/// <summary>
		/// Gets a list of all initialized datasources.
		/// </summary>
		public static string[] DataSources
		{
			get
			{
				lock ( _datasourceLock )
				{
					// The names are copied under the lock so callers get a snapshot that later
					// adds or drops cannot change.
					string[] names = new string[_datasources.Count];
					_datasources.Keys.CopyTo( names, 0 );
					return names;
				}
			}
		}

		/// <summary>
		/// Gets the current date/time from the server your application is connected to.
		/// </summary>
		/// <remarks>This method relies upon <see cref="DataSource"/> datasources having already been configured via
		/// either a managed <see cref="Session"/> being created or via <see cref="DataSource.GetDataSource"/></remarks>
		/// <remarks>The value returned from this method is calculated based upon the query of the system time of the server 
		/// database engine your client is connected to - to minimize network traffic, this method caches the time offset,
		/// which you can reset by calling <see cref="Session.ResetDBTimeOffset"/></remarks>
		public static DateTime GetDataSourceTime(this string datasource)
		{
			// The offset is filled on first use, and that first call queries the database while
			// the lock is held.
			lock ( _datasourceLock )
			{
				TimeSpan offset = GetDataSource( datasource ).TimeOffset;
				return ( DateTime.Now + offset );
			}
		}

		/// <summary>
		/// Gets the current UTC date/time from the server your application is connected to.
		/// </summary>
		/// <remarks>This method relies upon <see cref="DataSource"/> datasources having already been configured via
		/// either a managed <see cref="Session"/> being created or via <see cref="DataSource.GetDataSource"/></remarks>
		/// <remarks>The value returned from this method is calculated based upon the query of the UTC system time of the server 
		/// database engine your client is connected to - to minimize network traffic, this method caches the time offset,
		/// which you can reset by calling <see cref="Session.ResetDBTimeOffset"/></remarks>
		public static DateTime GetUTCDataSourceTime(string datasource)
		{
			lock ( _datasourceLock )
			{
				TimeSpan offset = GetDataSource( datasource ).UTCTimeOffset;
				return ( DateTime.UtcNow + offset );
			}
		}

		/// <summary>
		/// Gets the difference between the data source date/time and the DateTime.UtcNow value.
		/// </summary>
		public static TimeSpan GetUTCDataSourceOffset(string datasource)
		{
			// Server UTC time is compared with UtcNow, so the local UTC offset is not included.
			// For example, at UTC-5 with a zero drift it gives about zero.
			return GetUTCDataSourceTime( datasource ) - DateTime.UtcNow;
		}

		/// <summary>
		/// Gets the system lockout status on this datasource's database.
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		/// <remarks>If false is returned, it's possible that the Windows account has a TrueSight lockout on the database
		/// or TrueSight Security is not installed on the database</remarks>
		public static bool GetSystemLockoutStatus(string datasource)
		{
			// This goes straight to the data access service and does not create or cache a
			// DataSourceInfo entry.
			return SystemDataAccessRegistry.Instance.GetService().Create( datasource ).GetSystemLockoutStatus();
		}

		/// <summary>
		/// Gets workstation metadata about this client's workstation.
		/// </summary>
		public static Workstation GetWorkstation(string datasource)
		{
			lock ( _datasourceLock )
			{
				return GetDataSource( datasource ).Workstation;
			}
		}

		internal static void ResetDBTimeOffset(string datasource)
		{
			lock ( _datasourceLock )
			{
				GetDataSource( datasource ).ResetTimeOffset();
			}
		}

		/// <summary>
		/// Represents a datasource's instance of <see cref="ServerCache"/>
		/// </summary>
		/// <param name="datasource"></param>
		public static ServerCache GetCache(string datasource)
		{
			lock ( _datasourceLock )
			{
				return GetDataSource( datasource ).GetCache();
			}
		}

		/// <summary>
		/// Called only for its side effect: it validates and registers the datasource, and throws
		/// if the name is not valid.
		/// </summary>
		private static void primeDataSource(string datasource)
		{
			GetDataSource( datasource );
		}

		/// <summary>
		/// Instructs the Cache to reset
		/// </summary>
		/// <param name="dataSourceName"></param>
		public static void DropCache(string dataSourceName)
		{
			lock ( _datasourceLock )
			{
				DataSourceInfo dataSourceInfo;
				// An unknown or never-used name does nothing, so no log entry, event or dispose
				// happens.
				if ( _datasources.TryGetValue( dataSourceName, out dataSourceInfo ) )
				{
					// The entry is removed before anything else, so the next GetDataSource call
					// builds a fresh DataSourceInfo with a new cache and new offsets.
					_datasources.Remove( dataSourceName );

					// Add a log message
					StringBuilder sb = new StringBuilder();
					sb.AppendFormat( "CacheReset initiated by: [{0}] On Domain: [{1}] Process ID: [{2}]  Process Name: [{3}] DataSource: [{4}]",
						Environment.MachineName,
						Environment.UserDomainName,
						Process.GetCurrentProcess().Id,
						Process.GetCurrentProcess().ProcessName,
						dataSourceName );

					Logger.ILogger.LogWithProfile( Microsoft.Extensions.Logging.LogLevel.Information, "cache", sb.ToString() );

					// This is kept outside the try so the warning can name the source even when a
					// later step fails.
					string eventLogSource = null;
					try
					{
						eventLogSource = ClientConfigurationSettings.Settings.EventLogSource;
						// Checking for and creating an event source needs admin rights, and any
						// failure here is turned into a warning instead of stopping the reset.
						if ( !EventLog.SourceExists( eventLogSource ) )
						{
							EventLog.CreateEventSource( eventLogSource, "Application" );
						}
						EventLog.WriteEntry( eventLogSource, sb.ToString(), EventLogEntryType.Information, 0 );
					}
					catch ( Exception )
					{
						DiagnosticsLogger.WriteWarning( string.Format( CultureInfo.InvariantCulture,
							"Unable to create EventLog source '{0}' for user '{1}'. This user does not have Admin privileges.",
							eventLogSource, GetUsername() ) );
					}

					// Subscribers run inside _datasourceLock, so they can call back into
					// DataSource on the same thread, because Monitor locks are re-entrant.
					if ( CacheResetOccurred != null )
					{
						CacheResetOccurred( dataSourceName );
					}
					// The old cache is disposed last, after subscribers have been told, and code
					// that still holds it from GetCache keeps a disposed instance.
					dataSourceInfo.Dispose();
				}
			}
		}

		private static DataSourceInfo GetDataSource(string dataSourceName)
		{
			DataSourceInfo info = null;

			lock ( _datasourceLock )
			{
				// Checking and creating happen under one lock, so two threads never build two
				// entries for the same name.
				if ( !_datasources.TryGetValue( dataSourceName, out info ) )
				{
					if ( IsLegitimateOnBaseDatasource( dataSourceName ) )
					{
						info = InitializeNewDataSource( dataSourceName );
					}
					else
					{
						// An invalid name is never cached, so each later call checks it against
						// the database again.
						throw new Exception( string.Format( "Attempting to access an invalid datasource [{0}].", dataSourceName ) );
					}
				}
			}
			return info;
		}

		/// <summary>
		/// Determines if the data source name is a legitimate datasource. If not, it won't exist in the database.
		/// </summary>
		/// <param name="datasourcename">Datasource name to validate.</param>
		/// <returns>True if it is legitimate, false if not.</returns>
		private static bool IsLegitimateOnBaseDatasource(string datasourcename)
		{
			try
			{
				// Any exception during validation counts as "not valid", and the caller then
				// throws its generic invalid-datasource exception.
				return DatabaseFactory.IsValidDataSource( datasourcename );
			}
			catch ( Exception ex )
			{
				Logger.ILogger.LogErrorProfile( ex, "Exception when validating datasource {DATASOURCE}!", datasourcename );
				return false;
			}
		}

		private static DataSourceInfo InitializeNewDataSource(string dataSourceName)
		{
			lock ( _datasourceLock )
			{
				DataSourceInfo newInfo = new DataSourceInfo( dataSourceName );
				_datasources.Add( dataSourceName, newInfo );
				// IsFirstTime is worked out before the flag is set, so it is true only the first
				// time a name is built during the process lifetime.
				NotifyDataSourceInitializedSubscribers( dataSourceName, !IsInitializedAtLeastOnce( dataSourceName ) );
				FlagAsInitializedOnce( dataSourceName );
				return newInfo;
			}
		}

		private static void FlagAsInitializedOnce(string dataSourceName)
		{
			lock ( _datasourceLock )
			{
				_datasourceInitializedAtLeastOnce.Add( dataSourceName );
			}
		}

		private static bool IsInitializedAtLeastOnce(string dataSourceName)
		{
			lock ( _datasourceLock )
			{
				return _datasourceInitializedAtLeastOnce.Contains( dataSourceName );
			}
		}

		private static void NotifyDataSourceInitializedSubscribers(string dataSourceName, bool isFirstTime)
		{
			if ( DataSourceInitialized != null )
			{
				DataSourceInitialized( new DataSourceInitializationArgs { DataSourceName = dataSourceName, IsFirstTime = isFirstTime } );
			}
		}

		private static string GetUsername()
		{
			try
			{
				// A SecurityException gives an empty name, so the warning text then shows empty
				// quotes.
				return WindowsIdentity.GetCurrent().Name;
			}
			catch ( System.Security.SecurityException )
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets an cache resource using the specified loader in a thread-safe way.
		/// </summary>
		/// <typeparam name="T">The type of the cached resource.</typeparam>
		/// <param name="datasourceName">The name of the datasource that will be loaded.</param>
		/// <param name="loader">A map (lambda) method that loads the resource into memory.</param>
		/// <param name="key">A unique cache key. <see cref="CacheKey"/></param>
		/// <param name="userKey">A unique user key used when making multiple cache operations.</param>
		/// <returns>An cached resource object.</returns>
		public static T GetCachedObject<T>(string datasourceName, DatasourceLoader<T> loader, CacheKey key, string userKey)
		{
			var cache = GetCache( datasourceName );

			try
			{
				var itemMap = cache.GetOrAddItem( key, () => new CacheMap() );
				// Values are stored per userKey inside one CacheMap for the given key, so loader
				// runs once for each pair of key and userKey.
				return (T)itemMap.GetOrAdd( userKey, ( itemMapKey ) => loader( datasourceName ) );
			}
			catch ( Exception e )
			{
				// Failures are swallowed and logged, and the caller gets default(T), which is null
				// for reference types.
				Logger.ILogger.LogWithProfile( Microsoft.Extensions.Logging.LogLevel.Information, "cache", e.Message );
			}

			return default( T );
		}

		/// <summary>
		/// Gets an cache resource using the specified loader in a thread-safe way.
		/// </summary>
		/// <typeparam name="T">The type of the cached resource.</typeparam>
		/// <param name="datasourceName">The name of the datasource that will be loaded.</param>
		/// <param name="loader">A map (lambda) method that loads the resource into memory.</param>
		/// <param name="key">A unique cache key. <see cref="CacheKey"/></param>
		/// <returns>An cached resource object.</returns>
		public static T GetCachedObject<T>(string datasourceName, DatasourceLoader<T> loader, CacheKey key)
		{
			var cache = GetCache( datasourceName );

			try
			{
				// Unlike the overload above, this one logs the failure and then rethrows it.
				return cache.GetOrAddItem( key, () => loader( datasourceName ) );
			}
			catch ( Exception e )
			{
				Logger.ILogger.LogWithProfile( Microsoft.Extensions.Logging.LogLevel.Information, "cache", e.Message );
				throw;
			}
		}

		private class DataSourceInfo : IDisposable
		{
			private string _name;
			private readonly ServerCache _cache;
			private TimeSpan? _timeOffset;
			private TimeSpan? _utcTimeOffset;
			private Workstation _workstation;

			internal DataSourceInfo(string name)
			{
				_name = name;
				_cache = new ServerCache();
			}

			private bool _isDisposed = false;
			internal string Name
			{
				get
				{
					return _name;
				}
			}

			internal ServerCache GetCache()
			{
				return _cache;
			}

			internal TimeSpan TimeOffset
			{
				get
				{
					// The offset is read once and then reused until ResetTimeOffset clears it, so
					// clock drift after that first read is not seen.
					if ( !_timeOffset.HasValue )
					{
						ISystemDataAccess sysData = SystemDataAccessRegistry.Instance.GetService().Create( _name );
						// For example, if the database reports 10:00:05 while the local clock
						// reads 10:00:00, the offset is +5 seconds.
						_timeOffset = sysData.GetDBTime() - DateTime.Now;
					}
					return _timeOffset.Value;
				}
			}

			internal TimeSpan UTCTimeOffset
			{
				get
				{
					if ( !_utcTimeOffset.HasValue )
					{
						ISystemDataAccess sysData = SystemDataAccessRegistry.Instance.GetService().Create( _name );
						_utcTimeOffset = sysData.GetUTCDBTime() - DateTime.UtcNow;
					}
					return _utcTimeOffset.Value;
				}
			}

			internal Workstation Workstation
			{
				get
				{
					if ( _workstation == null )
					{
						_workstation = Core.Workstation.GetWorkstation( _name );
					}
					return _workstation;
				}
			}

			internal void ResetTimeOffset()
			{
				_timeOffset = null;
				_utcTimeOffset = null;
			}

			public void Dispose()
			{
				// Dispose is guarded so a second call does nothing, and the cache is disposed once
				// only.
				if ( !_isDisposed && _cache != null )
				{
					_cache.Dispose();
					_isDisposed = true;
					GC.SuppressFinalize( this );
				}
			}
		}
		/// <summary>
		/// Equality ignores case with the current culture, while the hash uses ToLower under the
		/// current culture. A null key throws in GetHashCode.
		/// </summary>
		private class Comparer : IEqualityComparer< string >
		{
			public bool Equals(string x, string y)
			{
				return String.Compare( x, y, true ) == 0;
			}

			public int GetHashCode(string obj)
			{
				return obj.ToLower().GetHashCode();
			}
		}
	}
}
