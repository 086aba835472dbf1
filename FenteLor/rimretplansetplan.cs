/*
 * Maps one row of the rimretplansetplan table to an object whose property setters pass each new
 * value, with its column name, to setFieldIfDifferent. initTableDef builds the schema once into
 * the static _tableDef, GetTableDefinition hands that same definition to every instance, the
 * Columns fields resolve their names against it, and InitializeColumns binds each private field to
 * its column. The primary key is the pair rimretplansetnum and keytypenum, and this type generates
 * neither part. Two non-unique indexes cover rimretplansetnum with seqnum, and retentionplannum
 * alone.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed class rimretplansetplan : DataObject
    {
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        /// <summary>
        /// Starts at 0 and stays 0 until a caller sets it, because SetMaxnumKey in this type draws
        /// no key.
        /// </summary>
        long _rimretplansetnum;
        public long rimretplansetnum { 
            get { return _rimretplansetnum; }
            set { setFieldIfDifferent(ref _rimretplansetnum, value, ColumnNames.RIMRETPLANSETNUM); }
        }
        long _keytypenum;
        public long keytypenum { 
            // Together with rimretplansetnum this field forms the primary key. Both are plain
            // inputs that the caller must set before saving.
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, ColumnNames.KEYTYPENUM); }
        }
        /// <summary>
        /// initTableDef declares this column with length 250, so a longer string does not fit the
        /// column.
        /// </summary>
        string _keyvaluechar = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string keyvaluechar { 
            get { return _keyvaluechar; }
            set { setFieldIfDifferent(ref _keyvaluechar, value, ColumnNames.KEYVALUECHAR); }
        }
        long _retentionplannum;
        public long retentionplannum { 
            get { return _retentionplannum; }
            set { setFieldIfDifferent(ref _retentionplannum, value, ColumnNames.RETENTIONPLANNUM); }
        }
        /// <summary>
        /// seqnum is second in index rimretplansetplan1 after rimretplansetnum. That index is not
        /// unique, so it does not stop two rows from sharing the same pair.
        /// </summary>
        long _seqnum;
        public long seqnum { 
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
        }
        long _flags;
        public long flags { 
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }
        static string _tableName = null;

        public static class Columns
        {
            /// <summary>
            /// Each field reads rimretplansetplan._tableDef, so first touching Columns runs the
            /// outer type's static initializer. initTableDef must not use Columns, or these fields
            /// would be built while _tableDef is still null.
            /// </summary>
            public static readonly IntegerColumn RIMRETPLANSETNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.RIMRETPLANSETNUM, rimretplansetplan._tableDef);
            public static readonly IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, rimretplansetplan._tableDef);
            public static readonly CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.KEYVALUECHAR, rimretplansetplan._tableDef);
            public static readonly IntegerColumn RETENTIONPLANNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.RETENTIONPLANNUM, rimretplansetplan._tableDef);
            public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, rimretplansetplan._tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, rimretplansetplan._tableDef);
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { RIMRETPLANSETNUM, KEYTYPENUM, KEYVALUECHAR, RETENTIONPLANNUM, SEQNUM, FLAGS });
        }

        public static class ColumnNames
        {
	        public const string RIMRETPLANSETNUM = "rimretplansetnum";
	        public const string KEYTYPENUM = "keytypenum";
	        public const string KEYVALUECHAR = "keyvaluechar";
	        public const string RETENTIONPLANNUM = "retentionplannum";
	        public const string SEQNUM = "seqnum";
	        public const string FLAGS = "flags";
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Built on first read from the type name, which matches the table name string in
        /// initTableDef. Concurrent first reads each compute the same string.
        /// </summary>
        public static string TableName
        {
            get 
            { 
                if (null == _tableName)
                {
                    _tableName = typeof(rimretplansetplan).Name;
                }
                
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _rimretplansetnum, Columns.RIMRETPLANSETNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                // The mapping order follows the column definitions and the All list. Keep all
                // three in step when a column is added.
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref _retentionplannum, Columns.RETENTIONPLANNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        public rimretplansetplan()
        {
        }
        
        // Set Maximum Key Field initial value
        public override void SetMaxnumKey(string dataSourceName)
        {	
        }
        
        /// <summary>
        /// This returns false and SetMaxnumKey above is empty, so unlike rimretentionplanset no
        /// legacy key is drawn for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
          
        internal static TableDefinition initTableDef()
        {
            // The indexes below pick columns by position: columns[0] is rimretplansetnum,
            // columns[3] is retentionplannum and columns[4] is seqnum. Inserting a column shifts
            // these positions and so changes the indexes. Each Property string spells a private
            // field name, and each name string must equal its ColumnNames constant.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                    new ColumnDefinition("rimretplansetnum", DataType.Integer) { Property = "_rimretplansetnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("keyvaluechar", DataType.Character, 250) { Property = "_keyvaluechar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("retentionplannum", DataType.Integer) { Property = "_retentionplannum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                };
            // Neither index sets IsUnique, unlike rimretentionplanset1. The only uniqueness rule
            // declared for this table is the two-column primary key.
            return new TableDefinition(
                "rimretplansetplan",
                columns,
                new IndexDefinition[] {
                    new IndexDefinition("" + "rimretplansetplan1", new ColumnDefinition[] { columns[0], columns[4] }, DbSpace.Data),
                    new IndexDefinition("" + "rimretplansetplan2", new ColumnDefinition[] { columns[3] }, DbSpace.Data),
                },
                DbSpace.Data,
                typeof(rimretplansetplan),
                "dranerel");
        }
    }
}
