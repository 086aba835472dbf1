/*
 * Describes the usergftcat table as a link between a user group number and a catalog number,
 * carried as two long fields. initTableDef builds the TableDefinition once, and both
 * GetTableDefinition and the nested Columns handles use that instance. The two columns together
 * form the primary key and are also covered by a unique index in the same order. The table
 * therefore holds no data beyond the pairs themselves.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;

    [Serializable]
    public sealed class usergftcat : DataObject
    {
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private long _usergroupnum;
        /// <summary>
        /// Paired with _usergroupnum to form the row's key.
        /// </summary>
        private long _catalognum;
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
                this.setFieldIfDifferent<long>(ref this._usergroupnum, value, "usergroupnum");
            }
        }

        public long catalognum
        {
            get
            {
                return this._catalognum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._catalognum, value, "catalognum");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Computed on first access and then kept; concurrent first calls store the
                    // same string.
                    _tableName = typeof(usergftcat).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds both key fields; there are no value columns, so every mapped field belongs to
            // the key.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._catalognum, Columns.CATALOGNUM);
            }
          );
        }

        /// <summary>
        /// Empty because no key is produced here: neither column is identity, and both MaxNumKey
        /// values are 0.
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
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("usergroupnum", DataType.Integer), new ColumnDefinition("catalognum", DataType.Integer) };
            columns[0].Property = "_usergroupnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_catalognum";
            // This is the second half of the composite key; a row such as (3, 12) is identified by
            // both values together.
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("usergftcat1", new ColumnDefinition[] { columns[0], columns[1] }, Meldanix.Data.DbSpace.GENERAL) };
            // The index is unique over (usergroupnum, catalognum), so linking the same group to
            // the same catalog twice conflicts with the definition.
            indexes[0].IsUnique = true;
            return new TableDefinition("usergftcat", columns, indexes, Meldanix.Data.DbSpace.GENERAL, typeof(usergftcat), "dranerel");
        }

        // Nested Types
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn CATALOGNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("catalognum", _tableDef);
            /// <summary>
            /// Must follow the two handles it lists, because initializers run in textual order.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { USERGROUPNUM, CATALOGNUM });
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string CATALOGNUM = "catalognum";
        }
    }
}
