/*
 * Maps the database's INFORMATION_SCHEMA views for columns, tables, provider types, indexes,
 * referential constraints and key column usage onto LINQ to SQL entity classes, and offers static
 * lookups over them for any DataContext type T. The nested classes carry Table and Column
 * attributes, so context.GetTable<X>() turns each one into a query against the bracketed view
 * name. Column, table and provider-type lists go through precompiled queries in CompiledQueries,
 * and the single-row lookups filter those results by name. Index and foreign-key lookups query the
 * views directly and return lists that are read at once. Nothing is held between calls, and every
 * method works only through the context it is given.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping; 
using System.Linq;
using System.Linq.Expressions;

namespace Meldanix.Disconnected.Core.Data
{
    // Emulates the system views supplied by Microsoft in instance of SQL Server
    // http://msdn.microsoft.com/en-us/library/bb387604(v=sql.90).aspx
    internal static class SqlCeInformationSchemaContextProvider<T> where T : DataContext
    {
        /// <summary>
        /// Because Column is nested in a generic class, each T gets its own closed type, so
        /// mappings for different context types never share an entity type. GetColumn picks one
        /// instance by TableName and ColumnName.
        /// </summary>
        [Table(Name = "[INFORMATION_SCHEMA].[COLUMNS]")]
        public class Column
        {
            [Column(Name = "TABLE_CATALOG", CanBeNull = true)]
            public string TableCatalog { get; set; }

            [Column(Name = "TABLE_SCHEMA", CanBeNull = true)]
            public string TableSchema { get; set; }

            /// <summary>
            /// GetColumns filters on TABLE_NAME. The equality is translated to SQL, so the
            /// database's own comparison rules decide what matches.
            /// </summary>
            [Column(Name = "TABLE_NAME")]
            public string TableName { get; set; }

            [Column(Name = "COLUMN_NAME")]
            public string ColumnName { get; set; }

            [Column(Name = "COLUMN_GUID", CanBeNull = true)]
            public Guid? ColumnGuid { get; set; }

            [Column(Name = "COLUMN_PROPID", CanBeNull = true)]
            public int? ColumnPropId { get; set; }

            /// <summary>
            /// GetColumns sorts ascending by this value, so callers get columns in the view's
            /// position order and not in storage order.
            /// </summary>
            [Column(Name = "ORDINAL_POSITION")]
            public int OrdinalPosition { get; set; }

            [Column(Name = "COLUMN_HASDEFAULT")]
            public bool ColumnHasDefault { get; set; }

            [Column(Name = "COLUMN_DEFAULT", CanBeNull = true)]
            public string ColumnDefault { get; set; }

            [Column(Name = "COLUMN_FLAGS")]
            public int ColumnFlags { get; set; }

            /// <summary>
            /// The explicit DbType makes LINQ to SQL treat this as a non-null string of up to three
            /// characters instead of inferring the type from the property. It is text here, not the
            /// bool that ProviderType maps for its IS_NULLABLE.
            /// </summary>
            [Column(Name = "IS_NULLABLE", DbType = "NVARCHAR(3) NOT NULL")]
            public string IsNullable { get; set; }

            [Column(Name = "DATA_TYPE", CanBeNull = true)]
            public string DataType { get; set; }

            [Column(Name = "TYPE_GUID", CanBeNull = true)]
            public Guid? TypeGuid { get; set; }

            [Column(Name = "CHARACTER_MAXIMUM_LENGTH", CanBeNull = true)]
            public int? CharacterMaximumLength { get; set; }

            [Column(Name = "CHARACTER_OCTET_LENGTH", CanBeNull = true)]
            public int? CharacterOctetLength { get; set; }

            [Column(Name = "NUMERIC_PRECISION", CanBeNull = true)]
            public short? NumericPrecision { get; set; }

            [Column(Name = "NUMERIC_SCALE", CanBeNull = true)]
            public short? NumericScale { get; set; }

            [Column(Name = "DATETIME_PRECISION", CanBeNull = true)]
            public int? DateTimePrecision { get; set; }

            [Column(Name = "CHARACTER_SET_CATALOG", CanBeNull = true)]
            public string CharacterSetCatalog { get; set; }

            [Column(Name = "CHARACTER_SET_SCHEMA", CanBeNull = true)]
            public string CharacterSetSchema { get; set; }

            [Column(Name = "CHARACTER_SET_NAME", CanBeNull = true)]
            public string CharacterSetName { get; set; }

            [Column(Name = "COLLATION_CATALOG", CanBeNull = true)]
            public string CollationCatalog { get; set; }

            [Column(Name = "COLLATION_SCHEMA", CanBeNull = true)]
            public string CollationSchema { get; set; }

            [Column(Name = "COLLATION_NAME", CanBeNull = true)]
            public string CollationName { get; set; }

            [Column(Name = "DOMAIN_CATALOG", CanBeNull = true)]
            public string DomainCatalog { get; set; }

            [Column(Name = "DOMAIN_SCHEMA", CanBeNull = true)]
            public string DomainSchema { get; set; }

            [Column(Name = "DOMAIN_NAME", CanBeNull = true)]
            public string DomainName { get; set; }

            [Column(Name = "DESCRIPTION", CanBeNull = true)]
            public string Description { get; set; }

            /// <summary>
            /// The AUTOINC_ values map to nullable long, so rows with no value in the view still
            /// materialize.
            /// </summary>
            [Column(Name = "AUTOINC_MIN", CanBeNull = true)]
            public long? AutoIncrementMin { get; set; }

            [Column(Name = "AUTOINC_MAX", CanBeNull = true)]
            public long? AutoIncrementMax { get; set; }

            [Column(Name = "AUTOINC_NEXT", CanBeNull = true)]
            public long? AutoIncrementNext { get; set; }

            [Column(Name = "AUTOINC_SEED", CanBeNull = true)]
            public long? AutoIncrementSeed { get; set; }

            [Column(Name = "AUTOINC_INCREMENT", CanBeNull = true)]
            public long? AutoIncrementStep { get; set; }
        }

        /// <summary>
        /// Runs the precompiled columns query: rows whose TABLE_NAME equals tableName, ascending by
        /// ORDINAL_POSITION. An unknown name gives an empty result, not null.
        /// </summary>
        public static IQueryable<Column> GetColumns(T context, string tableName)
        {
            return CompiledQueries.GetColumns(context, tableName);
        }

        public static Column GetColumn(T context, string tableName, string columnName)
        {
            // Adds a ColumnName filter to the table's columns. SingleOrDefault returns null when
            // the column is absent and throws if more than one row matches, so GetColumn(ctx,
            // "Orders", "Total") gives the one Total row or null.
            return GetColumns(context, tableName).Where(c => c.ColumnName == columnName).SingleOrDefault();
        }

        /// <summary>
        /// Maps one row of the tables view. DATE_CREATED and DATE_MODIFIED map to nullable
        /// DateTime, so missing dates come back as null.
        /// </summary>
        [Table(Name = "[INFORMATION_SCHEMA].[TABLES]")]
        public class Table
        {
            [Column(Name = "TABLE_CATALOG", CanBeNull = true)]
            public string TableCatalog { get; set; }

            [Column(Name = "TABLE_SCHEMA", CanBeNull = true)]
            public string TableSchema { get; set; }

            [Column(Name = "TABLE_NAME")]
            public string TableName { get; set; }

            [Column(Name = "TABLE_TYPE", CanBeNull = true)]
            public string TableType { get; set; }

            [Column(Name = "TABLE_GUID", CanBeNull = true)]
            public Guid? TableGuid { get; set; }

            [Column(Name = "DESCRIPTION", CanBeNull = true)]
            public string Description { get; set; }

            [Column(Name = "TABLE_PROPID", CanBeNull = true)]
            public int? TablePropId { get; set; }

            [Column(Name = "DATE_CREATED", CanBeNull = true)]
            public DateTime? DateCreated { get; set; }

            [Column(Name = "DATE_MODIFIED", CanBeNull = true)]
            public DateTime? DateModified { get; set; }
        }

        /// <summary>
        /// Returns every row of the tables view through the precompiled query, ascending by
        /// TABLE_NAME. There is no filter, so all listed tables come back.
        /// </summary>
        public static IQueryable<Table> GetTables(T context)
        {
            return CompiledQueries.GetTables(context);
        }

        public static Table GetTable(T context, string tableName)
        {
            // Uses the same pattern as GetColumn: null when no table has that name, and an
            // exception if the name matches more than one row.
            return GetTables(context).Where(t => t.TableName == tableName).SingleOrDefault();
        }

        [Table(Name = "[INFORMATION_SCHEMA].[PROVIDER_TYPES]")]
        public class ProviderType
        {
            [Column(Name = "TYPE_NAME")]
            public string TypeName { get; set; }

            /// <summary>
            /// DATA_TYPE maps to short here, while Column maps its DATA_TYPE to string, so the two
            /// properties can't be compared without conversion.
            /// </summary>
            [Column(Name = "DATA_TYPE")]
            public short DataType { get; set; }

            [Column(Name = "COLUMN_SIZE")]
            public int ColumnSize { get; set; }

            [Column(Name = "LITERAL_PREFIX", CanBeNull = true)]
            public string LiteralPrefix { get; set; }

            [Column(Name = "LITERAL_SUFFIX", CanBeNull = true)]
            public string LiteralSuffix { get; set; }

            [Column(Name = "CREATE_PARAMS", CanBeNull = true)]
            public string CreateParams { get; set; }

            [Column(Name = "IS_NULLABLE")]
            public bool IsNullable { get; set; }

            [Column(Name = "CASE_SENSITIVE")]
            public bool CaseSensitive { get; set; }

            [Column(Name = "SEARCHABLE")]
            public int Searchable { get; set; }

            /// <summary>
            /// UNSIGNED_ATTRIBUTE is the only nullable bool in this class. The other flags are
            /// plain bool, and a NULL in any of them would fail to materialize.
            /// </summary>
            [Column(Name = "UNSIGNED_ATTRIBUTE", CanBeNull = true)]
            public bool? UnsignedAttribute { get; set; }

            [Column(Name = "FIXED_PREC_SCALE")]
            public bool FixedPrecisionScale { get; set; }

            [Column(Name = "AUTO_UNIQUE_VALUE")]
            public bool AutoUniqueValue { get; set; }

            [Column(Name = "LOCAL_TYPE_NAME", CanBeNull = true)]
            public string LocalTypeName { get; set; }

            [Column(Name = "MINIMUM_SCALE", CanBeNull = true)]
            public short? MinimumScale { get; set; }

            [Column(Name = "MAXIMUM_SCALE", CanBeNull = true)]
            public short? MaximumScale { get; set; }

            [Column(Name = "GUID", CanBeNull = true)]
            public Guid? Guid { get; set; }

            [Column(Name = "TYPELIB", CanBeNull = true)]
            public string TypeLib { get; set; }

            [Column(Name = "VERSION", CanBeNull = true)]
            public string Version { get; set; }

            [Column(Name = "IS_LONG")]
            public bool IsLong { get; set; }

            [Column(Name = "BEST_MATCH")]
            public bool BestMatch { get; set; }

            [Column(Name = "IS_FIXEDLENGTH")]
            public bool IsFixedLength { get; set; }
        }

        /// <summary>
        /// Nothing is ordered: the precompiled query returns provider types in whatever order the
        /// view yields them.
        /// </summary>
        public static IQueryable<ProviderType> GetProviderTypes(T context)
        {
            return CompiledQueries.GetProviderTypes(context);
        }

        public static ProviderType GetProviderType(T context, string typeName)
        {
            // Looks a type up by TYPE_NAME with the same null-or-throw rule as GetColumn.
            return GetProviderTypes(context).Where(pt => pt.TypeName == typeName).SingleOrDefault();
        }

        /// <summary>
        /// GetIndex reads several rows of this class per index name, one per indexed column,
        /// telling them apart by OrdinalPosition and ColumnName.
        /// </summary>
        [Table(Name = "[INFORMATION_SCHEMA].[INDEXES]")]
        public class Index
        {
            [Column(Name = "TABLE_CATALOG", CanBeNull = true)]
            public string TableCatalog { get; set; }

            [Column(Name = "TABLE_SCHEMA", CanBeNull = true)]
            public string TableSchema { get; set; }

            [Column(Name = "TABLE_NAME")]
            public string TableName { get; set; }

            [Column(Name = "INDEX_CATALOG", CanBeNull = true)]
            public string IndexCatalog { get; set; }

            [Column(Name = "INDEX_SCHEMA", CanBeNull = true)]
            public string IndexSchema { get; set; }

            [Column(Name = "INDEX_NAME")]
            public string IndexName { get; set; }

            [Column(Name = "PRIMARY_KEY")]
            public bool IsPrimaryKey { get; set; }

            [Column(Name = "UNIQUE")]
            public bool IsUnique { get; set; }

            [Column(Name = "CLUSTERED")]
            public bool IsClustered { get; set; }

            [Column(Name = "TYPE")]
            public short Type { get; set; }

            [Column(Name = "FILL_FACTOR")]
            public int FillFactor { get; set; }

            [Column(Name = "INITIAL_SIZE")]
            public int InitialSize { get; set; }

            [Column(Name = "NULLS")]
            public int Nulls { get; set; }

            [Column(Name = "SORT_BOOKMARKS")]
            public bool SortBookmarks { get; set; }

            [Column(Name = "AUTO_UPDATE")]
            public bool AutoUpdate { get; set; }

            [Column(Name = "NULL_COLLATION")]
            public int NullCollation { get; set; }

            [Column(Name = "ORDINAL_POSITION")]
            public int OrdinalPosition { get; set; }

            [Column(Name = "COLUMN_NAME")]
            public string ColumnName { get; set; }

            [Column(Name = "COLUMN_GUID", CanBeNull = true)]
            public Guid? ColumnGuid { get; set; }

            [Column(Name = "COLUMN_PROPID", CanBeNull = true)]
            public int? ColumnPropId { get; set; }

            [Column(Name = "COLLATION")]
            public short Collation { get; set; }

            [Column(Name = "CARDINALITY")]
            public long Cardinality { get; set; }

            [Column(Name = "PAGES", CanBeNull = true)]
            public int? Pages { get; set; }

            [Column(Name = "FILTER_CONDITION", CanBeNull = true)]
            public string FilterCondition { get; set; }

            [Column(Name = "INTEGRATED")]
            public bool IsIntegrated { get; set; }
        }

        /// <summary>
        /// Filters only by index name, not by table, so same-named indexes on different tables come
        /// back together. ToList runs the query at once, and an unknown name gives an empty list.
        /// For example, an index over (LastName, FirstName) yields two rows: LastName at position
        /// 1, then FirstName at position 2.
        /// </summary>
        public static IList<Index> GetIndex(T context, string indexName)
        {
            return context.GetTable<Index>()
                          .Where(idx => idx.IndexName == indexName)
                          .OrderBy(idx => idx.OrdinalPosition)
                          .ToList();
        }

        /// <summary>
        /// ConstraintTableName is the referencing table, and UniqueConstraintName names the key it
        /// points at on UniqueConstraintTableName. GetForeignKeysForTable joins both names to
        /// KeyColumnUsage.
        /// </summary>
        [Table(Name = "[INFORMATION_SCHEMA].[REFERENTIAL_CONSTRAINTS]")]
        public class ReferentialConstraint
        {
            [Column(Name = "CONSTRAINT_CATALOG", CanBeNull = true)]
            public string ConstraintCatalog { get; set; }
            [Column(Name = "CONSTRAINT_SCHEMA", CanBeNull = true)]
            public string ConstraintSchema { get; set; }
            [Column(Name = "CONSTRAINT_TABLE_NAME")]
            public string ConstraintTableName { get; set; }
            [Column(Name = "CONSTRAINT_NAME")]
            public string ConstraintName { get; set; }
            [Column(Name = "UNIQUE_CONSTRAINT_CATALOG", CanBeNull = true)]
            public string UniqueConstraintCatalog { get; set; }
            [Column(Name = "UNIQUE_CONSTRAINT_SCHEMA", CanBeNull = true)]
            public string UniqueConstraintSchema { get; set; }
            [Column(Name = "UNIQUE_CONSTRAINT_TABLE_NAME", CanBeNull = true)]
            public string UniqueConstraintTableName { get; set; }
            [Column(Name = "UNIQUE_CONSTRAINT_NAME", CanBeNull = true)]
            public string UniqueConstraintName { get; set; }
            [Column(Name = "MATCH_OPTION", CanBeNull = true)]
            public string MatchOption { get; set; }
            [Column(Name = "UPDATE_RULE", CanBeNull = true)]
            public string UpdateRule { get; set; }
            [Column(Name = "DELETE_RULE", CanBeNull = true)]
            public string DeleteRule { get; set; }
        }

        /// <summary>
        /// Lists the columns of each constraint, numbered by OrdinalPosition.
        /// GetForeignKeysForTable looks up both the foreign key and the referenced key here by
        /// ConstraintName.
        /// </summary>
        [Table(Name = "[INFORMATION_SCHEMA].[KEY_COLUMN_USAGE]")]
        public class KeyColumnUsage
        {
            [Column(Name = "CONSTRAINT_CATALOG", CanBeNull = true)]
            public string ConstraintCatalog { get; set; }

            [Column(Name = "CONSTRAINT_SCHEMA", CanBeNull = true)]
            public string ConstraintSchema { get; set; }

            [Column(Name = "CONSTRAINT_NAME")]
            public string ConstraintName { get; set; }

            [Column(Name = "TABLE_CATALOG", CanBeNull = true)]
            public string TableCatalog { get; set; }

            [Column(Name = "TABLE_SCHEMA", CanBeNull = true)]
            public string TableSchema { get; set; }

            [Column(Name = "TABLE_NAME")]
            public string TableName { get; set; }

            [Column(Name = "COLUMN_NAME")]
            public string ColumnName { get; set; }

            [Column(Name = "COLUMN_GUID", CanBeNull = true)]
            public string ColumnGuid { get; set; }

            [Column(Name = "COLUMN_PROPID", CanBeNull = true)]
            public string ColumnPropID { get; set; }

            [Column(Name = "ORDINAL_POSITION")]
            public int OrdinalPosition { get; set; }
        }
        /// <summary>
        /// The foreign keys that touch a table: those declared on it and those that reference
        /// it, each as its first column pair (the referencing column and the referenced column at
        /// ORDINAL_POSITION 1). The list is read at once, so it still holds the constraints after
        /// they are dropped.
        /// </summary>
        public static IList<ForeignKeyReference> GetForeignKeysForTable(T context, string tableName)
        {
            // Matches the table in either role, so a self-referencing key shows up once, not
            // twice. ToList reads all constraints before the loop starts sending further queries
            // through the same context.
            var constraints = context.GetTable<ReferentialConstraint>()
                                     .Where(rc => rc.ConstraintTableName == tableName || rc.UniqueConstraintTableName == tableName)
                                     .ToList();
            var result = new List<ForeignKeyReference>();
            foreach (var constraint in constraints)
            {
                // Takes the row with the lowest ORDINAL_POSITION among the constraint's own
                // columns, which is the first referencing column. Further columns of a composite
                // key are not read.
                var foreignColumn = context.GetTable<KeyColumnUsage>()
                                           .Where(k => k.ConstraintName == constraint.ConstraintName)
                                           .OrderBy(k => k.OrdinalPosition)
                                           .FirstOrDefault();
                // Does the same lookup for the referenced key named by UniqueConstraintName, which
                // gives the first referenced column.
                var primaryColumn = context.GetTable<KeyColumnUsage>()
                                           .Where(k => k.ConstraintName == constraint.UniqueConstraintName)
                                           .OrderBy(k => k.OrdinalPosition)
                                           .FirstOrDefault();
                // A constraint with no key-usage row on either side is left out rather than
                // reported with a null column, so the result can hold fewer entries than there are
                // constraints.
                if (foreignColumn == null || primaryColumn == null)
                {
                    continue;
                }
                // For example, FK_Orders_Customers on Orders referencing Customers, with first
                // columns CustomerId and Id, becomes ConstraintName FK_Orders_Customers,
                // ForeignKeyTableName Orders, ForeignKeyColumn CustomerId, PrimaryKeyTableName
                // Customers and PrimaryKeyColumn Id.
                result.Add(new ForeignKeyReference
                {
                    ConstraintName = constraint.ConstraintName,
                    ForeignKeyTableName = constraint.ConstraintTableName,
                    ForeignKeyColumn = foreignColumn.ColumnName,
                    PrimaryKeyTableName = constraint.UniqueConstraintTableName,
                    PrimaryKeyColumn = primaryColumn.ColumnName
                });
            }
            // Returns an empty list, never null, when no constraint touches the table.
            return result;
        }

        #region Compiled Queries

        /// <summary>
        /// Holds the compiled LINQ to SQL queries behind GetColumns, GetTables and
        /// GetProviderTypes. Each delegate takes the context as its first argument, followed by any
        /// filter value.
        /// </summary>
        private static class CompiledQueries
        {
            public static Func<T, string, IQueryable<Column>> GetColumns
            {
                get
                {
                    // The tableName lambda parameter becomes a query parameter in the compiled
                    // expression, so one delegate serves any table name.
                    return CompiledQuery.Compile<T, string, IQueryable<Column>>(
                                         (context, tableName) => context.GetTable<Column>()
                                                                        .Where(c => c.TableName == tableName)
                                                                        .OrderBy(c => c.OrdinalPosition));
                }
            }

            public static Func<T, IQueryable<Table>> GetTables
            {
                get
                {
                    // Sorts by TABLE_NAME, so GetTables lists tables in the database's ordering of
                    // their names.
                    return CompiledQuery.Compile<T, IQueryable<Table>>(
                                         context => context.GetTable<Table>()
                                                           .OrderBy(t => t.TableName));
                }
            }

            public static Func<T, IQueryable<ProviderType>> GetProviderTypes
            {
                get
                {
                    // The lambda's parameter type is spelled out so Compile can infer its type
                    // arguments. No ordering is applied here.
                    return CompiledQuery.Compile((T context) => context.GetTable<ProviderType>());
                }
            }
        }

        #endregion Compiled Queries
    }
}
