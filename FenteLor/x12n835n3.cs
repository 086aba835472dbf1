/*
 * Maps one row of the x12n835n3 table to an object: batch, set and segment numbers, a loop id and
 * two address strings, each a property whose setter hands the field by reference to
 * setFieldIfDifferent. initTableDef builds the column and index definitions once, in the static
 * initializer, and GetTableDefinition returns that shared instance. The nested Columns class
 * creates typed column handles from the same definition. InitializeColumns then pairs each handle
 * with its backing field, so the mapper passed in can move values between columns and fields.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;


using FenteLor;

namespace FenteLor
{
    /// <summary>
    /// Marked Serializable, so the instance fields travel with the object; the static table
    /// definition does not, because static fields are never serialized.
    /// </summary>
    [Serializable]
    public sealed class x12n835n3 : DataObject
    {  
        /// <summary>
        /// Integer columns are held as long and start at 0 until set or mapped.
        /// </summary>
        private long _batchnum;
        private long _st835num;
        /// <summary>
        /// String fields start at the shared default string constant instead of the language
        /// default of null.
        /// </summary>
        private string _loopid = Default.ONBASE_DEFAULT_STRING;
        private long _segposition;
        private long _setposition;
        private string _n301address = Default.ONBASE_DEFAULT_STRING;
        private string _n302address = Default.ONBASE_DEFAULT_STRING;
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
        public string n301address
        {
            get { return _n301address; }
            set
            {
                setFieldIfDifferent(ref _n301address, value, nameof(n301address));
            }
        }
        public string n302address
        {
            get { return _n302address; }
            set
            {
                setFieldIfDifferent(ref _n302address, value, nameof(n302address));
            }
        }
        private static string _tableName;
        /// <summary>
        /// The first read stores typeof(x12n835n3).Name, which is "x12n835n3", the same text
        /// initTableDef passes to TableDefinition; later reads return the stored string. Renaming
        /// the class changes this value but not the one in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(x12n835n3).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Typed handles looked up by name in _tableDef; each name must match a ColumnDefinition
        /// name in initTableDef, and All lists them in the same order as colDefs.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);
            public static readonly CharColumn LOOPID = DatabaseColumn.Create<CharColumn>("loopid", _tableDef);
            public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);
            public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);
            public static readonly CharColumn N301ADDRESS = DatabaseColumn.Create<CharColumn>("n301address", _tableDef);
            public static readonly CharColumn N302ADDRESS = DatabaseColumn.Create<CharColumn>("n302address", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BATCHNUM, ST835NUM, LOOPID, SEGPOSITION, SETPOSITION, N301ADDRESS, N302ADDRESS });
        }
        /// <summary>
        /// Compile-time constants holding the same strings as Columns, usable where a constant is
        /// required such as attribute arguments or switch cases; change both together when a column
        /// changes.
        /// </summary>
        public static class ColumnNames
        {
            public const string BATCHNUM = "batchnum";
            public const string ST835NUM = "st835num";
            public const string LOOPID = "loopid";
            public const string SEGPOSITION = "segposition";
            public const string SETPOSITION = "setposition";
            public const string N301ADDRESS = "n301address";
            public const string N302ADDRESS = "n302address";
        }
        /// <summary>
        /// The lambda takes each field by reference, so the mapper reads and writes this instance's
        /// fields directly. Each field's type matches its handle: long with IntegerColumn, string
        /// with CharColumn.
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
                objectMapper.MapColumn(ref _n301address, Columns.N301ADDRESS);
                objectMapper.MapColumn(ref _n302address, Columns.N302ADDRESS);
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
            // Char lengths are 5 for loopid and 55 for each address; the Property strings name the
            // private backing fields, not the public properties.
            ColumnDefinition[] colDefs = new ColumnDefinition[] {
                new ColumnDefinition("batchnum", DataType.Integer) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("st835num", DataType.Integer) { Property = "_st835num", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("loopid", DataType.Char, 5) { Property = "_loopid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("segposition", DataType.Integer) { Property = "_segposition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("setposition", DataType.Integer) { Property = "_setposition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("n301address", DataType.Char, 55) { Property = "_n301address", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                , new ColumnDefinition("n302address", DataType.Char, 55) { Property = "_n302address", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // The one index, x12n835n31, covers colDefs[1], which is st835num. It is picked by
            // position, so inserting or reordering entries above would move the index to another
            // column.
            IndexDefinition[] indDefs = new IndexDefinition[] { new IndexDefinition("x12n835n31", new ColumnDefinition[] { colDefs[1] }, Meldanix.Data.DbSpace.UserDefined) };
            return new TableDefinition("x12n835n3", colDefs, indDefs, Meldanix.Data.DbSpace.UserDefined, typeof(x12n835n3), "dranerel");
        }
    } // End of class
} // End of namespace
