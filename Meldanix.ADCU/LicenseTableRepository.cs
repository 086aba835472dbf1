/*
 * Tells whether the license table holds data, which DatabaseCreation uses to refuse creating over
 * an existing database. A private nested DataObject describes the table as one char column,
 * dbversion, with no indexes. A static query counting that column runs against the context given
 * to the constructor. IsLicenseTablePopulated first checks that the table exists and only then
 * runs the count.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.DatabaseTableFactory;
using System.Linq;

namespace Meldanix.ADCU
{
    /// <summary>
    /// Contains the data defintion of the LicenseTable, determines if
    /// the license table is populated.
    /// </summary>
    internal class LicenseTableRepository
    {
        /// <summary>
        /// Context that both the existence check and the count query run against; only the
        /// one-argument constructor sets it.
        /// </summary>
        private DatabaseContext _contextForLocking;

        internal LicenseTableRepository()
        {
        }

        internal LicenseTableRepository(DatabaseContext contextForLocking)
        {
            _contextForLocking = contextForLocking;
        }

        /// <summary>
        /// Determines if the license table is populated
        /// </summary>
        internal virtual bool IsLicenseTablePopulated()
        {
            // A missing table counts as not populated, and no query is run.
            if (TableFactory.DoesTableExist(_contextForLocking, new licensetable_adcu().TableDefinition))
            {
                // The count query yields one row; SingleOrDefault takes it, and GetSqlCount reads
                // the count from that row.
                long? count = _contextForLocking.Execute(_getDbVersion)
                    .SingleOrDefault()
                    .GetSqlCount(licensetable_adcu.Columns.DBVERSION.SQLCountOf());
                // Any count other than zero means populated: 0 gives false, 3 gives true, and a
                // null count also gives true, because a lifted comparison of null with 0 is not
                // equal.
                long check = 0;
                return count != check;
            }
            return false;
        }

        /// <summary>
        /// Built once when the type is initialized and reused on every call; it counts the
        /// DBVERSION column of licensetable_adcu.
        /// </summary>
        private static IQuery _getDbVersion = Select.Columns(licensetable_adcu.Columns.DBVERSION.SQLCountOf()).From<licensetable_adcu>().EndQuery;

        [global::System.Serializable]
        private sealed class licensetable_adcu : DataObject
        {
            protected internal override TableDefinition GetTableDefinition()
            {
                return _tableDef;
            }

            internal TableDefinition TableDefinition
            {
                get
                {
                    return _tableDef;
                }
            }

            /// <summary>
            /// Starts empty, so a new instance never holds null before mapping.
            /// </summary>
            private string _dbversion = string.Empty;

            [global::System.NonSerialized]
            private static TableDefinition _tableDef = initTableDef();
            private static string _tableName;

            public static class Columns
            {
                /// <summary>
                /// Reading Columns first runs the outer type's static initializer, so _tableDef is
                /// already set when this column is created from it.
                /// </summary>
                public static readonly CharColumn DBVERSION = DatabaseColumn.Create<CharColumn>(ColumnNames.DBVERSION, _tableDef);
            }

            public static class ColumnNames
            {
                public const string DBVERSION = "dbversion";
            }

            public string dbversion
            {
                get { return _dbversion; }
                set { setFieldIfDifferent(ref _dbversion, value, "dbversion"); }
            }

            /// <summary>
            /// Set on first read to the same name that initTableDef gives the table definition.
            /// </summary>
            public static string TableName
            {
                get
                {
                    if (_tableName == null)
                    {
                        _tableName = "licensetable";
                    }

                    return _tableName;
                }
            }

            protected override void InitializeColumns(DatabaseColumnBuilder builder)
            {
                // Binds _dbversion by reference to the DBVERSION column so that mapped rows write
                // straight into the field.
                builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _dbversion, Columns.DBVERSION);
                });
            }

            public override void SetMaxnumKey(string dataSourceName)
            {
            }

            public override bool UseNonStandardKeyGeneration
            {
                get
                {
                    return false;
                }
            }

            internal static TableDefinition initTableDef()
            {
                ColumnDefinition[] colDefs = new ColumnDefinition[1];
                // One column of type Char and length 8; it is neither primary nor identity and has
                // no max-num key, and the index array is empty.
                colDefs[0] = new ColumnDefinition("dbversion", DataType.Char, 8);
                colDefs[0].Property = "_dbversion";
                colDefs[0].IsPrimary = false;
                colDefs[0].IsIdentity = false;
                colDefs[0].MaxNumKey = 0;

                IndexDefinition[] idxDefs = new IndexDefinition[]
                {
                };

                return new TableDefinition("licensetable", colDefs, idxDefs, DbSpace.CommonObject, typeof(licensetable_adcu), "dranerel");
            }
        }
    }
}
