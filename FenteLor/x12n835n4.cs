/*
 * Maps one row of the x12n835n4 table to an object: batch, set and segment numbers, a loop id, and
 * city, state, zip, country and country subdivision codes. Each is a property whose setter hands
 * its field by reference to setFieldIfDifferent. initTableDef builds the column and index
 * definitions once, in the static initializer, and GetTableDefinition returns that shared
 * instance. The nested Columns class creates typed handles from that definition. InitializeColumns
 * pairs each handle with its backing field, so the mapper passed in can copy values between
 * columns and fields.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;


using FenteLor;

namespace FenteLor
{
    /// <summary>
    /// Marked Serializable, so the ten instance fields travel with the object; the static table
    /// definition does not, because static fields are never serialized.
    /// </summary>
    [Serializable]
    public sealed class x12n835n4 : DataObject
    {  
        /// <summary>
        /// The three integer columns are held as long and start at 0 until set or mapped.
        /// </summary>
        private long _batchnum;
        private long _st835num;
        private string _loopid = Default.ONBASE_DEFAULT_STRING;
        private long _segposition;
        private long _setposition;
        /// <summary>
        /// The five location strings, like loopid, start at the shared default string constant
        /// instead of null.
        /// </summary>
        private string _n401city = Default.ONBASE_DEFAULT_STRING;
        private string _n402statecode = Default.ONBASE_DEFAULT_STRING;
        private string _n403zipcode = Default.ONBASE_DEFAULT_STRING;
        private string _n404countrycode = Default.ONBASE_DEFAULT_STRING;
        private string _n407countrysubcode = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Filled by initTableDef when the type is first used. Columns reads this field from its
        /// nested class, which runs this type's static initializer first, so those handles never
        /// see it unset.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Every instance returns the same cached definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public long batchnum
        {
            get { return _batchnum; }
            set
            {
                // Each setter passes its field by reference and its own name from nameof, so
                // renaming a property also renames the name passed along.
                setFieldIfDifferent(ref _batchnum, value, nameof(batchnum));
            }
        }
        public long st835num
        {
            get { return _st835num; }
            set
            {
                setFieldIfDifferent(ref _st835num, value, nameof(st835num));
            }
        }
        public string loopid
        {
            get { return _loopid; }
            set
            {
                setFieldIfDifferent(ref _loopid, value, nameof(loopid));
            }
        }
        public long segposition
        {
            get { return _segposition; }
            set
            {
                setFieldIfDifferent(ref _segposition, value, nameof(segposition));
            }
        }
        public long setposition
        {
            get { return _setposition; }
            set
            {
                setFieldIfDifferent(ref _setposition, value, nameof(setposition));
            }
        }
        public string n401city
        {
            get { return _n401city; }
            set
            {
                setFieldIfDifferent(ref _n401city, value, nameof(n401city));
            }
        }
        public string n402statecode
        {
            get { return _n402statecode; }
            set
            {
                setFieldIfDifferent(ref _n402statecode, value, nameof(n402statecode));
            }
        }
        public string n403zipcode
        {
            get { return _n403zipcode; }
            set
            {
                setFieldIfDifferent(ref _n403zipcode, value, nameof(n403zipcode));
            }
        }
        public string n404countrycode
        {
            get { return _n404countrycode; }
            set
            {
                setFieldIfDifferent(ref _n404countrycode, value, nameof(n404countrycode));
            }
        }
        public string n407countrysubcode
        {
            get { return _n407countrysubcode; }
            set
            {
                setFieldIfDifferent(ref _n407countrysubcode, value, nameof(n407countrysubcode));
            }
        }
        private static string _tableName;
        /// <summary>
        /// The first read stores typeof(x12n835n4).Name, which is "x12n835n4", the same text
        /// initTableDef passes to TableDefinition; later reads return the stored string. Renaming
        /// the class changes this value but not the table name in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(x12n835n4).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Typed handles looked up by name in _tableDef; each name must match a ColumnDefinition
        /// name in initTableDef. All lists the ten handles in the same order as colDefs.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);
            public static readonly CharColumn LOOPID = DatabaseColumn.Create<CharColumn>("loopid", _tableDef);
            public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);
            public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);
            public static readonly CharColumn N401CITY = DatabaseColumn.Create<CharColumn>("n401city", _tableDef);
            public static readonly CharColumn N402STATECODE = DatabaseColumn.Create<CharColumn>("n402statecode", _tableDef);
            public static readonly CharColumn N403ZIPCODE = DatabaseColumn.Create<CharColumn>("n403zipcode", _tableDef);
            public static readonly CharColumn N404COUNTRYCODE = DatabaseColumn.Create<CharColumn>("n404countrycode", _tableDef);
            public static readonly CharColumn N407COUNTRYSUBCODE = DatabaseColumn.Create<CharColumn>("n407countrysubcode", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BATCHNUM, ST835NUM, LOOPID, SEGPOSITION, SETPOSITION, N401CITY, N402STATECODE, N403ZIPCODE, N404COUNTRYCODE, N407COUNTRYSUBCODE });
        }
        /// <summary>
        /// Compile-time constants holding the same strings as Columns, for places that need a
        /// constant such as attribute arguments or switch cases; change both together when a column
        /// is added or renamed.
        /// </summary>
        public static class ColumnNames
        {
            public const string BATCHNUM = "batchnum";
            public const string ST835NUM = "st835num";
            public const string LOOPID = "loopid";
            public const string SEGPOSITION = "segposition";
            public const string SETPOSITION = "setposition";
            public const string N401CITY = "n401city";
            public const string N402STATECODE = "n402statecode";
            public const string N403ZIPCODE = "n403zipcode";
            public const string N404COUNTRYCODE = "n404countrycode";
            public const string N407COUNTRYSUBCODE = "n407countrysubcode";
        }
        /// <summary>
        /// The lambda takes each field by reference, so the mapper reads and writes this instance's
        /// fields directly. Each field's type matches its handle: long with IntegerColumn, string
        /// with CharColumn. A new column needs a field, a handle and a line here.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
                objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
                objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
                objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
                objectMapper.MapColumn(ref _n401city, Columns.N401CITY);
                objectMapper.MapColumn(ref _n402statecode, Columns.N402STATECODE);
                objectMapper.MapColumn(ref _n403zipcode, Columns.N403ZIPCODE);
                objectMapper.MapColumn(ref _n404countrycode, Columns.N404COUNTRYCODE);
                objectMapper.MapColumn(ref _n407countrysubcode, Columns.N407COUNTRYSUBCODE);
            });
        }
        /// <summary>
        /// The body is empty; no column in initTableDef is flagged primary or identity, and every
        /// MaxNumKey is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration => false;
        internal static TableDefinition initTableDef()
        {
            // Char lengths: loopid 5, city 30, state code 2, zip code 15, and country and country
            // subdivision codes 3 each. The Property strings name the private backing fields, not
            // the public properties, so renaming a field means changing its string here too.
            ColumnDefinition[] colDefs = new ColumnDefinition[] {
                new ColumnDefinition("batchnum", DataType.Integer) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("st835num", DataType.Integer) { Property = "_st835num", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("loopid", DataType.Char, 5) { Property = "_loopid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("segposition", DataType.Integer) { Property = "_segposition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("setposition", DataType.Integer) { Property = "_setposition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("n401city", DataType.Char, 30) { Property = "_n401city", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("n402statecode", DataType.Char, 2) { Property = "_n402statecode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("n403zipcode", DataType.Char, 15) { Property = "_n403zipcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("n404countrycode", DataType.Char, 3) { Property = "_n404countrycode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("n407countrysubcode", DataType.Char, 3) { Property = "_n407countrysubcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // Two single-column indexes, chosen by array position: x12n835n41 on colDefs[1], which
            // is st835num, and x12n835n42 on colDefs[0], which is batchnum. Inserting or
            // reordering column definitions above would move both indexes onto other columns
            // without any error.
            IndexDefinition[] indDefs = new IndexDefinition[] { new IndexDefinition("x12n835n41", new ColumnDefinition[] { colDefs[1] }, Meldanix.Data.DbSpace.UserDefined)
                , new IndexDefinition("x12n835n42", new ColumnDefinition[] { colDefs[0] }, Meldanix.Data.DbSpace.UserDefined) };
            // The table name and type passed here must agree with TableName and the class itself.
            return new TableDefinition("x12n835n4", colDefs, indDefs, Meldanix.Data.DbSpace.UserDefined, typeof(x12n835n4), "dranerel");
        }
    } // End of class
} // End of namespace
