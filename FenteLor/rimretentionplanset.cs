/*
 * Maps one row of the rimretentionplanset table to an object holding a long key, a name, a
 * description and a flags value. A static table definition built once by initTableDef supplies
 * column types, sizes, the primary key and a unique index, and the typed column objects in Columns
 * are created against that same definition. InitializeColumns ties each backing field to its
 * column object. Each property setter hands its value and column name to setFieldIfDifferent.
 * SetMaxnumKey fills in a generated key only while the key is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed class rimretentionplanset : DataObject
    {
        /// <summary>
        /// Returns the one static definition shared by every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        long _rimretplansetnum;
        public long rimretplansetnum { 
            get { return _rimretplansetnum; }
            set { setFieldIfDifferent(ref _rimretplansetnum, value, ColumnNames.RIMRETPLANSETNUM); }
        }
        /// <summary>
        /// Name and description start from the shared default string constant rather than the
        /// language default for string fields.
        /// </summary>
        string _rimretplansetname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string rimretplansetname { 
            get { return _rimretplansetname; }
            set { setFieldIfDifferent(ref _rimretplansetname, value, ColumnNames.RIMRETPLANSETNAME); }
        }
        string _retentionplandesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string retentionplandesc { 
            get { return _retentionplandesc; }
            set { setFieldIfDifferent(ref _retentionplandesc, value, ColumnNames.RETENTIONPLANDESC); }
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
            /// Reading rimretentionplanset._tableDef here runs the outer class's static
            /// initialization first, so initTableDef has already built the definition these columns
            /// are created against.
            /// </summary>
            public static readonly IntegerColumn RIMRETPLANSETNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.RIMRETPLANSETNUM, rimretentionplanset._tableDef);
            public static readonly CharColumn RIMRETPLANSETNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.RIMRETPLANSETNAME, rimretentionplanset._tableDef);
            public static readonly CharColumn RETENTIONPLANDESC = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.RETENTIONPLANDESC, rimretentionplanset._tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, rimretentionplanset._tableDef);
            /// <summary>
            /// All lists the four columns in the same order as the column definitions and the map
            /// action.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { RIMRETPLANSETNUM, RIMRETPLANSETNAME, RETENTIONPLANDESC, FLAGS });
        }

        public static class ColumnNames
        {
	        public const string RIMRETPLANSETNUM = "rimretplansetnum";
	        public const string RIMRETPLANSETNAME = "rimretplansetname";
	        public const string RETENTIONPLANDESC = "retentionplandesc";
	        public const string FLAGS = "flags";
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        public static string TableName
        {
            get 
            { 
                // Filled on first read from the class name, which gives "rimretentionplanset", the
                // same text passed as the table name to TableDefinition.
                if (null == _tableName)
                {
                    _tableName = typeof(rimretentionplanset).Name;
                }
                
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each backing field is passed by ref, so the mapper works on the fields directly and
            // does not go through the property setters.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _rimretplansetnum, Columns.RIMRETPLANSETNUM);
                objectMapper.MapColumn(ref _rimretplansetname, Columns.RIMRETPLANSETNAME);
                objectMapper.MapColumn(ref _retentionplandesc, Columns.RETENTIONPLANDESC);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        public rimretentionplanset()
        {
        }
        
        // Set Maximum Key Field initial value
        public override void SetMaxnumKey(string dataSourceName)
        {	
        	// A long field starts at zero, so only an object that has no key yet gets one; for
        	// example, an object whose key is already 12 keeps 12 and no key is generated. The new
        	// key is assigned through the property setter.
        	if( rimretplansetnum == 0 )
        	{
	            this.rimretplansetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.rimretplansetNum);
	        }
        }
        
        public override bool UseNonStandardKeyGeneration { get { return false; } }
          
        internal static TableDefinition initTableDef()
        {
            // The order of this array fixes the positions used below: columns[0] is the primary
            // key column.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                    new ColumnDefinition("rimretplansetnum", DataType.Integer) { Property = "_rimretplansetnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 544 },
                    new ColumnDefinition("rimretplansetname", DataType.Character, 100) { Property = "_rimretplansetname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("retentionplandesc", DataType.Character, 255) { Property = "_retentionplandesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                };
            // The unique index covers only the primary key column.
            return new TableDefinition(
                "rimretentionplanset",
                columns,
                new IndexDefinition[] {
                    new IndexDefinition("" + "rimretentionplanset1", new ColumnDefinition[] { columns[0] }, DbSpace.Data) { IsUnique = true},
                },
                DbSpace.Data,
                typeof(rimretentionplanset),
                "dranerel");
        }
    }
}
