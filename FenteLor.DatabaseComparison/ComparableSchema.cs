using Meldanix.ADCU;
using Meldanix.ADCU.Comparison;
using Meldanix.Data;
using Meldanix.Data.DatabaseTableFactory;
using Meldanix.Data.StaticQuery;
using FenteLor.Common;
using System.Collections.Generic;
using System.Linq;

namespace FenteLor.DatabaseComparison
{
	/// <summary>
	/// Provides comparable schema objects for the OnBase schema.
	/// </summary>
	public class ComparableSchema : IComparableSchema
	{
		/// <summary>
		/// Get the schema to compare against
		/// </summary>
		/// <param name="context">Current comparison context</param>
		/// <returns>Comparable schema</returns>
		public SchemaObjectInfo GetSchema(ComparisonContext context)
		{
			Guard.VerifyArgumentNotNull(context, nameof(context));

			// The compare schema reads keyword tables from the live database given here, so the
			// context must stay open while the schema is used.
			return new FenteLorCompare(context.DatabaseContext);
		}
	}

	/// <summary>
	/// Defines the OnBase database schema for comparing Meldanix product databases.
	/// </summary>
	public sealed class FenteLorCompare : FenteLorBase
	{
		private DatabaseContext _databaseContext;

		internal FenteLorCompare( DatabaseContext databaseContext )
		{
			Guard.VerifyArgumentNotNull( databaseContext, nameof( databaseContext ) );

			this._databaseContext = databaseContext;
		}

		/// <summary>
		/// Gets the key-word tables for the schema.
		/// </summary>
		/// <returns>
		/// The key-word tables for the schema.
		/// </returns>
		internal override IEnumerable<DataObject> GetKeyWordTables()
		{
			// Keyword tables are rebuilt from the database's own keytypetable when it exists;
			// otherwise only the default system keyword tables are compared.
			var keyWordStoreTableDef = TableDefinitionManager.GetTableDefinition<keytypetable>();
			if (TableFactory.DoesTableExist(this._databaseContext, keyWordStoreTableDef))
			{
				return this.LoadKeyWordTables();
			}
			else
			{
				return this.GetDefaultSystemKeywordTables();
			}
		}

		/// <summary>
		/// Every keytypetable row yields its keyword data objects, so user-defined keywords are
		/// compared as well as system ones.
		/// </summary>
		internal IEnumerable<DataObject> LoadKeyWordTables()
		{
			var query = Select.From<keytypetable>().EndQuery;

			List<keytypetable> result = this._databaseContext.Execute( query )
					.Select( z => z.GetDataObject<keytypetable>() ).ToList();

			return this.KeyWordBuilder.BuildKeyWordDataObjects(result);
		}
	}
}
