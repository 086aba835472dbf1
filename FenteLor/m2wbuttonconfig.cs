/*
 * Maps one row of the m2wbuttonconfig table onto a DataObject with typed properties. Each row is
 * keyed by mwbuttonnum and points to a web part through webpartnum. The table definition built by
 * initTableDef is static, so every instance and the Columns handles share it. InitializeColumns
 * binds each column to its backing field so the data layer can load and save rows. The property
 * setters hand each write to the base class. SetMaxnumKey fills the primary key from the legacy
 * key generator only while it is still 0.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class m2wbuttonconfig : DataObject
    {
        /// <summary>
        /// Built once for the type when its static fields initialize, and never rebuilt.
        /// GetTableDefinition and every Columns handle refer to this one instance, so initTableDef
        /// must not depend on any instance state.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Typed column handles for building queries. Each handle reads _tableDef, and reading that
        /// static field makes the outer type's initializer run first, so the handles are always
        /// created against the finished definition. All holds the same eight columns in the order
        /// initTableDef declares them.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn MWBUTTONNUM = DatabaseColumn.Create<IntegerColumn>("mwbuttonnum", _tableDef);
            public static readonly IntegerColumn WEBPARTNUM = DatabaseColumn.Create<IntegerColumn>("webpartnum", _tableDef);
            public static readonly IntegerColumn IMAGEPOSITIONCODE = DatabaseColumn.Create<IntegerColumn>("imagepositioncode", _tableDef);
            public static readonly CharColumn TOOLTIP = DatabaseColumn.Create<CharColumn>("tooltip", _tableDef);
            public static readonly CharColumn BTNDISPLAYNAME = DatabaseColumn.Create<CharColumn>("btndisplayname", _tableDef);
            public static readonly CharColumn IMAGEURL = DatabaseColumn.Create<CharColumn>("imageurl", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                                                                          MWBUTTONNUM,WEBPARTNUM,IMAGEPOSITIONCODE,TOOLTIP,BTNDISPLAYNAME,IMAGEURL,SEQNUM,FLAGS
                                                                      });
        }
        /// <summary>
        /// These literal column names are passed to setFieldIfDifferent by the setters. The same
        /// strings appear again in Columns and initTableDef, so a rename must change all three
        /// places together.
        /// </summary>
        public static class ColumnNames
        {
            public const string MWBUTTONNUM = "mwbuttonnum";
            public const string WEBPARTNUM = "webpartnum";
            public const string IMAGEPOSITIONCODE = "imagepositioncode";
            public const string TOOLTIP = "tooltip";
            public const string BTNDISPLAYNAME = "btndisplayname";
            public const string IMAGEURL = "imageurl";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Returns the shared static definition, so every instance reports the same table, columns
        /// and indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Holds the primary key; 0 means no key has been assigned yet, and that is the value
        /// SetMaxnumKey tests.
        /// </summary>
        private long _mwbuttonnum = 0;
        /// <summary>
		/// Get/set the _mwbuttonnum value
		/// </summary>
		public long mwbuttonnum
        {
            get
            {
                return _mwbuttonnum;
            }
            set
            {
                // The write goes through the base class's setFieldIfDifferent with this column's
                // name instead of assigning the field directly. Values loaded through the mapping
                // in InitializeColumns reach the field by reference and do not pass through here.
                setFieldIfDifferent(ref _mwbuttonnum, value, ColumnNames.MWBUTTONNUM);
            }
        }
        private long _webpartnum = 0;
        /// <summary>
		/// Get/set the _webpartnum value
		/// </summary>
		public long webpartnum
        {
            get
            {
                return _webpartnum;
            }
            set
            {
                setFieldIfDifferent(ref _webpartnum, value, ColumnNames.WEBPARTNUM);
            }
        }
        private long _imagepositioncode = 0;
        /// <summary>
		/// Get/set the _imagepositioncode value
		/// </summary>
		public long imagepositioncode
        {
            get
            {
                return _imagepositioncode;
            }
            set
            {
                setFieldIfDifferent(ref _imagepositioncode, value, ColumnNames.IMAGEPOSITIONCODE);
            }
        }
        /// <summary>
        /// String fields start from the shared default string constant rather than null.
        /// initTableDef declares tooltip and imageurl as CHAR 255 and btndisplayname as CHAR 25,
        /// and these setters do not check the length of what is assigned.
        /// </summary>
        private string _tooltip = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
		/// Get/set the _tooltip value
		/// </summary>
		public string tooltip
        {
            get
            {
                return _tooltip;
            }
            set
            {
                setFieldIfDifferent(ref _tooltip, value, ColumnNames.TOOLTIP);
            }
        }
        private string _btndisplayname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
		/// Get/set the _btndisplayname value
		/// </summary>
		public string btndisplayname
        {
            get
            {
                return _btndisplayname;
            }
            set
            {
                setFieldIfDifferent(ref _btndisplayname, value, ColumnNames.BTNDISPLAYNAME);
            }
        }
        private string _imageurl = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
		/// Get/set the _imageurl value
		/// </summary>
		public string imageurl
        {
            get
            {
                return _imageurl;
            }
            set
            {
                setFieldIfDifferent(ref _imageurl, value, ColumnNames.IMAGEURL);
            }
        }
        private long _seqnum = 0;
        /// <summary>
		/// Get/set the _seqnum value
		/// </summary>
		public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM);
            }
        }
        private long _flags = 0;
        /// <summary>
		/// Get/set the _flags value
		/// </summary>
		public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }
        /// <summary>
        /// Computed on first read from the CLR type name and then cached. The type name equals the
        /// literal table name that initTableDef passes to TableDefinition; renaming the class would
        /// change this value but not the definition's name.
        /// </summary>
        private static string _tableName = null;
        /// <summary>
        /// Gets the listed table name. 
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(m2wbuttonconfig).Name;
                return _tableName;
            }
        }
        /// <summary>
        /// Registers a callback that binds each backing field by reference to its column, so the
        /// mapper reads into and writes from the fields directly. Every field declared in
        /// initTableDef appears here exactly once.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _mwbuttonnum, Columns.MWBUTTONNUM);
                objectMapper.MapColumn(ref _webpartnum, Columns.WEBPARTNUM);
                objectMapper.MapColumn(ref _imagepositioncode, Columns.IMAGEPOSITIONCODE);
                objectMapper.MapColumn(ref _tooltip, Columns.TOOLTIP);
                objectMapper.MapColumn(ref _btndisplayname, Columns.BTNDISPLAYNAME);
                objectMapper.MapColumn(ref _imageurl, Columns.IMAGEURL);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Generates a key only when mwbuttonnum is still 0. A new object holding 0 gets the next
        /// legacy key for this data source under LegacyKeys.MWButtonNum, while one already holding
        /// 42 keeps 42. The assignment uses the property setter, so it is recorded like any other
        /// change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (mwbuttonnum == 0)
            {
                mwbuttonnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MWButtonNum);
            }
        }

        /// <summary>
        /// Always false for this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Declares eight columns whose Property strings name the backing fields mapped in
        /// InitializeColumns. mwbuttonnum is the primary, non-identity key with a MaxNumKey of 500,
        /// and every other column has 0. It adds a unique index on the key and a non-unique index
        /// on webpartnum.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[8];
            columnDefinitions[0] = new ColumnDefinition("mwbuttonnum", DataType.INTEGER) { Property = "_mwbuttonnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 500 };
            columnDefinitions[1] = new ColumnDefinition("webpartnum", DataType.INTEGER) { Property = "_webpartnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[2] = new ColumnDefinition("imagepositioncode", DataType.INTEGER) { Property = "_imagepositioncode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[3] = new ColumnDefinition("tooltip", DataType.CHAR, 255) { Property = "_tooltip", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[4] = new ColumnDefinition("btndisplayname", DataType.CHAR, 25) { Property = "_btndisplayname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[5] = new ColumnDefinition("imageurl", DataType.CHAR, 255) { Property = "_imageurl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[6] = new ColumnDefinition("seqnum", DataType.INTEGER) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[7] = new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            IndexDefinition[] indexDefinitions = new IndexDefinition[2];
            indexDefinitions[0] = new IndexDefinition("m2wbuttonconfig1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.Default) { IsUnique = true };
            indexDefinitions[1] = new IndexDefinition("m2wbuttonconfig2", new ColumnDefinition[] { columnDefinitions[1] }, DbSpace.Default);
            return new TableDefinition("m2wbuttonconfig", columnDefinitions, indexDefinitions, DbSpace.Default, typeof(m2wbuttonconfig), "dranerel");
        }
    }
}
