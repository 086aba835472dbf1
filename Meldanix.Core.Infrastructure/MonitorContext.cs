using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	/// <summary>
	/// NSQL Context/Implementation for Monitor related Queries.
	/// </summary>
	public class MonitorContext : IMonitorContext
	{
		#region private fields etc...

		/// <summary>
		/// Value written to WKSTRESETCACHE once a workstation has acted on a cache reset; the set
		/// query only touches rows still holding this value.
		/// </summary>
		private static readonly long _clearResetCacheFlag = 0;
		private static readonly long _setResetCacheFlag = 1;
		/// <summary>
		/// Flags every workstation whose flag is clear in one statement, so rows already set are
		/// left alone and the affected count covers only newly flagged rows.
		/// </summary>
		private static readonly IModifierQuery _setResetCacheFlagQuery = Update<wkstmonitor>.Set
				.Column(wkstmonitor.Columns.WKSTRESETCACHE)
				.Equals.ConstantValue( _setResetCacheFlag )

			.Where
				.Column( wkstmonitor.Columns.WKSTRESETCACHE )
				.Equals.ConstantValue( _clearResetCacheFlag )
			.EndQuery;

		/// <summary>
		/// Clears the flag for a single row, keyed by WKSTENTRYNUM, so other workstations keep any
		/// pending reset.
		/// </summary>
		private static readonly IModifierQuery _clearResetCacheFlagQuery = Update<wkstmonitor>.Set
			.Column( wkstmonitor.Columns.WKSTRESETCACHE )
			.Equals.ConstantValue( _clearResetCacheFlag )

			.Where
			.Column( wkstmonitor.Columns.WKSTENTRYNUM )
			.Equals.Value
			.EndQuery;

		private static readonly IModifierQuery _getRemoveEntry = Delete<wkstmonitor>.Where
			.Column( wkstmonitor.Columns.WKSTENTRYNUM )
			.Equals.Value
			.EndQuery;

		/// <summary>
		/// Zero or one row is expected per entry number; callers take only the first.
		/// </summary>
		private static readonly IQuery _findWorkstationByWorkstationEntryNumQuery = Select.From<wkstmonitor>()
			.Where.Column( wkstmonitor.Columns.WKSTENTRYNUM )
			.Equals.Value
			.EndQuery;
			
		/// <summary>
		/// All four values must match; the bound arguments follow the column order shown (app
		/// domain, machine, process id, role).
		/// </summary>
		private static readonly IQuery _findMachineByWorkstationInformationQuery = Select.From<wkstmonitor>()
			.Where.Column( wkstmonitor.Columns.APPDOMAINNAME )
			.Equals.Value
			.And.Column( wkstmonitor.Columns.WKSTMACHINENAME )
			.Equals.Value
			.And.Column( wkstmonitor.Columns.WKSTPROCESSID )
			.Equals.Value
			.And.Column( wkstmonitor.Columns.WKSTPROCESSROLE )
			.Equals.Value
			.EndQuery;

		/// <summary>
		/// Removes every row whose last heartbeat is older than the bound cutoff; rows with exactly
		/// the cutoff time stay.
		/// </summary>
		private static readonly IModifierQuery<wkstmonitor> _clearOldEntries = Delete<wkstmonitor>.Where
				.BeginScope.Column( wkstmonitor.Columns.LASTHEARTBEAT )
				.LessThan.Value
			.EndScope
			.EndQuery;

		private DatabaseContext _context;

		#endregion

		#region static constructor methods

		/// <summary>
		/// Creates a new instance of an MonitorContext using the default DatabaseContext
		/// on the current thread for the DataSource with the given name.
		/// </summary>
		/// <param name="dataSourceName">
		/// Name of DataSource which corresponds to the this context.
		/// </param>
		/// <returns>
		/// a new instance of an IMonitorContext.
		/// </returns>
		public static IMonitorContext Create(string dataSourceName)
		{
			return Create( new DatabaseContext( dataSourceName ) );
		}

		/// <summary>
		/// Creates a new instance of an MonitorContext using the given DatabaseContext.
		/// </summary>
		/// <param name="context">
		/// Context under which this query should be executed.
		/// </param>
		/// <returns>
		/// a new instance of an IMonitorContext.
		/// </returns>
		public static IMonitorContext Create( DatabaseContext context )
		{
			return new MonitorContext( context );
		}

		#endregion

		/// <summary>
		/// Internal class constructor.
		/// </summary>
		/// <param name="context">
		/// Context under which this query should be executed.
		/// </param>
		internal MonitorContext( DatabaseContext context )
		{
			_context = context;
		}

		/// <inheritdoc />
		public long ClearOldEntries()
		{
			// Uses local time, so LASTHEARTBEAT must be stored in local time for the 90-day cutoff
			// to be right; for example, run on 1 April, entries last seen before about 1 January
			// are deleted.
			DateTime lastHeartbeatDateToConsiderStale = DateTime.Now - TimeSpan.FromDays(90);
			return _context.Execute(_clearOldEntries, lastHeartbeatDateToConsiderStale);
		}

		/// <inheritdoc />
		public wkstmonitor GetWorkstationByWorkstationEntryNum( long HeartbeatId )
		{
			return
				_context.Execute( _findWorkstationByWorkstationEntryNumQuery, HeartbeatId )
					.Select( x => x.GetDataObject<wkstmonitor>() )
					.FirstOrDefault();
		}

		/// <inheritdoc />
		public wkstmonitor GetMachineByWorkstationInformation( string AppDomainName, string MachineName, long ProcessId, string ProcessRoleName )
		{
			return
				_context
					.Execute( _findMachineByWorkstationInformationQuery, AppDomainName, MachineName, ProcessId, ProcessRoleName )
					.Select( x => x.GetDataObject<wkstmonitor>() )
					.FirstOrDefault();
		}

		/// <inheritdoc />
		public long ClearResetCacheFlag( wkstmonitor dataObject )
		{
			// Throws NullReferenceException if dataObject is null, before any query runs.
			return _context.Execute( _clearResetCacheFlagQuery, dataObject.wkstentrynum );
		}

		/// <inheritdoc />
		public long SetResetCacheFlag()
		{
			return _context.Execute( _setResetCacheFlagQuery );
		}

		/// <inheritdoc />
		public long RemoveEntry( long HeartbeatId )
		{
			return _context.Execute( _getRemoveEntry, HeartbeatId );
		}

		/// <inheritdoc />
		public long UpdateEntry( wkstmonitor dataObject )
		{
			// Built on every call because the SET list comes from the given object; the WHERE
			// value is that object's own entry number.
			IModifierQuery query = Update<wkstmonitor>.Set
				.DataObject( dataObject )
				.Where.Column( wkstmonitor.Columns.WKSTENTRYNUM )
				.Equals.Value
				.EndQuery;

			return _context.Execute( query, dataObject.wkstentrynum );
		}

		/// <inheritdoc />
		public bool InsertEntry( wkstmonitor dataObject )
		{
			return _context.Insert( dataObject, false );
		}

		/// <inheritdoc />
		public IDisposable SustainedConnection()
		{
			// The caller owns the returned handle and must dispose it to release the connection.
			return _context.ObtainSustainedConnection();
		}
	}
}
