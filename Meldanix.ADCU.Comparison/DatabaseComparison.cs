/*
 * Compares the tables a schema definition expects with the tables actually present in the
 * database. Create gathers everything up front: the database properties for the configured data
 * source, the expected tables from the schema, the current tables of each declared schema, a
 * provider-specific comparer and a database builder. Execute then hands all of these to the
 * comparer, so the database tables reflect their state at Create time, not at Execute time.
 */
using Meldanix.ADCU.Common;
using Meldanix.Data;
using Meldanix.Data.DatabaseTableFactory;
using Meldanix.Data.Database;
using Meldanix.Data.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ADCU.Comparison
{
	public class DatabaseComparison
	{
		private SchemaComparer _schemaComparer;
		private IEnumerable<DataObject> _expectedTables;
		private DatabaseBuilder _databaseBuilder;

		/// <summary>
		/// The tables currently found in the database that will be used in the comparison.
		/// </summary>
		public IEnumerable<TableDefinition> DBTables { get; }

		public static DatabaseComparison Create(ComparisonConfiguration comparisonConfiguration, LoggingAdapter loggingAdapter)
		{
			Guard.VerifyArgumentNotNull(comparisonConfiguration, nameof(comparisonConfiguration));
			Guard.VerifyArgumentNotNull(loggingAdapter, nameof(loggingAdapter));

			// Points the static Logger at the adapter's logger before any database work begins.
			Logger.SetILoggerInstance(loggingAdapter.Logger);

			DatabaseContext databaseContext = new DatabaseContext(comparisonConfiguration.ConnectionStringSettings);

			DatabaseProperties databaseProperties = DatabasePropertiesCache.GetDatabaseProperties(databaseContext.DataSourceName);

			SchemaObjectInfo schemaObjectInfo = comparisonConfiguration.ComparableSchema.GetSchema(new ComparisonContext(databaseContext, loggingAdapter));

			// The Unicode hook runs before GetTables, so the expected table definitions are
			// collected after it.
			if (databaseProperties.SupportsUnicode)
			{
				schemaObjectInfo.OnCreatingUnicodeSchema();
			}

			DatabaseTableBuilder databaseTableBuilder = new DatabaseTableBuilder();
			schemaObjectInfo.GetTables(databaseTableBuilder);

			// Tables are read from the database before the provider is checked, so an unsupported
			// provider still runs these queries before it throws.
			IEnumerable<TableDefinition> dbTables = LoadDatabaseTables(schemaObjectInfo, databaseContext);

			SchemaComparer schemaComparer;
			// Only SQL Server and Oracle are handled; any other provider throws.
			if (databaseProperties.DatabaseProvider == DatabaseProvider.SQLServer)
			{
				schemaComparer = new SQLServerSchemaComparer(databaseProperties);
			}
			else if (databaseProperties.DatabaseProvider == DatabaseProvider.Oracle)
			{
				schemaComparer = new OracleSchemaComparer(databaseProperties);
			}
			else
			{
				throw new System.InvalidOperationException("Unable to perform database comparison because the DatabaseProvider is unknown.");
			}

			return new DatabaseComparison(schemaComparer, dbTables, databaseTableBuilder.Tables, DatabaseBuilderFactory.Create(databaseContext));
		}

		internal static IEnumerable<TableDefinition> LoadDatabaseTables(SchemaObjectInfo schemaObjectInfo, DatabaseContext context)
		{
			DatabaseSecurityBuilder databaseSecurityBuilder = new DatabaseSecurityBuilder();
			StaticDatabaseInfo staticDatabaseInfo = new StaticDatabaseInfo(databaseSecurityBuilder, new TablespaceBuilder());
			// The schema info is expected to register its schemas with the security builder here.
			// If it registers none, there is nothing to read tables from, and the method throws.
			schemaObjectInfo.SetStaticDatabaseInfo(staticDatabaseInfo);

			if (!databaseSecurityBuilder.Schemas.Any())
			{
				throw new System.InvalidOperationException("Unable to perform database comparison because no schemas were defined.");
			}

			List<TableDefinition> dbTables = new List<TableDefinition>();
			// Tables from all declared schemas are appended in schema order into one flat list.
			foreach (Schema schema in databaseSecurityBuilder.Schemas)
			{
				string schemaName = schema.Name;
				dbTables.AddRange(TableFactory.GetAllTableDefinitionsFromSchema(context, schemaName));
			}

			return dbTables;
		}

		internal DatabaseComparison(SchemaComparer schemaComparer, IEnumerable<TableDefinition> dbTables, IEnumerable<DataObject> expectedTables, DatabaseBuilder databaseBuilder)
		{
			Guard.VerifyArgumentNotNull(schemaComparer, nameof(schemaComparer));
			Guard.VerifyArgumentNotNull(dbTables, nameof(dbTables));
			Guard.VerifyArgumentNotNull(expectedTables, nameof(expectedTables));
			Guard.VerifyArgumentNotNull(databaseBuilder, nameof(databaseBuilder));

			_schemaComparer = schemaComparer;
			DBTables = dbTables;
			_expectedTables = expectedTables;
			_databaseBuilder = databaseBuilder;
		}

		/// <summary>
		/// This method executes the previously configured Identify request. It will diff the existing database with the expected custom schema.
		/// </summary>
		/// <returns>A complete list of schema differences, compiled in a <see cref="SchemaDifferences"/> object.</returns>
		public SchemaDifferences Execute()
		{
			// Expected tables are passed first and database tables second, together with the
			// builder created in Create.
			return _schemaComparer.Compare(_expectedTables, DBTables, _databaseBuilder);
		}
	}
}
