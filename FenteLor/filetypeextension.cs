/*
 * Maps one row of the filetypeextension table onto a serializable DataObject with four fields: a
 * file type number, an extension text of up to 20 characters, and integer isdefault and flags
 * fields. initTableDef builds a single static TableDefinition describing the columns and two
 * indexes, and GetTableDefinition hands that shared definition to the base class. The nested
 * Columns objects are created against the same definition. InitializeColumns binds each private
 * field by reference to its column, so values read and written through the mapper land directly in
 * the fields.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class filetypeextension : DataObject
    {
        private long _filetypenum;
        /// <summary>
        /// Starts from the shared default string constant rather than the type's own default.
        /// </summary>
        private string _extension = Default.ONBASE_DEFAULT_STRING;
        private long _isdefault;
        private long _flags;

        /// <summary>
        /// Has no initializer; TableName fills it on first read.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Returns the static definition, so every instance shares one column and index layout.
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
                // Passes the backing field by reference together with the column name, leaving the
                // comparison and change handling to the base class's setFieldIfDifferent.
                this.setFieldIfDifferent(ref _filetypenum, value, "filetypenum");
            }
        }
        
        public string extension
        {
            get
            {
                return _extension;
            }
            set
            {
                this.setFieldIfDifferent(ref _extension, value, "extension");
            }
        }
        
        public long isdefault
        {
            get
            {
                return _isdefault;
            }
            set
            {
                this.setFieldIfDifferent(ref _isdefault, value, "isdefault");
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
                    // typeof(...).Name yields "filetypeextension", the same string initTableDef
                    // passes as the table name, so the two agree only while the class keeps that
                    // name.
                    _tableName = typeof(filetypeextension).Name;
                }
                
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so the mapper's ref calls read and write this
            // object's own fields, in the same order as the column definitions.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _extension, Columns.EXTENSION);
                objectMapper.MapColumn(ref _isdefault, Columns.ISDEFAULT);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// Left empty: no column is marked primary or identity and each MaxNumKey is 0, so there is
        /// no generated key to assign.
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
            /// <summary>
            /// Reads the outer class's static _tableDef; touching it runs the outer static
            /// initializer first, so initTableDef has already built the definition.
            /// </summary>
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            public static readonly CharColumn EXTENSION = DatabaseColumn.Create<CharColumn>("extension", _tableDef);
            public static readonly IntegerColumn ISDEFAULT = DatabaseColumn.Create<IntegerColumn>("isdefault", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists every column in the same order as colDefs.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {FILETYPENUM, EXTENSION, ISDEFAULT, FLAGS});
        }
        
        /// <summary>
        /// Plain string copies of the column names, usable where a compile-time constant is
        /// required.
        /// </summary>
        public static class ColumnNames
        {
            public const string FILETYPENUM = "filetypenum";
            public const string EXTENSION = "extension";
            public const string ISDEFAULT = "isdefault";
            public const string FLAGS = "flags";
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[4];
            colDefs[0] = new ColumnDefinition("filetypenum", DataType.Integer);
            // Names the backing field as a string, so renaming the field needs this literal
            // changed too.
            colDefs[0].Property = "_filetypenum";
            colDefs[0].IsPrimary = false;
            colDefs[0].IsIdentity = false;
            colDefs[0].MaxNumKey = 0;

            // Fixed width of 20 characters for the extension text.
            colDefs[1] = new ColumnDefinition("extension", DataType.Char, 20);
            colDefs[1].Property = "_extension";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;

            colDefs[2] = new ColumnDefinition("isdefault", DataType.Integer);
            colDefs[2].Property = "_isdefault";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;

            colDefs[3] = new ColumnDefinition("flags", DataType.Integer);
            colDefs[3].Property = "_flags";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;


            IndexDefinition[] indexDefs = new IndexDefinition[2];
            // Index 1 covers filetypenum alone; index 2 is composite on extension then isdefault,
            // so lookups by extension can use its leading column.
            indexDefs[0] = new IndexDefinition("filetypeextension1", new ColumnDefinition[] {colDefs[0]}, DbSpace.LargeRow);
            indexDefs[1] = new IndexDefinition("filetypeextension2", new ColumnDefinition[] {colDefs[1], colDefs[2]}, DbSpace.LargeRow);


            // The table name literal must stay equal to TableName and to the names the other
            // classes' lookups use; the same pattern holds for the column literals above.
            return new TableDefinition("filetypeextension", colDefs, indexDefs, DbSpace.LargeRow, typeof(filetypeextension), "dranerel");
        }

        public filetypeextension() : base()
        {}
        
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
    }
}
