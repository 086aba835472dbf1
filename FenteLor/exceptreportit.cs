/*
 * Holds one row of the exceptreportit table as a DataObject, with a static table definition built
 * once per type and typed column objects that the mapper uses. Each property setter passes its
 * change to setFieldIfDifferent along with the column's name, while InitializeColumns binds each
 * backing field by reference to its Columns entry. The key is the pair itemtypenum and reportnum,
 * and nothing here generates either value.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
using Meldanix.Logging;

namespace FenteLor
{
    
    [Serializable]
    public sealed class exceptreportit : DataObject
    {

        /// <summary>
        /// Together with _reportnum this forms the primary key; both start at 0, the Int64 default,
        /// until a caller sets them or a row is loaded.
        /// </summary>
        private Int64 _itemtypenum;
        private Int64 _reportnum;
        private Int64 _tickdays;
        private Int64 _waitdays;
        private Int64 _numberdocs;
        /// <summary>
        /// Starts at the shared default string from Default rather than at null, the language
        /// default for a string field.
        /// </summary>
        private string _keyvaluechar = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Built by initTableDef during type initialization, before any instance exists; the nested
        /// Columns class reads this field, and touching Columns first still runs this initializer
        /// before its own.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public Int64 itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                // The name passed here is the same text as the column in initTableDef and
                // ColumnNames, so a rename has to change all three together.
                this.setFieldIfDifferent<Int64>(ref _itemtypenum, value, "itemtypenum");
            }
        }

        public Int64 reportnum
        {
            get
            {
                return _reportnum;
            }
            set
            {
                this.setFieldIfDifferent<Int64>(ref _reportnum, value, "reportnum");
            }
        }

        public Int64 tickdays
        {
            get
            {
                return _tickdays;
            }
            set
            {
                this.setFieldIfDifferent<Int64>(ref _tickdays, value, "tickdays");
            }
        }

        public Int64 waitdays
        {
            get
            {
                return _waitdays;
            }
            set
            {
                this.setFieldIfDifferent<Int64>(ref _waitdays, value, "waitdays");
            }
        }

        public Int64 numberdocs
        {
            get
            {
                return _numberdocs;
            }
            set
            {
                this.setFieldIfDifferent<Int64>(ref _numberdocs, value, "numberdocs");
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
                this.setFieldIfDifferent<string>(ref _keyvaluechar, value, "keyvaluechar");
            }
        }

        public static string TableName
        {
            get
            {
                // Filled once, lazily, with the class name, which equals the table name literal in
                // initTableDef; renaming the class would change this value but not that literal.
                if (_tableName == null)
                {
                    _tableName = typeof(exceptreportit).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives the backing fields by reference, not the properties, so values
            // it places in them do not pass through setFieldIfDifferent.
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._reportnum, Columns.REPORTNUM);
                objectMapper.MapColumn(ref this._tickdays, Columns.TICKDAYS);
                objectMapper.MapColumn(ref this._waitdays, Columns.WAITDAYS);
                objectMapper.MapColumn(ref this._numberdocs, Columns.NUMBERDOCS);
                objectMapper.MapColumn(ref this._keyvaluechar, Columns.KEYVALUECHAR);
            });
        }

        /// <summary>
        /// Empty: no key is generated for this type, so itemtypenum and reportnum keep whatever the
        /// caller or a loaded row gave them, 0 included.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        internal static TableDefinition initTableDef()
        {
            // Two primary key columns, no identity columns, every MaxNumKey 0 and no secondary
            // indexes; each Property names the backing field that InitializeColumns maps.
            return new TableDefinition("exceptreportit", new ColumnDefinition[]{
                                                    new ColumnDefinition("itemtypenum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_itemtypenum"},
                                                    new ColumnDefinition("reportnum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_reportnum"},
                                                    new ColumnDefinition("tickdays", DataType.Int){IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_tickdays"},
                                                    new ColumnDefinition("waitdays", DataType.Int){IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_waitdays"},
                                                    new ColumnDefinition("numberdocs", DataType.Int){IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_numberdocs"},
                                                    new ColumnDefinition("keyvaluechar", DataType.Char, 250){IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_keyvaluechar"},
                                                }        , new IndexDefinition[]{
                                                }        , DbSpace.Auto, typeof(exceptreportit), @"dranerel");
        }
        public exceptreportit()
        {
        }
        /// <summary>
        /// Typed column objects, each created against _tableDef for use in mapping and queries; All
        /// gathers the six in the order initTableDef declares them.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn REPORTNUM = DatabaseColumn.Create<IntegerColumn>("reportnum", _tableDef);
            public static readonly IntegerColumn TICKDAYS = DatabaseColumn.Create<IntegerColumn>("tickdays", _tableDef);
            public static readonly IntegerColumn WAITDAYS = DatabaseColumn.Create<IntegerColumn>("waitdays", _tableDef);
            public static readonly IntegerColumn NUMBERDOCS = DatabaseColumn.Create<IntegerColumn>("numberdocs", _tableDef);
            public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(ITEMTYPENUM, REPORTNUM, TICKDAYS, WAITDAYS, NUMBERDOCS, KEYVALUECHAR);
        }
        /// <summary>
        /// The same names as compile-time constants, for places where a typed column object cannot
        /// be used, such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMTYPENUM = @"itemtypenum";
            public const string REPORTNUM = @"reportnum";
            public const string TICKDAYS = @"tickdays";
            public const string WAITDAYS = @"waitdays";
            public const string NUMBERDOCS = @"numberdocs";
            public const string KEYVALUECHAR = @"keyvaluechar";
        }
    }
}
