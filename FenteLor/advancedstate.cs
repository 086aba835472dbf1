/*
 * Maps one row of the advancedstate table to a serializable object holding nine Int64 values and
 * one text value. initTableDef builds one shared static TableDefinition with a three-part primary
 * key (statenum, usernum, keywordvalue) and a single index. The nested Columns class creates typed
 * handles against that definition, and InitializeColumns ties each backing field to its handle by
 * reference. Setters send every write through setFieldIfDifferent with the column name.
 * SetMaxnumKey does nothing here, so the key values are whatever the code filling the object sets.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
    [System.Serializable]
    public sealed class advancedstate : DataObject 
    {
        #region Columns
        /// <summary>
        /// Typed handles built against _tableDef. Reading any of them runs advancedstate's static
        /// initializer first, so initTableDef has already produced the definition they reference.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn PERCENTOFDOCS = DatabaseColumn.Create<IntegerColumn>("percentofdocs", _tableDef);
            public static readonly CharColumn KEYWORDVALUE = DatabaseColumn.Create<CharColumn>("keywordvalue", _tableDef);
            public static readonly IntegerColumn KEYOPERATOR = DatabaseColumn.Create<IntegerColumn>("keyoperator", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM2 = DatabaseColumn.Create<IntegerColumn>("keytypenum2", _tableDef);
            public static readonly IntegerColumn EXCEPTIONSTATENUM = DatabaseColumn.Create<IntegerColumn>("exceptionstatenum", _tableDef);

            /// <summary>
            /// Same ten columns in the same order as initTableDef and the mapping delegate. Adding
            /// a column means updating this list, ColumnNames, the delegate and the column array
            /// together.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                STATENUM,
                USERNUM,
                PERCENTOFDOCS,
                KEYWORDVALUE,
                KEYOPERATOR,
                KEYTYPENUM,
                ITEMTYPENUM,
                INSTITUTION,
                KEYTYPENUM2,
                EXCEPTIONSTATENUM
            });
        }

        /// <summary>
        /// Strings representing the names of the columns in the database table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are independent string literals. A rename must also be made in Columns and
            /// initTableDef, or the names will no longer match.
            /// </summary>
            public const string STATENUM = "statenum";
            public const string USERNUM = "usernum";
            public const string PERCENTOFDOCS = "percentofdocs";
            public const string KEYWORDVALUE = "keywordvalue";
            public const string KEYOPERATOR = "keyoperator";
            public const string KEYTYPENUM = "keytypenum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string INSTITUTION = "institution";
            public const string KEYTYPENUM2 = "keytypenum2";
            public const string EXCEPTIONSTATENUM = "exceptionstatenum";
        }
        #endregion
        
        #region Properties
        /// <summary>
        /// Returns the shared static definition, so all instances report the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        /// <summary>
        /// First of the three primary-key columns. No key generation fills it, so it stays 0 unless
        /// it is set explicitly or mapped from a row.
        /// </summary>
        public Int64 statenum
        {
            get {return _statenum;}
            set {setFieldIfDifferent(ref _statenum, value, "statenum");}
        }
        
        public Int64 usernum
        {
            get {return _usernum;}
            set {setFieldIfDifferent(ref _usernum, value, "usernum");}
        }
        
        public Int64 percentofdocs
        {
            get {return _percentofdocs;}
            set {setFieldIfDifferent(ref _percentofdocs, value, "percentofdocs");}
        }
        
        /// <summary>
        /// Also part of the primary key. It is declared as Char width 250 and starts from
        /// Default.ONBASE_DEFAULT_STRING rather than null.
        /// </summary>
        public string keywordvalue
        {
            get {return _keywordvalue;}
            set {setFieldIfDifferent(ref _keywordvalue, value, "keywordvalue");}
        }
        
        public Int64 keyoperator
        {
            get {return _keyoperator;}
            set {setFieldIfDifferent(ref _keyoperator, value, "keyoperator");}
        }
        
        public Int64 keytypenum
        {
            get {return _keytypenum;}
            set {setFieldIfDifferent(ref _keytypenum, value, "keytypenum");}
        }
        
        public Int64 itemtypenum
        {
            get {return _itemtypenum;}
            set {setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");}
        }
        
        public Int64 institution
        {
            get {return _institution;}
            set {setFieldIfDifferent(ref _institution, value, "institution");}
        }
        
        public Int64 keytypenum2
        {
            get {return _keytypenum2;}
            set {setFieldIfDifferent(ref _keytypenum2, value, "keytypenum2");}
        }
        
        public Int64 exceptionstatenum
        {
            get {return _exceptionstatenum;}
            set {setFieldIfDifferent(ref _exceptionstatenum, value, "exceptionstatenum");}
        }
        
        /// <summary>
        /// Gets the name of the database table associated with this object.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Cached on first read. typeof(advancedstate).Name yields "advancedstate",
                    // matching the literal passed to TableDefinition in initTableDef.
                    _tableName = typeof(advancedstate).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        #region Private member variables
        private Int64 _statenum;
        private Int64 _usernum;
        private Int64 _percentofdocs;
        /// <summary>
        /// keywordvalue is the only field with an explicit initializer. The Int64 fields, including
        /// the key parts statenum and usernum, start at 0.
        /// </summary>
        private string _keywordvalue = Default.ONBASE_DEFAULT_STRING;
        private Int64 _keyoperator;
        private Int64 _keytypenum;
        private Int64 _itemtypenum;
        private Int64 _institution;
        private Int64 _keytypenum2;
        private Int64 _exceptionstatenum;
        #endregion

        [System.NonSerialized()] 
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;

        #region Instance Constructors
        public advancedstate()
        {
        }
        #endregion

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance, so MapColumn receives references to this
            // object's own fields, each paired with the handle of the same name.
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _statenum, advancedstate.Columns.STATENUM);
                    objectMapper.MapColumn(ref _usernum, advancedstate.Columns.USERNUM);
                    objectMapper.MapColumn(ref _percentofdocs, advancedstate.Columns.PERCENTOFDOCS);
                    objectMapper.MapColumn(ref _keywordvalue, advancedstate.Columns.KEYWORDVALUE);
                    objectMapper.MapColumn(ref _keyoperator, advancedstate.Columns.KEYOPERATOR);
                    objectMapper.MapColumn(ref _keytypenum, advancedstate.Columns.KEYTYPENUM);
                    objectMapper.MapColumn(ref _itemtypenum, advancedstate.Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _institution, advancedstate.Columns.INSTITUTION);
                    objectMapper.MapColumn(ref _keytypenum2, advancedstate.Columns.KEYTYPENUM2);
                    objectMapper.MapColumn(ref _exceptionstatenum, advancedstate.Columns.EXCEPTIONSTATENUM);
                }
                );
        }

        /// <summary>
        /// Empty: no key column is ever filled here. The three primary-key fields statenum, usernum
        /// and keywordvalue keep the values assigned by the caller or mapped from a row.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            // Returns false, so this type does not request non-standard key generation.
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] column = new[] {
                new ColumnDefinition("statenum", DataType.Integer) {
                    // statenum, usernum and keywordvalue are each flagged IsPrimary, forming a
                    // composite key. None of the columns is an identity, and all have MaxNumKey 0.
                    // For example, two rows with the same statenum and usernum differ only by
                    // keywordvalue.
                    Property = "_statenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("usernum", DataType.Integer) {
                    Property = "_usernum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("percentofdocs", DataType.Integer) {
                    Property = "_percentofdocs",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("keywordvalue", DataType.Char, 250) {
                    Property = "_keywordvalue",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("keyoperator", DataType.Integer) {
                    Property = "_keyoperator",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("keytypenum", DataType.Integer) {
                    Property = "_keytypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("itemtypenum", DataType.Integer) {
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("institution", DataType.Integer) {
                    Property = "_institution",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("keytypenum2", DataType.Integer) {
                    Property = "_keytypenum2",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("exceptionstatenum", DataType.Integer) {
                    Property = "_exceptionstatenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // The single index refers to column[0], which is statenum, by array position.
            // Reordering the column array above would move the index onto a different column.
            IndexDefinition[] index = new[] {
                new IndexDefinition("advancedstate1", new[] { column[0] }, DbSpace.Small)
            };
            // The table and its index are placed in DbSpace.Small, and the table name literal
            // matches TableName.
            return new TableDefinition("advancedstate", column, index, DbSpace.Small, typeof(advancedstate), "dranerel");
        }
    }
}
