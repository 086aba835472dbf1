/*
 * Reads the task operation expiry, in seconds, from the wfsystemsettings table of a named data
 * source. It runs a query built once as a static field on a new DatabaseContext for each call.
 */
using System.Linq;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data;

/// <summary>
/// Default data access implementation for the <see cref="IDataSourceSettingsDataAccess"/> interface.
/// </summary>
[DependencyInjected( ServiceLifetime.Singleton, typeof( IDataSourceSettingsDataAccess ) )]
internal class DataSourceSettingsDataAccess : DataAccessBase, IDataSourceSettingsDataAccess
{

	/// <summary>
	/// Has no WHERE clause, so every row of wfsystemsettings comes back and only the first is read.
	/// </summary>
	private static readonly IQuery _getTaskOperationExpiryInSecondsQuery =
		Select
			.Columns( wfsystemsettings.Columns.TASKOPERATIONEXPIRY )
			.From<wfsystemsettings>()
			.EndQuery;

	/// <summary>
	/// Default constructor
	/// </summary>
	public DataSourceSettingsDataAccess()
	{
	}

	/// <inheritdoc/>
	public long GetTaskOperationExpiryInSeconds( string dataSourceName )
	{
		Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

		// When the table is empty, FirstOrDefault gives null, the ?. chain stops, and ?? turns the
		// result into 0.
		return NewDatabaseContext( dataSourceName )
				.Execute( _getTaskOperationExpiryInSecondsQuery )
				.FirstOrDefault()
				?.GetDataObject<wfsystemsettings>()
				.taskoperationexpiry ?? 0;
	}
}
