/*
 * Maps a row of the verityftcoll table: a generated integer key, a name and an alias, and three
 * more integer columns. vftcollnum is the single primary key, and SetMaxnumKey fills it from the
 * key generator only while it is still 0, so for a new row it must run before insert. initTableDef
 * builds the one static definition that Columns, GetTableDefinition and the typed handles read,
 * and InitializeColumns binds every field to the mapper in column order. No secondary index is
 * declared.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Table containing Verity collection information
    /// </summary>
    [Serializable()]
    public sealed class verityftcoll : DataObject
    {
        // Column data fields
        private Int64 _vftcollnum;
        /// <summary>
        /// Backs a Char column of width 60, the same width as the alias below. Both strings start
        /// at the shared default constant rather than null.
        /// </summary>
        private string _vftcollname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _vftcollalias = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// vftsrvrnum and diskgroupnum are plain integers here, and this definition declares no
        /// relation to other tables.
        /// </summary>
        private Int64 _vftsrvrnum;
        /// <summary>
        /// Held as a plain Int64; this class gives no meaning to any of its bits.
        /// </summary>
        private Int64 _vftcollflags;
        private Int64 _diskgroupnum;

        #region DataObject Override Methods and Properties
        //**********************************************************************************************************
        // DataObject Overrides
        //**********************************************************************************************************
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        public static class Columns
        {
            /// <summary>
            /// Reading any handle triggers the outer static initializer first, so _tableDef is
            /// already built when Create reads it.
            /// </summary>
            public static readonly IntegerColumn VFTCOLLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VFTCOLLNUM, _tableDef);
            /// <summary>
            /// The name and alias use CharColumn to match their Char definitions; the rest use
            /// IntegerColumn.
            /// </summary>
            public static readonly CharColumn VFTCOLLNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.VFTCOLLNAME, _tableDef);
            public static readonly CharColumn VFTCOLLALIAS = DatabaseColumn.Create<CharColumn>(ColumnNames.VFTCOLLALIAS, _tableDef);
            public static readonly IntegerColumn VFTSRVRNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VFTSRVRNUM, _tableDef);
            public static readonly IntegerColumn VFTCOLLFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VFTCOLLFLAGS, _tableDef);
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DISKGROUPNUM, _tableDef);

            /// <summary>
            /// Must stay below the six handles it lists, because static initializers run in textual
            /// order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(VFTCOLLNUM, VFTCOLLNAME, VFTCOLLALIAS, VFTSRVRNUM, VFTCOLLFLAGS, DISKGROUPNUM);
        }

        public static class ColumnNames
        {
            public const string VFTCOLLNUM = "vftcollnum";
            public const string VFTCOLLNAME = "vftcollname";
            public const string VFTCOLLALIAS = "vftcollalias";
            public const string VFTSRVRNUM = "vftsrvrnum";
            public const string VFTCOLLFLAGS = "vftcollflags";
            public const string DISKGROUPNUM = "diskgroupnum";
        }

        public Int64 vftcollnum
        {
            get { return _vftcollnum; }
            // Writing the key through this setter records a column change just like a data edit.
            set { setFieldIfDifferent(ref _vftcollnum, value, ColumnNames.VFTCOLLNUM); }
        }

        public string vftcollname
        {
            get { return _vftcollname; }
            set { setFieldIfDifferent(ref _vftcollname, value, ColumnNames.VFTCOLLNAME); }
        }

        public string vftcollalias
        {
            get { return _vftcollalias; }
            set { setFieldIfDifferent(ref _vftcollalias, value, ColumnNames.VFTCOLLALIAS); }
        }

        public Int64 vftsrvrnum
        {
            get { return _vftsrvrnum; }
            set { setFieldIfDifferent(ref _vftsrvrnum, value, ColumnNames.VFTSRVRNUM); }
        }

        public Int64 vftcollflags
        {
            get { return _vftcollflags; }
            set { setFieldIfDifferent(ref _vftcollflags, value, ColumnNames.VFTCOLLFLAGS); }
        }

        public Int64 diskgroupnum
        {
            get { return _diskgroupnum; }
            set { setFieldIfDifferent(ref _diskgroupnum, value, ColumnNames.DISKGROUPNUM); }
        }

        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // Produces the same text that initTableDef passes as the table name, and
                    // caches it after the first call.
                    _tableName = typeof(verityftcoll).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // One MapColumn call per column, in the same order as Columns; a new column needs an
            // entry here as well as in initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _vftcollnum, Columns.VFTCOLLNUM);
                objectMapper.MapColumn(ref _vftcollname, Columns.VFTCOLLNAME);
                objectMapper.MapColumn(ref _vftcollalias, Columns.VFTCOLLALIAS);
                objectMapper.MapColumn(ref _vftsrvrnum, Columns.VFTSRVRNUM);
                objectMapper.MapColumn(ref _vftcollflags, Columns.VFTCOLLFLAGS);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
            });
        }

        /// <summary>
        /// Example: a new collection built with vftcollnum 0 receives the generated number before
        /// insert, while one loaded with 4 keeps 4. Zero always counts as unassigned, so 0 can
        /// never be kept as a real key through this method.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // If it needs to be generated, get the value from the KeyGenerator
            if (vftcollnum == 0)
            {
                // Uses the legacy collection counter, matching MaxNumKey 112 on the key column.
                // Goes through the setter so the new key is marked as changed before insert.
                vftcollnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VFTCollection);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        //**********************************************************************************************************
        // End DataObject Overrides
        //**********************************************************************************************************
        #endregion DataObject Override Methods and Properties

        internal static TableDefinition initTableDef()
        {
            // Column 0 is the only one with IsPrimary and the only nonzero MaxNumKey, 112. It
            // follows the same pairing as vbscripttable's key, which is what makes SetMaxnumKey
            // apply to it.
            var columns = new ColumnDefinition[]
            {
                /*   0 */ new ColumnDefinition("vftcollnum", DataType.Integer) { Property = "_vftcollnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 112 },
                /*   1 */ new ColumnDefinition("vftcollname", DataType.Char, 60) { Property = "_vftcollname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                /*   2 */ new ColumnDefinition("vftcollalias", DataType.Char, 60) { Property = "_vftcollalias", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                /*   3 */ new ColumnDefinition("vftsrvrnum", DataType.Integer) { Property = "_vftsrvrnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                /*   4 */ new ColumnDefinition("vftcollflags", DataType.Integer) { Property = "_vftcollflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                /*   5 */ new ColumnDefinition("diskgroupnum", DataType.Integer) { Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };

            // Empty, so the primary key on vftcollnum is the only declared index structure.
            var indices = new IndexDefinition[]
            {
            };

            // The name string here equals typeof(verityftcoll).Name, the same value that TableName
            // returns.
            return new TableDefinition("verityftcoll", columns, indices, DbSpace.DRANEREL_DATA, typeof(verityftcoll), "dranerel");
        }
    }
}
