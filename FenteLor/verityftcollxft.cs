/*
 * Maps a row of verityftcollxft, a two-column table that pairs a vftcollnum with a filetypenum.
 * The two columns together form the primary key, so a given pair can appear only once, though
 * either value may repeat across rows. Neither column is generated and SetMaxnumKey is empty, so
 * both numbers must be set before saving; vftcollnum here is not filled by the generator that
 * verityftcoll uses. The shared static definition, Columns handles and field mapping follow the
 * same arrangement as the other table classes.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Table containing Verity file types configured on a collection
    /// </summary>
    [Serializable()]
    public sealed class verityftcollxft : DataObject
    {
        // Column data fields
        private Int64 _vftcollnum;
        /// <summary>
        /// Defaults to 0 like vftcollnum. Nothing in this class rejects 0 for either part of the
        /// key.
        /// </summary>
        private Int64 _filetypenum;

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
            public static readonly IntegerColumn VFTCOLLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VFTCOLLNUM, _tableDef);
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FILETYPENUM, _tableDef);

            /// <summary>
            /// Must follow both handles, because static initializers run top to bottom.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(VFTCOLLNUM, FILETYPENUM);
        }

        public static class ColumnNames
        {
            public const string VFTCOLLNUM = "vftcollnum";
            public const string FILETYPENUM = "filetypenum";
        }

        public Int64 vftcollnum
        {
            get { return _vftcollnum; }
            // Both setters report changes by column name, even though both columns are key
            // columns.
            set { setFieldIfDifferent(ref _vftcollnum, value, ColumnNames.VFTCOLLNUM); }
        }

        public Int64 filetypenum
        {
            get { return _filetypenum; }
            set { setFieldIfDifferent(ref _filetypenum, value, ColumnNames.FILETYPENUM); }
        }

        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(verityftcollxft).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _vftcollnum, Columns.VFTCOLLNUM);
                // Binds both key fields by reference; a column added to initTableDef would need a
                // line here too.
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
            });
        }

        /// <summary>
        /// Empty even though vftcollnum is a key column: its MaxNumKey is 0 in this table, so the
        /// caller must supply the value.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        //**********************************************************************************************************
        // End DataObject Overrides
        //**********************************************************************************************************
        #endregion DataObject Override Methods and Properties

        internal static TableDefinition initTableDef()
        {
            // Two IsPrimary entries make a composite key. For example, (3, 10) and (3, 11) may
            // coexist, but a second (3, 10) may not.
            var columns = new ColumnDefinition[]
            {
                /*   0 */ new ColumnDefinition("vftcollnum", DataType.Integer) { Property = "_vftcollnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                /*   1 */ new ColumnDefinition("filetypenum", DataType.Integer) { Property = "_filetypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
            };

            // Empty; the composite primary key is the only declared index structure.
            var indices = new IndexDefinition[]
            {
            };

            // The table name string matches what TableName returns.
            return new TableDefinition("verityftcollxft", columns, indices, DbSpace.DRANEREL_DATA, typeof(verityftcollxft), "dranerel");
        }
    }
}
