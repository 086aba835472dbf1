/*
 * Maps a row of the fnfileformatmap table, pairing a file type number with a MIME type string of
 * up to 100 characters and an integer flags field. initTableDef builds one static TableDefinition
 * with a single index on filetypenum. The nested Columns objects are created against that
 * definition, and InitializeColumns binds the three private fields to them by reference. Property
 * setters route changes through setFieldIfDifferent with the column's name.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class fnfileformatmap : DataObject
    {
        private long _filetypenum;
        /// <summary>
        /// Starts from the shared default string constant rather than null.
        /// </summary>
        private string _mimetype = Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        private static string _tableName;
        
        /// <summary>
        /// Every instance returns the same static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long filetypenum
        {
            get
            {
                return _filetypenum;
            }
            set
            {
                this.setFieldIfDifferent(ref _filetypenum, value, "filetypenum");
            }
        }
        
        public string mimetype
        {
            get
            {
                return _mimetype;
            }
            set
            {
                // The name passed here must equal the column name in ColumnNames and initTableDef.
                this.setFieldIfDifferent(ref _mimetype, value, "mimetype");
            }
        }
        
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                this.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Yields "fnfileformatmap", matching the table name literal in initTableDef.
                    _tableName = typeof(fnfileformatmap).Name;
                }
                
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binding order follows colDefs: filetypenum, mimetype, flags.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _mimetype, Columns.MIMETYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// Empty because no column is a primary or identity key and every MaxNumKey is 0.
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

        public static class Columns
        {
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            /// <summary>
            /// Creating these column objects reads _tableDef, which forces the outer static
            /// initializer to run first.
            /// </summary>
            public static readonly CharColumn MIMETYPE = DatabaseColumn.Create<CharColumn>("mimetype", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {FILETYPENUM, MIMETYPE, FLAGS});
        }
        
        public static class ColumnNames
        {
            public const string FILETYPENUM = "filetypenum";
            public const string MIMETYPE = "mimetype";
            public const string FLAGS = "flags";
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[3];
            colDefs[0] = new ColumnDefinition("filetypenum", DataType.Integer);
            colDefs[0].Property = "_filetypenum";
            colDefs[0].IsPrimary = false;
            colDefs[0].IsIdentity = false;
            colDefs[0].MaxNumKey = 0;

            // MIME type text is capped at 100 characters by the column width.
            colDefs[1] = new ColumnDefinition("mimetype", DataType.Char, 100);
            colDefs[1].Property = "_mimetype";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;

            colDefs[2] = new ColumnDefinition("flags", DataType.Integer);
            colDefs[2].Property = "_flags";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;


            IndexDefinition[] indexDefs = new IndexDefinition[1];
            // Only filetypenum is indexed; lookups by mimetype have no index defined here.
            indexDefs[0] = new IndexDefinition("fnfileformatmap1", new ColumnDefinition[] {colDefs[0]}, DbSpace.LargeRow);


            return new TableDefinition("fnfileformatmap", colDefs, indexDefs, DbSpace.LargeRow, typeof(fnfileformatmap), "dranerel");
        }

        public fnfileformatmap() : base()
        {}
        
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
    }
}
