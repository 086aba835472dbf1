using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Meldanix.Logging;

namespace Meldanix.Disconnected.Core.Data
{
    /// <summary>
    /// Builds and runs DDL for a LINQ to SQL context from its mapping. Subclasses fix the SQL
    /// dialect.
    /// </summary>
    internal abstract class DataContextHelper<T> where T : DataContext
    {
        #region public properties

        protected virtual T DataContext { get; set; }
        #endregion public properties

        #region DDL Generation
        /// <summary>
        /// Generates a field name for the specific SQL flavor.
        /// (e.g. [ID] or "ID" or ID)
        /// </summary>
        /// <param name="member">Description of the member from LINQ scheme.</param>
        /// <returns>Name of field with escaping appropriate for the SQL flavor.</returns>
        protected abstract string GenerateFieldName(MetaDataMember member);

        /// <summary>
        /// Generates a field definition suitable for insert into a CREATE TABLE statement.
        /// (e.g. [ID] INT NOT NULL)
        /// </summary>
        /// <param name="member">Description of the member from LINQ scheme.</param>
        /// <returns>A string suitable for insert into a CREATE TABLE statement.</returns>
        protected abstract string GenerateFieldDefinition(MetaDataMember member);

        /// <summary>
        /// Generates a primary key constraint.
        /// (e.g. CONTRAINT [PK_FIELD] PRIMARY KEY ([PK_FIELD])
        /// </summary>
        /// <param name="table">Description of the table from LINQ scheme.</param>
        /// <param name="name">Name of the constraint.</param>
        /// <param name="members">Primary key fields</param>
        /// <returns>A string suitable for insert into a CREATE TABLE statement.</returns>
        protected abstract string GeneratePrimaryKeyConstraintDefinition(MetaTable table, string name, IEnumerable<MetaDataMember> members);


        /// <summary>
        /// Generate a quoted table name.
        /// </summary>
        /// <param name="table">Description of the table from LINQ scheme.</param>
        protected abstract string GenerateTableName(MetaTable table);

        /// <summary>
        /// Generate table definition for CREATE TABLE statement.
        /// </summary>
        /// <param name="table">Description of the table from LINQ scheme.</param>
        /// <param name="members">Member descriptions from LINQ scheme.</param>
        protected abstract string GenerateCreateTableStatement(MetaTable table, IEnumerable<MetaDataMember> members);

        /// <summary>
        /// Generates an ALTER TABLE statement to add a table field name.
        /// </summary>
        /// <param name="table">Description of the table.</param>
        /// <param name="member">Description of the member.</param>
        /// <returns>Full ALTER TABLE statement.</returns>
        protected abstract string GenerateAlterTableAddFieldStatement(MetaTable table, MetaDataMember member);

        /// <summary>
        /// Generates an ALTER TABLE statement to alter a table field name.
        /// </summary>
        /// <param name="table">Description of the table.</param>
        /// <param name="member">Description of the member.</param>
        /// <returns>Full ALTER TABLE statement.</returns>
        protected abstract string GenerateAlterTableAlterFieldStatement(MetaTable table, MetaDataMember member);

        /// <summary>
        /// Generates an ALTER TABLE statement to DROP a constraint.
        /// </summary>
        /// <param name="table">Description of the table.</param>
        /// <param name="name">Name of the constraint.</param>
        /// <returns>Full ALTER TABLE statement.</returns>
        protected abstract string GenerateAlterTableDropConstraintStatement(MetaTable table, string name);

        /// <summary>
        /// Generates an ALTER TABLE statement to ADD a constraint that includes a field list.
        /// </summary>
        /// <param name="table">Description of the table.</param>
        /// <param name="name">Name of the constraint.</param>
        /// <param name="isPrimaryKey">Flag to indicate whether this constraint is a primary key constraint.</param>
        /// <param name="members">List of members to include in this constraint.</param>
        /// <returns>Full ALTER TABLE statement.</returns>
        protected abstract string GenerateAlterTableAddConstraintStatement(MetaTable table, string name, bool isPrimaryKey, IEnumerable<MetaDataMember> members);

        /// <summary>
        /// Members arrive as ready column specs such as "[Name] ASC", not as mapping metadata.
        /// </summary>
        protected abstract string GenerateCreateIndexStatement(MetaTable table, string indexName, IEnumerable<string> members);
        protected abstract string GenerateDropIndexStatement(MetaTable table, string indexName);
        #endregion DDL Generation

        /// <summary>
        /// Converts a LINQ field type to database type.
        /// (e.g. System.Int32 => INT)
        /// </summary>
        /// <param name="type">Type</param>
        /// <returns>Type suitable for insert into a CREATE TABLE statement.</returns>
        protected abstract string ConvertToDbType(Type type);

        public abstract void CreateIndex(MetaTable table, string indexName, IEnumerable<string> fieldSpecs);
        public abstract void DropIndex(MetaTable table, string indexName);

        /// <summary>
        /// Finds all MetaTable entries that are not defined in database, and inserts
        /// a CREATE TABLE statement for the missing table.
        /// </summary>
        public abstract void UpdateExistingDatabaseSchema();

        /// <summary>
        /// Generate a default value for a given type.
        /// </summary>
        /// <param name="t">Type out of which a default value will be generated.</param>
        /// <returns>String representation of the default value.</returns>
        protected static string GenerateDefaultValue(Type t)
        {
            // Reflection closes the private generic method over a Type known only at run time, so
            // this name string must match it. Example: Int32 gives "0", Boolean gives "False", and
            // DateTime gives its minimum value formatted in the current culture.
            var methodInfo = typeof(DataContextHelper<T>).GetMethod("generateDefaultValue", BindingFlags.Static | BindingFlags.NonPublic);
            var genericMethod = methodInfo.MakeGenericMethod(t);
            return genericMethod.Invoke(null, null).ToString();
        }
        
        private static string generateDefaultValue<TType>()
        {
            var typeCode = Type.GetTypeCode(typeof(TType));
            // Object and String types return an empty string because their default is null, which
            // has no ToString. Nullable value types report TypeCode.Object and land here too.
            if (typeCode == TypeCode.Object || typeCode == TypeCode.String)
            {
                return String.Empty;
            }

            var temp = default(TType);
            return temp.ToString();
        }

        public IQueryable GenerateTableFieldQuery(Type rowType, Type fieldType, string fieldName)
        {
            // Row and field types are known only at run time, so the generic method is closed by
            // reflection. The name string must match the private method below.
            var methodInfo = typeof(DataContextHelper<T>).GetMethod("generateTableFieldQuery", BindingFlags.Static | BindingFlags.NonPublic);
            var genericMethod = methodInfo.MakeGenericMethod(rowType, fieldType);
            return genericMethod.Invoke(null, new object[] { DataContext, fieldName }) as IQueryable;
        }
        
        /// <summary>
        /// Builds o =&gt; o.&lt;fieldName&gt; and takes at most one row, so running the query reads
        /// one value at most. A fieldName that is not a property of TTable makes
        /// Expression.Property throw, wrapped by the reflective call.
        /// </summary>
        private static IQueryable<TField> generateTableFieldQuery<TTable, TField>( T context, string fieldName)
            where TTable : class
        {
            var param = Expression.Parameter( typeof (TTable), "o" );
            return context.GetTable<TTable>()
                          .Select( Expression.Lambda<Func<TTable, TField>>( Expression.Property( param, fieldName ), param ) )
                          .Take( 1 );
        }
        
        /// <summary>
        /// Execute a non-returning query against the data source.
        /// </summary>
        /// <param name="query">Non-returning query (e.g. CREATE TABLE)</param>
        public abstract int Execute( string query );
    }

    /// <summary>
    /// SQL Server Compact dialect: names go in square brackets, and the schema is read through
    /// SqlCeInformationSchemaContextProvider.
    /// </summary>
    internal class SqlServerCeDataContextHelper<T> : DataContextHelper<T> where T : DataContext
    {
        #region public interface

        public SqlServerCeDataContextHelper( T context )
        {
            DataContext = context;
        }

        public override void CreateIndex( MetaTable table, string indexName, IEnumerable<string> fieldSpecs )
        {
            Execute( GenerateCreateIndexStatement( table, indexName, fieldSpecs ) );
        }

        public override void DropIndex( MetaTable table, string indexName )
        {
            Execute( GenerateDropIndexStatement( table, indexName ) );
        }

        /// <summary>
        /// Mapped tables are handled in name order. A missing table is created whole. For an
        /// existing table the foreign keys and primary key are dropped, columns are reconciled, and
        /// then the primary key and the foreign keys are restored in that order.
        /// </summary>
        public override void UpdateExistingDatabaseSchema()
        {
            // The connection is opened so the schema lookups and DDL share it. It is not closed
            // here.
            if ( DataContext.Connection.State != ConnectionState.Open )
            {
                DataContext.Connection.Open();
            }
            foreach ( var table in DataContext.Mapping.GetTables().OrderBy( mt => mt.TableName ) )
            {
                // A failed CREATE is logged and the table skipped, so it stays missing until the
                // next run.
                if ( SqlCeInformationSchemaContextProvider<T>.GetTable( DataContext, table.TableName ) == null )
                {
                    // For this will always create the table with all the correct
                    //  fields, but there's no guarantee that there won't be changes
                    //  to the constraints.
                    var statement = GenerateCreateTableStatement( table, table.RowType.PersistentDataMembers );
                    try
                    {
                        Execute( statement );
                    }
                    catch ( Exception e )
                    {
                        DiagnosticsLogger.WriteError( e );
                    }
                    continue;
                }

                // Acquire foreign key constraints
                var foreignKeys = SqlCeInformationSchemaContextProvider<T>.GetForeignKeysForTable( DataContext, table.TableName );
                // The references are kept in foreignKeys so the same constraints can be re-added
                // at the end. Errors while dropping are not caught and end the whole schema
                // update.
                DropTableForeignKeys( foreignKeys );

                // Drop primary key constraint.
                if ( SqlCeInformationSchemaContextProvider<T>.GetIndex( DataContext, "PK_" + table.TableName ).Any() )
                {
                    Execute( GenerateAlterTableDropConstraintStatement( table, "PK_" + table.TableName ) );
                }

                // First, check to see if any column now needs to change its nullability.
                foreach ( var column in SqlCeInformationSchemaContextProvider<T>.GetColumns( DataContext, table.TableName ) )
                {
                    // Make the column nullable if it no longer exists in the model.
                    if ( table.RowType.PersistentDataMembers.Where( mdm => mdm.MappedName == column.ColumnName )
                              .Count() == 0
                        && column.IsNullable == "NO" )
                    {
                        // The type is rebuilt from the stored schema. For example, nvarchar with
                        // length 100 gives "nvarchar (100)"; types without a character length use
                        // the bare name.
                        var fieldSpecs = column.CharacterMaximumLength.HasValue
                                             ? column.DataType + " (" + column.CharacterMaximumLength.ToString() + ")"
                                             : column.DataType;
                        var statement = "ALTER TABLE [" + table.TableName + "] ALTER COLUMN [" + column.ColumnName + "] " + fieldSpecs + " NULL;";
                        Execute( statement );
                    }
                }

                foreach ( var member in table.RowType.PersistentDataMembers.Where( m => m.Association == null ) )
                {
                    var columnInfo = SqlCeInformationSchemaContextProvider<T>.GetColumn( DataContext, table.TableName, member.MappedName );

                    // When columnInfo isn't found, we'll need to insert a column.
                    if ( columnInfo == null )
                    {
                        // A failing ADD is logged and the next member is still handled.
                        var statement = GenerateAlterTableAddFieldStatement( table, member );
                        try
                        {
                            Execute( statement );
                        }
                        catch ( Exception e )
                        {
                            DiagnosticsLogger.WriteError( e );
                        }
                        continue;
                    }

                    // When lengths differ, ALTER TABLE ALTER COLUMN.
                    if ( columnInfo.DataType == "nvarchar" || columnInfo.DataType == "nchar" )
                    {
                        // Only a length written in the mapped DbType is compared; for example,
                        // "NVarChar(200) NOT NULL" gives 200. The text between the parentheses
                        // must be an integer. With no parentheses, maxLength stays -1 and nothing
                        // changes.
                        if ( !String.IsNullOrEmpty( member.DbType ) )
                        {
                            int maxLength = -1;
                            var l_nParenIndex = member.DbType.IndexOf( "(" );
                            var r_nParenIndex = member.DbType.IndexOf( ")" );
                            if ( l_nParenIndex > 0 && r_nParenIndex > 0 )
                            {
                                maxLength = Convert.ToInt32( member.DbType.Substring( l_nParenIndex + 1, r_nParenIndex - l_nParenIndex - 1 ) );
                            }

                            // Columns only widen; a shorter mapped length leaves the column as it
                            // is. The lifted comparison with the nullable stored length is false
                            // when that length is null, and == true turns it into a plain bool.
                            if ( ( maxLength > columnInfo.CharacterMaximumLength ) == true )
                            {
                                var statement = GenerateAlterTableAlterFieldStatement( table, member );
                                try
                                {
                                    Execute( statement );
                                }
                                catch ( Exception e )
                                {
                                    DiagnosticsLogger.WriteError( e );
                                }
                            }
                        }
                    }
                    else if ( columnInfo.DataType == "int" && member.Type == typeof( long ) )
                    {
                        var statement = GenerateAlterTableAlterFieldStatement( table, member );
                        try
                        {
                            Execute( statement );
                        }
                        catch ( Exception e )
                        {
                            DiagnosticsLogger.WriteError( e );
                        }
                    }
                    else if ( ( columnInfo.DataType == "int" || columnInfo.DataType == "bigint" ) &&
                        ( member.Type == typeof( double ) || member.Type == typeof( float ) ) )
                    {
                        var statement = GenerateAlterTableAlterFieldStatement( table, member );
                        try
                        {
                            Execute( statement );
                        }
                        catch ( Exception e )
                        {
                            DiagnosticsLogger.WriteError( e );
                        }
                    }
                }

                // Add primary key constraint.
                try
                {
                    // The key is rebuilt from the model's IsPrimaryKey members, so a changed key
                    // definition takes effect here. With no such members the column list is empty
                    // and the statement fails and is logged.
                    var statement = GenerateAlterTableAddConstraintStatement( table, "PK_" + table.TableName, true, table.RowType.PersistentDataMembers );
                    Execute( statement );
                }
                catch ( Exception e )
                {
                    DiagnosticsLogger.WriteError( e );
                }

                // Restore foreign key constraints
                AddTableForeignKeys( foreignKeys );
            }
        }
        #endregion public interface

        #region static generator methods

        #region DDL Generation
        /// <summary>
        /// Generates the field definition based on the LINQ metamodel object. This
        /// includes type and nullability.
        /// </summary>
        /// <param name="member">Metamodel object.</param>
        /// <returns>SQL Server Modifications</returns>
        protected override string GenerateFieldDefinition( MetaDataMember member )
        {
            // Without a DbType, the SQL type comes from the CLR type and the provider's
            // CREATE_PARAMS supply sizes. A mapped DbType is used verbatim, including any
            // nullability it states.
            string result;
            if ( String.IsNullOrEmpty( member.DbType ) )
            {
                result = ConvertToDbType( member.Type );
                var providerType = SqlCeInformationSchemaContextProvider<T>.GetProviderType( DataContext, result );
                if ( !String.IsNullOrEmpty( providerType.CreateParams ) )
                {
                    // Each CREATE_PARAMS name becomes a value: lengths take ColumnSize, precision
                    // takes MaximumScale, scale is 0, and unknown names drop out. Example: "max
                    // length" with a ColumnSize of 4000 turns NVARCHAR into NVARCHAR(4000). If
                    // every value drops out, empty parentheses are appended.
                    var prototypeParams = providerType.CreateParams.Split( ',' );
                    var realParams = new string[prototypeParams.Length];
                    for ( var index = 0; index < prototypeParams.Length; index++ )
                    {
                        switch ( prototypeParams[index] )
                        {
                            case "max length":
                                realParams[index] = providerType.ColumnSize.ToString();
                                break;
                            case "length":
                                realParams[index] = providerType.ColumnSize.ToString();
                                break;
                            case "precision":
                                realParams[index] = providerType.MaximumScale.HasValue ? providerType.MaximumScale.Value.ToString() : null;
                                break;
                            case "scale":
                                realParams[index] = "0";
                                break;
                            default:
                                realParams[index] = null;
                                break;
                        }
                    }

                    result += "(" + string.Join( ",", realParams.Where( s => !string.IsNullOrEmpty( s ) ).ToArray() ) + ")";
                }

                result += ( ( !member.CanBeNull || member.IsPrimaryKey ) ? " NOT" : "" ) + " NULL";
            }
            else
            {
                result = member.DbType;
            }

            return string.Format( "{0} {1}", GenerateFieldName( member ), result ).Trim();
        }

        /// <summary>
        /// Each constraint is dropped on the table named in its reference, ForeignKeyTableName.
        /// </summary>
        protected void DropTableForeignKeys( IEnumerable<ForeignKeyReference> foreignKeys )
        {
            foreach ( var foreignKey in foreignKeys )
            {
                Execute( GenerateAlterTableDropConstraintStatement(
                    foreignKey.ForeignKeyTableName,
                    foreignKey.ConstraintName ) );
            }
        }

        protected void AddTableForeignKeys( IEnumerable<ForeignKeyReference> foreignKeys )
        {
            foreach ( var foreignKey in foreignKeys )
            {
                // Each reference is re-added as a single-column key from its one column pair,
                // under its old constraint name.
                Execute( GenerateAlterTableAddForeignKeyConstraint( foreignKey ) );
            }
        }

        protected override string GenerateFieldName( MetaDataMember member )
        {
            return string.Format( "[{0}]", member.MappedName );
        }

        protected override string GeneratePrimaryKeyConstraintDefinition( MetaTable table, string name, IEnumerable<MetaDataMember> members )
        {
            // Only IsPrimaryKey members are listed, in mapping order. Example: CONSTRAINT [PK_Doc]
            // PRIMARY KEY ([ID], [Rev]).
            return string.Format( "CONSTRAINT [{0}] PRIMARY KEY ({1})", name,
                                  string.Join( ", ", members.Where( m => m.IsPrimaryKey ).Select( GenerateFieldName ).ToArray() ) );
        }

        protected override string GenerateCreateTableStatement( MetaTable table, IEnumerable<MetaDataMember> members )
        {
            var tableName = GenerateTableName( table );
            // Association members are relations, not columns, so they get no definition.
            var memberDefinitions = string.Join( ", ", members.Where( m => m.Association == null ).Select( GenerateFieldDefinition ).ToArray() );
            var primaryKeys = members.Where( mdm => mdm.IsPrimaryKey );
            // Only a table with key members gets the constraint. It is named PK_<table> so
            // UpdateExistingDatabaseSchema finds it by that name later.
            if ( primaryKeys.Count() > 0 )
            {
                return string.Format( "CREATE TABLE {0} ({1}, {2});", tableName, memberDefinitions,
                                      GeneratePrimaryKeyConstraintDefinition( table, "PK_" + table.TableName, primaryKeys ) );
                // foreign key constraints would go here. But CE does not support multiple primary keys in foreign key definition.
            }
            return string.Format( "CREATE TABLE {0} ({1});", tableName, memberDefinitions );
        }

        protected override string GenerateAlterTableAddFieldStatement( MetaTable table, MetaDataMember member )
        {
            return string.Format( CultureInfo.InvariantCulture, "ALTER TABLE {0} ADD {1};", GenerateTableName( table ), GenerateFieldDefinition( member ) );
        }

        protected override string GenerateAlterTableAlterFieldStatement( MetaTable table, MetaDataMember member )
        {
            return string.Format( CultureInfo.InvariantCulture, "ALTER TABLE {0} ALTER COLUMN {1};", GenerateTableName( table ), GenerateFieldDefinition( member ) );
        }

        protected override string GenerateCreateIndexStatement( MetaTable table, string indexName, IEnumerable<string> members )
        {
            // Example: CREATE NONCLUSTERED INDEX [IDX_Doc_Title] ON [Doc] ([Title] ASC);
            return string.Format( CultureInfo.InvariantCulture, "CREATE NONCLUSTERED INDEX [{0}] ON {1} ({2});", indexName, GenerateTableName( table ), string.Join( ",", members.ToArray() ) );
        }

        protected override string ConvertToDbType( Type type )
        {
            switch ( Type.GetTypeCode( type ) )
            {
                case TypeCode.Int64:
                    return "BIGINT";
                case TypeCode.Boolean:
                    return "BIT";
                case TypeCode.Byte:
                    return "TINYINT";
                case TypeCode.Char:
                    return "NCHAR";
                case TypeCode.Double:
                    return "FLOAT";
                case TypeCode.Int16:
                    return "SMALLINT";
                case TypeCode.Int32:
                    return "INT";
                case TypeCode.Single:
                    return "REAL";
                // SQL Server's TINYINT is unsigned (0 to 255), so a signed byte needs SMALLINT to
                // hold negative values.
                case TypeCode.SByte:
                    return "SMALLINT";
                case TypeCode.String:
                    return "NVARCHAR";
                case TypeCode.DateTime:
                    return "DATETIME";
                case TypeCode.Object:
                    if ( type == typeof( byte[] ) )
                    {
                        return "IMAGE";
                    }
                    // A LINQ Binary member becomes a ROWVERSION column.
                    if ( type == typeof( Binary ) )
                    {
                        return "ROWVERSION";
                    }
                    if ( type == typeof( Guid ) )
                    {
                        return "UNIQUEIDENTIFIER";
                    }

                    // Any other object type falls back to BINARY.
                    return "BINARY";
                default:
                    // Decimal, the unsigned integer types and DBNull reach this point and throw.
                    throw new NotSupportedException( "Type is not valid for ConvertToDbType " + type.ToString() );
            }
        }

        protected override string GenerateTableName(MetaTable table)
        {
            return string.Format( "[{0}]", table.TableName );
        }

        protected string generateIndexName( string tableName, string baseName )
        {
            // Example: table Doc and base name Title give IDX_Doc_Title. CreateIndexes and
            // DropIndexes both build names here, so they agree on what to look for.
            return "IDX_" + tableName + "_" + baseName;
        }

        protected override string GenerateAlterTableDropConstraintStatement( MetaTable table, string name )
        {
            return GenerateAlterTableDropConstraintStatement( table.TableName, name );
        }

        protected string GenerateAlterTableDropConstraintStatement( string tableName, string constraintName )
        {
            return string.Format( CultureInfo.InvariantCulture, "ALTER TABLE [{0}] DROP CONSTRAINT [{1}];", tableName, constraintName );
        }

        protected string GenerateAlterTableAddForeignKeyConstraint( ForeignKeyReference foreignKey )
        {
            return string.Format( "ALTER TABLE [{0}] ADD CONSTRAINT [{1}] FOREIGN KEY ([{2}]) REFERENCES [{3}] ([{4}]);",
                                  foreignKey.ForeignKeyTableName,
                                  foreignKey.ConstraintName,
                                  foreignKey.ForeignKeyColumn,
                                  foreignKey.PrimaryKeyTableName,
                                  foreignKey.PrimaryKeyColumn );
        }

        protected override string GenerateAlterTableAddConstraintStatement( MetaTable table, string name, bool isPrimaryKey, IEnumerable<MetaDataMember> members )
        {
            // {3} comes before {2} so the keyword precedes the column list, e.g. ALTER TABLE [Doc]
            // ADD CONSTRAINT [PK_Doc] PRIMARY KEY ([ID]); only IsPrimaryKey members are listed.
            return string.Format( CultureInfo.InvariantCulture, "ALTER TABLE {0} ADD CONSTRAINT [{1}] {3} ({2});", GenerateTableName( table ), name,
                                  string.Join( ", ", members.Where( m => m.IsPrimaryKey ).Select( m => GenerateFieldName( m ) ).ToArray() ),
                                  isPrimaryKey ? "PRIMARY KEY" : string.Empty );
        }

        protected override string GenerateDropIndexStatement( MetaTable table, string indexName )
        {
            // The table comes first, e.g. DROP INDEX [Doc].[IDX_Doc_Title];
            return string.Format( CultureInfo.InvariantCulture, "DROP INDEX {1}.[{0}];", indexName, GenerateTableName( table ) );
        }
        #endregion DDL Generation

        public void CreateIndexes()
        {
            foreach ( var table in DataContext.Mapping.GetTables() )
            {
                // Indexes come from IndexAttribute on each row type, and an attribute with no
                // columns is skipped. Unlike DropIndexes, there is no existence check, and a
                // failing CREATE is not caught.
                foreach ( var index in table.RowType.Type.GetCustomAttributes( typeof( IndexAttribute ), false ).Cast<IndexAttribute>() )
                {
                    var indexName = generateIndexName( table.TableName, index.Name );
                    if ( index.ColumnNames.Any() )
                    {
                        CreateIndex( table, indexName, index.ColumnNames.Select( col =>
                            {
                                return "[" + col + "] ASC";
                            } ) );
                    }
                }
            }
        }

        public void DropIndexes()
        {
            foreach ( var table in DataContext.Mapping.GetTables() )
            {
                foreach ( var index in table.RowType.Type.GetCustomAttributes( typeof( IndexAttribute ), false ).Cast<IndexAttribute>() )
                {
                    var indexName = generateIndexName( table.TableName, index.Name );
                    // Only indexes found by name are dropped, so this can run where they were
                    // never created.
                    if ( SqlCeInformationSchemaContextProvider<T>.GetIndex( DataContext, indexName ).Any() )
                    {
                        DropIndex( table, indexName );
                    }
                }
            }
        }

        #endregion static generator methods

        public override int Execute( string query )
        {
            // Empty text counts as missing too and raises ArgumentNullException.
            if ( String.IsNullOrEmpty( query ) )
            {
                throw new ArgumentNullException( "query" );
            }
            try
            {
                // Every statement is traced before it runs. The result is the affected row count
                // from ExecuteCommand.
                DiagnosticsLogger.WriteTraceMessage( query );
                return DataContext.ExecuteCommand( query );
            }
            catch ( Exception e )
            {
                throw e;
            }
        }
    }
}
