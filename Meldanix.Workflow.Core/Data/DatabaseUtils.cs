/*
 * Exposes database time and the execution of compiled operations for a named data source, with
 * each call opening its own DataOperation or DataSourceDataAccess through the inherited
 * DataAccessBase helpers.
 */
using System;
using System.Data;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data
{
	/// <summary>
	/// Default implementation of the <see cref="IDatabaseUtils"/>.
	/// </summary>
	[DependencyInjected( ServiceLifetime.Singleton, typeof( IDatabaseUtils ) )]
	internal class DatabaseUtils : DataAccessBase, IDatabaseUtils
	{
		/// <inheritdoc/>
		public DateTime GetUTCDatabaseTime( string dataSourceName )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

			// The base. prefix is needed because this method hides the inherited one with the same
			// signature; without it the call would recurse into itself.
			return base.GetUTCDatabaseTime( dataSourceName );
		}

		/// <inheritdoc/>
		public IDataReader ExecuteReader( string dataSourceName, object cop )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
			Guard.VerifyArgumentNotNull( cop, nameof( cop ) );

			// cop is typed object on the interface, so anything other than a CompiledOperation
			// fails here with an InvalidCastException.
			return NewDataOperation( dataSourceName ).ExecuteReader( (CompiledOperation)cop );
		}

		/// <inheritdoc/>
		public object ExecuteScalar( string dataSourceName, object cop )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
			Guard.VerifyArgumentNotNull( cop, nameof( cop ) );

			return NewDataOperation( dataSourceName ).ExecuteScalar( (CompiledOperation)cop );
		}
	}
}
