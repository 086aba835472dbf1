using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.Utils;

namespace Meldanix.Data
{
  internal static class InternalExtensionMethods
  {
    /// <summary>
    /// Filters a sequence of database columns, returning columns from a table with a specified name.
    /// </summary>
    /// <param name="columns">A sequence of database columns.</param>
    /// <param name="tableName">The table name; null or empty to return all columns.</param>
    /// <returns>A sequence with the number of database columns of a specified type.</returns>
    internal static IEnumerable<Tuple<DatabaseColumn, int>> OfType( 
      this IEnumerable<Tuple<DatabaseColumn, int>> columns, string tableName )
    {
      // A null or empty name returns the input sequence itself, not a filtered copy.
      if( string.IsNullOrEmpty( tableName ) )
      {
        return columns;
      }

      var results = new List<Tuple<DatabaseColumn, int>>();
      foreach( Tuple<DatabaseColumn, int> column in columns )
      {
        // Legacy virtual columns are always left out when a table name is given. A column matches
        // on its explicit alias, or on its table name when it uses the default alias; the
        // comparison is ordinal and case sensitive.
        if( !column.Item1.IsLegacyVirtualColumn )
        {
          if( ( !column.Item1.UseDefaultTableAlias && string.Equals( column.Item1.TableAlias, tableName ) ) ||
              ( column.Item1.UseDefaultTableAlias &&
                string.Equals( column.Item1.TableDefinition.TableName, tableName ) ) )
          {
            results.Add( column );
          }
        }
      }
      return results;
    }

    internal static DataColumn CreateDataColumn( this DatabaseColumn dbColumn )
    {
      return new DataColumn() 
      {
        DataType = DataTypeHandler.GetSystemTypeFromDataType( dbColumn.DataType ),
        ColumnName = dbColumn.Header
      };
    }

    internal static SchemaServices CreateSchemaServices( this DatabaseContext databaseContext )
    {
      var schemaServices = databaseContext.DatabaseProperties.CreateDatabaseManagementProvider().CreateSchemaServices( 
        new ExecutionContext( databaseContext ), new LoggingContext( databaseContext.Logger ) );
      // Throws ArgumentNullException when the provider returns no schema services.
      Guard.VerifyArgumentNotNull( schemaServices, nameof( schemaServices ) );
      return schemaServices;
    }
  }
}
