/*
 * Stores pairs of ecdoccertnum and ecdocassemblynum as rows of a two-column link table through the
 * Meldanix DataObject base. initTableDef creates one TableDefinition during type initialization.
 * GetTableDefinition returns it, and the Columns descriptors are created from it.
 * InitializeColumns then binds both private fields to those descriptors. No key is generated here,
 * so a row keeps whatever pair the caller assigns, with 0 for any value left unset.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class ecdoccertxassembly : Meldanix.Data.DataObject
    {
        #region private member variables

        /// <summary>
        /// Both default to 0; the map action binds them by ref instead of going through the
        /// property setters.
        /// </summary>
        private long _ecdoccertnum;
        private long _ecdocassemblynum;

        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        public static class Columns
        {
            /// <summary>
            /// Created against the shared _tableDef; the names must match those in initTableDef.
            /// </summary>
            public static readonly IntegerColumn ECDOCCERTNUM = DatabaseColumn.Create<IntegerColumn>("ecdoccertnum",_tableDef);
            public static readonly IntegerColumn ECDOCASSEMBLYNUM = DatabaseColumn.Create<IntegerColumn>("ecdocassemblynum",_tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ECDOCCERTNUM, ECDOCASSEMBLYNUM });
        }

        public static class ColumnNames
        {
            public const string ECDOCCERTNUM = "ecdoccertnum";
            public const string ECDOCASSEMBLYNUM = "ecdocassemblynum";
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region public properties
        /// <summary>
        /// The string passed to setFieldIfDifferent is the column name and matches
        /// ColumnNames.ECDOCCERTNUM; keep them the same when renaming.
        /// </summary>
        public long ecdoccertnum { get { return _ecdoccertnum; } set { setFieldIfDifferent<long>(ref _ecdoccertnum, value, "ecdoccertnum"); } }

        public long ecdocassemblynum { get { return _ecdocassemblynum; } set { setFieldIfDifferent<long>(ref _ecdocassemblynum, value, "ecdocassemblynum"); } }

        /// <summary>
        /// Gets name of the database table to which this class maps.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // Computed on first read from the class name, which is the same string as the
                    // table name given in initTableDef.
                    _tableName = typeof(ecdoccertxassembly).Name;
                }
                return _tableName;
            }
        }

        #endregion

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _ecdoccertnum, Columns.ECDOCCERTNUM );
                objectMapper.MapColumn(ref _ecdocassemblynum, Columns.ECDOCASSEMBLYNUM );
            });
        }

        /// <summary>
        /// Does nothing, because no column is primary or carries a MaxNumKey;
        /// UseNonStandardKeyGeneration below is also false.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #region initTableDef

        /// <summary>
        /// populates the table definition (static)
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefs = new ColumnDefinition[]
        {
            // column: ecdoccertnum
            new ColumnDefinition("ecdoccertnum", DataType.Integer)
            {
                Property = "_ecdoccertnum"
            },
            // column: ecdocassemblynum
            new ColumnDefinition("ecdocassemblynum", DataType.Integer)
            {
                Property = "_ecdocassemblynum"
            }
        };
            // The index takes columnDefs[0] and columnDefs[1] by position, in the order
            // ecdoccertnum then ecdocassemblynum, and does not set IsUnique.
            IndexDefinition[] indexDefs = new IndexDefinition[]
            {
                new IndexDefinition("ecdoccertxassembly1",new ColumnDefinition[]{columnDefs[0], columnDefs[1]},DbSpace.Data)
            };
            return new TableDefinition("ecdoccertxassembly", columnDefs, indexDefs, DbSpace.Data, typeof(FenteLor.ecdoccertxassembly), "dranerel");
        }

        #endregion
    }
}
