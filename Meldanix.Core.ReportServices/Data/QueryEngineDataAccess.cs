using System.Collections.Generic;
using System.Data;
using Meldanix.Data.Database;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.ReportServices.Data;

/// <summary>
/// Wraps the database, providing a thin interface around an <see cref="OnBaseDatabase"/>.
/// </summary>
public class QueryEngineDataAccess: ReportingDataAccessBase
{
	/// <summary>
	/// Constructor to use the service layer configuration and settings from record storage. (It knows which DB)
	/// </summary>
	public QueryEngineDataAccess(string dataSourceName, int sqlCommandTimeout) : base(dataSourceName, sqlCommandTimeout) { }

	/// <summary>
	/// Constructor. Will use the Session to get the Timeout.
	/// </summary>
	public QueryEngineDataAccess(string dataSourceName, ISession session)
		: this(dataSourceName, Module.GetDatabaseTimeoutMinutes(session))
	{
	}

	/// <summary>
	/// Executes the <see cref="CompiledOperation"/>, with parameterization on.
	/// </summary>
	/// <param name="co">The <see cref="CompiledOperation"/> to execute</param>
	/// <param name="parameters">The parameters for the operation, if any</param>
	/// <returns>An <see cref="IDataReader"/> of the result</returns>
	public IDataReader ExecuteReader(CompiledOperation co, params object[] parameters)
	{
		// Passes false for suppressParameterization, so this overload and the IQuery overload
		// behave exactly like calling the bool overloads with false.
		return ExecuteReader(co, false, parameters);
	}

	/// <summary>
	/// Executes the <see cref="CompiledOperation"/>, with a setting to toggle parameterization.
	/// </summary>
	/// <param name="co">The <see cref="CompiledOperation"/> to execute</param>
	/// <param name="suppressParameterization">Whether to suppress parameterization</param>
	/// <param name="parameters">The parameters for the operation, if any</param>
	/// <returns>An <see cref="IDataReader"/> of the result</returns>

	public IDataReader ExecuteReader(CompiledOperation co, bool suppressParameterization, params object[] parameters)
	{
		// This flag is written onto the caller's CompiledOperation object, so the setting stays on
		// it for any later use.
		co.SuppressParameterization = suppressParameterization;
		// Each call gets a new DataOperation, so no reader shares an operation with another.
		DataOperation dop = NewDataOperation();
		return dop.ExecuteReader(co, parameters);
	}

	/// <summary>
	/// Executes the <see cref="IQuery"/>, with parameterization on.
	/// </summary>
	/// <param name="query">The <see cref="IQuery"/> to execute</param>
	/// <param name="parameters">The parameters for the operation, if any</param>
	/// <returns>An <see cref="IEnumerable"/> of <see cref="AggregateDataObject"/> that match the query</returns>
	public IEnumerable<AggregateDataObject> ExecuteReader(IQuery query, params object[] parameters)
	{
		return ExecuteReader(query, false, parameters);
	}

	/// <summary>
	/// Executes the <see cref="IQuery"/>, with a setting to toggle parameterization.
	/// </summary>
	/// <param name="query">The <see cref="IQuery"/> to execute</param>
	/// <param name="suppressParameterization">Whether to suppress parameterization</param>
	/// <param name="parameters">The parameters for the operation, if any</param>
	/// <returns>An <see cref="IEnumerable"/> of <see cref="AggregateDataObject"/> that match the query</returns>
	public IEnumerable<AggregateDataObject> ExecuteReader(IQuery query, bool suppressParameterization, params object[] parameters)
	{
		// As with CompiledOperation, this flag stays set on the caller's query object after the
		// call returns.
		query.SuppressParameterization = suppressParameterization;
		DataOperation dop = NewDataOperation();
		return query.ExecuteList(dop, parameters);
	}

	/// <summary>
	/// Executes the given stored procedure against the reporting db
	/// </summary>
	/// <param name="procedureName">The name of the stored procedure to execute</param>
	/// <param name="parameters">Any parameters</param>
	/// <returns>An <see cref="IDataReader"/> of the result</returns>
	public IDataReader ExecuteStoredProcedure(string procedureName, params object[] parameters)
	{
		// Uses the Database property, so the procedure runs against the external database when a
		// reporting user is configured for this data source.
		return Database.ExecuteStoredProcedureReader(procedureName, parameters);
	}

	/// <summary>
	/// Reads the provider of whatever Database currently resolves to, which can be the external
	/// database rather than the base one.
	/// </summary>
	public bool IsOracleDatabase()
	{
		return Database.Properties.DatabaseProvider == DatabaseProvider.Oracle;
	}

	/// <summary>
	/// Gets the underlying <see cref="OnBaseDatabase"/>.
	/// </summary>
	protected internal override OnBaseDatabase Database
	{
		get
		{
			// When the data source has a reporting database user, this getter builds a new
			// external database from that configuration on every access. It never reuses a
			// previous one.
			if (Module.TryGetReportingDatabaseUser(DataSourceName, out ExternalDatabaseConfiguration externalConfig))
			{
				return DatabaseFactory.CreateExternalDatabase(
						externalConfig.DataSourceName,
						externalConfig.UserName,
						externalConfig.Password);

			}

			// With no reporting user configured, the base data source database is used.
			return base.Database;
		}
	}
}
