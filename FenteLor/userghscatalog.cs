/*
 * Describes the userghscatalog table, which links a usergroupnum to an hscatalognum in one
 * two-column row. initTableDef creates the TableDefinition once, and GetTableDefinition and the
 * Columns handles share it. Neither column is marked primary. Instead the pair is constrained by a
 * unique index, so the pair's uniqueness comes from that index alone. Setters forward changes with
 * the column name to the base class.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;

    [Serializable]
    public sealed class userghscatalog : DataObject
    {
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private long _usergroupnum;
        private long _hscatalognum;
        private static string _tableName;

        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // Properties
        public long usergroupnum
        {
            get
            {
                return this._usergroupnum;
            }
            set
            {
                // IsPrimary is false for this column in initTableDef, so setting it does not alter
                // a key.
                this.setFieldIfDifferent<long>(ref this._usergroupnum, value, "usergroupnum");
            }
        }

        public long hscatalognum
        {
            get
            {
                return this._hscatalognum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._hscatalognum, value, "hscatalognum");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // typeof(...).Name returns the unqualified class name, without the FenteLor
                    // namespace.
                    _tableName = typeof(userghscatalog).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Both fields are mapped, in the same order as the column definitions.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._hscatalognum, Columns.HSCATALOGNUM);
            }
          );
        }

        /// <summary>
        /// No key work is needed, because the table has no primary or identity column.
        /// </summary>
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
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("usergroupnum", DataType.Integer), new ColumnDefinition("hscatalognum", DataType.Integer) };
            columns[0].Property = "_usergroupnum";
            // Both columns set IsPrimary to false, so the definition has no primary key.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_hscatalognum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // The index covers usergroupnum then hscatalognum and reuses the same ColumnDefinition
            // objects.
            Meldanix.Data.IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("userghscatalog1", new ColumnDefinition[] { columns[0], columns[1] }, Meldanix.Data.DbSpace.GENERAL) };
            // The unique flag makes this index the only rule against repeating a pair such as (2,
            // 40).
            indexes[0].IsUnique = true;
            return new TableDefinition("userghscatalog", columns, indexes, Meldanix.Data.DbSpace.GENERAL, typeof(userghscatalog), "dranerel");
        }

        // Nested Types
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn HSCATALOGNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("hscatalognum", _tableDef);
            /// <summary>
            /// Declared after the individual handles so that they are non-null when the array is
            /// built.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { USERGROUPNUM, HSCATALOGNUM });
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string HSCATALOGNUM = "hscatalognum";
        }
    }
}
