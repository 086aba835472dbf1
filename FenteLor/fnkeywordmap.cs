/*
 * Maps a row of the fnkeywordmap table: a key type number, a character value of up to 250
 * characters, and integer datatype and flags fields. initTableDef builds one static
 * TableDefinition with a single index on keytypenum. The nested Columns objects are created
 * against that definition, and InitializeColumns binds the four private fields to those columns by
 * reference. Each property setter passes its field and column name to setFieldIfDifferent. No key
 * is generated for the row, since SetMaxnumKey is empty and no column is primary.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class fnkeywordmap : DataObject
    {
        private long _keytypenum;
        /// <summary>
        /// Starts from the shared default string constant rather than null.
        /// </summary>
        private string _keyvaluechar = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Stored as a plain integer; the code here gives no meaning to its values.
        /// </summary>
        private long _datatype;
        private long _flags;

        private static string _tableName;
        
        /// <summary>
        /// Returns the shared static definition, the same object the Columns fields were built
        /// against.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                this.setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
            }
        }
        
        public string keyvaluechar
        {
            get
            {
                return _keyvaluechar;
            }
            set
            {
                // The column name string must match the literal in ColumnNames and initTableDef,
                // or the change is reported under a different name.
                this.setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar");
            }
        }
        
        public long datatype
        {
            get
            {
                return _datatype;
            }
            set
            {
                this.setFieldIfDifferent(ref _datatype, value, "datatype");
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
                    // Yields "fnkeywordmap", equal to the table name passed in initTableDef.
                    _tableName = typeof(fnkeywordmap).Name;
                }
                
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each ref call binds one field in place; the four calls follow the colDefs order.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref _datatype, Columns.DATATYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// Nothing to set: all MaxNumKey values are 0 and no column is primary or identity.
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
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            /// <summary>
            /// Built against _tableDef, so the outer static initializer has run before this line
            /// executes.
            /// </summary>
            public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
            public static readonly IntegerColumn DATATYPE = DatabaseColumn.Create<IntegerColumn>("datatype", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the four columns in colDefs order; a new column needs adding to colDefs,
            /// Columns, ColumnNames and the map action together.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {KEYTYPENUM, KEYVALUECHAR, DATATYPE, FLAGS});
        }
        
        public static class ColumnNames
        {
            public const string KEYTYPENUM = "keytypenum";
            public const string KEYVALUECHAR = "keyvaluechar";
            public const string DATATYPE = "datatype";
            public const string FLAGS = "flags";
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[4];
            colDefs[0] = new ColumnDefinition("keytypenum", DataType.Integer);
            // The backing field's name as a string, kept equal to the declared field.
            colDefs[0].Property = "_keytypenum";
            colDefs[0].IsPrimary = false;
            colDefs[0].IsIdentity = false;
            colDefs[0].MaxNumKey = 0;

            // The widest text column here, at 250 characters.
            colDefs[1] = new ColumnDefinition("keyvaluechar", DataType.Char, 250);
            colDefs[1].Property = "_keyvaluechar";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;

            colDefs[2] = new ColumnDefinition("datatype", DataType.Integer);
            colDefs[2].Property = "_datatype";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;

            colDefs[3] = new ColumnDefinition("flags", DataType.Integer);
            colDefs[3].Property = "_flags";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;


            IndexDefinition[] indexDefs = new IndexDefinition[1];
            // Only keytypenum is indexed; searches by keyvaluechar have no index defined here.
            indexDefs[0] = new IndexDefinition("fnkeywordmap1", new ColumnDefinition[] {colDefs[0]}, DbSpace.LargeRow);


            return new TableDefinition("fnkeywordmap", colDefs, indexDefs, DbSpace.LargeRow, typeof(fnkeywordmap), "dranerel");
        }

        public fnkeywordmap() : base()
        {}
        
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
    }
}
