using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Data;
using Meldanix.ReportingDashboards.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using System.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;

namespace Meldanix.ReportingDashboards.Core.Data
{
	public class DataProviderExecutionDataAccess : IDataProviderExecutionDataAccess
	{
		//External consumers cannot access ReportingDataSourceAccess because it is dependency injected and can't be found outside of Registrar. So provide constant default here.
		private const int DefaultDBTimeout = 5;
		public DataProviderExecutionDataAccess() { }

		/// <inheritdoc />
		public IDataReader ExecuteReader(string dataSourceName, ICoreAbsCompiledOperation co, params object[] parameters)
		{
			// This instance is replaced at once by the out parameter of GetDatabaseProperties,
			// which builds a new one with the same name and timeout.
			var dataAccess = new ReportingDataSourceAccess(dataSourceName, DefaultDBTimeout);
			GetDatabaseProperties(dataSourceName, out dataAccess);
			// Parameterization is kept on, so the values are bound rather than placed directly
			// into the command text.
			co.SuppressParameterization = false;
			var operation = dataAccess.NewDataOperation();
			return co.ExecuteReader(operation, parameters);
		}

		/// <inheritdoc />
		public IDisposableResults ExecuteReader(string dataSourceName, IQuery query, params object[] parameters)
		{
			// The same binding applies to static queries run through the reader path.
			query.SuppressParameterization = false;
			return new DatabaseContext(dataSourceName).ExecuteDataReader(query, parameters);
		}

		/// <inheritdoc />
		public IDataReader ExecuteStoredProcedure(string dataSourceName, string procedureName, params object[] parameters)
		{
			// Each call opens its own data-source access with the fixed five-unit timeout.
			var dataAccess = new ReportingDataSourceAccess(dataSourceName, DefaultDBTimeout);
			return dataAccess.ExecuteStoredProcedureReader(procedureName, parameters);
		}

		/// <inheritdoc />
		public bool IsOracleDatabase(string dataSourceName)
		{
			var dataAccess = new ReportingDataSourceAccess(dataSourceName, DefaultDBTimeout);
			return dataAccess.IsOracleDatabase();
		}

		private DataOperation NewDataOperation(string dataSourceName)
		{
			var dataAccess = new ReportingDataSourceAccess(dataSourceName, DefaultDBTimeout);
			return dataAccess.NewDataOperation();
		}

		private DatabaseProperties GetDatabaseProperties(string dataSourceName, out ReportingDataSourceAccess dataAccess)
		{
			dataAccess = new ReportingDataSourceAccess(dataSourceName, DefaultDBTimeout);
			return dataAccess.DatabaseProperties;
		}
	}
}
