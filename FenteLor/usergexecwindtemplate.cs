/*
 * Describes the usergexecwindtemplate table and holds one row as three long fields: usergroupnum,
 * execwindtemplnum and flags. initTableDef runs once in the static initializer, and its
 * TableDefinition is shared by GetTableDefinition and by the nested Columns handles. No column is
 * marked primary. The only structure over the rows is a two-column index on usergroupnum and
 * execwindtemplnum, which is not flagged unique. Property setters pass each change to the base
 * class along with the column name, and InitializeColumns binds the fields to the Columns handles.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;

    [Serializable]
    public sealed class usergexecwindtemplate : DataObject
    {
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private long _usergroupnum;
        private long _execwindtemplnum;
        private long _flags;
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

        public long execwindtemplnum
        {
            get
            {
                return this._execwindtemplnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._execwindtemplnum, value, "execwindtemplnum");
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
                // flags is stored as a plain long; no bit meanings are defined in this class.
                this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                // A race on first access only writes the same string twice.
                if (_tableName == null)
                {
                    _tableName = typeof(usergexecwindtemplate).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call pairs a field reference with the handle of the same name. Adding
            // a column means adding a field, a property, a ColumnDefinition, a Columns handle, a
            // ColumnNames constant and a line here.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._execwindtemplnum, Columns.EXECWINDTEMPLNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            }
          );
        }

        /// <summary>
        /// No key generation happens here: the table has no primary or identity column, and every
        /// MaxNumKey is 0.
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
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("usergroupnum", DataType.Integer), new ColumnDefinition("execwindtemplnum", DataType.Integer), new ColumnDefinition("flags", DataType.Integer) };
            columns[0].Property = "_usergroupnum";
            // IsPrimary is false for all three columns, so this definition identifies rows by no
            // key.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_execwindtemplnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2].Property = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // The index reuses the columns[0] and columns[1] objects, ordered usergroupnum then
            // execwindtemplnum. IsUnique is never set on it, so a pair such as (4, 9) is not
            // declared unique.
            Meldanix.Data.IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("usergexecwindtemplate1", new ColumnDefinition[] { columns[0], columns[1] }, Meldanix.Data.DbSpace.GENERAL) };
            return new TableDefinition("usergexecwindtemplate", columns, indexes, Meldanix.Data.DbSpace.GENERAL, typeof(usergexecwindtemplate), "dranerel");
        }

        // Nested Types
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn EXECWINDTEMPLNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("execwindtemplnum", _tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the handles declared above it. Static initializers run in textual order,
            /// so moving this line higher would capture null entries.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { USERGROUPNUM, EXECWINDTEMPLNUM, FLAGS });
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string EXECWINDTEMPLNUM = "execwindtemplnum";
            public const string FLAGS = "flags";
        }
    }
}
