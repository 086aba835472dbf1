/*
 * Maps one row of the ofkeywordmapping table onto the Meldanix.Data layer; each row links an
 * ofenvelopetypenum and a keytypenum to an offieldname and a flags value. initTableDef builds the
 * schema once into a static definition, which GetTableDefinition returns and the nested Columns
 * fields are created against. Setters pass changes through setFieldIfDifferent, while
 * InitializeColumns binds the raw fields to the columns for the mapper. ofmappingnum is the
 * primary key and has a unique index. SetMaxnumKey fills it from KeyGenerator only while it is
 * still zero, so a new row gets a key and an existing row keeps its own.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class ofkeywordmapping : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Each field is created against the outer _tableDef. Reading that field triggers the
            /// outer static initializer, so declaring Columns above _tableDef does not leave these
            /// columns with a null definition.
            /// </summary>
            public static readonly IntegerColumn OFMAPPINGNUM = DatabaseColumn.Create<IntegerColumn>("ofmappingnum", _tableDef);

            public static readonly IntegerColumn OFENVELOPETYPENUM = DatabaseColumn.Create<IntegerColumn>("ofenvelopetypenum", _tableDef);

            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);

            public static readonly CharColumn OFFIELDNAME = DatabaseColumn.Create<CharColumn>("offieldname", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { OFMAPPINGNUM, OFENVELOPETYPENUM, KEYTYPENUM, OFFIELDNAME, FLAGS });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Plain string copies of the names used in Columns and in initTableDef; all three
            /// places must be edited together when a column is renamed.
            /// </summary>
            public const string OFMAPPINGNUM = "ofmappingnum";

            public const string OFENVELOPETYPENUM = "ofenvelopetypenum";

            public const string KEYTYPENUM = "keytypenum";

            public const string OFFIELDNAME = "offieldname";

            public const string FLAGS = "flags";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private long _ofmappingnum;
        private long _ofenvelopetypenum;
        private long _keytypenum;
        /// <summary>
        /// Starts at the shared default string from Default rather than null, so a new object
        /// already carries a value for offieldname.
        /// </summary>
        private string _offieldname = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long ofmappingnum
        {
            get { return _ofmappingnum; }
            set { setFieldIfDifferent(ref _ofmappingnum, value, "ofmappingnum"); }
        }

        public long ofenvelopetypenum
        {
            get { return _ofenvelopetypenum; }
            set { setFieldIfDifferent(ref _ofenvelopetypenum, value, "ofenvelopetypenum"); }
        }

        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
        }

        public string offieldname
        {
            get { return _offieldname; }
            set { setFieldIfDifferent(ref _offieldname, value, "offieldname"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ofkeywordmapping).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Fields go to the mapper by reference, so values loaded this way bypass the
                // property setters.
                objectMapper.MapColumn(ref _ofmappingnum, Columns.OFMAPPINGNUM);
                objectMapper.MapColumn(ref _ofenvelopetypenum, Columns.OFENVELOPETYPENUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _offieldname, Columns.OFFIELDNAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new object starts with zero, so zero means no key has been assigned yet. For
            // example, an object loaded with ofmappingnum 17 returns here untouched, while a fresh
            // object goes on to draw a key.
            if (this.ofmappingnum != 0) return;
            // Assigned through the property, so the new key is recorded through
            // setFieldIfDifferent like any other change; dataSourceName is handed to the generator
            // unchanged.
            this.ofmappingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OFMappingNum);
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
            // The column order here fixes the positions that the index array refers to. The
            // primary column sits at position 0, and offieldname is declared with length 100.
            ColumnDefinition[] _columnDefs = new ColumnDefinition[]
            {
                new ColumnDefinition("ofmappingnum", DataType.Integer) { Property = "_ofmappingnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 286, },
                new ColumnDefinition("ofenvelopetypenum", DataType.Integer) { Property = "_ofenvelopetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                new ColumnDefinition("offieldname", DataType.White, 100) { Property = "_offieldname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
            };
            IndexDefinition[] _indexDefs = new IndexDefinition[]
            {
                new IndexDefinition("ofkeywordmapping1", new ColumnDefinition[] { _columnDefs[0], }, DbSpace.idx) { IsUnique = true, },
            };
            return new TableDefinition("ofkeywordmapping", _columnDefs, _indexDefs, DbSpace.idx, typeof(ofkeywordmapping), "dranerel");
        }
    }
}
