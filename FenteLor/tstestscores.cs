/*
 * Maps one row of the tstestscores table onto a Meldanix.Data object. A static table definition,
 * built once by initTableDef, lists thirteen columns and four indexes. The nested Columns class
 * turns each column name into a typed column object bound to that definition. InitializeColumns
 * links every backing field to its column object, so the mapper can read and write the fields by
 * reference. The public properties wrap those fields, and SetMaxnumKey fills the primary key from
 * the legacy key generator only while it is still zero.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{

    /// <summary>
    /// Sealed entity for one tstestscores row. Each persisted value lives in a private long or
    /// DateTime field, and mapping and setters both point at those fields rather than at the
    /// properties.
    /// </summary>
    [Serializable]
    public sealed class tstestscores : Meldanix.Data.DataObject
    {

        #region "Class and Table Definitions"

        /// <summary>
        /// Built once when the class is initialized and shared by every instance and by the nested
        /// Columns class. initTableDef must not touch Columns: Columns reads this field during its
        /// own static setup, and would see null while this initializer is still running.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();


        /// <summary>
        /// Returns the single shared definition, so every instance reports the same table, columns
        /// and indexes.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return (_tableDef);
        }
        #endregion
        #region "Private Properties"

        // The instance variables associated with the above properties.
        private long _tstestinstancenum;
        /// <summary>
        /// The remaining fields all default to zero in a new object. Only the primary key treats
        /// zero as meaning "not yet assigned".
        /// </summary>
        private long _tstestnum;
        private long _usernum;
        private long _tsscore;
        private long _tspassed;
        private long _totalquestions;
        /// <summary>
        /// Starts at the project's default date constant instead of DateTime.MinValue. A new,
        /// unsaved row therefore carries that constant until a real test time is set.
        /// </summary>
        private System.DateTime _testdatetime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _practicetest;
        private long _flags;
        private long _itemnum;
        private long _tscertnum;
        private long _rgdocid;
        private long _isactive;

        #endregion

        #region "Public Properties"


        /// <summary>
        /// Primary key of the row. SetMaxnumKey treats a value of 0 as unassigned and replaces it
        /// with a generated key.
        /// </summary>
        public long tstestinstancenum
        {
            get
            {
                return _tstestinstancenum;
            }
            set
            {
                // The name passed here is the same text as ColumnNames.TSTESTINSTANCENUM and the
                // ColumnDefinition name. Every setter below follows the same pattern, so a renamed
                // column must be renamed in all these places together.
                setFieldIfDifferent(ref _tstestinstancenum, value, "tstestinstancenum"); 
            }
        }

        public long tstestnum
        {
            get
            {
                return _tstestnum;
            }
            set
            {
                setFieldIfDifferent(ref _tstestnum, value, "tstestnum"); 
            }
        }

        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum"); 
            }
        }

        public long tsscore
        {
            get
            {
                return _tsscore;
            }
            set
            {
                setFieldIfDifferent(ref _tsscore, value, "tsscore"); 
            }
        }

        public long tspassed
        {
            get
            {
                return _tspassed;
            }
            set
            {
                setFieldIfDifferent(ref _tspassed, value, "tspassed"); 
            }
        }

        public long totalquestions
        {
            get
            {
                return _totalquestions;
            }
            set
            {
                setFieldIfDifferent(ref _totalquestions, value, "totalquestions"); 
            }
        }

        /// <summary>
        /// Mapped to the only DateTime column. Index tstestscores3 pairs it with tstestnum, for
        /// lookups by test and time.
        /// </summary>
        public System.DateTime testdatetime
        {
            get
            {
                return _testdatetime;
            }
            set
            {
                setFieldIfDifferent(ref _testdatetime, value, "testdatetime"); 
            }
        }

        public long practicetest
        {
            get
            {
                return _practicetest;
            }
            set
            {
                setFieldIfDifferent(ref _practicetest, value, "practicetest"); 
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
                setFieldIfDifferent(ref _flags, value, "flags"); 
            }
        }

        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum, value, "itemnum"); 
            }
        }

        public long tscertnum
        {
            get
            {
                return _tscertnum;
            }
            set
            {
                setFieldIfDifferent(ref _tscertnum, value, "tscertnum"); 
            }
        }

        public long rgdocid
        {
            get
            {
                return _rgdocid;
            }
            set
            {
                setFieldIfDifferent(ref _rgdocid, value, "rgdocid"); 
            }
        }

        public long isactive
        {
            get
            {
                return _isactive;
            }
            set
            {
                setFieldIfDifferent(ref _isactive, value, "isactive"); 
            }
        }


        /// <summary>
        /// Cached lazily on first read. If two threads race, both compute the same string, so the
        /// worst case is that the lookup runs twice.
        /// </summary>
        private static string _tableName = null;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Yields "tstestscores", which matches the table name given to TableDefinition
                    // in initTableDef. Renaming the class would change this value but not the
                    // definition.
                    _tableName = typeof(tstestscores).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region "DataObject Methods"

        /// <summary>
        /// Registers a callback rather than mapping at once. The lambda captures this instance's
        /// fields by reference, so the mapper can fill them on load and read them on save. Adding a
        /// column means adding a field, a property, a ColumnDefinition, a Columns entry, an All
        /// entry, a ColumnNames constant and a MapColumn call here.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _tstestinstancenum, Columns.TSTESTINSTANCENUM);
                objectMapper.MapColumn(ref _tstestnum, Columns.TSTESTNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _tsscore, Columns.TSSCORE);
                objectMapper.MapColumn(ref _tspassed, Columns.TSPASSED);
                objectMapper.MapColumn(ref _totalquestions, Columns.TOTALQUESTIONS);
                objectMapper.MapColumn(ref _testdatetime, Columns.TESTDATETIME);
                objectMapper.MapColumn(ref _practicetest, Columns.PRACTICETEST);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _tscertnum, Columns.TSCERTNUM);
                objectMapper.MapColumn(ref _rgdocid, Columns.RGDOCID);
                objectMapper.MapColumn(ref _isactive, Columns.ISACTIVE);
            });
        }


        /// <summary>
        /// Assigns a key only when tstestinstancenum is 0. For example, a new row with key 0
        /// receives whatever GenerateLegacyKey returns for this data source, while a row already
        /// holding 42 keeps 42. Calling this twice never replaces a key that was already assigned.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Set MaxNum keys key
            if (this.tstestinstancenum == 0)
            {
                // tstestinstancenum
                // Goes through the property setter, so the new key is recorded as a changed field.
                this.tstestinstancenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TSTestInstanceNum);
            }
            // End of set MaxNum keys key
        }

        /// <summary>
        /// Reports false, which leaves key generation to the standard path through SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                /* Not Modeled for Unify */
                return false;
            }
        }

        #endregion

        #region "Table Definition"
        /// <summary>
        /// Builds the static table definition. Columns are declared in the same order as the fields
        /// and the MapColumn calls. Only the primary key column carries a nonzero MaxNumKey, which
        /// links it to the legacy key handling in SetMaxnumKey.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {

            // storage initialization
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                /*
                * New fields were added to each of the ColumnDefinitions.
                * The new fields are Property, IsPrimary, IsIdentity and MaxNumKey.
                * These fields contain data about the column that can be used in the ORM.
                * Property is a string representing the property associated with this column.
                * IsPrimary is a bool indicating whether the column is a primary key.
                * IsIdentity is a bool indicating whether the column is an identity.
                * MaxNumKey is the key associated with the column (or 0).
                */
                // column definitions
                new ColumnDefinition("tstestinstancenum", DataType.Int) { Property = "_tstestinstancenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 673 }, 
                new ColumnDefinition("tstestnum", DataType.Int) { Property = "_tstestnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("usernum", DataType.Int) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("tsscore", DataType.Int) { Property = "_tsscore", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("tspassed", DataType.Int) { Property = "_tspassed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("totalquestions", DataType.Int) { Property = "_totalquestions", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("testdatetime", DataType.DateTime) { Property = "_testdatetime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("practicetest", DataType.Int) { Property = "_practicetest", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("flags", DataType.Int) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("itemnum", DataType.Int) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("tscertnum", DataType.Int) { Property = "_tscertnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("rgdocid", DataType.Int) { Property = "_rgdocid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("isactive", DataType.Int) { Property = "_isactive", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // INDEXES
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition ("tstestscores1", new ColumnDefinition[] {columns[0]}, DbSpace.Index01) { IsUnique = true}, new IndexDefinition ("tstestscores2", new ColumnDefinition[] {columns[1] , columns[2]}, DbSpace.Index01), 
                new IndexDefinition ("tstestscores3", new ColumnDefinition[] {columns[1] , columns[6]}, DbSpace.Index01), 
                new IndexDefinition ("tstestscores4", new ColumnDefinition[] {columns[9]}, DbSpace.Index01)
            };


            // Combines the table name, the column and index arrays, the Index01 storage space,
            // this class's type and a further string argument into the definition held in
            // _tableDef. The indexes above refer to columns by array position: tstestscores1 is
            // unique on columns[0] (tstestinstancenum), tstestscores2 covers tstestnum and
            // usernum, tstestscores3 covers tstestnum and testdatetime, and tstestscores4 covers
            // itemnum. Reordering the column array would silently change which columns are
            // indexed.
            TableDefinition result = new TableDefinition("tstestscores", columns, indexes, DbSpace.Index01, typeof(tstestscores), "dranerel");
            return (result);
        }

        #endregion

        #region "Column Objects"

        // Column objects are constants that provide references to database
        // columns based on the stored table definitions (_tableDef). The association
        // is complete when the definition is initialized and serves as the
        // bridge between dynamic programming and static programming. By using
        // the constant objects the compiler can validate column names, whereas
        // using column names by themselves cannot be validated.
        public static class Columns
        {

            /// <summary>
            /// Each column object is looked up by name in _tableDef, so the string must match a
            /// ColumnDefinition name exactly. First access to any member here forces the outer
            /// class's static setup, so _tableDef is already built by then.
            /// </summary>
            public static readonly IntegerColumn TSTESTINSTANCENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("tstestinstancenum", _tableDef);
            public static readonly IntegerColumn TSTESTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("tstestnum", _tableDef);
            public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn TSSCORE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("tsscore", _tableDef);
            public static readonly IntegerColumn TSPASSED = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("tspassed", _tableDef);
            public static readonly IntegerColumn TOTALQUESTIONS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("totalquestions", _tableDef);
            /// <summary>
            /// The only DateTimeColumn; every other column here is an IntegerColumn, matching the
            /// DataType given in initTableDef.
            /// </summary>
            public static readonly DateTimeColumn TESTDATETIME = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("testdatetime", _tableDef);
            public static readonly IntegerColumn PRACTICETEST = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("practicetest", _tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn TSCERTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("tscertnum", _tableDef);
            public static readonly IntegerColumn RGDOCID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("rgdocid", _tableDef);
            public static readonly IntegerColumn ISACTIVE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("isactive", _tableDef);

            /// <summary>
            /// Groups all thirteen column objects in definition order. The array is cast to
            /// IEnumerable so that the non-generic Create overload producing AllColumns is the one
            /// chosen.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((global::System.Collections.Generic.IEnumerable<global::Meldanix.Data.DatabaseColumn>)new DatabaseColumn[] {
                TSTESTINSTANCENUM
                , TSTESTNUM
                , USERNUM
                , TSSCORE
                , TSPASSED
                , TOTALQUESTIONS
                , TESTDATETIME
                , PRACTICETEST
                , FLAGS
                , ITEMNUM
                , TSCERTNUM
                , RGDOCID
                , ISACTIVE
            });
        }

        /// <summary>
        /// Plain compile-time string constants, usable where a const is required, such as attribute
        /// arguments or switch labels. Unlike Columns, nothing checks them against the table
        /// definition.
        /// </summary>
        public static class ColumnNames
        {

            public const string TSTESTINSTANCENUM = "tstestinstancenum";
            public const string TSTESTNUM = "tstestnum";
            public const string USERNUM = "usernum";
            public const string TSSCORE = "tsscore";
            public const string TSPASSED = "tspassed";
            public const string TOTALQUESTIONS = "totalquestions";
            public const string TESTDATETIME = "testdatetime";
            public const string PRACTICETEST = "practicetest";
            public const string FLAGS = "flags";
            public const string ITEMNUM = "itemnum";
            public const string TSCERTNUM = "tscertnum";
            public const string RGDOCID = "rgdocid";
            public const string ISACTIVE = "isactive";
        }

        #endregion
    }
}
