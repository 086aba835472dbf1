using Meldanix.Common;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Public;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;

namespace Meldanix.Disconnected.Core.DataContexts
{
   /// <summary>
   /// This class is used to generate DbCommands.  It uses the data context's connection.
   /// These DbCommands are used by the DbWriteLogger and DbReader classes.
   /// </summary>
   internal sealed class DbCommandFactory : DataContext
   {
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="connection">DbConnection used to generate commands. </param>
      public DbCommandFactory( DbConnection connection )
         : base( connection )
      {
         _connection = connection;
      }

      /// <summary>
      /// Generates a select count command for the given item.
      /// </summary>
      /// <typeparam name="T">DisconnectedObject</typeparam>
      /// <param name="item">DisconnectedObject item used to generate select statement.</param>
      /// <returns></returns>
      public DbCommand GetCommandSelectCount<T>( T item )
          where T : DisconnectedObject
      {
         var command = _connection.CreateCommand();
         command.Connection = _connection;
         // The runtime type is used, not T. A derived record therefore gets the statement for its
         // own mapped table.
         var type = item.GetType();
         if( !_sqlSelectCache.ContainsKey( type ) )
         {
            var table = Mapping.GetTable( type );
            var primaryKeys = table.RowType.PersistentDataMembers.Where( pdm => pdm.IsPrimaryKey );
            var tableName = table.TableName;
            var sql = GenerateSelectCountStatement( tableName, primaryKeys.Select( x => x.MappedName ) );
            _sqlSelectCache[type] = sql;
         }
         command.CommandText = _sqlSelectCache[type];

         // Adds one parameter per key column, named with the "where" suffix that GenerateWhere
         // used.
         AddWhereParameters( item, command );

         return command;
      }

      /// <summary>
      /// Generates the select count statement for the given parameters using the parameter names for SQL injection attack
      /// prevention.
      /// </summary>
      /// <param name="tableName">Table name.  Null or empty is not allowed.</param>
      /// <param name="primaryKeys">Primary keys.  Null is not allowed</param>
      /// <returns>Count statement</returns>
      /// <exception cref="ArgumentNullException">If primaryKeys is null.</exception>
      /// <exception cref="ArgumentException">If tableName is null or empty</exception>
      /// <exception cref="ArgumentException">If the where clause computed from primary keys is null or empty</exception>
      public string GenerateSelectCountStatement( string tableName, IEnumerable<string> primaryKeys )
      {
         Guard.StringIsNotNullOrEmpty( tableName, nameof( tableName ) );
         Guard.VerifyArgumentNotNull( primaryKeys, nameof( primaryKeys ) );

         var where = GenerateWhere( primaryKeys );

         Guard.StringIsNotNullOrEmpty( where, nameof( where ) );

         return string.Format( "SELECT COUNT(*) FROM {0} WHERE {1}", tableName, where );
      }

      /// <summary>
      /// Generates an insert command for the given disconnected object.
      /// </summary>
      /// <typeparam name="T">DisconnectedObject</typeparam>
      /// <param name="item">DisconnectedObject item.</param>
      /// <returns></returns>
      public DbCommand GetCommandInsert<T>( T item )
          where T : DisconnectedObject
      {
         var command = _connection.CreateCommand();
         command.Connection = _connection;
         var type = item.GetType();
         var table = Mapping.GetTable( type );
         if( !_sqlInsertCache.ContainsKey( type ) )
         {
            // Every column that is not DB-generated is inserted, key or not. The parameters added
            // by AddInsertOrUpdate use the same filter, so names and count match the statement.
            var primaryKeys = table.RowType.PersistentDataMembers.Where( column => !column.IsDbGenerated ).Select( column => column.MappedName );
            var sql = GenerateInsertStatement( table.TableName, primaryKeys );

            _sqlInsertCache.Add( type, sql );
         }
         command.CommandText = _sqlInsertCache[type];

         AddInsertOrUpdate( item, command, table );

         return command;
      }

      /// <summary>
      /// Generates the insert statement for the given parameters using the parameter names for SQL injection attack prevention.
      /// </summary>
      /// <param name="tableName">Table name.  Null or empty is not allowed.</param>
      /// <param name="columnNames">Column names.  Null is not allowed</param>
      /// <returns>Insert statement</returns>
      /// <exception cref="ArgumentException">If tableName is null or empty.</exception>
      /// <exception cref="ArgumentException">If the columnPart or parameterPart created from the columnNames are null or empty.</exception>
      /// <exception cref="ArgumentNullException">If columnNames is null.</exception>
      public string GenerateInsertStatement( string tableName, IEnumerable<string> columnNames )
      { 
         Guard.StringIsNotNullOrEmpty( tableName, nameof( tableName ) );
         Guard.VerifyArgumentNotNull( columnNames, nameof( columnNames ) );

         var columnPart = string.Join( ",", columnNames );
         // Table and column names go into the text unchanged. Only values travel as parameters.
         // For columns A and B this gives "INSERT INTO T (A,B) VALUES (@A,@B)".
         var parameterPart = string.Join( ",", columnNames.Select( x => "@" + x ) );

         // An empty column list produces empty parts, and the guard then throws ArgumentException.
         Guard.StringIsNotNullOrEmpty( columnPart, nameof( columnPart ) );
         Guard.StringIsNotNullOrEmpty( parameterPart, nameof( parameterPart ) );

         return string.Format( "INSERT INTO {0} ({1}) VALUES ({2})", tableName, columnPart, parameterPart );
      }

      /// <summary>
      /// Generates an update command for the given disconnected obj.
      /// </summary>
      /// <typeparam name="T">DisconnectedObject</typeparam>
      /// <param name="item">DisconnectedObject item.</param>
      /// <returns></returns>
      public DbCommand GetCommandUpdate<T>( T item )
          where T : DisconnectedObject
      {
         var command = _connection.CreateCommand();
         command.Connection = _connection;
         var type = item.GetType();
         var table = Mapping.GetTable( type );
         if( !_sqlUpdateCache.ContainsKey( type ) )
         {
            var tableName = table.TableName;
            // Key columns are part of SET as well. This set must match the one AddInsertOrUpdate
            // fills.
            var columns = table.RowType.PersistentDataMembers.Where( column => !column.IsDbGenerated ).Select( column => column.MappedName );
            var primaryKeys = table.RowType.PersistentDataMembers.Where( column => column.IsPrimaryKey ).Select( column => column.MappedName );
            var sql = GenerateUpdateStatement( tableName, columns, primaryKeys );

            _sqlUpdateCache.Add( type, sql );
         }
         command.CommandText = _sqlUpdateCache[type];

         AddInsertOrUpdate( item, command, table );
         // Runs after AddInsertOrUpdate. A key column therefore ends up with two parameters, @Id
         // for SET and @Idwhere for WHERE, and both carry the same value.
         AddWhereParameters( item, command );

         return command;
      }

      /// <summary>
      /// Generates the update statement for the given parameters using the parameter names for SQL injection attack prevention.
      /// </summary>
      /// <param name="tableName">Table name.  Null or empty is not allowed.</param>
      /// <param name="columnNames">Column names.  Null is not allowed</param>
      /// <param name="primaryKeys">Primary key names.  Null is not allowed</param>
      /// <returns>Update statement</returns>
      /// <exception cref="ArgumentException">If tableName is null or empty.</exception>
      /// <exception cref="ArgumentException">If the columnPart or whereClause created from the columnNames are null or empty.</exception>
      /// <exception cref="ArgumentNullException">If columnNames is null.</exception>
      /// <exception cref="ArgumentNullException">If primaryKeys is null</exception>
      public string GenerateUpdateStatement( string tableName, IEnumerable<string> columnNames, IEnumerable<string> primaryKeys )
      {
         Guard.StringIsNotNullOrEmpty( tableName, nameof( tableName ) );
         Guard.VerifyArgumentNotNull( columnNames, nameof( columnNames ) );
         Guard.VerifyArgumentNotNull( primaryKeys, nameof( primaryKeys ) );

         // For columns Id and Name with key Id this gives "UPDATE T SET Id = @Id,Name = @Name
         // WHERE Id = @Idwhere".
         var setClauses = columnNames.Select( x => string.Format( "{0} = @{0}", x ) );
         var setClause = string.Join( ",", setClauses );
         var where = GenerateWhere( primaryKeys );

         Guard.StringIsNotNullOrEmpty( setClause, nameof( setClause ) );
         Guard.StringIsNotNullOrEmpty( where, nameof( where ) );

         Guard.VerifyArgumentNotNull( setClauses, nameof( setClauses ) );
         return string.Format( "UPDATE {0} SET {1} WHERE {2}", tableName, setClause, where );
      }

      /// <summary>
      /// Only bool, int, long and DateTime get a matching DbType. Every other type maps to String,
      /// including decimal, double, Guid and any Nullable&lt;T&gt;, because GetTypeCode returns
      /// Object for those.
      /// </summary>
      private static DbType ConvertTypeToDbType( Type sourceType )
      {
         switch( Type.GetTypeCode( sourceType ) )
         {
            case TypeCode.Boolean:
               {
                  return DbType.Boolean;
               }
            case TypeCode.Int32:
               {
                  return DbType.Int32;
               }
            case TypeCode.Int64:
               {
                  return DbType.Int64;
               }
            case TypeCode.DateTime:
               {
                  return DbType.DateTime;
               }
            default:
               {
                  return DbType.String;
               }
         }
      }

      public string GenerateWhere( IEnumerable<string> primaryKeys )
      {
         Guard.VerifyArgumentNotNull( primaryKeys, nameof( primaryKeys ) );

         // The "where" suffix keeps key parameters apart from the SET parameters of an update,
         // which use the bare column name. AddWhereParameters must use the same suffix. For keys
         // Id and Ver this yields "Id = @Idwhere AND Ver = @Verwhere". No keys gives an empty
         // string, which the guard rejects with ArgumentException.
         var whereClauses = primaryKeys.Select( x => string.Format( "{0} = @{0}where", x ) );
         Guard.VerifyArgumentNotNull( whereClauses, nameof( whereClauses ) );
         var whereClause = string.Join( " AND ", whereClauses );
         Guard.StringIsNotNullOrEmpty( whereClause, nameof( whereClause ) );
         return whereClause;
      }

      private void AddWhereParameters<T>( T item, DbCommand command )
          where T : DisconnectedObject
      {
         var type = item.GetType();
         var table = Mapping.GetTable( type );
         var primaryKeys = table.RowType.PersistentDataMembers.Where( pdm => pdm.IsPrimaryKey );
         foreach( var primaryKeyColumn in primaryKeys )
         {
            var parameter = CreateParameter( primaryKeyColumn, item, command );
            parameter.ParameterName = primaryKeyColumn.MappedName + "where";
            command.Parameters.Add( parameter );
         }
      }

      private void AddInsertOrUpdate<T>( T item, DbCommand command, MetaTable metaTable )
         where T : DisconnectedObject
      {
         var columns = metaTable.RowType.PersistentDataMembers.Where( column => !column.IsDbGenerated );
         foreach( var column in columns )
         {
            var parameter = CreateParameter( column, item, command );
            // This replaces the DbType that CreateParameter set. For an enum column GetTypeCode
            // reports the underlying type, so an int-based enum becomes Int32 here. Key parameters
            // added by AddWhereParameters skip this step.
            parameter.DbType = ConvertTypeToDbType( column.Type );
            parameter.ParameterName = column.MappedName;
            command.Parameters.Add( parameter );
         }
      }

      private DbParameter CreateParameter( MetaDataMember columnType, DisconnectedObject disconnectedObject, DbCommand command )
      {
         var param = command.CreateParameter();
         // Values are read by member name (Name). For strings, the mapped column name is tried as
         // a second lookup.
         var value = disconnectedObject[columnType.Name];

         //The column name in the disconnected logprocessor and in the database doesn't always match in the sqlserver upgrade.
         //Set value to an empty string if it is null.
         if( columnType.Type == typeof( string ) && value == null )
         {
            //Check if the column name is found in the disconnected logprocessor of the mapped name instead.
            value = disconnectedObject[columnType.MappedName] ?? string.Empty;
            param.Value = value;
         }
         else if( columnType.Type.IsEnum )
         {
            // The value may be an enum name or a numeric string. Either way Enum.Parse throws if
            // it cannot be parsed. A null value becomes 0 of the underlying type. For example, "2"
            // on an int-based enum gives the int 2.
            var rawValue = value == null ? (object)0L : Enum.Parse( columnType.Type, value.ToString() );
            var enumValue = Convert.ChangeType( rawValue, Enum.GetUnderlyingType( columnType.Type ) );
            param.DbType = DbType.Int64;
            param.Value = enumValue;
         }
         else if( columnType.Type == typeof( DateTime ) )
         {
            if( value == null )
            {
               // A missing date is stored as the current local time, not as null.
               param.Value = DateTime.Now;
            }
            else
            {
               // Stored values are epoch numbers. Convert.ToInt64 throws FormatException if the
               // text is not an integer.
               param.Value = Utility.EpochToDateTime( Convert.ToInt64( value.ToString() ) );
            }
         }
         else
         {
            // A missing value of any other type defaults to 0L, whatever the column type is.
            param.Value = value;
            if( param.Value == null )
            {
                //Add default value
                param.Value = 0L;
            }
         }
         return param;
      }

      private readonly DbConnection _connection;
      /// <summary>
      /// The caches are static and keyed by runtime type. Statement text is built once per type and
      /// then shared by every factory and connection.
      /// </summary>
      private static readonly Dictionary<Type, string> _sqlSelectCache = new Dictionary<Type, string>();
      private static readonly Dictionary<Type, string> _sqlInsertCache = new Dictionary<Type, string>();
      private static readonly Dictionary<Type, string> _sqlUpdateCache = new Dictionary<Type, string>();
   }
}
