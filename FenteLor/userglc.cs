/*
 * Describes the userglc table and holds one row as four long fields: usergroupnum, lcnum, flags
 * and configrights. initTableDef builds a single TableDefinition during static initialization.
 * GetTableDefinition returns it, and the Columns handles are created from it. usergroupnum and
 * lcnum form the primary key and are also indexed in that order, though the index is not flagged
 * unique. flags and configrights are value columns. InitializeColumns binds all four fields to
 * their handles, and every setter passes the new value and the column name to the base class.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;

    [Serializable]
    public sealed class userglc : DataObject
    {
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private long _usergroupnum;
        private long _lcnum;
        /// <summary>
        /// Stored as a raw long; this class defines no bit layout for it.
        /// </summary>
        private long _flags;
        /// <summary>
        /// Also a raw long, with no meaning assigned here.
        /// </summary>
        private long _configrights;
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

        public long lcnum
        {
            get
            {
                return this._lcnum;
            }
            set
            {
                // lcnum is half of the primary key, so changing it changes which row this object
                // stands for.
                this.setFieldIfDifferent<long>(ref this._lcnum, value, "lcnum");
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        public long configrights
        {
            get
            {
                return this._configrights;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._configrights, value, "configrights");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Cached after the first call. The value is "userglc", equal to the table name
                    // in initTableDef.
                    _tableName = typeof(userglc).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Four MapColumn calls in definition order; a new column needs a matching call here.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._configrights, Columns.CONFIGRIGHTS);
            }
          );
        }

        /// <summary>
        /// No key generation: identity is off and MaxNumKey is 0 for all four columns.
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
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("usergroupnum", DataType.Integer), new ColumnDefinition("lcnum", DataType.Integer), new ColumnDefinition("flags", DataType.Integer), new ColumnDefinition("configrights", DataType.Integer) };
            columns[0].Property = "_usergroupnum";
            // Only the first two columns are primary, so a row is found by its pair, for example
            // (2, 15).
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_lcnum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2].Property = "_flags";
            // flags and configrights are excluded from the key, so they can change without
            // affecting row identity.
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3].Property = "_configrights";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // The index covers the key columns in key order. IsUnique is left unset, unlike the
            // unique indexes declared for usergfiletype and usergfoldertype.
            Meldanix.Data.IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("userglc1", new ColumnDefinition[] { columns[0], columns[1] }, Meldanix.Data.DbSpace.GENERAL) };
            return new TableDefinition("userglc", columns, indexes, Meldanix.Data.DbSpace.GENERAL, typeof(userglc), "dranerel");
        }

        // Nested Types
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn LCNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn CONFIGRIGHTS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("configrights", _tableDef);
            /// <summary>
            /// Lists the four handles in definition order. They must be declared above this line so
            /// they are initialized first.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { USERGROUPNUM, LCNUM, FLAGS, CONFIGRIGHTS });
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string LCNUM = "lcnum";
            public const string FLAGS = "flags";
            /// <summary>
            /// These constants are kept in step by hand with the strings in initTableDef and
            /// Columns.
            /// </summary>
            public const string CONFIGRIGHTS = "configrights";
        }
    }
}
