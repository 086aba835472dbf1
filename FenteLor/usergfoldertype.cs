/*
 * Describes the usergfoldertype table and holds one row as usergroupnum, foldertypenum and
 * privoverrides. The static initializer runs initTableDef once, and the resulting definition
 * serves both GetTableDefinition and the Columns handles. Rows are keyed by the usergroupnum and
 * foldertypenum pair, which is also backed by a unique index in the same order. privoverrides is
 * the only non-key column. Setters hand changes to the base class with the column name, and
 * InitializeColumns links each field to its handle.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;

    [Serializable]
    public sealed class usergfoldertype : DataObject
    {
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private long _usergroupnum;
        private long _foldertypenum;
        /// <summary>
        /// Value column; this class attaches no meaning to its bits or range.
        /// </summary>
        private long _privoverrides;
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
                // usergroupnum is part of the primary key, so setting it changes a key column.
                this.setFieldIfDifferent<long>(ref this._usergroupnum, value, "usergroupnum");
            }
        }

        public long foldertypenum
        {
            get
            {
                return this._foldertypenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._foldertypenum, value, "foldertypenum");
            }
        }

        public long privoverrides
        {
            get
            {
                return this._privoverrides;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._privoverrides, value, "privoverrides");
            }
        }

        public static string TableName
        {
            get
            {
                // Null is the only trigger for computing the name; after the first call the cached
                // string is returned.
                if (_tableName == null)
                {
                    _tableName = typeof(usergfoldertype).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Three MapColumn calls, one per field, in definition order. A field left out here
            // would not be bound to its column.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref this._privoverrides, Columns.PRIVOVERRIDES);
            }
          );
        }

        /// <summary>
        /// Nothing to do: this table generates no keys, because no column has a nonzero MaxNumKey
        /// or an identity flag.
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
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("usergroupnum", DataType.Integer), new ColumnDefinition("foldertypenum", DataType.Integer), new ColumnDefinition("privoverrides", DataType.Integer) };
            columns[0].Property = "_usergroupnum";
            // usergroupnum and foldertypenum are both primary, which gives a two-part key such as
            // (2, 7).
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_foldertypenum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2].Property = "_privoverrides";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // The index lists the key columns in key order, usergroupnum then foldertypenum.
            Meldanix.Data.IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("usergfoldertype1", new ColumnDefinition[] { columns[0], columns[1] }, Meldanix.Data.DbSpace.GENERAL) };
            // Declared unique to match the primary key, so the pair (2, 7) can appear only once.
            indexes[0].IsUnique = true;
            return new TableDefinition("usergfoldertype", columns, indexes, Meldanix.Data.DbSpace.GENERAL, typeof(usergfoldertype), "dranerel");
        }

        // Nested Types
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn FOLDERTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
            public static readonly IntegerColumn PRIVOVERRIDES = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("privoverrides", _tableDef);
            /// <summary>
            /// Built from handles already assigned above, because static initializers run top to
            /// bottom.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { USERGROUPNUM, FOLDERTYPENUM, PRIVOVERRIDES });
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string FOLDERTYPENUM = "foldertypenum";
            /// <summary>
            /// These constants repeat the names used in initTableDef and Columns, so a rename must
            /// change all three places.
            /// </summary>
            public const string PRIVOVERRIDES = "privoverrides";
        }
    }
}
